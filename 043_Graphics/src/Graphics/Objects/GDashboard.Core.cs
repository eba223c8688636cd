using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using ConfigSuite.AttributeHelper;
using ConfigSuite.Internationalization;
using ConfigSuite.Security;
using Graphics.Dialogs;
using Graphics.Objects.Properties;
using Graphics.Resources;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Logic;
using Point = System.Windows.Point;

namespace Graphics.Objects
{
    /// <summary>
    /// A panel on a screen where the operator places user objects (templates) at run time, moves
    /// and resizes them with the mouse (adorner handles) and keeps the arrangement
    /// (SaveTemplates, in the project's Dashboards folder).
    /// </summary>
    [DataContract(Name = "GDashboard", Namespace = "Graphics.Objects")]
    [AttributeDisplayName("DisplayName_GDashboard")]
    public partial class GDashboard
    {
        /// <summary>
        /// What a press on a placed object started; the move handler follows it.
        /// </summary>
        public enum DragMode
        {
            None,
            ShouldMove,
            ShouldResize
        }

        /// <summary>
        /// The corner handles of the resize adorner; the value indexes ResizeCursors.
        /// </summary>
        public enum PanelEntry
        {
            TopLeft,
            TopRight,
            BottomRight,
            BottomLeft
        }

        /// <summary>
        /// A placed template as SaveTemplates keeps it.
        /// </summary>
        [DataContract(Name = "DashboardTemplate", Namespace = "Graphics.Objects")]
        public class DashboardTemplate
        {
            [DataMember] public string TemplateName { get; set; }
            [DataMember] public Dictionary<string, string> Tags { get; set; }
            [DataMember] public double Left { get; set; }
            [DataMember] public double Top { get; set; }
            [DataMember] public double Width { get; set; }
            [DataMember] public double Height { get; set; }
        }

        private static readonly Dictionary<string, PanelEntry> PanelsByName = new Dictionary<string, PanelEntry>
        {
            { "ResizerTopLeft", PanelEntry.TopLeft },
            { "ResizerTopRight", PanelEntry.TopRight },
            { "ResizerBottomRight", PanelEntry.BottomRight },
            { "ResizerBottomLeft", PanelEntry.BottomLeft }
        };

        private static readonly Cursor[] ResizeCursors = { Cursors.SizeNWSE, Cursors.SizeNESW, Cursors.SizeNWSE, Cursors.SizeNESW };

        [DataMember(Name = "Background")]
        private GPropBrush backgroundBrush;
        [DataMember(Name = "TagsDocuments")]
        private GDashboardTagsDocuments tagsDocuments;

        private Grid root;
        private StackPanel buttonsPanel;
        private Button lockButton;
        private IEngine engine;
        private bool isLocked;
        private bool templatesDirty;
        private Dictionary<GUserObject, AdornedControl> controls = new Dictionary<GUserObject, AdornedControl>();
        private Dictionary<GUserObject, string> templateNames = new Dictionary<GUserObject, string>();
        private Dictionary<GUserObject, Dictionary<string, string>> templateTags = new Dictionary<GUserObject, Dictionary<string, string>>();

        // Drag state of the mouse handlers.
        private bool IsDragging;
        private AdornedControl HoverAdorner;
        private GUserObject SelectedObject;
        /// <summary>
        /// The control of the object being moved or resized.
        /// </summary>
        private AdornedControl DraggedControl;
        private DragMode InteractionMode;
        private Point DragOrigin;
        private Point ElementOrigin;
        private Point InitialSize;
        private Cursor DragCursor;
        private PanelEntry ActiveHandle;
        private ImageSource HandleImage;
        private ImageSource ThumbImage;

        public GDashboard()
        {
            Size._Width = 400;
            Size._Height = 300;
            InitFields();
            m_oCanEsignPermissions = new GLocalSecurityConfig(EPermissionType.CanEsign);
            m_oCanEditDoActionPermissions = new GLocalSecurityConfig(EPermissionType.CanEditDoAction);
        }

        private void InitFields()
        {
            backgroundBrush ??= new GPropBrush { SelectedBrush = Brushes.White };
            tagsDocuments ??= new GDashboardTagsDocuments();
            UserObjects ??= new List<GUserObject>();
            controls ??= new Dictionary<GUserObject, AdornedControl>();
            templateNames ??= new Dictionary<GUserObject, string>();
            templateTags ??= new Dictionary<GUserObject, Dictionary<string, string>>();
        }

        [OnDeserialized]
        private void OnDashboardDeserialized(StreamingContext context)
        {
            InitFields();
        }

        #region Properties

        [Browsable(false)]
        public override string NamePrefix => StringTable.GDashboard_NamePrefix;

