namespace Graphics
{
    /// <summary>
    /// The C# collection kind whose initialisers the HTML export turns into JavaScript.
    /// </summary>
    public enum EnumJSStructureTypes
    {
        Array,
        Dictionary,
        List
    }
}
