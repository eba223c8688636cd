/*
 * Shows one image file in a window sized to the given height and width, playing GIFs as a looping
 * animation and loading other formats as a fully decoded bitmap. The constructor does all the
 * setup, and the dialog can then be disposed to release a bitmap's stream source when one exists.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

namespace ImagesEditor.Dialogs
{
  /// <summary>
  /// Interaction logic for ThumbnailDlg.xaml
  /// </summary>
  public partial class ThumbnailDlg : Window, INotifyPropertyChanged, IDisposable
  {
    public event PropertyChangedEventHandler PropertyChanged;
    protected void SetChanged(string p)
    {
      PropertyChangedEventHandler handler = PropertyChanged;
      if (handler != null)
        handler(this, new PropertyChangedEventArgs(p));
    }

    public ThumbnailDlg(string source, int height, int width)
    {
      InitializeComponent();

      // A missing file returns right after InitializeComponent, so the image stays empty and no
      // sizes or window icon are set.
      if (File.Exists(source) == false)
        return;

      // Lowercasing first makes the extension test case-insensitive, so "Photo.GIF" also takes the
      // animated path.
      if (source.ToLower().EndsWith(".gif"))
      {
        XamlAnimatedGif.AnimationBehavior.SetSourceUri(imgThumbnail, new Uri(source));
        XamlAnimatedGif.AnimationBehavior.SetAutoStart(imgThumbnail, true);
        XamlAnimatedGif.AnimationBehavior.SetRepeatBehavior(imgThumbnail, RepeatBehavior.Forever);
      }
      else
        imgThumbnail.Source = BitmapFromUri(new Uri(source));

      // The image and its border get the same size, so the border frames the image exactly.
      imgThumbnail.Height = height;
      imgThumbnail.Width = width;

      border.Height = height;
      border.Width = width;

      WPFHelpers.ConfigurationHelper.SetWindowImage(this, "Suite");
    }

    public ImageSource BitmapFromUri(Uri source)
    {
      BitmapImage image = new BitmapImage();
      image.BeginInit();
      image.UriSource = source;
      // OnLoad reads the whole image during EndInit, so the bitmap does not depend on the file
      // after it is created.
      image.CacheOption = BitmapCacheOption.OnLoad;
      image.EndInit();
      return image;
    }

    #region IDisposable Support
    private bool disposedValue = false; // To detect redundant calls

    protected virtual void Dispose(bool disposing)
    {
      // The flag makes repeated Dispose calls do nothing.
      if (!disposedValue)
      {
        if (disposing)
        {
          if (imgThumbnail != null)
          {
            if (imgThumbnail.Source is BitmapImage)
            {
              if (((BitmapImage)imgThumbnail.Source).StreamSource != null)
              {
                ((BitmapImage)imgThumbnail.Source).StreamSource.Dispose();
                // The image reference is cleared only when a stream source was actually disposed.
                imgThumbnail = null;
              }
            }
          }
        }
        disposedValue = true;
      }
    }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }
    #endregion
  }
}
