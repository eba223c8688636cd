/*
 * Builds the DataGrid template column that shows an image item, and adds or removes mouse handlers
 * on grid cells and on their editor controls. An image column either binds its Image to the row's
 * data through a multi-converter when the item's images are dynamic, or loads one bitmap from the
 * item's source file. The cell methods find the cell for a row and a column through
 * config.ColumnsFields and dataGrid. They keep their delegates in fields, so that
 * DetachCellHandlers and DetachEditorHandlers can remove the same instances that were added.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Threading;
using WPFHelpers;
using WPFHelpers.Controls;
using Graphics.Objects.ItemObjects;
using System.Windows;
using System.IO;
using System.Windows.Media.Imaging;
using Graphics.Objects;
using System.Data;
using Kernel;
using Kernel.Helpers;
using Kernel.Tag;

namespace Graphics.Objects
{
    public partial class MultiTagViewer : AbstractObjectWithItems, ICloneable, IEventHandler, Properties.INumberOfDecimals
    {
        #region Private

        #region ControlCells

        /// <summary>
        /// Input-enabled items are expected to host a CheckBox, other items a TextBox. The first
        /// such child found in the cell is used, and nothing happens if none is found. Each handler
        /// is removed only when its field is set.
        /// </summary>
        private void DetachEditorHandlers(MultiTagViewerItem cIndex, ContentPresenter cell)
        {
            if (cIndex.InputEnabled)
            {
                CheckBox checkbox = WPFHelper.FindVisualChild<CheckBox>(cell);
                if (checkbox == null)
                    return;

                if (EditorPreviewDownHandler != null)
                {
                    checkbox.RemoveHandler(CheckBox.PreviewMouseLeftButtonDownEvent, 
                        EditorPreviewDownHandler);
                }
                if (EditorPreviewUpHandler != null)
                {
                    checkbox.RemoveHandler(CheckBox.PreviewMouseLeftButtonUpEvent,
                        EditorPreviewUpHandler);
                }
                if (EditorDoubleClickHandler != null)
                {
                    checkbox.RemoveHandler(CheckBox.MouseDoubleClickEvent,
                        EditorDoubleClickHandler);
                }
                // Returning here keeps a TextBox search from running on an input-enabled cell.
                return;
            }

            TextBox txt = WPFHelper.FindVisualChild<TextBox>(cell);
            if (txt == null)
                return;

            if (EditorPreviewDownHandler != null)
            {
                txt.RemoveHandler(TextBox.PreviewMouseLeftButtonDownEvent, 
                    EditorPreviewDownHandler);
            }

            if (EditorPreviewUpHandler != null)
            {
                txt.RemoveHandler(TextBox.PreviewMouseLeftButtonUpEvent, 
                    EditorPreviewUpHandler);
            }

            if (EditorDoubleClickHandler != null)
            {
                txt.RemoveHandler(TextBox.MouseDoubleClickEvent,
                    EditorDoubleClickHandler);
            }
        }

        #endregion ControlCells

        #region AddSubItem

        /// <summary>
        /// Each cell holds a Grid with an Image and a Label. The image source comes from bindings
        /// in the dynamic case or from a file in the static case.
        /// </summary>
        private DataGridColumn CreateImageColumn(MultiTagViewerItem item)
        {
            DataGridTemplateColumn dc = CreateTemplateColumn(item.Header);

            DataTemplate dt = new DataTemplate();
            dt.DataType = typeof(MultiTagViewerRow);

            FrameworkElementFactory grid = new FrameworkElementFactory(typeof(System.Windows.Controls.Grid));
            // The tooltip on the cell's Grid is cleared.
            grid.SetValue(FrameworkElement.ToolTipProperty, null);

            FrameworkElementFactory f = new FrameworkElementFactory(typeof(Label));
            FrameworkElementFactory g = new FrameworkElementFactory(typeof(Image));

            // Dynamic case: the converter receives the current source value and the image set from
            // the row, as "[<ItemID>][Image_DynSrc]" and "[<ItemID>][Image_DynImages]".
            if (((GItemImage)item.GraphicObject).DynamicImages != null
                && ((GItemImage)item.GraphicObject).DynamicImages.IsDynamic)
            {
                MultiBinding bd = new MultiBinding();
                bd.Converter = new Graphics.Objects.ItemObjects.DynamicImageMultiConverter();

                bd.Bindings.Add(new Binding(string.Format("[{0}][{1}]",
                    item.ItemID,
                    "Image_DynSrc"))
                {
                    Mode = BindingMode.TwoWay,
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                    NotifyOnSourceUpdated = true,
                    NotifyOnTargetUpdated = true,
                });

                bd.Bindings.Add(new Binding(string.Format("[{0}][{1}]",
                    item.ItemID,
                    "Image_DynImages")));

                g.SetBinding(Image.SourceProperty, bd);

                // Stores the current column count, as a string, against the item. This equals the
                // new column's index when it is appended after the existing columns. The entry is
                // added only while subscribed and only once per item.
                if (IsSubscribed && !columnIndexByItem.ContainsKey(item))
                {
                    Dictionary<MultiTagViewerItem, string> sDic = columnIndexByItem;
                    sDic.Add(item, dataGrid.Columns.Count.ToString());
                }
            }
            else if (!string.IsNullOrEmpty(((GItemImage)item.GraphicObject).SrcFile.SourceFile))
            {
                // Static case: if opening or decoding the file throws, the exception is logged as
                // a warning and the column is still built with an Image that has no source.
                try
                {
                    BitmapImage ib = new BitmapImage();
                    ib.BeginInit();

                    System.IO.Stream ImageStreamSource =
                        Paths.GetStream(((GItemImage)item.GraphicObject).SrcFile.Path, FileMode.Open, FileAccess.Read, true, true);

                    ib.StreamSource = ImageStreamSource;
                    ib.EndInit();

                    g.SetValue(Image.SourceProperty, ib);
                }
                catch (Exception e)
                {
                    Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Warning, e);
                }
            }

            // The Label's Tag is bound to the row's entry for this item. The Label is appended
            // after the Image, so it is drawn over it in the same Grid cell.
            Binding tmp = new Binding(string.Format("[{0}]", 
                item.ItemID));
            f.SetBinding(FrameworkElement.TagProperty, tmp);

            // A negative width is clamped to 0 before it becomes the column's DataGridLength
            // below.
            if (item.Width < 0d)
                item.Width = 0d;

            // A NaN width leaves the Image sized by layout rather than by a fixed value.
            g.SetValue(FrameworkElement.WidthProperty, double.NaN);

            ApplyColumnHeaderStyle(dc, item, null);

            grid.AppendChild(g);
            grid.AppendChild(f);

            dt.VisualTree = grid;

            dc.CellTemplate = dt;
            dc.Width = (DataGridLength)item.Width;

            // Only dynamic columns are kept on item.DataGridColumnObject, while static ones clear
            // it to null. Both branches return the same column.
            if (((GItemImage)item.GraphicObject).DynamicImages != null
                && ((GItemImage)item.GraphicObject).DynamicImages.IsDynamic)
            {
                item.DataGridColumnObject = dc;
                return item.DataGridColumnObject;
            }

            item.DataGridColumnObject = null;
            return dc;
        }

        #endregion AddSubItem

        #region SubscribeToEvents

        /// <summary>
        /// Finds the cell from the row's Index and the item's position in ColumnsFields. The cell's
        /// Tag gets the row entry at that same position, so the row's entries have to follow the
        /// ColumnsFields order.
        /// </summary>
        private void AttachCellHandlers(MultiTagViewerItem item, ContentPresenter presenter)
        {
            int index = config.ColumnsFields.IndexOf(item);

            MultiTagViewerRow r = presenter.Content as MultiTagViewerRow;
            if (r == null)
                return;

            DataGridCell cell = DataGridHelper.GetCell(dataGrid, r.Index, index);
            if (cell == null)
                return;

            KeyValuePair<Guid, MultiTagViewerRowItemWrapper> pair = r.ElementAt(index);
            cell.Tag = pair.Value;

            // The delegates are created on first use and kept, so later attaches reuse them and
            // the detach method can remove them.
            if (cellMouseDownHandler == null)
                cellMouseDownHandler = TextBoxView_MouseDown;

            if (cellMouseUpHandler == null)
                cellMouseUpHandler = OnRowMouseUp;

            cell.AddHandler(DataGridCell.PreviewMouseLeftButtonDownEvent, cellMouseDownHandler);
            cell.AddHandler(DataGridCell.PreviewMouseLeftButtonUpEvent, cellMouseUpHandler);
        }

        /// <summary>
        /// Mirrors AttachCellHandlers, finding the cell the same way and returning early when there
        /// is no row or no cell.
        /// </summary>
        private void DetachCellHandlers(MultiTagViewerItem item, ContentPresenter presenter)
        {
            int index = config.ColumnsFields.IndexOf(item);
            MultiTagViewerRow r = presenter.Content as MultiTagViewerRow;
            if (r == null)
                return;

            DataGridCell cell = DataGridHelper.GetCell(dataGrid, r.Index, index);
            if (cell == null)
                return;

            KeyValuePair<Guid, MultiTagViewerRowItemWrapper> pair = r.ElementAt(index);

            // Before any attach, the fields are still null and nothing is removed.
            if (cellMouseDownHandler != null)
            {
                cell.RemoveHandler(DataGridCell.PreviewMouseLeftButtonDownEvent, cellMouseDownHandler);
            }
            if (cellMouseUpHandler != null)
            {
                cell.RemoveHandler(DataGridCell.PreviewMouseLeftButtonUpEvent, cellMouseUpHandler);
            }
        }
        #endregion SubscribeToEvents
        #endregion Private
    }
}
