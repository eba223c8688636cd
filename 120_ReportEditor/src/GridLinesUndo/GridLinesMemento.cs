/*
 * Undoes or redoes a grid-lines toggle on a table. Restore finds the live table by matching its
 * Tag to the saved name in the dictionary held in the history ArrayList and records its current
 * grid-lines flag. It then sets the stored flag on the view's selected table and puts the stored
 * document into the rich text box. It returns a memento with the recorded flag, so each Restore
 * yields its own inverse.
 */
using System.Linq;

namespace GridLinesUndo
{
    class GridLinesMemento : HistoryModel.FlagMemento
    {
    int _nReportViewIndex;
    Editors.PropertyObjects.PropBool _bGridLines;
    bool _bNewGridLines;
    System.Windows.Documents.FlowDocument _doc;
    ReportEditor.ReportView _reportView;
    ReportEditor.Objects.RTable _table;
    int _nTableDictIndex;
    string _name;

    public GridLinesMemento(int position, Editors.PropertyObjects.PropBool bGridLines, 
        bool bNewGridLines, System.Windows.Documents.FlowDocument doc, 
        ReportEditor.ReportView view, ReportEditor.Objects.RTable table,
        int nTableDictIndex, string strName)
    {
        _nReportViewIndex = position;
        _doc = doc;
        _bGridLines = bGridLines;
        _bNewGridLines = bNewGridLines;
        _reportView = view;
        _table = table;
        _nTableDictIndex = nTableDictIndex;
        _name = strName;
    }
    public override Memento.IMemento<System.Collections.ArrayList> Restore(System.Collections.ArrayList al)
        {

            System.Windows.Controls.RichTextBox rtb = (al[_nReportViewIndex] as System.Windows.UIElement) as System.Windows.Controls.RichTextBox;

            System.Collections.Generic.Dictionary<int, System.Windows.Documents.Table> d = al[_nTableDictIndex] as System.Collections.Generic.Dictionary<int, System.Windows.Documents.Table>;

            var tableRecord = d.FirstOrDefault(x => x.Value.Tag.Equals(_name));

            ReportEditor.Objects.RTable t = new ReportEditor.Objects.RTable(tableRecord.Value);
            // Captured before the stored value is written; this is the state the returned memento
            // brings back.
            bool bGridLines = t.GridLines.Value;

            _reportView._selectedTable = _table;
            _reportView._selectedTable.GridLines.Value = _bNewGridLines;
            rtb.Document = _doc;

            _reportView.UpdateTableDictionary();
            // Re-wrapping from the rebuilt dictionary by the matched key keeps the selected table
            // tied to the document just assigned.
            _reportView._selectedTable = new ReportEditor.Objects.RTable(_reportView.Settings.TableDictionary[tableRecord.Key]);

            _reportView.SetNotificationChangesForTable(_reportView._selectedTable);

            return new GridLinesMemento(_nReportViewIndex, _bGridLines, bGridLines,
                _reportView.Settings.CopyFlowDocument(), _reportView,
                _table, this._nTableDictIndex, this._name);
        }
    }
}
