/*
 * Starts video playback. When the view loads, the media source is set; PlayAsync starts a media
 * player when there is no player or no media, then calls Play under a lock on the view.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using ConfigSuite;
using Kernel.Helpers;
using Kernel.Tag;
using LibVLCSharp.WPF;

namespace Graphics.Objects
{
	public partial class GVideoPlayer : AbstractGObjectWithoutAction, IEventHandler
	{
		private async void GVideoPlayer_Loaded(object sender, RoutedEventArgs e)
		{
			if (videoView == null || disposed)
			{
				return;
			}

			await SetMrlAsync();
		}

		internal async Task PlayAsync()
		{
			if (videoView == null)
			{
				return;
			}

			try
			{
				if (((VideoView)videoView).MediaPlayer == null || ((VideoView)videoView).MediaPlayer.Media == null)
				{
					await StartMediaPlayerAsync();
				}
			}
			catch (Exception ex)
			{
				// Start failures are only logged; the null check below decides whether playback
				// can continue.
				RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, Kernel.Messages.RuntimeSource.Graphics, ex);
			}

			if (((VideoView)videoView).MediaPlayer == null)
			{
				return;
			}

			FrameworkElement renderer = videoView;
			// The lock keeps the IsPlaying check and Play together for concurrent callers of this
			// method.
			lock (renderer)
			{
				if (!((VideoView)videoView).MediaPlayer.IsPlaying)
				{
					((VideoView)videoView)?.MediaPlayer?.Play();
				}
			}
		}
	}
}
