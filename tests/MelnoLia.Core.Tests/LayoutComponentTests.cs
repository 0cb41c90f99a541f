/*
 * Renders MainLayout, SidebarLayout, OverlaySidebarLayout and BottomNavLayout directly and checks
 * each one's slots and interactions. Page-supplied header, side panel and footer reach the layouts
 * through the container's LayoutService. The tests set those slots on it before or during
 * rendering. They also cover the footer fallback order, sidebar collapsing, drawer opening and
 * closing, and how bottom navigation overflows into a More menu.
 */
using MelnoLia.Core.Components;
using MelnoLia.Core.Layout;
using MelnoLia.Core.Layout.Components;
using MelnoLia.Core.Layout.Configurations;
using MelnoLia.Core.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;

namespace MelnoLia.Core.Tests;

public class LayoutComponentTests : HostContext
{
    /// <summary>
    /// The LayoutService instance the rendered layouts read their page content from.
    /// </summary>
    private LayoutService Slots => Services.GetRequiredService<LayoutService>();

    /// <summary>
    /// Wraps raw HTML as a RenderFragment for LayoutService's content properties.
    /// </summary>
    private static RenderFragment Markup(string html) => b => b.AddMarkupContent(0, html);

    [Fact]
    public void MainLayout_shows_title_actions_navigation_slots_body_and_toggles_the_sidebar()
    {
        // Set before rendering so the first render already shows them.
        Slots.HeaderContent = Markup("<b id=\"hc\">header</b>");
        Slots.SidePanelContent = Markup("<b id=\"sp\">panel</b>");
        var cut = Render<MainLayout>(ps => ps
            .Add(p => p.ApplicationTitle, "Portal")
            .Add(p => p.HeaderActions, "<button id=\"act\">A</button>")
            .Add(p => p.ModuleMenuContent, "<b id=\"mod\">modules</b>")
            .Add(p => p.Body, "<p id=\"page\">page</p>"));

        Assert.Equal("Portal", cut.Find(".rz-header h1").TextContent);
        Assert.NotNull(cut.Find(".rz-header #act"));
        Assert.NotNull(cut.Find(".rz-header #hc"));
        // With no endpoint provider registered, the menu lists Home alone.
        Assert.Equal("Home", cut.Find(".rz-sidebar .rz-navigation-item-text").TextContent);
        Assert.Contains("default navigation", cut.Find(".rz-sidebar").TextContent);
        Assert.NotNull(cut.Find(".rz-sidebar #mod"));
        Assert.NotNull(cut.Find(".rz-sidebar #sp"));
        Assert.NotNull(cut.Find(".rz-body #page"));

        var before = cut.Find(".rz-sidebar").ClassName;
        // The header's d-md-none button toggles the sidebar, which changes its class.
        cut.Find(".rz-header button.d-md-none").Click();
        Assert.NotEqual(before, cut.Find(".rz-sidebar").ClassName);
    }

    [Fact]
    public void MainLayout_footer_prefers_service_content_then_default_footer_then_copyright()
    {
        var cut = Render<MainLayout>(ps => ps.Add(p => p.ApplicationTitle, "Portal"));
        Assert.Contains("Powered by MelnoLia", cut.Find(".rz-footer").TextContent);

        cut.Render(ps => ps.Add(p => p.DefaultFooter, (RenderFragment?)null));
        Assert.Contains($"© {DateTime.Now.Year} Portal. All rights reserved.", cut.Find(".rz-footer").TextContent);

        // Set on the dispatcher because the change re-renders the layout; service content outranks
        // DefaultFooter.
        cut.InvokeAsync(() => Slots.FooterContent = Markup("<b id=\"fc\">page footer</b>"));
        Assert.NotNull(cut.Find(".rz-footer #fc"));
    }

