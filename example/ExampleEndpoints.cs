/*
 * Supplies the example app's pages to the core library's navigation as INavigationEndpointProvider
 * endpoints.
 */
using MelnoLia.Core.Services;

namespace Example;

/// <summary>
/// The example's pages as navigation endpoints.
/// </summary>
public class ExampleEndpoints : INavigationEndpointProvider
{
    /// <summary>
    /// Layout.NavMenu sorts by Order within each type, so Dashboard (1) lists before Themes (2).
    /// Settings goes under Management, and Hidden keeps About out of the menu.
    /// </summary>
    public IEnumerable<NavigationEndpoint> GetEndpoints() =>
    [
        new() { Text = "Themes", Path = "/themes", Icon = "palette", Order = 2 },
        new() { Text = "Dashboard", Path = "/dashboard", Icon = "dashboard", Order = 1 },
        new() { Text = "Settings", Path = "/settings", Icon = "settings", Type = NavigationEndpointType.Management },
        new() { Text = "About", Path = "/about", Icon = "info", Type = NavigationEndpointType.Hidden },
    ];
}
