/*
 * Undo/redo step for a table's alignment. Restore records the combo's current index and a copy of
 * the report document, reapplies the stored index to the table and combo, puts the stored
 * FlowDocument into the rich text box at richTextBoxIndex, and returns a memento built from what
 * it recorded.
 */
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Editors.PropertyObjects;
using HistoryModel;
using Memento;
using ReportEditor;
using ReportEditor.Objects;

namespace Reporting.Table.Alignment;

internal class TableAlignmentMemento(int richTextBoxIndex, PropCombo alignmentCombo, int alignmentIndex, FlowDocument document, ReportView reportView, RTable selectedTable) : FlagMemento
{
    public override IMemento<ArrayList> Restore(ArrayList items)
    {
        RichTextBox richTextBox = (items[richTextBoxIndex] as UIElement) as RichTextBox;

        // The index is read before the combo is changed below, so the reverse step gets the value
        // now shown.
        int selectedIndex = alignmentCombo.SelectedIndex;
        FlowDocument currentDocument = ((ReportDocument)(object)reportView.Document).CopyFlowDocument();
        
        // The table becomes the view's selection first, and the alignment is then set through that
        // selection.
        reportView._selectedTable = selectedTable;
        reportView._selectedTable.TableAlignment.SelectedIndex = alignmentIndex;
        alignmentCombo.SelectedIndex = alignmentIndex;

        richTextBox.Document = document;

        // The copy is taken before the document swap, so it holds the state the reverse step will
        // reinstate.
        return new TableAlignmentMemento(richTextBoxIndex, alignmentCombo, selectedIndex, currentDocument, reportView, selectedTable);
    }
}
