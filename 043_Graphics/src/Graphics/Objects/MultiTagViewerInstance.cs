/*
 * Builds the editable DataGrid columns of a multi-tag viewer and wires mouse and focus handling
 * onto the TextBox inside each cell. A column's cell template is a TextBox whose text, tag and
 * background bind to the row's entry for one item ID. The item's settings decide the date format,
 * the colouring and whether the cell is read-only. Handler delegates are created once, kept in
 * fields and reused, so detaching can pass the same instances that attaching added.
 */
using Graphics.Objects.Properties;
using Kernel;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using WPFHelpers;

namespace Graphics.Objects
{
    public partial class MultiTagViewer : AbstractObjectWithItems, ICloneable, Kernel.Tag.IEventHandler, INumberOfDecimals
    {
        #region Behavior

        private System.Windows.Controls.DataGridColumn CreateColumn(MultiTagViewerItem item)
        {
            var column = CreateTemplateColumn(item.Header);

            var cellTemplate = new DataTemplate();
            cellTemplate.DataType = typeof(MultiTagViewerRow);
            var factory = new FrameworkElementFactory(typeof(TextBox));
            factory.SetValue(FrameworkElement.ToolTipProperty, null);

            string tagType;
            // The tag type is looked up under the data source plus the path without its last
            // segment. For example, DataSource "Src" and Path "A.B.Value" give "Src.A.B". A path
            // with no dot uses the data source alone.
            tagType = Kernel.Tag.ViewerTagManager.GetTagType(item.Path.Contains('.') ? config.DataSource + "." + item.Path[..item.Path.LastIndexOf('.')] : config.DataSource);
            // If nothing is found, the lookup is retried on the indexed form, e.g. "Src[0].A.B".
            if (string.IsNullOrWhiteSpace(tagType) && item.Path.Contains('.'))
                tagType = Kernel.Tag.ViewerTagManager.GetTagType(config.DataSource + "[0]." + item.Path[..item.Path.LastIndexOf('.')]);

            // Timestamps and DateTime values are shown with the project's date format and time
            // format, joined by a space.
            if (item.Path == "Timestamp" || (item.Path == "Value" && tagType == "DateTime"))
            {
                // The path indexes the row by item ID and then the cell entry by its text key.
                // Edits reach the source only when the TextBox loses focus.
                factory.SetBinding(TextBox.TextProperty, new Binding($"[{item.ItemID}][{ItemObjects.GItemText.TextText}]") { Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.LostFocus, NotifyOnSourceUpdated = true, NotifyOnTargetUpdated = true, StringFormat = ConfigSuite.ProjectSettings.ProjectSettingsHandler.DateFormat + " " + ConfigSuite.ProjectSettings.ProjectSettingsHandler.TimeFormat });
            }
            else factory.SetBinding(TextBox.TextProperty, new Binding($"[{item.ItemID}][{ItemObjects.GItemText.TextText}]") { Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.LostFocus, NotifyOnSourceUpdated = true, NotifyOnTargetUpdated = true });

            // The Tag holds the whole cell entry for this item, so event handlers can reach it
            // from the TextBox.
            factory.SetBinding(FrameworkElement.TagProperty, new Binding($"[{item.ItemID}]") { Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.LostFocus, NotifyOnSourceUpdated = true, NotifyOnTargetUpdated = true });

            // A dynamic background comes from the converter, which combines the entry's background
            // with its dynamic colour list. Otherwise the item's fixed brush is used.
            if (item.Background.IsDynamic)
            {
                var multiBinding = new MultiBinding();
                multiBinding.Converter = new ItemObjects.DynamicColorMultiConverter();
                multiBinding.Bindings.Add(new Binding($"[{item.ItemID}][{ItemObjects.GItemText.TextBackground}]"));
                multiBinding.Bindings.Add(new Binding($"[{item.ItemID}][{ItemObjects.GItemText.TextDynamicColors}]"));
                factory.SetBinding(Control.BackgroundProperty, multiBinding);
            }
            else factory.SetValue(Control.BackgroundProperty, item.Background.SelectedBrush);

            // This records the column count before the new column is added, as a string. The first
            // index recorded for an item is kept.
            if (base.IsSubscribed && columnIndexByItem.ContainsKey(item) is false)
                columnIndexByItem.Add(item, (dataGrid.Columns.Count).ToString());

            // Cells are made read-only on both the TextBox and the column, so neither can start an
            // edit. "Comm" columns are read-only regardless of InputEnabled.
            if (item.InputEnabled is false || item.Path == "Comm")
            {
                factory.SetValue(TextBox.IsReadOnlyProperty, true);
                column.IsReadOnly = true;
            }

            // A negative width is clamped to zero before it is copied to the column width below.
            if (item.Width < 0)
                item.Width = 0;

            // A NaN width lets the TextBox size itself to the cell instead of taking a fixed
            // width.
            factory.SetValue(FrameworkElement.WidthProperty, double.NaN);
            factory.SetValue(Control.ForegroundProperty, item.Foreground.SelectedBrush);
            factory.SetValue(Control.BorderBrushProperty, Brushes.Transparent);
            ApplyColumnHeaderStyle(column, item, null);

            cellTemplate.VisualTree = factory;
            column.CellTemplate = cellTemplate;
            column.Width = item.Width;
            item.DataGridColumnObject = column;

            return item.DataGridColumnObject;
        }

