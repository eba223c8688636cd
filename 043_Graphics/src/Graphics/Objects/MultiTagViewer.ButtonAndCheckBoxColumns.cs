/*
 * Builds DataGrid template columns whose cells show a Button or a CheckBox bound to one item's
 * values in a MultiTagViewerRow, and adds or removes mouse handlers on those cell controls. Each
 * builder gets a column from CreateTemplateColumn, builds a FrameworkElementFactory tree bound to
 * indexer paths of the form "[ItemID][key]", applies the header style, clamps the width and stores
 * the column on item.DataGridColumnObject. The attach methods find the control inside a
 * ContentPresenter and add handlers kept in fields, which are created on first use and reused by
 * the detach method. A date and time string format is bound when the item path is "Timestamp" or
 * the data source's tag type is "DateTime".
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using ConfigSuite.ProjectSettings;
using Graphics.Objects.Properties;
using Kernel.Tag;
using WPFHelpers;

namespace Graphics.Objects
{
    public partial class MultiTagViewer : AbstractObjectWithItems, ICloneable, IEventHandler, INumberOfDecimals
    {
        /// <summary>
        /// Creates a template column whose cell is a single Button, then stores it on the item and
        /// returns that same stored column.
        /// </summary>
        private DataGridColumn BuildButtonColumn(MultiTagViewerItem item)
        {
            DataGridTemplateColumn column;
            DataTemplate template;
            FrameworkElementFactory button;
            string tagType;

            column = CreateTemplateColumn(item.Header);

            template = new DataTemplate();
            template.DataType = typeof(MultiTagViewerRow);

            button = new FrameworkElementFactory(typeof(Button));
            tagType = ViewerTagManager.GetTagType(config.DataSource);
            // For date values the format is the project date format, a space, then the time
            // format. For example, with ItemID 3 the binding path is "[3][Button_StringFormat]".
            if (item.Path == "Timestamp" || tagType=="DateTime")
            {
                button.SetBinding(ContentControl.ContentStringFormatProperty, new Binding(string.Format("[{0}][{1}]", item.ItemID, "Button_StringFormat")) 
                { StringFormat = ProjectSettingsHandler.DateFormat + " " + ProjectSettingsHandler.TimeFormat});
            }

            button.SetValue(FrameworkElement.ToolTipProperty, null);
            button.SetValue(Control.BackgroundProperty, item.Background.SelectedBrush);
            // Two-way binding with PropertyChanged pushes content changes to the row's entry at
            // once instead of waiting for focus loss.
            button.SetBinding(ContentControl.ContentProperty, new Binding(string.Format("[{0}][{1}]", item.ItemID, "Button_Text"))
            { Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged, NotifyOnSourceUpdated = true, NotifyOnTargetUpdated = true });
            // NaN is WPF's auto size, so the button sizes to its content or cell rather than to a
            // fixed width.
            button.SetValue(FrameworkElement.WidthProperty, Double.NaN);

            // The Tag holds the row's whole entry for this item, "[ItemID]", not a single key
            // inside it.
            button.SetBinding(FrameworkElement.TagProperty, new Binding(string.Format("[{0}]", item.ItemID)));
            button.SetValue(Control.ForegroundProperty, item.Foreground.SelectedBrush);

            // Negative widths are written back to the item as 0 before they reach the column, so
            // -5 becomes 0.
            if (item.Width < 0)
                item.Width = 0;

            ApplyColumnHeaderStyle(column, item, null);

            template.VisualTree = button;
            column.CellTemplate = template;
            column.Width = item.Width;
            item.DataGridColumnObject = column;

            return item.DataGridColumnObject;
        }

        /// <summary>
        /// Creates a template column whose cell is a Grid holding a CheckBox, plus a Label when the
        /// item does not accept input.
        /// </summary>
        private DataGridColumn BuildCheckBoxColumn(MultiTagViewerItem item)
        {
            DataGridTemplateColumn column;
            DataTemplate template;
            FrameworkElementFactory grid, textblock, checkbox;
            string tagType;

            column = CreateTemplateColumn(item.Header);

            template = new DataTemplate();
            template.DataType = typeof(MultiTagViewerRow);

            checkbox = new FrameworkElementFactory(typeof(CheckBox));
            checkbox.SetValue(FrameworkElement.ToolTipProperty, null);

            tagType = ViewerTagManager.GetTagType(config.DataSource);
            checkbox.SetBinding(ContentControl.ContentProperty, new Binding(string.Format("[{0}][{1}]", item.ItemID, "CheckBox_Text")) 
            { Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged, NotifyOnSourceUpdated = true, NotifyOnTargetUpdated = true });
            if (item.Path == "Timestamp" || tagType == "DateTime")
            {
                checkbox.SetBinding(ContentControl.ContentStringFormatProperty, new Binding(string.Format("[{0}][{1}]", item.ItemID, "CheckBox_StringFormat")) 
                { StringFormat = ProjectSettingsHandler.DateFormat + " " + ProjectSettingsHandler.TimeFormat });
            }

            // IsChecked is two-way with PropertyChanged, so each toggle updates
            // "[ItemID][CheckBox_IsChecked]" immediately.
            checkbox.SetBinding(ToggleButton.IsCheckedProperty, new Binding(string.Format("[{0}][{1}]", item.ItemID, "CheckBox_IsChecked")) 
            { Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged, NotifyOnSourceUpdated = true, NotifyOnTargetUpdated = true });

            checkbox.SetBinding(FrameworkElement.TagProperty, new Binding(string.Format("[{0}]", item.ItemID)));
            checkbox.SetValue(Control.ForegroundProperty, item.Foreground.SelectedBrush);

            if (item.Width < 0)
                item.Width = 0;
            checkbox.SetValue(FrameworkElement.WidthProperty, Double.NaN);

            grid = new FrameworkElementFactory(typeof(Grid));

            // When input is enabled the Grid holds only the live CheckBox. Otherwise the CheckBox
            // is disabled and a Label is added as a second child of the same single-cell Grid, so
            // it lies over the CheckBox. The Label gets only a Tag binding and no content.
            if (item.InputEnabled)
            {
                grid.SetValue(Control.BackgroundProperty, item.Background.SelectedBrush);
                grid.AppendChild(checkbox);
            }
            else
            {
                textblock = new FrameworkElementFactory(typeof(Label));
                textblock.SetBinding(FrameworkElement.TagProperty, new Binding(string.Format("[{0}]", item.ItemID)));
                // Disabling the CheckBox keeps the user from toggling a value the item marks as
                // read-only.
                checkbox.SetValue(UIElement.IsEnabledProperty, false);
                textblock.SetValue(FrameworkElement.WidthProperty, Double.NaN);

                grid.SetValue(Control.BackgroundProperty, item.Background.SelectedBrush);
                grid.AppendChild(checkbox);
                grid.AppendChild(textblock);
            }

            // The Grid is the template root, so the whole cell, not only the CheckBox, carries the
            // item background.
            template.VisualTree = grid;

            ApplyColumnHeaderStyle(column, item, null);

            column.CellTemplate = template;
            column.Width = item.Width;
            // The column is stored on the item, and the builder returns it from there.
            item.DataGridColumnObject = column;

            return item.DataGridColumnObject;
        }

        /// <summary>
        /// Looks up the first Button inside the cell presenter and adds three mouse handlers. If no
        /// Button is found, nothing is attached.
        /// </summary>
        private void AttachButtonHandlers(MultiTagViewerItem item, ContentPresenter content)
        {
            var button = WPFHelper.FindVisualChild<Button>(content);
            if (button == null)
                return;

            // Each handler delegate is created once and shared by every button. Because the same
            // instance is reused, RemoveHandler in DetachButtonHandlers can match it.
            if (ButtonDoubleClickHandler == null)
                ButtonDoubleClickHandler = new MouseButtonEventHandler(OnRowMouseDoubleClick);
            button.AddHandler(Control.MouseDoubleClickEvent, ButtonDoubleClickHandler);

            if (ButtonPreviewDownHandler == null)
                ButtonPreviewDownHandler = new MouseButtonEventHandler(TextBoxView_MouseDown);
            // The preview down and up events tunnel before the Button handles the click, so these
            // handlers run even though a Button marks left clicks as handled.
            button.AddHandler(UIElement.PreviewMouseLeftButtonDownEvent, ButtonPreviewDownHandler);

            if (ButtonPreviewUpHandler == null)
                ButtonPreviewUpHandler = new MouseButtonEventHandler(OnRowMouseUp);
            button.AddHandler(UIElement.PreviewMouseLeftButtonUpEvent, ButtonPreviewUpHandler);
        }

        /// <summary>
        /// Chooses the control by item.InputEnabled: a TextBox when input is enabled, otherwise a
        /// CheckBox. Both branches share the same three Editor handler fields.
        /// </summary>
        private void AttachEditorHandlers(MultiTagViewerItem item, ContentPresenter content)
        {
            if (item.InputEnabled)
            {
                var textbox = WPFHelper.FindVisualChild<TextBox>(content);
                if (textbox == null)
                    return;

                if (EditorDoubleClickHandler == null)
                    EditorDoubleClickHandler = new MouseButtonEventHandler(OnRowMouseDoubleClick);
                textbox.AddHandler(Control.MouseDoubleClickEvent, EditorDoubleClickHandler);

                if (EditorPreviewDownHandler == null)
                    EditorPreviewDownHandler = new MouseButtonEventHandler(TextBoxView_MouseDown);
                textbox.AddHandler(UIElement.PreviewMouseLeftButtonDownEvent, EditorPreviewDownHandler);

                if (EditorPreviewUpHandler == null)
                    EditorPreviewUpHandler = new MouseButtonEventHandler(OnRowMouseUp);
                textbox.AddHandler(UIElement.PreviewMouseLeftButtonUpEvent, EditorPreviewUpHandler);
            }
            else
            {
                // If the presenter holds no CheckBox, the method returns without attaching
                // anything.
                var checkbox = WPFHelper.FindVisualChild<CheckBox>(content);
                if (checkbox == null)
                    return;

                if (EditorDoubleClickHandler == null)
                    EditorDoubleClickHandler = new MouseButtonEventHandler(OnRowMouseDoubleClick);
                checkbox.AddHandler(Control.MouseDoubleClickEvent, EditorDoubleClickHandler);

                if (EditorPreviewDownHandler == null)
                    EditorPreviewDownHandler = new MouseButtonEventHandler(TextBoxView_MouseDown);
                checkbox.AddHandler(UIElement.PreviewMouseLeftButtonDownEvent, EditorPreviewDownHandler);

                if (EditorPreviewUpHandler == null)
                    EditorPreviewUpHandler = new MouseButtonEventHandler(OnRowMouseUp);
                checkbox.AddHandler(UIElement.PreviewMouseLeftButtonUpEvent, EditorPreviewUpHandler);
            }
        }

        /// <summary>
        /// Removes the handlers added by AttachButtonHandlers, using the same cached delegate
        /// instances. A field that is still null means that handler was never created, so it is
        /// skipped.
        /// </summary>
        private void DetachButtonHandlers(MultiTagViewerItem item, ContentPresenter content)
        {
            var button = WPFHelper.FindVisualChild<Button>(content);
            if (button == null)
                return;

            if (ButtonDoubleClickHandler != null)
            {
                button.RemoveHandler(Control.MouseDoubleClickEvent, ButtonDoubleClickHandler);
            }

            if (ButtonPreviewDownHandler != null)
            {
                button.RemoveHandler(UIElement.PreviewMouseLeftButtonDownEvent, ButtonPreviewDownHandler);
            }

            if (ButtonPreviewUpHandler != null)
            {
                button.RemoveHandler(UIElement.PreviewMouseLeftButtonUpEvent, ButtonPreviewUpHandler);
            }
        }
    }
}
