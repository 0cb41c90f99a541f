namespace MelnoLia.Core.Layout.Configurations;

/// <summary>
/// Specifies which side the drawer appears on.
/// </summary>
public enum DrawerSide
{
    /// <summary>
    /// Drawer appears on the left side.
    /// </summary>
    Left,
    
    /// <summary>
    /// Drawer appears on the right side.
    /// </summary>
    Right
}
