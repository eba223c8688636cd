using System.Collections;
using ScriptEditor;

namespace DocumentTagUndo
{
    #region Memento
    /// <summary>
    /// סטייט תת עורך מסמך
    /// </summary>
    internal class TagUndoCommand : ViewMementos.ViewMemento
    {
        #region Var
        private int viewIndex;
        private object tag;
        #endregion

        #region Memento
        /// <param name="index">אינדקס עורך המסמך</param>
        /// <param name="tag">סטרינג</param>
        public TagUndoCommand(int index, string tag)
        {
            viewIndex = index;
            this.tag = tag;
        }

        /// <summary>
        /// מחזיר את הסטייט שנשמר
        /// </summary>
        /// <param name="views">ערכת מחלקות בתוך העורך</param>
        public override Memento.IMemento<ArrayList> Restore(ArrayList views)
        {
            // The index must be valid in views, that element must be an SView, and its Document
            // must be an SDocument, or the cast throws.
            SDocument document = (SDocument)((SView)views[viewIndex]).Document;
            // Capture the current tag before overwriting it, so the returned step can redo this
            // change.
            TagUndoCommand previous = new TagUndoCommand(viewIndex, document.Tag);
            // The flag is raised only around the assignment, so the document can tell a restore
            // from a user edit.
            document.InUndoRedo = true;
            document.Tag = (string)tag;
            document.InUndoRedo = false;
            return previous;
        }
        #endregion

    }
    #endregion
}
