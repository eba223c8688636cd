/*
 * An HMI graphic that shows video. In runtime mode CreateComponent builds a LibVLC VideoView. Each
 * time that view loads, a MediaPlayer is created on a worker task and plays the file named by the
 * MRL config. Outside runtime a preview control is shown instead. CreateComponent must run before
 * the view loads, because it creates the LibVLC instance that OnViewLoaded uses. Property changes
 * from the three serialized sub-objects are marshalled to the dispatcher at runtime and reported
 * as "MRL", "Audio" or "Port".
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Controls;
using ConfigSuite.Internationalization;
using ConfigSuite.RuntimeConfiguration;
using Editors.PropertyObjects;
using Graphics.Objects.Properties;
using Kernel.Helpers;
using LibVLCSharp.Shared;
using LibVLCSharp.WPF;
using ScriptWrappers;
using WPFHelpers.MockHelper;

namespace Graphics.Objects
{
    /// <summary>
    /// A graphic with object is a graphic visualizing a specific aspect of a simulation
    /// </summary>
    [DataContract(Name = "GVideoPlayer", Namespace = "Graphics.Objects.ChartObjects")]
    public partial class GVideoPlayer : AbstractGObjectWithoutAction, Kernel.Tag.IEventHandler
    {
        /// <summary>
        /// Its SrcFile.CompleteFileName is the media location opened in OnViewLoaded, and
        /// LoadContainer and CleanContainer set or clear its source file's Container.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = nameof(MRL))]
        private GVideoFileConfig mrlConfig = new GVideoFileConfig();

        [System.Runtime.Serialization.DataMember(Name = nameof(Port))]
        private PropEditInt portEditor = new PropEditInt();

        /// <summary>
        /// Defaults to true; changes are reported under the name "Audio".
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "EnableAudio")]
        private GPropBool enableAudioProperty = new GPropBool() { Value = true };

        /// <summary>
        /// Cached visual, returned unchanged by later CreateComponent calls; the casts to VideoView
        /// elsewhere hold only for the runtime branch.
        /// </summary>
        FrameworkElement videoView = null;
        LibVLC libVlc = null;
        MediaPlayer mediaPlayer = null;
        /// <summary>
        /// Read by OnViewUnloaded; this is a separate flag from base.disposed, which
        /// CreateComponent checks.
        /// </summary>
        private bool disposed;
        DirectoryInfo libVlcDirectory;
        /// <summary>
        /// Constructor
        /// </summary>
        public GVideoPlayer()
        {
            SetDefaults();
        }

        /// <summary>
        /// set the default parameters
        /// </summary>
        public virtual void SetDefaults()
        {
            portEditor.Value = 8080;
            // IntPtr.Size is 4 in a 32-bit process, so such a process gets
            // InstallPath\libvlc\win-x86 and any other gets win-x64.
            libVlcDirectory = new DirectoryInfo(Path.Combine(Paths.InstallPath, "libvlc", IntPtr.Size == 4 ? "win-x86" : "win-x64"));
        }
        public void RemoveOnLoadEventHandler()
        {
            // The as-cast yields null for the design-time preview, which never had OnViewLoaded
            // attached.
            VideoView vv = videoView as VideoView;
            if (vv != null)
            {
                vv.Loaded -= OnViewLoaded;
            }
        }
        /// <summary>
        /// Create a complete instance of the WPF controls that is a visual representation of this object.
        /// </summary>
        /// <returns>The frameworkelement as visual representation of this object</returns>
        protected override FrameworkElement CreateComponent()
        {
            // After the base object is disposed, no view or LibVLC instance is created.
            if (base.disposed)
                return null;
            if (videoView != null)
                return videoView;
            // Only at runtime is a real LibVLC view built, with Loaded starting playback and
            // Unloaded stopping it.
            if (ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
            {
                libVlc = new LibVLC();
                videoView = new VideoView();
                videoView.Loaded += OnViewLoaded;
                videoView.Unloaded += OnViewUnloaded;
                // Covers instances created without running the constructor, as data-contract
                // deserialization does, so the field would otherwise be unset.
                if (libVlcDirectory == null)
                {
                    libVlcDirectory = new DirectoryInfo(Path.Combine(Paths.InstallPath, "libvlc", IntPtr.Size == 4 ? "win-x86" : "win-x64"));
                }
            }
            else
                videoView = new Graphics.Objects.VideoPlayerObjects.VideoPlayerPreview();
            return videoView;
        }
        private void OnViewUnloaded(object sender, RoutedEventArgs e)
        {
            // Playback stops only when the view has a player and the disposed flag is set; in
            // every other case unloading leaves the player as it is.
            if (videoView != null && ((VideoView)videoView).MediaPlayer != null && disposed)
            {
                // Locks the same view object as the setup task in OnViewLoaded, so stopping cannot
                // interleave with attaching media.
                lock (videoView)
                {
                    try
                    {
                        if (((VideoView)videoView).MediaPlayer.IsPlaying)
                        {
                            (videoView as VideoView)?.MediaPlayer?.Stop();
                        }
                    }
                    catch (Exception ex)
                    {
                        // The error is logged and not rethrown, because this runs inside a WPF
                        // event handler.
                        RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.Graphics, ex);
                    }
                }
            }
        }
        private async void OnViewLoaded(object sender, RoutedEventArgs e)
        {
            if (videoView != null)
            {
                // Size tracking is skipped on the HTML export thread; media setup still runs.
                if (System.Threading.Thread.CurrentThread.Name != "SaveHTMLThread")
                {
                    UpdateWrap();
                    videoView.SizeChanged += OnViewSizeChanged;
                }
                await System.Threading.Tasks.Task.Run(() =>
                {
                    // Each Loaded event creates a new player and replaces the field.
                    mediaPlayer = new MediaPlayer(libVlc);
                    lock (videoView)
                    {
                        // When no file name is configured, the new player is never attached to the
                        // view and nothing plays.
                        if (MRL != null && MRL.SrcFile != null && !string.IsNullOrEmpty(MRL.SrcFile.CompleteFileName))
                        {
                            // The view's MediaPlayer is a property of a WPF control, so it is set
                            // on the view's own thread; the player itself is set up here directly.
                            VideoView view = (VideoView)videoView;
                            // Copied into locals so the dispatcher callback attaches this player
                            // even if a later load replaces the field.
                            MediaPlayer player = mediaPlayer;
                            ((System.Windows.Threading.Dispatcher)DispatcherObject).BeginInvoke(new Action(() =>
                            {
                                view.MediaPlayer = player;
                            }), null);
                            // The rewritten escape sequences are stored back into the config, so
                            // the change persists beyond this call.
                            MRL.SrcFile.CompleteFileName = MRL.SrcFile.CompleteFileName.Replace("%23", "#").Replace("%21", "$");
                            // new Uri(string) throws on a relative path, so CompleteFileName must
                            // be absolute or a full URL.
                            mediaPlayer.Media = new Media(libVlc, new Uri(MRL.SrcFile.CompleteFileName));

                            mediaPlayer.EnableHardwareDecoding = true;
                            // Mouse and key input are turned off so the view does not react to
                            // user input.
                            mediaPlayer.EnableMouseInput = false;
                            mediaPlayer.EnableKeyInput = false;
                            mediaPlayer.Play();
                        }
                    }
                });
            }
        }

        private void OnUpdateRequested(object sender, EventArgs e)
        {
            UpdateWrap();
        }

        protected void UpdateWrap()
        {
            FrameworkElement w = videoView;
        }

        private void OnViewSizeChanged(object sender, SizeChangedEventArgs e)
        {
            var values = Mock.GetSizeChangedValues(e, 0);

            var prevHeight = values.Height;

            values = Mock.GetSizeChangedValues(e, 0);

            var prevWidth = values.Width;

            // A NaN size falls back to the minimum; for example, a NaN height gives
            // getMinimumSize().Height, while 300 stays 300.
            videoView.Height = double.IsNaN(prevHeight) ? getMinimumSize().Height : prevHeight;

            videoView.Width = double.IsNaN(prevWidth) ? getMinimumSize().Width : prevWidth;
        }
        /// <summary>
        /// Loads the designtime/runtime state of the component and adds the needed references
        /// </summary>
        protected override void LoadComponentData()
        {
            // The base load runs only when CheckViability returns true.
            if (CheckViability())
                base.LoadComponentData();
        }
        /// <summary>
        /// The prefix of the name
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public override string NamePrefix
        {
            get
            {
                return StringTable.GVideoPlayer_NamePrefix;
            }
        }

        /// <summary>
        /// Gets the default size of the graphical HMI element
        /// </summary>
        /// <returns>Size</returns>
        public override Size getDefaultSize()
        {
            // New instances start at 250 by 250 units.
            return new Size(250, 250);
        }

        /// <summary>
        /// Gets the wrapper script class for this object
        /// </summary>
        /// <returns>Type that can be loaded</returns>
        public override Type getScriptWrapper()
        {
            return typeof(Graphics.Objects.ScriptObjects.IVideoPlayer);
        }

        /// <summary>
        /// Gets the wrapper object for this object
        /// </summary>
        /// <returns>Wrapper object</returns>
        public override Graphics.Objects.ScriptObjects.IVideoPlayer getScriptWrapperObject()
        {
            // Returns a new wrapper on every call.
            return new VideoPlayerScript(this);
        }

        /// <summary>
        /// Loads the container for this object
        /// </summary>
        public override void LoadContainer()
        {
            // On the HTML export thread the container is not loaded and the source file stays
            // unlinked.
            if (System.Threading.Thread.CurrentThread.Name != "SaveHTMLThread")
            {
                base.LoadContainer();
                // This links the source file back to this object; CleanContainer sets it back to
                // null.
                mrlConfig.SrcFile.SourceFile.Container = this;
            }
        }

        /// <summary>
        /// Cleans the container of this object
        /// </summary>
        public override void CleanContainer()
        {
            base.CleanContainer();
            mrlConfig.SrcFile.SourceFile.Container = null;
        }

        protected override void ProcessPropertyChanged(object obj, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // At runtime, handling is queued on the object's dispatcher; if DispatcherObject is
            // null, the change is dropped. In design mode it is handled at once.
            if (ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
                ((System.Windows.Threading.Dispatcher)base.DispatcherObject)?.BeginInvoke(new System.Action(() => OnSourcePropertyChanged(obj, e)));
            else
                OnSourcePropertyChanged(obj, e);
        }
        private void OnSourcePropertyChanged(object obj, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // This notification is ignored entirely.
            if (e.PropertyName == "IsCommonPropertyEqual")
            {
                return;
            }
            if (obj == mrlConfig || obj == enableAudioProperty || obj == portEditor)
            {
                // These two property names pass through to the base handler and are not mapped to
                // a change name.
                if (e.PropertyName == "AcceptReservedWords" || e.PropertyName == "Error")
                {
                    base.ProcessPropertyChanged(obj, e);
                    return;
                }
                // Any other change from a sub-object is reduced to one name: the MRL config gives
                // "MRL", the audio flag gives "Audio", and the port editor gives "Port".
                if (obj == mrlConfig)
                    SetChanged("MRL");
                else if (obj == enableAudioProperty)
                    SetChanged("Audio");
                else
                    SetChanged("Port");
                return;
            }
            // Notifications from the MRL source file are swallowed and never reach the base
            // handler.
            if (mrlConfig != null && mrlConfig.SrcFile != null && obj == mrlConfig.SrcFile.SourceFile)
            {
                return;
            }
            // All other senders and properties get the base handling.
            base.ProcessPropertyChanged(obj, e);
        }
    }

}
