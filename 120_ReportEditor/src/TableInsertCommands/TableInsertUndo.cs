/*
 * Undoes a table insertion by removing it through the view, reading the RichTextBox from _index of
 * the undo state. Restore returns a TableRemoveUndo holding the same Table, pointer and number.
 * That memento's Restore reinserts the instance and returns a new TableInsertUndo, so the pair
 * alternates.
 */
using HistoryModel;
using Memento;
using System.Collections;
using System.Windows.Controls;
using System.Windows.Documents;
using ReportEditor;
using ReportEditor.Objects;
using TableRemoveCommands;
using WPFHelpers.Collections;
using ConfigSuite.ProjectSettings;
using Kernel.Helpers;

namespace TableInsertCommands
{
    class TableInsertUndo : FlagMemento
    {
        int _index;
        ReportView _rv;
        Table _table;
        TextPointer _insertPointer;
        int _number;

        public TableInsertUndo(int index, ReportView rv, Table table, TextPointer insertPointer, int number)
        {
            this._index = index;
            this._rv = rv;
            this._insertPointer = insertPointer;
            this._table = table;
            this._number = number;
        }

        #region ICaretaker Members

        public override IMemento<ArrayList> Restore(ArrayList state)
        {
            IMemento<ArrayList> memento = null;
            try
            {
                RichTextBox paras = state[_index] as RichTextBox;
                int num = _number;

                // The memento is built before the removal, so it is returned even if the removal
                // or the caret move throws; the catch discards the exception.
                memento = new TableRemoveUndo(_index, this._rv, _table, num, _insertPointer);
                _rv.RemoveTableForUndoRedo(num);
                _rv._selectedTable = null;
                paras.CaretPosition = paras.Document.ContentEnd;

            }
            catch
            {
            }
            return memento;
        }
        #endregion
    }

}
