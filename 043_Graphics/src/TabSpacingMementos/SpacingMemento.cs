/*
 * Undo/redo step for a tab's spacing value, which the tab keeps in a property named CornerRadius
 * on its Spacing object. Restore reads that value, returns a memento holding it with the same
 * index and key, and writes the stored spacing in its place.
 */
using Graphics.Mementos;
using Graphics.Objects;
using Memento;
using System.Collections.Generic;

namespace TabSpacingMementos
{
    internal class SpacingMemento : GraphicsMemento
    {
        private int _index;
        private object _key;
        private double _spacing;

        public SpacingMemento(int index, double spacing)
        {
            _index = index;
            _spacing = spacing;
        }

        public SpacingMemento(int index, string key, double spacing)
        {
            _index = index;
            _key = key;
            _spacing = spacing;
        }
        public override IMemento<List<object>> Restore(List<object> context)
        {
            IGraphicObject item = (IGraphicObject)context[_index];
            if (item is GGrouping && !string.IsNullOrEmpty((string)_key))
                item = ((GGrouping)item).FindChildByName((string)_key);

            // The local name width holds the current spacing, which becomes the content of the
            // returned memento.
            double width = ((GTab)item).Spacing.CornerRadius;

            IMemento<List<object>> result;
            if (string.IsNullOrEmpty((string)_key))
            {
                result = new SpacingMemento(_index, width);
            }
            else
            {
                result = new SpacingMemento(_index, (string)_key, width);
            }

            ((GTab)item).Spacing.InUndoRedo = true;
            ((GTab)item).Spacing.CornerRadius = _spacing;
            ((GTab)item).Spacing.InUndoRedo = false;

            return result;
        }
    }
}