    [Fact]
    public void SidebarLayout_collapse_button_narrows_the_sidebar()
    {
        // SidebarWidth sets the expanded width. Collapsing always narrows to 60px, and the toggle
        // icon switches from menu_open to menu.
        var cut = Render<SidebarLayout>(ps => ps.Add(p => p.SidebarWidth, 300));
        Assert.Contains("width: 300px", cut.Find(".rz-sidebar").GetAttribute("style"));
        Assert.Equal("menu_open", cut.Find("button.ss-sidebar-toggle").TextContent);

        cut.Find("button.ss-sidebar-toggle").Click();

        Assert.Contains("width: 60px", cut.Find(".rz-sidebar").GetAttribute("style"));
        Assert.Contains("ss-sidebar-collapsed", cut.Markup);
        Assert.Equal("menu", cut.Find("button.ss-sidebar-toggle").TextContent);
    }

    [Fact]
    public void SidebarLayout_shows_its_slots_and_follows_the_footer_rules()
    {
        // StartCollapsed opens at 60px; IsCollapsible false removes the toggle button.
        var cut = Render<SidebarLayout>(ps => ps
            .Add(p => p.ApplicationTitle, "Portal")
            .Add(p => p.StartCollapsed, true)
            .Add(p => p.IsCollapsible, false)
            .Add(p => p.SidebarHeader, "<b>top</b>")
            .Add(p => p.SidebarFooter, "<b>bottom</b>")
            .Add(p => p.HeaderActions, "<button id=\"act\">A</button>"));

        Assert.Contains("width: 60px", cut.Find(".rz-sidebar").GetAttribute("style"));
        Assert.Empty(cut.FindAll("button.ss-sidebar-toggle"));
        Assert.Equal("top", cut.Find(".ss-sidebar-header").TextContent);
        Assert.Equal("bottom", cut.Find(".ss-sidebar-footer").TextContent);
        Assert.NotNull(cut.Find(".rz-header #act"));
        Assert.Contains($"© {DateTime.Now.Year} Portal. All rights reserved.", cut.Find(".rz-footer").TextContent);

        cut.Render(ps => ps.Add(p => p.DefaultFooter, "<b id=\"df\">default</b>"));
        Assert.NotNull(cut.Find(".rz-footer #df"));
        // Once page footer content arrives, it replaces the DefaultFooter markup.
        cut.InvokeAsync(() => Slots.FooterContent = Markup("<b id=\"fc\">page footer</b>"));
        Assert.Empty(cut.FindAll(".rz-footer #df"));
        Assert.NotNull(cut.Find(".rz-footer #fc"));

        // ShowFooter false removes the footer element entirely.
        cut.Render(ps => ps.Add(p => p.ShowFooter, false));
        Assert.Empty(cut.FindAll(".rz-footer"));
    }

