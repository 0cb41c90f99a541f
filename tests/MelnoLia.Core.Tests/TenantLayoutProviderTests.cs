/*
 * Exercises the two tenant layout providers. The default provider, registered by AddMelnoLia,
 * starts from the configured options. ApiTenantLayoutProvider reads and writes configs over HTTP
 * through AnsweringHandler, which records every request so the tests can count fetches and inspect
 * bodies. Together the tests pin the API provider's URL shape, JSON parsing, per-tenant caching
 * and its invalidation, fallback on failure, and errors on save.
 */
using System.Net;
using System.Text.Json;
using MelnoLia.Core.Extensions;
using MelnoLia.Core.Layout;
using MelnoLia.Core.Services;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging.Abstractions;

namespace MelnoLia.Core.Tests;

public class TenantLayoutProviderTests
{
    /// <summary>
    /// Server reply for the API tests; its lowercase "bottomnav" and unknown "nonsense" values
    /// check how layout names are parsed, and the expected results are BottomNav and SidebarLeft.
    /// </summary>
    private const string Stored = "{\"desktopLayout\":\"bottomnav\",\"tabletLayout\":\"SidebarLeft\",\"mobileLayout\":\"nonsense\"," +
        "\"enableResponsive\":false,\"sidebarWidth\":300,\"sidebarCollapsedByDefault\":true,\"bottomNavMaxItems\":3," +
        "\"tabletBreakpoint\":600,\"desktopBreakpoint\":1200}";

    private static ApiTenantLayoutProvider Api(AnsweringHandler handler) =>
        new(handler.Client(), NullLogger<ApiTenantLayoutProvider>.Instance);

    [Fact]
    public async Task Default_provider_starts_from_the_options_and_shares_what_is_saved()
    {
        var services = new ServiceCollection().AddLogging().AddMelnoLia(o => o.DefaultMobileLayout = LayoutType.SidebarLeft);
        using var scope = services.BuildServiceProvider().CreateScope();
        var provider = scope.ServiceProvider.GetRequiredService<ITenantLayoutProvider>();
        Assert.Equal(LayoutType.SidebarLeft, (await provider.GetLayoutConfigAsync()).MobileLayout);

        var saved = new TenantLayoutConfig { MobileLayout = LayoutType.OverlaySidebar };
        await provider.SaveLayoutConfigAsync("acme", saved);

        // A config saved for one tenant comes back for another, so the default provider keeps one
        // shared config rather than one per tenant.
        Assert.Same(saved, await provider.GetLayoutConfigAsync("other"));
    }

    [Fact]
    public async Task Api_provider_reads_the_tenants_config_and_caches_it_per_tenant()
    {
        var handler = new AnsweringHandler(_ => AnsweringHandler.Json(Stored));
        var provider = Api(handler);

        var config = await provider.GetLayoutConfigAsync("a b");

        // The tenant id is URL-escaped into the domainId query, so "a b" becomes a%20b.
        Assert.Equal("/api/theme/layout?domainId=a%20b", handler.Requests[0].Request.RequestUri!.PathAndQuery);
        Assert.Equal((LayoutType.BottomNav, LayoutType.SidebarLeft, LayoutType.SidebarLeft),
            (config.DesktopLayout, config.TabletLayout, config.MobileLayout));
        Assert.Equal((false, 300, true, 3, 600, 1200), (config.EnableResponsiveLayouts, config.SidebarWidth,
            config.SidebarCollapsedByDefault, config.BottomNavMaxItems, config.Breakpoints!.TabletMinWidth, config.Breakpoints.DesktopMinWidth));

        // Same instance and no new request, so the second read came from the cache; a read with no
        // tenant is cached separately and sends no query string.
        Assert.Same(config, await provider.GetLayoutConfigAsync("a b"));
        await provider.GetLayoutConfigAsync();
        Assert.Equal("/api/theme/layout", handler.Requests[1].Request.RequestUri!.PathAndQuery);
        Assert.Equal(2, handler.Requests.Count);

        // Invalidating "a b" makes only its next read refetch (count 2 to 3); the no-tenant entry
        // stays cached until InvalidateCache() with no argument (3 to 4).
        provider.InvalidateCache("a b");
        await provider.GetLayoutConfigAsync("a b");
        await provider.GetLayoutConfigAsync();
        Assert.Equal(3, handler.Requests.Count);

        provider.InvalidateCache();
        await provider.GetLayoutConfigAsync();
        Assert.Equal(4, handler.Requests.Count);
    }

