/*
 * Undoes or redoes a move of a single vertex of a point-based graphic object. Each memento holds
 * private copies of the vertex coordinates, the object location and its translate offsets. Restore
 * reads those three values from the live object into an inverse memento. It turns off size and
 * location changes on the object and every enclosing group, writes the stored values back, and
 * re-centers the rotation marker when it is pinned to the center. It then turns those changes back
 * on, and the returned memento reverses the step.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using Graphics.Mementos;
using Graphics.Objects.Properties;
using Memento;
using Graphics.Objects;

namespace PointUndo
{
    class PointMemento : GraphicsMemento
    {
        /// <summary>
        /// The constructors build new GPosition, GLocation and TranslateTransform objects and copy
        /// the X/Y and Left/Top values into them, rather than keeping the passed objects.
        /// </summary>
        private GPosition _pointOld = null;
        private GLocation _locationPointOld = null;
        private TranslateTransform _translateOld = null;
        /// <summary>
        /// Empty selects the object at _indexInMemento; a name selects that child within a group.
        /// </summary>
        private string _nameOfChild = "";

        private int _indexInMemento = 0;
        /// <summary>
        /// Position of the vertex in the object's Points list, used both for reading it and for
        /// SetPointPosition.
        /// </summary>
        private int _indexPoint = 0;

        /// <summary>
        /// Top-level variant; the child name stays empty.
        /// </summary>
        public PointMemento(int indexInMemento, int indexPoint, GPosition pointOld, GLocation pointPositionOld, TranslateTransform translateOld)
        {
            _nameOfChild = "";
            _indexInMemento = indexInMemento;
            _indexPoint = indexPoint;
            _pointOld = new GPosition();
            _pointOld._X = pointOld._X;
            _pointOld._Y = pointOld._Y;
            _locationPointOld = new GLocation();
            _locationPointOld._Left = pointPositionOld._Left;
            _locationPointOld._Top = pointPositionOld._Top;
            _translateOld = new TranslateTransform();
            _translateOld.X = translateOld.X;
            _translateOld.Y = translateOld.Y;
        }
        /// <summary>
        /// Variant for a child inside a group, found later by nameOfChild.
        /// </summary>
        public PointMemento(int indexInMemento, string nameOfChild, int indexPoint, GPosition pointOld, GLocation pointPositionOld, TranslateTransform translateOld)
        {
            _indexInMemento = indexInMemento;
            _nameOfChild = nameOfChild;
            _indexPoint = indexPoint;
            _pointOld = new GPosition();
            _pointOld._X = pointOld._X;
            _pointOld._Y = pointOld._Y;
            _locationPointOld = new GLocation();
            _locationPointOld._Left = pointPositionOld._Left;
            _locationPointOld._Top = pointPositionOld._Top;
            _translateOld = new TranslateTransform();
            _translateOld.X = translateOld.X;
            _translateOld.Y = translateOld.Y;
        }
        #region IMemento Members
        public override IMemento<List<object>> Restore(List<object> GraphicObjList)
        {
            IGraphicObject graphicObj = (IGraphicObject)GraphicObjList[_indexInMemento];
            if (graphicObj is GGrouping && !string.IsNullOrEmpty(_nameOfChild))
            {
                graphicObj = ((GGrouping)graphicObj).FindChildByName(_nameOfChild);
            }
            GPosition positionOld = new GPosition();
            // Points[_indexPoint] throws if the index is outside the point list, and the cast
            // throws for objects without points.
            positionOld._X = ((AbstractGObjectWithPoints)graphicObj).Points[_indexPoint]._X;
            positionOld._Y = ((AbstractGObjectWithPoints)graphicObj).Points[_indexPoint]._Y;
            GLocation locationPosPointOld = new GLocation();
            locationPosPointOld._Left = ((AbstractGObjectWithPoints)graphicObj).Location._Left;
            locationPosPointOld._Top = ((AbstractGObjectWithPoints)graphicObj).Location._Top;
            TranslateTransform translateOld = new TranslateTransform();
            translateOld.X = ((AbstractGObjectWithPoints)graphicObj).GAngle.TranslateOffsetX;
            translateOld.Y = ((AbstractGObjectWithPoints)graphicObj).GAngle.TranslateOffsetY;

            // All four location and size flags are raised before any write, so the size and
            // location changes caused by moving the point happen while they are set.
            graphicObj.Location.Top.InUndoRedo = true;
            graphicObj.Location.Left.InUndoRedo = true;
            graphicObj.Size.Width.InUndoRedo = true;
            graphicObj.Size.Height.InUndoRedo = true;

            // CanChangeSizeLocation is cleared on the object if it is a group, then on each
            // ancestor up the ParentGroup chain until it reaches null.
            if (graphicObj is GGrouping)
            {
                ((GGrouping)graphicObj).CanChangeSizeLocation = false;
            }
            GGrouping parent = graphicObj.ParentGroup;
            while (parent != null)
            {
                parent.CanChangeSizeLocation = false;
                parent = parent.ParentGroup;
            }

            // Below, the offsets are applied and the translate transform is updated before
            // SetPointPosition, so the point is placed with the restored translation already in
            // effect.
            IMemento<List<object>> memento = null;
            
            if(string.IsNullOrEmpty(_nameOfChild))
            {
                memento = new PointMemento(_indexInMemento, _indexPoint, positionOld, locationPosPointOld, translateOld);
            }else
            {
                // Carrying the child name over lets the inverse memento find the same child.
                memento = new PointMemento(_indexInMemento, _nameOfChild, _indexPoint, positionOld, locationPosPointOld, translateOld);
            }
            
            ((AbstractGObjectWithPoints)graphicObj).GAngle.TranslateOffsetX = _translateOld.X;
            ((AbstractGObjectWithPoints)graphicObj).GAngle.TranslateOffsetY = _translateOld.Y;
            ((AbstractGObjectWithPoints)graphicObj).UpdateObjectTranslateTransform();
            ((AbstractGObjectWithPoints)graphicObj).SetPointPosition(_indexPoint, _pointOld, _locationPointOld);

            // When the marker is pinned to the center, it is moved to half the object's size minus
            // 4 on each axis. For example, a 100 by 60 object gives _Left 46 and _Top 26. Objects
            // that are not rotatable skip this step.
            if (graphicObj is AbstractGObjectWithActionRotatable && ((AbstractGObjectWithActionRotatable)graphicObj).CenterMarker.PositionCenter)
            {
                ((AbstractGObjectWithActionRotatable)graphicObj).CenterMarker.InUndoRedo = true;
                ((AbstractGObjectWithActionRotatable)graphicObj).CenterMarker._Left = ((AbstractGObjectWithPoints)graphicObj).Size._Width / 2d - 4d;
                ((AbstractGObjectWithActionRotatable)graphicObj).CenterMarker._Top = ((AbstractGObjectWithPoints)graphicObj).Size._Height / 2d - 4d;
                ((AbstractGObjectWithActionRotatable)graphicObj).CenterMarker.InUndoRedo = false;
            }

            // The flags are set back in the same order they were cleared, and always to true
            // rather than to any earlier value.
            if (graphicObj is GGrouping)
            {
                ((GGrouping)graphicObj).CanChangeSizeLocation = true;
            }
            parent = graphicObj.ParentGroup;
            while (parent != null)
            {
                parent.CanChangeSizeLocation = true;
                parent = parent.ParentGroup;
            }

            // Cleared last, after every write above.
            graphicObj.Location.Top.InUndoRedo = false;
            graphicObj.Location.Left.InUndoRedo = false;
            graphicObj.Size.Width.InUndoRedo = false;
            graphicObj.Size.Height.InUndoRedo = false;

            // Holds the vertex, location and offsets that this call replaced.
            return memento;
        }

        #endregion
    }
}
