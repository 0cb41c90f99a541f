/*
 * Renders a Radzen-based page layout with a header, a sidebar that can shrink to a narrow width,
 * the page body and an optional footer. BuildRenderTree hands RadzenLayout one fragment that
 * places the four regions, and each region gets its content from its own Render method.
 * IsCollapsed is seeded from StartCollapsed at initialization. After that, the header toggle flips
 * it and also calls Toggle on the captured RadzenSidebar, so both states move together. Header,
 * side panel and footer content can be swapped at run time through LayoutService, whose change
 * events trigger re-renders until Dispose unsubscribes.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Radzen;
using Radzen.Blazor;
using MelnoLia.Core.Services;

namespace MelnoLia.Core.Layout.Components
{
    public partial class SidebarLayout : LayoutComponentBase, IDisposable
    {
        /// <summary>
        /// Drives the sidebar width style, the root CSS class and the toggle icon.
        /// </summary>
        public bool IsCollapsed { get; private set; }

        /// <summary>
        /// Filled by the reference capture during rendering; it stays null until the sidebar has
        /// rendered once.
        /// </summary>
        private RadzenSidebar? _sidebar;

        /// <summary>
        /// With SidebarWidth 250 and CollapsedWidth 60, the collapsed state yields "width: 60px;
        /// min-width: 60px;". Setting min-width as well keeps the flex layout from squeezing the
        /// sidebar below that width.
        /// </summary>
        private string SidebarStyle => IsCollapsed
            ? $"width: {CollapsedWidth}px; min-width: {CollapsedWidth}px;"
            : $"width: {SidebarWidth}px; min-width: {SidebarWidth}px;";

        private string LayoutCssClass => IsCollapsed ? "ss-sidebar-layout ss-sidebar-collapsed" : "ss-sidebar-layout";

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<RadzenLayout>(0);
            builder.AddComponentParameter(1, "class", LayoutCssClass);
            // The method group is cast to RenderFragment so RadzenLayout renders
            // RenderLayoutContent as its child content.
            builder.AddAttribute(2, "ChildContent", (RenderFragment)RenderLayoutContent);
            builder.CloseComponent();
        }

        private void RenderLayoutContent(RenderTreeBuilder builder)
        {
            builder.OpenComponent<RadzenHeader>(3);
            builder.AddAttribute(4, "ChildContent", (RenderFragment)RenderHeader);
            builder.CloseComponent();

            builder.OpenComponent<RadzenSidebar>(27);
            builder.AddComponentParameter(28, "Responsive", true);
            builder.AddComponentParameter(29, "Style", SidebarStyle);
            builder.AddAttribute(30, "ChildContent", (RenderFragment)RenderSidebar);
            // Captures the sidebar instance so ToggleSidebar can call Toggle on it.
            builder.AddComponentReferenceCapture(40, value => _sidebar = (RadzenSidebar)value);
            builder.CloseComponent();

            builder.OpenComponent<RadzenBody>(42);
            builder.AddAttribute(43, "ChildContent", (RenderFragment)RenderBody);
            builder.CloseComponent();

            // When ShowFooter is false, no RadzenFooter is emitted at all.
            if (ShowFooter)
            {
                builder.OpenComponent<RadzenFooter>(49);
                builder.AddAttribute(50, "ChildContent", (RenderFragment)RenderFooter);
                builder.CloseComponent();
            }
        }

        private void RenderHeader(RenderTreeBuilder builder)
        {
            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "rz-header-content d-flex justify-content-between align-items-center");
            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "d-flex align-items-center gap-2");
            // Without IsCollapsible no toggle button is rendered, so the collapsed state stays at
            // its initial value.
            if (IsCollapsible)
            {
                builder.OpenComponent<RadzenButton>(9);
                // The icon shows "menu" while collapsed and "menu_open" while expanded.
                builder.AddComponentParameter(10, "Icon", IsCollapsed ? "menu" : "menu_open");
                builder.AddComponentParameter(11, "ButtonStyle", ButtonStyle.Light);
                builder.AddComponentParameter(12, "Variant", Variant.Text);
                builder.AddComponentParameter(13, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, ToggleSidebar));
                builder.AddComponentParameter(14, "class", "ss-sidebar-toggle");
                builder.CloseComponent();
            }
            builder.OpenComponent<RadzenText>(15);
            builder.AddComponentParameter(16, "TextStyle", TextStyle.H6);
            // Styled as H6 text but written as an h1 element.
            builder.AddComponentParameter(17, "TagName", TagName.H1);
            builder.AddComponentParameter(18, "class", "mb-0 ss-app-title");
            builder.AddAttribute(19, "ChildContent", (RenderFragment)(title => title.AddContent(20, ApplicationTitle)));
            builder.CloseComponent();
            builder.CloseElement();
            builder.OpenElement(22, "div");
            builder.AddAttribute(23, "class", "d-flex align-items-center gap-2");
            if (HeaderActions != null)
            {
                builder.AddContent(24, HeaderActions);
            }
            builder.CloseElement();
            builder.CloseElement();
            // Service header content follows the flex block inside RadzenHeader.
            if (LayoutService.HeaderContent != null)
            {
                builder.AddContent(25, LayoutService.HeaderContent);
            }
        }

        private void RenderSidebar(RenderTreeBuilder builder)
        {
            // Sidebar order is the optional header, then DefaultNavigation, ModuleMenuContent, the
            // service side panel, and the optional footer; any of them can be present together.
            if (SidebarHeader != null)
            {
                builder.OpenElement(31, "div");
                builder.AddAttribute(32, "class", "ss-sidebar-header");
                builder.AddContent(33, SidebarHeader);
                builder.CloseElement();
            }
            if (DefaultNavigation != null)
            {
                builder.AddContent(34, DefaultNavigation);
            }
            if (ModuleMenuContent != null)
            {
                builder.AddContent(35, ModuleMenuContent);
            }
            if (LayoutService.SidePanelContent != null)
            {
                builder.AddContent(36, LayoutService.SidePanelContent);
            }
            if (SidebarFooter != null)
            {
                builder.OpenElement(37, "div");
                builder.AddAttribute(38, "class", "ss-sidebar-footer");
                builder.AddContent(39, SidebarFooter);
                builder.CloseElement();
            }
        }

        private void RenderBody(RenderTreeBuilder builder)
        {
            builder.OpenComponent<RadzenContentContainer>(44);
            builder.AddComponentParameter(45, "Name", "main");
            builder.AddComponentParameter(46, "class", "ss-main-content");
            // Body is wrapped in a content container named "main" with the ss-main-content class.
            builder.AddAttribute(47, "ChildContent", (RenderFragment)(content => content.AddContent(48, Body)));
            builder.CloseComponent();
        }

        private void RenderFooter(RenderTreeBuilder builder)
        {
            if (LayoutService.FooterContent != null)
            {
                builder.AddContent(51, LayoutService.FooterContent);
                return;
            }
            if (DefaultFooter != null)
            {
                builder.AddContent(52, DefaultFooter);
                return;
            }
            builder.OpenElement(53, "div");
            builder.AddAttribute(54, "class", "rz-footer-content");
            builder.OpenComponent<RadzenText>(55);
            builder.AddComponentParameter(56, "TextStyle", TextStyle.Caption);
            builder.AddAttribute(57, "ChildContent", (RenderFragment)(text =>
            {
                text.AddMarkupContent(58, "© ");
                // The year comes from the local clock on each render.
                text.AddContent(59, DateTime.Now.Year);
                text.AddContent(60, " ");
                text.AddContent(61, ApplicationTitle);
                text.AddMarkupContent(62, ". All rights reserved.");
            }));
            builder.CloseComponent();
            builder.CloseElement();
        }

        protected override void OnInitialized()
        {
            base.OnInitialized();
            // Read once here, so later changes to StartCollapsed do not affect an existing
            // instance.
            IsCollapsed = StartCollapsed;
            LayoutService.OnHeaderChanged += StateHasChanged;
            LayoutService.OnSidePanelChanged += StateHasChanged;
            LayoutService.OnFooterChanged += StateHasChanged;
        }

        private void ToggleSidebar()
        {
            // The local flag always flips; if the sidebar reference is still null, only the style
            // and icon change.
            IsCollapsed = !IsCollapsed;
            _sidebar?.Toggle();
        }

        public void Dispose()
        {
            // Removes the same handlers that OnInitialized added.
            LayoutService.OnHeaderChanged -= StateHasChanged;
            LayoutService.OnSidePanelChanged -= StateHasChanged;
            LayoutService.OnFooterChanged -= StateHasChanged;
        }
    }
}
