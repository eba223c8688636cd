namespace Kernel.Helpers
{
    /// <summary>
    /// Which end of a connection is being dragged; None when no drag is in progress.
    /// </summary>
    public enum DragConnectionOrientation
    {
        None,
        DraggingSink,
        DraggingSource
    }
}
