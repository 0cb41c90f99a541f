using MelnoLia.Core.Components;
using MelnoLia.Core.Layout.Components;

namespace MelnoLia.Core.Tests;

public class LayoutComponentTests : HostContext
{
    [Fact]
    public void SidebarLayout_collapse_button_narrows_the_sidebar()
    {
        var cut = Render<SidebarLayout>();
        Assert.Contains("width: 250px", cut.Find(".rz-sidebar").GetAttribute("style"));

        cut.Find("button.ss-sidebar-toggle").Click();

        Assert.Contains("width: 60px", cut.Find(".rz-sidebar").GetAttribute("style"));
        Assert.Contains("ss-sidebar-collapsed", cut.Markup);
    }

    [Fact]
    public void OverlaySidebarLayout_menu_button_opens_and_close_button_closes_the_drawer()
    {
        var cut = Render<OverlaySidebarLayout>();
        Assert.DoesNotContain("ss-open", cut.Find("aside").ClassName);

        cut.Find("button.ss-menu-button").Click();
        Assert.Contains("ss-open", cut.Find("aside").ClassName);

        cut.Find("aside .ss-sidebar-header button").Click();
        Assert.DoesNotContain("ss-open", cut.Find("aside").ClassName);
    }

    private static List<NavMenuItem> Items(int count) =>
        Enumerable.Range(1, count).Select(i => new NavMenuItem($"Item {i}", $"/item{i}", "star")).ToList();

    [Fact]
    public void BottomNavLayout_overflows_into_More_only_above_the_maximum()
    {
        var cut = Render<BottomNavLayout>(ps => ps.Add(p => p.NavigationItems, Items(4)));
        Assert.Equal(4, cut.FindAll(".ss-bottom-nav-item").Count);
        Assert.Empty(cut.FindAll(".ss-more-button"));

        cut.Render(ps => ps.Add(p => p.NavigationItems, Items(5)));
        Assert.Equal(3, cut.FindAll(".ss-bottom-nav-item:not(.ss-more-button)").Count);
        cut.Find(".ss-more-button").Click();
        Assert.Equal(new[] { "Item 4", "Item 5" }, cut.FindAll(".ss-more-menu-text").Select(e => e.TextContent));
    }
}
