/*
 * Mobile-style layout with a header (optional menu button, title, header actions and LayoutService
 * header content), a main area for the routed Body and a bottom bar of navigation buttons. When
 * there are more items than the effective maximum, the last bar slot becomes a "More" button and
 * the remaining items go into a popup. The menu button opens a drawer that holds the navigation
 * and module menu fragments plus LayoutService side panel content. Two private flags drive the
 * popup and the drawer; click handlers flip them and Blazor re-renders after each event callback.
 * OnInitialized subscribes StateHasChanged to three LayoutService change events, and Dispose
 * removes them.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Radzen.Blazor;
using MelnoLia.Core.Components;
using MelnoLia.Core.Services;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MelnoLia.Core.Layout.Components
{
    /// <summary>
    /// Bottom navigation layout component for mobile devices
    /// </summary>
    public class BottomNavLayout : LayoutComponentBase, IDisposable
    {
        [Inject] private NavigationManager NavigationManager { get; set; } = null!;
        [Inject] private LayoutService LayoutService { get; set; } = null!;

        [Parameter] public string ApplicationTitle { get; set; } = "MelnoLia";
        [Parameter] public List<NavMenuItem> NavigationItems { get; set; } = new();
        [Parameter] public RenderFragment? HeaderActions { get; set; }
        [Parameter] public RenderFragment? DefaultNavigation { get; set; }
        [Parameter] public RenderFragment? ModuleMenuContent { get; set; }
        [Parameter] public bool ShowLabels { get; set; } = true;
        /// <summary>
        /// Any value of 0 or less is treated as auto by EffectiveMaxItems.
        /// </summary>
        [Parameter] public int MaxVisibleItems { get; set; } // 0 = auto-calculate
        [Parameter] public bool EnableMoreButton { get; set; } = true;
        [Parameter] public bool ShowMenuButton { get; set; } = true;
        [Parameter] public int BarHeight { get; set; } = 56;

        /// <summary>
        /// Toggled by the More button and cleared by its backdrop or by choosing one of its items.
        /// </summary>
        private bool _showMoreMenu;
        /// <summary>
        /// Toggled by the header menu button and cleared by the drawer's backdrop or close button.
        /// </summary>
        private bool _showDrawer;

        /// <summary>
        /// Effective maximum items (configured value, or 4 or 5 depending on labels)
        /// </summary>
        private int EffectiveMaxItems => MaxVisibleItems > 0 ? MaxVisibleItems : CalculateMaxItems();

        /// <summary>
        /// Items shown in the bottom nav bar
        /// </summary>
        private IEnumerable<NavMenuItem> VisibleNavItems => 
            NavigationItems.Take(EffectiveMaxItems - (OverflowNavItems.Any() ? 1 : 0));

        /// <summary>
        /// Items shown in the "more" menu, only when the items exceed the maximum
        /// </summary>
        private IEnumerable<NavMenuItem> OverflowNavItems => NavigationItems.Count > EffectiveMaxItems
            ? NavigationItems.Skip(EffectiveMaxItems - 1) : Enumerable.Empty<NavMenuItem>();

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "ss-bottom-nav-layout");

            // Header
            builder.OpenElement(2, "header");
            builder.AddAttribute(3, "class", "ss-bottom-nav-header");
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "ss-bottom-nav-header-content");

            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "d-flex align-items-center gap-2");
            // The menu button is the only way to open the drawer, so hiding it leaves the drawer
            // unreachable.
            if (ShowMenuButton)
            {
                builder.OpenComponent<RadzenButton>(8);
                builder.AddComponentParameter(9, "Icon", "menu");
                builder.AddComponentParameter(10, "ButtonStyle", Radzen.ButtonStyle.Light);
                builder.AddComponentParameter(11, "Variant", Radzen.Variant.Text);
                builder.AddComponentParameter(12, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, ToggleDrawer));
                builder.AddComponentParameter(13, "class", "ss-menu-button");
                builder.CloseComponent();
            }
            builder.OpenElement(14, "span");
            builder.AddAttribute(15, "class", "ss-app-title");
            builder.AddContent(16, ApplicationTitle);
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(18, "div");
            builder.AddAttribute(19, "class", "d-flex align-items-center gap-2");
            if (HeaderActions != null)
            {
                builder.AddContent(20, HeaderActions);
            }
            builder.CloseElement();

            builder.CloseElement();
            // Rendered inside the header after the title row, and refreshed whenever LayoutService
            // raises OnHeaderChanged.
            if (LayoutService.HeaderContent != null)
            {
                builder.AddContent(21, LayoutService.HeaderContent);
            }
            builder.CloseElement();

            // Main content
            builder.OpenElement(23, "main");
            builder.AddAttribute(24, "class", "ss-bottom-nav-content");
            builder.AddContent(25, Body);
            builder.CloseElement();

            // Bottom navigation bar
            builder.OpenElement(27, "nav");
            builder.AddAttribute(28, "class", "ss-bottom-nav-bar");
            // Worked example with labels on and MaxVisibleItems 0: the maximum is 4, so six items
            // give an overflow of Skip(3) (items 4 to 6) and a bar of Take(3) plus the More
            // button, while four items all fit with no overflow.
            foreach (var item in VisibleNavItems)
            {
                builder.OpenElement(29, "button");
                // The class string keeps a trailing space when the item is not active.
                builder.AddAttribute(30, "class", "ss-bottom-nav-item " + (IsActive(item.Path) ? "ss-active" : ""));
                // The foreach variable is fresh on each iteration, so each button's lambda
                // navigates to its own item's path.
                builder.AddAttribute(31, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Navigate(item.Path)));
                builder.OpenElement(32, "span");
                builder.AddAttribute(33, "class", "ss-bottom-nav-icon material-symbols-outlined");
                builder.AddContent(34, item.Icon);
                builder.CloseElement();
                if (ShowLabels)
                {
                    builder.OpenElement(35, "span");
                    builder.AddAttribute(36, "class", "ss-bottom-nav-label");
                    builder.AddContent(37, item.Text);
                    builder.CloseElement();
                }
                builder.CloseElement();
            }
            // With EnableMoreButton false the bar still shows only the first maximum-minus-one
            // items when there is overflow.
            if (OverflowNavItems.Any() && EnableMoreButton)
            {
                builder.OpenElement(38, "button");
                builder.AddAttribute(39, "class", "ss-bottom-nav-item ss-more-button");
                builder.AddAttribute(40, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ToggleMoreMenu));
                builder.AddMarkupContent(41, "<span class=\"ss-bottom-nav-icon material-symbols-outlined\">more_horiz</span>");
                if (ShowLabels)
                {
                    builder.AddMarkupContent(42, "<span class=\"ss-bottom-nav-label\">More</span>");
                }
                builder.CloseElement();
            }
            builder.CloseElement();

            // "More" menu
            if (_showMoreMenu && OverflowNavItems.Any())
            {
                // The popup needs both the open flag and at least one overflow item; clicking the
                // backdrop closes it.
                builder.OpenElement(43, "div");
                builder.AddAttribute(44, "class", "ss-more-menu-backdrop");
                builder.AddAttribute(45, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CloseMoreMenu));
                builder.CloseElement();

                builder.OpenElement(47, "div");
                builder.AddAttribute(48, "class", "ss-more-menu");
                foreach (var item in OverflowNavItems)
                {
                    // Choosing an item closes the popup before navigating.
                    builder.OpenElement(49, "button");
                    builder.AddAttribute(50, "class", "ss-more-menu-item " + (IsActive(item.Path) ? "ss-active" : ""));
                    builder.AddAttribute(51, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => NavigateFromMore(item.Path)));
                    builder.OpenElement(52, "span");
                    builder.AddAttribute(53, "class", "ss-more-menu-icon material-symbols-outlined");
                    builder.AddContent(54, item.Icon);
                    builder.CloseElement();
                    builder.OpenElement(56, "span");
                    builder.AddAttribute(57, "class", "ss-more-menu-text");
                    builder.AddContent(58, item.Text);
                    builder.CloseElement();
                    builder.CloseElement();
                }
                builder.CloseElement();
            }

            // Navigation drawer
            if (_showDrawer)
            {
                // Full-screen backdrop behind the drawer; a click on it closes the drawer.
                builder.OpenElement(59, "div");
                builder.AddAttribute(60, "class", "ss-drawer-backdrop");
                builder.AddAttribute(61, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CloseDrawer));
                builder.CloseElement();

                builder.OpenElement(63, "div");
                builder.AddAttribute(64, "class", "ss-drawer ss-drawer-open");

                builder.OpenElement(65, "div");
                builder.AddAttribute(66, "class", "ss-drawer-header");
                builder.OpenElement(67, "span");
                builder.AddAttribute(68, "class", "ss-drawer-title");
                builder.AddContent(69, ApplicationTitle);
                builder.CloseElement();
                builder.OpenComponent<RadzenButton>(71);
                builder.AddComponentParameter(72, "Icon", "close");
                builder.AddComponentParameter(73, "ButtonStyle", Radzen.ButtonStyle.Light);
                builder.AddComponentParameter(74, "Variant", Radzen.Variant.Text);
                builder.AddComponentParameter(75, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, CloseDrawer));
                builder.CloseComponent();
                builder.CloseElement();

                builder.OpenElement(77, "div");
                builder.AddAttribute(78, "class", "ss-drawer-content");
                // The three drawer sections render in this fixed order, each only when present.
                if (DefaultNavigation != null)
                {
                    builder.AddContent(79, DefaultNavigation);
                }
                if (ModuleMenuContent != null)
                {
                    builder.AddContent(80, ModuleMenuContent);
                }
                if (LayoutService.SidePanelContent != null)
                {
                    builder.AddContent(81, LayoutService.SidePanelContent);
                }
                builder.CloseElement();

                builder.CloseElement();
            }

            builder.CloseElement();
        }

        /// <summary>
        /// Subscriptions are made here and must be removed in Dispose.
        /// </summary>
        protected override void OnInitialized()
        {
            base.OnInitialized();
            LayoutService.OnHeaderChanged += StateHasChanged;
            LayoutService.OnSidePanelChanged += StateHasChanged;
            LayoutService.OnFooterChanged += StateHasChanged;

            // Add default nav items if none provided
            if (!NavigationItems.Any())
            {
                // Fallback used when no items are passed, giving the bar at least one button.
                NavigationItems = new List<NavMenuItem>
                {
                    new NavMenuItem { Text = "Home", Icon = "home", Path = "/" }
                };
            }
        }

        /// <summary>
        /// Five icon-only buttons fit in the bar; with labels one fewer is allowed.
        /// </summary>
        private int CalculateMaxItems()
        {
            return ShowLabels ? 4 : 5;
        }

        /// <summary>
        /// Example: path "/orders" with current base-relative path "Orders/42" trims to "orders"
        /// and matches by case-insensitive prefix; "/" or "" counts as active only when the
        /// base-relative path is empty.
        /// </summary>
        private bool IsActive(string? path)
        {
            if (string.IsNullOrEmpty(path)) return false;
            
            var currentPath = NavigationManager.ToBaseRelativePath(NavigationManager.Uri);
            if (path == "/" || path == "")
            {
                return string.IsNullOrEmpty(currentPath);
            }
            return currentPath.StartsWith(path.TrimStart('/'), StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Null or empty paths are ignored, so items without a path do nothing when clicked.
        /// </summary>
        private void Navigate(string? path)
        {
            if (!string.IsNullOrEmpty(path))
            {
                NavigationManager.NavigateTo(path);
            }
        }

        private void NavigateFromMore(string? path)
        {
            // Clearing the flag first means the re-render after this click no longer shows the
            // popup.
            CloseMoreMenu();
            Navigate(path);
        }

        private void ToggleMoreMenu()
        {
            _showMoreMenu = !_showMoreMenu;
        }

        private void CloseMoreMenu()
        {
            _showMoreMenu = false;
        }

        private void ToggleDrawer()
        {
            _showDrawer = !_showDrawer;
        }

        private void CloseDrawer()
        {
            _showDrawer = false;
        }

        public void Dispose()
        {
            // Removal works with a new method group because delegates with the same target and
            // method compare equal.
            LayoutService.OnHeaderChanged -= StateHasChanged;
            LayoutService.OnSidePanelChanged -= StateHasChanged;
            LayoutService.OnFooterChanged -= StateHasChanged;
        }
    }
}
