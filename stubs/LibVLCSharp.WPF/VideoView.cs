// Stand-in for LibVLCSharp.WPF (the WPF video view of LibVLCSharp; outside library, not served by
// NuGet here): only the members this product calls, on the served LibVLCSharp. The view holds the
// player it is given; it does not hand a native window to it.
using System;
using System.Windows.Controls;
using LibVLCSharp.Shared;

namespace LibVLCSharp.WPF
{
    public class VideoView : ContentControl, IDisposable
    {
        public MediaPlayer MediaPlayer { get; set; }

        public void Dispose()
        {
            MediaPlayer = null;
        }
    }
}
