using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Radzen;
using MelnoLia.Core.Layout;
using MelnoLia.Core.Services;

namespace MelnoLia.Core.Extensions;

public static class ServiceCollectionExtensions
{
    /// <summary>
    /// Adds MelnoLia platform services to the service collection
    /// </summary>
    public static IServiceCollection AddMelnoLia(this IServiceCollection services)
    {
        // Core services
        services.AddScoped<LayoutService>();
        // All of these are scoped, so each Blazor circuit or request gets its own instance and no
        // layout state is shared between users.
        services.AddScoped<INavigationEndpointProvider, DefaultNavigationEndpointProvider>();
        services.AddScoped<SmokeTestManifestService>();
        services.AddScoped<IModuleManagementService, DefaultModuleManagementService>();
        services.AddHttpClient();

        // Layout services
        services.AddMelnoLiaLayouts();

        // Radzen services
        services.AddRadzenComponents();

        // AddRadzenComponents above is called on every AddMelnoLia call; calling this twice
        // registers the services twice.
        return services;
    }

    /// <summary>
    /// Adds MelnoLia platform services to the service collection with options configuration
    /// </summary>
    public static IServiceCollection AddMelnoLia(this IServiceCollection services, Action<MelnoLiaOptions> configure)
    {
        // configure runs once here on a throwaway instance and again through the options system;
        // it must be safe to run more than once, and this local copy is never used afterwards.
        var options = new MelnoLiaOptions();
        configure(options);

        // DefaultTenantLayoutProvider reads these values through IOptions<MelnoLiaOptions>.
        services.Configure(configure);

        // Chains into the parameterless overload so both entry points register the same services.
        return services.AddMelnoLia();
    }

    /// <summary>
    /// Adds MelnoLia layout services to the service collection.
    /// Use this method to enable device detection and tenant layout providers.
    /// </summary>
    public static IServiceCollection AddMelnoLiaLayouts(this IServiceCollection services)
    {
        // Device detection service - scoped per Blazor circuit
        services.AddScoped<IDeviceDetectionService, DeviceDetectionService>();

        // Default tenant-aware layout provider, built from the MelnoLiaOptions
        services.AddOptions();
        services.AddScoped<ITenantLayoutProvider, DefaultTenantLayoutProvider>();

        // Layout configuration service with tenant support
        services.AddScoped<LayoutConfigurationService>();

        // Calling this after AddMelnoLia adds a second set of registrations; for interface
        // services the last one added is what gets resolved.
        return services;
    }

    /// <summary>
    /// Adds MelnoLia layout services with a custom tenant layout provider.
    /// </summary>
    public static IServiceCollection AddMelnoLiaLayouts<TTenantProvider>(this IServiceCollection services)
        where TTenantProvider : class, ITenantLayoutProvider
    {
        // Device detection service - scoped per Blazor circuit
        services.AddScoped<IDeviceDetectionService, DeviceDetectionService>();

        // Custom tenant-aware layout provider
        services.AddScoped<ITenantLayoutProvider, TTenantProvider>();

        // Layout configuration service with tenant support
        services.AddScoped<LayoutConfigurationService>();

        // Unlike UseTenantLayoutProvider, this adds without removing, so any earlier
        // ITenantLayoutProvider registration stays in the collection.
        return services;
    }

    /// <summary>
    /// Configures MelnoLia to use a custom tenant layout provider from an external assembly.
    /// This replaces the default stub provider with your tenant-specific implementation.
    /// </summary>
    /// <example>
    /// <code>
    /// // In your web project's Program.cs:
    /// builder.Services.AddMelnoLia();
    /// builder.Services.UseTenantLayoutProvider&lt;TenantAwareLayoutProvider&gt;();
    /// </code>
    /// </example>
    public static IServiceCollection UseTenantLayoutProvider<TTenantProvider>(this IServiceCollection services)
        where TTenantProvider : class, ITenantLayoutProvider
    {
        // Remove existing registration if present
        var existingDescriptor = services.FirstOrDefault(d => d.ServiceType == typeof(ITenantLayoutProvider));
        // Only the first matching descriptor is removed. If several exist, the rest remain, but
        // the one added below is resolved because it is registered last.
        if (existingDescriptor != null)
        {
            // Must be called after AddMelnoLia; if it runs first, AddMelnoLia's default
            // registration lands last and wins.
            services.Remove(existingDescriptor);
        }

        // Register custom provider
        services.AddScoped<ITenantLayoutProvider, TTenantProvider>();
        // Returns the collection so calls can be chained.
        return services;
    }

    /// <summary>
    /// Configures MelnoLia to use an API-based tenant layout provider.
    /// This fetches layout configuration from an API endpoint on your auth service.
    /// </summary>
    /// <example>
    /// <code>
    /// // In your web project's Program.cs:
    /// builder.Services.AddMelnoLia();
    /// builder.Services.UseApiLayoutProvider("/api/theme/layout");
    /// </code>
    /// </example>
    public static IServiceCollection UseApiLayoutProvider(
        this IServiceCollection services,
        string apiEndpoint = "/api/theme/layout")
    {
        // Remove existing registration if present
        var existingDescriptor = services.FirstOrDefault(d => d.ServiceType == typeof(ITenantLayoutProvider));
        // Same removal rule as UseTenantLayoutProvider: call this after AddMelnoLia so the API
        // provider stays the last registration.
        if (existingDescriptor != null)
        {
            services.Remove(existingDescriptor);
        }

        // Register API provider with configured endpoint
        services.AddScoped<ITenantLayoutProvider>(sp =>
        {
            // An HttpClient must already be registered in the container or resolution throws when
            // the provider is first requested.
            var httpClient = sp.GetRequiredService<HttpClient>();
            var logger = sp.GetRequiredService<ILogger<ApiTenantLayoutProvider>>();
            // apiEndpoint is captured once at registration, so every scope uses the same path.
            return new ApiTenantLayoutProvider(httpClient, logger, apiEndpoint);
        });

        return services;
    }
}
