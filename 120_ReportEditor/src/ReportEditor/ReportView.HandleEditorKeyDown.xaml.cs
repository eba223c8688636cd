/*
 * Handles key presses in the report's rich-text editor before the editor acts on them. It removes
 * charts, images and tables, pads space after a table when Enter is pressed in its last row,
 * splits and merges list blocks, and drives the autocomplete drop-down. The steps run in a fixed
 * order: first an early exit while a data grid is selected, then chart removal, then edits that
 * run only for certain keys and outside undo/redo, then autocomplete. Several branches return
 * early, which also skips the autocomplete step. The steps share view state such as firstKeyDown,
 * backupDocument, isSyncing, activeIndex and the current chart and table selections.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using Kernel.Helpers;
using ReportEditor.Objects;

namespace ReportEditor
{
    public partial class ReportView
    {
        private void HandleEditorKeyDown(object sender, KeyEventArgs e)
        {
            // While a data grid is selected, every key is marked handled, so the editor receives
            // no keystrokes at all.
            if (_selectedDataGrid != null)
            {
                e.Handled = true;
                return;
            }

            // CheckDropContainer runs on every key press that reaches this point, before any key
            // is examined.
            CheckDropContainer();

            #region Removing Charts

            if (e.Key == Key.Delete)
            {
                // A non-empty chartList starts chart removal. The list is rebuilt from the charts
                // inside the current selection, so any charts stored from earlier are discarded.
                if (chartList.Count > 0)
                {
                    chartList.Clear();
                    chartList = reportDocument.GetChart(rtbReport.Selection).Keys.ToList();
                    // The compound undo scope groups every chart removal in this loop into one
                    // undo step. EndCompoundDo must follow BeginCompoundDo even when the selection
                    // holds no charts.
                    undoManager.BeginCompoundDo();
                    foreach (MyChart chart in chartList)
                    {
                        ChartLookup2 lookup = new ChartLookup2();
                        lookup.Chart = chart;
                        // Each selected chart is matched against reportDocument.Charts through the
                        // ChartLookup2 filter. The match is kept in hoverChart, passed to
                        // RemoveChart, and hoverChart is cleared after the loop.
                        hoverChart = reportDocument.Charts.FirstOrDefault(lookup.MatchesChartNameFilter);
                        e.Handled = true;
                        RemoveChart(hoverChart);
                    }
                    undoManager.EndCompoundDo();
                    hoverChart = null;
                }
                else
                {
                    // Delete with no stored charts drops the chart selection instead.
                    // _selectedChart and _selectedTable are cleared only if no chart was active,
                    // and activeChart is then cleared in every case.
                    dropDownWasOpen = true;
                    // The null-coalescing assignment keeps an existing backup. A new copy of the
                    // document is taken only when backupDocument is null.
                    backupDocument = this.backupDocument ?? reportDocument.CopyFlowDocument();
                    if (activeChart == null)
                    {
                        _selectedChart = null;
                        _selectedTable = null;
                    }
                    activeChart = null;
                }

                // Delete and Tab always mark the document dirty, and they set firstKeyDown so the
                // editing block below runs for them.
                firstKeyDown = true;
                reportDocument.IsDirty = true;
            }
            else if (e.Key == Key.Tab)
            {
                firstKeyDown = true;
                reportDocument.IsDirty = true;
            }

            #endregion

            Key key = e.Key;
            // Ctrl+Space is left out here so it goes straight to the autocomplete step.
            // firstKeyDown lets any key in once and is cleared right away, so later keys need
            // their own trigger.
            if (key == Key.Delete || key == Key.Enter || key == Key.Back || key == Key.Tab || firstKeyDown == true || (key == Key.Space && Keyboard.Modifiers != ModifierKeys.Control))
            {
                firstKeyDown = false;

                // Edits are skipped while the undo manager is replaying, so undo and redo don't
                // set off more edits.
                if (undoManager.InUndoRedo == false)
                {
                    // After this refresh, activeIndex is used as an index into the document's
                    // top-level blocks. A negative value sends Enter down the table-row path.
                    UpdateSelectedBlockIndex();

                    #region Enter in last table row

                    // Enter outside a top-level block always returns from this branch, so neither
                    // the later Enter handling nor autocomplete runs for it.
                    if (e.Key == Key.Enter && activeIndex < 0)
                    {
                        if ((new TextRange(rtbReport.Document.ContentStart, rtbReport.CaretPosition)) != null)
                        {
                            // If the caret's parent is not a TableRow, the key is left unhandled
                            // and the RichTextBox applies its default Enter.
                            if (rtbReport.CaretPosition.Parent == null || !(rtbReport.CaretPosition.Parent is TableRow))
                            {
                                return;
                            }

                            // The casts assume the table structure of row, then row group, then
                            // table, with the table's parent being a Figure.
                            Table table = ((TableRowGroup)((TableRow)rtbReport.CaretPosition.Parent).Parent).Parent as Table;
                            TableRowGroup rowGroup = table.RowGroups.First<TableRowGroup>();
                            // Enter in any row except the last of the first row group is
                            // swallowed, so no line break is added inside the table.
                            if (rowGroup.Rows.Count - 1 != rowGroup.Rows.IndexOf(rtbReport.CaretPosition.Parent as TableRow))
                            {
                                e.Handled = true;
                                return;
                            }

                            reportDocument.IsDirty = true;
                            isSyncing = true;
                            backupDocument = this.backupDocument ?? reportDocument.CopyFlowDocument();

                            // TextPointer's non-public Offset property is read by reflection to
                            // get absolute symbol offsets. Figure ends, the document end and the
                            // caret target are all compared in these units.
                            PropertyInfo offsetProperty = typeof(TextPointer).GetProperty("Offset", BindingFlags.Instance | BindingFlags.NonPublic);
                            Figure figure = (Figure)table.Parent;
                            int figureEnd = (int)offsetProperty.GetValue(figure.ElementEnd);
                            int documentEnd = (int)offsetProperty.GetValue(new TextRange(rtbReport.Document.ContentStart, rtbReport.Document.ContentEnd).End);
                            // lineCount starts at the row count, and each newline inside a cell
                            // adds one more. Example: three rows with one cell holding "a\nb" give
                            // 3 + 1 = 4.
                            int lineCount = table.RowGroups.First<TableRowGroup>().Rows.Count;
                            foreach (TableRow row in table.RowGroups.First<TableRowGroup>().Rows)
                            {
                                foreach (TableCell cell in row.Cells)
                                {
                                    lineCount += new TextRange(cell.ContentStart, cell.ContentEnd).Text.Split('\n').Length - 1;
                                }
                            }

                            int breakCount;
                            // A figure that sits one symbol after the document start gets one line
                            // break. Any other figure gets two.
                            if ((int)offsetProperty.GetValue(figure.ElementStart) == (int)offsetProperty.GetValue(rtbReport.Document.ContentStart) + 1)
                            {
                                breakCount = 1;
                            }
                            else
                            {
                                breakCount = 2;
                            }

                            // When the space after the figure is shorter than lineCount * 2 + 5
                            // symbols, more breaks are added. Example: breakCount 1, lineCount 3
                            // and a 4-symbol gap give 4 < 11, so breakCount grows by (11 - 8) / 2
                            // = 1, making 2.
                            if (documentEnd - figureEnd < lineCount * 2 + 5)
                            {
                                breakCount += (lineCount * 2 + 5 - (documentEnd - figureEnd + 4)) / 2;
                            }

                            string breaks = "";
                            for (int i = 0; i < breakCount; i++)
                            {
                                // Each break is a carriage return and line feed pair, and the
                                // breaks are inserted as a single Run right after the figure.
                                breaks = breaks + "\r\n";
                            }

                            ((Paragraph)figure.Parent).Inlines.InsertAfter(figure, new Run(breaks));
                            // The document end is read again because the inserted Run moved it.
                            documentEnd = (int)offsetProperty.GetValue(new TextRange(rtbReport.Document.ContentStart, rtbReport.Document.ContentEnd).End);

                            // The caret goes to figureEnd + lineCount * 2 + 6 when that offset
                            // lies before the document end, and otherwise to the end. Example:
                            // figureEnd 100 and lineCount 3 place the caret at 112 if the end is
                            // past 113.
                            if (figureEnd + lineCount * 2 + 7 < documentEnd)
                            {
                                rtbReport.CaretPosition = new TextRange(rtbReport.Document.ContentStart, rtbReport.Document.ContentEnd).Start.GetPositionAtOffset(figureEnd + lineCount * 2 + 6);
                            }
                            else
                            {
                                rtbReport.CaretPosition = new TextRange(rtbReport.Document.ContentStart, rtbReport.Document.ContentEnd).End;
                            }

                            e.Handled = true;
                        }
                        return;
                    }

                    #endregion

                    // This runs only while no autocomplete drop-down is open. Enter, Back and
                    // Space repaint the whole document's background white unless a table is
                    // selected, then set isSyncing and take a backup if none exists.
                    if (autoCompleteBox == null || autoCompleteBox.IsDropDownOpen == false)
                    {
                        if (e.Key == Key.Enter || e.Key == Key.Back || e.Key == Key.Space)
                        {
                            // isDragging is true only while the background is being repainted, and
                            // is set back to false right after.
                            isDragging = true;
                            reportDocument.IsDirty = true;
                            if (_selectedTable == null)
                            {
                                TextRange tr = new TextRange(rtbReport.Document.ContentStart, rtbReport.Document.ContentEnd);
                                tr.ApplyPropertyValue(TextElement.BackgroundProperty, new SolidColorBrush(Colors.White));
                            }
                            isDragging = false;
                            isSyncing = true;
                            backupDocument = this.backupDocument ?? reportDocument.CopyFlowDocument();
                        }
                    }

                    // Tab or Enter with the drop-down open accepts the suggestion through
                    // SyncAutoComplete(true) and consumes the key.
                    if (e.Key == Key.Tab)
                    {
                        if (autoCompleteBox != null && autoCompleteBox.IsDropDownOpen == true)
                        {
                            SyncAutoComplete(true);
                            e.Handled = true;
                            return;
                        }
                    }
                    else if (e.Key == Key.Enter)
                    {
                        if (activeIndex > -1)
                        {
                            if (autoCompleteBox != null && autoCompleteBox.IsDropDownOpen == true)
                            {
                                SyncAutoComplete(true);
                                e.Handled = true;
                                return;
                            }

                            #region Split List Items

                            // Enter inside a top-level List splits it. The original marker style
                            // is saved so it can be put back on the list and copied to the new
                            // list.
                            List currentList = rtbReport.Document.Blocks.ElementAt(activeIndex) as List;
                            TextMarkerStyle markerStyle = TextMarkerStyle.None;
                            if (currentList != null)
                            {
                                markerStyle = currentList.MarkerStyle;
                                // The marker is turned off so the range text holds only the item's
                                // content. For an item with only whitespace, the method returns
                                // here and the default Enter runs.
                                currentList.MarkerStyle = TextMarkerStyle.None;
                                TextRange listRange = new TextRange(currentList.ContentStart, currentList.ContentEnd);
                                if (listRange.Text.Trim() == "")
                                {
                                    return;
                                }
                                currentList.MarkerStyle = markerStyle;

                                List newList = new List(new ListItem(new Paragraph()));
                                // With the caret at a line start, an empty list is inserted before
                                // the current block, so the current item moves down unchanged.
                                if (rtbReport.CaretPosition.IsAtLineStartPosition == true)
                                {
                                    rtbReport.Document.Blocks.InsertBefore(rtbReport.Document.Blocks.ElementAt(activeIndex), newList);
                                }
                                else
                                {
                                    if (rtbReport.CaretPosition.Paragraph != null)
                                    {
                                        TextRange paragraphRange = new TextRange(rtbReport.CaretPosition.Paragraph.ContentStart, rtbReport.CaretPosition.Paragraph.ContentEnd);
                                        // The tail runs from the caret to the end of the
                                        // paragraph. Only a tail that is not blank is moved into
                                        // the new list.
                                        TextRange tailRange = new TextRange(rtbReport.CaretPosition.GetInsertionPosition(LogicalDirection.Forward), rtbReport.CaretPosition.Paragraph.ContentEnd);
                                        if (string.IsNullOrEmpty(tailRange.Text.Trim()) == false)
                                        {
                                            currentList.MarkerStyle = TextMarkerStyle.None;
                                            // Example: for "Hello world" with the caret after
                                            // "Hello ", the first item is rewritten to "Hello "
                                            // and "world" goes into the new list.
                                            string headText = new TextRange(paragraphRange.Start, tailRange.Start).Text.TrimStart();
                                            string tailText = tailRange.Text;
                                            new TextRange(currentList.ListItems.FirstListItem.ContentStart, currentList.ListItems.FirstListItem.ContentEnd).Text = headText;
                                            newList.ListItems.FirstListItem.ContentStart.InsertTextInRun(tailText);
                                            currentList.MarkerStyle = markerStyle;
                                        }
                                    }
                                    rtbReport.Document.Blocks.InsertAfter(rtbReport.Document.Blocks.ElementAt(activeIndex), newList);
                                }

                                // The new list takes the saved marker style. The lists are then
                                // renumbered from activeIndex, and the caret moves into the new
                                // list before the editor is refreshed.
                                newList.MarkerStyle = markerStyle;
                                SetListStyle(newList);
                                RenumberLists(activeIndex);
                                rtbReport.CaretPosition = newList.ContentStart;
                                RefreshEditor();
                                e.Handled = true;
                            }

                            #endregion
                        }
                    }
                    else if (e.Key == Key.Delete || e.Key == Key.Back)
                    {
                        try
                        {
                            // A non-empty selection is handled here. With no selection, the
                            // caret's current block is handled below.
                            if (rtbReport.Selection.IsEmpty == false)
                            {
                                #region Removing Images and Charts

                                ChartListNameMatcher matcher = new ChartListNameMatcher();
                                List<Image> images = reportDocument.GetImage(rtbReport.Selection.Start, rtbReport.Selection.End, false).Keys.ToList();
                                matcher.Charts = reportDocument.GetChart(rtbReport.Selection).Keys.ToList();

                                // A selection whose text is exactly one space and that holds
                                // exactly one image and no chart removes that image. The mirror
                                // case with one chart and no image removes the chart.
                                if (images.Count == 1 && rtbReport.Selection.Text == " " && matcher.Charts.Count == 0)
                                {
                                    RemoveImage();
                                }
                                else if (matcher.Charts.Count == 1 && rtbReport.Selection.Text == " " && images.Count == 0)
                                {
                                    // The chart is found through the matcher's
                                    // MatchesFirstChartName against the charts collected from the
                                    // selection.
                                    RChart chart = reportDocument.Charts.FirstOrDefault(matcher.MatchesFirstChartName);
                                    RemoveChart(chart);
                                }

                                #endregion

                                else
                                {
                                    #region Remove Tables if Any

                                    // The selection is walked one context position at a time.
                                    // Every Figure holding a Table in the paragraph under each
                                    // position is recorded, and the dictionary keeps each figure
                                    // only once however many positions fall in its paragraph.
                                    TextPointer pointer = rtbReport.Selection.Start;
                                    Dictionary<Figure, Table> tables = new Dictionary<Figure, Table>();
                                    Figure figure = null;
                                    while (pointer != null && rtbReport.Selection.Contains(pointer))
                                    {
                                        if (pointer.Paragraph != null)
                                        {
                                            foreach (Inline inline in pointer.Paragraph.Inlines)
                                            {
                                                if (inline is Figure)
                                                {
                                                    foreach (Block block in (inline as Figure).Blocks)
                                                    {
                                                        if (block is Table)
                                                        {
                                                            figure = inline as Figure;
                                                            if (tables.ContainsKey(figure) == false)
                                                            {
                                                                tables.Add(figure, block as Table);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        pointer = pointer.GetNextContextPosition(LogicalDirection.Forward);
                                    }

                                    foreach (KeyValuePair<Figure, Table> pair in tables)
                                    {
                                        // RemoveTable works on _selectedTable, so the field is set
                                        // to each table and its figure before every call.
                                        _selectedTable = new RTable(pair.Value);
                                        _selectedTable._figure = pair.Key;
                                        RemoveTable();
                                    }

                                    #endregion

                                    try
                                    {
                                        // The remaining selected text is cleared, and any
                                        // exception from that is ignored. The key is consumed in
                                        // either case, so the default delete doesn't run a second
                                        // time.
                                        rtbReport.Selection.Text = "";
                                    }
                                    catch (Exception)
                                    {
                                    }

                                    e.Handled = true;
                                    return;
                                }
                            }
                            else if (activeIndex > -1)
                            {
                                Block currentBlock = rtbReport.Document.Blocks.ElementAt(activeIndex);

                                // Backspace at the start of a non-list block that directly follows
                                // a List merges that block into the list. The first block and
                                // list-after-list cases return unhandled.
                                if (e.Key == Key.Back && rtbReport.CaretPosition.IsAtLineStartPosition == true)
                                {
                                    #region Merge Paragraph into previous List

                                    if (activeIndex == 0)
                                    {
                                        return;
                                    }

                                    if (rtbReport.Document.Blocks.Count > 0)
                                    {
                                        Block previousBlock = rtbReport.Document.Blocks.ElementAt(activeIndex - 1);
                                        if (!(previousBlock is List) || currentBlock is List)
                                        {
                                            return;
                                        }

                                        // The caret is moved to the previous list's content end.
                                        // The current block's text, with leading whitespace
                                        // trimmed, is appended at the end of that list's first
                                        // item, and then the block is removed.
                                        int end = (previousBlock as List).ContentStart.GetOffsetToPosition((previousBlock as List).ContentEnd);
                                        rtbReport.CaretPosition = (previousBlock as List).ContentStart.GetPositionAtOffset(end);
                                        TextRange currentRange = new TextRange(currentBlock.ContentStart, currentBlock.ContentEnd);
                                        (previousBlock as List).ListItems.FirstListItem.ContentEnd.InsertTextInRun(currentRange.Text.TrimStart());
                                        rtbReport.Document.Blocks.Remove(currentBlock);
                                        RenumberLists(activeIndex);
                                        e.Handled = true;
                                    }

                                    #endregion
                                }
                                else if (e.Key == Key.Back)
                                {
                                    // Backspace inside a line with the drop-down open only
                                    // refreshes the editor.
                                    if (autoCompleteBox != null && autoCompleteBox.IsDropDownOpen == true)
                                    {
                                        RefreshEditor();
                                    }
                                }
                                else if (e.Key == Key.Delete)
                                {
                                    #region Merge next Block into List

                                    // Delete merges the next block into the current List only when
                                    // there is a next block and the caret is at the end of the
                                    // current block. The text before the caret must equal the
                                    // whole block's text.
                                    if (rtbReport.Document.Blocks.Count > activeIndex + 1)
                                    {
                                        TextRange beforeCaret = new TextRange(rtbReport.CaretPosition.Paragraph.ContentStart, rtbReport.CaretPosition);
                                        TextRange blockRange = new TextRange(currentBlock.ContentStart, currentBlock.ContentEnd);
                                        if (beforeCaret.Text != blockRange.Text)
                                        {
                                            return;
                                        }

                                        Block nextBlock = rtbReport.Document.Blocks.ElementAt(activeIndex + 1);
                                        TextMarkerStyle nextMarkerStyle = TextMarkerStyle.None;
                                        // A following list's marker is turned off while its text
                                        // is read, so the marker is not copied into the merged
                                        // text.
                                        if (nextBlock is List)
                                        {
                                            nextMarkerStyle = (nextBlock as List).MarkerStyle;
                                            (nextBlock as List).MarkerStyle = TextMarkerStyle.None;
                                        }

                                        TextRange nextRange;
                                        if (nextBlock is List)
                                        {
                                            nextRange = new TextRange((nextBlock as List).ContentStart, (nextBlock as List).ContentEnd);
                                        }
                                        else
                                        {
                                            nextRange = new TextRange((nextBlock as Paragraph).ContentStart, (nextBlock as Paragraph).ContentEnd);
                                        }

                                        int end = currentBlock.ContentStart.GetOffsetToPosition(currentBlock.ContentEnd);
                                        rtbReport.CaretPosition = currentBlock.ContentStart.GetPositionAtOffset(end);
                                        // When the current block is not a List, the next list's
                                        // marker is restored and the key is left unhandled, with
                                        // the caret already moved to the block end.
                                        if (!(currentBlock is List))
                                        {
                                            if (nextBlock is List)
                                            {
                                                (nextBlock as List).MarkerStyle = nextMarkerStyle;
                                            }
                                            return;
                                        }

                                        (currentBlock as List).ListItems.FirstListItem.ContentEnd.InsertTextInRun(nextRange.Text.TrimStart());
                                        rtbReport.Document.Blocks.Remove(nextBlock);
                                        RenumberLists(activeIndex);
                                        e.Handled = true;
                                    }

                                    #endregion
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // Any failure in delete or backspace handling is logged at error
                            // severity, and processing goes on to autocomplete.
                            Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, ex);
                        }
                    }
                }
            }

            #region Autocomplete

            // When autocomplete is disabled, the method ends here for every key.
            if (Constants.CanUseAutocomplete == false)
            {
                return;
            }

            try
            {
                TextPointer tokenStart = null;
                // For Delete with a selection, the token is searched from the selection start only
                // when the caret is past it. Otherwise tokenStart stays null and the popup closes.
                if (rtbReport.Selection.Text != "" && e.Key == Key.Delete)
                {
                    if (rtbReport.CaretPosition.CompareTo(rtbReport.Selection.Start) > 0)
                    {
                        tokenStart = FindTokenStart(rtbReport.Selection.Start);
                    }
                }
                else
                {
                    tokenStart = FindTokenStart(rtbReport.CaretPosition);
                }

                // With no token at the caret, any open popup is closed and autocomplete stops.
                if (tokenStart == null)
                {
                    if (autoCompleteBox != null)
                    {
                        autoCompleteBox.DropDownPopup.IsOpen = false;
                    }
                    return;
                }

                bool popupOpen = e.Key == Key.Enter
                    && autoCompleteBox != null
                    && autoCompleteBox.DropDownPopup != null
                    && autoCompleteBox.DropDownPopup.IsOpen == true;
                // fontSizeText is recaptured from the token start to the document end, except on
                // an Enter that is confirming an open popup.
                if (popupOpen == false)
                {
                    fontSizeText = new TextRange(tokenStart, rtbReport.Document.ContentEnd).Text;
                }

                // While the popup is open, navigation, Backspace, Enter and Escape are forwarded
                // to the autocomplete box. Enter also refreshes the editor, and focus is returned
                // to the editor.
                if ((e.Key == Key.Up || e.Key == Key.Down || e.Key == Key.Back || e.Key == Key.Enter || e.Key == Key.Escape)
                    && autoCompleteBox != null
                    && autoCompleteBox.DropDownPopup != null
                    && autoCompleteBox.DropDownPopup.IsOpen == true)
                {
                    autoCompleteBox.HandleKeyDown(e);
                    if (e.Key == Key.Enter)
                    {
                        RefreshEditor();
                    }
                    rtbReport.Focus();
                    return;
                }

                // Enter counts here only when no box exists or its popup is closed.
                bool enterWithoutPopup = e.Key == Key.Enter
                    && (autoCompleteBox == null || (autoCompleteBox.DropDownPopup != null && autoCompleteBox.DropDownPopup.IsOpen == false));
                // Only Space, Enter without an open popup, Tab, End and Home continue past this
                // check.
                if (!(e.Key == Key.Space || enterWithoutPopup || e.Key == Key.Tab || e.Key == Key.End || e.Key == Key.Home))
                {
                    return;
                }

                // Ctrl+Space syncs with false, while Tab and Enter with an open drop-down use
                // true.
                if (e.KeyboardDevice.Modifiers == ModifierKeys.Control && e.Key == Key.Space)
                {
                    SyncAutoComplete(false);
                    return;
                }

                if (autoCompleteBox == null)
                {
                    return;
                }

                // If the element after the caret is followed by a Run, the range from the caret to
                // that Run's end is checked. A light blue background there is repainted white.
                Inline nextInline = rtbReport.CaretPosition.GetAdjacentElement(LogicalDirection.Forward) as Inline;
                if (nextInline != null && nextInline.NextInline is Run)
                {
                    TextRange suggestion = new TextRange(rtbReport.CaretPosition, nextInline.NextInline.ContentEnd);
                    SolidColorBrush background = suggestion.GetPropertyValue(TextElement.BackgroundProperty) as SolidColorBrush;
                    if (background != null && background.Color == Colors.LightBlue)
                    {
                        suggestion.ApplyPropertyValue(TextElement.BackgroundProperty, new SolidColorBrush(Colors.White));
                    }
                }

                // The editor refreshes after the repaint, and any exception in the autocomplete
                // step is ignored.
                RefreshEditor();
            }
            catch (Exception)
            {
            }

            #endregion
        }
    }
}
