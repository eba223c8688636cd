/*
 * Wraps a WPF Image control as a report element whose name, stretch mode, source file and size are
 * held as property-grid objects and serialized through data contracts. The Image property builds a
 * control from those objects. It falls back to the images folder when the stored path is gone, and
 * logs an error when no file is found. The second constructor and Update do the reverse, reading
 * the values back from an existing control. SetNotificationChanges routes every change in the
 * stretch, size and source objects to ProcessPropertyChanged, which pushes the edit onto the live
 * control and reports it through SetChanged. Dispose releases those objects and clears the
 * control's bitmap on its dispatcher thread.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.IO;
using System.Windows.Threading;

using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Media.TextFormatting;
using System.Windows.Ink;
using System.Windows.Documents;
using System.Xml.XPath;
using System.Xml.Serialization;
using Microsoft.Windows.Controls.PropertyGrid.Attributes;

using Editors;
using Editors.PropertyObjects;
using Graphics;
using Graphics.Objects.Properties;
using Kernel;
using Kernel.Messages;
using Kernel.Helpers;
using Kernel.AppClient;
using AttributeHelper=ConfigSuite.AttributeHelper;
using ConfigSuite.ProjectSettings;
using ConfigSuite.Internationalization;


namespace ReportEditor.Objects
{
    /// <summary>
    /// The KnownType entry lets the data contract serializer accept a SolidColorBrush wherever a
    /// serialized member is typed more generally.
    /// </summary>
    [DataContract(Name = "RImage", Namespace = "ReportEditor")]
    [KnownType(typeof(SolidColorBrush))]
    public class RImage : AbstractPropertyContainer, ICloneable, ITooltip   

    {
        [DataMember(Name = "Name")]
        private string            _Name;
        [Browsable(false)]
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }
        /// <summary>
        /// Index 0 means Fill and any other index means Uniform, both in the Image getter and in
        /// ProcessPropertyChanged; the option list is filled by the constructors and Update in that
        /// same order.
        /// </summary>
        [DataMember(Name = "Stretch")]
        private PropCombo         _Stretch;
        [Browsable(false)]
        public System.Windows.Media.Stretch ImageStretch
        {
            // Reads and writes the live control directly, so a control must already be attached;
            // ProcessPropertyChanged sets it when the combo index changes.
            get
            {
                return _Image.Stretch;
            }
            set
            {
                _Image.Stretch = value;
            }
        }
        [DataMember(Name = "Source")]
        private GBrowser          _Source;
        [DataMember(Name = "Size")]
        private GSize _Size;
        /// <summary>
        /// The live control that property edits are applied to; it has no DataMember, so it is not
        /// serialized. It is set by the Image-taking constructor and Update, and cleared by
        /// Image_Dispose.
        /// </summary>
        Image _Image = null;
        /// <summary>
        /// Lets Dispose return at once on a second call; it is set only after base.Dispose has run.
        /// </summary>
        bool _ImageIsDisposed = false;
        [Browsable(false)]
        public string TooltipSourceFile
        {
            get
            {
                // The localized label is returned only when the project setting enables tooltips;
                // otherwise null means no tooltip.
                if (ProjectSettingsHandler.ShowTooltip)
                {
                    return StringTable.PropertyGrid_Config_SourceFile;
                }
                else
                    return null;
            }
        }
        [Browsable(false)]
        public Image Image
        {
            get
            {
                // An attached control is returned as is; otherwise a new Image is built from the
                // serialized properties and returned without being stored in _Image.
                if (_Image != null)
                {
                    return _Image;
                }
                Image img = new Image();
                BitmapImage source = new BitmapImage();
                source.BeginInit();
                // A deserialized element may arrive without a source object; an empty one leads to
                // the default icon branch below.
                if (_Source == null)
                {
                    _Source = new GBrowser();
                }
                bool loadFailed = false;
                // With no file chosen, the default icon from the install path is shown.
                if (string.IsNullOrEmpty(_Source.SourceFile))
                {
                    source.UriSource = new Uri(Paths.AppendInstallPath("Quamelin.ico"));
                }
                else
                {
                    // The stored full path is tried first. If that file is gone, the same file
                    // name is looked up in the images folder, so a path ending in logo.png is
                    // retried as ImagesPath + logo.png.
                    if (File.Exists(_Source.Path))
                    {
                        try
                        {
                            source.UriSource = new Uri(_Source.Path);
                        }
                        catch
                        {
                            loadFailed = true;
                        }
                    }
                    else
                    {
                        string imgFile = Path.GetFileName(_Source.Path);
                        string imgLocation = Paths.ImagesPath + imgFile;
                        if (File.Exists(imgLocation))
                        {
                            try
                            {
                                source.UriSource = new Uri(imgLocation);
                            }
                            catch
                            {
                                loadFailed = true;
                            }
                        }
                        else
                        {
                            loadFailed = true;
                        }
                    }
                }
                // On failure only the file name is logged. The control is returned with no source,
                // so it shows nothing but still takes the stored size.
                if (loadFailed)
                {
                    string sourceFileName = Path.GetFileName(_Source.Path);
                    string message = string.Format(StringTable.Report_Image_Error_Runtime, sourceFileName);
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, message);
                }
                else
                {
                    source.EndInit();
                    img.Source = source;
                }
                // A missing stretch object or index 0 gives Fill; any other index gives Uniform.
                if (_Stretch != null && _Stretch.SelectedIndex != 0)
                {
                    img.Stretch = System.Windows.Media.Stretch.Uniform;
                }
                else
                {
                    img.Stretch = System.Windows.Media.Stretch.Fill;
                }
                double width = 0, height = 0;
                // A missing size gets a 200 by 200 default, written both to the numeric fields and
                // to the expression text shown in the grid.
                if (_Size == null)
                {
                    _Size = new GSize();
                    height = 200;
                    width = 200;
                    _Size._Height = height;
                    _Size._Width = width;
                    _Size._HeightTag.Expression = _Size._Height.ToString();
                    _Size._WidthTag.Expression = _Size._Width.ToString();
                }
                else
                {
                    // The expression text takes priority. When it does not parse, TryParse leaves
                    // 0, and the numeric field is used instead; an expression of abc with _Height
                    // 150 gives a height of 150.
                    double.TryParse(_Size._HeightTag.Expression, out height);
                    double.TryParse(_Size._WidthTag.Expression, out width);
                    if (height == 0)
                    {
                        height = _Size._Height;
                    }
                    if (width == 0)
                    {
                        width = _Size._Width;
                    }
                }
                img.Height = height;
                img.Width = width;
                img.Tag = "Image";
                img.Name = string.IsNullOrEmpty(_Name) ? "unamedImage" : _Name;
                img.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
                img.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;
                return img;
            }
        }
        
        /// <summary>
        /// A new element is named Image and gets the two stretch options in Fill, Uniform order, so
        /// index 0 matches the Fill branch used elsewhere.
        /// </summary>
        public RImage()
            : base()
        {
            _Name = "Image";
            _Stretch = new PropCombo();
            List<string> options = new List<string>();
            options.Add(StringTable.Bitmap_StretchType_Fill);
            options.Add(StringTable.Bitmap_StretchType_Uniform);
            _Stretch.Options = options;
            _Source = new GBrowser();
            _Size = new GSize();
            SetNotificationChanges();
        }
        /// <summary>
        /// Builds the element from an existing control, copying its name, size and stretch. With a
        /// null control only empty objects are created, and the stretch options stay unset.
        /// </summary>
        public RImage(System.Windows.Controls.Image img)
            : base()
        {
            _Name = "";
            _Stretch = new PropCombo();
            _Source = new GBrowser();
            _Size = new GSize();

            if (img != null)
            {
                _Name = img.Name;
                _Size._Height = img.Height;
                _Size._Width = img.Width;
                _Size._WidthTag.Expression = img.Width.ToString();
                _Size._HeightTag.Expression = img.Height.ToString();
                List<string> options = new List<string>();
                options.Add(StringTable.Bitmap_StretchType_Fill);
                options.Add(StringTable.Bitmap_StretchType_Uniform);
                _Stretch.Options = options;
                if (img.Stretch == System.Windows.Media.Stretch.Fill)
                {
                    _Stretch.SelectedIndex = 0;
                }
                else
                {
                    _Stretch.SelectedIndex = 1;
                }
                // The given control becomes the live one, so later property edits change it in
                // place.
                _Image = img;
                if (img.Source != null)
                {
                    // Only the file name of the source is kept here, while Update keeps the whole
                    // path minus the file scheme.
                    _Source.SourceFile = Path.GetFileName(img.Source.ToString());
                
                }
                
                if (_Source != null)
                {
                    _Source.SrcEnabled = true;
                }
                _Image.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
                _Image.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;
            }
            // Size expressions are limited to numeric constants before change notifications are
            // wired up.
            AcceptedSizeValues();
            SetNotificationChanges();
        }
        
        [AttributeHelper.Order(0)]
        [AttributeHelper.AttributeDescription("Description_SrcFile")]
        [AttributeHelper.AttributeDisplayName("BitmapProperty_Header")]
        [AttributeHelper.AttributeCategory("Category_Info")]
        [AttributeHelper.AttributeTooltip("PropertyGrid_Config_SourceFile")]
        public GBrowser Source
        {
            get { return _Source; }
            set 
            { 
                // A null assignment is ignored and the current object is kept. A new object is not
                // subscribed here; SetNotificationChanges subscribes whatever is stored when it
                // runs.
                if (value != null)
                {
                    _Source = value; 
                }
            }
        }
        [AttributeHelper.Order(1)]
        [AttributeHelper.AttributeTooltip("PropertyGrid_Config_Stretch")]
        [AttributeHelper.AttributeDescription("Description_Stretch")]
        [AttributeHelper.AttributeDisplayName("DisplayName_Stretch")]
        [AttributeHelper.AttributeCategory("Category_Info")]
        public PropCombo Stretch
        {
            get { return _Stretch; }
            set
            { 
                if (_Stretch != value)
                {
                    _Stretch = value; 
                }
            }
        }
        
        [AttributeHelper.Order(2)]
        [AttributeHelper.IsChildCategorized(false)]
        [AttributeHelper.AttributeTooltip("PropertyGrid_Info_Size")]
        [AttributeHelper.AttributeDescription("Description_Size")]
        [AttributeHelper.AttributeDisplayName("DisplayName_Size")]
        [AttributeHelper.AttributeCategory("Category_Info")]
        [ExpandableObject()]
        public GSize Size
        {
            get { return _Size; }
            set
            { 
                if (value != null)
                { 
                    _Size = value; 
                }
            }
        }
        /// <summary>
        /// A single handler serves the stretch, size and source objects. It branches on the
        /// property name, updates _Image, and then always passes the name to SetChanged. It reads
        /// _Image directly, so a live control must be attached.
        /// </summary>
        public void ProcessPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SourceFile")
            {
                string source;
                // The current source, stripped of its file scheme, is the fallback when the new
                // path cannot form a Uri; with no current source the default icon is used.
                if (_Image.Source != null)
                    source = _Image.Source.ToString().Replace("file:///", "");
                else
                    source = Paths.AppendInstallPath("Quamelin.ico");

                BitmapImage src = new BitmapImage();
                src.BeginInit();
                // A path that cannot form a Uri falls back to the current source, and an empty
                // file name resets the image to the default icon.
                if (!string.IsNullOrEmpty(_Source.SourceFile))
                {
                    try
                    {
                        src.UriSource = new Uri(_Source.Path);
                    }
                    catch
                    {
                        src.UriSource = new Uri(source);
                    }
                }
                else
                {
                    src.UriSource = new Uri(Paths.AppendInstallPath("Quamelin.ico"));
                }
                src.EndInit();
                _Image.Source = src;
            }
            // Height is raised to at least 20, and width is kept between 20 and 1200. A width
            // expression of 1500 sets 1200 and 5 sets 20, while the expression text itself is left
            // as typed. Text that does not parse is overwritten with the control's current value,
            // which undoes the edit.
            if (e.PropertyName == "Expression" || e.PropertyName == "Width" || e.PropertyName == "Height")
            {
                if (double.TryParse(_Size._HeightTag.Expression, out double height))
                {
                    if (height < 20)
                    {
                        height = 20;
                    }
                   _Image.Height = height;
                }
                else
                {
                    _Size._HeightTag.Expression = _Image.Height.ToString();
                }

                if (double.TryParse(_Size._WidthTag.Expression, out double changeValue))
                {
                    if(changeValue < 20)
                    {
                        changeValue = 20;
                    }
                    if (changeValue > 1200)
                    {
                        changeValue = 1200;
                    }
                    
                    _Image.Width = changeValue;
                }
                else
                {
                    _Size._WidthTag.Expression = _Image.Width.ToString();
                }
            }
            // Maps the combo index onto the control: 0 is Fill, anything else is Uniform.
            if (e.PropertyName == "SelectedIndex")
            {
                if (_Stretch.SelectedIndex == 0)
                    ImageStretch = System.Windows.Media.Stretch.Fill;
                else
                    ImageStretch = System.Windows.Media.Stretch.Uniform;
            }
            // Every notification, whether or not a branch above handled it, is passed on to the
            // container's change tracking.
            SetChanged(e.PropertyName);
        }
        public void ProcessPropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            SetChanging(e.PropertyName);
        }

        /// <summary>
        /// Must run after the stretch, size and source objects exist; the constructors and Update
        /// call it as their last step. The size object gets its own SetNotificationChange call
        /// before this element subscribes to it.
        /// </summary>
        public void SetNotificationChanges()
        {
            _Stretch.RegisterOnPropertyChanged(ProcessPropertyChanged);
            _Stretch.RegisterOnPropertyChanging(ProcessPropertyChanging);
            _Size.SetNotificationChange();
            _Size.RegisterOnPropertyChanged(ProcessPropertyChanged);
            _Size.RegisterOnPropertyChanging(ProcessPropertyChanging);
            _Source.RegisterOnPropertyChanged(ProcessPropertyChanged);
            _Source.RegisterOnPropertyChanging(ProcessPropertyChanging);
        }
        
        /// <summary>
        /// Reverses SetNotificationChanges for the same three objects, so their changes stop
        /// reaching this element.
        /// </summary>
        public void UnsetNotificationChanges()
        {
            _Size.UnregisterOnPropertyChanged(ProcessPropertyChanged);
            _Size.UnregisterOnPropertyChanging(ProcessPropertyChanging);
            _Stretch.UnregisterOnPropertyChanged(ProcessPropertyChanged);
            _Stretch.UnregisterOnPropertyChanging(ProcessPropertyChanging);
            _Source.UnregisterOnPropertyChanged(ProcessPropertyChanged);
            _Source.UnregisterOnPropertyChanging(ProcessPropertyChanging);
        }
        /// <summary>
        /// Attaches another live control and reloads the name, size, stretch options, stretch index
        /// and source from it. It then applies the size limits and subscribes to changes.
        /// </summary>
        public void Update(Image img)
        {
            _Image = img;

            _Name = _Image.Name;
            _Size._Height = _Image.Height;
            _Size._Width = _Image.Width;
            _Size._WidthTag.Expression = _Image.Width.ToString();
            _Size._HeightTag.Expression = _Image.Height.ToString();
            List<string> options = new List<string>();
            options.Add(StringTable.Bitmap_StretchType_Fill);
            options.Add(StringTable.Bitmap_StretchType_Uniform);
            _Stretch.Options = options;
            _Image.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
            _Image.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;

            if (_Image.Stretch == System.Windows.Media.Stretch.Fill)
            {
                _Stretch.SelectedIndex = 0;
            }
            else
            {
                _Stretch.SelectedIndex = 1;
            }
            if (_Image.Source != null)
            {
                _Source.SourceFile = _Image.Source.ToString().Replace("file:///","");
                _Source.SrcEnabled = true;
            }
            AcceptedSizeValues();
            SetNotificationChanges();
        }

        /// <summary>
        /// Both size tags accept only numeric constants, rejecting string constants, reserved words
        /// and tag identifiers.
        /// </summary>
        public void AcceptedSizeValues()
        {
            _Size._WidthTag.AcceptStringConstants = false;
            _Size._WidthTag.AcceptReservedWords = false;
            _Size._WidthTag.AcceptDoubleTagIdentifier = false; 

            _Size._WidthTag.AcceptNumericConstants = true;

            _Size._HeightTag.AcceptStringConstants = false;
            _Size._HeightTag.AcceptReservedWords = false;
            _Size._HeightTag.AcceptDoubleTagIdentifier = false;

            _Size._HeightTag.AcceptNumericConstants = true;
        }
        /// <summary>
        /// Raises a change for TooltipName so anything bound to that name reads it again.
        /// </summary>
        public void UpdateTooltip()
        {
            SetChanged("TooltipName");
        }
        /// <summary>
        /// Returns the HTML page name tied to this element type.
        /// </summary>
        public override string getIndex()
        {
            return "ReportImage.html";
        }
        public virtual object Clone()
        {
            // Creates an instance of the runtime type, so a subclass clones as itself, and then
            // assigns clones of each property object. The stretch index is set again after the
            // combo is cloned. The live control is not copied, so the clone has none until Update
            // is called.
            var target = Activator.CreateInstance(GetType());
            ((RImage)target).Stretch = _Stretch.Clone() as PropCombo;
            ((RImage)target).Stretch.SelectedIndex = _Stretch.SelectedIndex;
            ((RImage)target).Source = _Source.Clone() as GBrowser;
            ((RImage)target).Size = _Size.Clone() as GSize;
            ((RImage)target).Name = _Name.Clone() as string;
            return target;
        }

        /// <summary>
        /// The control is cleared on its own dispatcher because WPF objects belong to the thread
        /// that created them. If that thread is no longer alive or running, the step is skipped and
        /// _Image keeps its reference.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (_ImageIsDisposed) return;
            if (disposing)
            {
                if (_Image != null)
                {
                    if (_Image.Dispatcher.Thread.IsAlive)
                    {
                        if (_Image.Dispatcher.Thread.ThreadState == System.Threading.ThreadState.Running)
                        {
                            _Image.Dispatcher.Invoke(Image_Dispose);
                        }
                    }
                }
                // The sub-objects are disposed and set to null, so the property accessors and
                // handlers cannot be used on this element afterwards.
                if (_Source != null)
                {
                    _Source.Dispose();
                    _Source = null;
                }
                if (_Size != null)
                {
                    _Size.Dispose();
                    _Size = null;
                }
                if (_Stretch != null)
                {
                    _Stretch.Dispose();
                    _Stretch = null;
                }
                _Name = null;
            }
            base.Dispose(disposing);
            _ImageIsDisposed = true;
        }
        /// <summary>
        /// Closes and disposes the bitmap's stream unless it is an RStream. It then detaches the
        /// source and drops the control reference.
        /// </summary>
        void Image_Dispose()
        {
            if (_Image != null)
            {
                if(_Image.Source is BitmapImage source)
                {
                    if(source.StreamSource != null && !(source.StreamSource is RStream))
                    {
                         source.StreamSource.Close();
                         source.StreamSource.Dispose();
                    }
                }
                _Image.Source = null;
                
            }
            _Image = null;

        }

        
    }
}
