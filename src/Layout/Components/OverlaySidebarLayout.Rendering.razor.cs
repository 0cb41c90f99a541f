/*
 * Renders a page layout whose header, main body and optional footer stay in place while a
 * fixed-width drawer slides over them from the left or right, with an optional dimming backdrop
 * behind it. BuildRenderTree writes the whole tree in one pass. It reads IsOpen to choose CSS
 * classes and to decide whether the backdrop exists, and it pulls replaceable header, side panel
 * and footer fragments from LayoutService. OpenSidebar and CloseSidebar change IsOpen, and
 * ToggleSidebar and the backdrop click both route through them, so OnOpened and OnClosed fire once
 * per actual change. OnInitialized subscribes to the service's change events, and Dispose must
 * remove the same handlers.
 */
using System.Globalization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Radzen;
using Radzen.Blazor;
using MelnoLia.Core.Layout.Configurations;
using MelnoLia.Core.Services;

namespace MelnoLia.Core.Layout.Components
{
    /// <summary>
    /// Overlay sidebar layout component. Clicking the toggle opens an overlay sidebar.
    /// The sidebar does not push content away.
    /// </summary>
    public partial class OverlaySidebarLayout : LayoutComponentBase, IDisposable
    {
        [Parameter]
        public string ApplicationTitle { get; set; } = "MelnoLia";

        /// <summary>
        /// Width of the overlay sidebar in pixels
        /// </summary>
        [Parameter]
        public int SidebarWidth { get; set; } = 280;

        /// <summary>
        /// Whether to show the backdrop overlay when sidebar is open
        /// </summary>
        [Parameter]
        public bool ShowBackdrop { get; set; } = true;

        /// <summary>
        /// Backdrop opacity (0.0 to 1.0)
        /// </summary>
        [Parameter]
        public double BackdropOpacity { get; set; } = 0.5;

        /// <summary>
        /// Whether clicking the backdrop closes the sidebar
        /// </summary>
        [Parameter]
        public bool CloseOnBackdropClick { get; set; } = true;

        /// <summary>
        /// Whether to show footer
        /// </summary>
        [Parameter]
        public bool ShowFooter { get; set; } = true;

        /// <summary>
        /// Rendered first inside the drawer content, above ModuleMenuContent and the service's side
        /// panel content; all three can appear together, none replaces another.
        /// </summary>
        [Parameter]
        public RenderFragment? DefaultNavigation { get; set; }

        /// <summary>
        /// Used only when ShowFooter is true and LayoutService.FooterContent is null.
        /// </summary>
        [Parameter]
        public RenderFragment? DefaultFooter { get; set; }

        [Parameter]
        public RenderFragment? ModuleMenuContent { get; set; }

        [Parameter]
        public RenderFragment? HeaderActions { get; set; }

        /// <summary>
        /// Gets its own ss-sidebar-footer wrapper below the drawer content; when null, no wrapper
        /// is emitted.
        /// </summary>
        [Parameter]
        public RenderFragment? SidebarFooter { get; set; }

        /// <summary>
        /// Which side the drawer opens on (Left or Right)
        /// </summary>
        [Parameter]
        public DrawerSide Side { get; set; } = DrawerSide.Left;

        /// <summary>
        /// Callback when sidebar opens
        /// </summary>
        [Parameter]
        public EventCallback OnOpened { get; set; }

        /// <summary>
        /// Callback when sidebar closes
        /// </summary>
        [Parameter]
        public EventCallback OnClosed { get; set; }

        /// <summary>
        /// Starts closed, so the first render has no backdrop and no ss-open class; parents holding
        /// a component reference can read it but must change it through the open and close methods.
        /// </summary>
        public bool IsOpen { get; private set; } = false;

