namespace Graphics.Objects.ScriptObjects
{
    /// <summary>
    /// Script view of a video player.
    /// </summary>
    public interface IVideoPlayer : IAbstractGObject
    {
        string Mrl { get; set; }
        float Position { get; set; }
        double CurrentTime { get; set; }
        void Play();
        void Pause();
        void Stop();
    }
}
