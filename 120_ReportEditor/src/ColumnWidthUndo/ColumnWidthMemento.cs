/*
 * Undoes or redoes a column width change on a table in the report's rich text document. Restore
 * finds the live table by matching its Tag to the saved name in the dictionary held in the history
 * ArrayList, then reads the current width of the saved column. It applies the stored width through
 * the report view's selected table and swaps in the stored document. The returned memento carries
 * the width read beforehand, so applying it reverses this step.
 */
using System.Linq;

namespace ColumnWidthUndo
{
    class ColumnWidthMemento : HistoryModel.FlagMemento
    {
    int _nReportViewIndex;
    Editors.PropertyObjects.PropEditDouble _columnWidthProp;
    double _nColumnWidth;
    System.Windows.Documents.FlowDocument _doc;
    ReportEditor.ReportView _reportView;
    ReportEditor.Objects.RTable _table;
    int _nColumnIndex;
    int _nTableDictIndex;
    string _name;

    public ColumnWidthMemento(int position, Editors.PropertyObjects.PropEditDouble nColumnWidth, 
        double newWidth, System.Windows.Documents.FlowDocument doc, 
        ReportEditor.ReportView view, ReportEditor.Objects.RTable table, int nColumnIndex,
        int nTableDictIndex, string strName)
    {
        _nReportViewIndex = position;
        _doc = doc;
        _columnWidthProp = nColumnWidth;
        _nColumnWidth = newWidth;
        _reportView = view;
        _table = table;
        _nColumnIndex = nColumnIndex;
        _nTableDictIndex = nTableDictIndex;
        _name = strName;
    }
    public override Memento.IMemento<System.Collections.ArrayList> Restore(System.Collections.ArrayList al)
        {

            System.Windows.Controls.RichTextBox rtb = (al[_nReportViewIndex] as System.Windows.UIElement) as System.Windows.Controls.RichTextBox;

            System.Collections.Generic.Dictionary<int, System.Windows.Documents.Table> d = al[_nTableDictIndex] as System.Collections.Generic.Dictionary<int, System.Windows.Documents.Table>;

            // With no matching Tag, FirstOrDefault yields a default pair whose Value is null.
            var tableRecord = d.FirstOrDefault(x => x.Value.Tag.Equals(_name));

            ReportEditor.Objects.RTable t = new ReportEditor.Objects.RTable(tableRecord.Value);
            t.ColumnName.SelectedIndex = _nColumnIndex;
            t.ColumnName.SetValue(t.ColumnName, "SelectedIndex");

            // Read before any change is made, so this is the width the returned memento will put
            // back.
            double oldWidth = t._table.Columns[_nColumnIndex].Width.Value;

            // State to Restore
            _reportView._selectedTable = _table;
            _reportView.Settings.InUndoRedo = true;
            _reportView._selectedTable.ColumnWidth.Value = _nColumnWidth;
            _reportView.Settings.InUndoRedo = false;
            rtb.Document = _doc;

            // The dictionary is rebuilt after the document swap. The selected table is then
            // re-wrapped by the same key, so the view works on a table from the document just
            // assigned.
            _reportView.UpdateTableDictionary();
            _reportView._selectedTable = new ReportEditor.Objects.RTable(_reportView.Settings.TableDictionary[tableRecord.Key]);

            _reportView.SetNotificationChangesForTable(_reportView._selectedTable);

            return new ColumnWidthMemento(_nReportViewIndex, _columnWidthProp, oldWidth,
                _reportView.Settings.CopyFlowDocument(), _reportView,
                _table, this._nColumnIndex, this._nTableDictIndex, this._name);

        }
    }
}
