namespace MelnoLia.Core.Layout;

/// <summary>
/// Defines the configuration for a specific layout variant.
/// </summary>
public interface ILayoutConfiguration
{
    /// <summary>
    /// Gets the layout type identifier.
    /// </summary>
    LayoutType LayoutType { get; }

    /// <summary>
    /// Gets the CSS class to apply to the container.
    /// </summary>
    string ContainerCssClass { get; }

    /// <summary>
    /// Gets the Blazor component type to render as the layout.
    /// </summary>
    Type ComponentType { get; }

    /// <summary>
    /// Gets a value indicating whether the header is visible.
    /// </summary>
    bool ShowHeader { get; }

    /// <summary>
    /// Gets a value indicating whether the footer is visible.
    /// </summary>
    bool ShowFooter { get; }

    /// <summary>
    /// Gets a value indicating whether the sidebar is visible.
    /// </summary>
    bool ShowSidebar { get; }

    /// <summary>
    /// Gets the display name for this layout option.
    /// </summary>
    string DisplayName { get; }

    /// <summary>
    /// Gets the icon name for this layout option.
    /// </summary>
    string IconName { get; }
}
