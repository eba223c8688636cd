/*
 * Groups several undoable steps into one history entry, and allows nested begin and end calls.
 * BeginCompoundDo creates a compound memento only on the outermost call and counts the nesting
 * depth. EndCompoundDo lowers the count. When the outermost end arrives, it hands the memento to
 * the base _Do if the memento holds any steps, then clears it. An end call with no open compound
 * throws.
 */
using System;
using ConfigSuite.Internationalization;
namespace EditHistory
{
    /// <summary>
    /// Overloaded UndoHistory which support compound undos
    /// </summary>
    internal class ReportUndoHistory<TContent> : Memento.UndoRedoHistory<TContent>
    {
        private int compoundDepth;
        #region constructors/destructors
        public ReportUndoHistory(TContent listessenContent):base(listessenContent)
        {

        }
        #endregion

        #region public methods
        public override void BeginCompoundDo()
        {
            if (tempMemento == null)
            {
                tempMemento = new ReportEditor.Mementos.ReportCompoundMemento<TContent>();
                // The depth resets only when a new compound memento starts, so a leftover count
                // cannot carry into the next group.
                compoundDepth = 0;
            }
            compoundDepth++;
        }

        public override void EndCompoundDo()
        {
            if (tempMemento != null)
            {
                // For example, two Begin calls give a depth of 2. The first End drops it to 1 and
                // returns, and the second End reaches 0 and commits.
                if (--compoundDepth > 0)
                    return;

                // A group with no recorded steps is dropped instead of being added to the history.
                if (tempMemento.Size > 0)
                    base._Do(tempMemento);

                tempMemento = null;
            }
            else
                throw new System.InvalidOperationException(StringTable.EndCompoundDo_Exception);
        }
        #endregion
    }
}
