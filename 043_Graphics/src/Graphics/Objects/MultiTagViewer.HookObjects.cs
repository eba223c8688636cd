/*
 * Builds combo-box columns for a multi-tag data grid and wires their selection and mouse events
 * back to each row's item wrapper. GetDataGridColumnObjectObjects makes a template column whose
 * ComboBox binds into the row by the item's ID. SetHookObjects and UnhookObjects attach and detach
 * one shared SelectionChanged handler on a realised cell's ComboBox. ComboBox_SelectedChanged
 * passes selections to the wrapper held in the combo's Tag, unless an e-signature cancelled the
 * change, in which case it restores the previous selection while the isEditing flag blocks
 * re-entry. The mouse handlers select the grid row and forward clicks, or focus a text box for
 * text selection.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using ConfigSuite.AttributeHelper;
using ConfigSuite.Security;
using Graphics.Objects.ItemObjects;
using Graphics.Objects.Properties;
using Kernel.Security;
using Kernel.Tag;
using Kernel.Utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace Graphics.Objects
{
    public partial class MultiTagViewer : AbstractObjectWithItems, ICloneable, IEventHandler, Properties.INumberOfDecimals
    {
        #region Private Methods


        /// <summary>
        /// Gets the datagrid column object.
        /// </summary>
        /// <param name="item">The tag to which the column is bound.</param>
        /// <returns></returns>
        private DataGridColumn GetDataGridColumnObjectObjects(MultiTagViewerItem item)
        {
            DataGridTemplateColumn objectColumn = CreateTemplateColumn(item.Header);
            DataTemplate cell = new DataTemplate();
            cell.DataType = typeof(MultiTagViewerRow);

            // The factory builds a ComboBox despite the variable name, and each cell made from the
            // template gets its own instance with these values and bindings.
            FrameworkElementFactory stackPanel = new FrameworkElementFactory(typeof(ComboBox));
            stackPanel.SetValue(ComboBox.ForegroundProperty, item.Foreground.SelectedBrush);

            // The ComboBoxItem style gives the drop-down entries the item's foreground brush as
            // well, not only the closed box.
            Style containerStyle = new Style();
            containerStyle.TargetType = typeof(ComboBoxItem);
            containerStyle.Setters.Add(new Setter(Control.ForegroundProperty, item.Foreground.SelectedBrush));
            stackPanel.SetValue(ItemsControl.ItemContainerStyleProperty, containerStyle);
            stackPanel.SetValue(ComboBox.BackgroundProperty, item.Background.SelectedBrush);
            ApplyColumnHeaderStyle(objectColumn, item, null);

            // Paths index the row by item ID, then by key, so ItemID 3 gives "[3][Combo_Item]".
            // SelectedItem is bound only when the combo graphic object has a selected-item
            // expression, and the cast requires that object to be a GItemComboBox.
            if (!string.IsNullOrEmpty(((GItemComboBox)item.GraphicObject).SelectedItem.Expression))
                stackPanel.SetBinding(ComboBox.SelectedItemProperty, new Binding(string.Format("[{0}][{1}]", item.ItemID, "Combo_Item")) { Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged, NotifyOnSourceUpdated = true, NotifyOnTargetUpdated = true });

            // SelectedIndex is bound under the same rule, using the selected-index expression and
            // the "Combo_Index" key.
            if (!string.IsNullOrEmpty(((GItemComboBox)item.GraphicObject).SelectedIndex.Expression))
                stackPanel.SetBinding(ComboBox.SelectedIndexProperty, new Binding(string.Format("[{0}][{1}]", item.ItemID, "Combo_Index")) { Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged, NotifyOnSourceUpdated = true, NotifyOnTargetUpdated = true });
            // Tag receives the row's entry for this item, which ComboBox_SelectedChanged later
            // reads as a MultiTagViewerRowItemWrapper.
            stackPanel.SetBinding(FrameworkElement.TagProperty, new Binding(string.Format("[{0}]", item.ItemID)));
            // OneTime reads the item list once when the cell is built, so a later change to the
            // "Combo_Source" property does not refresh the list.
            stackPanel.SetBinding(ItemsControl.ItemsSourceProperty, new Binding(string.Format("[{0}][{1}]", item.ItemID, "Combo_Source")) { Mode = BindingMode.OneTime });
            stackPanel.SetValue(Selector.SelectedValuePathProperty, "Content");
            stackPanel.SetValue(FrameworkElement.ToolTipProperty, null);

            if (item.InputEnabled == false)
                stackPanel.SetValue(UIElement.IsEnabledProperty, false);

            // A negative width is clamped to zero because it becomes the column width below, while
            // the ComboBox itself gets NaN so it sizes automatically within the cell.
            if (item.Width < 0)
                item.Width = 0;
            stackPanel.SetValue(FrameworkElement.WidthProperty, double.NaN);

            cell.VisualTree = stackPanel;
            objectColumn.CellTemplate = cell;

            objectColumn.Width = item.Width;
            item.DataGridColumnObject = objectColumn;

            return item.DataGridColumnObject;
        }

        /// <summary>
        /// Sets the hook up to the datagrid elements.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="contentPresenter"></param>
        private void SetHookObjects(MultiTagViewerItem item, System.Windows.Controls.ContentPresenter contentPresenter)
        {
            // Only the first ComboBox found under the presenter is hooked, and a cell without one
            // is left alone.
            ComboBox comboBox = WPFHelpers.WPFHelper.FindVisualChild<ComboBox>(contentPresenter);

            if (comboBox == null)
                return;

            // The delegate is created once and reused so that UnhookObjects removes the same
            // instance that was added.
            if (selectionChangedHandler == null)
                selectionChangedHandler = new SelectionChangedEventHandler(ComboBox_SelectedChanged);

            comboBox.AddHandler(Selector.SelectionChangedEvent, selectionChangedHandler);
        }



        /// <summary>
        /// Removes the hook up from the datagrid element.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="contentPresenter"></param>
        private void UnhookObjects(MultiTagViewerItem item, System.Windows.Controls.ContentPresenter contentPresenter)
        {
            ComboBox comboBox = WPFHelpers.WPFHelper.FindVisualChild<ComboBox>(contentPresenter);
            if (comboBox != null && selectionChangedHandler != null)
                comboBox.RemoveHandler(Selector.SelectionChangedEvent, selectionChangedHandler);
        }

        /// <summary>
        /// Handles the SelectionChanged event of the ComboBox.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.Controls.SelectionChangedEventArgs"/> instance containing the event data.</param>
        private void ComboBox_SelectedChanged(object sender, SelectionChangedEventArgs e)
        {
            // Changes are ignored while not subscribed or when the current user may not edit,
            // before any cast or lookup is done.
            if (!IsSubscribed)
                return;

            if (!Kernel.Security.PermissionHandler.CanEditDoAction(this))
                return;

            ComboBox combo = sender as ComboBox;
            if (combo == null)
                return;

            MultiTagViewerRowItemWrapper wrapper = combo.Tag as MultiTagViewerRowItemWrapper;
            if (wrapper == null || wrapper.MultiTagItem == null)
                return;

            GItemComboBox comboGraphicObject = wrapper.MultiTagItem.GraphicObject as GItemComboBox;

            if (comboGraphicObject == null)
                return;
            // True only while this handler is restoring a cancelled selection, so the
            // SelectionChanged raised by that restore returns here instead of looping.
            if (isEditing)
                return;

            // When an e-signature cancelled the change, the old selection is put back and the flag
            // is reset, and the wrapper is not told about the change.
            if (comboGraphicObject.ChangedCanceledByEsign)
            {
                isEditing = true;

                // RemovedItems[0] is the previous selection. With no previous item the selection
                // is cleared to index -1.
                if (e.RemovedItems != null && e.RemovedItems.Count > 0)
                {
                    combo.SelectedItem = e.RemovedItems[0];
                    combo.SelectedIndex = combo.Items.IndexOf(e.RemovedItems[0]);
                }
                else
                {
                    combo.SelectedItem = null;
                    combo.SelectedIndex = -1;
                }

                comboGraphicObject.ChangedCanceledByEsign = false;
                isEditing = false;
                return;
            }

            // Normal path: the wrapper receives the original sender and event arguments.
            wrapper.SelectionChanged(sender, e);
        }

        private void TextBoxView_MouseDown(object sender, MouseEventArgs e)
        {
            if (!Kernel.Security.PermissionHandler.CanEditDoAction(this))
                return;

            var element = sender as FrameworkElement;
            if (element == null)
                return;

            // A clicked TextBox stores its current background on the tag item before row selection
            // happens.
            if (element is TextBox && element.Tag != null)
                ((MultiTagViewerRowItemWrapper)element.Tag).MultiTagItem.LastBackgroundColor = ((TextBox)element).Background;

            MultiTagViewerRowItemWrapper item = element.Tag as MultiTagViewerRowItemWrapper;
            if (item == null)
                return;

            // The wrapper's Index is shifted by Config.StartIndex, so Index 5 with StartIndex 1
            // selects grid row 4.
            dataGrid.SelectedIndex = item.Index - Config.StartIndex;

            // Only DataGridCell senders tell double clicks apart, using ClickCount, which needs e
            // to be a MouseButtonEventArgs. Other elements always get MouseDown.
            if (element is DataGridCell)
            {
                if ((e as MouseButtonEventArgs).ClickCount == 2)
                    item.MouseDoubleClick(sender, e);
                else
                    item.MouseDown(sender, e);
                return;
            }

            item.MouseDown(sender, e);
        }




        /// <summary>
        /// Focuses an unfocused PasswordBox or TextBox when a double click hits its inner text view
        /// and the item has SelectTextOnFocus set.
        /// </summary>
        private void TextBoxView_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (!Kernel.Security.PermissionHandler.CanEditDoAction(this))
                return;

            var element = sender as FrameworkElement;
            if (element == null)
                return;

            if (element.Tag == null)
                return;

            if
            (((MultiTagViewerRowItemWrapper)element.Tag).MultiTagItem.SelectTextOnFocus)
            {

                // If the sender is neither a PasswordBox nor a TextBox, target stays a new,
                // unattached Control.
                Control target = new Control();
                if (sender is PasswordBox)
                    target = (PasswordBox)sender;
                else if (sender is TextBox)
                    target = (TextBox)sender;

                // The event is marked handled and focusSelectPending is set before Focus is
                // called, so the flag is already set when focus arrives.
                if (!target.IsKeyboardFocusWithin && e.OriginalSource.GetType().Name == "TextBoxView")
                {
                    e.Handled = true;
                    focusSelectPending = true;
                    target.Focus();
                }

            }
        }

        #endregion

    }
}
