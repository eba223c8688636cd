using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using Editors;
using Graphics.Controls;
using Graphics.Mementos;
using Graphics.Objects;
using Graphics.Objects.Properties;
using Kernel.Helpers;

namespace Graphics
{
    /// <summary>
    /// The view's state (the fields the other GView pieces share) and its construction.
    /// </summary>
    public partial class GView : Grid, IView, ISelectable, IDisposable, INotifyPropertyChanged
    {
        #region Document and objects
        private GDocument _document;
        private GDocument m_oDocItem;
        internal GViewElement m_oViewElement;
        private GraphicsDocProperty _oGraphicsDocProperty;
        private UserObjectDocProperty _oUserObjectDocProperty;
        /// <summary>The document, its view element and its objects, indexed by the undo records.</summary>
        private List<object> m_oGraphicsArray;
        private GraphicsUndoRedoHistory<List<object>> m_oUndoRedoHistory;
        private GOCreateTool m_oGOCreateTool;
        private ObservableCollection<GraphicItem> m_oGraphicObjects = new ObservableCollection<GraphicItem>();
        /// <summary>The script interfaces whose members the script editor offers for an object.</summary>
        private static readonly List<Type> ObjectsType = typeof(GView).Assembly.GetTypes()
            .Where(t => t.IsInterface && t.Namespace == typeof(Objects.ScriptObjects.IGWindow).Namespace).ToList();
        #endregion

        #region Selection
        private List<IGraphicObject> m_oSelectedObjects = new List<IGraphicObject>();
        private GViewSelectedItems m_oCommonProperties = new GViewSelectedItems();
        private IGraphicObject m_oOutsideSelectedObject;
        private IGraphicObject m_oSelectedOnMouseDown;
        private Rectangle m_oRectangleSelection;
        private bool isSelectionComboView;
        private FrameworkElement _lastReferencedObject;
        private FrameworkElement FrameworkDownUp;
        private Point DownHitPoint;
        private int _clickedMarker;
        private int mouseRelativeTo;
        #endregion

        #region Mouse, move and size state
        private bool m_bMoving;
        private bool m_bSizing;
        private bool m_bRotating;
        private bool m_bSelecting;
        private bool m_bDuplicating;
        private bool m_bPanning;
        private bool m_bMouseCapturing;
        private bool m_bAutomaticResizing;
        private bool mouseMoving;
        private bool resizingByMouse;
        private bool isMouseOutOfLimit;
        private bool isMovingUndraggable;
        private bool byArrows;
        private bool prePanPending;
        private bool panModeMouse;
        private Point startmovepoint;
        private Point endmovepoint;
        private Point mouseOffset;
        private Point panMarkerPosition;
        private FrameworkElement panMarker;
        private double m_dLastOffsetX;
        private double m_dLastOffsetY;
        private double vOffset;
        private double hOffset;
        private Dictionary<IGraphicObject, Point> _mouseInitialPoint = new Dictionary<IGraphicObject, Point>();
        /// <summary>The canvas edges an object being moved touches (see DynamicCanvas.ValidateObjectLocation).</summary>
        private Dictionary<ViewEdge, bool> edges = Enum.GetValues(typeof(ViewEdge)).Cast<ViewEdge>().Distinct().ToDictionary(e => e, e => false);
        private List<GSize> m_oOriginalSize = new List<GSize>();
        private List<GLocation> m_oOriginalLocation = new List<GLocation>();
        private GPosition m_oOriginalPointPosition;
        private RotateTransform m_oRotateTransform;
        private Cursor rotateCursor;
        private Timer whileTimer;
        private OnMouseWhile MouseWhile;
        private TimeSpan m_IgnoreEventTime;

        /// <summary>Step of an automatic scroll while an object is dragged against an edge.</summary>
        public double ScrollMovementLimit = 10d;
        /// <summary>Factor applied to ScrollMovementLimit while resizing.</summary>
        public double ResizeMultiplier = 1d;
        #endregion

        #region Clipboard
        private bool pasting;
        private bool isPastingByKeyBoard;
        private Point? lastReference;
        private string lastAction;
        #endregion

        #region Script editor
        private string m_sPreviousText;
        private string m_sCodeName;
        private System.Threading.Timer Clock;
        private ContentControl oUpdateDataControl;
        private Kernel.Messages.GraphicEditorReference m_graphicReference;
        private Kernel.Messages.GraphicEditorReference m_LateHighlightGraphics;
        private bool m_bHasInitializedView;
        private bool changeFocusToCB;
        #endregion

