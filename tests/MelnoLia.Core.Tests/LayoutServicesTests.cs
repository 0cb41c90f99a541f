/*
 * Resolves the layout services from the AddMelnoLia container and drives them directly, without a
 * rendered component. The tests cover DeviceDetectionService's viewport and device events,
 * LayoutConfigurationService's registry of layout configurations, and its refresh from the saved
 * tenant config.
 */
using MelnoLia.Core.Layout;
using MelnoLia.Core.Layout.Components;
using MelnoLia.Core.Layout.Configurations;
using MelnoLia.Core.Services;
using Microsoft.Extensions.DependencyInjection;

namespace MelnoLia.Core.Tests;

public class LayoutServicesTests : HostContext
{
    private T Get<T>() where T : notnull => Services.GetRequiredService<T>();

    [Fact]
    public async Task Device_detection_raises_viewport_events_on_each_resize_and_device_events_across_breakpoints()
    {
        // Cast to the concrete type to reach OnViewportChanged, the method the browser listener
        // calls.
        var detection = (DeviceDetectionService)Get<IDeviceDetectionService>();
        await detection.InitializeAsync();
        var viewports = new List<int>();
        var devices = new List<(DeviceType, DeviceType)>();
        detection.ViewportChanged += (_, e) => viewports.Add(e.Width);
        detection.DeviceTypeChanged += (_, e) => devices.Add((e.PreviousDeviceType, e.NewDeviceType));

        // At 1100 the device is already Desktop, so only a viewport event fires. 800 gives Tablet.
        // 780 is still Tablet under the default minimum of 768.
        detection.OnViewportChanged(1100, 700);
        detection.OnViewportChanged(800, 700);
        detection.OnViewportChanged(780, 700);
        // Raising TabletMinWidth to 790 reclassifies the current 780 as Mobile and raises a device
        // event, but no viewport event.
        detection.Breakpoints = new LayoutBreakpoints { TabletMinWidth = 790, DesktopMinWidth = 1000 };

        Assert.Equal(new[] { 1100, 800, 780 }, viewports);
        Assert.Equal(new[] { (DeviceType.Desktop, DeviceType.Tablet), (DeviceType.Tablet, DeviceType.Mobile) }, devices);
        Assert.Equal((780, 700, DeviceType.Mobile), (detection.ViewportWidth, detection.ViewportHeight, detection.CurrentDeviceType));
        // InitializeAsync registered the browser listener exactly once.
        Assert.Single(JSInterop.Invocations["melnoLiaLayout.initializeViewportListener"]);
    }

    [Fact]
    public void Layout_configurations_registry_gets_lists_and_replaces_configurations()
    {
        var service = Get<LayoutConfigurationService>();

        // Three configurations are built in, one per layout type; an unknown value such as 42
        // throws ArgumentException.
        Assert.Equal(typeof(OverlaySidebarLayout), service.GetConfiguration(LayoutType.OverlaySidebar).ComponentType);
        Assert.Equal(new[] { typeof(SidebarLayout), typeof(BottomNavLayout), typeof(OverlaySidebarLayout) },
            service.GetAllConfigurations().Select(c => c.ComponentType));
        Assert.Throws<ArgumentException>(() => service.GetConfiguration((LayoutType)42));

        var wide = new SidebarLeftLayoutConfiguration { SidebarWidth = 400 };
        // Registering replaces the entry for its layout type, so the count stays 3; being
        // SidebarLeft, it also becomes CurrentConfiguration.
        service.RegisterConfiguration(wide);

        Assert.Same(wide, service.GetConfiguration(LayoutType.SidebarLeft));
        Assert.Same(wide, service.CurrentConfiguration);
        Assert.Equal(3, service.GetAllConfigurations().Count());
    }

    [Fact]
    public async Task Refreshing_the_tenant_config_applies_its_layouts_and_breakpoints()
    {
        var service = Get<LayoutConfigurationService>();
        // Subscribing after InitializeAsync means only the refresh's changes are recorded.
        await service.InitializeAsync();
        var changes = new List<LayoutType>();
        service.LayoutChanged += (_, e) => changes.Add(e.NewLayout);

        // A DesktopMinWidth of 2000 puts the current width below desktop, so the device becomes
        // Tablet and TabletLayout applies.
        await Get<ITenantLayoutProvider>().SaveLayoutConfigAsync(new TenantLayoutConfig
        {
            TabletLayout = LayoutType.BottomNav,
            Breakpoints = new LayoutBreakpoints { TabletMinWidth = 768, DesktopMinWidth = 2000 },
        });
        await service.RefreshTenantConfigAsync();

        Assert.Equal(DeviceType.Tablet, service.CurrentDeviceType);
        Assert.Equal(LayoutType.BottomNav, service.CurrentLayoutType);
        // The refresh raises LayoutChanged exactly once.
        Assert.Equal(new[] { LayoutType.BottomNav }, changes);
        Assert.Equal(LayoutType.BottomNav, service.GetTenantConfig().TabletLayout);
    }
}
