using Microsoft.AspNetCore.Components;

namespace MelnoLia.Core.Layout.Configurations
{
    /// <summary>
    /// Configuration for overlay sidebar layout. Clicking the toggle opens an overlay sidebar.
    /// The sidebar does not push content away.
    /// </summary>
    public class OverlaySidebarLayoutConfiguration : BaseLayoutConfiguration
    {
        /// <summary>
        /// The type, component and CSS class here must agree with OverlaySidebarLayout, since the
        /// layout selector picks the component from ComponentType.
        /// </summary>
        public override LayoutType LayoutType => LayoutType.OverlaySidebar;

        public override string ContainerCssClass => "ss-layout-overlay-sidebar";

        /// <summary>
        /// The type's parameters Side, SidebarWidth, ShowBackdrop, BackdropOpacity and
        /// CloseOnBackdropClick share names and defaults with this configuration's properties, 280
        /// px and 0.5 opacity included.
        /// </summary>
        public override Type ComponentType => typeof(MelnoLia.Core.Layout.Components.OverlaySidebarLayout);

        public override string DisplayName => "Overlay Sidebar";

        public override string IconName => "menu_open";

        /// <summary>
        /// Which side the drawer opens on (Left or Right)
        /// </summary>
        public DrawerSide Side { get; set; } = DrawerSide.Left;

        /// <summary>
        /// Width of the overlay sidebar in pixels
        /// </summary>
        public int SidebarWidth { get; set; } = 280;

        /// <summary>
        /// Whether to show the backdrop overlay when sidebar is open
        /// </summary>
        public bool ShowBackdrop { get; set; } = true;

        /// <summary>
        /// Backdrop opacity (0.0 to 1.0)
        /// </summary>
        public double BackdropOpacity { get; set; } = 0.5;

        /// <summary>
        /// Whether clicking the backdrop closes the sidebar
        /// </summary>
        public bool CloseOnBackdropClick { get; set; } = true;

        /// <summary>
        /// Enable swipe gestures to open/close (for mobile)
        /// </summary>
        public bool EnableSwipeGestures { get; set; } = true;
    }
}
