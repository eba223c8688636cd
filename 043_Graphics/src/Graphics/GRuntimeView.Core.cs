using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ConfigSuite.ProjectSettings;
using Editors;
using Graphics.Objects;
using Graphics.Objects.Properties;
using Graphics.Objects.ScriptObjects;

namespace Graphics
{
    /// <summary>
    /// The runtime window of one screen: built from its document (window options, background,
    /// objects on the canvas, hot keys) and wired to the handlers of the other pieces.
    /// </summary>
    public partial class GRuntimeView
    {
        /// <summary>
        /// The window of document; the objects' components are placed on its canvas.
        /// </summary>
        public GRuntimeView(GDocument doc)
        {
            document = doc;
            savedLeft = double.NaN;
            savedLeft2 = double.NaN;
            graphicObjects = new List<IGraphicObject>();
            hotKeyBindings = new Dictionary<GHotKeys, List<IGraphicObject>>();
            actionObjects = new List<AbstractGObjectWithAction>();
            InitializeComponent();
            if (doc == null)
                return;

            doc.Window = this;
            // The screen functions reach the view through the window's DataContext.
            DataContext = this;
            isDialogShown = doc.Dialog;
            ShowInTaskbar = doc.ShowInTaskBar;
            ResizeMode = (ResizeMode)(int)doc.ResizeMode;
            WindowStyle = Enum.Parse<WindowStyle>(doc.WindowStyle.ToString());
            WindowStartupLocation = Enum.Parse<WindowStartupLocation>(doc.WindowLocationSetting.ToString());
            oScrollViewer.HorizontalScrollBarVisibility = doc.HorizontalScroll ? ScrollBarVisibility.Auto : ScrollBarVisibility.Disabled;
            oScrollViewer.VerticalScrollBarVisibility = doc.VerticalScroll ? ScrollBarVisibility.Auto : ScrollBarVisibility.Disabled;
            UpdateSize(doc.WindowSize);

            PanelContainer.Background = doc.Background;
            // An animated picture plays through the brush animator; ApplyBackground shows a
            // still picture.
            if (doc.Background is System.Windows.Media.ImageBrush && doc.PathBackgroundPicture.EndsWith(".gif"))
                StartExecution();
            else
                ApplyBackground();

            doc.LoadAllContainers();
            foreach (IGraphicObject graphicObject in doc.Items)
            {
                graphicObjects.Add(graphicObject);
                RegisterStyleHandlers(graphicObject);
                FrameworkElement component = graphicObject.Component;
                if (component == null || graphicObject is GViewElement)
                    continue;
                (component.Parent as Panel)?.Children.Remove(component);
                presentationCanvas.Children.Add(component);
            }
            doc.GetRegisteredHotKeys(hotKeyBindings);
            if (ConfigSuite.RuntimeConfiguration.Program.IsViewer)
                ApplyViewerScaling(doc);

            SetWindowInitValues();
            if (doc.FullScreen)
            {
                // A full-screen screen covers the screen without a frame.
                WindowStyle = WindowStyle.None;
                Maximize();
            }

            Loaded += OnWindowLoaded;
            Loaded += (sender, e) => { _ = PollUpdate(); InitializeView(); };
            Activated += HandleDeactivated;
            PreviewKeyDown += HandleKeyDown;
            PreviewMouseDown += OnMouseButtonPressed;
            PreviewMouseMove += OnMouseMoveHitTest;
            PreviewKeyUp += HandleKeyUp;
            LocationChanged += GDRuntimeView_LocationChanged;
            Closed += GDRuntimeView_Closed;
            SizeChanged += GDRuntimeView_SizeChanged;
        }

        /// <summary>
        /// In the viewer, the screen is drawn at the size the operator chose (the resolution menu
        /// of the window's context menu) or at the project's scaling size: objects, fonts and the
        /// canvas are scaled from the project's resolution. The choice applies to screens opened
        /// after it.
        /// </summary>
        private void ApplyViewerScaling(GDocument doc)
        {
            MenuItem resolutions = GenerateResolutionsMenuItem();
            if (resolutions != null)
            {
                ContextMenu = new ContextMenu();
                ContextMenu.Items.Add(resolutions);
            }

            Size target;
            if (ProjectSettingsHandler.AuxScalingModifierWidth > 0 && ProjectSettingsHandler.AuxScalingModifierHeight > 0)
                target = new Size(ProjectSettingsHandler.AuxScalingModifierWidth, ProjectSettingsHandler.AuxScalingModifierHeight);
            else if (ProjectSettingsHandler.UsingScalingModifier)
                target = new Size(ProjectSettingsHandler.ScalingModifierWidth, ProjectSettingsHandler.ScalingModifierHeight);
            else
                return;
            if (ProjectSettingsHandler.ResolutionWidth <= 0 || ProjectSettingsHandler.ResolutionHeight <= 0)
                return;
            double modWidth = target.Width / ProjectSettingsHandler.ResolutionWidth;
            double modHeight = target.Height / ProjectSettingsHandler.ResolutionHeight;
            if (modWidth == 1 && modHeight == 1)
                return;
            foreach (IGraphicObject graphicObject in doc.Items)
            {
                if (graphicObject is GViewElement)
                    continue;
                UpdateSizeLocation(graphicObject, modWidth, modHeight);
                UpdateFontsSize(graphicObject);
            }
            presentationCanvas.Width = doc.WindowSize._Width * modWidth;
            presentationCanvas.Height = doc.WindowSize._Height * modHeight;
        }

        /// <summary>The screen shown.</summary>
        public IDocument Document => document;

        /// <summary>The panel that holds the screen's objects (its background is the screen's).</summary>
        public Canvas PanelContainer => presentationCanvas;

        /// <summary>Window width less canvas width (the frame), measured once the window is shown.</summary>
        public double WidthDifference { get; set; }

        /// <summary>Window height less canvas height (title bar and frame), measured once the window is shown.</summary>
        public double HeightDifference { get; set; }

        /// <summary>True once the window is closing (a cancelled close does not count).</summary>
        public bool IsClosing { get; private set; }

        /// <summary>The name of the tag bound to the screen variable sVar (null when none).</summary>
        public string this[string sVar] => document?.DocLogic?.getScreenTag(sVar)?._Name;

        /// <summary>Lays the window out again with its current size settings.</summary>
        public void UpdateWindowLayout()
        {
            UpdateLayout();
        }

        /// <summary>
        /// Shows a screen window opened from this one (see OpenGraphic): this window becomes its
        /// owner unless KeepOwnerNull. The screen tags were applied when the window was made.
        /// </summary>
        private void OpenGraphic(Window window, Dictionary<string, object> parameters)
        {
            if (window == null)
                return;
            if (!KeepOwnerNull && window != this)
                window.Owner = this;
            if (window is IGWindow gWindow)
                gWindow.ShowWindow();
            else
                window.Show();
        }

        /// <summary>The dock host of a docked runtime window; a window of this version has none.</summary>
        private Xceed.Wpf.AvalonDock.DockingManager winHost;

        /// <summary>The window's position is kept as the one a cached window is shown at again.</summary>
        private void GDRuntimeView_LocationChanged(object sender, EventArgs e)
        {
            if (WindowState != WindowState.Normal)
                return;
            savedLeft = Left;
            savedLeft2 = Top;
        }

        /// <summary>Closing: dialogs and frameless windows cannot be closed by the user; otherwise the window is closing.</summary>
        private void GDRuntimeView_Closing(object sender, CancelEventArgs e)
        {
            GControlLibrary_Closing(sender, e);
            IsClosing = !e.Cancel;
        }
    }
}