        [AttributeCategory("Category_Brushes")]
        [AttributeDisplayName("DisplayName_BackgroundColor")]
        [AttributeDescription("Description_BackgroundColor")]
        [AttributeTooltip("PropertyGrid_Brushes_Background")]
        public GPropBrush Background
        {
            get => backgroundBrush;
            set { backgroundBrush = value; SetChanged("Background"); }
        }

        [AttributeCategory("Category_Configuration")]
        [AttributeDisplayName("DisplayName_DashboardTagsDocuments")]
        public GDashboardTagsDocuments DashboardTagsDocuments
        {
            get => tagsDocuments;
            set { tagsDocuments = value; SetChanged("DashboardTagsDocuments"); }
        }

        /// <summary>
        /// The user objects placed on the dashboard.
        /// </summary>
        [Browsable(false)]
        public List<GUserObject> UserObjects { get; private set; } = new List<GUserObject>();

        /// <summary>
        /// The surface the placed objects stand on.
        /// </summary>
        [Browsable(false)]
        public Canvas Canvas { get; private set; }

        #endregion

        #region Component

        protected override FrameworkElement CreateComponent()
        {
            if (disposed)
                return null;
            if (root != null)
                return root;

            root = new Grid { ClipToBounds = true };
            Canvas = new Canvas { Background = backgroundBrush.SelectedBrush, ClipToBounds = true };
            Canvas.PreviewMouseMove += OnPreviewMouseMove;
            Canvas.PreviewMouseLeftButtonUp += EndDrag;
            root.Children.Add(Canvas);

            Button configButton = new Button { Content = "+", Width = 22, Height = 22, Margin = new Thickness(2) };
            configButton.Click += (s, e) => ShowConfigDialog(false);
            lockButton = new Button { Content = "L", Width = 22, Height = 22, Margin = new Thickness(2) };
            lockButton.Click += (s, e) => ChangeLock();
            buttonsPanel = new StackPanel
            {
                Orientation = Orientation.Horizontal,
                HorizontalAlignment = HorizontalAlignment.Right,
                VerticalAlignment = VerticalAlignment.Top
            };
            buttonsPanel.Children.Add(configButton);
            buttonsPanel.Children.Add(lockButton);
            // The buttons act on the placed objects, which exist at run time only.
            buttonsPanel.Visibility = ConfigSuite.RuntimeConfiguration.Program.IsRuntime ? Visibility.Visible : Visibility.Collapsed;
            root.Children.Add(buttonsPanel);

            if (ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
                LoadTemplates();
            return root;
        }

        public FrameworkElement GetPreviewObject()
        {
            return base.Component;
        }

        #endregion

        #region Placed objects

        /// <summary>
        /// Puts a user object on the dashboard at (left, top) with its own move/resize adorner.
        /// </summary>
        private void AddUserObject(GUserObject userObject, double left, double top)
        {
            if (Canvas == null || userObject == null)
                return;
            userObject.IsGeneratedByDashboard = true;
            userObject.ParentSecurity = ParentSecurity;
            UserObjects.Add(userObject);

            ResizeAdornerContent handles = new ResizeAdornerContent();
            handles.MouseLeftButtonDown += BeginResize;
            foreach (Rectangle handle in new[] { handles.ResizerTopLeft, handles.ResizerTopRight, handles.ResizerBottomRight, handles.ResizerBottomLeft })
                handle.MouseLeftButtonDown += OnHandleMouseDown;

            AdornedControl ctrl = new AdornedControl { Content = userObject.Component, AdornerContent = handles };
            if (!isLocked)
                ctrl.MouseLeftButtonDown += OnMouseDownOnMoveHandle;
            controls[userObject] = ctrl;
            Canvas.SetLeft(ctrl, left);
            Canvas.SetTop(ctrl, top);
            Canvas.Children.Add(ctrl);

            if (engine != null)
                userObject.Subscribe(engine, true);
            ChangeIsDirty(true);
        }

        /// <summary>
        /// Takes a placed object off the dashboard (and disposes it when dispose is true).
        /// </summary>
        private void RemoveUserObject(GUserObject userObject, bool dispose)
        {
            if (userObject == null)
                return;
            if (controls.TryGetValue(userObject, out AdornedControl ctrl))
            {
                ctrl.MouseLeftButtonDown -= OnMouseDownOnMoveHandle;
                Canvas?.Children.Remove(ctrl);
                ctrl.Content = null;
                ctrl.Dispose();
                controls.Remove(userObject);
            }
            if (engine != null)
                userObject.Subscribe(engine, false);
            UserObjects.Remove(userObject);
            templateNames.Remove(userObject);
            templateTags.Remove(userObject);
            if (dispose)
                userObject.Dispose();
            ChangeIsDirty(true);
        }

        private void ChangeIsDirty(bool value)
        {
            templatesDirty = value;
        }

        /// <summary>
        /// Builds a user object from the template (Templates/&lt;name&gt;.tplt) with the given
        /// tag for each template tag name.
        /// </summary>
        private GUserObject CreateFromTemplate(string templateName, Dictionary<string, string> tags)
        {
            GUserObject userObject = new GUserObject();
            userObject.TemplateParentInfo.ParentName = templateName;
            GDocument template = userObject.TemplateDocument;
            if (template == null)
            {
                userObject.Dispose();
                return null;
            }
            foreach (IGraphicObject item in template.Items)
            {
                if (item is AbstractGObject gObject && gObject.Clone() is IGraphicObject copy)
                    userObject.Children.Add(copy);
            }
            if (tags != null)
            {
                foreach (KeyValuePair<string, string> tag in tags)
                    userObject.ObjectTags.Items.Add(new ObjectTagItem(tag.Key, tag.Value));
            }
            return userObject;
        }

        /// <summary>
        /// Places the template templateName with the tags dicTags; false when the template does
        /// not exist.
        /// </summary>
        public bool InsertTemplate(string templateName, Dictionary<string, string> dicTags)
        {
            if (string.IsNullOrEmpty(templateName) || Canvas == null)
                return false;
            bool inserted = false;
            Canvas.Dispatcher.Invoke(() =>
            {
                GUserObject userObject = CreateFromTemplate(templateName, dicTags);
                if (userObject == null)
                    return;
                // Each new object is put a little below and right of the previous one.
                double offset = 10 * (UserObjects.Count % 10);
                AddUserObject(userObject, offset, offset);
                templateNames[userObject] = templateName;
                templateTags[userObject] = dicTags == null ? new Dictionary<string, string>() : new Dictionary<string, string>(dicTags);
                inserted = true;
            });
            return inserted;
        }

        private string TemplatesFilePath
        {
            get
            {
                string documentName = ParentDocument?.Name ?? string.Empty;
                return Paths.FormPath(Paths.FormPath(Paths.ProjectPath, "Dashboards"), documentName.Replace("/", "_").Replace("\\", "_") + "_" + Name.Text + ".xml");
            }
        }

        /// <summary>
        /// Keeps the placed templates (name, tags, position, size) for the next opening.
        /// </summary>
        public void SaveTemplates()
        {
            if (Canvas == null)
                return;
            Canvas.Dispatcher.Invoke(() =>
            {
                List<DashboardTemplate> entries = new List<DashboardTemplate>();
                foreach (GUserObject userObject in UserObjects)
                {
                    if (!templateNames.TryGetValue(userObject, out string templateName) || !controls.TryGetValue(userObject, out AdornedControl ctrl))
                        continue;
                    entries.Add(new DashboardTemplate
                    {
                        TemplateName = templateName,
                        Tags = templateTags.TryGetValue(userObject, out var tags) ? tags : new Dictionary<string, string>(),
                        Left = Canvas.GetLeft(ctrl),
                        Top = Canvas.GetTop(ctrl),
                        Width = userObject.Size._Width,
                        Height = userObject.Size._Height
                    });
                }
                string path = TemplatesFilePath;
                Directory.CreateDirectory(System.IO.Path.GetDirectoryName(path));
                using (FileStream stream = File.Create(path))
                    new DataContractSerializer(typeof(List<DashboardTemplate>)).WriteObject(stream, entries);
                ChangeIsDirty(false);
            });
        }

        private void LoadTemplates()
        {
            string path = TemplatesFilePath;
            if (!File.Exists(path))
                return;
            try
            {
                List<DashboardTemplate> entries;
                using (FileStream stream = File.OpenRead(path))
                    entries = new DataContractSerializer(typeof(List<DashboardTemplate>)).ReadObject(stream) as List<DashboardTemplate>;
                foreach (DashboardTemplate entry in entries ?? new List<DashboardTemplate>())
                {
                    GUserObject userObject = CreateFromTemplate(entry.TemplateName, entry.Tags);
                    if (userObject == null)
                        continue;
                    AddUserObject(userObject, entry.Left, entry.Top);
                    if (entry.Width > 0 && entry.Height > 0)
                        userObject.UpdateSize(entry.Width, entry.Height);
                    templateNames[userObject] = entry.TemplateName;
                    templateTags[userObject] = entry.Tags ?? new Dictionary<string, string>();
                }
                ChangeIsDirty(false);
            }
            catch (Exception ex)
            {
                Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, ex);
            }
        }

