// Stand-in for Vlc.DotNet.Core (outside library, not served by NuGet here): only the members this
// product calls (GrpcService's VideoPlayerService). The player keeps the media and the state that
// the calls give it; it loads no libvlc, so nothing is transcoded or streamed.
using System.IO;
using Vlc.DotNet.Core.Interops.Signatures;

namespace Vlc.DotNet.Core.Interops.Signatures
{
    public enum MediaStates
    {
        NothingSpecial = 0,
        Opening = 1,
        Buffering = 2,
        Playing = 3,
        Paused = 4,
        Stopped = 5,
        Ended = 6,
        Error = 7
    }
}

namespace Vlc.DotNet.Core
{
    public sealed class VlcMedia
    {
        internal VlcMedia(string url, string[] options)
        {
            URL = url;
            Options = options;
        }

        public string URL { get; }

        public string[] Options { get; }
    }

    public sealed class VlcMediaPlayer : System.IDisposable
    {
        private VlcMedia media;

        public VlcMediaPlayer(DirectoryInfo vlcLibDirectory)
        {
            VlcLibDirectory = vlcLibDirectory;
        }

        public DirectoryInfo VlcLibDirectory { get; }

        public MediaStates State { get; private set; } = MediaStates.NothingSpecial;

        public VlcMedia GetMedia() => media;

        public VlcMedia SetMedia(string url, params string[] options)
        {
            media = new VlcMedia(url, options);
            State = MediaStates.NothingSpecial;
            return media;
        }

        public void Play()
        {
            if (media != null)
                State = MediaStates.Playing;
        }

        public void Pause()
        {
            if (State == MediaStates.Playing)
                State = MediaStates.Paused;
        }

        public void Stop()
        {
            if (media != null)
                State = MediaStates.Stopped;
        }

        public void Dispose()
        {
            Stop();
            media = null;
        }
    }
}