        /// <summary>
        /// Finds the first TextBox in the presenter's visual tree and does nothing if there is
        /// none. Preview events run before the TextBox handles the click itself. Each delegate is
        /// created on first use and shared by all cells.
        /// </summary>
        private void AttachEditorHandlers2(MultiTagViewerItem item, ContentPresenter presenter)
        {
            var textBox = WPFHelper.FindVisualChild<TextBox>(presenter);
            if (textBox != null)
            {
                if (gridMouseEnterHandler == null)
                    gridMouseEnterHandler = new MouseButtonEventHandler(TextBoxView_MouseDown);
                textBox.AddHandler(UIElement.PreviewMouseLeftButtonDownEvent, gridMouseEnterHandler);
                if (headerMouseUpHandler == null)
                    headerMouseUpHandler = new MouseButtonEventHandler(OnRowMouseUp);
                textBox.AddHandler(UIElement.PreviewMouseLeftButtonUpEvent, headerMouseUpHandler);
                if (doubleClickHandler == null)
                    doubleClickHandler = new MouseButtonEventHandler(OnRowMouseDoubleClick);
                textBox.AddHandler(Control.MouseDoubleClickEvent, doubleClickHandler);
                if (headerPreviewClickHandler == null)
                    headerPreviewClickHandler = new MouseButtonEventHandler(OnDataGridMouseDown);
                textBox.AddHandler(UIElement.PreviewMouseDownEvent, headerPreviewClickHandler);
                if (focusChangedHandler == null)
                    focusChangedHandler = new KeyboardFocusChangedEventHandler(OnKeyboardFocusChanged);
                textBox.AddHandler(UIElement.GotKeyboardFocusEvent, focusChangedHandler);
            }
        }

        /// <summary>
        /// Removes handlers by the cached delegate instances, because RemoveHandler only matches
        /// the exact delegate that was added. Does nothing when the presenter holds no TextBox.
        /// </summary>
        private void DetachEditorHandlers2(MultiTagViewerItem item, ContentPresenter presenter)
        {
            var textBox = WPFHelper.FindVisualChild<TextBox>(presenter);
            if (textBox != null)
            {
                if (gridMouseEnterHandler != null)
                    textBox.RemoveHandler(UIElement.PreviewMouseLeftButtonDownEvent, gridMouseEnterHandler);
                if (headerMouseUpHandler != null)
                    textBox.RemoveHandler(UIElement.PreviewMouseLeftButtonUpEvent, headerMouseUpHandler);
                if (headerPreviewClickHandler != null)
                    textBox.RemoveHandler(Control.MouseDoubleClickEvent, doubleClickHandler);
                if (doubleClickHandler != null)
                    textBox.RemoveHandler(UIElement.PreviewMouseDownEvent, headerPreviewClickHandler);
                if (focusChangedHandler != null)
                    textBox.RemoveHandler(UIElement.GotKeyboardFocusEvent, focusChangedHandler);
            }
        }

        #endregion
    }
}
