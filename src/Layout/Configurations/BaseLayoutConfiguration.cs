using Microsoft.AspNetCore.Components;

namespace MelnoLia.Core.Layout.Configurations
{
    /// <summary>
    /// Base layout configuration with common properties
    /// </summary>
    public abstract class BaseLayoutConfiguration : ILayoutConfiguration
    {
        /// <summary>
        /// Layout type identifier
        /// </summary>
        public abstract LayoutType LayoutType { get; }

        /// <summary>
        /// CSS class for the layout container
        /// </summary>
        public abstract string ContainerCssClass { get; }

        /// <summary>
        /// Whether to show header (default: true for most layouts)
        /// </summary>
        public virtual bool ShowHeader => true;

        /// <summary>
        /// Whether to show footer (default: true)
        /// </summary>
        public virtual bool ShowFooter => true;

        /// <summary>
        /// Whether to show sidebar (default: true)
        /// </summary>
        public virtual bool ShowSidebar => true;

        /// <summary>
        /// Layout component type to render
        /// </summary>
        public abstract Type ComponentType { get; }

        /// <summary>
        /// Display name for this layout (for layout selector)
        /// </summary>
        public abstract string DisplayName { get; }

        /// <summary>
        /// Icon name (for layout selector UI)
        /// </summary>
        public abstract string IconName { get; }
    }
}
