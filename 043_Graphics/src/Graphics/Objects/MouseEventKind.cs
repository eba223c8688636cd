namespace Graphics.Objects
{
    /// <summary>
    /// The mouse action whose logic an object runs (the object with action found under the
    /// pointer receives it).
    /// </summary>
    public enum MouseEventKind
    {
        MouseDown,
        MouseUp,
        MouseDoubleClick,
        MouseRightDown,
        MouseRightUp,
        MouseWhile
    }
}