        /// <summary>
        /// Takes every placed object off the dashboard.
        /// </summary>
        public void ClearTemplates()
        {
            if (Canvas == null)
                return;
            Canvas.Dispatcher.Invoke(() =>
            {
                foreach (GUserObject userObject in new List<GUserObject>(UserObjects))
                    RemoveUserObject(userObject, true);
            });
        }

        /// <summary>
        /// Lets the operator pick a user object (one not blocked in dashboards) and its tags, and
        /// places it. fromScript: called by the screen's logic rather than the dashboard's button.
        /// </summary>
        public void ShowConfigDialog(bool fromScript)
        {
            if (Canvas == null)
                return;
            Canvas.Dispatcher.Invoke(() =>
            {
                UserObjectsBrowser dlg = new UserObjectsBrowser(true);
                if (Application.Current?.MainWindow != null && Application.Current.MainWindow.IsLoaded)
                {
                    dlg.Owner = Application.Current.MainWindow;
                    dlg.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                }
                if (dlg.ShowDialog() != true)
                    return;

                GUserObject userObject = CreateFromTemplate(dlg.parentName, dlg.objTags);
                if (userObject == null)
                    return;
                double offset = 10 * (UserObjects.Count % 10);
                AddUserObject(userObject, offset, offset);
                templateNames[userObject] = dlg.parentName;
                templateTags[userObject] = new Dictionary<string, string>(dlg.objTags);
            });
        }

