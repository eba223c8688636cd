/*
 * Undo/redo record for a label's background brush. Restore locates the label by list index,
 * stepping into a grouping when a child name is kept, clones the brush now in place into a new
 * memento of the same shape, and then writes the stored brush back. The returned memento undoes
 * that write, so the pair can be swapped back and forth.
 */
using System.Collections.Generic;
using System.Windows;
using Graphics.Mementos;
using Graphics.Objects;
using Graphics.Objects.Properties;
using Memento;
using Objects = Graphics.Objects;

namespace LabelBackgroundHistory
{
    internal class LabelBackgroundMemento : GraphicsMemento
    {
        /**
         * graphicObject - its position inside Objects collection
         */
        private readonly int _graphicObject;
        private readonly object _propertyId;
        private readonly object _select;

        public LabelBackgroundMemento(int graphicObject, GPropBrush g)
        {
            _graphicObject = graphicObject;
            _propertyId = g;
        }

        public LabelBackgroundMemento(int graphicObject, string property, GPropBrush g)
        {
            _graphicObject = graphicObject;
            _select = property;
            _propertyId = g;
        }

        public override IMemento<List<object>> Restore(List<object> graphicObjects)
        {
            var obj = (Objects.IGraphicObject)graphicObjects[_graphicObject];
            // The child name is followed only for a grouping; for any other object it is ignored
            // and that object itself is cast to a label.
            if ((obj is Objects.GGrouping) && (!string.IsNullOrEmpty((string)_select)))
                obj = ((Objects.GGrouping)obj).FindChildByName((string)_select);

            var actualProperty = ((Objects.GLabel)obj).Background;
            IMemento<List<object>> memento;
            if (string.IsNullOrEmpty((string)_select))
                memento = new LabelBackgroundMemento(_graphicObject,
                    actualProperty.Clone() as GPropBrush);
            else
                memento = new LabelBackgroundMemento(_graphicObject, (string)_select,
                    actualProperty.Clone() as GPropBrush);
            actualProperty.InUndoRedo = true;
            actualProperty.SetValue(_propertyId, "");
            actualProperty.InUndoRedo = false;
            return memento;
        }
    }
}
