/*
 * Transcodes a local file or URL to Ogg (Theora video, Vorbis audio) with libVLC and serves the
 * result over HTTP at "/stream" on a chosen port, exposed both as gRPC calls and as static
 * methods. The gRPC Start runs the transcode on the calling thread, while the static Start runs it
 * on a thread-pool task. One static media player is shared by every service instance and request,
 * so Stop and Pause act on whatever stream was started last.
 */
using Vlc.DotNet.Core;
using Vlc.DotNet.Core.Interops.Signatures;

using Kernel.Helpers;

using GrpcProto.Protos;

using Grpc.Core;

using System;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;
using System.Linq;

namespace GrpcService.Services
{
    public partial class VideoPlayerService : VideoPlayer.VideoPlayerBase
    {
        #region Variables
        /// <summary>
        /// Static, so the task and the player outlive the per-call service instances.
        /// </summary>
        private static Task playerTask;
        private static VlcMediaPlayer mediaPlayer;
        #endregion

        #region Constructors
        public VideoPlayerService() { }

        #endregion

        #region Delegates
        public event NotifyPlayerStarted PlayerStarted;

        #endregion

        #region Virtual Methods
        /// <summary>
        /// Raises the PlayerStarted event.
        /// </summary>
        protected virtual void OnPlayerStarted()
        {
            // Copying to a local means the null check and the invoke use the same delegate even if
            // a handler unsubscribes in between.
            NotifyPlayerStarted handler = PlayerStarted;
            if (handler == null) return;
            handler.Invoke();
        }

        #endregion

        #region Static Methods

        /// <summary>
        /// Reports NothingSpecial until a player has been created.
        /// </summary>
        public static MediaStates GetBrowserMediaPlayerState()
        {
            if (mediaPlayer != null)
            {
                return mediaPlayer.State;
            }
            return MediaStates.NothingSpecial;
        }
        #endregion

        #region Override Methods
        /// <summary>
        /// Runs synchronously, so an invalid port surfaces as an ArgumentException in this call.
        /// </summary>
        public override Task<StartReply> Start(StartRequest request, ServerCallContext context)
        {
            TranscodeAndStreamToHttp(request.SourceUrl, request.OutputPort, request.Audio);
            return Task.FromResult(new StartReply());
        }

        public override Task<StopReply> Stop(StopRequest request, ServerCallContext context)
        {
            // Expects a player to exist, meaning Start has run at least once.
            mediaPlayer.Stop();
            return Task.FromResult(new StopReply());
        }

        public override Task<PauseReply> Pause(PauseRequest request, ServerCallContext context)
        {
            mediaPlayer.Pause();
            return Task.FromResult(new PauseReply());
        }

        #endregion

        #region Methods
        /// <summary>
        /// This method transcodes a video from the original file (.avi, .mp4, .flv, etc.) to Ogg (Theora/Vorbis). 
        /// Once transcoded, it streams it to the port of the computer.
        /// </summary>
        /// <param name="sourceUrl">The original file path (.avi, .mp4, .flv, etc.). This can be a local path or a URL.</param>
        /// <param name="outputPort">The port number of the localhost web server to stream. You'll need to open this port.</param>
        /// <param name="enableAudio">Enable audio feed</param>
        public static void Start(string sourceUrl, string outputPort, bool enableAudio)
        {
            // Returns at once; an exception thrown inside is stored in the task rather than thrown
            // here.
            playerTask = Task.Run(() =>
            { 
                TranscodeAndStreamToHttp(sourceUrl, outputPort, enableAudio);
            });
        }

        public static void Stop()
        { 
            mediaPlayer.Stop();
            playerTask.Dispose();
        }

        public static void Pause()
        {   
            mediaPlayer.Pause();
            playerTask.Dispose();
        }

        public static void TranscodeAndStreamToHttp(string sourceUrl, string outputPort, bool enableAudio)
        {
            // NumberStyles.None rejects signs and whitespace, so "8080" passes while " 8080", "-1"
            // and "0" all fail.
            if (!int.TryParse(outputPort, NumberStyles.None, CultureInfo.InvariantCulture, out int port) || port < 1 || port > 65535)
            {
                throw new ArgumentException("The output port must be a number between 1 and 65535.", nameof(outputPort));
            }

            // A 4-byte pointer means a 32-bit process, which selects the "win-x86" native library
            // folder.
            DirectoryInfo libDirectory = new(Path.Combine(Paths.InstallPath, "libvlc", System.IntPtr.Size == 4 ? "win-x86" : "win-x64"));

            // Only the state and the URL are compared, so a repeated URL that is still playing
            // returns without restarting, whatever port is asked for.
            if (mediaPlayer != null && mediaPlayer.State == MediaStates.Playing && sourceUrl == mediaPlayer.GetMedia().URL)
            {
                return;
            }

            // The old player is stopped and disposed before it is replaced, so at most one stream
            // is held.
            mediaPlayer?.Stop();
            mediaPlayer?.Dispose();
            mediaPlayer = new VlcMediaPlayer(libDirectory);

            // Configuration
            string[] options = new[] 
            { 
                ":sout=#transcode{vcodec=theo,vb=800,acodec=vorb,ab=128,channels=2,samplerate=44100,scodec=none}:http{mux=ogg,dst=:" + port.ToString(CultureInfo.InvariantCulture) + "/stream}",
                ":no-sout-all",
                ":sout-keep"
            };
            // With audio off, these options are appended after the transcode chain.
            if (!enableAudio)
            {
                options = options.Append(":no-audio").ToArray();
                options = options.Append("--no-sout-audio").ToArray();
                options = options.Append("--no-sout-display-audio").ToArray();
            }

            mediaPlayer.SetMedia(sourceUrl, options);
            // Play starts the transcoding and the HTTP output configured by the options.
            mediaPlayer.Play();
        }

        #endregion
    }
}
