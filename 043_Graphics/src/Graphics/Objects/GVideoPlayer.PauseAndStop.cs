/*
 * Controls playback of the libVLC player hosted in this object's videoView: pause, stop, seek by
 * fraction, read the fractional position and seek by seconds. Each method runs only when videoView
 * and its MediaPlayer are non-null. It then takes a Monitor lock on the videoView element itself,
 * so these calls run one at a time across threads. It touches the player only while IsPlaying is
 * true, logs any exception as a warning instead of throwing, and releases the lock in a finally
 * block.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Kernel.Helpers;
using Kernel.Tag;
using Graphics.Objects.ChartObjects;
using Kernel.Messages;
using LibVLCSharp.Shared;
using LibVLCSharp.WPF;

namespace Graphics.Objects
{
    public partial class GVideoPlayer : AbstractGObjectWithoutAction, Kernel.Tag.IEventHandler
    {
        /// <summary>
        /// Does nothing when there is no view, no player, or the player is not playing.
        /// </summary>
        public void Pause()
        {
            if (this.videoView != null)
            {
                if (((VideoView)this.videoView).MediaPlayer != null)
                {
                    // The element doubles as the lock object. The lockWasTaken flag makes the
                    // finally block call Exit only if Enter actually acquired the lock.
                    System.Windows.FrameworkElement _lock = this.videoView;
                    var __lockWasTaken = default(bool);

                    try
                    {
                        System.Threading.Monitor.Enter(_lock, ref __lockWasTaken);
                        try
                        {
                            // libVLC's Pause toggles the paused state, so checking IsPlaying first
                            // keeps a second call from resuming an already paused stream.
                            if (((VideoView)this.videoView).MediaPlayer.IsPlaying)
                                ((VideoView)this.videoView)?.MediaPlayer?.Pause();
                        }
                        catch (Exception e)
                        {
                            // The exception is swallowed after logging. The outer finally still
                            // releases the lock, so a failing player call cannot leave other
                            // callers blocked.
                            RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Warning,
                                RuntimeSource.System, e);
                        }
                    }
                    finally
                    {
                        if (__lockWasTaken) System.Threading.Monitor.Exit(_lock);
                    }
                }
            }
        }

        /// <summary>
        /// Stops only a playing player. A paused player is left as it is by this method, because
        /// IsPlaying is false while paused.
        /// </summary>
        public void Stop()
        {
            if (this.videoView != null)
            {
                if (((VideoView)this.videoView).MediaPlayer != null)
                {
                    System.Windows.FrameworkElement _lock = this.videoView;
                    var __lockWasTaken = default(bool);

                    try
                    {
                        System.Threading.Monitor.Enter(_lock, ref __lockWasTaken);
                        try
                        {
                            if (((VideoView)this.videoView).MediaPlayer.IsPlaying)
                                ((VideoView)this.videoView)?.MediaPlayer?.Stop();
                        }
                        catch (Exception e)
                        {
                            RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Warning,
                                RuntimeSource.System, e);
                        }
                    }
                    finally
                    {
                        if (__lockWasTaken) System.Threading.Monitor.Exit(_lock);
                    }
                }
            }
        }

        /// <summary>
        /// Seeks by fraction of the media length, where libVLC expects 0.0 to 1.0; for example, 0.5
        /// jumps to the midpoint. The seek is ignored unless the player is playing.
        /// </summary>
        public void Position(float position)
        {
            if (this.videoView != null)
            {
                if (((VideoView)this.videoView).MediaPlayer != null)
                {
                    System.Windows.FrameworkElement _lock = this.videoView;
                    var __lockWasTaken = default(bool);

                    try
                    {
                        System.Threading.Monitor.Enter(_lock, ref __lockWasTaken);
                        try
                        {
                            if (((VideoView)this.videoView).MediaPlayer.IsPlaying)
                                ((VideoView)this.videoView).MediaPlayer.Position = position;
                        }
                        catch (Exception e)
                        {
                            RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Warning,
                                RuntimeSource.System, e);
                        }
                    }
                    finally
                    {
                        if (__lockWasTaken) System.Threading.Monitor.Exit(_lock);
                    }
                }
            }
        }

        /// <summary>
        /// Returns 0 when the view or player is missing, when the player is not playing, or when
        /// reading throws, since position keeps its default. With round set, a raw 0.4567 becomes
        /// 0.46.
        /// </summary>
        public float Position(bool round)
        {
            float position = default;

            if (this.videoView != null)
            {
                if (((VideoView)this.videoView).MediaPlayer != null)
                {
                    System.Windows.FrameworkElement _lock = this.videoView;
                    var __lockWasTaken = default(bool);

                    try
                    {
                        System.Threading.Monitor.Enter(_lock, ref __lockWasTaken);
                        try
                        {
                            // Returning inside the try still runs the finally, so the lock is
                            // released on this early exit too.
                            if (!((VideoView)this.videoView).MediaPlayer.IsPlaying)
                                return 0;
                            // Math.Round works on double here, so the result is cast back to
                            // float.
                            position = round
                                ? (float)System.Math.Round(((VideoView)this.videoView).MediaPlayer.Position, 2)
                                : ((VideoView)this.videoView).MediaPlayer.Position;
                        }
                        catch (Exception e)
                        {
                            RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Warning,
                                RuntimeSource.System, e);
                        }
                    }
                    finally
                    {
                        if (__lockWasTaken) System.Threading.Monitor.Exit(_lock);
                    }
                }
            }

            return position;
        }

        /// <summary>
        /// Takes a time in seconds and converts it to the milliseconds that MediaPlayer.Time uses.
        /// The seek only happens while the player is playing.
        /// </summary>
        public void CurrentTime(double currentTime)
        {
            if (this.videoView != null)
            {
                if (((VideoView)this.videoView).MediaPlayer != null)
                {
                    System.Windows.FrameworkElement _lock = this.videoView;
                    var __lockWasTaken = default(bool);

                    try
                    {
                        System.Threading.Monitor.Enter(_lock, ref __lockWasTaken);
                        try
                        {
                            if (((VideoView)this.videoView).MediaPlayer.IsPlaying)
                            {
                                // Convert.ToInt64 rounds to the nearest whole second, with halves
                                // going to the even number. For example, 12.7 becomes 13 and is
                                // set as 13000 ms, while 2.5 becomes 2 and is set as 2000 ms. NaN
                                // or out-of-range input throws, and the catch below logs it.
                                long newCurrentTime = Convert.ToInt64(currentTime);
                                ((VideoView)this.videoView).MediaPlayer.Time = newCurrentTime * 1000;
                            }
                        }
                        catch (Exception e)
                        {
                            // Seek failures, including conversion overflow, are only logged, so
                            // callers get no signal that the time was not applied.
                            RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Warning,
                                RuntimeSource.System, e);
                        }
                    }
                    finally
                    {
                        if (__lockWasTaken) System.Threading.Monitor.Exit(_lock);
                    }
                }
            }
        }
    }
}
