/*
 * Routes a selected report object to the matching click handler, removes resizing adorners from
 * the active chart and image, and attaches or detaches this view's property-change callbacks on
 * charts, tables and images. It also finds tables and figures in the RichTextBox document.
 * Subscribing registers the callbacks before switching notifications on. Unsubscribing switches
 * notifications off before removing the callbacks.
 */
using Editors;
using ReportEditor.Objects;
using ReportEditor.Utils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Markup;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Markup.Localizer;
using System.Xml.Linq;

namespace ReportEditor
{
    /// <summary>
    /// Interaction logic for ReportView.xaml
    /// </summary>
    public partial class ReportView : ScrollViewer, INotifyPropertyChanged, IView, ISelectable, IDisposable
    {
        /// <summary>
        /// Type tests run in order, so an object matching an earlier branch never reaches a later
        /// one. Each handler gets a null second argument. A null object, or a branch with no
        /// subscribed handler, does nothing.
        /// </summary>
        public void GenerateSelectedEvent(object? obj)
        {
            if (obj is RChart)
                chartClickHandler?.Invoke(obj as RChart, null);
            else if (obj is RTable)
                mouseClickHandler?.Invoke(obj as RTable, null);
            else if (obj is IPropertyContainer)
                chartClickHandler2?.Invoke(obj as IPropertyContainer, null);
        }

        /// <summary>
        /// Removes only the first ResizingAdorner found on each element, and does nothing when no
        /// adorner layer is available.
        /// </summary>
        private void ClearResizingAdorners()
        {
            if (adornerLayer == null)
                return;

            if (activeChart != null)
            {
                // AdornerLayer.GetAdorners returns null when the element has no adorners, hence
                // the check below.
                Adorner[] adorners = adornerLayer.GetAdorners(activeChart);
                if (adorners != null)
                {
                    var ad = adorners.FirstOrDefault(x => x is ResizingAdorner);
                    if (ad != null)
                        adornerLayer.Remove(ad);
                }
            }

            // activeImage gets the same treatment as activeChart. Both may be set at once, so each
            // is checked independently.
            if (activeImage != null)
            {
                Adorner[] adorners = adornerLayer.GetAdorners(activeImage);
                if (adorners != null)
                {
                    var ad = adorners.FirstOrDefault(x => x is ResizingAdorner);
                    if (ad != null)
                        adornerLayer.Remove(ad);
                }
            }
        }

        /// <summary>
        /// Turns notifications off before unregistering the callbacks, the reverse of the subscribe
        /// order.
        /// </summary>
        public void UnsubscribeEvents(RChart rChart)
        {
            rChart.UnsetNotificationChanges();

            rChart.UnregisterOnPropertyChanged(ProcessPropertyChanged);
            rChart.UnregisterOnPropertyChanging(ProcessPropertyChanging);
        }

        public void UnsubscribeEvents(RTable rTable)
        {
            UnsetNotificationChangesForTable(rTable);

            rTable.UnregisterOnPropertyChanged(ProcessPropertyChanged);
            rTable.UnregisterOnPropertyChanging(ProcessPropertyChanging);
        }

        public void SubscribeEvents(RImage rImage)
        {
            rImage.RegisterOnPropertyChanged(ProcessPropertyChanged);
            rImage.RegisterOnPropertyChanging(ProcessPropertyChanging);
            rImage.SetNotificationChanges();
        }

        public void SubscribeEvents(RTable rTable)
        {
            rTable.RegisterOnPropertyChanged(ProcessPropertyChanged);
            rTable.RegisterOnPropertyChanging(ProcessPropertyChanging);
            SetNotificationChangesForTable(rTable);
        }

        /// <summary>
        /// Does a linear search by reference, returning the first key whose value is this exact
        /// Table, or -1 when it isn't in TableDictionary.
        /// </summary>
        public int GetTableID(Table table)
        {
            int tableID = -1;

            foreach (var pair in reportDocument.TableDictionary)
            {
                if (pair.Value == table)
                {
                    tableID = pair.Key;
                    break;
                }
            }

            return tableID;
        }

        /// <summary>
        /// Climbs Paragraph, TableCell, TableRow, TableRowGroup, Table. For example, a caret in a
        /// paragraph directly inside a cell yields the table. A paragraph inside a list in a cell
        /// has a ListItem parent, so the method returns null. The figure is assigned only on
        /// success, and becomes null when the table's parent is not a Figure.
        /// </summary>
        public Table GetTable(TextPointer currentTP, ref Figure figure)
        {
            if (currentTP.Paragraph == null)
                return null;

            if (!(currentTP.Paragraph.Parent is TableCell tableCell))
                return null;

            if (tableCell.Parent is not TableRow tableRow)
                return null;

            if (tableRow.Parent is not TableRowGroup tableRowGroup)
                return null;

            if (tableRowGroup.Parent is Table table)
                figure = table.Parent as Figure;
            else
                return null;

            return table;
        }

        /// <summary>
        /// Returns the given figure only if that same instance still sits in the document,
        /// otherwise null.
        /// </summary>
        public Figure GetFigure(Figure figure)
        {
            BlockCollection bc = RTBReport.Document.Blocks;       

            if (bc == null)
                return null;

            foreach(Block block in bc)
            {
                if (!(block is Paragraph paragraph))
                    continue;

                // Only inlines placed directly in a top-level paragraph, and the direct children
                // of a Span, are checked.
                foreach(Inline inline in paragraph.Inlines)
                {
                    if (inline is Figure)
                    {
                        if (inline == figure)
                            return figure;
                    }
                    else if (inline is Span span)
                    {
                        Inline currentInline = span.Inlines.FirstInline;

                        while (currentInline != null)
                        {
                            // Compares by reference, so an equal-looking but different Figure does
                            // not match.
                            if (currentInline is Figure && currentInline == figure)
                                return figure;

                            currentInline = currentInline.NextInline;
                        }
                    }
                }
            }

            return null;
        }
    }
}
