namespace WPFHelpers.Controls
{
    /// <summary>
    /// The corner or side a resize grip drags (see the Grip*Converter converters).
    /// </summary>
    public enum ResizeDirection
    {
        North,
        NorthEast,
        East,
        SouthEast,
        South,
        SouthWest,
        West,
        NorthWest
    }
}
