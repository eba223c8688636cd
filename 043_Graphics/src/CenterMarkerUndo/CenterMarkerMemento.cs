/*
 * Undoes or redoes a move of a rotatable object's center marker together with its translate
 * offsets. The constructor copies the marker's position and center values into a private marker.
 * Restore first reads the live values into an inverse memento, then writes the stored values back.
 * It then asks the object to recompute its center and its translate transform. The returned
 * memento reverses the step again.
 */
using System.Collections.Generic;
using Graphics.Mementos;
using Graphics.Objects.Properties;
using Editors;
using System.Windows;
using WPFHelpers.Collections;
using Graphics.Objects;
using Memento;

namespace CenterMarkerUndo
{
    class CenterMarkerMemento : GraphicsMemento
    {
        /// <summary>
        /// Private snapshot holding only _Left, _Top, CenterX, CenterY and PositionCenter; no other
        /// member of the marker is kept.
        /// </summary>
        private GCenterMarker _centerTraslationOld = null;
        private double _translateOffsetXOld = 0d;
        private double _translateOffsetYOld = 0d;
        private int _indexInMemento = 0;
        private string _nameOfChild = "";

        /// <summary>
        /// Copies the five marker values into a new GCenterMarker instead of holding a reference to
        /// the passed marker.
        /// </summary>
        public CenterMarkerMemento(int indexInMemento, GCenterMarker centerOldTraslation, double translateOffsetXOld, double translateOffsetYOld)
        {
            _indexInMemento = indexInMemento;
            _nameOfChild = "";
            _centerTraslationOld = new GCenterMarker();
            _centerTraslationOld._Left = centerOldTraslation._Left;
            _centerTraslationOld._Top = centerOldTraslation._Top;
            _centerTraslationOld.CenterX = centerOldTraslation.CenterX;
            _centerTraslationOld.CenterY = centerOldTraslation.CenterY;
            _centerTraslationOld.PositionCenter = centerOldTraslation.PositionCenter;

            _translateOffsetXOld = translateOffsetXOld;
            _translateOffsetYOld = translateOffsetYOld;
        }

        #region IMemento Members
        public override IMemento<List<object>> Restore(List<object> Graphica2DObjList)
        {
            // Both casts throw if the entry at the index is not a rotatable graphic object.
            IGraphicObject graphicObj = (IGraphicObject)Graphica2DObjList[_indexInMemento];
            if (graphicObj is GGrouping && !string.IsNullOrEmpty(_nameOfChild))
            {
                graphicObj = ((GGrouping)graphicObj).FindChildByName(_nameOfChild);
            }

            GCenterMarker centerTraslationOld = new GCenterMarker();
            // The live offsets and marker values must be read before anything below overwrites
            // them, or the inverse memento would capture the restored state instead of the current
            // one.
            double translateOffsetXOld = ((AbstractGObjectWithActionRotatable)graphicObj).GAngle.TranslateOffsetX;
            double translateOffsetYOld = ((AbstractGObjectWithActionRotatable)graphicObj).GAngle.TranslateOffsetY;
            centerTraslationOld._Left = ((AbstractGObjectWithActionRotatable)graphicObj).CenterMarker._Left;
            centerTraslationOld._Top = ((AbstractGObjectWithActionRotatable)graphicObj).CenterMarker._Top;
            centerTraslationOld.CenterX = ((AbstractGObjectWithActionRotatable)graphicObj).CenterMarker.CenterX;
            centerTraslationOld.CenterY = ((AbstractGObjectWithActionRotatable)graphicObj).CenterMarker.CenterY;
            centerTraslationOld.PositionCenter = ((AbstractGObjectWithActionRotatable)graphicObj).CenterMarker.PositionCenter;

            ((AbstractGObjectWithActionRotatable)graphicObj).CenterMarker.InUndoRedo = true;
            // The marker's InUndoRedo flag is raised just before this line and stays raised to the
            // end. The translate offsets are written first, then the five marker values. Only
            // after that are the center and translate transform recomputed, so both updates see
            // the whole restored state before the flag is lowered.
            CenterMarkerMemento memento = new CenterMarkerMemento(_indexInMemento, centerTraslationOld, translateOffsetXOld, translateOffsetYOld);

            ((AbstractGObjectWithActionRotatable)graphicObj).GAngle.TranslateOffsetX = _translateOffsetXOld;
            ((AbstractGObjectWithActionRotatable)graphicObj).GAngle.TranslateOffsetY = _translateOffsetYOld;

            ((AbstractGObjectWithActionRotatable)graphicObj).CenterMarker._Left = _centerTraslationOld._Left;
            ((AbstractGObjectWithActionRotatable)graphicObj).CenterMarker._Top = _centerTraslationOld._Top;
            ((AbstractGObjectWithActionRotatable)graphicObj).CenterMarker.CenterX = _centerTraslationOld.CenterX;
            ((AbstractGObjectWithActionRotatable)graphicObj).CenterMarker.CenterY = _centerTraslationOld.CenterY;
            ((AbstractGObjectWithActionRotatable)graphicObj).CenterMarker.PositionCenter = _centerTraslationOld.PositionCenter;

            ((AbstractGObjectWithActionRotatable)graphicObj).UpdateObjectCenter();
            ((AbstractGObjectWithActionRotatable)graphicObj).UpdateObjectTranslateTransform();
            ((AbstractGObjectWithActionRotatable)graphicObj).CenterMarker.InUndoRedo = false;

            // Holds the offsets and marker values this call replaced, so restoring it undoes this
            // call.
            return memento;
        }

        #endregion
    }

}
