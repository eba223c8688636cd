using System.Linq;
using System.Windows.Controls;

namespace HistoryEditor
{
    public partial class HistoryView : ScrollViewer
    {
        // Set by ValidateTags when an item has a missing, invalid or repeated tag.
        private bool hasTagErrors;

        /// <summary>Selects the last row (the blank one for new entries) and scrolls to it.</summary>
        private void SelectLastItem()
        {
            if (historyItems == null || historyItems.Count == 0)
                return;
            dgHistoryItems.SelectedItem = historyItems.Last();
            dgHistoryItems.ScrollIntoView(dgHistoryItems.SelectedItem);
        }

        private void RefreshHistoryView()
        {
            try
            {
                dgHistoryItems.Items.Refresh();
            }
            catch { }
        }

        /// <summary>Checks the tags of all items again and shows the result.</summary>
        private void Recalculate()
        {
            ValidateTags();
            RefreshHistoryView();
        }

        private static bool HasNoTag(HistoryItem item)
        {
            return string.IsNullOrEmpty(item.TagName);
        }

        private sealed class TagPredicates
        {
            public static readonly TagPredicates Instance = new TagPredicates();

            public bool HasNoTagName(HistoryItem item)
            {
                return string.IsNullOrEmpty(item.TagName);
            }
        }

        /// <summary>The row being imported, matched against the rows already in the view.</summary>
        private sealed class ImportContext
        {
            public HistoryItem CapturedItem;

            public bool MatchesCapturedTag(HistoryItem item)
            {
                return item.Tag == CapturedItem.Tag;
            }
        }
    }
}
