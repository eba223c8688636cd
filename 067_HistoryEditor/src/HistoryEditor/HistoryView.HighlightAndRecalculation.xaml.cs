/*
 * Lets the history view focus or select what an editor reference points to, tear itself down, and
 * handle a few button clicks. Highlight reads a HistoryEditorReference: "Enable" and "Trigger"
 * move focus to those controls, and any other Info selects and scrolls to a grid row by position
 * or by history id. Dispose follows the usual dispose pattern: it unhooks each document and item
 * handler, disposes those objects and clears the collections. isDisposed then makes later calls
 * return at once. ResetCellEditing writes a tag picker's value back to the current row before
 * ending the cell edit.
 */
using System;
using System.ComponentModel;
using System.Linq;
using Editors;
using Editors.Controls;
using Kernel.Messages;
using Memento;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using WPFHelpers.Controls;
using ConfigSuite.Internationalization;
using HistoryEditor.Objects.Properties;
using WPFHelpers;
using WPFHelpers.Dialogs;
using HistoryEditor.Objects;

namespace HistoryEditor
{
    public partial class HistoryView
    {
        public void Highlight(EditorReference reference)
        {
	        // Only HistoryEditorReference is handled; other reference types leave focus and
	        // selection as they are.
	        switch (reference)
	        {
		        case HistoryEditorReference reference1:
			        if (reference1.Info.Equals("Enable"))
			        {
				        // Focus is set three ways: logical focus within this view, the tag
				        // expression inside the control, and keyboard focus on the control.
				        FocusManager.SetFocusedElement(this, (PhiTextBox)(object)this.EnableControl.expContent());
				        this.EnableControl.FocusTagExpression();
				        this.EnableControl.Focus();
			        }
			        else
			        {
				        if (reference1.Info.Equals("Trigger"))
				        {
					        FocusManager.SetFocusedElement(this, this.m_oTagPickerTrigger.GetTextObj());
					        this.m_oTagPickerTrigger.GetTextObj().SelectAll();
					        this.m_oTagPickerTrigger.GetTextObj().Focus();
				        }
				        else
				        {
					        if (reference1.Line != -1)
					        {
						        if (this.historyItems.Count <= reference1.Line)
							        break;
						        HistoryItem newItem = this.historyItems[reference1.Line];
						        this.dgHistoryItems.SelectedItem = newItem;
						        this.dgHistoryItems.ScrollIntoView(newItem);
						        break;
					        }
					        // Linear search that selects the first row whose HistoryID equals Id
					        // and stops there. With no match the selection is left unchanged.
					        foreach (HistoryItem historyItem in this.HistoryItems)
					        {
						        if (historyItem.HistoryID == reference1.Id)
						        {
							        this.dgHistoryItems.SelectedItem = historyItem;
					                this.dgHistoryItems.ScrollIntoView(historyItem);
							        break;
						        }
					        }
				        }
			        }
			        break;
	        }
        }

        /// <summary>
        /// Only stores and returns the reference; no highlighting happens in this property.
        /// </summary>
        public EditorReference LateHighlight
        {
            get => this.editorReference;
            set => this.editorReference = value;
        }

