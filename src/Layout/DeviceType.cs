namespace MelnoLia.Core.Layout;

/// <summary>
/// Represents the type of device detected.
/// </summary>
public enum DeviceType
{
    /// <summary>
    /// Mobile device (phone).
    /// </summary>
    Mobile,
    
    /// <summary>
    /// Tablet device.
    /// </summary>
    Tablet,
    
    /// <summary>
    /// Desktop device.
    /// </summary>
    Desktop
}
