/*
 * Tracks where the caret sits in the rich text smart editor and relays recipe datagrid update
 * events through static delegate fields. GetCurrentRecipeVariableName widens the selection to the
 * nearest separators and returns the widened text. getParagraphLocation gathers a paragraph's run
 * text and counts earlier copies of the item on the caret's line. getParagraphLocationEx uses that
 * count to find the matching copy and its column. The static add and remove accessors update the
 * handler field without locks, so subscribers on any thread can join or leave.
 */
using System;
using System.Xml.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Documents;
using System.Linq;

using WPFHelpers;

using Editors;
using Kernel;

namespace RecipeEditor
{
    /// <summary>
    /// Interaction logic for RecipeView.xaml.
    /// </summary>
    public partial class RecipeView : ScrollViewer, IView, ISelectable, IDisposable, INotifyPropertyChanged
    {
        #region MEMBERS

        /// <summary>
        /// Add and remove each retry a compare-and-swap until no other thread changed the handler
        /// field between the read and the write, so concurrent subscriptions are not lost.
        /// </summary>
        private static event UpdateRecipeDatagrid UpdateRecipeDatagridEvent
        {
            add
            {
                // Snapshot of the current invocation list; each loop pass combines against this
                // snapshot.
                UpdateRecipeDatagrid current = updateRecipeDatagridHandlers;
                UpdateRecipeDatagrid previous;
                do
                {
                    previous = current;
                    UpdateRecipeDatagrid combined = (UpdateRecipeDatagrid)Delegate.Combine(previous, value);
                    current = Interlocked.CompareExchange(ref updateRecipeDatagridHandlers, combined, previous);
                }
                while (!ReferenceEquals(current, previous));
            }
            remove
            {
                UpdateRecipeDatagrid current = updateRecipeDatagridHandlers;
                UpdateRecipeDatagrid previous;
                do
                {
                    previous = current;
                    // Delegate.Remove returns null when the last handler is removed, which leaves
                    // the field null for the checks below.
                    UpdateRecipeDatagrid remaining = (UpdateRecipeDatagrid)Delegate.Remove(previous, value);
                    current = Interlocked.CompareExchange(ref updateRecipeDatagridHandlers, remaining, previous);
                }
                while (!ReferenceEquals(current, previous));
            }
        }

		#endregion MEMBERS

		#region FUNCTIONS

		/// <summary>
		/// Delegate equality compares whole invocation lists, so this returns true only when the
		/// given handler is the sole subscriber, not merely one of several.
		/// </summary>
		public static bool IsUpdateRecipeDatagridEventRegistered(RecipeView.UpdateRecipeDatagrid handler)

		{
			bool flag;
			flag = (updateRecipeDatagridHandlers == null ? false : (updateRecipeDatagridHandlers == handler));
			return flag;
		}

		public static bool IsHighlightSmartItemEventRegistered(RecipeView.HighlightSmartItem handler)

		{
			bool flag;
			flag = (highlightSmartItemHandlers == null ? false : (highlightSmartItemHandlers == handler));
			return flag;
		}

		public static bool IsSelectSmartItemEventRegistered(RecipeView.SelectSmartItem handler)

		{
			bool flag;
			flag = (selectSmartItemHandlers == null ? false : (selectSmartItemHandlers == handler));
			return flag;
		}

		/// <summary>
		/// Raises the event with the row index passed by the caller; does nothing when there are no
		/// subscribers.
		/// </summary>
		public static void OnUpdateRecipeDatagrid(int index)

		{
			if (updateRecipeDatagridHandlers != null)
			{
				updateRecipeDatagridHandlers(index);
			}
		}

		/// <summary>
		/// Extends the selection in the smart editor to the separators around it 
		/// and returns the selected text.
		/// </summary>
		/// <returns></returns>
		private string GetCurrentRecipeVariableName()
		{
            TextPointer start;
            TextPointer end;
            int selectionEndIndex;
            int selectionStartIndex;

            // The start offset is negative and is measured back from the selection start within
            // the current run.
            start = rtbSmartEditor.Selection.Start;
            string textBefore = start.GetTextInRun(LogicalDirection.Backward);
            selectionStartIndex = textBefore.LastIndexOfAny(separatorTokens);
            // A separator just before the caret means the name already begins here, so the offset
            // is zero.
            if (selectionStartIndex == textBefore.Length - 1)
            {
                selectionStartIndex = 0;
            }
            else
            {
                // Converts the separator's index into a backward offset that lands just after it.
                // For example, with text "a,bc" the comma at index 1 gives 1-4+1 = -2. With no
                // separator, -1 gives minus the whole length, which is the run start.
                selectionStartIndex = selectionStartIndex - textBefore.Length + 1;
            }

            // A separator inside the selection cuts the name off at that separator. Otherwise the
            // end is searched forward from the selection end.
            selectionEndIndex = rtbSmartEditor.Selection.Text.IndexOfAny(separatorTokens);
            TextPointer selectionEnd = rtbSmartEditor.Selection.End;
            if (selectionEndIndex == -1)
            {
                string textInRun = selectionEnd.GetTextInRun(LogicalDirection.Forward);
                selectionEndIndex = textInRun.IndexOfAny(separatorTokens);
                if (selectionEndIndex == -1)
                {
                    selectionEndIndex = textInRun.Length;
                }
                // Adds the selection length so the end offset counts from the selection start,
                // like the start offset.
                selectionEndIndex += rtbSmartEditor.Selection.Text.Length;
            }

            // Both offsets are applied from the original start pointer. The selection changes only
            // when the end position exists in the document.
            end = start.GetPositionAtOffset(selectionEndIndex);
            if (end != null)
            {
                rtbSmartEditor.Selection.Select(start.GetPositionAtOffset(selectionStartIndex), end);
            }
            return rtbSmartEditor.Selection.Text;
		}

