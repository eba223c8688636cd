/*
 * Undo/redo record for a label's foreground brush, working the same way on the Foreground
 * property. Restore resolves the target label, clones its present brush into a reverse memento and
 * then hands the stored brush to the property's SetValue.
 */
using System.Collections.Generic;
using System.Windows;
using Graphics.Mementos;
using Graphics.Objects;
using Graphics.Objects.Properties;
using Memento;
using Objects = Graphics.Objects;

namespace LabelForegroundHistory
{
    internal class LabelForegroundMemento : GraphicsMemento
    {
        /**
         * graphicObject - its position inside Objects collection
         */
        private readonly int _graphicObject;
        private readonly object _propertyId;
        private readonly object _select;

        public LabelForegroundMemento(int graphicObject, GPropBrush g)
        {
            _graphicObject = graphicObject;
            _propertyId = g;
        }

        public LabelForegroundMemento(int graphicObject, string property, GPropBrush g)
        {
            _graphicObject = graphicObject;
            _select = property;
            _propertyId = g;
        }

        public override IMemento<List<object>> Restore(List<object> graphicObjects)
        {
            // An index past the end of the list makes the List indexer throw
            // ArgumentOutOfRangeException.
            var obj = (Objects.IGraphicObject)graphicObjects[_graphicObject];
            if ((obj is Objects.GGrouping) && (!string.IsNullOrEmpty((string)_select)))
                obj = ((Objects.GGrouping)obj).FindChildByName((string)_select);

            var actualProperty = ((Objects.GLabel)obj).Foreground;
            IMemento<List<object>> memento;
            // The snapshot is taken before the write below; swapping these steps would capture the
            // value being restored and make the reverse step a no-op.
            if (string.IsNullOrEmpty((string)_select))
                memento = new LabelForegroundMemento(_graphicObject, actualProperty.Clone() as GPropBrush);
            else
                memento = new LabelForegroundMemento(_graphicObject, (string)_select,
                    actualProperty.Clone() as GPropBrush);
            // InUndoRedo is true only for this single write and is cleared right after it.
            actualProperty.InUndoRedo = true;
            actualProperty.SetValue(_propertyId, "");
            actualProperty.InUndoRedo = false;
            return memento;
        }
    }
}
