/*
 * Undo/redo record for a line's thickness as a double. Restore finds the line by index, or a named
 * child of a grouping, keeps its current thickness in the reverse memento and assigns the stored
 * one while InUndoRedo is set.
 */
using System.Collections.Generic;
using Graphics.Mementos;
using Memento;
using Objects = Graphics.Objects;

namespace LineThicknessHistory
{
    internal class LineThicknessMemento : GraphicsMemento
    {
        /**
         * graphicObject - its position inside Objects collection
         */
        private readonly int _graphicObject;
        /// <summary>
        /// Written back unchanged; no clamping or validation happens here, so zero or negative
        /// values reach the property as given.
        /// </summary>
        private readonly double _thickness;
        private readonly object _select;


        public LineThicknessMemento(int graphicObject, double thickness)
        {
            _graphicObject = graphicObject;
            _thickness = thickness;
        }

        public LineThicknessMemento(int graphicObject, string property, double thickness)
        {
            _graphicObject = graphicObject;
            _select = property;
            _thickness = thickness;
        }

        public override IMemento<List<object>> Restore(List<object> graphicObjects)
        {
            var obj = (Objects.IGraphicObject)graphicObjects[_graphicObject];
            if ((obj is Objects.GGrouping) && (!string.IsNullOrEmpty((string)_select)))
                obj = ((Objects.GGrouping)obj).FindChildByName((string)_select);

            var actualThkness = ((Objects.GLine)obj).Thickness.Thickness;
            IMemento<List<object>> memento;
            if (string.IsNullOrEmpty((string)_select))
                memento = new LineThicknessMemento(_graphicObject, actualThkness);
            else
                memento = new LineThicknessMemento(_graphicObject, (string)_select, actualThkness);
            ((Objects.GLine)obj).Thickness.InUndoRedo = true;
            ((Objects.GLine)obj).Thickness.Thickness = _thickness;
            ((Objects.GLine)obj).Thickness.InUndoRedo = false;
            // Restoring the returned memento puts the replaced thickness back: a stored 1.5 over a
            // current 3 yields a memento holding 3.
            return memento;
        }
    }
}