        /// <summary>
        /// Shows or hides the dashboard's own buttons (place, lock).
        /// </summary>
        public void ChangeButtonsVisibility(bool visible)
        {
            buttonsPanel?.Dispatcher.Invoke(() => buttonsPanel.Visibility = visible ? Visibility.Visible : Visibility.Collapsed);
        }

        /// <summary>
        /// Locks the placed objects where they are (no move/resize), or unlocks them.
        /// </summary>
        public void ChangeLock()
        {
            if (Canvas == null)
                return;
            Canvas.Dispatcher.Invoke(() =>
            {
                isLocked = !isLocked;
                foreach (AdornedControl ctrl in controls.Values)
                {
                    ctrl.MouseLeftButtonDown -= OnMouseDownOnMoveHandle;
                    if (isLocked)
                        ctrl.IsAdornerVisible = false;
                    else
                        ctrl.MouseLeftButtonDown += OnMouseDownOnMoveHandle;
                }
                if (isLocked)
                {
                    HoverAdorner = null;
                    EndDrag(this, null);
                }
                lockButton.FontWeight = isLocked ? FontWeights.Bold : FontWeights.Normal;
            });
        }

        #endregion

        #region Object

        public override void Subscribe(IEngine e, bool activate)
        {
            base.Subscribe(e, activate);
            engine = activate ? e : null;
            foreach (GUserObject userObject in UserObjects)
                userObject.Subscribe(e, activate);
        }

        public override Type getScriptWrapper() => typeof(ScriptObjects.IGDashboard);

        public override ScriptObjects.IAbstractGObject getScriptWrapperObject() => new DashboardScripts.ScriptDashboard(this);

        public override object Clone()
        {
            GDashboard clone = (GDashboard)base.Clone();
            clone.root = null;
            clone.Canvas = null;
            clone.buttonsPanel = null;
            clone.lockButton = null;
            clone.engine = null;
            clone.UserObjects = new List<GUserObject>();
            clone.controls = new Dictionary<GUserObject, AdornedControl>();
            clone.templateNames = new Dictionary<GUserObject, string>();
            clone.templateTags = new Dictionary<GUserObject, Dictionary<string, string>>();
            clone.backgroundBrush = backgroundBrush.Clone() as GPropBrush;
            clone.tagsDocuments = tagsDocuments.Clone() as GDashboardTagsDocuments;
            return clone;
        }

        public override bool SetNotificationChange()
        {
            base.SetNotificationChange();
            if (LogicalCompiler.ValidatingApplication)
                return true;
            backgroundBrush.SetNotificationChanges(IsSubscribed);
            backgroundBrush.RegisterOnPropertyChanged(ProcessPropertyChanged);
            tagsDocuments.SetNotificationChanges(IsSubscribed);
            tagsDocuments.RegisterOnPropertyChanged(ProcessPropertyChanged);
            if (!IsSubscribed && !ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
            {
                backgroundBrush.RegisterOnPropertyChanging(ProcessPropertyChanging);
                tagsDocuments.RegisterOnPropertyChanging(ProcessPropertyChanging);
            }
            return true;
        }

        protected override void ProcessPropertyChanged(object obj, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsCommonPropertyEqual")
                return;
            if (obj == backgroundBrush)
            {
                if (Canvas != null)
                    Canvas.Background = backgroundBrush.SelectedBrush;
                SetChanged("Background");
            }
            else if (obj == tagsDocuments)
                SetChanged("DashboardTagsDocuments");
            else
                base.ProcessPropertyChanged(obj, e);
        }

        protected override void ProcessPropertyChanging(object obj, PropertyChangingEventArgs e)
        {
            if (obj == backgroundBrush)
                SetChanging("DashboardBackground");
            else if (obj == tagsDocuments)
                SetChanging("DashboardTags");
            else
                base.ProcessPropertyChanging(obj, e);
        }

        #endregion
    }
}
