/*
 * Runs the web app in memory through WebApplicationFactory<Program>, each test with its own
 * factory. One test checks the JSON echo of a GET carrying repeated query keys, a header and two
 * cookies; the other expects 404 off the root path.
 */
using System.Net;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc.Testing;
using Xunit;

public class ProgramTests
{
    [Fact]
    public async Task RootDescribesTheRequest()
    {
        using var factory = new WebApplicationFactory<Program>();
        // Key x appears twice, so the echo must group both values under one entry.
        var request = new HttpRequestMessage(HttpMethod.Get, "/?x=1&x=2&y=3");
        request.Headers.Add("X-Test", "hi");
        request.Headers.Add("Cookie", "a=1; b=2");

        var response = await factory.CreateClient().SendAsync(request);

        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        var json = JsonDocument.Parse(await response.Content.ReadAsStringAsync()).RootElement;
        Assert.Equal("GET", json.GetProperty("method").GetString());
        Assert.Equal("/", json.GetProperty("path").GetProperty("value").GetString());
        // Header values are arrays, hence the [0].
        Assert.Equal("hi", json.GetProperty("headers").GetProperty("X-Test")[0].GetString());
        // Raw text is compared, so names, order and spacing must match exactly.
        Assert.Equal("[{\"key\":\"a\",\"value\":\"1\"},{\"key\":\"b\",\"value\":\"2\"}]",
            json.GetProperty("cookies").GetRawText());
        Assert.Equal("[{\"key\":\"x\",\"value\":[\"1\",\"2\"]},{\"key\":\"y\",\"value\":[\"3\"]}]",
            json.GetProperty("query").GetRawText());
        // Under the test host, ip is present as JSON null.
        Assert.Equal(JsonValueKind.Null, json.GetProperty("ip").ValueKind);
    }

    [Fact]
    public async Task OtherPathIsNotFound()
    {
        using var factory = new WebApplicationFactory<Program>();
        var response = await factory.CreateClient().GetAsync("/other");

        Assert.Equal(HttpStatusCode.NotFound, response.StatusCode);
    }
}
