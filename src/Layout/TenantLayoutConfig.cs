namespace MelnoLia.Core.Layout;

/// <summary>
/// Configuration for tenant-specific layout behavior
/// </summary>
public class TenantLayoutConfig
{
    /// <summary>
    /// Layout type to use for desktop devices (≥1024px)
    /// </summary>
    public LayoutType DesktopLayout { get; set; }

    /// <summary>
    /// Layout type to use for tablet devices (768px-1023px)
    /// </summary>
    public LayoutType TabletLayout { get; set; } = LayoutType.OverlaySidebar;

    /// <summary>
    /// Layout type to use for mobile devices (&lt;768px)
    /// </summary>
    public LayoutType MobileLayout { get; set; } = LayoutType.BottomNav;

    /// <summary>
    /// Whether to automatically switch layouts based on screen size
    /// </summary>
    public bool EnableResponsiveLayouts { get; set; } = true;

    /// <summary>
    /// Custom breakpoint configuration
    /// </summary>
    public LayoutBreakpoints? Breakpoints { get; set; }

    /// <summary>
    /// Width of sidebar and overlay panels in pixels
    /// </summary>
    public int SidebarWidth { get; set; } = 250;

    /// <summary>
    /// Maximum number of items shown in bottom navigation
    /// </summary>
    public int BottomNavMaxItems { get; set; }

    /// <summary>
    /// Whether sidebar starts collapsed by default
    /// </summary>
    public bool SidebarCollapsedByDefault { get; set; }

    /// <summary>
    /// Gets the effective breakpoints, using defaults if none configured
    /// </summary>
    public LayoutBreakpoints EffectiveBreakpoints => Breakpoints ?? LayoutBreakpoints.Default;

    /// <summary>
    /// Determines the layout type to use based on device type and configuration
    /// </summary>
    /// <param name="deviceType">Current device type</param>
    /// <returns>Appropriate layout type based on device and settings</returns>
    public LayoutType GetLayoutForDevice(DeviceType deviceType)
    {
        // With responsive layouts off, every device gets DesktopLayout.
        if (!EnableResponsiveLayouts)
            return DesktopLayout;

        // Unknown device values fall back to DesktopLayout.
        return deviceType switch
        {
            DeviceType.Mobile => MobileLayout,
            DeviceType.Tablet => TabletLayout,
            DeviceType.Desktop => DesktopLayout,
            _ => DesktopLayout
        };
    }

    /// <summary>
    /// Default configuration using industry-standard breakpoints
    /// </summary>
    public static TenantLayoutConfig Default => new();
}
