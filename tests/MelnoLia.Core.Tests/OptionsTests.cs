/*
 * Checks how both option types turn into a TenantLayoutConfig with ToTenantLayoutConfig, and where
 * the default breakpoints fall.
 */
using MelnoLia.Core.Configuration;
using MelnoLia.Core.Extensions;
using MelnoLia.Core.Layout;

namespace MelnoLia.Core.Tests;

public class OptionsTests
{
    [Fact]
    public void Framework_options_carry_layouts_sizes_and_breakpoints_into_the_tenant_config()
    {
        // Desktop and mobile layouts are left unset, so the config expects SidebarLeft and
        // BottomNav for them.
        var config = new MelnoLiaFrameworkOptions
        {
            DefaultTabletLayout = LayoutType.BottomNav,
            TabletBreakpoint = 600,
            DesktopBreakpoint = 1200,
            DefaultSidebarWidth = 320,
            SidebarCollapsedByDefault = true,
            BottomNavMaxItems = 3,
        }.ToTenantLayoutConfig();

        Assert.Equal((LayoutType.SidebarLeft, LayoutType.BottomNav, LayoutType.BottomNav),
            (config.DesktopLayout, config.TabletLayout, config.MobileLayout));
        Assert.Equal((320, true, 3), (config.SidebarWidth, config.SidebarCollapsedByDefault, config.BottomNavMaxItems));
        // Breakpoints are inclusive lower bounds: 600 is Tablet and 1200 is Desktop.
        Assert.Equal(DeviceType.Tablet, config.EffectiveBreakpoints.GetDeviceType(600));
        Assert.Equal(DeviceType.Desktop, config.EffectiveBreakpoints.GetDeviceType(1200));
    }

    [Fact]
    public void Library_options_pick_the_layout_per_device_unless_responsive_layouts_are_off()
    {
        var options = new MelnoLiaOptions { DefaultDesktopLayout = LayoutType.OverlaySidebar };

        // Responsive, mobile gets BottomNav while tablet and desktop take OverlaySidebar. With
        // EnableResponsiveLayouts false, every device gets the desktop layout.
        var responsive = options.ToTenantLayoutConfig();
        options.EnableResponsiveLayouts = false;
        var fixedLayout = options.ToTenantLayoutConfig();

        Assert.Equal(new[] { LayoutType.BottomNav, LayoutType.OverlaySidebar, LayoutType.OverlaySidebar },
            new[] { DeviceType.Mobile, DeviceType.Tablet, DeviceType.Desktop }.Select(responsive.GetLayoutForDevice));
        Assert.Equal(LayoutType.OverlaySidebar, fixedLayout.GetLayoutForDevice(DeviceType.Mobile));
        // MelnoLiaOptions leaves Breakpoints unset.
        Assert.Null(responsive.Breakpoints);
    }

    [Theory]
    [InlineData(767, DeviceType.Mobile)]
    [InlineData(768, DeviceType.Tablet)]
    [InlineData(1024, DeviceType.Desktop)]
    public void Default_breakpoints_are_inclusive_lower_bounds(int width, DeviceType expected)
    {
        // 767 is Mobile, 768 starts Tablet and 1024 starts Desktop.
        Assert.Equal(expected, LayoutBreakpoints.Default.GetDeviceType(width));
    }
}
