/*
 * Keeps a shape's bounding box (Location and Size) in step with its list of vertex points, in both
 * directions. When points change, PointsChanged and UpdateLocationAndSize derive left/top from the
 * smallest coordinates and width/height from the span. When a user changes Location,
 * OnLocationOrSizeChanged shifts every point through setPoints. The _canSetPoints and
 * _updatingSize flags stop each direction from feeding back into the other. Deserialization turns
 * points stored relative to Location back into absolute ones and keeps a snapshot that
 * SetObjectInitValues later restores; the class also writes SVG point data for HTML export and
 * validates each point.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Windows;
using WPFHelpers.Collections;
using Graphics.Objects.Properties;
using System.Windows.Documents;
using System.Windows.Controls;
using System.Linq;
using Kernel.Messages;
using Kernel.Logic;
using System.Collections.Specialized;

namespace Graphics.Objects
{
    /// <summary>
    /// Base for shapes defined by a list of GPosition vertices. The data contract persists the
    /// points and the repositioned flag; the in-progress flags and the localPoints snapshot are not
    /// serialized.
    /// </summary>
    [DataContract(Name = "AbstractGObjectWithPoints", Namespace = "Graphics.Objects")]
    public abstract class AbstractGObjectWithPoints : AbstractGObjectWithActionRotatable
    {
        #region Data Members

        /// <summary>
        ///Points of the object
        /// </summary>
        [DataMember(Name = "Points")]
        PHIObservableCollectionWpf<GPosition> _points;

        /// <summary>
        /// If true the points have been saved relative to the location and need to be moved back
        /// </summary>
        [DataMember(Name = "PointsRepositioned")]
        bool _pointsRepositioned;

        /// <summary>
        /// True while the size is being updated from the points
        /// </summary>
        bool _updatingSize;

        /// <summary>
        /// Private property
        /// </summary>
        private bool _canSetPoints;

        /// <summary>
        /// Use to save the locations points when object are deserialized
        /// </summary>
        List<GPosition> localPoints;

        #endregion

        #region Constructors

        /// <summary>
        /// Each concrete shape builds its own element; MoveMarkers only lays it out when it is a
        /// ContentControl.
        /// </summary>
        protected abstract override FrameworkElement CreateComponent();

        /// <summary>
        /// DataContractSerializer does not run constructors, so a deserialized instance gets its
        /// collection from the stream and has _canSetPoints false until LoadComponentDataEx sets
        /// it.
        /// </summary>
        public AbstractGObjectWithPoints()
        {
            _points = new PHIObservableCollectionWpf<GPosition>();
            // Starts true, so a Location change made through OnLocationOrSizeChanged translates
            // all points.
            _canSetPoints = true;
        }

        #endregion

        #region Properties

        /// <summary>
        /// When false, a Location change moves the component without translating the points.
        /// </summary>
        [Browsable(false)]
        public bool CanSetPoints
        {
            get { return _canSetPoints; }
            set { _canSetPoints = value; }
        }

        /// <summary>
        /// Read once in OnDeserialized to decide whether stored points are offsets from Location.
        /// </summary>
        [Browsable(false)]
        public bool PointsRepositioned
        {
            get { return _pointsRepositioned; }
            set { _pointsRepositioned = value; }
        }

        /// <summary>
        /// The PointsChanged handler is registered in SetNotificationChange on whichever collection
        /// is held at that time.
        /// </summary>
        [Browsable(false)]
        public PHIObservableCollectionWpf<GPosition> Points
        {
            get { return _points; }
            set { _points = value; }
        }

        #endregion

        #region Methods

        #region Position

        #region GetPosition

        #region UpdateLocationAndSize

        /// <summary>
        /// Updates the Left and Top properties of the object and moves it so that it
        /// is positioned in the coordinates of its points.
        /// The size is only updated if the width or the height have changed
        /// </summary>
        public void UpdateLocationAndSize()
        {
            // Location is about to be written from the points, so setPoints must not run on that
            // change and shift the points again.
            _canSetPoints = false;

            // Left and top are the smallest X and Y over all points, e.g. points (10,40) and
            // (30,20) give Location (10,20).
            Location._Left = getLeft();
            Location._Top = getTop();

            // Null when there is no parent group; otherwise the summed locations of the enclosing
            // GGrouping chain.
            var offset = GetGroupOffset();

            if (offset != null)
                MoveMarkers(offset._Left, offset._Top);
            else
                MoveMarkers(0, 0);

            // Raised while _canSetPoints is still false, so any handling of this notification
            // leaves the points untouched.
            SetChanged("Location");

            _canSetPoints = true;

            // With the points above the span is 20 by 20; Size is written and notified only when
            // it differs.
            if (Size._Width != getWidth() || Size._Height != getHeight())
            {
                // OnLocationOrSizeChanged ignores Size changes while this is set, so
                // RecalculatePoints is not run for a size that came from the points themselves.
                _updatingSize = true;

                Size._Width = getWidth();
                Size._Height = getHeight();
                SetChanged("Size");

                _updatingSize = false;
            }
        }

        /// <summary>
        /// Updates the Left and Top properties of the object and moves it so that it
        /// is positioned in the specified point.
        /// The size is only updated if the width or the height have changed
        /// It could set the points or not
        /// </summary>
        public void UpdateLocationAndSize(double newLeft, double newTop, bool setPoints)
        {
            // True lets the Location change translate every point by the delta through setPoints;
            // false moves only the box, as SetPointPosition needs after placing a point itself.
            _canSetPoints = setPoints;

            Location._Left = newLeft;
            Location._Top = newTop;
            SetChanged("Location");

            // Restored right after the notification, so later Location edits move the points
            // again.
            _canSetPoints = true;

            if (Size._Width != getWidth() || Size._Height != getHeight())
            {
                _updatingSize = true;

                Size._Width = getWidth();
                Size._Height = getHeight();
                SetChanged("Size");

                _updatingSize = false;
            }

            // Here the markers move after Size is refreshed, so the component gets the new size.
            var offset = GetGroupOffset();

            if (offset != null)
                MoveMarkers(offset._Left, offset._Top);
            else
                MoveMarkers(0, 0);
        }

        #endregion

        /// <summary>
        /// While Preview is set, OnLocationOrSizeChanged ignores Location and Size changes, so
        /// neither the points nor the markers follow a preview.
        /// </summary>
        public void StartPreview()
        {
            Location.Preview = true;
            Size.Preview = true;
        }

        public void StopPreview()
        {
            Location.Preview = false;
            Size.Preview = false;
        }

        /// <summary>
        /// Updates the left, top, width and height expressions of the Graphic Object while previewing
        /// </summary>
        /// <param name="newLeft"></param>
        /// <param name="newTop"></param>
        public void PreviewLocationAndSize(double newLeft, double newTop)
        {
            // Does nothing unless both Location and Size are in preview mode.
            if (!Location.Preview || !Size.Preview)
                return;

            // A left bound to a tag expression is kept; otherwise it becomes a whole-number
            // string, e.g. 12.6 gives "13".
            if (Location._LeftTag.LogicalExpr == null || !Location._LeftTag.LogicalExpr.HasTagExpression)
            {
                Location._LeftTag.Expression = newLeft.ToString("F0");
            }

            if (Location._TopTag.LogicalExpr == null || !Location._TopTag.LogicalExpr.HasTagExpression)
            {
                Location._TopTag.Expression = newTop.ToString("F0");
            }

            // Width and height come from the current span of the points, not from the arguments.
            if (Size._Width != getWidth() || Size._Height != getHeight())
            {
                Size._WidthTag.Expression = getWidth().ToString("F0");
                Size._HeightTag.Expression = getHeight().ToString("F0");
            }
        }

        #region Left, top, width, height

        /// <summary>
        /// Returns the min X value of the points 
        /// it could not be the left of the object if its move with the points
        /// </summary>
        public double getLeft()
        {
            // An empty list gives -1, which setPoints then uses as the current left.
            if (Points.Count <= 0)
                return -1;

            var minX = Points[0]._X;

            foreach (var point in Points)
            {
                if(point._X < minX)
                    minX = point._X;
            }

            return minX;
        }

        /// <summary>
        /// Returns the min Y valueo of the points 
        /// it could not be the top of the object if its move with the points 
        /// </summary>
        public double getTop()
        {
            if (Points.Count <= 0)
                return -1;

            var minY = Points[0]._Y;

            foreach (var point in Points)
            {
                if (point._Y < minY)
                    minY = point._Y;
            }

            return minY;
        }

        /// <summary>
        /// Gives the largest X, i.e. the right edge in absolute coordinates, not a width; -1 when
        /// empty.
        /// </summary>
        public double getWidthPoint()
        {
            if (Points.Count <= 0)
                return -1;

            double maxWidth = Points[0]._X;

            foreach (var point in Points)
                if (point._X > maxWidth)
                    maxWidth = point._X;

            return maxWidth;
        }
       
        /// <summary>
        /// Gives the largest Y, the bottom edge in absolute coordinates; -1 when empty.
        /// </summary>
        public double getHeightPoint()
        {
            if (Points.Count <= 0)
                return -1;

            var maxHeight = Points[0]._Y;

            foreach (var point in Points)
                if (point._Y > maxHeight)
                    maxHeight = point._Y;

            return maxHeight;
        }

        /// <summary>
        /// Returns the width of the object from his left to the max point value in X
        /// </summary>
        public double getWidth()
        {
            // An empty list gives 0 here, unlike the -1 from getLeft.
            if (Points.Count <= 0)
                return 0;

            var maxWidth = Points[0]._X;

            foreach (var point in Points)
                if (point._X > maxWidth)
                    maxWidth = point._X;

            // Width is max X minus min X; when every point shares one X, as in (5,0) and (5,50),
            // it returns 1 so the size never collapses to zero.
            if (maxWidth - getLeft() != 0)
                return maxWidth - getLeft();

            return 1;
        }

        /// <summary>
        /// Returns the height of the object from his top to the max point value in Y
        /// </summary>
        public double getHeight()
        {
            if (Points.Count <= 0)
                return 0;

            var maxHeight = Points[0]._Y;

            foreach (var point in Points)
                if (point._Y > maxHeight)
                    maxHeight = point._Y;

            // Same rule for height: points all on one Y, a horizontal line, give 1.
            if (maxHeight - getTop() != 0)
                return maxHeight - getTop();

            return 1;
        }

        #endregion

        #endregion

        #region SetPosition

        /// <summary>
        /// Moves the whole shape so its minimum corner lands on the given location, keeping its
        /// form; e.g. points with min (10,20) and a new Location (15,20) get X += 5 and keep their
        /// Y.
        /// </summary>
        public void setPoints(GLocation value)
        {
            var myLeft = getLeft();

            // Each axis is shifted only when it differs, so an unchanged axis leaves the points as
            // they are.
            if (myLeft != value._Left)
            {
                foreach (var point in Points)
                    point._X += value._Left - myLeft;
            }

            // Computed after the X shift, which does not affect the Y values.
            var myTop = getTop();

            if (myTop != value._Top)
            {
                foreach (var point in Points)
                    point._Y += value._Top - myTop;
            }
        }

        #endregion

        /// <summary>
        /// Returns the index where the clicked point should be inserted.
        /// If the clicked point is not on a segment, returns the index after the nearest point
        /// </summary>
        public int GetNextPoint(Point clickedPoint, AbstractGObjectWithPoints oObject)
        {
            // The stroke thickness widens the line test by half of it on each side.
            var thickness = (oObject is GPolyLine) ? ((GPolyLine)oObject).Thickness.Thickness : ((GPolygon)oObject).Thickness.Thickness;
            // A large start value so the first vertex always becomes the nearest.
            var minDistance = 99999999d;
            var nearest = 0;

            for (var counter = 0; counter < Points.Count; counter++)
            {
                // The last point pairs with the first, so the closing segment is tested as well.
                var next = (counter == Points.Count - 1) ? 0 : counter + 1;
                var current = Points[counter];
                var following = Points[next];

                // Tracks the nearest vertex by straight-line distance as the fallback answer.
                var distance = Math.Sqrt(Math.Pow(clickedPoint.X - current._X, 2d) + Math.Pow(clickedPoint.Y - current._Y, 2d));
                if (distance < minDistance)
                {
                    minDistance = distance;
                    nearest = counter;
                }

                // A vertical segment gives an infinite slope; two equal points give NaN, which
                // makes onLine false.
                var slope = (following._Y - current._Y) / (following._X - current._X);
                // The intercept is taken through the segment's first point, so the line test
                // below checks whether the clicked point lies on the segment's line.
                var intercept = current._Y - slope * current._X;

                // Vertical and horizontal segments pass outright and rely on the box test below;
                // others compare the rounded Y on the line and on lines offset by half the
                // thickness, e.g. segment (0,0) to (10,10) with thickness 4 accepts a click at
                // (5,7) because 7 equals 5 plus 2.
                var onLine = double.IsInfinity(slope) || slope == 0d
                    || Math.Round(clickedPoint.Y) == Math.Round(slope * clickedPoint.X + intercept)
                    || Math.Round(clickedPoint.Y) == Math.Round(slope * clickedPoint.X + intercept + thickness / 2d)
                    || Math.Round(clickedPoint.Y) == Math.Round(slope * clickedPoint.X + intercept - thickness / 2d);

                // The click must lie within the segment's bounding box in either direction; for a
                // horizontal segment the Y range collapses, so the click Y must equal the segment
                // Y.
                var insideX = (clickedPoint.X >= current._X && clickedPoint.X <= following._X) || (clickedPoint.X <= current._X && clickedPoint.X >= following._X);
                var insideY = (clickedPoint.Y >= current._Y && clickedPoint.Y <= following._Y) || (clickedPoint.Y <= current._Y && clickedPoint.Y >= following._Y);

                // Returning the index after the segment's first point inserts the new point
                // between it and its neighbour; for the closing segment this is Count, an append.
                if (onLine && insideX && insideY)
                    return counter + 1;
            }

            // With no points nearest stays 0 and this fails, so 0 is returned.
            if (nearest + 1 <= Points.Count)
                return nearest + 1;

            return Points.Count;
        }

        /// <summary>
        /// Adds a new point to the polyLine or Polygon at the given index
        /// and returns this object
        /// </summary>
        public virtual object AddPoint(int _clickedMarker, FrameworkElement _lastReferencedObject, Point clickedPoint)
        {
            // The new point uses the click coordinates as they are, in the same space as the other
            // points.
            GPosition t1 = new GPosition();
            t1._X = clickedPoint.X;
            t1._Y = clickedPoint.Y;

            // The insert changes the collection, which reaches PointsChanged when that handler is
            // registered and refreshes the bounds.
            Points.Insert(_clickedMarker, t1);
            return this;
        }

        /// <summary>
        /// Removes the point at the given index from the polyLine or the Polygon
        /// and returns this object
        /// </summary>
        public virtual object RemovePoint(int _clickedMarker, FrameworkElement _lastReferencedObject)
        {
            // The index must be in range; the removal also reaches PointsChanged.
            Points.RemoveAt(_clickedMarker);
            return this;
        }

        /// <summary>
        /// Set the position and shape for the specified point
        /// </summary>
        public void SetPointPosition(int clickedMarker, GPosition position, GLocation location)
        {
            // Each coordinate is written and followed by RecalculatePoints only when it actually
            // changes.
            if (Points[clickedMarker]._X != position._X)
            {
                Points[clickedMarker]._X = position._X;
                RecalculatePoints();
            }

            if (Points[clickedMarker]._Y != position._Y)
            {
                Points[clickedMarker]._Y = position._Y;
                RecalculatePoints();
            }

            // Passing false keeps the Location change from translating the points that were just
            // placed.
            UpdateLocationAndSize(location._Left, location._Top, false);
        }

        protected override void LoadComponentDataEx(int numberOfMarkers)
        {
            try
            {
                // Layout is skipped when running on a thread named SaveHTMLThread or during a
                // project migration; any exception while checking this also skips it.
                if (System.Threading.Thread.CurrentThread.Name == "SaveHTMLThread" || ConfigSuite.Configuration.Version.MigratingProject)
                    return;
            }
            catch
            {
                return;
            }

            // The bounds are taken from the points, and the width and height editors are disabled
            // because size follows the points.
            Location._Left = getLeft();
            Location._Top = getTop();
            Size._Width = getWidth();
            Size._Height = getHeight();
            Size.Width.IsEnabled = false;
            Size.Height.IsEnabled = false;
            // Needed for deserialized objects, which did not run the constructor that sets this
            // flag.
            _canSetPoints = true;
            base.LoadComponentDataEx(numberOfMarkers);
        }

        public override void MoveMarkers(double offsetX = 0, double offsetY = 0)
        {
            // Only a ContentControl component is laid out.
            if (!(Component is System.Windows.Controls.ContentControl))
                return;

            Component.Height = Size._Height;
            Component.Width = Size._Width;

            Canvas.SetLeft(Component, Location._Left);
            Canvas.SetTop(Component, Location._Top);

            if (ContentControlComponent == null)
                return;

            ((Canvas)_contentControlComponent.Parent).Height = Size._Height;
            ((Canvas)_contentControlComponent.Parent).Width = Size._Width;
            // The content sits at minus the location inside a parent canvas placed at plus the
            // location, so absolute point coordinates draw inside the box; with Location (10,20) a
            // point at (10,20) lands on the parent's top-left corner.
            Canvas.SetLeft(_contentControlComponent, -Location._Left);
            Canvas.SetTop(_contentControlComponent, -Location._Top);
            Canvas.SetLeft((_contentControlComponent.Parent as Canvas), Location._Left);
            Canvas.SetTop((_contentControlComponent.Parent as Canvas), Location._Top);
        }

        #region Position Function

        /// <summary>
        /// Keeps the current left and translates the points to the new top.
        /// </summary>
        public void SetObjectTop(AbstractGObjectWithPoints obj, double top)
        {
            UpdateLocationAndSize(getLeft(), top, true);
        }

        /// <summary>
        /// Keeps the current top and translates the points to the new left.
        /// </summary>
        public void SetObjectLeft(AbstractGObjectWithPoints obj, double left)
        {
            UpdateLocationAndSize(left, getTop(), true);
        }

        #endregion

        public override bool SetNotificationChange()
        {
            base.SetNotificationChange();

            // Point edits are tracked only outside application validation.
            if (!LogicalCompiler.ValidatingApplication)
                _points.RegisterOnCollectionChanged(PointsChanged);
            return true;
        }

        /// <summary>
        /// Compares the snapshot taken in OnDeserialized with the points after base initialization,
        /// and copies the snapshot back when they differ.
        /// </summary>
        public override void SetObjectInitValues()
        {
#pragma warning disable IDE0017 // Simplificar la inicialización de objetos
            bool pointsWithChanges = false;
#pragma warning restore IDE0017 // Simplificar la inicialización de objetos

            base.SetObjectInitValues();

            // A different count alone counts as a change, without comparing coordinates.
            if (localPoints.Count != Points.Count)
                pointsWithChanges = true;
            else
            {
                for (var counter = 0; counter < localPoints.Count; counter++)
                {
                    var localPoint = localPoints[counter];
                    GPosition currentPoint;

                    if (Points.Count > counter)
                        currentPoint = Points[counter];
                    else
                        continue;

                    // HasSizeLocationDifference decides per coordinate; the first difference stops
                    // the scan.
                    if (HasSizeLocationDifference(localPoint._X, currentPoint._X) || HasSizeLocationDifference(localPoint._Y, currentPoint._Y))
                    {
                        pointsWithChanges = true;
                        break;
                    }
                }
            }

            if (!pointsWithChanges)
                return;

            // Copies the snapshot in order and appends new points when the current list is
            // shorter; current points beyond the snapshot's length are left in place.
            for (var counter = 0; counter < localPoints.Count; counter++)
            {
                var oldPoint = localPoints[counter];

                GPosition newPoint;
                if (Points.Count > counter)
                    newPoint = Points[counter];
                else
                    newPoint = null;

                if (newPoint == null)
                {
                    newPoint = new GPosition();
                    Points.Add(newPoint);
                }

                newPoint._X = oldPoint._X;
                newPoint._Y = oldPoint._Y;
            }

            // Location is refreshed from the restored points; Size is not recomputed here.
            Location._Left = getLeft();
            Location._Top = getTop();
        }

        protected override bool AcceptObjectWidth(GValidatedPropEditDouble property, ref double minValue, double? newValue, ref string Error)
        {
            return base.AcceptObjectWidth(property, ref minValue, newValue, ref Error);
        }

        protected override bool AcceptObjectHeight(GValidatedPropEditDouble property, ref double minValue, double? newValue, ref string Error)
        {
            return base.AcceptObjectHeight(property, ref minValue, newValue, ref Error);
        }

        #endregion

        #region Events

        /// <summary>
        /// Used when the points have changed
        /// </summary>
        void PointsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Point changes are ignored until a component exists.
            if (_component == null)
                return;

            if (sender != Points)
                return;

            // RecalculatePoints runs before the markers move and the bounds are derived.
            RecalculatePoints();

            var point = GetGroupOffset();

            if (point != null)
                MoveMarkers(point._Left, point._Top);
            else
                MoveMarkers(0, 0);

            // Derives Location and Size from the edited points and moves the markers again.
            UpdateLocationAndSize();
        }

        /// <summary>
        /// Walks up the group chain adding each GGrouping's location, e.g. a group at (100,50)
        /// inside one at (20,10) gives (120,60); a parent that is not a GGrouping gives (0,0), and
        /// no parent gives null.
        /// </summary>
        public GLocation GetGroupOffset()
        {
            GLocation point = null;
            GGrouping grouping;

            if (this.ParentGroup != null)
            {
                point = new GLocation();
                grouping = ParentGroup as GGrouping;
            }
            else
                return null;

            while (grouping != null)
            {
                point._Left += grouping.Location._Left;
                point._Top += grouping.Location._Top;

                grouping = grouping.ParentGroup as GGrouping;
            }

            return point;
        }

        /// <summary>
        /// Update the graphic object when certain properties are changed
        /// for a drawing object that uses points
        /// </summary>
        protected override void ProcessPropertyChanged(object obj, PropertyChangedEventArgs e)
        {
            // At runtime the change is handled later through the dispatcher; with no dispatcher it
            // is not handled. In the designer it is handled at once.
            if (ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
            {
                var vObject = obj;
                var vChanges = e;

                var dispatcher = (System.Windows.Threading.Dispatcher)DispatcherObject;

                if (dispatcher != null)
                {
                    dispatcher.BeginInvoke(new Action(() =>
                    {
                        OnLocationOrSizeChanged(vObject, vChanges);
                    }));
                }
            }
            else
            {
                var vObject = obj;
                var vChanges = e;

                OnLocationOrSizeChanged(vObject, vChanges);
            }
        }

        void OnLocationOrSizeChanged(object obj, PropertyChangedEventArgs e)
        {
            if (_component == null)
                return;

            // A Location change moves the points, unless previewing or locked by _canSetPoints,
            // then redraws.
            if (obj == Location)
            {
                if (Location.Preview)
                    return;

                if (_canSetPoints)
                    setPoints(Location);

                RecalculatePoints();

                var offset = GetGroupOffset();

                if (offset != null)
                    MoveMarkers(offset._Left, offset._Top);
                else
                    MoveMarkers(0, 0);

                SetChanged("Location");
            }
            else if (obj == Size)
            {
                if (_updatingSize || Size.Preview)
                    return;

                RecalculatePoints();

                var offset = GetGroupOffset();

                if (offset != null)
                    MoveMarkers(offset._Left, offset._Top);
                else
                    MoveMarkers(0, 0);

                SetChanged("Size");
            }
            else
            {
                // Changes from any other object go to the base handling.
                base.ProcessPropertyChanged(obj, e);
            }
        }

        #endregion

        #region CLONE

        /// <returns>
        /// A type Object
        /// </returns>
        public override object Clone()
        {
            // Each point is cloned and appended to the clone's collection.
            var clone = (AbstractGObjectWithPoints)base.Clone();

            foreach (var point in Points)
                clone.Points.Add(point.Clone() as GPosition);

            clone.PointsRepositioned = PointsRepositioned;

            return clone;
        }

        #endregion

        #region Serialization

        [OnDeserialized]
        void OnDeserialized(StreamingContext a)
        {
            // Points saved relative to Location are shifted back to absolute ones, e.g. stored
            // (5,5) with Location (100,40) becomes (105,45); clearing the flag keeps this from
            // running twice.
            if (_pointsRepositioned)
            {
                foreach (var point in Points)
                {
                    point._X += Location._Left;
                    point._Y += Location._Top;
                }

                _pointsRepositioned = false;
            }

            // The snapshot holds new GPosition copies, so later edits to Points do not change it;
            // SetObjectInitValues reads it.
            localPoints = new List<GPosition>();

            foreach (var point in Points)
                localPoints.Add(new GPosition() { _X = point._X, _Y = point._Y });
        }

        #endregion

        #region HTML

        public override string HTMLToolTipCode =>
            this.GetHTMLToolTipGeometricCode();

        /// <summary>
        /// The tooltip function of a shape: the shape is an svg element, whose tooltip is its
        /// &lt;title&gt; child (the static one is written with the element), so the value goes
        /// there instead of the element's title attribute.
        /// </summary>
        protected string GetHTMLToolTipGeometricCode()
        {
            // Takes effect only if the base script contains that exact assignment text; it reuses
            // an existing title child or creates one in the SVG namespace.
            return base.HTMLToolTipCode.Replace("gObject.title = tooltip;",
                "let title = gObject.querySelector('title');\r\n" +
                "                    if (!title) { title = document.createElementNS('http://www.w3.org/2000/svg', 'title'); gObject.appendChild(title); }\r\n" +
                "                    title.textContent = tooltip;");
        }

        /// <summary>
        /// Writes coordinates relative to Location using invariant culture, so the decimal
        /// separator is always a dot.
        /// </summary>
        protected string GetHTMLPoints()
        {
            var tempString = "";

            // A line gets numbered attributes; with Location (10,10) and points (10,10) and
            // (30,25) the text is x1="0" y1="0" x2="20" y2="15".
            if (this is GLine)
            {
                var counter = 1;
                foreach (var point in _points)
                {
                    var infX = point._X - Location._Left;
                    var infY = point._Y - Location._Top;
                    tempString += string.Format("x{0}=\"{1}\" y{0}=\"{2}\" ", counter, infX.ToString(System.Globalization.CultureInfo.InvariantCulture), infY.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    counter++;
                }
            }
            else
            {
                // Other shapes get space-separated "x,y" pairs, with a trailing space.
                foreach (var point in _points)
                {
                    var infX = point._X - Location._Left;
                    var infY = point._Y - Location._Top;
                    tempString += string.Format("{0},{1} ", infX.ToString(System.Globalization.CultureInfo.InvariantCulture), infY.ToString(System.Globalization.CultureInfo.InvariantCulture));
                }
            }
            return (tempString);
        }

        #endregion

        #region Validations

        public override bool CanValidateSize
        {
            get
            {
                // Size is derived from the points, so it is not validated on its own.
                return false;
            }
        }

        public override bool HasError
        {
            get
            {
                // An error in the base object or in any point marks the shape as having an error.
                if (base.HasError)
                    return true;

                foreach (var point in _points)
                {
                    if (point.HasError)
                        return true;
                }

                return false;
            }
        }

        public override bool Validate(ref List<MessageData> errors, string fileName = "", string filePath = "")
        {
            var result = base.Validate(ref errors, fileName, "");

            foreach (var point in _points)
            {
                // The &= keeps validating every point after a failure, so all errors are
                // collected.
                result &= point.Validate("", ref errors, "Points", Name.Text, fileName, "");
            }

            return result;
        }

        #endregion

        #region Dispose

        protected override void Dispose(bool disposing)
        {
            // A second call does nothing.
            if (disposed)
                return;

            if (disposing)
            {
                // CleanUp all resources attached to the Observable Collection and then set it to null
                if (_points != null)
                {
                    // The handler is detached before the points are nulled and cleared, so those
                    // changes never reach PointsChanged.
                    _points.UnregisterOnCollectionChanged(PointsChanged);
                    _points.ClearOnCollectionChanged();
                    
                    for (var i = 0; i < _points.Count; ++i)
                        if (_points[i] != null)
                        {
                            _points[i].Dispose();
                            _points[i] = null;
                        }

                    _points.Clear();
                    _points = null;
                }
            }

            // The base is disposed after the points are released.
            base.Dispose(disposing);
            disposed = true;
        }

        #endregion

        #endregion
    }
}
