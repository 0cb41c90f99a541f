using MelnoLia.Core.Layout;

namespace MelnoLia.Core.Extensions;

/// <summary>
/// Layout and runtime options set through AddMelnoLia(options => ...), in the Extensions namespace
/// beside it; callers need that namespace's using.
/// </summary>
public class MelnoLiaOptions
{
    // ===== Layout Settings =====

    /// <summary>
    /// Layout type when accessing via desktop browser (width >= 1024px).
    /// Default: Sidebar (VS Code-style navigation)
    /// </summary>
    public LayoutType DefaultDesktopLayout { get; set; } = LayoutType.SidebarLeft;

    /// <summary>
    /// Layout type when accessing via tablet (width >= 768px, < 1024px).
    /// Default: OverlaySidebar
    /// </summary>
    public LayoutType DefaultTabletLayout { get; set; } = LayoutType.OverlaySidebar;

    /// <summary>
    /// Layout type when accessing via mobile device (width < 768px).
    /// Default: BottomNav (mobile-optimized)
    /// </summary>
    public LayoutType DefaultMobileLayout { get; set; } = LayoutType.BottomNav;

    /// <summary>
    /// HTML title shown in browser tabs
    /// </summary>
    public string DefaultApplicationTitle { get; set; } = "MelnoLia";

    /// <summary>
    /// Whether to include default CSS styles for MelnoLia layouts
    /// </summary>
    public bool IncludeDefaultStyles { get; set; } = true;

    /// <summary>
    /// Enable automatic device-based layout switching.
    /// When enabled: Desktop → Sidebar, Tablet → OverlaySidebar, Mobile → BottomNav
    /// </summary>
    public bool EnableResponsiveLayouts { get; set; } = true;

    // ===== Runtime Settings =====

    /// <summary>
    /// Whether to clear menus and content on navigation
    /// </summary>
    public bool AutoClearOnNavigation { get; set; } = true;

    /// <summary>
    /// Convert options to tenant layout config structure
    /// </summary>
    public TenantLayoutConfig ToTenantLayoutConfig()
    {
        // Sidebar width, breakpoints and bottom-nav limits are not carried over, so
        // TenantLayoutConfig keeps its own defaults for them.
        return new TenantLayoutConfig
        {
            DesktopLayout = DefaultDesktopLayout,
            TabletLayout = DefaultTabletLayout,
            MobileLayout = DefaultMobileLayout,
            EnableResponsiveLayouts = EnableResponsiveLayouts
        };
    }
}
