/*
 * Exposes a GVideoPlayer to script code through IVideoPlayer. Reading and setting the media
 * source, and the play, pause and stop commands, run synchronously on the wrapped component's
 * dispatcher, and any exception raised there is swallowed, so callers never see an error.
 * Position, CurrentTime and TotalTime call the player directly on the caller's thread.
 */
using System;
using Graphics.Objects;
using Graphics.Objects.Properties;
using Graphics.Objects.ScriptObjects;

namespace ScriptWrappers
{
    class VideoPlayerScript : ScriptAbstracGObject, IVideoPlayer
    {
        /// <summary>
        /// Typed reference to the player, which is also passed to the base class, so members
        /// specific to GVideoPlayer can be reached.
        /// </summary>
        private GVideoPlayer f;

        public VideoPlayerScript(GVideoPlayer f) : base(f)
        {
            this.f = f;
        }
        string IVideoPlayer.Mrl
        {
            get
            {
                // Stays empty if the source expression is null or reading the config throws, so
                // the getter never returns null.
                string v = "";
                f.Component.Dispatcher.Invoke(() =>
                {
                    try
                    {
                        GVideoFileConfig config = f.MRL;

                        if (config.SrcFile.SourceFile.Expression != null)
                            v = config.SrcFile.SourceFile.Expression;
                    }
                    catch(Exception err)
                    {

                    }

                }); 
                return v;
            }
            set {

                this.f.Component.Dispatcher.Invoke(() =>
                {
                    try
                    {
                        GVideoFileConfig config = f.MRL;
                        // The expression is written into the player's current config before SetMrl
                        // runs, so SetMrl sees the new source.
                        config.SrcFile.SourceFile.Expression = value;
                        f.SetMrl();
                    }
                    catch (Exception err)
                    {

                    }   
                });
            }
        }

        /// <summary>
        /// Unlike Mrl and the playback commands, these accessors skip the dispatcher and the
        /// try/catch, so exceptions from the player reach the caller.
        /// </summary>
        public float Position { get => f.Position(true); set => f.Position(value); }

        public double CurrentTime { get => f.CurrentTime(true); set => f.CurrentTime(value); }

        public int TotalTime => f.TotalTime();

        void IVideoPlayer.Play()
        {
            this.f.Component.Dispatcher.Invoke(() =>
            {
                try
                {
                    f.PlayAsync();

                }
                catch (Exception err)
                {

                }
            

            });
        }

        void IVideoPlayer.Pause()
        {
            this.f.Component.Dispatcher.Invoke(() =>
            {
                try
                {
                    f.Pause();

                }
                catch (Exception err)
                {

                }
                

            });
        }

        void IVideoPlayer.Stop()
        {
            this.f.Component.Dispatcher.Invoke(() =>
            {
                try
                {
                    f.Stop();
                }
                catch (Exception err)
                {

                }


            });
        }
    }
}
