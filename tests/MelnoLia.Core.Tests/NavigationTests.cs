/*
 * Checks the two navigation menus. Layout.NavMenu builds its links from an
 * INavigationEndpointProvider. The tests register one backed by a lambda, which lets them control
 * ordering and filtering or make the provider throw. Components.NavMenu renders only the items
 * passed to it as a parameter.
 */
using MelnoLia.Core.Components;
using MelnoLia.Core.Services;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.Extensions.DependencyInjection;

namespace MelnoLia.Core.Tests;

public class NavigationTests : HostContext
{
    /// <summary>
    /// Calls the function each time endpoints are requested, so a test can make the provider throw.
    /// </summary>
    private class Endpoints(Func<IEnumerable<NavigationEndpoint>> endpoints) : INavigationEndpointProvider
    {
        public IEnumerable<NavigationEndpoint> GetEndpoints() => endpoints();
    }

    private IEnumerable<string> MenuTexts(IRenderedComponent<Layout.NavMenu> cut) =>
        cut.FindAll(".rz-navigation-item-text").Select(e => e.TextContent);

    [Fact]
    public void Layout_NavMenu_lists_Home_then_visible_Public_then_Management_each_by_Order_then_Text()
    {
        // Registered after HostContext's AddMelnoLia; when one service is resolved, the later
        // registration wins.
        Services.AddScoped<INavigationEndpointProvider>(_ => new Endpoints(() =>
        [
            new() { Text = "Users", Path = "/users", Type = NavigationEndpointType.Management },
            new() { Text = "Zeta", Path = "/zeta", Order = 1 },
            new() { Text = "Alpha", Path = "/alpha", Order = 1 },
            new() { Text = "First", Path = "/first", Order = 0 },
            new() { Text = "Secret", Path = "/secret", VisibleInMenu = false },
            new() { Text = "Hidden", Path = "/hidden", Type = NavigationEndpointType.Hidden },
            new() { Text = "Audit", Path = "/audit", Type = NavigationEndpointType.Management, Order = -1 },
        ]));

        var cut = Render<Layout.NavMenu>();

        // Home comes first. Public items follow by Order then Text: First 0, Alpha 1, Zeta 1.
        // Management follows with Audit at -1 before Users. Secret, with VisibleInMenu false, and
        // the Hidden entry drop out.
        Assert.Equal(new[] { "Home", "First", "Alpha", "Zeta", "Audit", "Users" }, MenuTexts(cut));
        // Links are 0 Home, 1 First, 2 Alpha; the href omits the path's leading slash.
        Assert.Equal("alpha", cut.FindAll("a")[2].GetAttribute("href"));
    }

    [Fact]
    public void Layout_NavMenu_keeps_Home_when_the_provider_fails()
    {
        // The provider throws; the menu still renders its Home entry.
        Services.AddScoped<INavigationEndpointProvider>(_ => new Endpoints(() => throw new InvalidOperationException("down")));

        var cut = Render<Layout.NavMenu>();

        Assert.Equal(new[] { "Home" }, MenuTexts(cut));
    }

    [Fact]
    public void Components_NavMenu_renders_its_items()
    {
        var cut = Render<Components.NavMenu>(ps => ps.Add(p => p.MenuItems,
        [
            new NavMenuItem("Home", "/", "home", NavLinkMatch.All),
            new NavMenuItem("Orders", "/orders", "list"),
        ]));

        Assert.Equal(new[] { "Home", "Orders" }, cut.FindAll(".rz-navigation-item-text").Select(e => e.TextContent));
        // The href keeps the item's path exactly as given, including the slash.
        Assert.Equal("/orders", cut.FindAll("a")[1].GetAttribute("href"));
    }
}
