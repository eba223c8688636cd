/*
 * Acts as a draggable WPF thumb for one point of a multi-point graphic object on the designer
 * canvas. The constructors wire the drag events and a context menu. The Loaded handler resolves
 * the owning object, the center thumb and a location snapshot from the visual tree. The menu
 * command removes this thumb's point inside one compound undo step, and the undo entry is recorded
 * before the point is deleted. Because GraphicObject is only set in OnLoaded, the thumb must be
 * loaded before its menu can act.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

using ConfigSuite;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;

using Kernel.Helpers;
using Kernel.Messages;

using Editors;
using Graphics;
using Graphics.Objects;
using Graphics.Objects.Thumbs;
using Graphics.Objects.Properties;

namespace App.Designer.Thumbs
{
    internal partial class CanvasThumbPanel : ControlThumb, IDisposable
    {
        #region Members
        #region Fields
        /// <summary>
        /// Casts the stored object, so it returns null before OnLoaded has run and throws if the
        /// object is not an AbstractGObject.
        /// </summary>
        public AbstractGObject GetOwnerObject() { return (AbstractGObject)this.GraphicObject; }
        private double RotationAngle;
        /// <summary>
        /// Index into the owner's Points list, where -1 means this thumb refers to no point. Every
        /// use checks it against the current Points count first.
        /// </summary>
        public int PointIndex;
        object backgroundBrush;
        object adorner;
        ContentControl OwnerElement;
        IGraphicObject GraphicObject;
        Canvas canvas;
        object dynamicCanvas;
        CenterThumb centerThumb;
        object locationSnapshot;
        System.Windows.Point PivotPoint;
        GPosition dragTracker;
        GLocation SavedLocationValue;
        GSize SavedSizeValue;
        GPosition boundPosition;
        GLocation SavedLocation;
        GSize SavedSize;
        List<GPosition> SavedPoints = new List<GPosition>();
        object ThumbElement;
        double OriginTop;
        double OriginLeft;
        double SavedHeightPoint;
        double SavedWidthPoint;
        double HeightDelta;
        double WidthDelta;
        double CurrentLeft;
        double CurrentTop;
        public object ExtraData;
        object PendingValue;
        object ShapeTranslate;
        bool isDragging;
        List<CanvasThumbPanel> StateStack = new List<CanvasThumbPanel>();
        System.Threading.Timer contextBackup;
        protected ActionCallback layoutRoot;
        bool isPointMode;
        ScrollViewer cursorInfo;
        GView view;
        bool isDisposed;
        #endregion
        #region Marker
        /// <summary>
        /// Returns the rectangle given to the three-argument constructor, or null when another
        /// constructor was used.
        /// </summary>
        public Rectangle Marker
        {
            get { return (Rectangle)ThumbElement; }
        }
        #endregion
        #region CanvasThumbPanel
        /// <summary>
        /// Event subscriptions happen here rather than on load, so they exist exactly once per
        /// instance even if Loaded fires repeatedly.
        /// </summary>
        public CanvasThumbPanel() :
            base()
        {
            Loaded += OnLoaded;
            DragStarted += OnDragStarted;
            DragDelta += HandleDragDelta;
            DragCompleted += OnThumbDragCompleted;
            BuildContextMenu();
        }
        public CanvasThumbPanel(int pointIndex) :
            this()
        {
            PointIndex = pointIndex;
        }
        public CanvasThumbPanel(int pointIndex, Rectangle marker) :
            this(pointIndex)
        {
            this.ThumbElement = marker;
        }
        #endregion
        #region OnLoaded
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // The DataContext must be a ContentControl whose Tag holds the graphic object; the
            // lines below dereference the result without a null check.
            GraphicObject = ((ContentControl)DataContext).Tag as AbstractGObject;
            // Walks up two Grid parents, finds the grid named MarkersGrid and takes its first
            // child as the center thumb. Any other layout makes this line throw.
            centerThumb = (((((this.VisualParent as Grid).Parent as Grid).FindName("MarkersGrid") as Grid).Children[0]) as CenterThumb);
            // WPF can raise Loaded more than once, so an earlier snapshot is disposed before a
            // fresh clone replaces it.
            if (locationSnapshot != null)
            {
                (locationSnapshot as AbstractPropertyContainer).Dispose();
                locationSnapshot = null;
            }
            locationSnapshot = (GraphicObject as AbstractGObject).Location.Clone() as GLocation;
            // The range check skips subscribing when the index is -1 or past the end of the point
            // list.
            if (PointIndex > -1 && PointIndex < (GraphicObject as AbstractGObjectWithPoints).Points.Count)
            {
                (GraphicObject as AbstractGObjectWithPoints).Points[PointIndex].RegisterOnPropertyChanged(HandlePropertyChanged);
            }
        }
        #endregion
        #region BuildContextMenu
        private void BuildContextMenu()
        {
            this.ContextMenu = new ContextMenu();
            this.CreateMenuItem(ConfigSuite.Internationalization.StringTable.GView_ContextMenuItem_RemovePoint);
        }
        #endregion
        #region CreateMenuItem
        private MenuItem CreateMenuItem(string header)
        {
            MenuItem item = new MenuItem();
            // Spaces are stripped because a WPF element Name must be a valid identifier, while the
            // localized header may contain spaces.
            item.Name = header.Replace(" ", "");
            item.Header = header;
            item.Click += OnRemovePointClick;
            this.ContextMenu.Items.Add(item);

            return item;
        }
        #endregion
        #region OnRemovePointClick
        private void OnRemovePointClick(object sender, RoutedEventArgs e)
        {
            // Every menu item is wired to this handler, so it acts only when the clicked header
            // equals the localized remove-point text.
            if (((MenuItem)sender).Header.ToString().CompareTo(ConfigSuite.Internationalization.StringTable.GView_ContextMenuItem_RemovePoint) != 0)
            {
                return;
            }
            // Lines, and objects with two or fewer points, keep their points; an error naming the
            // document and editor is logged instead.
            if (GraphicObject is GLine || GetPointCount() <= 2)
            {
                Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, new MessageData(StringTable.Graphics_Line_CantRemovePoint, (GraphicObject as AbstractGObject).ParentDocument.FullNameDocument, (GraphicObject as AbstractGObject).GetEditorReference()));
                return;
            }
            OwnerElement = this.DataContext as ContentControl;
            // Previous copies are disposed, then location and size are cloned so the undo entry
            // captures the state before removal.
            if (SavedLocation != null)
            {
                (SavedLocation as AbstractPropertyContainer).Dispose();
            }
            SavedLocation = null;
            SavedLocation = (GraphicObject as AbstractGObject).Location.Clone() as GLocation;
            if (SavedSize != null)
            {
                (SavedSize as Editors.AbstractPropertyContainer).Dispose();
            }
            SavedSize = null;
            SavedSize = (GraphicObject as AbstractGObject).Size.Clone() as GSize;
            CacheGeometry();
            CacheRotation();
            (GraphicObject as AbstractGObject).Location.Top.InUndoRedo = true;
            (GraphicObject as AbstractGObject).Location.Left.InUndoRedo = true;
            (GraphicObject as AbstractGObject).Size.Width.InUndoRedo = true;
            (GraphicObject as AbstractGObject).Size.Height.InUndoRedo = true;
            ((GView)OwnerElement.DataContext).BeginCompoundDo();
            // Must run before RemovePoint while the point still exists. For example, with 4 points
            // and index 3, removal leaves Count at 3, the guard 3 < 3 fails, and no undo entry
            // would be made.
            RecordThumbUndo();
            (GetOwnerObject() as AbstractGObjectWithPoints).RemovePoint(this.PointIndex, this);
            RefreshSavedPoints();
            // After removal this thumb no longer owns a point, so later range checks skip it.
            PointIndex = -1;
            GetOwnerObject().MoveMarkers();
            ((GView)OwnerElement.DataContext).EndCompoundDo();
            // The thumb is recalculated only after the markers have moved and the compound step
            // has closed. The InUndoRedo flags are cleared last, after the final location and size
            // update.
            CalculateThumb();
            (GetOwnerObject() as AbstractGObjectWithActionRotatable).UpdateTranslateOffset();
            (GetOwnerObject() as AbstractGObjectWithPoints).UpdateLocationAndSize(this.CurrentLeft, this.CurrentTop, true);
            (GraphicObject as AbstractGObject).Location.Top.InUndoRedo = false;
            (GraphicObject as AbstractGObject).Location.Left.InUndoRedo = false;
            (GraphicObject as AbstractGObject).Size.Width.InUndoRedo = false;
            (GraphicObject as AbstractGObject).Size.Height.InUndoRedo = false;
        }
        #endregion
        #region RecordThumbUndo
        private void RecordThumbUndo()
        {
            // Does nothing for index -1 or a stale index.
            if (PointIndex > -1 && PointIndex < (GraphicObject as AbstractGObjectWithPoints).Points.Count)
            {
                GPosition position;
                position = (GraphicObject as AbstractGObjectWithPoints).Points[PointIndex];
                List<object> undoData = new List<object>();
                // The list is positional: point coordinates, index, a clone of the saved location,
                // then a clone of the translate transform. Cloning keeps the entry independent of
                // later edits to these fields.
                undoData.Add(new Point(position._X, position._Y));
                undoData.Add(this.PointIndex);
                undoData.Add((this.SavedLocation as GLocation).Clone() as GLocation);
                undoData.Add((PendingValue as TranslateTransform).Clone());
                ((GView)((FrameworkElement)OwnerElement).DataContext).CreateThumbUndoRedo(GraphicObject as IGraphicObject, undoData, this);
                undoData.Clear();
                undoData = null;
                position = null;
            }
        }
        #endregion
        #endregion
    }
}
