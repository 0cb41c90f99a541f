/*
 * Loads per-tenant layout settings from an HTTP API, maps the JSON reply onto TenantLayoutConfig
 * and keeps each result in memory for five minutes. GetLayoutConfigAsync checks the shared cache
 * under a lock, calls the API on a miss or an expired entry, then stores the mapped config.
 * SaveLayoutConfigAsync sends a PUT and drops that tenant's cache entry only when the PUT
 * succeeds, so the next read fetches fresh data. A failed load falls back to built-in defaults,
 * while a failed save is rethrown to the caller.
 */
using System.Net.Http.Json;
using System.Text.Json;
using System.Text.Json.Serialization;
using Microsoft.Extensions.Logging;
using MelnoLia.Core.Layout;

namespace MelnoLia.Core.Services;

/// <summary>
/// Tenant layout provider that loads configuration from the layout API endpoint.
/// Retrieves layout settings from the backend API and caches them locally.
/// </summary>
public class ApiTenantLayoutProvider : ITenantLayoutProvider
{
    private readonly HttpClient _httpClient;
    private readonly ILogger<ApiTenantLayoutProvider> _logger;
    private readonly string _apiEndpoint;
    /// <summary>
    /// Keyed by tenant id, with the empty string standing for the default tenant; each entry
    /// carries its own absolute UTC expiry rather than a timestamp of when it was stored.
    /// </summary>
    private readonly Dictionary<string, (TenantLayoutConfig Config, DateTime CacheExpiry)> _cache = new();
    private readonly TimeSpan _cacheDuration = TimeSpan.FromMinutes(5);
    /// <summary>
    /// Guards every read and write of _cache, since Dictionary is not safe for concurrent use; the
    /// HTTP call itself runs outside the lock.
    /// </summary>
    private readonly object _cacheLock = new();

    /// <summary>
    /// Initializes a new instance of the <see cref="ApiTenantLayoutProvider"/> class.
    /// </summary>
    /// <param name="httpClient">The HTTP client for API calls.</param>
    /// <param name="logger">Logger instance.</param>
    /// <param name="apiEndpoint">API endpoint path (default: "/api/theme/layout").</param>
    public ApiTenantLayoutProvider(HttpClient httpClient, ILogger<ApiTenantLayoutProvider> logger, string apiEndpoint = "/api/theme/layout")
    {
        _httpClient = httpClient;
        _logger = logger;
        // The default path is relative, so the HttpClient needs a BaseAddress; otherwise the
        // request throws, and the load path turns that into the default config.
        _apiEndpoint = apiEndpoint;
    }

    /// <inheritdoc />
    public Task<TenantLayoutConfig> GetLayoutConfigAsync() => GetLayoutConfigAsync(string.Empty);

