/*
 * Renders AdaptiveLayout with the host's services and drives it the way a browser would. The
 * component registers a viewport listener through JS interop. The tests then resize by calling
 * OnViewportChanged on the DotNetObjectReference captured from that call. They check three things:
 * the layout component follows the device breakpoints, rendering survives failing interop, and the
 * tenant layout config reaches the child layouts.
 */
using MelnoLia.Core.Layout;
using MelnoLia.Core.Layout.Components;
using MelnoLia.Core.Services;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.JSInterop;

namespace MelnoLia.Core.Tests;

public class AdaptiveLayoutTests : HostContext
{
    /// <summary>
    /// Body is always a marker paragraph, so every test can find the routed page inside whichever
    /// layout is showing; more adds further parameters after it.
    /// </summary>
    private IRenderedComponent<AdaptiveLayout> RenderAdaptive(Action<ComponentParameterCollectionBuilder<AdaptiveLayout>>? more = null) =>
        Render<AdaptiveLayout>(ps =>
        {
            ps.Add(p => p.Body, "<p id=\"page\">Routed page</p>");
            more?.Invoke(ps);
        });

    /// <summary>What the browser's resize listener does: call OnViewportChanged on the reference it was given.</summary>
    private void ResizeBrowser(IRenderedComponent<AdaptiveLayout> cut, int width)
    {
        // Single() requires the listener to have been registered exactly once. Its first argument
        // is the reference the browser would call back on.
        var listener = JSInterop.Invocations["melnoLiaLayout.initializeViewportListener"].Single();
        var reference = (DotNetObjectReference<DeviceDetectionService>)listener.Arguments[0]!;
        // Runs on the renderer's dispatcher so the re-render happens as it would in a circuit.
        // Only the width decides the device, so the height stays at 800.
        cut.InvokeAsync(() => reference.Value.OnViewportChanged(width, 800));
    }

    [Fact]
    public void Shows_the_routed_page_in_the_layout_for_the_device_and_switches_across_breakpoints()
    {
        var layouts = new List<LayoutChangedEventArgs>();
        var cut = RenderAdaptive(ps => ps.Add(p => p.OnLayoutChanged, e => layouts.Add(e)));

        // No resize has happened yet, so the desktop SidebarLayout is expected.
        cut.WaitForAssertion(() => Assert.True(cut.HasComponent<SidebarLayout>()));
        Assert.Equal("Routed page", cut.Find(".rz-body #page").TextContent);

        // 390 is below the default tablet minimum of 768, so the device becomes Mobile and
        // BottomNavLayout replaces the sidebar.
        ResizeBrowser(cut, 390);
        cut.WaitForAssertion(() => Assert.True(cut.HasComponent<BottomNavLayout>()));
        Assert.NotNull(cut.Find(".ss-bottom-nav-content #page"));
        Assert.Contains("ss-device-mobile", cut.Markup);

        // 900 lies between 768 and the desktop minimum of 1024, so the device becomes Tablet and
        // shows OverlaySidebarLayout.
        ResizeBrowser(cut, 900);
        cut.WaitForAssertion(() => Assert.True(cut.HasComponent<OverlaySidebarLayout>()));
        Assert.NotNull(cut.Find(".ss-overlay-content #page"));
        // Only the two switches are reported, not the initial layout.
        Assert.Equal(new[] { LayoutType.BottomNav, LayoutType.OverlaySidebar }, layouts.Select(e => e.NewLayout));
    }

    [Fact]
    public void Renders_when_browser_calls_fail_as_they_do_during_prerendering()
    {
        // Makes listener registration throw the error interop gives during prerendering; the body
        // must still render.
        JSInterop.SetupVoid("melnoLiaLayout.initializeViewportListener")
            .SetException(new InvalidOperationException("JavaScript interop calls cannot be issued at this time."));

        var cut = RenderAdaptive();

        cut.WaitForAssertion(() => Assert.NotNull(cut.Find(".rz-body #page")));
    }

    [Fact]
    public async Task Applies_the_tenant_sidebar_width_start_collapsed_and_bottom_nav_maximum()
    {
        // Saved before rendering so the config is in place when the layout first loads it.
        await Services.GetRequiredService<ITenantLayoutProvider>().SaveLayoutConfigAsync(
            new TenantLayoutConfig { SidebarWidth = 320, SidebarCollapsedByDefault = true, BottomNavMaxItems = 2 });
        var cut = RenderAdaptive(ps => ps.Add(p => p.BottomNavItems, LayoutComponentTests.Items(3)));

        cut.WaitForAssertion(() => Assert.True(cut.HasComponent<SidebarLayout>()));
        // SidebarCollapsedByDefault starts the sidebar at the collapsed 60px; expanding it gives
        // the configured 320px.
        Assert.Contains("width: 60px", cut.Find(".rz-sidebar").GetAttribute("style"));
        cut.Find("button.ss-sidebar-toggle").Click();
        Assert.Contains("width: 320px", cut.Find(".rz-sidebar").GetAttribute("style"));

        ResizeBrowser(cut, 390);
        cut.WaitForAssertion(() => Assert.True(cut.HasComponent<BottomNavLayout>()));
        // Three items exceed the maximum of 2, so the More button takes one slot and a single item
        // remains.
        Assert.Single(cut.FindAll(".ss-bottom-nav-item:not(.ss-more-button)"));
    }
}
