/*
 * Undoes or redoes a change to a table's row count. Restore finds the live table by matching its
 * Tag to the saved name in the dictionary held in the history ArrayList. It builds the redo
 * memento from the current row count and a document copy. It then sets the stored row count on the
 * view's selected table and swaps in the stored document.
 */
using System.Linq;

namespace RowCountUndo
{
    class TableRowsMemento : HistoryModel.FlagMemento
    {
    int _nReportViewIndex;
    Editors.PropertyObjects.PropEditInt _nRows;
    int _nNewRows;
    System.Windows.Documents.FlowDocument _doc;
    ReportEditor.ReportView _reportView;
    ReportEditor.Objects.RTable _table;
    int _nRowIndex;
    string _name;

    public TableRowsMemento(int position, Editors.PropertyObjects.PropEditInt nRows, 
        int nNewRows, System.Windows.Documents.FlowDocument doc, 
        ReportEditor.ReportView view, ReportEditor.Objects.RTable table, 
        int nRowIndex, string strName)
    {
        _nReportViewIndex = position;
        _doc = doc;
        _nRows = nRows;
        _nNewRows = nNewRows;
        _reportView = view;
        _table = table;
        _nRowIndex = nRowIndex;
        _name = strName;
    }
    public override Memento.IMemento<System.Collections.ArrayList> Restore(System.Collections.ArrayList al)
        {

            System.Windows.Controls.RichTextBox rtb = (al[_nReportViewIndex] as System.Windows.UIElement) as System.Windows.Controls.RichTextBox;
            int nCurrentRows = _nRows.Value;

            // _nRowIndex is used here as the slot of the table dictionary in al, not as a row
            // position.
            System.Collections.Generic.Dictionary<int, System.Windows.Documents.Table> d = al[_nRowIndex] as System.Collections.Generic.Dictionary<int, System.Windows.Documents.Table>;

            var tableRecord = d.FirstOrDefault(x => x.Value.Tag.Equals(_name));

            ReportEditor.Objects.RTable t = new ReportEditor.Objects.RTable(tableRecord.Value);

            // Store State to return as Redo
            var redo = new TableRowsMemento(_nReportViewIndex, _nRows, t.NumberOfRows.Value,
                _reportView.Settings.CopyFlowDocument(), _reportView, _table, this._nRowIndex, this._name);

            // State to Restore
            _reportView._selectedTable = _table;
            _reportView._selectedTable.NumberOfRows.Value = _nNewRows;
            rtb.Document = _doc;

            _reportView.UpdateTableDictionary();
            // Re-wrapped from the rebuilt dictionary by the same key, so the selection refers to a
            // table in the newly assigned document.
            _reportView._selectedTable = new ReportEditor.Objects.RTable(_reportView.Settings.TableDictionary[tableRecord.Key]);

            _reportView.SetNotificationChangesForTable(_reportView._selectedTable);

            return redo;
        }
    }
}