        #region Layout
        private Button m_SelectedButton;
        private Grid grid;
        private bool _swapped;
        private int _rowCanvas = 0;
        private int _rowScript = 2;
        private bool? hasLoaded;
        private XamlAnimatedGif.BrushAnimator gifAnimator;
        private static Brush k_ButtonUnselectedBackground;
        private static Brush k_ButtonUnselectedForeground;
        private static Brush k_ButtonSelectedBackground;
        private static Brush k_ButtonSelectedForeground;
        private readonly DependencyPropertyDescriptor HorizontalScrollBarVisibility =
            DependencyPropertyDescriptor.FromProperty(ScrollViewer.ComputedHorizontalScrollBarVisibilityProperty, typeof(ScrollViewer));
        private readonly DependencyPropertyDescriptor VerticalScrollBarVisibility =
            DependencyPropertyDescriptor.FromProperty(ScrollViewer.ComputedVerticalScrollBarVisibilityProperty, typeof(ScrollViewer));
        #endregion

        #region HTML export (one export at a time, for every view)
        private static bool isSavingHTMLDoc;
        private static CancellationTokenSource tokenSource;
        private static CancellationToken token;
        private static StartSaveHTMLDocsHandler StartSaveHTMLDocsEvent;
        private static UpdateSaveHTMLDocsHandler UpdateSaveHTMLDocsEvent;
        #endregion

        #region Handlers set by the host
        private EventHandler loadedHandler;
        private EventHandler savedHandler;
        private PropertyChangedEventHandler propertyChangedHandler;
        private MouseButtonEventHandler changeViewHandler;
        private SelectDocPropertiesHandler selectDocPropertiesCallback;

        /// <summary>Raised when the document's own properties are to be shown.</summary>
        public event SelectDocPropertiesHandler SelectDocPropertiesEvent
        {
            add { selectDocPropertiesCallback += value; }
            remove { selectDocPropertiesCallback -= value; }
        }

        /// <summary>Unchecks the host's ribbon tool buttons once a tool is done.</summary>
        public event UnCheckRibbon ribbonCleanup;
        /// <summary>Asks the host whether the document's logic has errors.</summary>
        public event LogicObjectsHasErrorHandler logicErrorCheck;
        /// <summary>Lets the other views drop their paste anchor (copy in this view).</summary>
        public event ClearReferenceEventHandler clearReferenceHandler = delegate { };
        /// <summary>Moves the documents' images to the given folder (set by the host).</summary>
        public static UpdateImagesFolderHandler UpdateImageFolder = delegate { };
        #endregion

        /// <summary>The properties shared by the selected objects.</summary>
        public GViewSelectedItems CommonProperties
        {
            get { return m_oCommonProperties; }
        }

        /// <summary>The zoom of the design surface (bound by the canvas' scale).</summary>
        public double CanvasZoomLevel
        {
            get { return ZoomControler == null ? 1d : ZoomControler.ZoomLevel; }
        }

        /// <summary>
        /// An empty view (used to answer style look-ups when no view is registered).
        /// </summary>
        public GView()
        {
            InitializeComponent();
            DataContext = this;
        }

        /// <summary>
        /// The view of a document: builds the surface, loads the document's objects and shows
        /// the design mode.
        /// </summary>
        public GView(GDocument oDocument) : this()
        {
            m_oDocItem = oDocument;
            Document = oDocument;

            offsetPanel.ChildCanvas = topCanvas;
            topCanvas.Width = _document.WindowSize._Width;
            topCanvas.Height = _document.WindowSize._Height;
            offsetPanel.MaxWidth = topCanvas.Width * 3;
            offsetPanel.MaxHeight = topCanvas.Height * 3;
            topCanvas.Background = _document.Background;

            m_oRectangleSelection = new Rectangle
            {
                Stroke = Brushes.Gray,
                StrokeThickness = 1,
                StrokeDashArray = new DoubleCollection { 2, 2 },
                Width = 0,
                Height = 0
            };
            topCanvas.Children.Add(m_oRectangleSelection);
            panMarker = new Ellipse { Width = 16, Height = 16, Stroke = Brushes.Black, Fill = Brushes.Transparent, IsHitTestVisible = false };

            m_oGOCreateTool = new GOCreateTool(topCanvas, this);

            ZoomControler.PropertyChanged += ZoomControlerPropertyChangedEventHandler;
            m_oCommonProperties.CanCleanTempMementoEvent += GViewSelectedItems_CanCleanTempMemento;
            _document.WindowResizeEvent += GView_WindowResize;
            Objects.Thumbs.RotateThumb.AdjustPanelEvent += AdjustPanel;
            LanguageHelper.RegisterUpdateGraphicsOpened(LanguageHelper_UpdateGraphicsOpenedEvent);

            createContextMenu();
            InitObjects();

            if (ConfigSuite.ProjectSettings.ProjectSettingsHandler.ShowGrid)
                addGrid();

            ShowDesign();
        }
    }
}
