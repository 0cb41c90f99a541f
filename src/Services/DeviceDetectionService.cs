using System;
using System.Threading.Tasks;
using Microsoft.JSInterop;
using MelnoLia.Core.Layout;

namespace MelnoLia.Core.Services;

/// <summary>
/// Service for detecting device type and viewport dimensions.
/// Uses JavaScript interop to listen for browser resize events.
/// </summary>
public class DeviceDetectionService : IDeviceDetectionService, IAsyncDisposable
{
    private readonly IJSRuntime _jsRuntime;
    /// <summary>
    /// Created once on initialization and handed to the JavaScript listener so it can call
    /// OnViewportChanged; it is released in DisposeAsync.
    /// </summary>
    private DotNetObjectReference<DeviceDetectionService>? _dotNetRef;
    private bool _initialized;

    /// <inheritdoc />
    public DeviceType CurrentDeviceType => _currentDeviceType;

    /// <inheritdoc />
    public int ViewportWidth => _viewportWidth;

    /// <inheritdoc />
    public int ViewportHeight => _viewportHeight;

    /// <inheritdoc />
    public LayoutBreakpoints Breakpoints
    {
        get => _breakpoints;
        set
        {
            // Null resets to the defaults, and the device type is recomputed at once so a new
            // breakpoint takes effect without a resize.
            _breakpoints = value ?? LayoutBreakpoints.Default;
            UpdateDeviceType();
        }
    }

    /// <inheritdoc />
    public event EventHandler<DeviceTypeChangedEventArgs>? DeviceTypeChanged;

    /// <inheritdoc />
    public event EventHandler<ViewportChangedEventArgs>? ViewportChanged;

    private DeviceType _currentDeviceType = DeviceType.Desktop;
    /// <summary>
    /// Placeholder size used until JavaScript reports the real one, so the first render and
    /// prerendering treat the viewer as desktop.
    /// </summary>
    private int _viewportWidth = 1920;
    private int _viewportHeight = 1080;
    private LayoutBreakpoints _breakpoints = LayoutBreakpoints.Default;

    /// <summary>
    /// Initializes a new instance of the <see cref="DeviceDetectionService"/> class.
    /// </summary>
    /// <param name="jsRuntime">The JavaScript runtime for interop calls.</param>
    public DeviceDetectionService(IJSRuntime jsRuntime)
    {
        _jsRuntime = jsRuntime;
    }

    /// <inheritdoc />
    public async Task InitializeAsync()
    {
        // Guards against registering the resize listener twice.
        if (_initialized)
        {
            return;
        }

        try
        {
            _dotNetRef = DotNetObjectReference.Create(this);

            // Get initial viewport dimensions
            var dimensions = await _jsRuntime.InvokeAsync<ViewportDimensions>(
                "melnoLiaLayout.getViewportDimensions");

            if (dimensions != null)
            {
                _viewportWidth = dimensions.Width;
                _viewportHeight = dimensions.Height;
                UpdateDeviceType();
            }

            // Register resize listener
            await _jsRuntime.InvokeVoidAsync(
                "melnoLiaLayout.initializeViewportListener",
                _dotNetRef);

            // Set only after both interop calls succeed, so a failed attempt such as one during
            // prerendering can be retried.
            _initialized = true;
        }
        catch (Exception ex) when (ex is JSException or InvalidOperationException)
        {
            // JavaScript interop fails during prerendering (InvalidOperationException) - this is expected
            // The service will be re-initialized after hydration
        }
    }

    /// <inheritdoc />
    public async Task RefreshViewportAsync()
    {
        try
        {
            var dimensions = await _jsRuntime.InvokeAsync<ViewportDimensions>(
                "melnoLiaLayout.getViewportDimensions");

            if (dimensions != null)
            {
                OnViewportChanged(dimensions.Width, dimensions.Height);
            }
        }
        catch (Exception ex) when (ex is JSException or InvalidOperationException)
        {
            // JavaScript interop may fail during prerendering
        }
    }

    /// <summary>
    /// Called from JavaScript when the viewport dimensions change.
    /// </summary>
    /// <param name="width">The new viewport width.</param>
    /// <param name="height">The new viewport height.</param>
    [JSInvokable]
    public void OnViewportChanged(int width, int height)
    {
        _viewportWidth = width;
        _viewportHeight = height;

        // ViewportChanged fires on every resize before DeviceTypeChanged, which fires only when a
        // breakpoint is crossed.
        ViewportChanged?.Invoke(this, new ViewportChangedEventArgs(width, height));
        UpdateDeviceType();
    }

    private void UpdateDeviceType()
    {
        var newDeviceType = _breakpoints.GetDeviceType(_viewportWidth);
        // Only a change of category raises the event, so resizing within one range stays quiet.
        if (newDeviceType != _currentDeviceType)
        {
            var previousDeviceType = _currentDeviceType;
            _currentDeviceType = newDeviceType;

            DeviceTypeChanged?.Invoke(this, new DeviceTypeChangedEventArgs(previousDeviceType, newDeviceType));
        }
    }

    /// <inheritdoc />
    public async ValueTask DisposeAsync()
    {
        // A null reference means the service was never initialized or was already disposed, so a
        // second call does nothing.
        if (_dotNetRef != null)
        {
            try
            {
                // Interop can fail here when the circuit is already gone; the .NET reference is
                // still released below.
                await _jsRuntime.InvokeVoidAsync("melnoLiaLayout.disposeViewportListener");
            }
            catch
            {
                // Ignore errors during disposal
            }

            _dotNetRef.Dispose();
            _dotNetRef = null;
        }

        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Internal class for deserializing viewport dimensions from JavaScript.
    /// </summary>
    private class ViewportDimensions
    {
        public int Width { get; set; }
        public int Height { get; set; }
    }
}

/// <summary>
/// Event arguments for device type changes.
/// </summary>
public class DeviceTypeChangedEventArgs : EventArgs
{
    /// <summary>
    /// Gets the previous device type.
    /// </summary>
    public DeviceType PreviousDeviceType { get; }

    /// <summary>
    /// Gets the new device type.
    /// </summary>
    public DeviceType NewDeviceType { get; }

    /// <summary>
    /// Initializes a new instance of the <see cref="DeviceTypeChangedEventArgs"/> class.
    /// </summary>
    public DeviceTypeChangedEventArgs(DeviceType previous, DeviceType newType)
    {
        PreviousDeviceType = previous;
        NewDeviceType = newType;
    }
}

/// <summary>
/// Event arguments for viewport changes.
/// </summary>
public class ViewportChangedEventArgs : EventArgs
{
    /// <summary>
    /// Gets the viewport width.
    /// </summary>
    public int Width { get; }

    /// <summary>
    /// Gets the viewport height.
    /// </summary>
    public int Height { get; }

    /// <summary>
    /// Initializes a new instance of the <see cref="ViewportChangedEventArgs"/> class.
    /// </summary>
    public ViewportChangedEventArgs(int width, int height)
    {
        Width = width;
        Height = height;
    }
}
