/*
 * A bindable item for a list of media files. It holds a file path, an image decoded from that
 * path, and title, dimension and byte-length fields that are combined into display text. Property
 * setters raise PropertyChanged so bound views refresh. The item's position comes from a
 * registered callback, and that position feeds the automation ids and ToString.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace WPFHelpers.Controls.Videos;

public partial class VideosItem : INotifyPropertyChanged, IDisposable, IEquatable<VideosItem>
{
	private string _path;

	private ImageSource _sourceVideo;

	private string _length;

	private string _title;

	private int _height;

	private int _width;

	private bool disposedValue;

	public string Path => _path;

	public ImageSource SourceVideo
	{
		get
		{
			return _sourceVideo;
		}
		set
		{
			_sourceVideo = value;
			SetChanged("SourceVideo");
		}
	}

	/// <summary>
	/// Height comes first, then Width, then the formatted Length on a second line.
	/// </summary>
	public string Text => Height.ToString() + " x " + Width.ToString() + "\n" + Length;

	public string Length
	{
		get
		{
			// Strings of three or more characters lose their last three digits and get "KB", so
			// "20480" becomes "20KB". Shorter strings such as "64" become "64B".
			if (_length.Length > 2)
			{
				return _length.Substring(0, _length.Length - 3) + "KB";
			}
			return _length + "B";
		}
		set
		{
			_length = value;
			// The notification is for "Text" because Text is built from Length.
			SetChanged("Text");
		}
	}

	public string Title
	{
		get
		{
			return _title;
		}
		set
		{
			_title = value;
			SetChanged("Text");
		}
	}

	public string Details => _title + "\n" + Text;

	public int Height
	{
		get
		{
			return _height;
		}
		set
		{
			_height = value;
			SetChanged("Height");
		}
	}

	public int Width
	{
		get
		{
			return _width;
		}
		set
		{
			_width = value;
			SetChanged("Width");
		}
	}

	public VideosItem()
	{
		_path = "";
		_length = "";
		_title = "";
	}

	public VideosItem(string path)
	{
		_path = "";
		_length = "";
		_title = "";
		// The image is decoded here, synchronously, so any error opening the file escapes the
		// constructor.
		setVideos(path);
		_path = path;
	}

	public event PropertyChangedEventHandler PropertyChanged;

	private void setVideos(string path)
	{
		ImageSource sourceVideo = updateImage(path);
		SourceVideo = sourceVideo;
	}

	public ImageSource updateImage(string path)
	{
		BitmapImage bitmapImage = new BitmapImage();
		bitmapImage.BeginInit();
		bitmapImage.StreamSource = new FileStream(path, FileMode.Open, FileAccess.Read);
		// OnLoad reads the whole image during EndInit, which is why the stream can be disposed
		// right after it.
		bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
		// IgnoreImageCache makes a path that was loaded before be decoded again instead of reusing
		// a cached copy.
		bitmapImage.CreateOptions = BitmapCreateOptions.IgnoreImageCache;
		bitmapImage.UriSource = new Uri(path);
		bitmapImage.EndInit();
		bitmapImage.StreamSource.Dispose();
		return bitmapImage;
	}

	protected void SetChanged(string p)
	{
		if (PropertyChanged != null)
		{
			PropertyChanged(this, new PropertyChangedEventArgs(p));
		}
	}

	public delegate int GetItemIndexHandler(VideosItem item);

	public event GetItemIndexHandler GetItemIndex;

	/// <summary>
	/// Gets the index of in items list (if binded).
	/// </summary>
	public int ItemIndex
	{
		get
		{
			// Without a registered callback the index is 0.
			int result = 0;
			if (GetItemIndex != null)
			{
				result = GetItemIndex(this);
			}
			return result;
		}
	}

	public void RegisterGetItemIndex(GetItemIndexHandler handler)
	{
		if (GetItemIndex == null)
		{
			GetItemIndex += handler;
			return;
		}
		// Any handler with the same Method is removed first, whatever its target. Repeated
		// registration therefore leaves one entry per method.
		UnregisterGetItemIndex(handler);
		GetItemIndex += handler;
	}

	public void UnregisterGetItemIndex(GetItemIndexHandler handler)
	{
		if (GetItemIndex == null)
		{
			return;
		}
		var array = GetItemIndex.GetInvocationList();
		for (int i = 0; i < array.Length; i++)
		{
			if (array[i].Method == handler.Method)
			{
				GetItemIndex -= (GetItemIndexHandler)array[i];
			}
		}
	}

	public string ContentControlAutomationId => $"{ItemIndex}contentControl";
	public string ItemImageAutomationId => $"{ItemIndex}imgItem";

	public override string ToString()
	{
		return $"{ItemIndex}ImagesItem";
	}

	public bool Equals(VideosItem other)
	{
		if(other == null)
		{
			return false;
		}

		// Path and image are ignored, so two different files with the same title, size and length
		// compare equal.
		if(this._title.Equals(other._title) && this._height.Equals(other._height) && this._width.Equals(other._width) && this._length.Equals(other._length))
		{
			return true;
		}
		return false;
	}

	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
	}

	protected virtual void Dispose(bool disposing)
	{
		if (!disposedValue && disposing)
		{
			if (_sourceVideo != null)
			{
				_sourceVideo = null;
			}
			_length = null;
			_title = null;
		}
		// The flag is set even when disposing is false, so later calls clear nothing.
		disposedValue = true;
	}
}
