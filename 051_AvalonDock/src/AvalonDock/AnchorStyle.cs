namespace AvalonDock
{
    /// <summary>
    /// Defines the direction a <see cref="DockingManager"/> is anchored.
    /// </summary>
    public enum AnchorStyle { None, Top, Left, Bottom, Right };
}
