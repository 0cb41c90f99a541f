namespace MelnoLia.Core.Layout;

/// <summary>
/// Configuration for responsive layout breakpoints
/// </summary>
public class LayoutBreakpoints
{
    /// <summary>
    /// Minimum width for tablet layout (default: 768px)
    /// </summary>
    public int TabletMinWidth { get; set; } = 768;

    /// <summary>
    /// Minimum width for desktop layout (default: 1024px)  
    /// </summary>
    public int DesktopMinWidth { get; set; } = 1024;

    /// <summary>
    /// Default breakpoints using standard values
    /// </summary>
    public static LayoutBreakpoints Default => new();

    /// <summary>
    /// Determines device type based on current viewport width
    /// </summary>
    /// <param name="viewportWidth">Current viewport width in pixels</param>
    /// <returns>Device type based on configured breakpoints</returns>
    public DeviceType GetDeviceType(int viewportWidth)
    {
        // Bounds are inclusive from the top down: with defaults, 1024 is Desktop, 1023 and 768 are
        // Tablet, 767 is Mobile. If TabletMinWidth exceeds DesktopMinWidth, Tablet is never
        // returned.
        if (viewportWidth >= DesktopMinWidth)
            return DeviceType.Desktop;
        if (viewportWidth >= TabletMinWidth)
            return DeviceType.Tablet;
        return DeviceType.Mobile;
    }
}
