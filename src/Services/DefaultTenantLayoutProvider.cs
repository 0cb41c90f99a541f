using System.Threading.Tasks;
using Microsoft.Extensions.Options;
using MelnoLia.Core.Extensions;
using MelnoLia.Core.Layout;

namespace MelnoLia.Core.Services;

/// <summary>
/// Default tenant layout provider that returns the same configuration for all tenants.
/// Useful for testing and applications that don't have multi-tenant requirements.
/// </summary>
public class DefaultTenantLayoutProvider : ITenantLayoutProvider
{
    /// <summary>
    /// One config is shared by every tenant and kept only in memory, so it is lost on restart.
    /// </summary>
    private TenantLayoutConfig _config;

    /// <summary>
    /// Starts from the layouts chosen with AddMelnoLia(options => ...).
    /// </summary>
    public DefaultTenantLayoutProvider(IOptions<MelnoLiaOptions> options)
    {
        _config = options.Value.ToTenantLayoutConfig();
    }

    /// <inheritdoc />
    public Task<TenantLayoutConfig> GetLayoutConfigAsync()
    {
        return Task.FromResult(_config);
    }

    /// <inheritdoc />
    public Task<TenantLayoutConfig> GetLayoutConfigAsync(string tenantId)
    {
        // Default implementation ignores tenant ID and returns same config
        return Task.FromResult(_config);
    }

    /// <inheritdoc />
    public Task SaveLayoutConfigAsync(TenantLayoutConfig config)
    {
        // Stores the instance itself, so later changes by the caller to that object are visible to
        // everyone.
        _config = config;
        return Task.CompletedTask;
    }

    /// <inheritdoc />
    public Task SaveLayoutConfigAsync(string tenantId, TenantLayoutConfig config)
    {
        // Default implementation ignores tenant ID and saves same config for all tenants
        _config = config;
        return Task.CompletedTask;
    }
}
