/*
 * Code-behind for a history editor view that shows a HistoryDocument's items in a DataGrid. It
 * keeps one empty placeholder row at the end of the grid. FillView rebuilds the item collection
 * from a document, binds it to the grid and calls ValidateItems, which adds that placeholder
 * through AddItemHandlers. Cell editing is tracked with the shared isCellEditing flag, so only one
 * cell edits at a time: OnBeginningEdit and BeginCellEdit set it, and OnCellEditEnding clears it.
 * Mouse clicks inside the view activate the enclosing HistoryDock and raise
 * SelectDocPropertiesEvent.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace HistoryEditor
{
    /// <summary>
    /// Interaction logic for HistoryView.xaml
    /// </summary>
    public partial class HistoryView : ScrollViewer
    {
        #region Properties

        /// <summary>
        /// Passes straight through to the current document, so it needs a document to be set first.
        /// </summary>
        public string Enable
        {
            get
            { return document.Enable; }
            set
            {                
                document.Enable = value;
            }
        }
        
        public HistoryDocument Document
        {
            get
            { return document; }
            // Only stores the reference and does not rebuild the grid; FillView has to be called
            // to show the new document's items.
            set
            {                
                document = value;
            }
        }

        /// <summary>
        /// FillView replaces this collection with a new instance, so a reference taken earlier
        /// stops tracking the grid after a refill.
        /// </summary>
        public ObservableCollection<HistoryItem> HistoryItems 
        { 
            get
            {
                return historyItems;
            }
        }

        #endregion Properties
        
        #region Methods
        
        /// <summary>
        /// Called after new Document is loaded into View
        /// </summary>
        private void OnDocumentChanged(HistoryDocument doc)
        {
            FillView(doc);            
        }

        /// <summary>
        /// A null document is ignored and the current rows stay as they are. Any exception is
        /// caught and dropped, so a fill that fails partway leaves the view as far as it got.
        /// </summary>
        public void FillView(HistoryDocument doc)
        {
            try
            {
                if (doc != null)
                {
                    historyItems = new ObservableCollection<HistoryItem>();

                    if (doc.Items != null)
                    {
                        foreach (var actItem in doc.Items)
                        {
                            HistoryItem hisItem = actItem;
                            // The second argument is false for each item loaded from the document.
                            TrackItem(hisItem, false);
                        }
                    }
                    dgHistoryItems.ItemsSource = historyItems;
                    if (dgHistoryItems != null)
                    {
                        dgHistoryItems.LostFocus += OnDataGridLostFocus;
                    }
                    // Checks the last loaded row and appends an empty row if it already has
                    // content, or if the document had no items.
                    ValidateItems(null);
                    if (dgHistoryItems.IsLoaded)
                    {
                        SelectLastItem();
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Clears the selection when focus leaves the grid for anything other than a ribbon button
        /// (matched by type name), a DataGrid, or an element inside a DataGrid. Focus that goes
        /// nowhere also clears it.
        /// </summary>
        void OnDataGridLostFocus(object sender, RoutedEventArgs e)
        {
            if (Keyboard.FocusedElement == null
                || (!Keyboard.FocusedElement.ToString().Contains("RibbonButton") && !(Keyboard.FocusedElement is DataGrid)
                && WPFHelpers.WPFHelper.GetVisualParent<DataGrid>(Keyboard.FocusedElement as Visual) == null))
            {
                dgHistoryItems.UnselectAll();
            }
        }

        private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        /// <summary>
        /// Only acts when the view sits in a Grid that is hosted directly by a HistoryDock.
        /// </summary>
        private void NotifyDockSelected()
        {
            if (this.Parent is System.Windows.Controls.Grid && ((System.Windows.Controls.Grid)this.Parent).Parent is HistoryEditor.DockableContent.HistoryDock)
            {
                ((HistoryEditor.DockableContent.HistoryDock)((System.Windows.Controls.Grid)this.Parent).Parent).OnSelected();
            }
        }

        private void OnDockMouseDown(object sender, MouseButtonEventArgs e)
        {//clicking into view makes view active
            // The dock is found either as the parent of an intermediate Grid or as the view's
            // direct parent.
            HistoryEditor.DockableContent.HistoryDock hisDoc = this.Parent is System.Windows.Controls.Grid ? ((System.Windows.Controls.Grid)this.Parent).Parent as HistoryEditor.DockableContent.HistoryDock : this.Parent as HistoryEditor.DockableContent.HistoryDock ;
            if (hisDoc!=null)
            {
                // The dock is activated before the manager selects it, and properties listeners
                // are told only after both steps.
                hisDoc.Activate();
                hisDoc.Manager.SelectDocument(hisDoc);
                if (SelectDocPropertiesEvent != null)
                {
                    SelectDocPropertiesEvent();
                }
            }
        }
     
        public int GetItemIndex(HistoryItem item)
        {
            // Returns -1 when the item is not in the current collection.
            return historyItems.IndexOf(item);
        }

        /// <summary>
        /// Appends a new empty item bound to Document and wires its change notifications. Nothing
        /// is added while isReady is true. A silent call, as ValidateItems makes, records no undo
        /// step and leaves the dirty flag alone.
        /// </summary>
        private void AddItemHandlers(bool silent = false)
        {
            if (isReady)
            {
                return;
            }
            HistoryItem item = new HistoryItem(Document);
            item.RegisterOnPropertyChanged(OnDocumentPropertyChanged);
            item.RegisterOnPropertyChanging(OnItemPropertyChanging);
            historyItems.Add(item);
            if (dgHistoryItems != null && !silent)
            {
                // The undo memento stores the grid's position in itemList and the new item, so
                // undoing removes this added row.
                undoHistory.Do(new HistoryMementos.RemoveItemMemento(itemList.IndexOf(dgHistoryItems), item));
            }
            if (!silent)
            {
                document.IsDirty = true;
            }
        }

        /// <summary>
        /// Checks whether the given item (or the last item) is still an empty one; adds a new empty item if needed
        /// </summary>
        private bool ValidateItems(HistoryItem item = null)
        {
            if (historyItems == null)
            {
                return false;
            }
            bool valid = true;
            bool givenItem = true;
            if (historyItems.Count == 0)
            {
                // An empty grid always receives a placeholder row and is reported as not valid.
                AddItemHandlers(true);
                return false;
            }
            if (item == null)
            {
                item = historyItems[historyItems.Count - 1];
                givenItem = false;
            }

            if (!string.IsNullOrEmpty(item.Tag) || item.TagChangeDeadBand != 0)
            {
                valid = false;
            }
            if (!valid && !givenItem)
            {
                AddItemHandlers(true);
            }
            return valid;
        }

        #endregion Methods

        #region Event Handlers

        private void OnBeginningEdit(object sender, DataGridBeginningEditEventArgs e)
        {
            // While another cell is still editing, this edit request is cancelled, so only one
            // editor is open at a time.
            if (isCellEditing)
            {
                e.Cancel = true;
                return;
            }
            else
            {
                // The cell is found from the current row's index and the column's display
                // position, not its declared order.
                DataGridCell cell = WPFHelpers.DataGridHelper.GetCell(dgHistoryItems, dgHistoryItems.Items.IndexOf(dgHistoryItems.CurrentItem as HistoryItem), e.Column.DisplayIndex);
                if (cell != null)
                {
                    BeginCellEdit(cell);
                }
            }
        }

        /// <summary>
        /// Starts editing of the given cell
        /// </summary>
        /// <param name="c"></param>
        private void BeginCellEdit(DataGridCell c)
        {
            // Applying the template and updating the layout builds the editing template's visuals,
            // so the editor controls can be found in the same call.
            c.IsEditing = true;
            var presenter = c.Content as System.Windows.Controls.ContentPresenter;
            if (presenter != null)
            {
                presenter.ApplyTemplate();
                presenter.UpdateLayout();
                // A TagPicker is preferred. It is loaded with the item's current tag, then focused
                // with all its text selected. Otherwise a PhiTextBox is focused instead.
                Editors.Controls.TagPicker tp = WPFHelpers.WPFHelper.FindVisualChild<Editors.Controls.TagPicker>(presenter);
                if (tp != null)
                {
                    HistoryItem hItem = presenter.DataContext as HistoryItem;
                    if (hItem != null)
                    {
                        tp.NameTag = hItem.Tag;
                    }
                    tp.GetFocus();
                    tp.SelectAllText();
                }
                else
                {
                    WPFHelpers.Controls.PhiTextBox tbox = WPFHelpers.WPFHelper.FindVisualChild<WPFHelpers.Controls.PhiTextBox>(presenter);
                    if (tbox != null)
                    {
                        tbox.Focus();
                        tbox.SelectAll();
                    }
                }
            }
            // Set even when no editor control was found, and cleared only by OnCellEditEnding.
            isCellEditing = true;
        }

        private void OnCellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            isCellEditing = false;
        }
       
        /// <summary>
        /// Copies the picker's TPNameTag into the HistoryItem kept in the Tag of the picker's
        /// parent Grid. It writes only when the value differs, so keys that leave the name
        /// unchanged do not touch the item.
        /// </summary>
        private void OnTagPickerKeyDown(object sender, KeyEventArgs e)
        {
            #region changing of the tag
            if (sender is Editors.Controls.TagPicker)
            {
                if (((Editors.Controls.TagPicker)sender).Parent is System.Windows.Controls.Grid
                    && ((System.Windows.Controls.Grid)((Editors.Controls.TagPicker)sender).Parent).Tag is HistoryItem)
                {
                    if (((Editors.Controls.TagPicker)sender).TPNameTag != ((HistoryItem)((System.Windows.Controls.Grid)((Editors.Controls.TagPicker)sender).Parent).Tag).Tag)
                    {
                        ((HistoryItem)((System.Windows.Controls.Grid)((Editors.Controls.TagPicker)sender).Parent).Tag).Tag = ((Editors.Controls.TagPicker)sender).TPNameTag;
                    }
                }
            }
            #endregion
        }
        
        #endregion Event Handlers
    }
}
