using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using ConfigSuite.AttributeHelper;
using ConfigSuite.Internationalization;
using Graphics.Objects.Properties;
using Kernel.Helpers;
using Kernel.Logic;
using Kernel.Messages;
using XamlAnimatedGif;

namespace Graphics.Objects
{
    /// <summary>
    /// A picture on a screen: a file of the project's image library (or a dynamic image chosen
    /// by tag values), stretched as set; an animated GIF plays (auto play, repeat behaviour).
    /// </summary>
    [DataContract(Name = "GBitmap", Namespace = "Graphics.Objects")]
    [AttributeDisplayName("DisplayName_GBitmap")]
    public class GBitmap : AbstractGObjectWithActionRotatable, ICloneable
    {
        private Image _image;

        [DataMember(Name = "Source")]
        private GBitmapConfig _source = new GBitmapConfig();

        [DataMember(Name = "Stretch")]
        private GPropCombo _stretch = new GPropCombo();

        [DataMember(Name = "GIFAutoPlay")]
        private GPropBool _gifAutoPlay = new GPropBool(true);

        [DataMember(Name = "GIFRepeatBehavior")]
        private GRepeatBehavior _gifRepeatBehavior = new GRepeatBehavior();

        public GBitmap()
        {
            Size._Width = 100;
            Size._Height = 100;
            InitStretchOptions();
            _stretch.SelectedIndex = (int)System.Windows.Media.Stretch.Fill;
        }

        private void InitStretchOptions()
        {
            _stretch.Options = new List<string>(Enum.GetNames(typeof(System.Windows.Media.Stretch)));
        }

        [OnDeserialized]
        private void OnBitmapDeserialized(StreamingContext context)
        {
            _source ??= new GBitmapConfig();
            if (_stretch == null)
            {
                _stretch = new GPropCombo();
                _stretch.SelectedIndex = (int)System.Windows.Media.Stretch.Fill;
            }
            if (_stretch.Options == null || _stretch.Options.Count == 0)
                InitStretchOptions();
            _gifAutoPlay ??= new GPropBool(true);
            _gifRepeatBehavior ??= new GRepeatBehavior();
        }

        [Browsable(false)]
        public override string NamePrefix => StringTable.GBitmap_NamePrefix;

        /// <summary>The object's name, as messages about the picture name it.</summary>
        [Browsable(false)]
        public string ItemName => Name.Text;

        [AttributeCategory("Category_Configuration")]
        [AttributeDisplayName("DisplayName_SrcFile")]
        [OrderCategory(1)]
        public GBitmapConfig Source
        {
            get => _source;
            set => _source = value;
        }

        [AttributeCategory("Category_Configuration")]
        [AttributeDisplayName("DisplayName_Stretch")]
        [AttributeDescription("Description_Stretch")]
        [OrderCategory(2)]
        public GPropCombo Stretch
        {
            get => _stretch;
            set => _stretch = value;
        }

        [AttributeCategory("Category_Configuration")]
        [AttributeDisplayName("DisplayName_GifAutoPlay")]
        [AttributeDescription("Description_GifAutoPlay")]
        [AttributeTooltip("PropertyGrid_Config_GIFAutoPlay")]
        [OrderCategory(3)]
        public GPropBool GIFAutoPlay
        {
            get => _gifAutoPlay;
            set => _gifAutoPlay = value;
        }

        [AttributeCategory("Category_Configuration")]
        [AttributeDisplayName("DisplayName_GifRepeatBehavior")]
        [AttributeDescription("Description_GifRepeatBehavior")]
        [OrderCategory(4)]
        public GRepeatBehavior GIFRepeatBehavior
        {
            get => _gifRepeatBehavior;
            set => _gifRepeatBehavior = value;
        }

        protected override FrameworkElement CreateComponent()
        {
            if (disposed)
                return null;
            _image ??= new Image();
            return _image;
        }

        /// <summary>
        /// The picture drawn while the user places it.
        /// </summary>
        public Image GetPreviewObject()
        {
            _ = base.Component;
            return _image;
        }

        protected override void LoadComponentData()
        {
            if (!CheckViability())
                return;
            base.LoadComponentDataEx(8);
            _image.Stretch = (System.Windows.Media.Stretch)Math.Max(0, _stretch.SelectedIndex);
            LoadImage();
        }

        /// <summary>
        /// The file shown: the image the dynamic source chose at run time, else the configured
        /// file; relative names are in the project's image library.
        /// </summary>
        private string CurrentFile()
        {
            string file = _source.IsDynamic.Value ? _source.DynamicSource?.SelectedRuntimeImageSource : _source.SrcFile?.SourceFile;
            if (string.IsNullOrEmpty(file))
                return null;
            return Path.IsPathRooted(file) ? file : Paths.ImagesPath + file;
        }

        private void LoadImage()
        {
            if (_image == null)
                return;
            string file = CurrentFile();
            if (file == null || !File.Exists(file))
            {
                DisposeImage();
                return;
            }
            Uri uri = new Uri(file);
            if (string.Equals(Path.GetExtension(file), ".gif", StringComparison.OrdinalIgnoreCase))
            {
                AnimationBehavior.SetRepeatBehavior(_image, ToRepeatBehavior(_gifRepeatBehavior));
                AnimationBehavior.SetAutoStart(_image, _gifAutoPlay.Value);
                AnimationBehavior.SetSourceUri(_image, uri);
            }
            else
            {
                BitmapImage bitmap = new BitmapImage();
                bitmap.BeginInit();
                bitmap.CacheOption = BitmapCacheOption.OnLoad;
                bitmap.UriSource = uri;
                bitmap.EndInit();
                _image.Source = bitmap;
            }
        }

