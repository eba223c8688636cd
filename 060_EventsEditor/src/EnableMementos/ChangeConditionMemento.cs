/*
 * Swaps a boolean control's condition expression back to a saved string, saving the current
 * expression first so the returned memento can swap it back again.
 */
using System.Collections;
using Editors.Controls;
using EventsEditor.Mementos;
using Memento;

namespace EnableMementos
{
    class ChangeConditionMemento : EventsMemento
    {
        int _refNumber;
        object _oldValue;

        public ChangeConditionMemento(int refNumber, string oldValue)
        {
            _refNumber = refNumber;
            _oldValue = oldValue;
        }

        public override IMemento<ArrayList> Restore(ArrayList target)
        {
            BoolControl bc = target[_refNumber] as BoolControl;
            // This is built before the assignment below so that it holds the expression being
            // replaced.
            ChangeConditionMemento cm = new ChangeConditionMemento(_refNumber, bc.BCExpression);
            bc.BCExpression = _oldValue as string;
            return cm;
        }
    }
}
