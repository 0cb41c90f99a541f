using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Radzen.Blazor;
using MelnoLia.Core.Services;

namespace MelnoLia.Core.Layout;

/// <summary>
/// Default navigation menu component that provides a simple navigation interface for the MelnoLia framework.
/// Uses Radzen's PanelMenu for enhanced navigation functionality with custom endpoint support.
/// </summary>
/// <remarks>
/// <para>
/// NavMenu serves as the default navigation component for MelnoLia applications, implementing
/// a panel menu interface using Radzen Blazor components. The component renders navigation
/// endpoints in three groups, sorted by order within each group.
/// </para>
/// <para>
/// The navigation is organized into three groups:
/// </para>
/// <list type="number">
/// <item><description><strong>Core Navigation:</strong> Always shows Home link</description></item>
/// <item><description><strong>Public Endpoints:</strong> Navigation available to all users, sorted by order</description></item>
/// <item><description><strong>Management Endpoints:</strong> Management-level navigation, sorted by order</description></item>
/// </list>
/// <para>
/// NavMenu keeps navigation functional when the endpoint provider fails by falling back to an
/// empty list of endpoints. Within each group, endpoints are sorted by their Order property and
/// then by their Text.
/// </para>
/// </remarks>
/// <example>
/// <para>Basic usage with default configuration:</para>
/// <code>
/// &lt;NavMenu /&gt;
/// </code>
/// <para>Resulting in:</para>
/// <list type="bullet">
/// <item><description>Simple panel menu with Home link (core navigation)</description></item>
/// <item><description>Additional public links with their icons</description></item>
/// <item><description>Management links if endpoints are available</description></item>
/// </list>
/// <para>Usage with endpoint service:</para>
/// <code>
/// // Program.cs - Register your endpoints
/// builder.Services.AddScoped&lt;INavigationEndpointProvider, MyNavigationEndpointProvider&gt;();
/// 
/// // MainLayout.razor
/// &lt;MainLayout&gt;
///     &lt;DefaultNavigation&gt;
///         &lt;NavMenu /&gt;
///     &lt;/DefaultNavigation&gt;
/// &lt;/MainLayout&gt;
/// </code>
/// </example>
/// <seealso cref="MainLayout"/>
/// <seealso cref="INavigationEndpointProvider"/>
/// <seealso cref="NavigationEndpoint"/>
/// <seealso cref="RadzenPanelMenu"/>
/// <seealso cref="RadzenPanelMenuItem"/>
public class NavMenu : ComponentBase
{
    /// <summary>
    /// Gets or sets the navigation endpoint provider service for dynamic navigation content.
    /// </summary>
    [Inject]
    private INavigationEndpointProvider EndpointProvider { get; set; }

