namespace Graphics.Objects.Properties
{
    /// <summary>
    /// A property that turns its object: the angle in degrees.
    /// </summary>
    public interface IRotatable
    {
        double DoubleAngle { get; set; }
    }
}