        private static RepeatBehavior ToRepeatBehavior(GRepeatBehavior repeat)
        {
            if (repeat == null || repeat.IsInfinityLoop)
                return RepeatBehavior.Forever;
            if (repeat.IsDuration)
                return new RepeatBehavior(repeat.TimeSpanDuration);
            return new RepeatBehavior(Math.Max(0, repeat.Count));
        }

        /// <summary>Starts the animation of a GIF.</summary>
        public void Play()
        {
            if (_image == null)
                return;
            AnimationBehavior.SetAutoStart(_image, true);
            LoadImage();
        }

        /// <summary>Stops the animation of a GIF where it is.</summary>
        public void Pause()
        {
            if (_image != null)
                AnimationBehavior.SetAutoStart(_image, false);
        }

        /// <summary>Plays a GIF again from its first frame.</summary>
        public void Restart()
        {
            DisposeImage();
            Play();
        }

        /// <summary>Reads the picture file again (after it or the source changed).</summary>
        public void Reload()
        {
            DisposeImage();
            LoadImage();
        }

        /// <summary>Lets the picture file go (the file is no longer held open).</summary>
        public void DisposeImage()
        {
            if (_image == null)
                return;
            AnimationBehavior.SetSourceUri(_image, null);
            _image.Source = null;
        }

        public override Type getScriptWrapper() => typeof(ScriptObjects.IBitmap);

        public override ScriptObjects.IAbstractGObject getScriptWrapperObject() => new App.Imaging.ScriptBitmap(this);

        public override object Clone()
        {
            GBitmap clone = (GBitmap)base.Clone();
            clone._image = null;
            clone.Source = _source.Clone() as GBitmapConfig;
            clone.Stretch = _stretch.Clone() as GPropCombo;
            clone.GIFAutoPlay = _gifAutoPlay.Clone() as GPropBool;
            clone.GIFRepeatBehavior = _gifRepeatBehavior.Clone() as GRepeatBehavior;
            return clone;
        }

        protected override void ProcessPropertyChanged(object obj, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsCommonPropertyEqual")
                return;
            if (obj == _source || obj == _gifAutoPlay || obj == _gifRepeatBehavior)
            {
                Reload();
                SetChanged(obj == _source ? "Source" : obj == _gifAutoPlay ? "GIFAutoPlay" : "GIFRepeatBehavior");
            }
            else if (obj == _stretch)
            {
                if (_image != null)
                    _image.Stretch = (System.Windows.Media.Stretch)Math.Max(0, _stretch.SelectedIndex);
                SetChanged("Stretch");
            }
            else
                base.ProcessPropertyChanged(obj, e);
        }

        protected override void ProcessPropertyChanging(object obj, PropertyChangingEventArgs e)
        {
            if (obj == _source)
                SetChanging("PSource");
            else if (obj == _stretch)
                SetChanging("PStretch");
            else if (obj == _gifAutoPlay)
                SetChanging("PGIFAutoPlay");
            else if (obj == _gifRepeatBehavior)
                SetChanging("PGIFRepeatBehavior");
            else
                base.ProcessPropertyChanging(obj, e);
        }

        public override bool SetNotificationChange()
        {
            base.SetNotificationChange();
            if (LogicalCompiler.ValidatingApplication)
                return true;
            _source.SetNotificationChange();
            _source.RegisterOnPropertyChanged(ProcessPropertyChanged);
            _stretch.RegisterOnPropertyChanged(ProcessPropertyChanged);
            _gifAutoPlay.RegisterOnPropertyChanged(ProcessPropertyChanged);
            _gifRepeatBehavior.RegisterOnPropertyChanged(ProcessPropertyChanged);
            if (!IsSubscribed && !ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
            {
                _source.RegisterOnPropertyChanging(ProcessPropertyChanging);
                _stretch.RegisterOnPropertyChanging(ProcessPropertyChanging);
                _gifAutoPlay.RegisterOnPropertyChanging(ProcessPropertyChanging);
                _gifRepeatBehavior.RegisterOnPropertyChanging(ProcessPropertyChanging);
            }
            return true;
        }

        public override string getIndex()
        {
            return "bitmap";
        }

        [Browsable(false)]
        public override bool HasError => base.HasError || _source.HasError;

        public override bool Validate(ref List<MessageData> errors, string fileName = "", string filePath = "")
        {
            bool result = base.Validate(ref errors, fileName, filePath);
            result &= _source.Validate("", ref errors, "Source", Name.Text, fileName, filePath);
            return result;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposed)
                return;
            if (disposing)
            {
                DisposeImage();
                _source?.Dispose();
                _stretch?.Dispose();
                _gifAutoPlay?.Dispose();
                _gifRepeatBehavior?.Dispose();
                _image = null;
            }
            base.Dispose(disposing);
        }
    }
}
