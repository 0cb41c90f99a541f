using Microsoft.Extensions.DependencyInjection;
using MelnoLia.Core.Layout;

namespace MelnoLia.Core.Configuration;

/// <summary>
/// Configuration options for the MelnoLia Framework.
/// Use this class to configure framework behavior via the Options pattern.
/// </summary>
public class MelnoLiaFrameworkOptions
{
    #region Authentication & Authorization

    /// <summary>
    /// Enable authentication (default: true)
    /// </summary>
    public bool EnableAuth { get; set; } = true;

    /// <summary>
    /// Base URL for the auth service API
    /// </summary>
    public string AuthApiBaseUrl { get; set; } = "https://auth.shellplatform.example";

    /// <summary>
    /// Login path relative to app base (default: /auth/login)
    /// </summary>
    public string LoginPath { get; set; } = "/auth/login";

    /// <summary>
    /// Logout path relative to app base (default: /auth/logout)
    /// </summary>
    public string LogoutPath { get; set; } = "/auth/logout";

    /// <summary>
    /// Access denied path (default: /auth/access-denied)
    /// </summary>
    public string AccessDeniedPath { get; set; } = "/auth/access-denied";

    /// <summary>
    /// Enable anonymous sessions for demo accounts (default: false)
    /// </summary>
    public bool AllowAnonymousSessions { get; set; } = false;

    /// <summary>
    /// Token storage type (default: LocalStorage)
    /// Options: LocalStorage, SessionStorage, Photon/MemoryCache
    /// </summary>
    public string TokenStorageType { get; set; } = "LocalStorage";

    /// <summary>
    /// Enable automatic token refresh (default: true)
    /// </summary>
    public bool AutoRefreshToken { get; set; } = true;

    /// <summary>
    /// Token expiry in hours (default: 8)
    /// </summary>
    public int SessionTimeoutHours { get; set; } = 8;

    /// <summary>
    /// Super admin session timeout in hours (default: 2)
    /// </summary>
    public int SuperAdminSessionTimeoutHours { get; set; } = 2;

    #endregion

    #region Module System

    /// <summary>
    /// Enable the module repository system for dynamic module loading (default: true)
    /// </summary>
    public bool EnableModuleRepository { get; set; } = true;

    /// <summary>
    /// Directory containing module JSON files (default: "modules")
    /// </summary>
    public string ModuleDirectory { get; set; } = "modules";

    /// <summary>
    /// Continue loading other modules if one fails (default: true)
    /// </summary>
    public bool ContinueOnModuleError { get; set; } = true;

    /// <summary>
    /// Enable detailed logging for module loading (default: true)
    /// </summary>
    public bool EnableModuleLogging { get; set; } = true;

    /// <summary>
    /// Automatically register modules with dependency injection container (default: true)
    /// </summary>
    public bool AutoRegisterDIModules { get; set; } = true;

    /// <summary>
    /// Scan file system for modules (default: true)
    /// </summary>
    public bool ScanFilesystemModules { get; set; } = true;

    #endregion

    #region PWA Settings

    /// <summary>
    /// Enable Progressive Web App features (default: true)
    /// </summary>
    public bool EnablePWA { get; set; } = true;

    /// <summary>
    /// Application name for the PWA manifest (default: "MelnoLia")
    /// </summary>
    public string PWAAppName { get; set; } = "MelnoLia";

    /// <summary>
    /// Short name for the PWA (default: "MelnoLia")
    /// </summary>
    public string PWAShortName { get; set; } = "MelnoLia";

    /// <summary>
    /// Description for the PWA (default: "A MelnoLia application with dynamic module support")
    /// </summary>
    public string PWADescription { get; set; } = "A MelnoLia application with dynamic module support";

    /// <summary>
    /// Enable offline support via service worker (default: true)
    /// </summary>
    public bool EnableOfflineSupport { get; set; } = true;

    /// <summary>
    /// Show PWA install prompt (default: true)
    /// </summary>
    public bool ShowInstallPrompt { get; set; } = true;

    #endregion

    #region Application Settings

    /// <summary>
    /// Default page title (default: "MelnoLia")
    /// </summary>
    public string ApplicationTitle { get; set; } = "MelnoLia";

    /// <summary>
    /// Clear navigation and header content on page navigation (default: true)
    /// </summary>
    public bool AutoClearOnNavigation { get; set; } = true;

    /// <summary>
    /// Include default MelnoLia styles (default: true)
    /// </summary>
    public bool IncludeDefaultStyles { get; set; } = true;

