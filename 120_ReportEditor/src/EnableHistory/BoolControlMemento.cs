/*
 * Undoes or redoes an edit to a BoolControl's expression, keyed by the control's index in the
 * target list. Restore puts back the stored expression and returns a memento holding the text it
 * replaced, so each restore yields its own reverse step.
 */
using System.Collections;
using System.Windows;
using Editors.Controls;
using ReportEditor.Objects;
using WPFHelpers.Controls;


namespace EnableHistory
{
    /// <summary>
    /// The memento to undo/redo a bool control expression change.
    /// </summary>
    internal class BoolControlMemento : HistoryModel.FlagMemento
    {
        private object _oldValue;
        private int _position;


        public BoolControlMemento(int position, object oldValue)
        {
            _oldValue = oldValue;
            _position = position;
        }


        public override Memento.IMemento<ArrayList> Restore(ArrayList target)
        {
            // The entry at _position must be a BoolControl, or the cast throws
            // InvalidCastException.
            BoolControl lineObject = (BoolControl)(UIElement)target[_position];
            var memento = new BoolControlMemento(_position, lineObject.BCExpression);

            lineObject.BCExpression = (string)_oldValue;


            return memento;
        }
    }
}
