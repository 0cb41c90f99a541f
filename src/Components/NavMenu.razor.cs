using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Routing;
using Radzen.Blazor;

namespace MelnoLia.Core.Components;

/// <summary>
/// Renders a list of NavMenuItem objects using Radzen PanelMenu.
/// Use this to wrap any sidebar navigation uniformly.
/// </summary>
public partial class NavMenu : ComponentBase
{
    /// <summary>
    /// Menu items to display
    /// </summary>
    [Parameter] public List<NavMenuItem> MenuItems { get; set; } = new();

    /// <summary>
    /// Additional CSS classes
    /// </summary>
    [Parameter] public string? CssClass { get; set; }

    /// <summary>
    /// Additional attributes
    /// </summary>
    [Parameter(CaptureUnmatchedValues = true)]
    public Dictionary<string, object>? AdditionalAttributes { get; set; }
}

/// <summary>
/// Model for a navigation menu item
/// </summary>
public class NavMenuItem
{
    /// <summary>
    /// Display text for the menu item
    /// </summary>
    public string Text { get; set; } = string.Empty;

    /// <summary>
    /// Icon name (Material Icons)
    /// </summary>
    public string? Icon { get; set; }

    /// <summary>
    /// Navigation path (null for parent items without direct navigation)
    /// </summary>
    public string? Path { get; set; }

    /// <summary>
    /// How to match the path for active state
    /// </summary>
    public NavLinkMatch Match { get; set; } = NavLinkMatch.Prefix;

    /// <summary>
    /// Initializes a new navigation menu item
    /// </summary>
    public NavMenuItem(string text, string? path = null, string? icon = null, NavLinkMatch match = NavLinkMatch.Prefix)
    {
        // Parameters are stored as given; an empty text or null path is not validated.
        Text = text;
        Path = path;
        Icon = icon;
        // Prefix matching, the default, keeps a parent item highlighted on its child routes; pass
        // All for exact-match entries such as the root path.
        Match = match;
    }

    /// <summary>
    /// Parameterless constructor for serialization
    /// </summary>
    public NavMenuItem()
    {
    }
}
