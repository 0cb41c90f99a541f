namespace MelnoLia.Core.Services;

/// <summary>
/// Represents a navigation endpoint (backend page) that can be rendered by the Portal shell.
/// </summary>
public class NavigationEndpoint
{
    /// <summary>
    /// Gets or sets the display text shown in the navigation menu.
    /// </summary>
    public string Text { get; set; } = string.Empty;

    /// <summary>
    /// Gets or sets the URL path for this endpoint (e.g., "/user-management").
    /// </summary>
    public string Path { get; set; } = string.Empty;

    /// <summary>
    /// Gets or sets the icon name (Radzen icon name) for display in navigation menus.
    /// </summary>
    public string? Icon { get; set; }

    /// <summary>
    /// Gets or sets whether this endpoint is visible in the navigation menu.
    /// </summary>
    public bool VisibleInMenu { get; set; } = true;

    /// <summary>
    /// Gets or sets the navigation endpoint type (Public, Management or Hidden).
    /// Hidden is fixed at 3, so the value 2 is unused; stored or serialized numbers must keep
    /// this gap.
    /// </summary>
    public NavigationEndpointType Type { get; set; } = NavigationEndpointType.Public;

    /// <summary>
    /// Gets or sets the sort order for menu display.
    /// </summary>
    public int Order { get; set; }

    public string ModuleId { get; set; } = string.Empty;
    public string? ParentRoute { get; set; }
    /// <summary>
    /// Starts empty rather than null, so callers can add roles without a null check.
    /// </summary>
    public List<string> Roles { get; set; } = new();
    public bool OpenInNewTab { get; set; } = false;
    /// <summary>
    /// Defaults to true, so an endpoint needs a tenant unless it opts out.
    /// </summary>
    public bool RequiresTenant { get; set; } = true;
    public Dictionary<string, object>? Parameters { get; set; }
}
