using System.Collections.Generic;
using System.Linq;

namespace MelnoLia.Core.Services;

/// <summary>
/// Default navigation endpoint provider that returns no endpoints.
/// Applications should register their own INavigationEndpointProvider implementation.
/// </summary>
internal class DefaultNavigationEndpointProvider : INavigationEndpointProvider
{
    /// <inheritdoc />
    public IEnumerable<NavigationEndpoint> GetEndpoints()
    {
        // Returns an empty sequence rather than null, so callers can enumerate without checks.
        return Enumerable.Empty<NavigationEndpoint>();
    }
}
