/*
 * Holds two mementos that undo each other for a data grid in the RichTextBox at _index of the undo
 * state. DataGridInsertUndo removes the grid through RemoveDataGridForUndoRedo and returns a
 * DataGridRemoveUndo. DataGridRemoveUndo inserts a fresh RDataGrid carrying the old name and
 * returns a DataGridInsertUndo, so restoring alternates between removal and reinsertion. Index,
 * view, original grid, pointer and number pass forward unchanged.
 */
using HistoryModel;
using Memento;
using ReportEditor;
using ReportEditor.Objects;
using System.Collections;
using System.Windows.Controls;
using System.Windows.Documents;
using WPFHelpers.Collections;

namespace DataGridInsertCommands
{
    internal class DataGridInsertUndo : FlagMemento
    {
        int _index;
        ReportView _rv;
        RDataGrid _dataGrid;
        TextPointer _insertPointer;
        /// <summary>
        /// Passed to RemoveDataGridForUndoRedo and carried into the inverse memento.
        /// </summary>
        int _number;

        public DataGridInsertUndo(int index, ReportView rv, RDataGrid dataGrid, TextPointer insertPointer, int number)
        {
            this._index = index;
            this._rv = rv;
            this._dataGrid = dataGrid;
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
                int num = _number;
                // The memento is built before the removal, so it is returned even if a later step
                // throws. DataGridRemoveUndo takes the number before the pointer.
                memento = new DataGridRemoveCommands.DataGridRemoveUndo(_index, this._rv, _dataGrid, num, _insertPointer);

                // A new grid with the old name, not the stored instance, becomes the view's
                // selected grid before the removal call.
                RDataGrid rDataGrid = new RDataGrid(_dataGrid.Name);
                rDataGrid.Table.Name = _dataGrid.Name;
                rDataGrid.Table.Tag = _dataGrid.Name;
                _rv._selectedDataGrid = rDataGrid;

                _rv.RemoveDataGridForUndoRedo(num);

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

namespace DataGridRemoveCommands
{
    /// <summary>
    /// Undo step that rebuilds a data grid at the stored pointer.
    /// </summary>
    class DataGridRemoveUndo : FlagMemento
    {
        int _index;
        ReportView _rv;
        RDataGrid _dataGrid;
        TextPointer _insertPointer;
        int _number;

        public DataGridRemoveUndo(int index, ReportView rv, RDataGrid dataGrid, int number, TextPointer metaLine)
        {
            this._index = index;
            this._rv = rv;
            this._dataGrid = dataGrid;
            this._insertPointer = metaLine;
            this._number = number;
        }

        #region ICaretaker Members

        public override IMemento<ArrayList> Restore(ArrayList state)
        {
            IMemento<ArrayList> memento = null;
            try
            {
                RichTextBox paras = state[_index] as RichTextBox;
                // The grid and its Table both take the old grid's name.
                RDataGrid rDataGrid = new RDataGrid(_dataGrid.Name);
                rDataGrid.Table.Name = _dataGrid.Name;
                rDataGrid.Table.Tag = _dataGrid.Name;
                // If the insert throws, the catch swallows it and null is returned, because the
                // inverse memento is built only afterwards.
                _rv.InsertDataGrid(_insertPointer, rDataGrid, true);
                _rv.Settings.InUndoRedo = true;
                paras.CaretPosition = paras.Document.ContentEnd;
                _rv.Settings.InUndoRedo = false;

                // This keeps the original _dataGrid, not the rebuilt one, so each later round
                // rebuilds again from the stored name.
                memento = new DataGridInsertCommands.DataGridInsertUndo(_index, this._rv, _dataGrid, _insertPointer, _number);

            }
            catch
            {
            }
            return memento;
        }
        #endregion
    }
}
