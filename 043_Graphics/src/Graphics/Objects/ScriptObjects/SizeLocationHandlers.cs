namespace Graphics.Objects.ScriptObjects
{
    /// <summary>
    /// Asks the object behind a script size/location view for one of its geometry values.
    /// </summary>
    public delegate double RequestSizeLocationValueHandler(ESizeLocation which);

    /// <summary>
    /// Sets one geometry value of the object behind a script size/location view.
    /// </summary>
    public delegate void SetSizeLocationValueHandler(ESizeLocation which, double value);
}
