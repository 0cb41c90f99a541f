using MelnoLia.Core.Layout;

namespace MelnoLia.Core.Services
{
    /// <summary>
    /// Service for retrieving tenant-specific layout configuration
    /// </summary>
    public interface ITenantLayoutProvider
    {
        /// <summary>
        /// Gets the layout configuration for the current tenant
        /// </summary>
        Task<TenantLayoutConfig> GetLayoutConfigAsync();

        /// <summary>
        /// Gets the layout configuration for a specific tenant
        /// </summary>
        /// <param name="tenantId">The tenant identifier</param>
        Task<TenantLayoutConfig> GetLayoutConfigAsync(string tenantId);

        /// <summary>
        /// Saves the layout configuration for a tenant
        /// </summary>
        /// <param name="config">The layout configuration</param>
        Task SaveLayoutConfigAsync(TenantLayoutConfig config);

        /// <summary>
        /// Saves the layout configuration for a specific tenant
        /// </summary>
        /// <param name="tenantId">The tenant identifier</param>
        /// <param name="config">The layout configuration</param>
        Task SaveLayoutConfigAsync(string tenantId, TenantLayoutConfig config);
    }
}