        /// <summary>
        /// Any Side value other than Right falls back to the left class.
        /// </summary>
        private string SideClass => Side == DrawerSide.Right ? "ss-side-right" : "ss-side-left";

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Sequence numbers are fixed per source position so the renderer's diff can match
            // frames between renders; each conditional branch uses numbers of its own.
            builder.OpenElement(0, "div");
            // ss-drawer-active marks the root while the drawer is open, so styles can target the
            // whole layout in that state.
            builder.AddAttribute(1, "class", "ss-overlay-sidebar-layout " + (IsOpen ? "ss-drawer-active" : ""));

            // Header
            builder.OpenElement(2, "header");
            builder.AddAttribute(3, "class", "ss-overlay-header");
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "ss-overlay-header-content");
            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "d-flex align-items-center gap-2");
            builder.OpenComponent<RadzenButton>(8);
            builder.AddComponentParameter(9, "Icon", "menu");
            builder.AddComponentParameter(10, "ButtonStyle", ButtonStyle.Light);
            builder.AddComponentParameter(11, "Variant", Variant.Text);
            // Creating the callback with this as receiver makes the component re-render after
            // ToggleSidebar finishes.
            builder.AddComponentParameter(12, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, ToggleSidebar));
            builder.AddComponentParameter(13, "class", "ss-menu-button");
            builder.CloseComponent();
            builder.OpenElement(15, "span");
            builder.AddAttribute(16, "class", "ss-app-title");
            builder.AddContent(17, ApplicationTitle);
            builder.CloseElement();
            builder.CloseElement();
            builder.OpenElement(19, "div");
            builder.AddAttribute(20, "class", "d-flex align-items-center gap-2");
            // The wrapper div is emitted even when HeaderActions is null, so the header always has
            // the same two child blocks.
            if (HeaderActions != null)
            {
                builder.AddContent(21, HeaderActions);
            }
            builder.CloseElement();
            builder.CloseElement();
            // Service-supplied header content goes after the header-content block but still inside
            // the header element.
            if (LayoutService.HeaderContent != null)
            {
                builder.AddContent(22, LayoutService.HeaderContent);
            }
            builder.CloseElement();

            // Main content
            builder.OpenElement(24, "main");
            builder.AddAttribute(25, "class", "ss-overlay-content");
            builder.AddContent(26, Body);
            builder.CloseElement();

            // Footer
            if (ShowFooter)
            {
                builder.OpenElement(27, "footer");
                builder.AddAttribute(28, "class", "ss-overlay-footer");
                if (LayoutService.FooterContent != null)
                {
                    builder.AddContent(29, LayoutService.FooterContent);
                }
                else if (DefaultFooter != null)
                {
                    builder.AddContent(30, DefaultFooter);
                }
                else
                {
                    builder.OpenElement(31, "div");
                    builder.AddAttribute(32, "class", "ss-footer-content");
                    builder.AddMarkupContent(33, "© ");
                    // The year comes from the local clock on each render.
                    builder.AddContent(34, DateTime.Now.Year);
                    builder.AddContent(35, " ");
                    builder.AddContent(36, ApplicationTitle);
                    builder.AddMarkupContent(37, ". All rights reserved.");
                    builder.CloseElement();
                }
                builder.CloseElement();
            }

            // Backdrop
            if (IsOpen && ShowBackdrop)
            {
                // The backdrop exists only while the drawer is open and ShowBackdrop is true; it
                // is emitted before the aside.
                builder.OpenElement(38, "div");
                builder.AddAttribute(39, "class", "ss-overlay-backdrop " + (CloseOnBackdropClick ? "ss-clickable" : ""));
                // Invariant culture keeps the decimal point, so 0.5 becomes "opacity: 0.5" even
                // under a culture that would format it as "0,5".
                builder.AddAttribute(40, "style", "opacity: " + BackdropOpacity.ToString(CultureInfo.InvariantCulture));
                // The handler is attached even when closing is disabled; OnBackdropClick checks
                // CloseOnBackdropClick, and ss-clickable only reflects that flag.
                builder.AddAttribute(41, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnBackdropClick));
                builder.CloseElement();
            }

            // Sidebar
            builder.OpenElement(42, "aside");
            // With Side Left and the drawer open this yields "ss-overlay-sidebar ss-side-left
            // ss-open".
            builder.AddAttribute(43, "class", "ss-overlay-sidebar " + SideClass + " " + (IsOpen ? "ss-open" : ""));
            // With the default width of 280 this yields "width: 280px;".
            builder.AddAttribute(44, "style", "width: " + SidebarWidth + "px;");
            builder.OpenElement(45, "div");
            builder.AddAttribute(46, "class", "ss-sidebar-header");
            builder.OpenElement(47, "span");
            builder.AddAttribute(48, "class", "ss-sidebar-title");
            builder.AddContent(49, ApplicationTitle);
            builder.CloseElement();
            builder.OpenComponent<RadzenButton>(51);
            builder.AddComponentParameter(52, "Icon", "close");
            builder.AddComponentParameter(53, "ButtonStyle", ButtonStyle.Light);
            builder.AddComponentParameter(54, "Variant", Variant.Text);
            // The drawer's close button calls CloseSidebar directly, so it can only close.
            builder.AddComponentParameter(55, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, CloseSidebar));
            builder.CloseComponent();
            builder.CloseElement();

            builder.OpenElement(57, "div");
            builder.AddAttribute(58, "class", "ss-sidebar-content");
            if (DefaultNavigation != null)
            {
                builder.AddContent(59, DefaultNavigation);
            }
            if (ModuleMenuContent != null)
            {
                builder.AddContent(60, ModuleMenuContent);
            }
            if (LayoutService.SidePanelContent != null)
            {
                builder.AddContent(61, LayoutService.SidePanelContent);
            }
            builder.CloseElement();

            if (SidebarFooter != null)
            {
                builder.OpenElement(62, "div");
                builder.AddAttribute(63, "class", "ss-sidebar-footer");
                builder.AddContent(64, SidebarFooter);
                builder.CloseElement();
            }
            builder.CloseElement();

            builder.CloseElement();
        }

        protected override void OnInitialized()
        {
            base.OnInitialized();
            // Whenever the service raises one of these events, this layout re-renders and picks up
            // the new fragment.
            LayoutService.OnHeaderChanged += StateHasChanged;
            LayoutService.OnSidePanelChanged += StateHasChanged;
            LayoutService.OnFooterChanged += StateHasChanged;
        }

        /// <summary>
        /// Opens the sidebar
        /// </summary>
        public async Task OpenSidebar()
        {
            // The guard makes repeated opens no-ops, so OnOpened fires only on a real transition.
            if (!IsOpen)
            {
                IsOpen = true;
                // IsOpen is set before awaiting, so OnOpened handlers already see the drawer as
                // open. The explicit StateHasChanged covers callers that invoke this method
                // through a component reference rather than an event callback.
                await OnOpened.InvokeAsync();
                StateHasChanged();
            }
        }

        /// <summary>
        /// Closes the sidebar
        /// </summary>
        public async Task CloseSidebar()
        {
            if (IsOpen)
            {
                // Cleared before OnClosed is awaited, so handlers already see the closed state;
                // the render follows the callback.
                IsOpen = false;
                await OnClosed.InvokeAsync();
                StateHasChanged();
            }
        }

        /// <summary>
        /// Toggles the sidebar
        /// </summary>
        public async Task ToggleSidebar()
        {
            // Delegates so that every toggle goes through the same guards and callbacks.
            if (IsOpen)
                await CloseSidebar();
            else
                await OpenSidebar();
        }

        private async Task OnBackdropClick()
        {
            // When backdrop closing is disabled, clicks on the backdrop do nothing.
            if (CloseOnBackdropClick)
            {
                await CloseSidebar();
            }
        }

        /// <summary>
        /// Removes the handlers added in OnInitialized, so the service no longer keeps a delegate
        /// to this component or asks it to render after disposal.
        /// </summary>
        public void Dispose()
        {
            LayoutService.OnHeaderChanged -= StateHasChanged;
            LayoutService.OnSidePanelChanged -= StateHasChanged;
            LayoutService.OnFooterChanged -= StateHasChanged;
        }
    }
}
