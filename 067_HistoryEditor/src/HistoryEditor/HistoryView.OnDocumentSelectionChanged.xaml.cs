/*
 * Warns once, before the view is ready, when a combo box selection moves away from the recorded
 * formatIndex for a document whose default item has a nonzero TsFormatIndex.
 */
#define TRACE

using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;



using Editors.Controls;


using Kernel.Tag;

using ConfigSuite.Internationalization;

namespace HistoryEditor
{
    /// <summary>
    /// Editor for managing history files.
    /// </summary>
    public partial class HistoryView : ScrollViewer
    {
        private void OnDocumentSelectionChanged(Object sender, SelectionChangedEventArgs e)
        {
            ComboBox cb = sender as ComboBox;
            // A null Document or DefaultItem, or a zero TsFormatIndex, skips the warning.
            if (!isReady && Document != null && Document.DefaultItem != null && Document.DefaultItem.TsFormatIndex != 0)
            {
                if (formatIndex != -1 && cb != null)
                {
                    // With formatIndex 2, selecting index 0 warns, but selecting 2 does not.
                    if (formatIndex != cb.SelectedIndex)
                    {
                        MessageBox.Show(StringTable.HistoryItem_TsFormatIndex_WarningDescription,
                            StringTable.HistoryItem_TsFormatIndex_WarningTitle,
                            MessageBoxButton.OK,
                            MessageBoxImage.Warning);
                        // Resetting to -1 stops later changes from warning while it stays -1.
                        formatIndex = -1;
                    }
                }
            }
        }
    }
}
