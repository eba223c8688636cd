using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ConfigSuite.AttributeHelper;
using ConfigSuite.Internationalization;
using Graphics.Objects.Properties;
using Kernel.Helpers;
using Kernel.Logic;
using Kernel.Messages;

namespace Graphics.Objects
{
    /// <summary>
    /// A frame on a screen that shows another screen: the initial screen (InitialScreenList, index
    /// 0 = none) or the one its SelectedScreen expression names at run time; the graphics engine
    /// opens the screens into it through DisplayView.
    /// </summary>
    [DataContract(Name = "GGroupScreen", Namespace = "Graphics.Objects")]
    [AttributeDisplayName("DisplayName_GGroupScreen")]
    public partial class GGroupScreen
    {
        [DataMember(Name = "HorizontalScroll")]
        protected GPropBool m_bHorizontalScroll;
        [DataMember(Name = "VerticalScroll")]
        protected GPropBool m_bVerticalScroll;
        [DataMember(Name = "InitialScreenList")]
        private GValidatedPropCombo initialScreenList;
        [DataMember(Name = "SelectedScreen")]
        private GExpr selectedScreen;
        [DataMember(Name = "Cache")]
        private GPropCache cache;

        private ContentControl contentControl;
        private List<string> screenNames;
        private string currentScreen = string.Empty;
        private bool caching;
        private Dictionary<string, object> cachedWindows = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Initial screens of the screens already checked by CanSetScreen (upper-case name ->
        /// initial screens of its group screens); emptied by DisposeStaticProperties.
        /// </summary>
        private static readonly Dictionary<string, List<string>> initialScreensByScreen = new Dictionary<string, List<string>>();

        public GGroupScreen()
        {
            Size._Width = 300;
            Size._Height = 200;
            InitFields();
        }

        private void InitFields()
        {
            m_bHorizontalScroll ??= new GPropBool();
            m_bVerticalScroll ??= new GPropBool();
            initialScreenList ??= new GValidatedPropCombo { Options = new List<string> { StringTable.GGroupScreen_NoneInitialScreen } };
            selectedScreen ??= new GExpr { PropertyName = "SelectedScreen" };
            cache ??= new GPropCache(1);
            cachedWindows ??= new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            currentScreen ??= string.Empty;
        }

        [OnDeserialized]
        private void OnGroupScreenDeserialized(StreamingContext context)
        {
            InitFields();
        }

        #region Properties

        [Browsable(false)]
        public override string NamePrefix => StringTable.DisplayName_GGroupScreen;

        [AttributeTooltip("PropertyGrid_Config_HorizontalScroll")]
        [AttributeDisplayName("GGroupScreen_Display_HorizontalScroll")]
        [AttributeDescription("GGroupScreen_Description_HorizontalScroll")]
        [AttributeCategory("Category_Configuration")]
        [OrderCategory(3)]
        public GPropBool HorizontalScroll
        {
            get => m_bHorizontalScroll;
            set { m_bHorizontalScroll = value; SetChanged("HorizontalScroll"); }
        }

        [AttributeTooltip("PropertyGrid_Config_VerticalScroll")]
        [AttributeDisplayName("GGroupScreen_Display_VerticalScroll")]
        [AttributeDescription("GGroupScreen_Description_VerticalScroll")]
        [AttributeCategory("Category_Configuration")]
        [OrderCategory(4)]
        public GPropBool VerticalScroll
        {
            get => m_bVerticalScroll;
            set { m_bVerticalScroll = value; SetChanged("VerticalScroll"); }
        }

        /// <summary>
        /// The screen shown when the object opens; option 0 is "none".
        /// </summary>
        [AttributeDisplayName("DisplayName_InitialScreen")]
        [AttributeCategory("Category_Configuration")]
        [OrderCategory(1)]
        public GValidatedPropCombo InitialScreenList
        {
            get => initialScreenList;
            set { initialScreenList = value; SetChanged("InitialScreenList"); }
        }

        /// <summary>
        /// Expression giving the name of the screen to show at run time.
        /// </summary>
        [AttributeDisplayName("GGroupScreen_Display_SelectedScreen")]
        [AttributeDescription("GGroupScreen_Description_SelectedScreen")]
        [AttributeCategory("Category_Configuration")]
        [OrderCategory(2)]
        public GExpr SelectedScreen
        {
            get => selectedScreen;
            set { selectedScreen = value; SetChanged("SelectedScreen"); }
        }

        [AttributeCategory("Category_Info")]
        [OrderCategory(6)]
        [AttributeDisplayName("DisplayName_Cache")]
        [AttributeDescription("Description_Cache")]
        [AttributeTooltip("PropertyGrid_Info_Cache")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [IsChildCategorized(false)]
        public GPropCache Cache
        {
            get => cache;
            set { cache = value; SetChanged("Cache"); }
        }

        /// <summary>
        /// The control the shown screen (a ScrollViewer holding its view) is put in.
        /// </summary>
        [Browsable(false)]
        public ContentControl ContentControl => contentControl;

        /// <summary>
        /// True while the engine builds a screen of this object only to keep it in the cache.
        /// </summary>
        [Browsable(false)]
        public bool IsCaching
        {
            get => caching;
            set => caching = value;
        }

        #endregion

        #region Component

        protected override FrameworkElement CreateComponent()
        {
            if (disposed)
                return null;
            if (contentControl == null)
            {
                contentControl = new ContentControl
                {
                    Background = Brushes.Transparent,
                    Focusable = true,
                    HorizontalContentAlignment = HorizontalAlignment.Stretch,
                    VerticalContentAlignment = VerticalAlignment.Stretch
                };
                // In the editor the frame shows its outline only.
                if (!ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
                    contentControl.Content = new Border { BorderBrush = Brushes.Gray, BorderThickness = new Thickness(1) };
            }
            return contentControl;
        }

        /// <summary>
        /// The frame drawn while the user places it.
        /// </summary>
        public FrameworkElement GetPreviewObject()
        {
            return base.Component;
        }

        public void Focus()
        {
            contentControl?.Focus();
        }

        #endregion

        #region Screens

        /// <summary>
        /// Name of the screen shown now ("" when none).
        /// </summary>
        public string GetCurrentScreen()
        {
            return currentScreen;
        }

        /// <summary>
        /// Reads the screens of the project (the .gra files of the graphics folder).
        /// </summary>
        private void FillGraphicsList()
        {
            screenNames = new List<string>();
            Paths.GetDocumentsWithSubFolders(Paths.GraphicsPath, screenNames, "*.gra", "");
        }

        /// <summary>
        /// Refreshes the screen choices of the initial screen list (none + every screen of the
        /// project), keeping the selected screen by name.
        /// </summary>
        public void groupScreen_getScreensList()
        {
            FillGraphicsList();
            string selected = initialScreenList.SelectedIndex > 0 ? initialScreenList.SelectedValue : null;
            List<string> options = new List<string> { StringTable.GGroupScreen_NoneInitialScreen };
            options.AddRange(screenNames);
            initialScreenList.Options = options;
            int index = selected == null ? 0 : options.IndexOf(selected);
            initialScreenList.UpdateIndex(index < 0 ? 0 : index);
        }

        /// <summary>
        /// Opens the screen named screenName (the current one when empty) in this object.
        /// Returns its document, or null when it cannot be opened.
        /// </summary>
        public GDocument DisplayView(ref string screenName, Kernel.Engine.IEngine engine)
        {
            if (disposed || contentControl == null)
                return null;
            if (string.IsNullOrEmpty(screenName))
                screenName = currentScreen;
            if (string.IsNullOrEmpty(screenName))
                return null;

            GDocument document = new GEditor().CreateDocument(Paths.FormPath(Paths.GraphicsPath, screenName)) as GDocument;
            if (document == null)
                return null;

            GTabRuntimeView view = new GTabRuntimeView(document, null, true);
            contentControl.Content = CreateScrollViewer(view);
            currentScreen = screenName;
            return document;
        }

        /// <summary>
        /// Shows a view kept in the cache (a ScrollViewer holding the screen's view).
        /// </summary>
        public void DisplayView(string screenName, object cachedWindow)
        {
            if (disposed || contentControl == null)
                return;
            contentControl.Content = cachedWindow;
            currentScreen = screenName;
        }

        private ScrollViewer CreateScrollViewer(object content)
        {
            return new ScrollViewer
            {
                HorizontalScrollBarVisibility = m_bHorizontalScroll.Value ? ScrollBarVisibility.Auto : ScrollBarVisibility.Hidden,
                VerticalScrollBarVisibility = m_bVerticalScroll.Value ? ScrollBarVisibility.Auto : ScrollBarVisibility.Hidden,
                Content = content
            };
        }

        public object GetCachedWindow(string screenName)
        {
            if (string.IsNullOrEmpty(screenName))
                return null;
            cachedWindows.TryGetValue(screenName, out object window);
            return window;
        }

        public void AddCachedWindow(string screenName, object window)
        {
            if (string.IsNullOrEmpty(screenName) || window == null)
                return;
            cachedWindows[screenName] = window;
        }

        /// <summary>
        /// Shows, in place of a screen, why screenName cannot be shown here (path = the chain of
        /// screens that would show this screen in itself).
        /// </summary>
        public void SetCrossReferenceGrid(string screenName, string path)
        {
            if (contentControl == null)
                return;
            string message = string.Format(StringTable.GroupScreen_Error_Display, screenName, path);
            RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Warning, RuntimeSource.Graphics, message);
            contentControl.Content = new TextBlock
            {
                Text = message,
                TextWrapping = TextWrapping.Wrap,
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center
            };
            currentScreen = string.Empty;
        }

        /// <summary>
        /// False when showing screenName in a group screen of the document docName would show
        /// docName inside itself: screenName is docName, or one of the initial screens of its group
        /// screens (followed down) is. path then holds the chain, e.g. "A -> B -> A".
        /// </summary>
        public static bool CanSetScreen(string screenName, string docName, GDocument document, ref string path)
        {
            if (string.IsNullOrEmpty(screenName) || string.IsNullOrEmpty(docName))
                return true;
            return CheckScreen(screenName, docName, new HashSet<string>(StringComparer.OrdinalIgnoreCase), docName, ref path);
        }

        private static bool CheckScreen(string screenName, string docName, HashSet<string> visited, string chain, ref string path)
        {
            chain = chain + " -> " + screenName;
            if (NormalizeScreenName(screenName) == NormalizeScreenName(docName))
            {
                path = chain;
                return false;
            }
            if (!visited.Add(NormalizeScreenName(screenName)))
                return true;
            foreach (string initialScreen in GetInitialScreens(screenName))
            {
                if (!CheckScreen(initialScreen, docName, visited, chain, ref path))
                    return false;
            }
            return true;
        }

        private static string NormalizeScreenName(string name)
        {
            return name.Replace("\\", "/").Trim('/').ToUpperInvariant();
        }

        private static List<string> GetInitialScreens(string screenName)
        {
            string key = NormalizeScreenName(screenName);
            lock (initialScreensByScreen)
            {
                if (initialScreensByScreen.TryGetValue(key, out List<string> known))
                    return known;
            }
            List<string> screens = new List<string>();
            try
            {
                GDocument document = new GEditor().CreateDocument(Paths.FormPath(Paths.GraphicsPath, screenName)) as GDocument;
                if (document != null)
                {
                    foreach (IGraphicObject item in document.Items)
                    {
                        if (item is GGroupScreen groupScreen && groupScreen.InitialScreenList.SelectedIndex > 0)
                            screens.Add(groupScreen.InitialScreenList.SelectedValue);
                    }
                    document.Dispose();
                }
            }
            catch (Exception ex)
            {
                Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, ex);
            }
            lock (initialScreensByScreen)
                initialScreensByScreen[key] = screens;
            return screens;
        }

        /// <summary>
        /// Forgets what CanSetScreen read from the screens (the engine calls it when it stops).
        /// </summary>
        public static void DisposeStaticProperties()
        {
            lock (initialScreensByScreen)
                initialScreensByScreen.Clear();
        }

        #endregion

        #region Object

        public override Type getScriptWrapper() => typeof(ScriptObjects.IGroupScreen);

        public override ScriptObjects.IAbstractGObject getScriptWrapperObject() => new ScriptObjects.ScriptGroupScreen(this);

        public override object Clone()
        {
            GGroupScreen clone = (GGroupScreen)base.Clone();
            clone.contentControl = null;
            clone.cachedWindows = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            clone.currentScreen = string.Empty;
            clone.m_bHorizontalScroll = m_bHorizontalScroll.Clone() as GPropBool;
            clone.m_bVerticalScroll = m_bVerticalScroll.Clone() as GPropBool;
            clone.initialScreenList = initialScreenList.Clone() as GValidatedPropCombo;
            clone.selectedScreen = selectedScreen.Clone() as GExpr;
            clone.cache = cache.Clone() as GPropCache;
            return clone;
        }

        public override bool SetNotificationChange()
        {
            base.SetNotificationChange();
            if (LogicalCompiler.ValidatingApplication)
                return true;
            m_bHorizontalScroll.RegisterOnPropertyChanged(ProcessPropertyChanged);
            m_bVerticalScroll.RegisterOnPropertyChanged(ProcessPropertyChanged);
            initialScreenList.RegisterOnPropertyChanged(ProcessPropertyChanged);
            selectedScreen.RegisterOnPropertyChanged(ProcessPropertyChanged);
            cache.RegisterOnPropertyChanged(ProcessPropertyChanged);
            if (!IsSubscribed && !ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
            {
                m_bHorizontalScroll.RegisterOnPropertyChanging(ProcessPropertyChanging);
                m_bVerticalScroll.RegisterOnPropertyChanging(ProcessPropertyChanging);
                initialScreenList.RegisterOnPropertyChanging(ProcessPropertyChanging);
                selectedScreen.RegisterOnPropertyChanging(ProcessPropertyChanging);
                cache.RegisterOnPropertyChanging(ProcessPropertyChanging);
            }
            return true;
        }

        protected override void ProcessPropertyChanged(object obj, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsCommonPropertyEqual")
                return;
            if (obj == m_bHorizontalScroll || obj == m_bVerticalScroll)
            {
                if (contentControl?.Content is ScrollViewer viewer)
                {
                    viewer.HorizontalScrollBarVisibility = m_bHorizontalScroll.Value ? ScrollBarVisibility.Auto : ScrollBarVisibility.Hidden;
                    viewer.VerticalScrollBarVisibility = m_bVerticalScroll.Value ? ScrollBarVisibility.Auto : ScrollBarVisibility.Hidden;
                }
                SetChanged(obj == m_bHorizontalScroll ? "HorizontalScroll" : "VerticalScroll");
            }
            else if (obj == initialScreenList)
                SetChanged("InitialScreenList");
            else if (obj == selectedScreen)
                SetChanged("SelectedScreen");
            else if (obj == cache)
                SetChanged("Cache");
            else
                base.ProcessPropertyChanged(obj, e);
        }

        protected override void ProcessPropertyChanging(object obj, PropertyChangingEventArgs e)
        {
            if (obj == m_bHorizontalScroll)
                SetChanging("HorizontalScroll");
            else if (obj == m_bVerticalScroll)
                SetChanging("VerticalScroll");
            else if (obj == initialScreenList)
                SetChanging("InitialScreenList");
            else if (obj == selectedScreen)
                SetChanging("SelectedScreen");
            else if (obj == cache)
                SetChanging("Cache");
            else
                base.ProcessPropertyChanging(obj, e);
        }

        [Browsable(false)]
        public override bool HasError => base.HasError || selectedScreen.HasError;

        public override bool Validate(ref List<MessageData> errors, string fileName = "", string filePath = "")
        {
            bool result = base.Validate(ref errors, fileName, filePath);
            result &= selectedScreen.Validate(selectedScreen.Expression, ref errors, "SelectedScreen", Name.Text, fileName, filePath);
            return result;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposed)
                return;
            if (disposing)
            {
                cachedWindows?.Clear();
                if (contentControl != null)
                    contentControl.Content = null;
                contentControl = null;
                selectedScreen?.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion
    }
}
