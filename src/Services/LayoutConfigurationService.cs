using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MelnoLia.Core.Layout;
using MelnoLia.Core.Layout.Configurations;

namespace MelnoLia.Core.Services;

/// <summary>
/// Service for managing layout configuration and providing the current layout.
/// Coordinates between device detection, tenant configuration, and layout selection.
/// </summary>
public class LayoutConfigurationService : IDisposable
{
    private readonly IDeviceDetectionService _deviceDetection;
    private readonly ITenantLayoutProvider _tenantLayoutProvider;
    /// <summary>
    /// Holds one configuration per layout type; RegisterConfiguration may replace these entries.
    /// </summary>
    private readonly Dictionary<LayoutType, ILayoutConfiguration> _layoutConfigurations;

    private TenantLayoutConfig? _cachedTenantConfig;
    /// <summary>
    /// Starts at the enum's default value, so the first UpdateCurrentLayout raises LayoutChanged
    /// only if the resolved layout differs from that value.
    /// </summary>
    private LayoutType _currentLayoutType;
    private bool _isInitialized;
    private bool _disposed;

    /// <summary>
    /// Gets the currently active layout type.
    /// </summary>
    public LayoutType CurrentLayoutType => _currentLayoutType;

    /// <summary>
    /// Gets the currently active layout configuration.
    /// </summary>
    public ILayoutConfiguration CurrentConfiguration =>
        _layoutConfigurations.TryGetValue(_currentLayoutType, out var config)
            ? config
            : _layoutConfigurations[LayoutType.SidebarLeft];

    /// <summary>
    /// Gets the current device type.
    /// </summary>
    public DeviceType CurrentDeviceType => _deviceDetection.CurrentDeviceType;

    /// <summary>
    /// Gets whether the service has been initialized.
    /// </summary>
    public bool IsInitialized => _isInitialized;

    /// <summary>
    /// Event raised when the layout changes.
    /// </summary>
    public event EventHandler<LayoutChangedEventArgs>? LayoutChanged;

    /// <summary>
    /// Initializes a new instance of the <see cref="LayoutConfigurationService"/> class.
    /// </summary>
    /// <param name="deviceDetection">Service for detecting device type and viewport.</param>
    /// <param name="tenantLayoutProvider">Provider for tenant-specific layout configuration.</param>
    public LayoutConfigurationService(
        IDeviceDetectionService deviceDetection,
        ITenantLayoutProvider tenantLayoutProvider)
    {
        // Subscribing in the constructor means this service must be disposed, or the device
        // detection service keeps it alive and keeps calling it.
        _deviceDetection = deviceDetection;
        _tenantLayoutProvider = tenantLayoutProvider;

        // Initialize registered layout configurations
        _layoutConfigurations = new Dictionary<LayoutType, ILayoutConfiguration>
        {
            [LayoutType.SidebarLeft] = new SidebarLeftLayoutConfiguration(),
            [LayoutType.BottomNav] = new BottomNavLayoutConfiguration(),
            [LayoutType.OverlaySidebar] = new OverlaySidebarLayoutConfiguration()
        };

        // Subscribe to device type changes
        _deviceDetection.DeviceTypeChanged += OnDeviceTypeChanged;
    }

    /// <summary>
    /// Initializes the service by loading tenant configuration and detecting the current device.
    /// Must be called before using the service.
    /// </summary>
    public async Task InitializeAsync()
    {
        // Not thread-safe: two overlapping first calls can both run the body.
        if (_isInitialized)
        {
            return;
        }

        // Initialize device detection
        await _deviceDetection.InitializeAsync();

        // Load tenant configuration
        _cachedTenantConfig = await _tenantLayoutProvider.GetLayoutConfigAsync();

        // Apply custom breakpoints if configured
        if (_cachedTenantConfig.Breakpoints != null)
        {
            // Setting breakpoints recomputes the device type and may raise DeviceTypeChanged,
            // which triggers UpdateCurrentLayout from the handler before the explicit call below.
            _deviceDetection.Breakpoints = _cachedTenantConfig.Breakpoints;
        }

        // Determine initial layout
        UpdateCurrentLayout();

        // Set only after everything above succeeds, so a thrown exception leaves the service able
        // to retry.
        _isInitialized = true;
    }

