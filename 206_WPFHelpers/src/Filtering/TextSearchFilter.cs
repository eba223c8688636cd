/*
 * Filters an ICollectionView to items whose Title starts with a TextBox's text, refreshing the
 * view on each text change.
 */
using System;
using System.ComponentModel;
using System.Windows.Controls;

namespace Filtering
{
    internal class TextSearchFilter
    {


        public TextSearchFilter(ICollectionView dataView, TextBox searchTextBox)
        {
            string newFilter = searchTextBox.Text;
            // Both lambdas share newFilter, so the handler updates it before Refresh re-runs the
            // predicate.
            searchTextBox.TextChanged += delegate
            {
                newFilter = searchTextBox.Text;
                dataView.Refresh();
            };
            dataView.Filter = new Predicate<object>((theObject) =>
            {
                var selectLine = theObject as WPFHelpers.Controls.Images.ImagesItem;
                // Non-ImagesItem entries and null titles stay hidden, even for empty search text.
                if (selectLine == null || selectLine.Title == null)
                    return false;

                if (!string.IsNullOrEmpty(newFilter) )
                {
                    // Case-insensitive prefix match: "ca" keeps "Cat" but drops "Scat".
                    return (selectLine.Title.ToUpper().StartsWith(newFilter.ToUpper()));
                }

                return true;
            });


        }
    }
}
