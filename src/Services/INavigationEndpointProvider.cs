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
    /// Represents a navigation endpoint with routing and menu metadata
    /// </summary>
    public class NavigationEndpoint
    {
        public string Route { get; set; } = string.Empty;
        public string Title { get; set; } = string.Empty;
        public string Icon { get; set; } = string.Empty;
        public string ModuleId { get; set; } = string.Empty;
        /// <summary>
        /// Hidden is fixed at 3, so the value 2 is unused; stored or serialized numbers must keep
        /// this gap.
        /// </summary>
        public NavigationEndpointType Type { get; set; } = NavigationEndpointType.Public;
        public string? ParentRoute { get; set; }
        /// <summary>
        /// Starts empty rather than null, so callers can add roles without a null check.
        /// </summary>
        public List<string> Roles { get; set; } = new();
        public int Order { get; set; } = 0;
        public bool OpenInNewTab { get; set; } = false;
        /// <summary>
        /// Defaults to true, so an endpoint needs a tenant unless it opts out.
        /// </summary>
        public bool RequiresTenant { get; set; } = true;
        public Dictionary<string, object>? Parameters { get; set; }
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
