/*
 * Stands for one symbol file in a library list. The constructor stores the path, file name and
 * category, then loads the file as XAML and renders it into a bitmap preview, taking the element's
 * tooltip as the title. Setters raise PropertyChanged so that bound views refresh, and Dispose
 * drops the preview reference.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.IO;
using System.ComponentModel;

namespace WPFHelpers.Controls.Symbol_Library
{

	public class SymbolItem : INotifyPropertyChanged, IDisposable
	{
		private string _Path = "";
		private string _FileName = "";
		private string _Category = "";
		private RenderTargetBitmap _SourceImage;
		private int _Height;
		private int _Width;
		private string _Length = "";
		private string _Title = "";
		private bool disposedValue;

		public SymbolItem(string path, string category)
		{
			_Path = path;
			_FileName = System.IO.Path.GetFileName(path);
			_Category = category;
			_setImage(path);
		}

		public string Path
		{
			get
			{
				return _Path;
			}
		}
		public string FileName
		{
			get
			{
				return _FileName;
			}
		}
		public string Category
		{
			get
			{
				return _Category;
			}
		}
		public RenderTargetBitmap SourceImage
		{
			get
			{
				return _SourceImage;
			}
			set
			{
				_SourceImage = value;
				SetChanged("SourceImage");
			}
		}
		public int Height
		{
			get
			{
				return _Height;
			}
			set
			{
				_Height = value;
				SetChanged("Height");
			}
		}
		public int Width
		{
			get
			{
				return _Width;
			}
			set
			{
				_Width = value;
				SetChanged("Width");
			}
		}
		public string Length
		{
			get
			{
				// Values longer than three characters lose their last three and get "KB", so
				// "15360" reads "15KB", while "512" reads "512B".
				if (_Length.Length > 3)
				{
					return _Length.Substring(0, _Length.Length - 3) + "KB";
				}
				else
				{
					return _Length + "B";
				}
			}
			set
			{
				_Length = value;
				SetChanged("Text");
			}
		}
		public string Title
		{
			get
			{
				return _Title;
			}
			set
			{
				_Title = value;
				SetChanged("Text");
			}
		}


		private void _setImage(string path)
		{
			try
			{
				this.Height = 90;
				this.Width = 90;
				var reader = System.Xml.XmlReader.Create(path);

				var element = (FrameworkElement)System.Windows.Markup.XamlReader.Load(reader);
				// A root element without a ToolTip throws here, and the catch leaves both Title
				// and the preview unset.
				Title = (element.ToolTip).ToString();

				// Measuring at unbounded size and then arranging at DesiredSize gives the element
				// real ActualWidth and ActualHeight, which size the bitmap.
				element.Measure(new System.Windows.Size(double.PositiveInfinity, double.PositiveInfinity));
				element.Arrange(new Rect(element.DesiredSize));
				element.UpdateLayout();
				var bitmap = new RenderTargetBitmap((int)element.ActualWidth, (int)element.ActualHeight, 96d, 96d, PixelFormats.Pbgra32);

				bitmap.Render(element);
				// This writes the field directly, so no PropertyChanged is raised.
				_SourceImage = bitmap;
				reader.Dispose();
			}
			catch (Exception)
			{
			}
		}

		#region INotifyPropertyChanged Support

		public event PropertyChangedEventHandler PropertyChanged;

		protected void SetChanged(string p)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(p));
			}
		}

		#endregion

		#region IDisposable Support
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (!this.disposedValue)
			{
				if (disposing)
				{
					// Only the bitmap reference is released, and the flag makes repeat calls do
					// nothing.
					if (_SourceImage != null)
					{
						_SourceImage = null;
					}
				}
			}
			disposedValue = true;

		}

		#endregion
	}

}
