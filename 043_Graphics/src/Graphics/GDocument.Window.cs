using System.ComponentModel;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Media;
using Graphics.Objects.Properties;

namespace Graphics
{
    /// <summary>
    /// The window options of a screen (as the document properties grid shows them) and its
    /// background. A change is raised under the option's name.
    /// </summary>
    public partial class GDocument
    {
        [DataMember(Name = "StartMaximized")] private bool startMaximized;
        [DataMember(Name = "Dialog")] private bool dialog;
        [DataMember(Name = "ShowHeaderButtons")] private bool showHeaderButtons = true;
        [DataMember(Name = "Move")] private bool move = true;
        [DataMember(Name = "HorizontalScroll")] private bool horizontalScroll;
        [DataMember(Name = "VerticalScroll")] private bool verticalScroll;
        [DataMember(Name = "SingleWindow")] private bool singleWindow;
        [DataMember(Name = "ShowInTaskBar")] private bool showInTaskbar = true;
        [DataMember(Name = "FullScreen")] private bool fullScreen;
        [DataMember(Name = "IncludeBackground")] private bool includeBackground = true;
        [DataMember(Name = "BlockInDashboards")] private bool blockInDashboards;
        [DataMember(Name = "ResizeMode")] private GraphicsDocProperty.GraphicResizeMode resizeMode = GraphicsDocProperty.GraphicResizeMode.CanResize;
        [DataMember(Name = "WindowStyle")] private GraphicsDocProperty.GraphicWindowStyle windowStyle = GraphicsDocProperty.GraphicWindowStyle.ThreeDBorderWindow;
        [DataMember(Name = "WindowType")] private WindowType windowType;
        [DataMember(Name = "WindowLocationSetting")] private GraphicsDocProperty.GraphicWindowStartupLocation startupLocation;
        [DataMember(Name = "IsModal")] private bool isModal;
        [DataMember(Name = "IsTopmost")] private bool isTopmost;
        [DataMember(Name = "IsPopup")] private bool isPopup;
        [DataMember(Name = "IsStartupScreen")] private bool isStartupScreen;
        [DataMember(Name = "HideTitleBar")] private bool hideTitleBar;
        [DataMember(Name = "CanMinimize")] private bool canMinimize = true;
        [DataMember(Name = "CanMaximize")] private bool canMaximize = true;
        [DataMember(Name = "AllowsTransparency")] private bool allowsTransparency;
        [DataMember(Name = "Description")] private string description;
        /// <summary>The background colour, saved as text (#AARRGGBB) from backgroundBrush.</summary>
        [DataMember(Name = "BackgroundColor")] private string backgroundColor = "#FFFFFFFF";
        [DataMember(Name = "BackgroundPictureUri")] private string backgroundPictureUri;
        /// <summary>The background: an ImageBrush (its picture is loaded by the view) or a colour.</summary>
        private Brush backgroundBrush;

        private bool Set<T>(ref T field, T value, string name)
        {
            if (Equals(field, value))
                return false;
            field = value;
            SetChanged(name);
            return true;
        }

        [Browsable(false)] public GExpr Title => titleExpr ??= new GExpr();
        [Browsable(false)] public GPropCache Cache => propCache ??= new GPropCache();
        [Browsable(false)] public bool StartMaximized { get => startMaximized; set => Set(ref startMaximized, value, nameof(StartMaximized)); }
        [Browsable(false)] public bool Dialog { get => dialog; set => Set(ref dialog, value, nameof(Dialog)); }
        [Browsable(false)] public bool ShowHeaderButtons { get => showHeaderButtons; set => Set(ref showHeaderButtons, value, nameof(ShowHeaderButtons)); }
        [Browsable(false)] public bool Move { get => move; set => Set(ref move, value, nameof(Move)); }
        [Browsable(false)] public bool HorizontalScroll { get => horizontalScroll; set => Set(ref horizontalScroll, value, nameof(HorizontalScroll)); }
        [Browsable(false)] public bool VerticalScroll { get => verticalScroll; set => Set(ref verticalScroll, value, nameof(VerticalScroll)); }
        [Browsable(false)] public bool SingleWindow { get => singleWindow; set => Set(ref singleWindow, value, nameof(SingleWindow)); }
        [Browsable(false)] public bool ShowInTaskBar { get => showInTaskbar; set => Set(ref showInTaskbar, value, nameof(ShowInTaskBar)); }
        [Browsable(false)] public bool FullScreen { get => fullScreen; set => Set(ref fullScreen, value, nameof(FullScreen)); }
        [Browsable(false)] public bool IncludeBackground { get => includeBackground; set => Set(ref includeBackground, value, nameof(IncludeBackground)); }
        [Browsable(false)] public bool BlockInDashboards { get => blockInDashboards; set => Set(ref blockInDashboards, value, nameof(BlockInDashboards)); }
        [Browsable(false)] public GraphicsDocProperty.GraphicResizeMode ResizeMode { get => resizeMode; set => Set(ref resizeMode, value, nameof(ResizeMode)); }
        [Browsable(false)] public GraphicsDocProperty.GraphicWindowStyle WindowStyle { get => windowStyle; set => Set(ref windowStyle, value, nameof(WindowStyle)); }
        [Browsable(false)] public WindowType WindowType { get => windowType; set => Set(ref windowType, value, nameof(WindowType)); }
        [Browsable(false)] public GraphicsDocProperty.GraphicWindowStartupLocation WindowLocationSetting { get => startupLocation; set => Set(ref startupLocation, value, nameof(WindowLocationSetting)); }

        /// <summary>Set while the screen is being loaded into the cache (not shown).</summary>
        [Browsable(false)] public bool IsCaching { get; set; }

        /// <summary>The background brush (an ImageBrush when BackgroundPictureUri is set).</summary>
        [Browsable(false)]
        public Brush Background
        {
            get => backgroundBrush ??= CreateBackgroundBrush();
            set
            {
                if (backgroundBrush == value)
                    return;
                backgroundBrush = value;
                SetChanged(nameof(Background));
            }
        }

        private Brush CreateBackgroundBrush()
        {
            if (!string.IsNullOrEmpty(backgroundPictureUri))
                return new ImageBrush();
            try
            {
                return (Brush)new BrushConverter().ConvertFromString(backgroundColor ?? "#FFFFFFFF");
            }
            catch (System.FormatException)
            {
                return Brushes.White;
            }
        }

        [OnSerializing]
        private void OnSerializingBackground(StreamingContext context)
        {
            if (backgroundBrush is SolidColorBrush solid)
                backgroundColor = solid.Color.ToString();
        }

        [Browsable(false)]
        public string BackgroundPictureUri { get => backgroundPictureUri; set => Set(ref backgroundPictureUri, value, nameof(BackgroundPictureUri)); }

        /// <summary>The file of the background picture (BackgroundPictureUri as a path).</summary>
        [Browsable(false)]
        public string PathBackgroundPicture => string.IsNullOrEmpty(backgroundPictureUri) ? string.Empty : backgroundPictureUri.Replace("file:///", string.Empty);

        /// <summary>Set when a validation or the HTML export found a fault in the screen.</summary>
        [Browsable(false)]
        public bool HasError { get; set; }
    }
}
