/*
 * Declares a script object holding a URL that can be reloaded.
 */
namespace Graphics.Objects.ScriptObjects
{
    public interface IBrowser: IAbstractGObject
    {
        string Url { get; set; }
        void Reload();
    }
}