    /// <inheritdoc />
    public async Task<TenantLayoutConfig> GetLayoutConfigAsync(string tenantId)
    {
        // Null and empty tenant ids share the cache key "" and both request the bare endpoint.
        var cacheKey = tenantId ?? string.Empty;
        
        // Check cache first
        lock (_cacheLock)
        {
            // Expired entries are not removed here; they stay in the dictionary until a later
            // fetch overwrites them or a save or InvalidateCache removes them. Example: stored at
            // time t, the entry is served until t+5 min and refetched after that.
            if (_cache.TryGetValue(cacheKey, out var cached) && DateTime.UtcNow < cached.CacheExpiry)
            {
                return cached.Config;
            }
        }

        try
        {
            // Call API to get layout configuration
            var url = string.IsNullOrEmpty(tenantId) ? _apiEndpoint : $"{_apiEndpoint}?domainId={Uri.EscapeDataString(tenantId)}";
            // The id is escaped for the query, so "a b" is sent as domainId=a%20b; a JSON "null"
            // body yields a null response and falls through to the defaults.
            var response = await _httpClient.GetFromJsonAsync<LayoutApiResponse>(url);

            if (response != null)
            {
                // Fields missing from the JSON keep the LayoutApiResponse initializers, but
                // missing layout names parse to SidebarLeft; a reply without tabletLayout
                // therefore gives SidebarLeft for tablet, not the OverlaySidebar of the fallback
                // config.
                var config = new TenantLayoutConfig
                {
                    DesktopLayout = ParseLayoutType(response.DesktopLayout),
                    TabletLayout = ParseLayoutType(response.TabletLayout),
                    MobileLayout = ParseLayoutType(response.MobileLayout),
                    EnableResponsiveLayouts = response.EnableResponsive,
                    SidebarWidth = response.SidebarWidth,
                    SidebarCollapsedByDefault = response.SidebarCollapsedByDefault,
                    BottomNavMaxItems = response.BottomNavMaxItems,
                    Breakpoints = new LayoutBreakpoints
                    {
                        TabletMinWidth = response.TabletBreakpoint,
                        DesktopMinWidth = response.DesktopBreakpoint
                    }
                };

                // Cache the result
                lock (_cacheLock)
                {
                    // Two concurrent misses for the same tenant can both fetch; the later write
                    // wins and resets the expiry.
                    _cache[cacheKey] = (config, DateTime.UtcNow.Add(_cacheDuration));
                }

                _logger.LogDebug(
                    "Loaded layout config from API for tenant {TenantId}: Desktop={Desktop}, Tablet={Tablet}, Mobile={Mobile}",
                    tenantId ?? "default", config.DesktopLayout, config.TabletLayout, config.MobileLayout);

                return config;
            }
        }
        catch (Exception ex)
        {
            // The fallback is not cached, so every call after a failure tries the API again.
            _logger.LogWarning(ex, 
                "Failed to load layout config from API for tenant {TenantId}, using defaults",
                tenantId ?? "default");
        }

        // Return default configuration on error
        return GetDefaultConfig();
    }

    /// <inheritdoc />
    public Task SaveLayoutConfigAsync(TenantLayoutConfig config) => SaveLayoutConfigAsync(string.Empty, config);

