namespace Graphics.Objects.ScriptObjects
{
    /// <summary>
    /// Script view of a group screen (a screen shown inside a screen).
    /// </summary>
    public interface IGroupScreen : IAbstractGObject
    {
        string GetCurrentScreen();

        /// <summary>The group screen itself (the screen functions open and close screens in it).</summary>
        GGroupScreen Screen { get; }
    }
}