    /// <summary>
    /// Refreshes the tenant configuration from the provider.
    /// </summary>
    public async Task RefreshTenantConfigAsync()
    {
        // Always loads the default tenant through the parameterless overload; with the API
        // provider a cached value can be up to five minutes old.
        _cachedTenantConfig = await _tenantLayoutProvider.GetLayoutConfigAsync();

        if (_cachedTenantConfig.Breakpoints != null)
        {
            _deviceDetection.Breakpoints = _cachedTenantConfig.Breakpoints;
        }

        UpdateCurrentLayout();
    }

    /// <summary>
    /// Gets the layout configuration for a specific layout type.
    /// </summary>
    public ILayoutConfiguration GetConfiguration(LayoutType layoutType)
    {
        if (!_layoutConfigurations.TryGetValue(layoutType, out var config))
        {
            // Only happens if a caller asks for a layout type that was never registered.
            throw new ArgumentException($"No configuration registered for layout type: {layoutType}");
        }
        return config;
    }

    /// <summary>
    /// Gets all registered layout configurations.
    /// </summary>
    public IEnumerable<ILayoutConfiguration> GetAllConfigurations()
    {
        return _layoutConfigurations.Values;
    }

    /// <summary>
    /// Registers a custom layout configuration. Useful for extensibility.
    /// </summary>
    public void RegisterConfiguration(ILayoutConfiguration configuration)
    {
        // A new registration replaces any existing entry for the same layout type.
        _layoutConfigurations[configuration.LayoutType] = configuration;
    }

    /// <summary>
    /// Gets the cached tenant layout configuration.
    /// </summary>
    public TenantLayoutConfig GetTenantConfig()
    {
        return _cachedTenantConfig ?? TenantLayoutConfig.Default;
    }

    private void OnDeviceTypeChanged(object? sender, DeviceTypeChangedEventArgs e)
    {
        UpdateCurrentLayout();
    }

    private void UpdateCurrentLayout()
    {
        // Before initialization this falls back to the built-in defaults, so layout can still be
        // resolved.
        var config = _cachedTenantConfig ?? TenantLayoutConfig.Default;
        var newLayoutType = config.GetLayoutForDevice(_deviceDetection.CurrentDeviceType);

        if (newLayoutType != _currentLayoutType)
        {
            var previousLayout = _currentLayoutType;
            _currentLayoutType = newLayoutType;

            LayoutChanged?.Invoke(this, new LayoutChangedEventArgs(
                previousLayout,
                newLayoutType,
                _deviceDetection.CurrentDeviceType));
        }
    }

    /// <summary>
    /// Disposes resources used by this service.
    /// </summary>
    public void Dispose()
    {
        if (!_disposed)
        {
            // Unsubscribing stops the device detection service from calling this instance after
            // disposal; the flag keeps repeated Dispose calls harmless.
            _deviceDetection.DeviceTypeChanged -= OnDeviceTypeChanged;
            _disposed = true;
        }

        GC.SuppressFinalize(this);
    }
}

/// <summary>
/// Event arguments for layout changes.
/// </summary>
public class LayoutChangedEventArgs : EventArgs
{
    /// <summary>
    /// Gets the previous layout type.
    /// </summary>
    public LayoutType PreviousLayout { get; }

    /// <summary>
    /// Gets the new layout type.
    /// </summary>
    public LayoutType NewLayout { get; }

    /// <summary>
    /// Gets the device type that triggered the change.
    /// </summary>
    public DeviceType DeviceType { get; }

    /// <summary>
    /// Initializes a new instance of the <see cref="LayoutChangedEventArgs"/> class.
    /// </summary>
    public LayoutChangedEventArgs(LayoutType previous, LayoutType newLayout, DeviceType deviceType)
    {
        PreviousLayout = previous;
        NewLayout = newLayout;
        DeviceType = deviceType;
    }
}
