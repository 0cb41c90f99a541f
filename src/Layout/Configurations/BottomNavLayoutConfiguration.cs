using Microsoft.AspNetCore.Components;

namespace MelnoLia.Core.Layout.Configurations
{
    /// <summary>
    /// Bottom navigation layout configuration
    /// </summary>
    public class BottomNavLayoutConfiguration : BaseLayoutConfiguration
    {
        /// <summary>
        /// Layout type: BottomNav
        /// </summary>
        public override LayoutType LayoutType => LayoutType.BottomNav;

        /// <summary>
        /// CSS class: ss-layout-bottom-nav
        /// </summary>
        public override string ContainerCssClass => "ss-layout-bottom-nav";

        /// <summary>
        /// Component: BottomNavLayout
        /// </summary>
        public override Type ComponentType => typeof(MelnoLia.Core.Layout.Components.BottomNavLayout);

        /// <summary>
        /// Bottom nav doesn't have a traditional sidebar
        /// </summary>
        public override bool ShowSidebar => false;

        /// <summary>
        /// No footer in bottom nav layout
        /// </summary>
        public override bool ShowFooter => false;

        /// <summary>
        /// Display name
        /// </summary>
        public override string DisplayName => "Bottom Navigation";

        /// <summary>
        /// Icon name
        /// </summary>
        public override string IconName => "horizontal_split";

        /// <summary>
        /// Height of the bottom navigation bar
        /// </summary>
        public int BarHeight { get; set; } = 56;

        /// <summary>
        /// Maximum number of visible items (overflow uses "More" button)
        /// </summary>
        public int MaxVisibleItems { get; set; }

        /// <summary>
        /// Show labels for navigation items
        /// </summary>
        public bool ShowLabels { get; set; } = true;

        /// <summary>
        /// Enable "More" button when items exceed MaxVisibleItems
        /// </summary>
        public bool EnableMoreButton { get; set; } = true;
    }
}
