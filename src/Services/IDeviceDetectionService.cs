using MelnoLia.Core.Layout;

namespace MelnoLia.Core.Services
{
    /// <summary>
    /// Service for detecting device type and viewport size
    /// </summary>
    public interface IDeviceDetectionService
    {
        /// <summary>
        /// Gets the current device type
        /// </summary>
        DeviceType CurrentDeviceType { get; }

        /// <summary>
        /// Gets the current viewport width
        /// </summary>
        int ViewportWidth { get; }

        /// <summary>
        /// Gets the current viewport height
        /// </summary>
        int ViewportHeight { get; }

        /// <summary>
        /// Gets or sets the layout breakpoints
        /// </summary>
        LayoutBreakpoints Breakpoints { get; set; }

        /// <summary>
        /// Event raised when device type changes
        /// </summary>
        event EventHandler<DeviceTypeChangedEventArgs> DeviceTypeChanged;

        /// <summary>
        /// Event raised when viewport size changes
        /// </summary>
        event EventHandler<ViewportChangedEventArgs> ViewportChanged;

        /// <summary>
        /// Initializes the device detection service
        /// </summary>
        Task InitializeAsync();

        /// <summary>
        /// Refreshes the current viewport dimensions
        /// </summary>
        Task RefreshViewportAsync();
    }
}
