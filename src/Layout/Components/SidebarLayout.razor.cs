/*
 * Parameters and injected services of the docked left sidebar layout; AdaptiveLayout fills these
 * from its own parameters when the current layout type is SidebarLeft, including the routed Body
 * it wraps and passes on.
 */
using Microsoft.AspNetCore.Components;
using Radzen.Blazor;
using MelnoLia.Core.Components;
using MelnoLia.Core.Services;
using System;

namespace MelnoLia.Core.Layout.Components
{
    /// <summary>
    /// Left sidebar layout component
    /// </summary>
    public partial class SidebarLayout : LayoutComponentBase, IDisposable
    {
        [Inject] private LayoutService LayoutService { get; set; } = null!;
        [Inject] private Microsoft.AspNetCore.Components.NavigationManager NavigationManager { get; set; } = null!;
        [Inject] private System.Net.Http.IHttpClientFactory HttpClientFactory { get; set; } = null!;
        [Inject] private MelnoLia.Core.Services.IModuleManagementService ModuleManagementService { get; set; } = null!;

        [Parameter] public string ApplicationTitle { get; set; } = "MelnoLia";
        [Parameter] public RenderFragment? DefaultNavigation { get; set; }
        [Parameter] public RenderFragment? DefaultFooter { get; set; }
        [Parameter] public bool ShowFooter { get; set; } = true;
        /// <summary>
        /// Receives AdaptiveLayout's SidebarWidth, which may already have been replaced by the
        /// tenant width.
        /// </summary>
        [Parameter] public int SidebarWidth { get; set; } = 250;
        [Parameter] public int CollapsedWidth { get; set; } = 60;
        [Parameter] public bool IsCollapsible { get; set; } = true;
        /// <summary>
        /// AdaptiveLayout can force this to true from tenant configuration, never to false.
        /// </summary>
        [Parameter] public bool StartCollapsed { get; set; }
        [Parameter] public RenderFragment? ModuleMenuContent { get; set; }
        [Parameter] public RenderFragment? HeaderActions { get; set; }
        [Parameter] public RenderFragment? SidebarHeader { get; set; }
        [Parameter] public RenderFragment? SidebarFooter { get; set; }
    }
}
