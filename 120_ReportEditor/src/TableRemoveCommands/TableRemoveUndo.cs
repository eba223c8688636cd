using HistoryModel;
using Memento;
using ReportEditor;
using ReportEditor.Objects;
using System.Collections;
using System.Windows.Controls;
using System.Windows.Documents;
using TableInsertCommands;
using WPFHelpers.Collections;
using System;

namespace TableRemoveCommands
{
    /// <summary>
    /// Undo step that reinserts the stored Table object at its stored insert position.
    /// </summary>
    class TableRemoveUndo : FlagMemento
    {
        int _index;
        ReportView _rv;
        Table _table;
        TextPointer _insertPointer;
        int _number;

        public TableRemoveUndo(int index, ReportView rv, Table table, int number, TextPointer insertPointer)
        {
            this._index = index;
            this._rv = rv;
            this._table = table;
            this._insertPointer = insertPointer;
            this._number = number;
        }

        #region ICaretaker Members

        public override IMemento<ArrayList> Restore(ArrayList state)
        {
            IMemento<ArrayList> memento = null;
            try
            {
                RichTextBox paras = state[_index] as RichTextBox;

                // The same Table instance is reused, so its content and formatting come back
                // unchanged. A stored position from a document since replaced by another undo step
                // falls back to the selection.
                _rv.InsertTable(_insertPointer != null && _insertPointer.IsInSameDocument(paras.Document.ContentStart) ? _insertPointer : paras.Selection.Start, _table);
                _rv.Settings.InUndoRedo = true;
                paras.CaretPosition = paras.Document.ContentEnd;
                _rv.Settings.InUndoRedo = false;

                // Only a successful insert yields an opposite step; a failure is logged and null
                // is returned.
                memento = new TableInsertUndo(_index, this._rv, _table, _insertPointer, _number);
            }
            catch (Exception ex)
            {
                Kernel.Helpers.Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, ex);
            }

            return memento;
        }
        #endregion

    }
}
