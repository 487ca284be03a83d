/*
 * Starts an ASP.NET Core web host with one GET endpoint at the root path that echoes details of
 * each incoming request back to the caller. The handler reads headers, cookies, query values,
 * request-line parts and both connection endpoints, then returns them as one anonymous object that
 * the framework serializes into the response.
 */
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

internal class Program
{
    private static void Main(string[] args)
    {
        var builder = WebApplication.CreateBuilder(args);
        var app = builder.Build();

        app.MapGet("/", (HttpContext context) =>
        {
            var requestHeaders = context.Request.Headers;
            var requestCookies = context.Request.Cookies;
            var requestQuery = context.Request.Query;

            var requestPath = context.Request.Path;
            var requestMethod = context.Request.Method;
            var requestProtocol = context.Request.Protocol;
            var requestScheme = context.Request.Scheme;
            var requestHost = context.Request.Host;

            // The null-conditional call leaves Ip as null when no remote address is available,
            // rather than throwing.
            var requestIp = context.Connection.RemoteIpAddress?.ToString();
            var requestPort = context.Connection.RemotePort;
            var requestLocalIp = context.Connection.LocalIpAddress?.ToString();
            var requestLocalPort = context.Connection.LocalPort;

            return new
            {
                Headers = requestHeaders,
                Cookies = requestCookies,
                Query = requestQuery,
                Path = requestPath,
                Method = requestMethod,
                Protocol = requestProtocol,
                Scheme = requestScheme,
                Host = requestHost,
                Ip = requestIp,
                Port = requestPort,
                LocalIp = requestLocalIp,
                LocalPort = requestLocalPort
            };
        });

        // Run blocks until the host shuts down, so every route must be mapped before this call.
        app.Run();
    }
}
