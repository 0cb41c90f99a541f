// Stand-in for the backend service whose layout API ApiTenantLayoutProvider calls (the project does
// not hold that service). It keeps the tenant layout configs in memory:
//   GET {endpoint}[?domainId=...]  the config last stored for that domain (none = the default tenant), or 404
//   PUT {endpoint}                 stores the JSON body under its domainId (null = the default tenant)
// Usage: dotnet run --project stubs/LayoutApi -- <port> [endpoint, default /api/theme/layout]
using System.Collections.Concurrent;

var port = args.Length > 0 ? args[0] : "5090";
var endpoint = args.Length > 1 ? args[1] : "/api/theme/layout";

var builder = WebApplication.CreateBuilder();
builder.WebHost.UseUrls($"http://127.0.0.1:{port}");
var app = builder.Build();

var configs = new ConcurrentDictionary<string, LayoutConfig>();

app.MapGet(endpoint, (string? domainId) =>
    configs.TryGetValue(domainId ?? string.Empty, out var config) ? Results.Ok(config) : Results.NotFound());

app.MapPut(endpoint, (LayoutConfig config) =>
{
    configs[config.DomainId ?? string.Empty] = config;
    return Results.NoContent();
});

app.Run();

/// <summary>The fields SaveLayoutConfigAsync sends and GetLayoutConfigAsync reads.</summary>
record LayoutConfig(
    string? DomainId,
    string? DesktopLayout,
    string? TabletLayout,
    string? MobileLayout,
    bool EnableResponsive,
    int SidebarWidth,
    bool SidebarCollapsedByDefault,
    int BottomNavMaxItems,
    int TabletBreakpoint,
    int DesktopBreakpoint);
