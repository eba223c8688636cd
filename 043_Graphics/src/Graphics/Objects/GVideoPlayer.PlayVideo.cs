/*
 * Starts playback of the configured video source in the WPF VideoView through LibVLC. YouTube
 * links are rebuilt as a watch URL, parsed over the network, and their first resolved sub-item is
 * played. Other sources are played directly; on a remote viewer, a remote video is first taken
 * from a local folder or downloaded there. Both paths lock the view while creating or reusing the
 * shared media player and set the disposed field once playback starts, while any exception is
 * logged and clears that field.
 */
using System;
using System.Windows.Controls;
using System.Xml.Serialization;
using Kernel.Helpers;
using Kernel.Tag;
using LibVLCSharp.WPF;
using Memento;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using WPFHelpers.ViewModels;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using LibVLCSharp.Shared;
using Kernel.Messages;
using Kernel.Clients;
using Application = System.Windows.Application;
using ConfigSuite.ProjectSettings;
using WPFHelpers.Dialogs;
using ConfigSuite.RuntimeConfiguration;

namespace Graphics.Objects
{
    public partial class GVideoPlayer : AbstractGObjectWithoutAction, IEventHandler
    {
        private async Task PlayVideo()
        {
            // Default options, replaced only on the YouTube path when audio is off; the
            // non-YouTube path passes this same array.
            string[] options = new string[] { "" };

            try
            {
                string url = mrlConfig.SrcFile.SourceFile.Expression;

                // A null or empty source returns early, leaving the player and the disposed field
                // untouched.
                if (string.IsNullOrEmpty(url))
                {
                    return;
                }

                // Plain substring tests, so any URL containing "youtube" anywhere takes this path.
                if (url.Contains("youtube") || url.Contains("https://youtu.be/") || url.Contains("http://y2u.be/"))
                {
                    var id = YouTubeVideoIdFromUrl(mrlConfig.SrcFile.SourceFile.Expression);

                    // Appending the extracted id to one watch URL gives every accepted link form
                    // the same shape before parsing.
                    var fulllink = "https://www.youtube.com/watch?v=" + id;

                    if (!EnableAudio.Value)
                    {
                        options = new string[] { ":no-audio", "--no-sout-audio", "--no-sout-display-audio" };
                    }

                    using (var newMedia = new Media(libVlc, fulllink, FromType.FromLocation, options))
                    {
                        // The network parse lets LibVLC resolve the page into playable sub-items;
                        // it is awaited before the lock is taken, so the thread-bound Monitor is
                        // never held across an await.
                        await newMedia.Parse(MediaParseOptions.ParseNetwork);

                        var view = this.videoView;

                        bool lockTaken = false;

                        try
                        {
                            // The ref overload records whether the lock was acquired, so the
                            // finally block only exits a lock it holds.
                            Monitor.Enter(view, ref lockTaken);

                            // If parsing yields no sub-items, nothing plays and the disposed field
                            // keeps its previous value.
                            if (newMedia.SubItems.Count > 0)
                            {
                                var media = newMedia.SubItems.First();

                                // The first play creates the player around the media and attaches
                                // it to the view; later calls reuse that player.
                                if (this.mediaPlayer == null)
                                {
                                    this.mediaPlayer = new MediaPlayer(media);

                                    ((VideoView)view).MediaPlayer = this.mediaPlayer;

                                    this.mediaPlayer.Play();
                                }
                                else
                                {
                                    this.mediaPlayer.Play(media);
                                }

                                this.disposed = true;
                            }
                        }
                        finally
                        {
                            if (lockTaken) Monitor.Exit(view);
                        }
                    }
                }
                else
                {
                    var view = this.videoView;

                    bool lockTaken = false;

                    try
                    {
                        Monitor.Enter(view, ref lockTaken);

                        if (this.mediaPlayer == null)
                        {
                            // Here the player is created without media and attached once; media is
                            // supplied at play time below.
                            this.mediaPlayer = new MediaPlayer(libVlc);

                            ((VideoView)view).MediaPlayer = this.mediaPlayer;
                        }

                        url = mrlConfig.SrcFile.SourceFile.Expression;

                        // Only a remote viewer playing a remote-type video resolves a local copy.
                        if (ConfigSuite.RuntimeConfiguration.Program.IsRemoteViewer && VideoType == VideoTypeEnum.Remote)
                        {
                            string filename = Path.GetFileName(url);

                            // The local copy is keyed by file name alone, so a source ending in
                            // clip.mp4 maps to clip.mp4 in the remote videos folder.
                            string filedownloaded = Paths.FormPath(Paths.RemoteVideosPath, filename);

                            if (File.Exists(filedownloaded))
                            {
                                url = filedownloaded;
                            }
                            else
                            {
                                // The popup is shown while the download blocks this path.
                                ProgressBarPopup.Start(ConfigSuite.Internationalization.StringTable.Video_RemoteDownload, 0, 0, true);

                                try
                                {
                                    FileServiceClients f = new FileServiceClients();

                                    f.DownloadVideo(url);

                                    f.Close();

                                    // The URL switches to the local path only if the download
                                    // returned without an exception; otherwise the original remote
                                    // URL is tried.
                                    url = filedownloaded;
                                }
                                catch (Exception ex)
                                {
                                    string excopy = string.Format(ConfigSuite.Internationalization.StringTable.Video_RemoteDownload_Error, ex.Message);

                                    RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, RuntimeSource.System, excopy);
                                }

                                // Runs after both success and a logged failure, because the catch
                                // does not rethrow.
                                ProgressBarPopup.Close();
                            }
                        }

                        // A string that is not an absolute URI makes the Uri constructor throw,
                        // which the outer catch logs.
                        using (var media = new Media(libVlc, new Uri(url), options))
                        {
                            ((VideoView)view).MediaPlayer.Play(media);

                            this.disposed = true;
                        }
                    }
                    finally
                    {
                        if (lockTaken) Monitor.Exit(view);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure on either path ends here: the error is logged and the disposed field
                // is reset to false.
                RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, RuntimeSource.System, ex);

                this.disposed = false;
            }
        }
    }
}
