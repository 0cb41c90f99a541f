namespace MelnoLia.Core.Layout;

/// <summary>
/// Represents the available layout types for the application.
/// </summary>
public enum LayoutType
{
    /// <summary>
    /// Traditional desktop layout with left sidebar.
    /// Best for: Desktop browsers and business websites
    /// </summary>
    SidebarLeft,
    
    /// <summary>
    /// Bottom navigation layout optimized for mobile.
    /// Best for: Mobile apps and PWAs
    /// </summary>
    BottomNav,
    
    /// <summary>
    /// Overlay sidebar that slides in from the side.
    /// Best for: Hybrid apps requiring maximum content space
    /// </summary>
    OverlaySidebar
}
