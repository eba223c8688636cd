/*
 * Handles row selection, change notification, OPC HDA browsing and the mapping from list items to
 * their Windows Forms hosts for this view. A selected row is a DataWrapper whose Data is the item
 * and whose Index is its row; the item keeps that index so SetSelectedItem can find its row again.
 * UpdateItemHosts fills itemHosts as hosts load. OnBrowseClick depends on that map holding a host
 * for the selected item. Property changes on the wrapper mark the document dirty.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms.Integration;
using Editors;

using Kernel.Messages;

using ConfigSuite.Internationalization;

using Kernel.Helpers;
using Kernel.Tag;

using OPCHDAClientEditor.Controls;

using WPFHelpers.DataVirtualization;

namespace OPCHDAClientEditor
{
    /// <summary>
    /// Interaction logic for OPCHDAView.xaml
    /// </summary>
    public partial class OPCHDAView : Grid, IView, ISelectable, IDisposable, ICommunicationView, INotifyPropertyChanged
    {
        /// <summary>
        /// Ignores senders that are not a ListBox. The event is marked handled only when a selected
        /// item was found.
        /// </summary>
        private void OnListSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ListBox listBox = sender as ListBox;
            if (listBox == null)
                return;

            OPCHDAItemWrapper item = null;
            if (listBox.SelectedItem != null)
            {
                DataWrapper<OPCHDAItemWrapper> selected = (DataWrapper<OPCHDAItemWrapper>)listBox.SelectedItem;
                item = selected.Data;
                // Stores the row index on the item, so SetSelectedItem can skip its search later.
                item.Index = selected.Index;
            }

            // When nothing is selected, or the wrapper holds no data, OnSelected is not called and
            // the event stays unhandled.
            if (item == null)
                return;

            OnSelected();

            if (e != null)
                e.Handled = true;
        }

        public void SetSelectedItem(OPCHDAItemWrapper item)
        {

            // A negative Index means the row is unknown. Cloned items are looked up in
            // indexedItems through a new IndexOPCHDAItemWrapper, and other items in ItemsToSave.
            // For example, an item with Index -1 found at position 7 of ItemsToSave gets Index 7,
            // and row 7 is selected. A failed lookup gives -1, which clears the selection.
            int idx;
            // Saco el item seleccionado
            if ((idx = item.Index) < 0)
            {
                if (item.IsCloned)
                {
                    idx = indexedItems.IndexOf(new IndexOPCHDAItemWrapper(item));
                }
                else
                {
                    idx = ItemsToSave.IndexOf(item);
                }

                // Actualizo el item
                item.Index = idx;
            }

            // The scroll target is a new wrapper built from the index alone, not the list's own
            // entry.
            DataWrapper<OPCHDAItemWrapper> dataWrapper = new DataWrapper<OPCHDAItemWrapper>(idx);
            OPCHDAList.SelectedIndex = idx;

            try
            {
                // Layout is updated before scrolling. Any exception from layout or scrolling is
                // swallowed, and the selection already set stays.
                this.OPCHDAList.UpdateLayout();

                // Bring item into view
                this.OPCHDAList.ScrollIntoView(dataWrapper);
                
            }
            catch (Exception)
            {
                return;
            }

        }

        // ISelectable
        public void OnSelected(BoolEventArgs e)
        {
            // Clears the list selection only when the view itself did not change.
            if (!e.ViewChanged)
                this.OPCHDAList.SelectedIndex = -1;
        }
        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                // Lock-free subscription. If another thread replaced propertyChangedHandler
                // between the read and the CompareExchange, the loop combines again with the newer
                // value, so no concurrent subscriber is lost.
                PropertyChangedEventHandler current = propertyChangedHandler;
                PropertyChangedEventHandler previous;
                do
                {
                    previous = current;
                    PropertyChangedEventHandler combined = (PropertyChangedEventHandler)Delegate.Combine(previous, value);
                    current = Interlocked.CompareExchange(ref propertyChangedHandler, combined, previous);
                }
                while (current != previous);
            }
            remove
            {
                // Same retry loop as add, but removing the handler.
                PropertyChangedEventHandler current = propertyChangedHandler;
                PropertyChangedEventHandler previous;
                do
                {
                    previous = current;
                    PropertyChangedEventHandler reduced = (PropertyChangedEventHandler)Delegate.Remove(previous, value);
                    current = Interlocked.CompareExchange(ref propertyChangedHandler, reduced, previous);
                }
                while (current != previous);
            }
        }

        /// <summary>
        /// Avisamos que ha cambiado la propiedad que nos pasan por parametro
        /// </summary>
        /// <param name="prop"></param>
        public void SetChanged(String prop)
        {
            // Raises the event with this view as sender, only when there is at least one
            // subscriber.
            if (propertyChangedHandler != null)
                propertyChangedHandler(this, new PropertyChangedEventArgs(prop));
        }
        #endregion

        #region opcHDAWrapper members

        private void opcHDAWrapper_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Every property change except Foreground and Servers marks the document dirty.
            if (e.PropertyName != "Foreground")
            {
                if (e.PropertyName != "Servers")
                {
                    m_OPCHDADocument.IsDirty = true;
                }
            
            }
        }

        #endregion

        // ICommunicationView
        public void OnUpdateView(ITag oTag, string oldGroup)
        {
            // Forwards the update to updateViewHandler when one is set.
            if (updateViewHandler != null)
                updateViewHandler(oTag, oldGroup);
        }

        public static void RefreshGrid()
        {
            // Static, so it calls whatever refreshHandler currently holds, regardless of instance.
            if (refreshHandler != null)
                refreshHandler();
        }

        // Controles
        private void OnBrowseClick(object sender, RoutedEventArgs e)
        {
            e.Handled = true;

            try
            {
                // An empty message from Connect means the connection succeeded. Otherwise the
                // message is logged as an error against this document.
                string sMassage = dllHelper.Connect(wrapper.RemotePC, wrapper.Server);
                if (string.IsNullOrEmpty(sMassage))
                {
                    // Needs a selected item that already has a host in itemHosts. If not, the
                    // exception goes to the catch, which disposes the browse and disconnects.
                    WindowsFormsHost host = itemHosts[((DataWrapper<OPCHDAItemWrapper>)OPCHDAList.SelectedItem).Data];
                    // The host is shown and focused only when Browse returns non-null.
                    if (dllHelper.Browse(host.Child as System.Windows.Forms.TreeView) != null)
                    {
                        host.Visibility = Visibility.Visible;
                        host.Focus();
                    }
                }
                else
                {
                    string outPutMessage = String.Format(StringTable.OPCHDAEditor_BrowseItemError, sMassage);
                    Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, new MessageData(outPutMessage, Document.FullNameDocument));
                }
            }
            catch
            {
                dllHelper.DisposeBrowse();
                dllHelper.Disconnect();
            }
        }

        // Vista windows
        private void UpdateItemHosts(object sender, RoutedEventArgs e)
        {
            // A change in wrapper.Action while a row is selected empties the host map.
            if (currentSource != wrapper.Action.ToString() && this.OPCHDAList.SelectedItem != null)
            {
                currentSource = wrapper.Action.ToString();
                this.itemHosts.Clear();
            }

            e.Handled = true;

            if (this.OPCHDAList.SelectedItem == null)
                return;

            OPCHDAItemWrapper selectedItem = ((DataWrapper<OPCHDAItemWrapper>) this.OPCHDAList.SelectedItem).Data;
            // The first host loaded for the selected item becomes its host.
            if (!this.itemHosts.ContainsKey(selectedItem))
            {
                this.itemHosts.Add(selectedItem, sender as WindowsFormsHost);
                return;
            }

            // Otherwise the sender is given to the first unmapped list item whose ItemHda matches
            // that of the host's DataContext.
            foreach (DataWrapper<OPCHDAItemWrapper> itemWrapper in this.OPCHDAList.Items)
            {
                if (!itemHosts.ContainsKey(itemWrapper.Data))
                {
                    if (itemWrapper.Data.ItemHda == (((sender as WindowsFormsHost).DataContext) as DataWrapper<OPCHDAItemWrapper>).Data.ItemHda)
                    {
                        itemHosts.Add(itemWrapper.Data, sender as WindowsFormsHost);
                        break;
                    }
                }
            }
        }
    }
}
