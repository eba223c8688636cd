/*
 * Undo/redo record for a label's corner radius, held as a plain double. Restore finds the label by
 * index, or a named child inside a grouping, reads the radius now shown, builds the opposite
 * memento from it, and only then assigns the stored radius.
 */
using System.Collections.Generic;
using Graphics.Mementos;
using Memento;
using Objects = Graphics.Objects;

namespace LabelCornerRadiusHistory
{
    internal class LabelCornerRadiusMemento : GraphicsMemento
    {
        /**
         * graphicObject - its position inside Objects collection
         */
        private readonly double _cornerRadius;
        private readonly int _graphicObject;
        private readonly object _select;

        public LabelCornerRadiusMemento(int graphicObject, double cornerRadius)
        {
            _graphicObject = graphicObject;
            _cornerRadius = cornerRadius;
        }

        public LabelCornerRadiusMemento(int graphicObject, string property, double cornerRadius)
        {
            _graphicObject = graphicObject;
            _select = property;
            _cornerRadius = cornerRadius;
        }

        public override IMemento<List<object>> Restore(List<object> graphicObjects)
        {
            var obj = (Objects.IGraphicObject)graphicObjects[_graphicObject];
            if ((obj is Objects.GGrouping) && (!string.IsNullOrEmpty((string)_select)))
                obj = ((Objects.GGrouping)obj).FindChildByName((string)_select);

            var actualcornerRadius = ((Objects.GLabel)obj).CornerRadius.CornerRadius;
            IMemento<List<object>> memento;
            // The new memento keeps the same addressing form, so a child of a grouping is found
            // the same way when it is restored in turn.
            if (string.IsNullOrEmpty((string)_select))
                memento = new LabelCornerRadiusMemento(_graphicObject, actualcornerRadius);
            else
                memento = new LabelCornerRadiusMemento(_graphicObject, (string)_select, actualcornerRadius);
            ((Objects.GLabel)obj).CornerRadius.InUndoRedo = true;
            ((Objects.GLabel)obj).CornerRadius.CornerRadius = _cornerRadius;
            ((Objects.GLabel)obj).CornerRadius.InUndoRedo = false;
            // Example: stored 4 while the label shows 10; the label becomes 4 and the returned
            // memento holds 10, which it puts back when restored.
            return memento;
        }
    }
}