    [Fact]
    public void OverlaySidebarLayout_menu_button_opens_and_close_button_closes_the_drawer()
    {
        var events = new List<string>();
        // The callbacks record the drawer's open and close events in order.
        var cut = Render<OverlaySidebarLayout>(ps => ps
            .Add(p => p.OnOpened, () => events.Add("opened"))
            .Add(p => p.OnClosed, () => events.Add("closed")));
        Assert.DoesNotContain("ss-open", cut.Find("aside").ClassName);

        cut.Find("button.ss-menu-button").Click();
        Assert.Contains("ss-open", cut.Find("aside").ClassName);
        Assert.Contains("ss-side-left", cut.Find("aside").ClassName);

        // The close button in the drawer's sidebar header closes it.
        cut.Find("aside .ss-sidebar-header button").Click();
        Assert.DoesNotContain("ss-open", cut.Find("aside").ClassName);
        Assert.Equal(new[] { "opened", "closed" }, events);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void OverlaySidebarLayout_backdrop_closes_only_when_CloseOnBackdropClick(bool closeOnBackdrop)
    {
        var cut = Render<OverlaySidebarLayout>(ps => ps
            .Add(p => p.CloseOnBackdropClick, closeOnBackdrop)
            .Add(p => p.Side, DrawerSide.Right));
        cut.Find("button.ss-menu-button").Click();
        Assert.Contains("ss-side-right", cut.Find("aside").ClassName);

        cut.Find(".ss-overlay-backdrop").Click();

        // After a backdrop click the drawer stays open exactly when CloseOnBackdropClick is false.
        Assert.Equal(!closeOnBackdrop, cut.Find("aside").ClassName!.Contains("ss-open"));
    }

    /// <summary>
    /// Builds count items named "Item i" linking to "/itemi". It is internal so AdaptiveLayoutTests
    /// can reuse it.
    /// </summary>
    internal static List<NavMenuItem> Items(int count) =>
        Enumerable.Range(1, count).Select(i => new NavMenuItem($"Item {i}", $"/item{i}", "star")).ToList();

    [Fact]
    public void BottomNavLayout_marks_the_active_route_navigates_and_opens_the_drawer()
    {
        // Navigates before rendering so /item2 is the route the layout marks active.
        var navigation = Services.GetRequiredService<NavigationManager>();
        navigation.NavigateTo("/item2");
        var cut = Render<BottomNavLayout>(ps => ps
            .Add(p => p.NavigationItems, Items(3))
            .Add(p => p.DefaultNavigation, "<b id=\"nav\">navigation</b>"));

        var items = cut.FindAll(".ss-bottom-nav-item");
        Assert.Equal(new[] { false, true, false }, items.Select(i => i.ClassList.Contains("ss-active")));

        items[2].Click();
        Assert.EndsWith("/item3", navigation.Uri);

        // The drawer is absent from the markup until the menu button opens it; a backdrop click
        // removes it again.
        Assert.Empty(cut.FindAll(".ss-drawer"));
        cut.Find("button.ss-menu-button").Click();
        Assert.NotNull(cut.Find(".ss-drawer #nav"));
        cut.Find(".ss-drawer-backdrop").Click();
        Assert.Empty(cut.FindAll(".ss-drawer"));
    }

    [Fact]
    public void BottomNavLayout_overflows_into_More_only_above_the_maximum()
    {
        // With ShowLabels left at its default, four items still fit.
        var cut = Render<BottomNavLayout>(ps => ps.Add(p => p.NavigationItems, Items(4)));
        Assert.Equal(4, cut.FindAll(".ss-bottom-nav-item").Count);
        Assert.Empty(cut.FindAll(".ss-more-button"));

        // Five items exceed that maximum: three items plus the More button are shown, and More
        // holds Item 4 and Item 5.
        cut.Render(ps => ps.Add(p => p.NavigationItems, Items(5)));
        Assert.Equal(3, cut.FindAll(".ss-bottom-nav-item:not(.ss-more-button)").Count);
        cut.Find(".ss-more-button").Click();
        Assert.Equal(new[] { "Item 4", "Item 5" }, cut.FindAll(".ss-more-menu-text").Select(e => e.TextContent));

        // Choosing a More entry navigates and closes the More menu.
        cut.FindAll(".ss-more-menu-item")[1].Click();
        Assert.EndsWith("/item5", Services.GetRequiredService<NavigationManager>().Uri);
        Assert.Empty(cut.FindAll(".ss-more-menu"));
    }

    [Theory]
    [InlineData(false, 0, 6, 4)]
    [InlineData(true, 2, 3, 1)]
    public void BottomNavLayout_maximum_is_five_without_labels_or_MaxVisibleItems(bool labels, int max, int count, int shown)
    {
        var cut = Render<BottomNavLayout>(ps => ps
            .Add(p => p.NavigationItems, Items(count))
            .Add(p => p.ShowLabels, labels)
            .Add(p => p.MaxVisibleItems, max));

        Assert.Equal(shown, cut.FindAll(".ss-bottom-nav-item:not(.ss-more-button)").Count);
        Assert.Single(cut.FindAll(".ss-more-button"));
    }
}
