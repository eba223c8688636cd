#pragma warning disable 1591

namespace EmptyHelpers {
    
    
    /// <summary>
    /// EmptyHelper
    /// </summary>
    internal class EmptyHelper {
        /// <summary>
        /// DoNothing
        /// </summary>
        internal static void DoNothing() {
        }
    }
}

namespace Graphics {
    
    
    /// <summary>
    /// GBrowser
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="GBrowser", Namespace="Graphics")]
    public class GBrowser : Editors.AbstractPropertyContainer, System.ICloneable, System.IComparable, Graphics.Objects.Properties.IGraphicProperty, Kernel.Helpers.ICommonProperty {
        
        private string sourceFile;
        
        private bool srcEnabled;
        
        private bool isCommonPropertyEqual;
        
        private bool disposed;
        
        [System.Runtime.Serialization.DataMemberAttribute(Name="SourceFile", Order=1)]
        public string SourceFile {
            get {
                if ((sourceFile != null)) {
                    return sourceFile;
                }
                return "";
            }
            set {
                if ((sourceFile == value)) {
                    return;
                }
                if (!InUndoRedo) {
                    base.SetChanging("SourceFile");
                }
                sourceFile = value;
                base.SetChanged("SourceFile");
            }
        }
        
        /// <summary>
        /// Флаг включения url-адреса
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name="SrcEnabled")]
        public bool SrcEnabled {
            get {
                return srcEnabled;
            }
            set {
                if ((srcEnabled == value)) {
                    return;
                }
                srcEnabled = value;
                base.SetChanged("SrcEnabled");
            }
        }
        
        /// <summary>
        /// Путь до файла
        /// </summary>
        public string Path {
            get {
                if ((SourceFile != "")) {
                    return string.Concat(Kernel.Helpers.Paths.ImagesPath, SourceFile);
                }
                return WPFHelpers.Res.GetBmpPackedImageUri("/Icons/TransparentImage.png", "Graphics").LocalPath;
            }
        }
        
        /// <summary>
        /// Config
        /// </summary>
        public override void Config(object sender, System.EventArgs e) {
            WPFHelpers.Controls.ImagesBrowser objC = new WPFHelpers.Controls.ImagesBrowser(SourceFile, true);
            objC.Owner = System.Windows.Application.Current.MainWindow;
            objC.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            if ((sender == null)) {
                Changed = true;
                SourceFile = "";
                SetValue(this, SourceFile);
                Changed = false;
                return;
            }
            System.Nullable<bool> result = objC.ShowDialog();
            if ((result.Value == false)) {
                return;
            }
            if (string.IsNullOrEmpty(objC.FilePath)) {
                return;
            }
            if ((SourceFile.CompareTo(objC.FilePath) == 0)) {
                return;
            }
            Changed = true;
            SourceFile = objC.FilePath;
            SetValue(this, objC.FilePath);
            Changed = false;
        }
        
        /// <summary>
        /// Clone
        /// </summary>
        public object Clone() {
            GBrowser objImageSource = new GBrowser();
            objImageSource.SourceFile = (SourceFile.Clone() as string);
            return objImageSource;
        }
        
        /// <summary>
        /// CompareTo
        /// </summary>
        public int CompareTo(object obj) {
            GBrowser g = obj as GBrowser;
            if ((g == null)) {
                return 1;
            }
            if (g.SourceFile.Equals(SourceFile)) {
                return 0;
            }
            return 1;
        }
        
        /// <summary>
        /// SetValue
        /// </summary>
        public void SetValue(object newValue, string propertyName) {
            GBrowser objNewValue = newValue as GBrowser;
            if ((objNewValue == null)) {
                return;
            }
            SourceFile = objNewValue.SourceFile;
        }
        
        /// <summary>
        /// IsCommonPropertyEqual
        /// </summary>
        [System.ComponentModel.BrowsableAttribute(false)]
        public bool IsCommonPropertyEqual {
            get {
                return isCommonPropertyEqual;
            }
            set {
                if ((isCommonPropertyEqual == value)) {
                    return;
                }
                isCommonPropertyEqual = value;
                base.SetChanged("IsCommonPropertyEqual");
            }
        }
        
        /// <summary>
        /// CloneValidationEvents
        /// </summary>
        public virtual void CloneValidationEvents(object oTargetObject) {
        }
        
        /// <summary>
        /// HasError
        /// </summary>
        [System.ComponentModel.BrowsableAttribute(false)]
        public bool HasError {
            get {
                return false;
            }
        }
        
        /// <summary>
        /// Validate
        /// </summary>
        public bool Validate(string text, ref System.Collections.Generic.List<Kernel.Messages.MessageData> errors, string propertyName="", string objectName="", string fileName="", string filePath="") {
            return true;
        }
        
        protected override void Dispose(bool disposing) {
            if (disposed) {
                return;
            }
            if (disposing) {
                sourceFile = null;
            }
            base.Dispose(disposing);
            disposed = true;
        }
        
        public GBrowser() {
            sourceFile = "";
            isCommonPropertyEqual = true;
        }
        
        /// <summary>
        /// Containers switch their properties' notifications with this; a browser field has no
        /// sub-properties to register, its own changes are always raised.
        /// </summary>
        public void SetNotificationChanges(bool subscribed) {
        }
    }
}