		/// <summary>
		/// Returns the position of current 'BLOCK' that the cursor is in,
		/// or -1 if there is none.
		/// </summary>
		/// <returns></returns>
		private int GetCurrentLine()
		{
			// Only top-level blocks are checked. The first block whose content range includes the
			// caret wins, and its index in Document.Blocks is returned.
			TextPointer caret = this.rtbSmartEditor.CaretPosition;
			Block currentBlock = this.rtbSmartEditor.Document.Blocks
				.Where(block => block.ContentStart.CompareTo(caret) <= 0 && block.ContentEnd.CompareTo(caret) >= 0)
				.FirstOrDefault();
			if (currentBlock == null)
			{
				return -1;
			}
			return (rtbSmartEditor.Document.Blocks).ToList().IndexOf(currentBlock);
		}

		/// <summary>
		/// Finds the given item within a paragraph of the FlowDocument.  
		/// Returns the column and the character index of the item within the paragraph.
		/// </summary>
		/// <param name="paragraph"></param>
		/// <param name="item"></param>
		/// <returns></returns>
		private int[] getParagraphLocation(int paragraph, string item)
		{
			int[] psoition = null;
            string runs = "";
            //iterate through each line in the text box. Returns index count.
            var lines = (rtbSmartEditor.Document.Blocks).ToList(); //and convert to list.
            // An out-of-range paragraph index returns null rather than an array.
            if (lines.Count > paragraph)
            {
                Block block = lines[paragraph];

                if (block is Paragraph)
                {
                    // Only Run inlines add text; other inline kinds are skipped. A block that is
                    // not a Paragraph yields an empty string.
                    foreach (Inline run in ((Paragraph)block).Inlines)
                    {
                        if (run is Run)
                        {
                            runs = runs + ((Run)run).Text;
                        }
                    }
                }
                var lengthToParagraph = runs;

                // Counts literal copies of the item from the start of the caret's line up to the
                // selection start. That count tells which copy in the paragraph the caret is on.
                var count = Regex.Matches(new TextRange(rtbSmartEditor.Selection.Start.GetLineStartPosition(0),
                                                              rtbSmartEditor.Selection.Start).Text,
                                                              Regex.Escape(item)).Count;

                psoition = getParagraphLocationEx(lengthToParagraph, item, count);
            }

			return psoition;
		}

		/// <summary>
		/// Specifically locates within the text of a paragraph for each instance of a certain variable.
		/// </summary>
		/// <param name="total"></param>
		/// <param name="serach_variable"></param>
		/// <param name="occurance"></param>
		/// <returns></returns>
		private int[] getParagraphLocationEx(string total, string serach_variable, int occurance)
		{
			StringBuilder builder = new StringBuilder(total);
            int i = 0;
            int index_ofvariable = 0;
            int found = 0;

            // Starts at the first copy. Each loop pass below moves to the next copy, so an
            // occurrence count of 1 lands on the second copy.
            index_ofvariable = total.IndexOf(serach_variable);
            if (string.IsNullOrEmpty(total))
            {
                return new int[] { i, index_ofvariable };
            }

            while (found < occurance)
            {
                if (index_ofvariable + 1 > total.Length)
                {
                    break;
                }
                index_ofvariable = total.IndexOf(serach_variable, index_ofvariable + 1);
                found++;
            }

            bool inColumn = false;
            // Scans up to and including the found index. The column counter rises each time a
            // value character starts a new column, and a separator ends the column. For example,
            // "A;B;C" with ';' as separator and item "C" gives column 3 at index 4.
            for (int charIndex = 0; charIndex < index_ofvariable + 1; charIndex++)
            {
                if (builder.Length <= charIndex)
                {
                    continue;
                }

                char c = builder[charIndex];
                // Whichever of '.' or ',' is not a separator counts as part of a value, such as a
                // decimal mark.
                bool isValueChar = char.IsLetterOrDigit(c)
                    || valueTokens.Contains(c)
                    || (separatorTokens.Contains('.') && c == ',')
                    || (separatorTokens.Contains(',') && c == '.');

                if (isValueChar && !inColumn)
                {
                    inColumn = true;
                    i++;
                }

                if (separatorTokens.Contains(c))
                {
                    inColumn = false;
                }
            }

            // Returns the 1-based column and the character index of the found copy. The column is
            // 0 when nothing lies before or at the index.
            return new int[] { i, index_ofvariable };
		}

		#endregion FUNCTIONS
	}
}
