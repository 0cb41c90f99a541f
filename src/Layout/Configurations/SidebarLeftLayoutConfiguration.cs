using Microsoft.AspNetCore.Components;

namespace MelnoLia.Core.Layout.Configurations
{
    /// <summary>
    /// Left sidebar layout configuration
    /// </summary>
    public class SidebarLeftLayoutConfiguration : BaseLayoutConfiguration
    {
        /// <summary>
        /// Layout type: SidebarLeft
        /// </summary>
        public override LayoutType LayoutType => LayoutType.SidebarLeft;

        /// <summary>
        /// CSS class: ss-layout-sidebar-left
        /// </summary>
        public override string ContainerCssClass => "ss-layout-sidebar-left";

        /// <summary>
        /// Component: SidebarLayout
        /// </summary>
        public override Type ComponentType => typeof(MelnoLia.Core.Layout.Components.SidebarLayout);

        /// <summary>
        /// Display name
        /// </summary>
        public override string DisplayName => "Left Sidebar";

        /// <summary>
        /// Icon name
        /// </summary>
        public override string IconName => "view_sidebar";

        /// <summary>
        /// Width of the expanded sidebar
        /// </summary>
        public int SidebarWidth { get; set; } = 250;

        /// <summary>
        /// Whether sidebar can be collapsed
        /// </summary>
        public bool IsCollapsible { get; set; } = true;

        /// <summary>
        /// Width when collapsed
        /// </summary>
        public int CollapsedWidth { get; set; } = 60;

        /// <summary>
        /// Whether sidebar starts collapsed
        /// </summary>
        public bool StartCollapsed { get; set; } = false;
    }
}
