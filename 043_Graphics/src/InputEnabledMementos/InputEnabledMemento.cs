/*
 * Restores the InputEnabled expression of a GComboBox, found by list index or by child name inside
 * a GGrouping. It returns an inverse memento holding the expression read before the change. The
 * writes happen while InputEnabled.InUndoRedo is true, and the flag is cleared afterwards.
 */
using Graphics.Mementos;
using Graphics.Objects;
using Memento;
using System.Collections.Generic;

namespace InputEnabledMementos
{
    class InputEnabledMemento : GraphicsMemento
    {
        object _expression;
        int _index;
        object _childName;

        public InputEnabledMemento(int index, string expression)
        {
            _index = index;
            _expression = expression;
        }

        public InputEnabledMemento(int index, string childName, string expression)
        {
            _index = index;
            _childName = childName;
            _expression = expression;
        }

        public override IMemento<List<object>> Restore(List<object> objects)
        {
            var target = ((IGraphicObject)objects[_index]);
            if (target is GGrouping && !string.IsNullOrEmpty((string)_childName))
            {
                target = ((GGrouping)target).FindChildByName((string)_childName);
            }
            var current = ((GComboBox)target).InputEnabled.Expression;
            IMemento<List<object>> undo;
            if (string.IsNullOrEmpty((string)_childName))
                undo = new InputEnabledMemento(_index, current);
            else
                undo = new InputEnabledMemento(_index, (string)_childName, current);
            ((GComboBox)target).InputEnabled.InUndoRedo = true;
            // The comparison ignores case: "true" or "True" selects combo index 0 and "FALSE"
            // selects index 1, while any other text, such as "A > 3", is written to Text; a null
            // expression throws in ToUpper.
            if (((string)_expression).ToUpper() == "TRUE")
            {
                ((GComboBox)target).InputEnabled.IndexComboBox = 0;
            }
            else if (((string)_expression).ToUpper() == "FALSE")
            {
                ((GComboBox)target).InputEnabled.IndexComboBox = 1;
            }
            else
            {
                ((GComboBox)target).InputEnabled.Text = ((string)_expression);
            }
            ((GComboBox)target).InputEnabled.InUndoRedo = false;
            return undo;
        }
    }
}
