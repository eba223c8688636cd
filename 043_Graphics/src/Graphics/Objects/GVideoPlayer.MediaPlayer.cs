/*
 * Builds the web-page markup for a video player object and starts its playback. GetHTMLBodyCode
 * wraps the player in an absolutely positioned div taken from the object's location, z-index,
 * width and HTML-encoded tooltip. VideoType then picks one of four blocks: an empty video tag, a
 * local file copied into the web folder's videos directory, a YouTube iframe-API player whose id
 * comes from YouTubeVideoIdFromUrl, or a remote stream that a script asks the server to start on a
 * local port. The playback methods hand off to PlayVideo or PlayAsync, and SetMrlAsync first stops
 * a player that is already playing.
 */
using ConfigSuite.ProjectSettings;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.Tag;
using LibVLCSharp.WPF;
using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace Graphics.Objects
{
    public partial class GVideoPlayer : AbstractGObjectWithoutAction, IEventHandler
    {
        #region Properties

        public static string YouTubeVideoIdFromUrl(string url)
        {
            var uri = new Uri(url);
            var query = System.Web.HttpUtility.ParseQueryString(uri.Query);

            // Right now, there are 3 known formats. 
            // https://{www/m}.youtube.com/watch?v={id}
            // https://youtu.be/{id}
            // http://y2u.be/{id}
            // Get the v param (watch?v=bleh) 
            if (query.AllKeys.Contains("v"))
                return query["v"]; //first param of 'normal' youtube (or mobile)          
            else if (url.Contains("https://youtu.be/")) //new shortest format
                return url.Replace("https://youtu.be/", "");
            else if (url.Contains("http://y2u.be/"))
                return url.Replace("http://y2u.be/", "");
            // The YouTube case concatenates this null into its script, where it becomes an empty
            // videoId.
            return null;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Same markup as GetHTMLBodyCode, written against the default web folder.
        /// </summary>
        public override string HTMLBodyCode
        {
            get
            {
                return this.GetHTMLBodyCode(ProjectSettingsHandler.DefaultWebFolder);
            }
        }

        public string GetHTMLBodyCode(string webpath)
        {
            string html = string.Empty;
            //Indentation
            string indent = string.Empty;
            string script = null;

            // A null or empty path falls back to the default folder, so the videos directory below
            // always has a base.
            if (string.IsNullOrEmpty(webpath))
            {
                webpath = ProjectSettingsHandler.DefaultWebFolder;
            }

            indent = "\t\t\t";
            //Obtengo el tooltip correcto sin variables
            string info = System.Net.WebUtility.HtmlEncode(this.GetTooltipValue());

            // Position and size are truncated by the int casts, so a left of 12.7 gives "12px".
            // The tooltip is HTML-encoded so its quotes cannot end the single-quoted title
            // attribute. Only the width is set here; each player tag sets its own height.
            html = indent + "<div id='div" + Name.Text + "' name='div" + Name.Text + "' style='position:absolute; top:" + ((int)Location._Top).ToString() + "px; left:" + ((int)Location._Left).ToString() + "px; z-index:" + ZIndex.ToString() + "; width:" + ((int)Size._Width).ToString() + "px;'  title='" + info + "'>\n";

            Kernel.Helpers.VideoTypeEnum videoType = VideoType;
            // Only the LocalVideo case uses this value; the YouTube and Remote cases read the
            // expression again.
            string src = this.mrlConfig.SrcFile.SourceFile.Expression;

            switch (videoType)
            {
                // Emits an empty video tag and an empty func_<Name>() with the same name pattern
                // the Remote case uses for its startup logic.
                case Kernel.Helpers.VideoTypeEnum.None:
                    html += indent + "\t<video id='video" + Name.Text + "' controls='controls' autoplay='autoplay' muted='muted' width='" + ((int)Size._Width).ToString() + "' height='" + ((int)Size._Height).ToString() + "'></video>\n";

                    html += "\t\t\t\t<script>\n";

                    #region Define the functions
                    script = "func_" + this.Name.Text + "()";

                    html += "\t\t\t\tfunction " + script + "{\n";
                    html += "\t\t\t\t}\n";

                    html += "\t\t\t\t</script>\n";
                    #endregion
                    break;
                case Kernel.Helpers.VideoTypeEnum.LocalVideo:
                    html += indent + "\t<video id='video" + Name.Text + "' controls='controls' autoplay='autoplay' muted='muted' width='" + ((int)Size._Width).ToString() + "' height='" + ((int)Size._Height).ToString() + "'>\n";

                    string videoFile = src.ToLower().Replace(@"file:\\", "").Replace(@"file://", "");
                    // With webpath "C:\web" the example gives "C:\web\videos\clip.mp4". Sources
                    // with the same file name in different folders map to the same destination,
                    // and the later copy replaces the earlier one.
                    string dest = webpath + "\\videos\\" + Path.GetFileName(videoFile).ToLower();

                    string message = string.Empty;

                    // Only IOException is caught and logged with the object name. The source tag
                    // below is written even when the copy failed.
                    try
                    {

                        if (!Directory.Exists(webpath + "\\videos\\"))
                        {
                            Directory.CreateDirectory(webpath + "\\videos\\");
                        }

                        File.Copy(videoFile, dest, true);
                    }
                    catch (IOException exc)
                    {
                        message = string.Format(ConfigSuite.Internationalization.StringTable.GVideoPlayer_Error_CopyVideoTryCatch, exc.Message, Name.Text);
                        Logger.Log(LogLevel.MessageSeverity.Error, new MessageData(message, ParentDocument.FullNameDocument));
                    }

                    // The browser URL uses the document's WebRelativePath and forward slashes,
                    // with the same lowercased file name as the copy.
                    html += indent + "\t\t<source src='" + this.ParentDocument.WebRelativePath + "videos/" + Path.GetFileName(videoFile).ToLower() + "'/>\n";

                    html += indent + "\t</video>\n";

                    html += "\t\t\t\t<script>\n";

                    #region Define the functions
                    script = "func_" + this.Name.Text + "()";

                    html += "\t\t\t\tfunction " + script + "{\n";
                    html += "\t\t\t\t}\n";

                    html += "\t\t\t\t</script>\n";
                    #endregion
                    break;
                case Kernel.Helpers.VideoTypeEnum.Youtube:

                    var videoId = YouTubeVideoIdFromUrl(this.mrlConfig.SrcFile.SourceFile.Expression);

                    // The target div's id is the bare object name. The iframe API replaces it with
                    // the player.
                    html += indent + "<div id='" + Name.Text + "'></div>";

                    // Loading iframe_api makes the API call the global onYouTubeIframeAPIReady.
                    // onPlayerReady mutes before playing, matching the muted autoplay of the video
                    // tags.
                    html += "\r\n                            <script>\r\n" +
                            "                                var tag = document.createElement('script');\r\n\r\n" +
                            "                                tag.src = \"https://www.youtube.com/iframe_api\";\r\n" +
                            "                                var firstScriptTag = document.getElementsByTagName('script')[0];\r\n" +
                            "                                firstScriptTag.parentNode.insertBefore(tag, firstScriptTag);\r\n" +
                            "                                var player" + Name.Text + ";\r\n" +
                            "                                function onYouTubeIframeAPIReady() {\r\n" +
                            "                                player" + Name.Text + " = new YT.Player('" + Name.Text + "', {\r\n" +
                            "                                        height: '" + ((int)Size._Height).ToString() + "',\r\n" +
                            "                                        width: '" + ((int)Size._Width).ToString() + "',\r\n" +
                            "                                        videoId: '" + videoId + "',\r\n" +
                            "                                        events: {\r\n" +
                            "                                            'onReady': onPlayerReady,\r\n" +
                            "                                        }\r\n" +
                            "                                    });\r\n" +
                            "                                }\r\n" +
                            "                                function onPlayerReady(event) {\r\n" +
                            "                                    event.target.mute();\r\n" +
                            "                                    event.target.playVideo();\r\n" +
                            "                                }\r\n" +
                            "                            </script>\r\n" +
                            "                        ";
                    break;
                case Kernel.Helpers.VideoTypeEnum.Remote:
                    // The video tag has no source yet. func_<Name>() attaches the stream once the
                    // server has started it.
                    html += "\t\t\t\t<video id='video" + Name.Text + "' name='video" + Name.Text + "' controls='controls' autoplay='autoplay' muted='muted' width='" + ((int)Size._Width).ToString() + "' height='" + ((int)Size._Height).ToString() + "' controls>\n";

                    html += "\t\t\t\t\tYour browser does not support the video tag.\n";

                    html += "\t\t\t\t</video>\n";

                    string streamSource = this.mrlConfig.SrcFile.SourceFile.Expression;
                    string audio = (EnableAudio.Value) ? "true" : "false";

                    #region Define the functions
                    script = "func_" + this.Name.Text + "()";

                    string sourceUrl = "http://127.0.0.1:" + portEditor.Value.ToString() + "/stream";

                    html += "\t\t\t\t<script>\n";

                    html += "\t\t\t\t\tfunction " + script + "{\n";

                    html += "\t\t\t\t\t\tvar param" + Name.Text + " = JSON.stringify({\n";

                    // The configured source expression is inserted unescaped between double
                    // quotes.
                    html += "\t\t\t\t\t\tsourceUrl: \"" + streamSource + "\",\n";

                    html += "\t\t\t\t\t\toutputPort: \"" + portEditor.Value.ToString() + "\",\n";

                    html += "\t\t\t\t\t\taudio: " + audio + "\n";
                    html += "\t\t\t\t\t});\n";

                    // The server's reply is compared with the string "true"; any other reply
                    // leaves the video without a source.
                    html += "\t\t\t\t\tvar ret = getServerData(\"POST\", 'VideoPlayer/StartVideoPlayer', param" + Name.Text + ");\n";

                    html += "\t\t\t\t\tif(ret == \"true\") {\n";

                    html += "\t\t\t\t\t\tvar video" + Name.Text + " = document.getElementById('video" + Name.Text + "');\n";

                    html += "\t\t\t\t\t\tvideo" + Name.Text + ".src = '" + sourceUrl + "';\n";

                    html += "\t\t\t\t\t\tvideo" + Name.Text + ".load();\n";

                    // Both handlers call the function again, so after an error or the end of the
                    // stream the server is asked to start it anew and the video reloads.
                    html += "\t\t\t\t\t\tvideo" + Name.Text + ".onerror = function() { " + script + "; };\n";

                    html += "\t\t\t\t\t\tvideo" + Name.Text + ".onended = function() { " + script + "; };\n";
                    html += "\t\t\t\t\t}\n";
                    html += "\t\t\t\t}\n";
                    html += "\t\t\t\t</script>\n";
                    #endregion
                    break;
            }

            // Closes the outer div in every case. A VideoType value that no case matches yields an
            // empty div.
            html += indent + "</div>\n\n";

            return html;
        }

        /// <summary>
        /// Creates the player for the configured source and starts it (PlayVideo does the work).
        /// </summary>
        public Task StartMediaPlayerAsync()
        {
            return PlayVideo();
        }

        public void SetMrl()
        {
            // The task is discarded, so this returns at the first await inside SetMrlAsync, and
            // exceptions thrown after that stay in the unobserved task.
            SetMrlAsync();
        }

        /// <summary>
        /// Shows the configured source: at run time the current media is stopped and the source
        /// of the configuration is played; in the designer there is no player.
        /// </summary>
        public async Task SetMrlAsync()
        {
            // Nothing is done when the view is not a VideoView or the object has been disposed.
            if (!(videoView is VideoView view) || disposed)
                return;

            // The stop is skipped when no media player exists yet or it is not playing, and
            // PlayVideo still runs.
            if (view.MediaPlayer != null && view.MediaPlayer.IsPlaying)
                view.MediaPlayer.Stop();

            await PlayVideo();
        }

        public void Restart()
        {
            // The result of PlayAsync is neither awaited nor kept.
            PlayAsync();
        }


        #endregion
    }
}
