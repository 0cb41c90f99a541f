using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Radzen.Blazor;
using MelnoLia.Core.Components;
using MelnoLia.Core.Layout.Configurations;
using MelnoLia.Core.Services;
using System;

namespace MelnoLia.Core.Layout.Components
{
    /// <summary>
    /// Overlay sidebar layout component - for touch/mobile devices
    /// </summary>
    public class OverlaySidebarLayout : LayoutComponentBase, IDisposable
    {
        /// <summary>
        /// Injected before OnInitialized, where the LayoutService events are subscribed.
        /// </summary>
        [Inject] private NavigationManager NavigationManager { get; set; } = null!;
        [Inject] private LayoutService LayoutService { get; set; } = null!;

        [Parameter] public string ApplicationTitle { get; set; } = "MelnoLia";
        [Parameter] public bool ShowFooter { get; set; } = true;
        [Parameter] public RenderFragment? DefaultNavigation { get; set; }
        [Parameter] public RenderFragment? DefaultFooter { get; set; }
        [Parameter] public RenderFragment? SidebarFooter { get; set; }
        [Parameter] public RenderFragment? ModuleMenuContent { get; set; }
        [Parameter] public RenderFragment? HeaderActions { get; set; }
        /// <summary>
        /// Default 280 matches AdaptiveLayout's OverlaySidebarWidth default. AdaptiveLayout always
        /// passes its own value here.
        /// </summary>
        [Parameter] public int SidebarWidth { get; set; } = 280;
        [Parameter] public bool ShowBackdrop { get; set; } = true;
        [Parameter] public double BackdropOpacity { get; set; } = 0.5;
        [Parameter] public bool CloseOnBackdropClick { get; set; } = true;
        [Parameter] public DrawerSide Side { get; set; } = DrawerSide.Left;

        /// <summary>
        /// Check if current route is active
        /// </summary>
        private bool IsActive(string? path)
        {
            // Same rules as BottomNavLayout.IsActive: the root is active only on an empty relative
            // path, other paths match by case-insensitive prefix.
            if (string.IsNullOrEmpty(path)) return false;
            
            var currentPath = NavigationManager.ToBaseRelativePath(NavigationManager.Uri);
            if (path == "/" || path == "")
            {
                return string.IsNullOrEmpty(currentPath);
            }
            return currentPath.StartsWith(path.TrimStart('/'), StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Navigate to the specified path
        /// </summary>
        private void Navigate(string? path)
        {
            // An empty or null path is ignored, not passed to NavigateTo.
            if (!string.IsNullOrEmpty(path))
            {
                NavigationManager.NavigateTo(path);
            }
        }


        protected override void OnInitialized()
        {
            base.OnInitialized();
            // Automatically subscribe to LayoutService events
            LayoutService.OnHeaderChanged += StateHasChanged;
            LayoutService.OnSidePanelChanged += StateHasChanged;
            LayoutService.OnFooterChanged += StateHasChanged;
        }

        /// <summary>
        /// Removes exactly the handlers added in OnInitialized. Without this, a shared
        /// LayoutService would keep calling StateHasChanged on a disposed component.
        /// </summary>
        public void Dispose()
        {
            LayoutService.OnHeaderChanged -= StateHasChanged;
            LayoutService.OnSidePanelChanged -= StateHasChanged;
            LayoutService.OnFooterChanged -= StateHasChanged;
        }
    }
}