    /// <summary>
    /// Custom layout type to use instead of default MainLayout
    /// </summary>
    public Type? CustomLayoutType { get; set; }

    /// <summary>
    /// Additional service registrations (configure manually for complex scenarios)
    /// </summary>
    public Action<IServiceCollection>? AdditionalServiceConfiguration { get; set; }

    /// <summary>
    /// Additional middleware configuration (configure manually for complex scenarios)
    /// </summary>
    public Action<object>? AdditionalMiddlewareConfiguration { get; set; }

    #endregion

    #region Development Settings

    /// <summary>
    /// Use developer exception page in development (default: true)
    /// </summary>
    public bool UseDeveloperExceptionPage { get; set; } = true;

    /// <summary>
    /// Use HTTPS redirection (default: true)
    /// </summary>
    public bool UseHttpsRedirection { get; set; } = true;

    /// <summary>
    /// Use HSTS in production (default: true)
    /// </summary>
    public bool UseHSTS { get; set; } = true;

    /// <summary>
    /// Use static files middleware (default: true)
    /// </summary>
    public bool UseStaticFiles { get; set; } = true;

    /// <summary>
    /// Enable module lifecycle hook execution during startup (default: true)
    /// </summary>
    public bool EnableModuleInitialization { get; set; } = true;

    #endregion

    #region Layout Settings

    /// <summary>
    /// Enable automatic device-based layout switching (default: true).
    /// When enabled: Desktop → Sidebar, Tablet → OverlaySidebar, Mobile → BottomNav
    /// </summary>
    public bool EnableResponsiveLayouts { get; set; } = true;

    /// <summary>
    /// Default desktop layout type (default: Sidebar).
    /// Used when device is detected as desktop and EnableResponsiveLayouts is true.
    /// </summary>
    public LayoutType DefaultDesktopLayout { get; set; } = LayoutType.SidebarLeft;

    /// <summary>
    /// Default tablet layout type (default: OverlaySidebar).
    /// Used when device is detected as tablet and EnableResponsiveLayouts is true.
    /// </summary>
    public LayoutType DefaultTabletLayout { get; set; } = LayoutType.OverlaySidebar;

    /// <summary>
    /// Default mobile layout type (default: BottomNav).
    /// Used when device is detected as mobile and EnableResponsiveLayouts is true.
    /// </summary>
    public LayoutType DefaultMobileLayout { get; set; } = LayoutType.BottomNav;

    /// <summary>
    /// Tablet breakpoint in pixels (default: 768).
    /// Devices with viewport width < this value and >= MobileBreakpoint are treated as tablets.
    /// </summary>
    public int TabletBreakpoint { get; set; } = 768;

    /// <summary>
    /// Desktop breakpoint in pixels (default: 1024).
    /// Devices with viewport width >= this value are treated as desktops.
    /// </summary>
    public int DesktopBreakpoint { get; set; } = 1024;

    /// <summary>
    /// Default sidebar width in pixels (default: 250).
    /// Used as the default width for sidebar layouts.
    /// </summary>
    public int DefaultSidebarWidth { get; set; } = 250;

    /// <summary>
    /// Start sidebars in collapsed (icon-only) mode (default: false).
    /// </summary>
    public bool SidebarCollapsedByDefault { get; set; } = false;

    /// <summary>
    /// Maximum bottom navigation items before overflow.
    /// </summary>
    public int BottomNavMaxItems { get; set; }

    /// <summary>
    /// Convert options to tenant layout config structure.
    /// </summary>
    public TenantLayoutConfig ToTenantLayoutConfig()
    {
        // Breakpoints map straight across, so with defaults a width of 800 falls in tablet (768 to
        // 1023) and 1024 and up is desktop. TabletBreakpoint should stay below DesktopBreakpoint
        // or the tablet range is empty.
        return new TenantLayoutConfig
        {
            DesktopLayout = DefaultDesktopLayout,
            TabletLayout = DefaultTabletLayout,
            MobileLayout = DefaultMobileLayout,
            EnableResponsiveLayouts = EnableResponsiveLayouts,
            SidebarWidth = DefaultSidebarWidth,
            SidebarCollapsedByDefault = SidebarCollapsedByDefault,
            BottomNavMaxItems = BottomNavMaxItems,
            Breakpoints = new LayoutBreakpoints
            {
                TabletMinWidth = TabletBreakpoint,
                DesktopMinWidth = DesktopBreakpoint
            }
        };
    }

    #endregion
}