    [Fact]
    public async Task Api_provider_falls_back_to_defaults_on_failure_without_caching_them()
    {
        var handler = new AnsweringHandler(_ => new HttpResponseMessage(HttpStatusCode.InternalServerError));
        var provider = Api(handler);

        var config = await provider.GetLayoutConfigAsync();
        await provider.GetLayoutConfigAsync();

        Assert.Equal((LayoutType.SidebarLeft, LayoutType.OverlaySidebar, LayoutType.BottomNav),
            (config.DesktopLayout, config.TabletLayout, config.MobileLayout));
        Assert.Equal(768, config.EffectiveBreakpoints.TabletMinWidth);
        // Two reads made two requests, so the fallback defaults were not cached and the next read
        // tries the server again.
        Assert.Equal(2, handler.Requests.Count);
    }

    [Fact]
    public async Task Api_provider_saves_with_PUT_and_drops_the_cached_config()
    {
        var handler = new AnsweringHandler(r => r.Method == HttpMethod.Put
            ? new HttpResponseMessage(HttpStatusCode.NoContent) : AnsweringHandler.Json(Stored));
        var provider = Api(handler);
        await provider.GetLayoutConfigAsync("acme");

        await provider.SaveLayoutConfigAsync("acme", new TenantLayoutConfig { MobileLayout = LayoutType.OverlaySidebar });
        await provider.GetLayoutConfigAsync("acme");

        // The save sits between two reads; the third request shows the save dropped the cached
        // "acme" config.
        Assert.Equal(new[] { "GET", "PUT", "GET" }, handler.Requests.Select(r => r.Request.Method.Method));
        // The PUT body carries the tenant as domainId and layouts as their enum names.
        var sent = JsonDocument.Parse(handler.Requests[1].Body!).RootElement;
        Assert.Equal("acme", sent.GetProperty("domainId").GetString());
        Assert.Equal("OverlaySidebar", sent.GetProperty("mobileLayout").GetString());
    }

    [Fact]
    public async Task Api_provider_throws_when_a_save_is_refused_keeps_the_cache_and_rethrows_transport_errors()
    {
        var refuse = true;
        var handler = new AnsweringHandler(r => r.Method != HttpMethod.Put ? AnsweringHandler.Json(Stored)
            : refuse ? new HttpResponseMessage(HttpStatusCode.BadRequest) : throw new HttpRequestException("unreachable"));
        var provider = Api(handler);
        await provider.GetLayoutConfigAsync();

        // A refused save surfaces as HttpRequestException, and the read after it sends nothing new
        // (two requests: the first GET and the PUT), so the cache survives a failed save.
        await Assert.ThrowsAsync<HttpRequestException>(() => provider.SaveLayoutConfigAsync(TenantLayoutConfig.Default));
        await provider.GetLayoutConfigAsync();
        Assert.Equal(2, handler.Requests.Count);

        refuse = false;
        // When the handler throws instead of answering, the same exception type reaches the
        // caller.
        await Assert.ThrowsAsync<HttpRequestException>(() => provider.SaveLayoutConfigAsync(TenantLayoutConfig.Default));
    }

    [Fact]
    public async Task Api_provider_saves_configs_without_breakpoints_with_the_default_breakpoints()
    {
        var handler = new AnsweringHandler(_ => new HttpResponseMessage(HttpStatusCode.NoContent));
        var provider = Api(handler);

        // The config built from default options has no breakpoints, yet the saved body must still
        // carry 768 and 1024.
        await provider.SaveLayoutConfigAsync(new MelnoLiaOptions().ToTenantLayoutConfig());

        var (request, body) = Assert.Single(handler.Requests);
        Assert.Equal(HttpMethod.Put, request.Method);
        var sent = JsonDocument.Parse(body!).RootElement;
        Assert.Equal(768, sent.GetProperty("tabletBreakpoint").GetInt32());
        Assert.Equal(1024, sent.GetProperty("desktopBreakpoint").GetInt32());
    }
}
