/*
 * Reverses a chart width change. Restore finds the chart by name in the collection stored at this
 * memento's slot of the history ArrayList and writes the saved width. It returns a new memento
 * holding the width it replaced, so undo and redo alternate through the same class.
 */
using System.Linq;

namespace ChartSizeUndo
{
    class ChartSizeMemento : HistoryModel.FlagMemento
    {
    int _nReportViewIndex;
    string _name;
    double _newColWidth; 

    public ChartSizeMemento(int position, string name, double width)
    {
        _nReportViewIndex = position;
        _name = name;
        _newColWidth = width;
    }
    public override Memento.IMemento<System.Collections.ArrayList> Restore(System.Collections.ArrayList al)
        {
            WPFHelpers.Collections.PHIObservableCollectionWpf<ReportEditor.Objects.RChart> cronl = 
                al[_nReportViewIndex] as WPFHelpers.Collections.PHIObservableCollectionWpf<ReportEditor.Objects.RChart>;

            // If no chart has this name, old stays 0, nothing is written, and the returned memento
            // still carries 0.
            var cil = cronl.FirstOrDefault(x => x.Name.Equals(_name));
            double old = 0;
            if (cil != null)
                old = cil.Size._Width;

            // Store State to return as Redo
            var redo = new ChartSizeMemento(_nReportViewIndex, _name, old);

            // State to Restore
            if (cil != null)
            {
                cil.Size.InUndoRedo = true;
                cil.Size._Width = _newColWidth;
                cil.Size.InUndoRedo = false;
            }

            return redo;
        }
    }
}
