namespace MelnoLia.Core.Services
{
    /// <summary>
    /// Interface for modules that can provide navigation endpoints
    /// </summary>
    public interface INavigationEndpointProvider
    {
        /// <summary>
        /// Each endpoint carries its own Type, so one provider can return public, management and
        /// hidden entries together.
        /// </summary>
        IEnumerable<NavigationEndpoint> GetEndpoints();
    }

    /// <summary>
    /// Defines the type of navigation endpoint
    /// </summary>
    public enum NavigationEndpointType
    {
        /// <summary>
        /// Public navigation endpoint (visible in main menu)
        /// </summary>
        Public,

        /// <summary>
        /// Management navigation endpoint (visible in management menu)
        /// </summary>
        Management,

        /// <summary>
        /// Hidden navigation endpoint (not visible in menus, but accessible)
        /// </summary>
        Hidden = 3
    }
}
