/*
 * Undo/redo record for a line's stroke brush. Restore resolves the line from the object list,
 * directly or through a named child of a grouping. It saves a clone of the current stroke into a
 * reverse memento and writes the stored brush through SetValue.
 */
using System.Collections.Generic;
using System.Windows;
using Graphics.Mementos;
using Graphics.Objects;
using Graphics.Objects.Properties;
using Memento;
using Objects = Graphics.Objects;

namespace LineStrokeHistory
{
    internal class LineStrokeMemento : GraphicsMemento
    {
        /**
         * graphicObject - its position inside Objects collection
         */
        private readonly int _graphicObject;
        private readonly object _propertyId;
        /// <summary>
        /// Null when the two-argument constructor is used; a null or empty name means no child
        /// lookup.
        /// </summary>
        private readonly object _select;

        public LineStrokeMemento(int graphicObject, GPropBrush g)
        {
            _graphicObject = graphicObject;
            _propertyId = g;
        }

        public LineStrokeMemento(int graphicObject, string property, GPropBrush g)
        {
            _graphicObject = graphicObject;
            _select = property;
            _propertyId = g;
        }

        public override IMemento<List<object>> Restore(List<object> graphicObjects)
        {
            var obj = (Objects.IGraphicObject)graphicObjects[_graphicObject];
            // If the lookup yields null, the GLine cast below also yields null and reading Stroke
            // throws.
            if ((obj is Objects.GGrouping) && (!string.IsNullOrEmpty((string)_select)))
                obj = ((Objects.GGrouping)obj).FindChildByName((string)_select);

            var actualProperty = ((Objects.GLine)obj).Stroke;
            IMemento<List<object>> memento;
            if (string.IsNullOrEmpty((string)_select))
                memento = new LineStrokeMemento(_graphicObject, actualProperty.Clone() as GPropBrush);
            else
                memento = new LineStrokeMemento(_graphicObject, (string)_select,
                    actualProperty.Clone() as GPropBrush);
            actualProperty.InUndoRedo = true;
            // The brush kept by this memento is passed as is; only the outgoing brush is cloned.
            actualProperty.SetValue(_propertyId, "");
            actualProperty.InUndoRedo = false;
            return memento;
        }
    }
}