namespace ClipboardHelpers {
    
    
    /// <summary>
    /// GraphicObjectHolder
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="GContainer", Namespace="Graphics")]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Graphics.Objects.ChartObjects.GBarGraph))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Graphics.Objects.ChartObjects.GPieGraph))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Graphics.Objects.ChartObjects.GScatterGraph))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Graphics.Objects.GAlarm))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Graphics.Objects.GBitmap))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Graphics.Objects.GBrowserCtrl))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Graphics.Objects.GButton))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Graphics.Objects.GCheckBox))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Graphics.Objects.GComboBox))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Graphics.Objects.GDateTimePicker))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Graphics.Objects.GEllipse))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Graphics.Objects.GGroupbox))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Graphics.Objects.GGroupScreen))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Graphics.Objects.GGrouping))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Graphics.Objects.GLabel))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Graphics.Objects.GLine))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Graphics.Objects.GListBox))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Graphics.Objects.GMatrixGrid))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Graphics.Objects.GMenu))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Graphics.Objects.GNetControl))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Graphics.Objects.GPolygon))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Graphics.Objects.GPolyLine))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Graphics.Objects.GRadioButton))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Graphics.Objects.GRectangle))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Graphics.Objects.GSlider))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Graphics.Objects.GTab))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Graphics.Objects.GTextBox))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Graphics.Objects.GTrend))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Graphics.Objects.GTrendScottPlot))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Graphics.Objects.GUserObject))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Graphics.Objects.GVideoPlayer))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Graphics.Objects.MultiTagViewer))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Graphics.Objects.Properties.GLocation))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Graphics.Objects.Properties.GSize))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Graphics.GDocument))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Graphics.GViewElement))]
    internal class GraphicObjectHolder {
        
        [System.Runtime.Serialization.DataMemberAttribute(Name="GraphicObjects")]
        private System.Collections.Generic.List<Graphics.Objects.IGraphicObject> graphicObjects;
        
        /// <summary>
        /// Добавляет объект в список
        /// </summary>
        public void AddGraphicObject(Graphics.Objects.IGraphicObject obj) {
            graphicObjects.Add(obj);
        }
        
        /// <summary>
        /// Возвращает список объектов
        /// </summary>
        public System.Collections.Generic.List<Graphics.Objects.IGraphicObject> GetGraphicObjects() {
            return graphicObjects;
        }
        
        public GraphicObjectHolder() {
            graphicObjects = new System.Collections.Generic.List<Graphics.Objects.IGraphicObject>();
        }
    }
}

#pragma warning restore 1591
