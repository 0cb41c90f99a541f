/*
 * Checks the two ways a page fills a layout's header, side panel and footer. Slot components and
 * BasePageComponent's helpers both write into LayoutService, and the layouts render what it holds.
 * The tests also cover clearing when the page leaves and the order of one page's teardown against
 * the next page's setup. They check that a layout keeps receiving updates after a garbage
 * collection and that a removed handler is not called again.
 */
using MelnoLia.Core.Components;
using MelnoLia.Core.Layout;
using MelnoLia.Core.Layout.Components;
using MelnoLia.Core.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;

namespace MelnoLia.Core.Tests;

public class PageContentTests : HostContext
{
    /// <summary>
    /// Plain text as a RenderFragment, used as section content.
    /// </summary>
    private static RenderFragment Text(string text) => b => b.AddContent(0, text);

    /// <summary>A page that fills every section with the slot components.</summary>
    private static readonly RenderFragment SlotPage = b =>
    {
        // Sequence numbers only need to be unique within this fragment.
        b.OpenComponent<HeaderContent>(0);
        b.AddAttribute(1, "ChildContent", Text("page header"));
        b.CloseComponent();
        b.OpenComponent<SidePanelContent>(2);
        b.AddAttribute(3, "ChildContent", Text("page panel"));
        b.CloseComponent();
        b.OpenComponent<FooterContent>(4);
        b.AddAttribute(5, "ChildContent", Text("page footer"));
        b.CloseComponent();
    };

    /// <summary>A page that sets its sections with BasePageComponent's helpers.</summary>
    private class HelperPage : BasePageComponent
    {
        /// <summary>
        /// These contents are expected on the first render, without any further call from the test.
        /// </summary>
        protected override void SetupLayout()
        {
            UpdateHeader(Text("helper header"));
            UpdateSidePanel(Text("helper panel"));
            UpdateFooter(Text("helper footer"));
        }

        /// <summary>
        /// Exposes the protected ClearAllSections so the test can trigger it.
        /// </summary>
        public void Clear() => ClearAllSections();
    }

    private static readonly RenderFragment HelperPageBody = b =>
    {
        b.OpenComponent<HelperPage>(0);
        b.CloseComponent();
    };

    [Fact]
    public void Slot_components_fill_the_showing_layout_and_clear_when_the_page_goes_away()
    {
        var cut = Render<OverlaySidebarLayout>(ps => ps.Add(p => p.Body, SlotPage));

        Assert.Contains("page header", cut.Find(".ss-overlay-header").TextContent);
        Assert.Contains("page panel", cut.Find(".ss-sidebar-content").TextContent);
        Assert.Equal("page footer", cut.Find(".ss-overlay-footer").TextContent);

        cut.Render(ps => ps.Add(p => p.Body, Text("next page")));

        Assert.DoesNotContain("page header", cut.Markup);
        Assert.DoesNotContain("page panel", cut.Markup);
        Assert.Contains("All rights reserved.", cut.Find(".ss-overlay-footer").TextContent);
    }

    [Fact]
    public void BasePageComponent_helpers_set_and_clear_the_sections()
    {
        var cut = Render<MainLayout>(ps => ps.Add(p => p.Body, HelperPageBody));

        Assert.Contains("helper header", cut.Find(".rz-header").TextContent);
        Assert.Contains("helper panel", cut.Find(".rz-sidebar").TextContent);
        Assert.Equal("helper footer", cut.Find(".rz-footer").TextContent);

        // Clearing empties every section and brings back MainLayout's "Powered by MelnoLia"
        // footer.
        cut.InvokeAsync(() => cut.FindComponent<HelperPage>().Instance.Clear());

        Assert.DoesNotContain("helper", cut.Markup);
        Assert.Contains("Powered by MelnoLia", cut.Find(".rz-footer").TextContent);
    }

    [Fact]
    public void Slot_components_going_away_leave_the_content_the_next_page_set()
    {
        var cut = Render<MainLayout>(ps => ps.Add(p => p.Body, SlotPage));

        // As in a navigation, the next page initializes before the slot components are disposed.
        cut.Render(ps => ps.Add(p => p.Body, HelperPageBody));

        // The departing slot components must not wipe what HelperPage has already set.
        Assert.Contains("helper header", cut.Find(".rz-header").TextContent);
        Assert.Contains("helper panel", cut.Find(".rz-sidebar").TextContent);
        Assert.Equal("helper footer", cut.Find(".rz-footer").TextContent);
    }

    [Fact]
    public void Page_content_set_after_a_garbage_collection_still_reaches_the_layout()
    {
        var cut = Render<SidebarLayout>();
        // Forcing full collections before changing content checks that the layout still receives
        // LayoutService changes afterwards.
        GC.Collect();
        GC.WaitForPendingFinalizers();
        GC.Collect();

        var layoutService = Services.GetRequiredService<LayoutService>();
        // Set on the dispatcher because the change re-renders the layout.
        cut.InvokeAsync(() => layoutService.HeaderContent = b => b.AddMarkupContent(0, "<span id=\"late\">Late header</span>"));

        Assert.Equal("Late header", cut.Find(".rz-header #late").TextContent);
    }

    [Fact]
    public void A_removed_handler_is_no_longer_called()
    {
        var layoutService = Services.GetRequiredService<LayoutService>();
        var calls = 0;
        Action handler = () => calls++;
        layoutService.OnSidePanelChanged += handler;
        layoutService.SidePanelContent = Text("one");
        layoutService.OnSidePanelChanged -= handler;
        layoutService.ClearSidePanel();

        // Setting content called the handler once; after removal, ClearSidePanel did not call it.
        Assert.Equal(1, calls);
    }
}
