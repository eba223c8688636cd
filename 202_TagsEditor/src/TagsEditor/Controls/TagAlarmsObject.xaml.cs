/*
 * Pastes clipboard text into the alarm grid, starting from every selected cell. PasteFromClipboard
 * works out the field separator, splits the text into rows and fields, and passes each value to
 * ApplyAlarmSettings using grid row and column indexes. PasteCells spreads one row's fields
 * rightwards across the columns. GetAlarmAt turns a display row index into an alarm item, going
 * through itemsView when it is set. The whole paste is wrapped in UndoRedoPasteEvent calls: true
 * before the first write and false after the last.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using WPFHelpers.Dialogs;

namespace TagsEditor.Controls
{
    public partial class AlarmsObject : UserControl, INotifyPropertyChanged, IDisposable
    {
        ///<summary>
        ///Вставка данных из буфера обмена начиная с выделенных клеток
        ///</summary>
        private void PasteFromClipboard()
        {
            if (!Clipboard.ContainsText())
            {
                return;
            }

            // The separator is the first character of ExportSeparator, or a tab if that setting is
            // empty; tab always splits fields as well.
            char separator;
            if (!string.IsNullOrEmpty(ProjectSettingsHandler.ExportSeparator))
            {
                separator = ProjectSettingsHandler.ExportSeparator[0];
            }
            else
            {
                separator = '\t';
            }

            // The early return for non-text clipboards comes before this call, so a true is never
            // sent without the false at the end.
            if (UndoRedoPasteEvent != null)
            {
                UndoRedoPasteEvent.Invoke(true);
            }

            var clipboardTextData = Clipboard.GetData(DataFormats.UnicodeText).ToString();
            // Removing a trailing CRLF turns "a\tb\r\n" into "a\tb", so a copied single row takes
            // the single-line branch and does not add an empty row.
            if (clipboardTextData.EndsWith("\r\n"))
            {
                //Remove the extra pasted '\r\n' to avoid extra row uppon paste
                clipboardTextData = clipboardTextData.Remove(clipboardTextData.LastIndexOf("\r\n"), "\r\n".Length);
            }

            // Only tabs and the separator split here, so line breaks stay inside fields;
            // "a\tb\r\nc" gives 2.
            var pasteCount = clipboardTextData.Split(new[] { '\t', separator }).ToList().Count;

            //Элементы из буфера вставляем с каждой выделенной клетки
            foreach (var selectedCell in gridTags.SelectedCells)
            {
                var rowIndex = gridTags.Items.IndexOf(selectedCell.Item);
                var columnIndex = gridTags.Columns.IndexOf(selectedCell.Column);

                // There are four cases: one line with separators pastes across the columns; one
                // plain value fills a single cell; several lines with separators paste one row per
                // line, moving down; several plain lines fill one column, moving down.
                if (!clipboardTextData.Contains("\r\n"))
                {
                    if (clipboardTextData.Contains('\t') || clipboardTextData.Contains(separator))
                    {
                        PasteCells(rowIndex, columnIndex, clipboardTextData, separator);
                    }
                    else
                    {
                        ApplyAlarmSettings(rowIndex, columnIndex, clipboardTextData);
                    }
                }
                else if (clipboardTextData.Contains('\t') || clipboardTextData.Contains(separator)) // check for a Tag export row
                {
                    // Splitting on both '\r' and '\n' leaves an empty entry between each pair, and
                    // the next line removes these.
                    var pasteRows = clipboardTextData.Split(new[] { '\r', '\n' }).ToList();
                    pasteRows.RemoveAll((a) => string.IsNullOrWhiteSpace(a));
                    // The progress popup is only started for 100 or more rows, but Close is still
                    // called when it was never started.
                    if (pasteRows.Count >= 100)
                    {
                        ProgressBarPopup.Start(StringTable.DriverEditor_PastingItems_Progress_Caption,
                                               0,
                                               pasteRows.Count,
                                               false);
                    }

                    foreach (var pasteRow in pasteRows)
                    {
                        if (pasteRows.Count >= 100)
                        {
                            ProgressBarPopup.IncrementProgress(1, string.Format(StringTable.DriverEditor_PastingItems_Progress_Message, rowIndex, pasteRows.Count));
                        }

                        PasteCells(rowIndex, columnIndex, pasteRow, separator);
                        rowIndex++;
                    }

                    ProgressBarPopup.Close();
                }
                else
                {
                    // This re-reads the raw clipboard text, so the trailing CRLF is not trimmed
                    // here, but the blank entries it produces are removed.
                    var rows = Clipboard.GetText().Split(new[] { '\r', '\n' }).ToList();
                    rows.RemoveAll((a) => string.IsNullOrWhiteSpace(a));
                    if (rows.Count >= 100)
                    {
                        ProgressBarPopup.Start(StringTable.DriverEditor_PastingItems_Progress_Caption,
                                               0,
                                               rows.Count,
                                               false);
                    }

                    foreach (var row in rows)
                    {
                        if (rows.Count >= 100)
                        {
                            ProgressBarPopup.IncrementProgress(1, string.Format(StringTable.DriverEditor_PastingItems_Progress_Message, rowIndex, rows.Count));
                        }

                        ApplyAlarmSettings(rowIndex, columnIndex, row);
                        ++rowIndex;
                    }

                    ProgressBarPopup.Close();
                }

                // When the text holds 41 or more fields, only the first selected cell receives the
                // paste.
                if (pasteCount >= 41)
                {
                    break;
                }
            }

            if (UndoRedoPasteEvent != null)
            {
                UndoRedoPasteEvent.Invoke(false);
            }
        }

        /// <summary>
        /// Вставяем данные скопированной клетки в выбранные
        /// </summary>
        /// <param name="referenceRowIndex">Référence index de la ligne pour coller</param>
        /// <param name="referenceColumnIndex">Référence index de la colonne pour coller</param>
        /// <param name="copiedCellData">Donnée a coller</param>
        /// <param name="separator">Séparateur pour analyser les données</param>
        private void PasteCells(int referenceRowIndex, int referenceColumnIndex, string copiedCellData, char separator)
        {
            // Fields are written to consecutive columns from the reference column. Starting at
            // column 39, "x\ty\tz" writes columns 39 and 40 and drops z.
            var rowIndex = referenceRowIndex;
            var columnIndex = referenceColumnIndex;
            foreach (var item in copiedCellData.Split(new[] { '\t', separator }).ToList())
            {
                if (columnIndex >= 41)
                {
                    break;
                }
                ApplyAlarmSettings(rowIndex, columnIndex, item);
                columnIndex++;
            }
        }

        /// <summary>
        /// Retourne l'objet fonctionnel par rapport l'index d'affichage
        /// </summary>
        /// <param name="rowIndex">Index d'affichage</param>
        /// <returns></returns>
        private TagAlarmItem GetAlarmAt(int rowIndex)
        {
            // The index is checked against Items first, then against the view, which can hold
            // fewer entries; either failure returns null.
            if ((rowIndex < 0) || (Items.Count <= rowIndex))
                return null;

            if (itemsView != null)
            {
                if (itemsView.Count <= rowIndex)
                    return null;
                return itemsView.GetItemAt(rowIndex) as TagAlarmItem;
            }
            // With no view, the display index is used directly as the index into Items.
            return Items[rowIndex];
        }
    }
}
