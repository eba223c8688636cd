namespace Graphics.Resources
{
    /// <summary>
    /// How a GBrush paints: one colour, or a gradient from its primary to its secondary colour.
    /// </summary>
    public enum ColorType
    {
        SOLID,
        GRADIENT
    }

    /// <summary>
    /// The shape of a GBrush gradient.
    /// </summary>
    public enum GradientType
    {
        LINEAR_GRADIENT,
        RADIAL_GRADIENT
    }
}