    /// <inheritdoc />
    public async Task SaveLayoutConfigAsync(string tenantId, TenantLayoutConfig config)
    {
        try
        {
            // Serialized with default JsonSerializer options, so the camelCase names stay as
            // written and an empty tenant id is sent as JSON null rather than omitted.
            var request = new
            {
                domainId = string.IsNullOrEmpty(tenantId) ? null : tenantId,
                desktopLayout = config.DesktopLayout.ToString(),
                tabletLayout = config.TabletLayout.ToString(),
                mobileLayout = config.MobileLayout.ToString(),
                enableResponsive = config.EnableResponsiveLayouts,
                sidebarWidth = config.SidebarWidth,
                sidebarCollapsedByDefault = config.SidebarCollapsedByDefault,
                bottomNavMaxItems = config.BottomNavMaxItems,
                tabletBreakpoint = config.EffectiveBreakpoints.TabletMinWidth,
                desktopBreakpoint = config.EffectiveBreakpoints.DesktopMinWidth
            };

            var content = new StringContent(
                JsonSerializer.Serialize(request),
                System.Text.Encoding.UTF8,
                "application/json");

            // The tenant travels in the body here, unlike the load path, which puts it in the
            // query string.
            var response = await _httpClient.PutAsync(_apiEndpoint, content);

            if (response.IsSuccessStatusCode)
            {
                // Invalidate cache
                var cacheKey = tenantId ?? string.Empty;
                lock (_cacheLock)
                {
                    // Removes the same key the load path uses, so a null or empty tenant id clears
                    // the default entry.
                    _cache.Remove(cacheKey);
                }

                _logger.LogInformation(
                    "Saved layout config for tenant {TenantId}: Desktop={Desktop}, Tablet={Tablet}, Mobile={Mobile}",
                    tenantId ?? "default",
                    config.DesktopLayout, config.TabletLayout, config.MobileLayout);
            }
            else
            {
                // A non-success status is logged, then thrown like a transport error, so the caller
                // cannot take it for success.
                var error = await response.Content.ReadAsStringAsync();
                _logger.LogWarning(
                    "Failed to save layout config for tenant {TenantId}: {Error}",
                    tenantId ?? "default", error);
                // A non-success status therefore reaches the catch below and is logged twice, once
                // as a warning with the body and once as an error.
                response.EnsureSuccessStatusCode();
            }
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, 
                "Error saving layout config for tenant {TenantId}",
                tenantId ?? "default");
            // Rethrows after logging, unlike the load path, so the caller sees every failed save.
            throw;
        }
    }

    /// <summary>
    /// Removes the cached configuration for a tenant, or all cached configurations when no tenant is given.
    /// </summary>
    public void InvalidateCache(string? tenantId = null)
    {
        lock (_cacheLock)
        {
            if (tenantId == null)
            {
                _cache.Clear();
            }
            else
            {
                // Only a null argument clears everything; passing "" removes just the default
                // tenant's entry, since that is its cache key.
                _cache.Remove(tenantId);
            }
        }
    }

    /// <summary>
    /// Parses a layout type string to the enum value.
    /// </summary>
    private static LayoutType ParseLayoutType(string? value)
    {
        // Matching ignores case, so "BottomNav" and "bottomnav" both give BottomNav; null, empty
        // or unknown names such as "Overlay" fall back to SidebarLeft.
        return value?.ToLowerInvariant() switch
        {
            "sidebarleft" => LayoutType.SidebarLeft,
            "bottomnav" => LayoutType.BottomNav,
            "overlaysidebar" => LayoutType.OverlaySidebar,
            _ => LayoutType.SidebarLeft
        };
    }

    /// <summary>
    /// Gets the default configuration.
    /// </summary>
    private static TenantLayoutConfig GetDefaultConfig()
    {
        // A new instance is built on each call, so callers can change the result without affecting
        // later fallbacks.
        return new TenantLayoutConfig
        {
            DesktopLayout = LayoutType.SidebarLeft,
            TabletLayout = LayoutType.OverlaySidebar,
            MobileLayout = LayoutType.BottomNav,
            EnableResponsiveLayouts = true,
            SidebarWidth = 250,
            SidebarCollapsedByDefault = false,
            BottomNavMaxItems = 0,
            Breakpoints = new LayoutBreakpoints
            {
                TabletMinWidth = 768,
                DesktopMinWidth = 1024
            }
        };
    }

    /// <summary>
    /// API response model for layout configuration.
    /// </summary>
    private class LayoutApiResponse
    {
        /// <summary>
        /// Initializers on the properties below are what System.Text.Json leaves in place when the
        /// key is absent, e.g. no sidebarWidth means 250.
        /// </summary>
        [JsonPropertyName("desktopLayout")]
        public string? DesktopLayout { get; set; }
        
        [JsonPropertyName("tabletLayout")]
        public string? TabletLayout { get; set; }
        
        [JsonPropertyName("mobileLayout")]
        public string? MobileLayout { get; set; }
        
        [JsonPropertyName("enableResponsive")]
        public bool EnableResponsive { get; set; } = true;
        
        [JsonPropertyName("sidebarWidth")]
        public int SidebarWidth { get; set; } = 250;
        
        [JsonPropertyName("sidebarCollapsedByDefault")]
        public bool SidebarCollapsedByDefault { get; set; }
        
        [JsonPropertyName("bottomNavMaxItems")]
        public int BottomNavMaxItems { get; set; }
        
        [JsonPropertyName("tabletBreakpoint")]
        public int TabletBreakpoint { get; set; } = 768;
        
        [JsonPropertyName("desktopBreakpoint")]
        public int DesktopBreakpoint { get; set; } = 1024;
    }
}
