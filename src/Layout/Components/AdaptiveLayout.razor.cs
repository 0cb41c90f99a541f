/*
 * Blazor layout that shows a spinner until its layout configuration service has been initialized,
 * then renders one of three child layouts (docked sidebar, bottom navigation or overlay sidebar)
 * chosen by the service's current layout type. It forwards its own parameters and the routed Body
 * to that child. OnInitializedAsync awaits the service, subscribes to its LayoutChanged event,
 * merges tenant settings into parameters still at their defaults, supplies a Home bottom-nav item
 * if none was given, and only then sets the flag that swaps the spinner for the layout. On
 * LayoutChanged it re-renders and passes the event on to OnLayoutChanged, and Dispose removes the
 * subscription.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Radzen.Blazor;
using MelnoLia.Core.Components;
using MelnoLia.Core.Layout.Configurations;
using MelnoLia.Core.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace MelnoLia.Core.Layout.Components
{
    /// <summary>
    /// Adaptive layout component that switches between different layouts based on device type and configuration
    /// </summary>
    public class AdaptiveLayout : LayoutComponentBase, IDisposable
    {
        [Inject] private IDeviceDetectionService DeviceDetection { get; set; } = null!;
        /// <summary>
        /// Both CurrentLayoutType and CurrentDeviceType read straight through to this service, so
        /// every render reflects whatever layout it reports at that moment.
        /// </summary>
        [Inject] private LayoutConfigurationService LayoutConfigService { get; set; } = null!;

        [Parameter] public RenderFragment? DefaultNavigation { get; set; }
        [Parameter] public RenderFragment? DefaultFooter { get; set; }
        [Parameter] public RenderFragment? ModuleMenuContent { get; set; }
        [Parameter] public RenderFragment? HeaderActions { get; set; }
        [Parameter] public RenderFragment? SidebarHeader { get; set; }
        [Parameter] public RenderFragment? SidebarFooter { get; set; }

        // Layout-specific parameters
        [Parameter] public string ApplicationTitle { get; set; } = "MelnoLia";
        [Parameter] public bool ShowFooter { get; set; } = true;
        /// <summary>
        /// The default 250 is also the marker ApplyTenantConfig uses for "not set by the parent",
        /// so a parent passing exactly 250 still receives the tenant width.
        /// </summary>
        [Parameter] public int SidebarWidth { get; set; } = 250;
        [Parameter] public int CollapsedWidth { get; set; } = 60;
        [Parameter] public bool IsCollapsible { get; set; } = true;
        /// <summary>
        /// Tenant config can only turn this on; it never resets a true value to false.
        /// </summary>
        [Parameter] public bool StartCollapsed { get; set; }
        /// <summary>
        /// Replaced during initialization by a single Home item when left empty.
        /// </summary>
        [Parameter] public List<NavMenuItem> BottomNavItems { get; set; } = new();
        /// <summary>
        /// 0 means unset: the tenant value is copied in if non-zero, otherwise BottomNavLayout
        /// picks 4 or 5 itself.
        /// </summary>
        [Parameter] public int BottomNavMaxItems { get; set; }
        [Parameter] public bool ShowBottomNavLabels { get; set; } = true;
        [Parameter] public bool EnableMoreButton { get; set; } = true;
        [Parameter] public bool ShowMenuButton { get; set; } = true;
        [Parameter] public int BottomNavBarHeight { get; set; } = 56;
        /// <summary>
        /// Forwarded to the overlay layout as its SidebarWidth; kept apart from the docked
        /// SidebarWidth and never touched by tenant config.
        /// </summary>
        [Parameter] public int OverlaySidebarWidth { get; set; } = 280;
        [Parameter] public bool ShowBackdrop { get; set; } = true;
        [Parameter] public double BackdropOpacity { get; set; } = 0.5;
        [Parameter] public bool CloseOnBackdropClick { get; set; } = true;
        [Parameter] public DrawerSide OverlaySide { get; set; } = DrawerSide.Left;

        // Events
        [Parameter] public EventCallback<LayoutChangedEventArgs> OnLayoutChanged { get; set; }

        /// <summary>
        /// Stays false through any render that happens while OnInitializedAsync is still awaiting,
        /// which is what keeps the child layouts from rendering before the merged parameter values
        /// exist.
        /// </summary>
        private bool _initialized;

        /// <summary>
        /// Current layout type
        /// </summary>
        public LayoutType CurrentLayoutType => LayoutConfigService.CurrentLayoutType;

        /// <summary>
        /// Current device type
        /// </summary>
        public DeviceType CurrentDeviceType => LayoutConfigService.CurrentDeviceType;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Computed even while loading; with LayoutType.BottomNav the middle class becomes
            // "ss-layout-bottomnav", and the device class is the lowercased DeviceType name after
            // "ss-device-".
            var layoutClass = "ss-adaptive-layout ss-layout-" + CurrentLayoutType.ToString().ToLower()
                + " ss-device-" + CurrentDeviceType.ToString().ToLower();

            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", layoutClass);

            if (!_initialized)
            {
                // Loading indicator until the layout configuration is ready
                builder.OpenElement(2, "div");
                builder.AddAttribute(3, "class", "ss-layout-loading");
                builder.OpenComponent<RadzenProgressBarCircular>(4);
                // Value is fixed at 100 but ignored in indeterminate mode, so the circle spins
                // without showing progress.
                builder.AddComponentParameter(5, "Value", 100d);
                builder.AddComponentParameter(6, "ShowValue", false);
                builder.AddComponentParameter(7, "Mode", Radzen.ProgressBarMode.Indeterminate);
                builder.CloseComponent();
                builder.CloseElement();
            }
            else
            {
                // A LayoutType not listed here renders only the empty wrapper div.
                switch (CurrentLayoutType)
                {
                    case LayoutType.SidebarLeft:
                        // Each branch uses its own sequence range, so when the layout type changes
                        // the renderer replaces the child component instead of trying to update it
                        // in place.
                        builder.OpenComponent<SidebarLayout>(8);
                        builder.AddComponentParameter(9, "ApplicationTitle", ApplicationTitle);
                        builder.AddComponentParameter(10, "DefaultNavigation", DefaultNavigation);
                        builder.AddComponentParameter(11, "DefaultFooter", DefaultFooter);
                        builder.AddComponentParameter(12, "ModuleMenuContent", ModuleMenuContent);
                        builder.AddComponentParameter(13, "HeaderActions", HeaderActions);
                        builder.AddComponentParameter(14, "SidebarHeader", SidebarHeader);
                        builder.AddComponentParameter(15, "SidebarFooter", SidebarFooter);
                        // May hold the tenant width rather than the parent's value after
                        // ApplyTenantConfig has run.
                        builder.AddComponentParameter(16, "SidebarWidth", SidebarWidth);
                        builder.AddComponentParameter(17, "CollapsedWidth", CollapsedWidth);
                        builder.AddComponentParameter(18, "IsCollapsible", IsCollapsible);
                        builder.AddComponentParameter(19, "StartCollapsed", StartCollapsed);
                        builder.AddComponentParameter(20, "ShowFooter", ShowFooter);
                        // Body is passed on as the child layout's Body, so it renders the routed
                        // page inside its own frame.
                        builder.AddAttribute(21, "Body", (RenderFragment)(content => content.AddContent(22, Body)));
                        builder.CloseComponent();
                        break;

                    case LayoutType.BottomNav:
                        builder.OpenComponent<BottomNavLayout>(23);
                        builder.AddComponentParameter(24, "ApplicationTitle", ApplicationTitle);
                        // After initialization this list holds at least the fallback Home item.
                        builder.AddComponentParameter(25, "NavigationItems", BottomNavItems);
                        builder.AddComponentParameter(26, "DefaultNavigation", DefaultNavigation);
                        builder.AddComponentParameter(27, "ModuleMenuContent", ModuleMenuContent);
                        builder.AddComponentParameter(28, "HeaderActions", HeaderActions);
                        // Passing 0 leaves the visible item count to BottomNavLayout, which picks
                        // 4 with labels and 5 without.
                        builder.AddComponentParameter(29, "MaxVisibleItems", BottomNavMaxItems);
                        builder.AddComponentParameter(30, "ShowLabels", ShowBottomNavLabels);
                        builder.AddComponentParameter(31, "EnableMoreButton", EnableMoreButton);
                        builder.AddComponentParameter(32, "ShowMenuButton", ShowMenuButton);
                        builder.AddComponentParameter(33, "BarHeight", BottomNavBarHeight);
                        builder.AddAttribute(34, "Body", (RenderFragment)(content => content.AddContent(35, Body)));
                        builder.CloseComponent();
                        break;

                    case LayoutType.OverlaySidebar:
                        builder.OpenComponent<OverlaySidebarLayout>(36);
                        builder.AddComponentParameter(37, "ApplicationTitle", ApplicationTitle);
                        builder.AddComponentParameter(38, "DefaultNavigation", DefaultNavigation);
                        builder.AddComponentParameter(39, "DefaultFooter", DefaultFooter);
                        builder.AddComponentParameter(40, "ModuleMenuContent", ModuleMenuContent);
                        builder.AddComponentParameter(41, "HeaderActions", HeaderActions);
                        builder.AddComponentParameter(42, "SidebarFooter", SidebarFooter);
                        // The overlay-specific width is passed under the child's SidebarWidth
                        // name.
                        builder.AddComponentParameter(43, "SidebarWidth", OverlaySidebarWidth);
                        builder.AddComponentParameter(44, "ShowBackdrop", ShowBackdrop);
                        builder.AddComponentParameter(45, "BackdropOpacity", BackdropOpacity);
                        builder.AddComponentParameter(46, "CloseOnBackdropClick", CloseOnBackdropClick);
                        builder.AddComponentParameter(47, "Side", OverlaySide);
                        builder.AddComponentParameter(48, "ShowFooter", ShowFooter);
                        builder.AddAttribute(49, "Body", (RenderFragment)(content => content.AddContent(50, Body)));
                        builder.CloseComponent();
                        break;
                }
            }

            builder.CloseElement();
        }

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();

            // Initialize layout configuration service
            await LayoutConfigService.InitializeAsync();

            // Subscribe to layout changes
            LayoutConfigService.LayoutChanged += HandleLayoutChanged;

            // Apply tenant overrides
            var tenantConfig = LayoutConfigService.GetTenantConfig();
            // Runs after InitializeAsync and before _initialized is set, so the first full render
            // already uses the merged values; the merge runs only once, and a parent that later
            // supplies these parameters again overwrites them.
            ApplyTenantConfig(tenantConfig);

            // Set bottom nav items if not set
            if (!BottomNavItems.Any())
            {
                BottomNavItems = new List<NavMenuItem>
                {
                    new NavMenuItem { Text = "Home", Icon = "home", Path = "/" }
                };
            }

            _initialized = true;
        }

        /// <summary>
        /// Tenant values fill only parameters still at their defaults; for example, with
        /// SidebarWidth left at 250 and a tenant width of 300 the sidebar gets 300, but a parent
        /// value of 200 stays 200.
        /// </summary>
        private void ApplyTenantConfig(TenantLayoutConfig config)
        {
            // Only apply if not already set by parameters
            if (SidebarWidth == 250 && config.SidebarWidth != 250)
            {
                SidebarWidth = config.SidebarWidth;
            }

            if (!StartCollapsed && config.SidebarCollapsedByDefault)
            {
                StartCollapsed = config.SidebarCollapsedByDefault;
            }

            if (BottomNavMaxItems == 0 && config.BottomNavMaxItems != 0)
            {
                BottomNavMaxItems = config.BottomNavMaxItems;
            }
        }

        /// <summary>
        /// The event can be raised outside the renderer's context, so the work is marshalled
        /// through InvokeAsync; StateHasChanged queues the re-render that picks up the new
        /// CurrentLayoutType before the parent is notified.
        /// </summary>
        private async void HandleLayoutChanged(object? sender, LayoutChangedEventArgs e)
        {
            await InvokeAsync(async () =>
            {
                StateHasChanged();
                await OnLayoutChanged.InvokeAsync(e);
            });
        }

        public void Dispose()
        {
            // Without this the service keeps a reference to the component and would keep calling
            // StateHasChanged on it after disposal.
            LayoutConfigService.LayoutChanged -= HandleLayoutChanged;
        }
    }
}
