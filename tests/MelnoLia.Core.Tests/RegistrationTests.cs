/*
 * Checks that service registrations decide which layout AdaptiveLayout renders: options passed to
 * AddMelnoLia, a host's own tenant layout provider registered either of two ways, and the
 * API-backed provider pointed at a given endpoint. Each test builds a bUnit context through Host,
 * registers services, renders AdaptiveLayout and waits for the expected layout component to
 * appear.
 */
using MelnoLia.Core.Extensions;
using MelnoLia.Core.Layout;
using MelnoLia.Core.Layout.Components;
using MelnoLia.Core.Services;
using Microsoft.Extensions.DependencyInjection;

namespace MelnoLia.Core.Tests;

public class RegistrationTests
{
    /// <summary>A host's own tenant layout provider: every device gets the overlay sidebar.</summary>
    public class OverlayEverywhere : DefaultTenantLayoutProvider
    {
        public OverlayEverywhere() : base(Microsoft.Extensions.Options.Options.Create(new MelnoLiaOptions
        {
            DefaultDesktopLayout = LayoutType.OverlaySidebar,
        }))
        {
        }
    }

    private static BunitContext Host(Action<IServiceCollection> register)
    {
        var ctx = new BunitContext();
        // Loose mode makes JavaScript calls from the layouts return default values instead of
        // failing the test for lack of a planned handler.
        ctx.JSInterop.Mode = JSRuntimeMode.Loose;
        // Registration runs before anything is rendered, because the rendered components take
        // their dependencies from these services.
        register(ctx.Services);
        return ctx;
    }

    [Fact]
    public async Task Options_given_to_AddMelnoLia_decide_the_layout_per_device()
    {
        await using var ctx = Host(s => s.AddMelnoLia(o => o.DefaultDesktopLayout = LayoutType.BottomNav));

        var cut = ctx.Render<AdaptiveLayout>();

        // WaitForAssertion retries the check as renders arrive, so a layout chosen after the first
        // render still passes.
        cut.WaitForAssertion(() => Assert.True(cut.HasComponent<BottomNavLayout>()));
    }

    [Theory]
    [InlineData(nameof(ServiceCollectionExtensions.UseTenantLayoutProvider))]
    [InlineData(nameof(ServiceCollectionExtensions.AddMelnoLiaLayouts))]
    public async Task A_host_tenant_provider_replaces_the_default(string registration)
    {
        await using var ctx = Host(s =>
        {
            s.AddMelnoLia();
            // Both extension methods run after AddMelnoLia, so each must override the default
            // provider rather than be hidden behind it.
            if (registration == nameof(ServiceCollectionExtensions.UseTenantLayoutProvider))
                s.UseTenantLayoutProvider<OverlayEverywhere>();
            else
                s.AddMelnoLiaLayouts<OverlayEverywhere>();
        });

        var cut = ctx.Render<AdaptiveLayout>();

        cut.WaitForAssertion(() => Assert.True(cut.HasComponent<OverlaySidebarLayout>()));
    }

    [Fact]
    public async Task UseApiLayoutProvider_takes_the_layout_from_the_given_endpoint()
    {
        var api = new AnsweringHandler(_ => AnsweringHandler.Json("{\"desktopLayout\":\"BottomNav\"}"));
        await using var ctx = Host(s =>
        {
            s.AddMelnoLia();
            s.AddSingleton(api.Client());
            s.UseApiLayoutProvider("/tenant/layout");
        });

        var cut = ctx.Render<AdaptiveLayout>();

        cut.WaitForAssertion(() => Assert.True(cut.HasComponent<BottomNavLayout>()));
        // Exactly one request must go out, and it must go to the path given to
        // UseApiLayoutProvider.
        Assert.Equal("/tenant/layout", Assert.Single(api.Requests).Request.RequestUri!.AbsolutePath);
    }
}
