/*
 * Builds shapes on a WPF canvas interactively, keeping the creation points, the elements made so
 * far, the canvas, the target view and user-object settings such as control type, parent name,
 * tags, children and the background flag. CloneObject copies an object by reflection: it makes a
 * new instance of the same type, copies writable property values, clones FrameworkElement values
 * recursively and refills read-only IList properties item by item. SetDefaults names a new shape,
 * strokes it black and places it from a point; for polylines and polygons the first point fixes
 * the canvas position, recorded in originalTop and originalLeft, and later points are appended.
 * Every element passed to SetDefaults is added to m_oFrameworkElements.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Printing.IndexedProperties;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

using Graphics.Objects;

namespace Graphics
{
    /// <summary>This class faclitates interactive creation of the 
    /// desired object type onto the Canvas.</summary>
    public partial class GOCreateTool
    {
        /// <summary>
        /// CreationPoints returns this list itself rather than a copy, so callers that add to it
        /// change the tool's own state.
        /// </summary>
        private List<Point> m_oCreationPoints;
        /// <summary>Creation Points on the Canvas for creating the objects.</summary>
        public List<Point> CreationPoints
        {
            get { return m_oCreationPoints; }
        }

        /// <summary>
        /// Receives every element passed to SetDefaults, in call order, whatever its shape type.
        /// </summary>
        private List<FrameworkElement> m_oFrameworkElements;

        private Type netControlType;
        /// <summary>The UserControl type for defining a new NetControl on the Canvas.</summary>
        public Type NetControl
        {
            get { return netControlType; }
            set { netControlType = value; }
        }

        private bool netControlBrowseable;
        /// <summary>Indicates whether this NetControl type is available for use on the Toolbar.</summary>
        public bool NetControlBrowseable
        {
            get { return netControlBrowseable; }
            set { netControlBrowseable = value; }
        }

        private string parentName;
        /// <summary>Name to be used by all members of a multimember object.</summary>
        public string UserObjectParentName
        {
            get { return parentName; }
            set { parentName = value; }
        }

        /// <summary>A list of ObjectTagItems to be copied on all newly created objects.</summary>
        public List<Graphics.Objects.Properties.ObjectTagItem> UserObjectTags { get; set; }

        /// <summary>A list of IGraphicsObjects to be copied on all newly created objects.</summary>
        public List<IGraphicObject> UserObjectChildren { get; set; }

        private bool includeBackground;
        /// <summary>Identifies user should see a rectangle used for background of shapes
        /// that cannot have a transparent background color such as polygons.</summary>
        public bool UserObjectIncludeBackground
        {
            get { return includeBackground; }
            set { includeBackground = value; }
        }

        /// <summary>
        /// Starts as GView.GraphicsObjects.None in both constructors.
        /// </summary>
        private GView.GraphicsObjects m_oGraphicsObject;
        private Canvas m_oCanvas;
        /// <summary>
        /// Only the two-argument constructor sets this; with the single-argument constructor it
        /// stays null.
        /// </summary>
        private GView currentView;

        private static GOCreateTool instance;

        /// <summary>
        /// -1 means not yet set. SetDefaults fills these from the first polyline or polygon point,
        /// and the same pair serves both shape kinds.
        /// </summary>
        double originalTop = -1;
        double originalLeft = -1;

        /// <summary>
        /// Constructor for a new creation tool for objects on the canvas
        /// </summary>
        /// <param name="canvas"></param>
        public GOCreateTool(Canvas canvas)
        {
            m_oCanvas = canvas;
            m_oGraphicsObject = GView.GraphicsObjects.None;
            // Both lists start empty, so CreationPoints is never null after construction.
            m_oCreationPoints = new List<Point>();
            m_oFrameworkElements = new List<FrameworkElement>();
        }

        /// <summary>
        /// Constructor for a creation tool for objects on the canvas associates a <see cref="GView">view</see>
        /// </summary>
        /// <param name="canvas"></param>
        /// <param name="view"></param>
        public GOCreateTool(Canvas canvas, GView view)
        {
            m_oCanvas = canvas;
            m_oGraphicsObject = GView.GraphicsObjects.None;
            m_oCreationPoints = new List<Point>();
            m_oFrameworkElements = new List<FrameworkElement>();
            currentView = view;
        }

        /// <summary>
        /// count is an int passed by value, so each call raises its own copy before recursing and
        /// the child starts from that number. Once it reaches 3500, further FrameworkElement values
        /// are not cloned and keep the new instance's defaults.
        /// </summary>
        private object CloneObject(object oOriginalObject, int count = 0)
        {
            object oObject;
            // A null input gives a 2-pixel light-gray Rectangle instead of a clone, so the result
            // is never null.
            if (oOriginalObject == null) {
                Rectangle placeholder = new Rectangle();
                placeholder.StrokeThickness = 2;
                placeholder.Stroke = Brushes.LightGray;
                return placeholder;
            }
            // Needs a public parameterless constructor. CreateInstance throws otherwise, and this
            // call is outside the try block.
            oObject = System.Activator.CreateInstance(oOriginalObject.GetType());
            foreach (PropertyInfo oProperty in oOriginalObject.GetType().GetProperties()) {
                object originalValue;

                PropertyInfo v;
                PropertyInfo[] properties;
                properties = oOriginalObject.GetType().GetProperties();
                v = oProperty as PropertyInfo;
                if (v == null) {
                    continue;
                }

                object copyValue;

                try {
                    // Indexed properties throw when read with a null index. The catch below
                    // swallows that, so such properties are skipped.
                    originalValue = v.GetValue(oOriginalObject, null);
                    if (originalValue != null) {
                        // For writable properties, FrameworkElement values are deep-cloned. Any
                        // other value is assigned as is, so reference-type values end up shared
                        // between the original and the copy.
                        if (v.CanWrite) {
                            copyValue = null;
                            if (originalValue is FrameworkElement) {
                                if (count < 3500) {
                                    count++;
                                    copyValue = CloneObject(originalValue, count);
                                }
                            }
                            else {
                                copyValue = v.GetValue(oOriginalObject, null);
                            }
                            if (copyValue != null) {
                                // The property is looked up again by name on the new object. If
                                // that name is ambiguous, GetProperty throws and the property is
                                // skipped.
                                oObject.GetType().GetProperty(v.Name).SetValue(oObject, copyValue, null);
                            }
                        }
                        else if (originalValue.GetType().GetInterfaces().Contains(typeof(IList))) {
                            IList originalList = oObject.GetType().GetProperty(v.Name).GetValue(oObject, null) as IList;
                            foreach (object oitem in ((IList)originalValue)) {
                                object item = null;
                                if (originalList == null) {
                                    continue;
                                }
                                if (oitem is FrameworkElement) {
                                    if (count < 3500) {
                                        count++;
                                        item = CloneObject(oitem, count);
                                    }
                                }
                                else if (oitem is ICloneable) {
                                    item = ((ICloneable)oitem).Clone();
                                }
                                else {
                                    item = oitem;
                                }
                                if (item == null) {
                                    continue;
                                }
                                // Items the target list already contains, by its own equality
                                // check, are not added a second time.
                                if (!(originalList.Contains(item))) {
                                    originalList.Add(item);
                                }
                            }
                        }
                    }
                }
                catch (Exception) {
                }

            }

            return oObject;
        }
        /// <summary>
        /// Expects a Shape. The casts below throw InvalidCastException for any other
        /// FrameworkElement.
        /// </summary>
        private void SetDefaults(FrameworkElement FrameworkElement, Point pt)
        {
            // Every element made here gets the same Name.
            FrameworkElement.Name = "CreationObject";
            if (FrameworkElement is Polygon) {
                ((Polygon)FrameworkElement).Stroke = Brushes.Black;
            }
            else {
                ((Shape)FrameworkElement).Stroke = Brushes.Black;
            }
            ((Shape)FrameworkElement).StrokeThickness = 1;

            // Guards are tested in order: Line, Polyline, Polygon, then everything else. Polyline
            // and Polygon are separate Shape types, so at most one of them matches.
            switch (true) {
                // A Line only gets its start point set. Its canvas position is left untouched.
                case bool _ when (FrameworkElement is Line): {
                    ((Line)FrameworkElement).X1 = pt.X;
                    ((Line)FrameworkElement).Y1 = pt.Y;
                    break;
                }
                case bool _ when (FrameworkElement is Polyline): {
                    if (FrameworkElement is Polyline) {
                        // Only the first point sets the canvas offset. Example: pt (10,20) sets
                        // Top 20 and Left 10 and stores Points [(10,20)]. A later pt (30,40) is
                        // only appended.
                        if (originalTop == -1) {
                            Canvas.SetTop(FrameworkElement, pt.Y);
                            originalTop = pt.Y;
                        }
                        if (originalLeft == -1) {
                            Canvas.SetLeft(FrameworkElement, pt.X);
                            originalLeft = pt.X;
                        }
                        ((Polyline)FrameworkElement).Points.Add(pt);
                        break;
                    }
                    break;
                }
                case bool _ when (FrameworkElement is Polygon): {
                    if (FrameworkElement is Polygon) {
                        if (originalTop == -1) {
                            Canvas.SetTop(FrameworkElement, pt.Y);
                            originalTop = pt.Y;
                        }
                        if (originalLeft == -1) {
                            Canvas.SetLeft(FrameworkElement, pt.X);
                            originalLeft = pt.X;
                        }
                        ((Polygon)FrameworkElement).Points.Add(pt);
                    }
                    break;
                }
                default: {

                    // Other shapes, such as rectangles and ellipses, are placed with their
                    // top-left corner at pt on every call.
                    Canvas.SetTop(FrameworkElement, pt.Y);
                    Canvas.SetLeft(FrameworkElement, pt.X);
                    break;
                }
            }

            m_oFrameworkElements.Add(FrameworkElement);
        }

    }
}
