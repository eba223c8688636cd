/*
 * Wraps one image file as a bindable WPF item. Constructing it with a path loads the picture fully
 * into memory and reads its pixel size, file name and byte count, raising PropertyChanged as each
 * value is set. Any load failure is caught and kept as a formatted Error string instead of being
 * thrown. The item's position in its container is not stored; it is requested from a registered
 * GetItemIndex callback, which ItemIndex, both automation ids and ToString rely on. Dispose drops
 * the image and the text fields.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Drawing;
using System.IO;
using System.Windows.Media.Animation;
using ConfigSuite.Internationalization;

namespace WPFHelpers.Controls.Images
{
    public partial class ImagesItem : INotifyPropertyChanged, IDisposable, IEquatable<ImagesItem>
    {
        #region DecLarations

        /// <summary>
        /// Source file path; IsGif and Path read it, and the parameterless constructor leaves it
        /// empty.
        /// </summary>
        private string path;
        private ImageSource sourceImage;
        /// <summary>
        /// Byte count held as a decimal string; the Length getter formats it for display.
        /// </summary>
        private string length;
        private string title;

        private int height;
        private int width;
        /// <summary>
        /// Stays null unless LoadImage failed.
        /// </summary>
        private string error;

        private Uri sourceImageGif;
        /// <summary>
        /// Both constructors start this as a zero-duration RepeatBehavior.
        /// </summary>
        private RepeatBehavior repeatBehaviorGif;

        private PropertyChangedEventHandler propertyChanged;

        /// <summary>
        /// Callback that reports the item's index within whatever container holds it.
        /// </summary>
        public delegate int GetItemIndexHandler(ImagesItem item);

        private GetItemIndexHandler getItemIndex;

        private bool disposed;
        #endregion

        #region Img LoadImages Methods

        /// <summary>
        /// Loads nothing, so SourceImage stays null, the sizes stay zero and Error stays null.
        /// </summary>
        public ImagesItem()
        {
            path = string.Empty;
            length = "";
            title = "";
            repeatBehaviorGif = new RepeatBehavior(new TimeSpan(0));
        }

        public ImagesItem(string path)
        {
            length = "";
            title = "";
            repeatBehaviorGif = new RepeatBehavior(new TimeSpan(0));

            this.path = path;
            // Runs inside the constructor, so nothing is subscribed to PropertyChanged yet; bound
            // views pick up the values when they first read them.
            this.LoadImage(path);
        }

        #endregion

        #region NotifyPropertyChanged Events

        /// <summary>
        /// Fills every display property from the file in sequence. An exception at any step skips
        /// the remaining assignments but keeps those already made.
        /// </summary>
        private void LoadImage(string path)
        {
            try
            {
                var source = updateImage(path);
                Bitmap sourceimg;
                FileInfo file;

                this.SourceImage = source;

                if (this.IsGif)
                {
                    // The GIF check uses only the path's extension; the raw file Uri is also
                    // exposed so a view can play the animation from the file.
                    this.SourceImageGif = new Uri(path);
                }

                // Opens the file a second time through System.Drawing, only to get its pixel
                // dimensions.
                sourceimg = new Bitmap(source.UriSource.LocalPath);
                this.Height = sourceimg.Height;
                this.Width = sourceimg.Width;
                file = new FileInfo(source.UriSource.LocalPath);
                this.Title = file.Name;
                var mLength = file.Length;

                // Stores the raw byte count, for example "123456", which the Length getter later
                // shows as "123KB".
                this.Length = mLength.ToString();
                sourceimg.Dispose();
            }
            catch
            {
                // Catches every exception (missing file, unreadable image, bad path) and records a
                // message built from the path.
                this.error = string.Format(StringTable.Image_Browser_Error_Int, path);
            }
        }

        /// <summary>
        /// Decodes the file with OnLoad caching, so all pixels are read during EndInit.
        /// IgnoreImageCache forces a fresh read even if the same Uri was decoded before. UriSource
        /// is set so LoadImage can recover the local path from the result. An unopenable path
        /// throws from the FileStream constructor.
        /// </summary>
        public BitmapImage updateImage(string path)
        {
            #region DecLarations

            var dBitmapImage = new BitmapImage();

            #endregion

            dBitmapImage.BeginInit();
            dBitmapImage.StreamSource = new FileStream(path, FileMode.Open, FileAccess.Read);
            dBitmapImage.CacheOption = BitmapCacheOption.OnLoad;
            dBitmapImage.CreateOptions = BitmapCreateOptions.IgnoreImageCache;
            dBitmapImage.UriSource = new Uri(path);
            dBitmapImage.EndInit();
            // Closing the stream here is possible only because OnLoad has already copied the data.
            dBitmapImage.StreamSource.Dispose();

            return dBitmapImage;
        }

        /// <summary>
        /// Lock-free subscription: it builds the combined delegate from a snapshot and swaps it in
        /// with CompareExchange, retrying if another thread changed the field between the read and
        /// the swap.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                var handler = this.propertyChanged;
                for (;;)
                {
                    var current = handler;
                    var handler2 = (PropertyChangedEventHandler)Delegate.Combine(current, value);
                    handler = Interlocked.CompareExchange<PropertyChangedEventHandler>(ref this.propertyChanged, handler2, current);
                    if (handler != current)
                    {
                        continue;
                    }

                    return;
                }
            }

            remove
            {
                var handler = this.propertyChanged;
                for (;;)
                {
                    var current = handler;
                    var handler2 = (PropertyChangedEventHandler)Delegate.Remove(current, value);
                    handler = Interlocked.CompareExchange<PropertyChangedEventHandler>(ref this.propertyChanged, handler2, current);
                    if (handler != current)
                    {
                        continue;
                    }

                    return;
                }
            }
        }

        /// <summary>
        /// Does nothing when there are no subscribers.
        /// </summary>
        protected void SetChanged(string p)
        {
            if (this.propertyChanged != null)
            {
                propertyChanged.Invoke(this, new PropertyChangedEventArgs(p));
            }
        }

        #endregion

        #region Item Index

        /// <summary>
        /// Uses the same CompareExchange retry loop as PropertyChanged.
        /// </summary>
        public event GetItemIndexHandler GetItemIndex
        {
            add
            {
                var handler = this.getItemIndex;
                for (;;)
                {
                    var current = handler;
                    var handler2 = (GetItemIndexHandler)Delegate.Combine(current, value);
                    handler = Interlocked.CompareExchange<GetItemIndexHandler>(ref this.getItemIndex, handler2, current);
                    if (handler != current)
                    {
                        continue;
                    }

                    return;
                }
            }

            remove
            {
                var handler2 = this.getItemIndex;
                for (;;)
                {
                    var current = handler2;
                    var handler3 = (GetItemIndexHandler)Delegate.Remove(current, value);
                    handler2 = Interlocked.CompareExchange<GetItemIndexHandler>(ref this.getItemIndex, handler3, current);
                    if (handler2 != current)
                    {
                        continue;
                    }

                    return;
                }
            }
        }

        /// <summary>
        ///     The the index of the item in container.
        /// </summary>
        public int ItemIndex
        {
            get
            {
                // Defaults to 0 when no callback is registered. With several callbacks, the
                // delegate call returns the last one's result.
                int result = 0;

                if (getItemIndex != null)
                {
                    result = getItemIndex(this);
                }

                return result;
            }
        }

        /// <summary>
        /// Removes any registered handler that uses the same method before adding, so one method is
        /// never registered twice.
        /// </summary>
        public void RegisterGetItemIndex(GetItemIndexHandler handler)
        {
            if (getItemIndex == null)
            {
                GetItemIndex += handler;
            }
            else
            {
                UnregisterGetItemIndex(handler);
                GetItemIndex += handler;
            }
        }

        public void UnregisterGetItemIndex(GetItemIndexHandler handler)
        {
            if (this.getItemIndex != null)
            {
                var invocationList = getItemIndex.GetInvocationList();
                for (int i = 0; i < invocationList.Length; i++)
                {
                    var handler2 = invocationList[i];
                    // Matches on the method alone and ignores the target, so a handler bound to
                    // another object with the same method is also removed.
                    if (!(handler2.Method == handler.Method))
                    {
                        continue;
                    }

                    GetItemIndex -= (GetItemIndexHandler)handler2;
                }

                return;
            }
        }

        public string ContentControlAutomationId
        {
            get
            {
                int index = ItemIndex;
                // An index of 3 gives "3contentControl".
                return string.Concat(index.ToString(), "contentControl");
            }
        }

        public string ItemImageAutomationId
        {
            get
            {
                int index = ItemIndex;
                // An index of 3 gives "3imgItem".
                return string.Concat(index.ToString(), "imgItem");
            }
        }


        #endregion

        public string Path => this.path;

        public ImageSource SourceImage
        {
            get => this.sourceImage;
            set
            {
                this.sourceImage = value;
                this.SetChanged("SourceImage");
            }
        }

        /// <summary>
        /// Height comes before Width, for example "600 x 800\n123KB".
        /// </summary>
        public string Text =>
            Height + " x " + Width + "\n" + Length;

        public string Length
        {
            get
            {
                // Strings of up to three digits are shown as bytes, so "512" gives "512B". Longer
                // ones lose their last three digits, so "123456" gives "123KB" and "1023" gives
                // "1KB"; this truncates rather than rounds and divides by 1000.
                if (this.length.Length <= 3)
                {
                    return string.Concat(this.length, "B");
                }

                return string.Concat(this.length.Substring(0, this.length.Length - 3), "KB");
            }
            set
            {
                this.length = value;
                // Raises "Text" rather than "Length" because Text embeds the formatted length.
                this.SetChanged("Text");
            }
        }

        public string Title
        {
            get => this.title;
            set
            {
                this.title = value;
                this.SetChanged("Text");
            }
        }

        /// <summary>
        /// Title on the first line, followed by the dimension and size lines from Text.
        /// </summary>
        public string Details =>
            this.title + "\n" + this.Text;

        public int Height
        {
            get => this.height;
            set
            {
                this.height = value;
                this.SetChanged("Height");
            }
        }

        public int Width
        {
            get => this.width;
            set
            {
                this.width = value;
                this.SetChanged("Width");
            }
        }

        public string Error => this.error;

        public bool IsGif
        {
            get
            {
                if (this.path == null)
                {
                    return false;
                }

                // ToUpper makes the match case-insensitive, so "photo.gif" is true and
                // "photo.gif.png" is false.
                return this.path.ToUpper().EndsWith(".GIF");
            }
        }

        public Uri SourceImageGif
        {
            get => this.sourceImageGif;
            set
            {
                this.sourceImageGif = value;
                this.SetChanged("SourceImageGif");
            }
        }

        public RepeatBehavior RepeatBehaviorGif
        {
            get => this.repeatBehaviorGif;
            set
            {
                this.repeatBehaviorGif = value;
                this.SetChanged("RepeatBehaviorGif");
            }
        }

        #region OverideMethods
        /// <summary>
        /// An index of 2 gives "2ImagesItem".
        /// </summary>
        public override string ToString()
        {
            int index = this.ItemIndex;
            return index.ToString() + "ImagesItem";
        }
        #endregion

        #region IEquatable<ImagesItem> Members

        /// <summary>
        /// Compares title, pixel size and raw length string; path and image data are not compared,
        /// so two files with the same name, size and dimensions in different folders are equal.
        /// </summary>
        public bool Equals(ImagesItem other)
        {
            return other != null && this.title.Equals(other.title) &&
                   this.height.Equals(other.height) &&
                   this.width.Equals(other.width) && this.length.Equals(other.length);
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        ///     Disposes resources used by this instance.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        ///     Disposes resources used by this instance.
        /// </summary>
        /// <param name="disposing">Indicates whether the Dispose method was called.</param>
        protected virtual void Dispose(bool disposing)
        {
            // The flag makes any repeat call a no-op.
            if (!this.disposed)
            {
                if (disposing)
                {
                    if (this.sourceImage != null)
                    {
                        // Only drops the reference; BitmapImage holds no handle that needs
                        // disposing.
                        this.sourceImage = null!;
                    }

                    this.length = null!;
                    this.title = null!;
                }

                this.disposed = true;
            }
        }

        #endregion
    }
}
