// Stand-in for XamlAnimatedGif (outside library, not served by NuGet here): only the members this
// product calls. A GIF is shown as its first frame; playing does not step through the frames.
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

namespace XamlAnimatedGif
{
    public static class AnimationBehavior
    {
        public static readonly DependencyProperty SourceUriProperty = DependencyProperty.RegisterAttached(
            "SourceUri", typeof(Uri), typeof(AnimationBehavior), new PropertyMetadata(null, (d, e) => ShowFirstFrame(d, e.NewValue as Uri, null)));

        public static readonly DependencyProperty SourceStreamProperty = DependencyProperty.RegisterAttached(
            "SourceStream", typeof(Stream), typeof(AnimationBehavior), new PropertyMetadata(null, (d, e) => ShowFirstFrame(d, null, e.NewValue as Stream)));

        public static readonly DependencyProperty AutoStartProperty = DependencyProperty.RegisterAttached(
            "AutoStart", typeof(bool), typeof(AnimationBehavior), new PropertyMetadata(true));

        public static readonly DependencyProperty RepeatBehaviorProperty = DependencyProperty.RegisterAttached(
            "RepeatBehavior", typeof(RepeatBehavior), typeof(AnimationBehavior), new PropertyMetadata(default(RepeatBehavior)));

        public static Uri GetSourceUri(Image image) => (Uri)image.GetValue(SourceUriProperty);
        public static void SetSourceUri(Image image, Uri value) => image.SetValue(SourceUriProperty, value);
        public static Stream GetSourceStream(DependencyObject obj) => (Stream)obj.GetValue(SourceStreamProperty);
        public static void SetSourceStream(DependencyObject obj, Stream value) => obj.SetValue(SourceStreamProperty, value);
        public static bool GetAutoStart(DependencyObject obj) => (bool)obj.GetValue(AutoStartProperty);
        public static void SetAutoStart(DependencyObject obj, bool value) => obj.SetValue(AutoStartProperty, value);
        public static RepeatBehavior GetRepeatBehavior(DependencyObject obj) => (RepeatBehavior)obj.GetValue(RepeatBehaviorProperty);
        public static void SetRepeatBehavior(DependencyObject obj, RepeatBehavior value) => obj.SetValue(RepeatBehaviorProperty, value);

        private static void ShowFirstFrame(DependencyObject d, Uri uri, Stream stream)
        {
            if (d is Image image)
                image.Source = Animator.LoadFirstFrame(uri, stream);
        }
    }

    public abstract class Animator : DependencyObject, IDisposable
    {
        public bool IsPaused { get; private set; } = true;

        public void Play() => IsPaused = false;

        public void Pause() => IsPaused = true;

        public virtual void Dispose()
        {
        }

        internal static BitmapSource LoadFirstFrame(Uri uri, Stream stream)
        {
            if (uri != null)
                return BitmapFrame.Create(uri, BitmapCreateOptions.None, BitmapCacheOption.OnLoad);
            if (stream != null && stream != Stream.Null)
                return BitmapFrame.Create(stream, BitmapCreateOptions.None, BitmapCacheOption.OnLoad);
            return null;
        }
    }

    public class BrushAnimator : Animator
    {
        private BrushAnimator(BitmapSource frame, RepeatBehavior repeatBehavior)
        {
            Brush = new ImageBrush(frame);
            RepeatBehavior = repeatBehavior;
        }

        public ImageBrush Brush { get; }

        public RepeatBehavior RepeatBehavior { get; }

        public static Task<BrushAnimator> CreateAsync(Uri sourceUri, RepeatBehavior repeatBehavior, IProgress<int> progress = null)
        {
            return Task.FromResult(new BrushAnimator(LoadFirstFrame(sourceUri, null), repeatBehavior));
        }

        public static Task<BrushAnimator> CreateAsync(Stream sourceStream, RepeatBehavior repeatBehavior, IProgress<int> progress = null)
        {
            return Task.FromResult(new BrushAnimator(LoadFirstFrame(null, sourceStream), repeatBehavior));
        }
    }
}
