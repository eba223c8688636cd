using System.Collections;
using Editors.Controls;
using ScriptEditor;

namespace ExpressionUndo
{
    #region Memento
    /// <summary>
    /// סטייט ביטוי כתוב במצבה בקרת ווידג'טים מהסוג בול
    /// </summary>
    internal class ExpressionUndoCommand : ViewMementos.ViewMemento
    {
        #region Var
        private object expression;
        private int viewIndex;
        #endregion

        #region Memento
        /// <param name="index">אינדקס עורך המסמך</param>
        /// <param name="expression">ביטוי כתוב</param>
        public ExpressionUndoCommand(int index, object expression)
        {
            viewIndex = index;
            this.expression = expression;
        }

        /// <summary>
        /// מחזיר את הסטייט שנשמר
        /// </summary>
        /// <param name="views">ערכת מחלקות בתוך העורך</param>
        public override Memento.IMemento<ArrayList> Restore(ArrayList views)
        {
            // The index must be valid in views and hold an SView, or the cast throws.
            BoolControl control = ((SView)views[viewIndex]).BControl;
            // Capture the current expression before replacing it; the returned step applies it
            // back, which makes each undo redoable.
            ExpressionUndoCommand previous = new ExpressionUndoCommand(viewIndex, control.BCExpression);
            // The stored expression is written as its ToString text, and a null expression throws
            // here.
            control.BCExpression = expression.ToString();
            return previous;
        }
        #endregion
    }
    #endregion
}
