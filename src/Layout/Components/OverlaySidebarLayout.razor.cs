/*
 * Route helpers for the overlay sidebar layout: IsActive decides whether a navigation path matches
 * the current URI, and Navigate moves to a path, both through NavigationManager.
 */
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
    public partial class OverlaySidebarLayout : LayoutComponentBase, IDisposable
    {
        [Inject] private NavigationManager NavigationManager { get; set; } = null!;
        [Inject] private LayoutService LayoutService { get; set; } = null!;

        /// <summary>
        /// Check if current route is active
        /// </summary>
        private bool IsActive(string? path)
        {
            // Items without a path are never highlighted.
            if (string.IsNullOrEmpty(path)) return false;
            
            var currentPath = NavigationManager.ToBaseRelativePath(NavigationManager.Uri);
            if (path == "/" || path == "")
            {
                return string.IsNullOrEmpty(currentPath);
            }
            // Same rule as BottomNavLayout: the root path matches only an empty base-relative
            // path, and any other path matches by case-insensitive prefix after its leading
            // slashes are removed.
            return currentPath.StartsWith(path.TrimStart('/'), StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Navigate to the specified path
        /// </summary>
        private void Navigate(string? path)
        {
            // Null or empty paths are ignored instead of being navigated to.
            if (!string.IsNullOrEmpty(path))
            {
                NavigationManager.NavigateTo(path);
            }
        }
    }
}
