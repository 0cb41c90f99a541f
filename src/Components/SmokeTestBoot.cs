using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Hosting;
using Microsoft.JSInterop;
using MelnoLia.Core.Services;

namespace MelnoLia.Core.Components;

/// <summary>
/// Browser-smoke hook for automated tests. On first render it calls the __smokeSetReady
/// JS hook in all environments (cheap, and a no-op for human users), and outside Production
/// it passes the discovered route list (<see cref="SmokeTestManifestService"/>) to the
/// __smokeSetRoutes JS hook so a test harness can iterate every discovered route.
///
/// The route list is only published outside Production - exposing the full route surface
/// is a tradeoff worth making only for non-production deployments.
/// </summary>
public class SmokeTestBoot : ComponentBase
{
    /// <summary>
    /// The route list comes from this scoped service and is read only outside Production.
    /// </summary>
    [Inject] private SmokeTestManifestService Manifest { get; set; } = default!;
    [Inject] private IHostEnvironment Env { get; set; } = default!;
    [Inject] private IJSRuntime JS { get; set; } = default!;

    /// <summary>
    /// JS interop is not available during prerendering, so these calls wait for the first
    /// interactive render.
    /// </summary>
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        // Later renders skip this, so each hook fires once per component instance.
        if (!firstRender) return;

        // If the page lacks a __smokeSetReady function, InvokeVoidAsync throws a JSException.
        await JS.InvokeVoidAsync("__smokeSetReady");

        // Any environment name other than Production, including staging, publishes the full route
        // list. The array is passed as one argument, not spread over the params array.
        if (!Env.IsProduction())
            await JS.InvokeVoidAsync("__smokeSetRoutes", (object)Manifest.GetSmokeRoutes());
    }
}