    /// <summary>
    /// Builds the component's render tree using Radzen panel menu components with grouped navigation endpoints.
    /// </summary>
    /// <param name="builder">The render tree builder used to construct the component's output structure.</param>
    /// <remarks>
    /// <para>
    /// The render tree structure creates a panel menu with a Home item followed by the public and
    /// management endpoints, each group sorted by order.
    /// </para>
    /// <para>
    /// For each NavigationEndpoint, the component uses OpenComponent to create RadzenPanelMenuItem instances with:
    /// </para>
    /// <list type="bullet">
    /// <item><description><strong>Text:</strong> Set from endpoint's Text property</description></item>
    /// <item><description><strong>Icon:</strong> Set from endpoint's Icon property (nullable)</description></item>
    /// <item><description><strong>Path:</strong> Set from endpoint's Path property, with leading slash removed to work around Radzen limitations</description></item>
    /// </list>
    /// <para>
    /// <strong>Path Processing:</strong> The component automatically removes leading slashes from paths
    /// (e.g., "/customers" becomes "customers") to work around a known issue with Radzen panel menu items
    /// that don't properly handle absolute paths with leading slashes.
    /// </para>
    /// <para>
    /// <strong>Renderer Compliance:</strong> All AddAttribute calls follow Blazor renderer requirements by being
    /// directly associated with corresponding OpenComponent calls. This ensures proper tracking of component
    /// parameters and prevents renderer validation exceptions that would otherwise occur with isolated AddAttribute calls.
    /// </para>
    /// <para>
    /// <strong>Group Structure:</strong>
    /// 1. Core navigation (Home link) - always present
    /// 2. Public - Shows only VisibleInMenu endpoints of type Public, sorted by order
    /// 3. Management - Shows only VisibleInMenu endpoints of type Management, sorted by order
    /// </para>
    /// </remarks>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<RadzenPanelMenu>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)((menu) =>
        {
            // Core navigation - always present
            menu.OpenComponent<RadzenPanelMenuItem>(2);
            menu.AddComponentParameter(3, "Text", "Home");
            menu.AddComponentParameter(4, "Icon", "home");
            menu.AddComponentParameter(5, "Path", "/");
            menu.CloseComponent();

            // TIER 1: PUBLIC ENDPOINTS (Regular pages, sorted by order)
            // The provider is queried once per group per render.
            var publicEndpoints = GetEndpoints(NavigationEndpointType.Public).ToArray();
            Console.WriteLine($"PUBLIC ENDPOINTS FOUND: {publicEndpoints.Length}");

            // Items are emitted in provider order after Order then Text sorting; an empty group
            // emits nothing.
            if (publicEndpoints.Any())
            {
                foreach (var endpoint in publicEndpoints)
                {
                    menu.OpenComponent<RadzenPanelMenuItem>(6);
                    menu.AddComponentParameter(7, "Text", endpoint.Text);
                    menu.AddComponentParameter(8, "Icon", endpoint.Icon);
                    //(12/9/2025) (WORKAROUND-3.0.0.0) RadzenPanelMenu - Leading slash breaks matching
                    // Remove leading slash to workaround Radzen Blazor panel menu route matching bug
                    // https://github.com/radzenhq/radzen-blazor/issues/3126
                    menu.AddComponentParameter(9, "Path", endpoint.Path.TrimStart('/'));                
                    menu.CloseComponent();
                }
            }

            // TIER 2: MANAGEMENT ENDPOINTS (Administrative pages, sorted by order)
            var managementEndpoints = GetEndpoints(NavigationEndpointType.Management).ToArray();
            Console.WriteLine($"PRIVATE ENDPOINTS FOUND: {managementEndpoints.Length}");

            if (managementEndpoints.Any())
            {
                foreach (var endpoint in managementEndpoints)
                {
                    // Management items use their own sequence range so that diffing keeps them
                    // apart from public items.
                    menu.OpenComponent<RadzenPanelMenuItem>(10);
                    menu.AddComponentParameter(11, "Text", endpoint.Text);
                    menu.AddComponentParameter(12, "Icon", endpoint.Icon);
                    //(12/9/2025) (WORKAROUND-3.0.0.0) RadzenPanelMenu - Leading slash breaks matching
                    // Remove leading slash to workaround Radzen Blazor panel menu route matching bug
                    // https://github.com/radzenhq/radzen-blazor/issues/3126
                    menu.AddComponentParameter(13, "Path", endpoint.Path.TrimStart('/'));
                    menu.CloseComponent();
                }
            }
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Gets navigation endpoints filtered by type and visibility, sorted by order.
    /// Handles all error cases and provides consistent sorting.
    /// </summary>
    private IEnumerable<NavigationEndpoint> GetEndpoints(NavigationEndpointType type)
    {
        // The result is materialized here, so exceptions from the provider, the filter and the
        // sort are all caught by this try.
        try
        {
            return EndpointProvider.GetEndpoints()
                .Where(ep => ep.Type == type && ep.VisibleInMenu)
                .OrderBy(ep => ep.Order)
                .ThenBy(ep => ep.Text) // Secondary sort by text for consistent ordering
                .ToList();
        }
        catch
        {
            // Return empty collection if there's an error
            return Enumerable.Empty<NavigationEndpoint>();
        }
    }
}
