#nullable enable
#pragma warning disable CA1806

namespace ReportEditor
{
    using Editors;
    using ReportEditor.Objects;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.DataVisualization.Charting;
    using System.Windows.Controls.Primitives;
    using System.Windows.Documents;
    using System.Windows.Ink;
    using System.Windows.Markup;
    using System.Windows.Threading;

    /// <summary>
    /// <para><see cref="ReportView"/> is a <see cref="ScrollViewer"/> wrapper around <see cref="RTBReport"/>. Supports <see cref="Editors.IDocument"/>.</para>
    /// </summary>
    public partial class ReportView : ScrollViewer, INotifyPropertyChanged, IView, ISelectable, IDisposable
    {
        #region Methods

        #region Tables

        /// <summary>
        /// Core logic for removing a table or barcode (<see cref="RTable"/>) from the active report document
        /// and from the <see cref="FlowDocument"/> shown in <see cref="RTBReport"/>
        /// </summary>
        public void RemoveTableEx()
        {
            if (reportDocument is ReportDocument && reportDocument.TableDictionary != null && _selectedTable is RTable)
            {
                // The IDs are copied once before the loop, so removals inside it do not change
                // the set walked; every ID present is checked, however sparse.
                List<int> tableIDs = new List<int>(reportDocument.TableDictionary.Keys);
                foreach (int tableID in tableIDs)
                {
                    // Matching is by reference, so every ID that holds this same table object is
                    // dropped, along with its visual entry.
                    if (reportDocument.TableDictionary.ContainsKey(tableID) &&
                        reportDocument.TableDictionary[tableID] != null &&
                        ReferenceEquals(_selectedTable._table, reportDocument.TableDictionary[tableID]))
                    {
                        // Removing the current key is harmless here because the loop walks a copy
                        // of the IDs, not the dictionary's enumerator.
                        reportDocument.TableDictionary.Remove(tableID);
                        reportDocument.TableIDToTableVisual.Remove(tableID);
                    }
                }
                if (RTBReport is RichTextBox && RTBReport.Document is FlowDocument fd)
                {
                    foreach (Block block in fd.Blocks)
                    {
                        Paragraph? paragraph;
                        if (block is List list)
                        {
                            // For a list, only the first block of its first item is searched;
                            // other items are skipped.
                            if (list.ListItems is ListItemCollection && list.ListItems.FirstListItem?.Blocks?.FirstBlock is Block b)
                            {
                                paragraph = b as Paragraph;
                            }
                            else
                                continue;
                        }
                        else
                            paragraph = block as Paragraph;
                        if (paragraph is null)
                            continue;
                        foreach (Inline inline in paragraph.Inlines) /* Runs, for example */
                        {
                            if (inline is Figure figure)
                            {
                                // A true result ends the whole removal; otherwise the scan goes on
                                // with the next inline of this paragraph.
                                if (RemoveTable(paragraph, figure))
                                    return;
                                continue;
                            }
                            if (inline is Span span && span.Inlines is InlineCollection)
                            {
                                for (Inline? inline2 = span.Inlines.FirstInline; inline2 != null; inline2 = inline2.NextInline)
                                {
                                    // The figure is matched by reference against the selected
                                    // table's own figure.
                                    if (inline2 is Figure && ReferenceEquals(_selectedTable._figure, inline2))
                                    {
                                        span.Inlines.Remove(inline2);
                                        // An empty line left after the block holding the figure is
                                        // cleared when its paragraph has just one run with empty
                                        // text.
                                        if (block.NextBlock is Paragraph np &&
                                            np.Inlines.Count == 1 &&
                                            np.Inlines.FirstInline is Run npFirst &&
                                            npFirst.Text == "")
                                        {
                                            // Only the run is removed; the now empty paragraph
                                            // stays in the document.
                                            np.Inlines.Remove(np.Inlines.FirstInline);
                                        }
                                        // Returning right after the removal stops the inline walk
                                        // from going on from an inline that is no longer in the
                                        // span.
                                        return;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else
                return;
        }
        #endregion /* Method: RemoveTableEx */

        #endregion /* Methods */
    }
}

#pragma warning restore CA1806
