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
}
