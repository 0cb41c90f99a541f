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
    /// Gets or sets the navigation endpoint type (Internal, External, etc.).
    /// </summary>
    public NavigationEndpointType Type { get; set; } = NavigationEndpointType.Internal;

    /// <summary>
    /// Gets or sets the sort order for menu display.
    /// </summary>
    public int Order { get; set; }
}