        /// <summary>
        /// Creates the container on the first call and returns that same instance on later calls.
        /// </summary>
        public IPropertyContainer getPropertyForDoc()
        {
	        if (this.docProperty == null)
		        this.docProperty = new HistoryDocProperty(this.Document);
	        return this.docProperty;
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
	        // Makes repeated Dispose calls harmless.
	        if (this.isDisposed)
		        return;
	        if (disposing)
	        {
		        if (this.undoHistory != null)
		        {
			        this.undoHistory.Clear();
			        this.undoHistory = null;
		        }
		        if (this.itemList != null)
		        {
			        this.itemList.Clear();
			        this.itemList = null;
		        }
		        if (this.document != null)
		        {
			        // Each handler is removed with a new delegate instance. Removal still works
			        // because delegates with the same target and method compare equal.
			        this.document.UnregisterFillViewEvent(new HistoryDocument.FillView(this.OnDocumentChanged));
			        this.document.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(this.OnItemPropertyChanging));
			        this.document.UnregisterOnPropertyChanged(new PropertyChangedEventHandler(this.OnDocumentPropertyChanged));
			        if (this.document.DefaultItem != null)
			        {
				        this.document.DefaultItem.UnregisterOnPropertyChanged(new PropertyChangedEventHandler(this.OnDocumentPropertyChanged));
				        this.document.DefaultItem.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(this.OnItemPropertyChanging));
				        this.document.DefaultItem.Dispose();
				        this.document.DefaultItem = null;
			        }
			        this.PreviewKeyDown -= new KeyEventHandler(this.HandleClipboardKeys);
			        this.PreviewMouseDown -= new MouseButtonEventHandler(this.OnDockMouseDown);
			        this.SelectDocPropertiesEvent -= new SelectDocPropertiesHandler(this.NotifyDockSelected);
			        this.dgHistoryItems.BeginningEdit -= new EventHandler<DataGridBeginningEditEventArgs>(this.OnBeginningEdit);
			        this.dgHistoryItems.CellEditEnding -= new EventHandler<DataGridCellEditEndingEventArgs>(this.OnCellEditEnding);
			        this.document.Dispose();
			        this.document = null;
		        }
		        // Each item is unhooked from the view's handlers and disposed before its slot is
		        // nulled and the list is cleared.
		        for (int index = 0; index < this.historyItems.Count; ++index)
		        {
			        this.historyItems[index].UnregisterOnPropertyChanged(new PropertyChangedEventHandler(this.OnDocumentPropertyChanged));
			        this.historyItems[index].UnregisterOnPropertyChanging(new PropertyChangingEventHandler(this.OnItemPropertyChanging));
			        this.historyItems[index].Dispose();
			        this.historyItems[index] = null;
		        }
		        this.historyItems.Clear();
		        this.historyItems = null;
		        HistoryItem.UnregisterGetItemIndex(new HistoryItem.GetItemIndexHandler(this.GetItemIndex));
	        }
	        this.isDisposed = true;
        }


        private void ResetCellEditing()
        {
	        // The flag is cleared before the early returns below, so editing counts as ended even
	        // when no cell can be found.
	        if (!this.isCellEditing)
		        return;
	        this.isCellEditing = false;
	        if (this.dgHistoryItems == null || this.dgHistoryItems.CurrentItem == null)
		        return;
	        // The row comes from IndexOf on the current item, and the column from the current
	        // column's DisplayIndex.
	        DataGridCell cell = WPFHelpers.DataGridHelper.GetCell(this.dgHistoryItems, this.dgHistoryItems.Items.IndexOf(this.dgHistoryItems.CurrentItem as HistoryItem), this.dgHistoryItems.CurrentColumn.DisplayIndex);
	        if (cell == null)
		        return;
	        ContentPresenter content = cell.Content as ContentPresenter;
	        if (content != null)
	        {
		        // Applying the template and updating layout builds the cell's visual tree, so
		        // FindVisualChild can locate the TagPicker.
		        content.ApplyTemplate();
		        content.UpdateLayout();
		        TagPicker tagPicker = WPFHelpers.WPFHelper.FindVisualChild<TagPicker>(content);
		        // Copies the picker's NameTag into the row's Tag, so the edited value is kept when
		        // the cell leaves edit mode.
		        if (tagPicker != null && content.DataContext is HistoryItem dataContext)
			        dataContext.Tag = tagPicker.NameTag;
	        }
	        cell.IsEditing = false;
        }

        private void ShowEstimateWarning(object sender, RoutedEventArgs e)
        {
            int count = this.historyItems.Where(TagPredicates.Instance.HasNoTagName).Count();
            // With 4 matching rows, a nonzero combo index and quality checked: 1 + 1 + 2*4 = 10.
            // With index 0 and quality unchecked: 1 + 0 + 1*4 = 5.
            int estimate = 1 + (this.cbTsTypeIndex.SelectedIndex != 0 ? 1 : 0) + (this.ckbStoreQuality.IsChecked.Value ? 2 : 1) * count;
            CustomMessageBox.Show(StringTable.HistoryView_DatabaseLimitation + "\n" + StringTable.HistoryView_DatabaseLimitation1 + "\n" + string.Format(StringTable.HistoryView_DatabaseLimitation2, estimate) + "\n\n" + StringTable.HIstoryView_Data_Integrity + "\n" + StringTable.HIstoryView_Data_Integrity1, "", MessageBoxButton.OK);
        }

        private void OnRecalculateClick(object sender, RoutedEventArgs e)
        {
            this.Recalculate();
        }
    }
}
