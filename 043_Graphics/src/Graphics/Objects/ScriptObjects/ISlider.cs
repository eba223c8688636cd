namespace Graphics.Objects.ScriptObjects
{
    /// <summary>
    /// Script view of a slider: its value and range.
    /// </summary>
    public interface ISlider : IAbstractGObjectRotatable
    {
        double Value { get; set; }
        double Min { get; set; }
        double Max { get; set; }
    }
}
