/*
 * Renders SmokeTestBoot with a stub navigation provider and a stub host environment, then checks
 * the JavaScript calls it makes. The ready signal fires once in every case, but the route list is
 * published only outside Production. The endpoint list mixes a duplicate path with two types, a
 * path hidden from the menu and an empty path, so the published list must be just "/a" then "/b".
 */
using MelnoLia.Core.Components;
using MelnoLia.Core.Services;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.FileProviders;

namespace MelnoLia.Core.Tests;

public class SmokeTestTests : HostContext
{
    private class Endpoints : INavigationEndpointProvider
    {
        public IEnumerable<NavigationEndpoint> GetEndpoints() =>
        [
            new() { Path = "/b" },
            new() { Path = "/a", Type = NavigationEndpointType.Management },
            new() { Path = "/a", Type = NavigationEndpointType.Hidden },
            new() { Path = "/hidden", VisibleInMenu = false },
            new() { Path = "" },
        ];
    }

    /// <summary>
    /// Minimal IHostEnvironment whose only value that varies is the environment name taken from the
    /// test case.
    /// </summary>
    private class Environment(string name) : IHostEnvironment
    {
        public string EnvironmentName { get; set; } = name;
        public string ApplicationName { get; set; } = "Tests";
        public string ContentRootPath { get; set; } = "";
        public IFileProvider ContentRootFileProvider { get; set; } = new NullFileProvider();
    }

    [Theory]
    [InlineData("Development", true)]
    [InlineData("Production", false)]
    public void Boot_signals_ready_and_outside_Production_publishes_the_sorted_distinct_menu_routes(string environment, bool publishes)
    {
        Services.AddScoped<INavigationEndpointProvider, Endpoints>();
        Services.AddSingleton<IHostEnvironment>(new Environment(environment));

        Render<SmokeTestBoot>();

        Assert.Single(JSInterop.Invocations["__smokeSetReady"]);
        var published = JSInterop.Invocations["__smokeSetRoutes"];
        if (!publishes)
        {
            Assert.Empty(published);
            return;
        }
        // The route list is the single argument of the single __smokeSetRoutes call.
        var routes = Assert.Single(Assert.Single(published).Arguments);
        Assert.Equal(new[] { "/a", "/b" }, routes);
    }
}
