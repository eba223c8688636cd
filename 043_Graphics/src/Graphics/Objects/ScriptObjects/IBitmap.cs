/*
 * Declares a rotatable script object with a source string, playback controls and a reload.
 */
namespace Graphics.Objects.ScriptObjects
{
    public interface IBitmap : IAbstractGObjectRotatable
    {
        string Source { get; set; }
        void Play();
        void Pause();
        void Restart();
        void Reload();
    }
}
