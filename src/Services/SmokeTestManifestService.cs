/*
 * Lists every distinct, non-empty path of the menu-visible navigation endpoints as sorted
 * smoke-test routes.
 */
namespace MelnoLia.Core.Services;

public class SmokeTestManifestService
{
    private readonly INavigationEndpointProvider _endpoints;

    public SmokeTestManifestService(
        INavigationEndpointProvider endpoints)
    {
        _endpoints = endpoints;
    }

    public string[] GetSmokeRoutes()
    {
        // Paths keep any leading slash, and hidden endpoints are skipped, so "/b", "/a", "/a"
        // yield ["/a", "/b"].
        return _endpoints
            .GetEndpoints()
            .Where(e => e.VisibleInMenu)
            .Select(e => e.Path)
            .Where(p => !string.IsNullOrEmpty(p))
            .Distinct()
            .OrderBy(p => p)
            .ToArray();
    }
}
