/*
 * Undo/redo step for a table's column count. Restore finds the table by tag in the dictionary at
 * tableDictionaryIndex, records its column count and a document copy in a reverse memento, applies
 * the stored count, swaps in the stored document and reselects the table from the updated
 * dictionary.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Editors.PropertyObjects;
using HistoryModel;
using Memento;
using ReportEditor;
using ReportEditor.Objects;
using DocumentTable = System.Windows.Documents.Table;

namespace Reporting.Table.NumberOfColumns;

internal class NumberOfColumnsMemento(int richTextBoxIndex, PropEditInt columnsEditor, int columnCount, FlowDocument document, ReportView reportView, RTable selectedTable, int tableDictionaryIndex, string tableTag) : FlagMemento
{
    public override IMemento<ArrayList> Restore(ArrayList items)
    {
        RichTextBox richTextBox = (items[richTextBoxIndex] as UIElement) as RichTextBox;
        KeyValuePair<int, DocumentTable> tableDict = (items[tableDictionaryIndex] as Dictionary<int, DocumentTable>).FirstOrDefault(IsTaggedTable);
        RTable table = new RTable(tableDict.Value);
        // The count read from the tagged table becomes the reverse memento's value.
        int value = table.NumberOfColumns.Value;

        NumberOfColumnsMemento memento = new NumberOfColumnsMemento(richTextBoxIndex, columnsEditor.Clone() as PropEditInt, value, ((ReportDocument)(object)reportView.Document).CopyFlowDocument(), reportView, selectedTable, tableDictionaryIndex, tableTag);

        reportView._selectedTable = selectedTable;
        reportView._selectedTable.NumberOfColumns.Value = columnCount;
        richTextBox.Document = document;
        reportView.UpdateTableDictionary();
        // After the document swap and dictionary update, the selection is rebuilt from the entry
        // under the key found earlier, and change notifications are attached to it.
        reportView._selectedTable = new RTable(reportView.Settings.TableDictionary[tableDict.Key]);
        reportView.SetNotificationChangesForTable(reportView._selectedTable);

        return memento;
    }

    private bool IsTaggedTable(KeyValuePair<int, DocumentTable> entry) => entry.Value.Tag.Equals(tableTag);
}
