/*
 * Serves pages of row wrappers to the view's virtualized item list and tracks deleted and cloned
 * rows. GetWrappers builds each page from indexedItems, either reusing a stored wrapper or
 * wrapping an ItemsToSave entry, and subscribes every row so edits mark the document dirty.
 * DetachWrappers removes that subscription and keeps cloned wrappers in their index slot.
 * RecycleWrapper and RestoreWrapper move deleted wrappers between indexedItems and
 * AttributesToSave.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.Linq;

using Editors;
using OPCHDAClientEditor.Controls;

using WPFHelpers.DataVirtualization;

using Kernel.Tag;
using OPCHDAClientEditor.OPCHDAKernel;

using Editors.Controls;
using System.Collections.Generic;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Threading;

namespace OPCHDAClientEditor
{
    public partial class OPCHDAView : Grid, IView, ISelectable, IDisposable, ICommunicationView, INotifyPropertyChanged
    {
        /// <summary>
        /// pageIndex is used as the first row offset and is not multiplied by pageSize: pageIndex
        /// 20 with pageSize 10 reads rows 20 to 29. Rows past indexedItems.Count, null entries and
        /// out-of-range indices are skipped, so the result can be shorter than pageSize.
        /// </summary>
        private IList<OPCHDAItemWrapper> GetWrappers(int pageIndex, int pageSize)
        {
            List<OPCHDAItemWrapper> wrappers = new List<OPCHDAItemWrapper>();

            int index = 0;
            object contents;
            int num = pageSize;
            OPCHDAItemWrapper wrapper = null;
            bool isClone = false;
            for (int i = 0; i < num; i++)
            {
                contents = null;
                index = pageIndex + i;
                if (indexedItems.Count > index)
                {
                    IndexOPCHDAItemWrapper itemIndex = indexedItems[index];
                    if (itemIndex != null)
                    {
                        if (itemIndex.Wrapper != null)
                            contents = itemIndex.Wrapper;
                        else
                        {
                            if (itemIndex.Index >= 0 && itemIndex.Index < ItemsToSave.Count)
                                contents = ItemsToSave[itemIndex.Index];
                        }
                    }
                }

                if (contents != null)
                {
                    // A stored wrapper is returned as it is, while raw contents get a new wrapper
                    // with the clone callback attached.
                    if (contents is OPCHDAItemWrapper)
                        wrapper = (OPCHDAItemWrapper)contents;
                    else
                    {
                        isClone = false;
                        wrapper = new OPCHDAItemWrapper(this, contents, isClone);
                        wrapper.OnCloneHDAItem += OnHdaItemCloned;
                    }
                    // This subscribes on every fetch, so the same page must later go through
                    // DetachWrappers or handlers accumulate.
                    wrapper.PropertyChanged += HDAItemPropertyChanged;
                    wrappers.Add(wrapper);
                }
            }

            return wrappers;
        }
        // An item row changed: the document has unsaved changes.
        private void HDAItemPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            m_OPCHDADocument.IsDirty = true;
        }

        private void DetachWrappers(int pageIndex, IList<OPCHDAItemWrapper> items)
        {
            for (int i = 0; i < items.Count; i++)
            {
                if (items[i] != null)
                {
                    items[i].PropertyChanged -= HDAItemPropertyChanged;
                    // Only cloned wrappers are written back into their slot, so a refetch of the
                    // page returns the clone. Other rows are rebuilt from ItemsToSave.
                    if (items[i].IsCloned && pageIndex + i < indexedItems.Count)
                        indexedItems[pageIndex + i].Wrapper = items[i];
                }
            }
        }

        private void AppendWrapper(OPCHDAItemWrapper newOPCHDAItemWrapper)
        {
            indexedItems.Add(new IndexOPCHDAItemWrapper(newOPCHDAItemWrapper));
        }
        private void RestoreWrapper(int index, OPCHDAItemWrapper itemDeleted)
        {
            // Reverses RecycleWrapper by reinserting the row at its old position and dropping it
            // from AttributesToSave.
            indexedItems.Insert(index, new IndexOPCHDAItemWrapper(index, itemDeleted));
            if (AttributesToSave.Contains(itemDeleted))
                AttributesToSave.Remove(itemDeleted);
        }
        private void RecycleWrapper(int index, OPCHDAItemWrapper itemDeleted)
        {
            indexedItems.RemoveAt(index);

            // Prevents a wrapper recycled twice from being listed twice.
            if (AttributesToSave.Contains(itemDeleted))
                return;

            AttributesToSave.Add(itemDeleted);
        }

        private void RefreshServers(object sender, MouseEventArgs e)
        {
            // Runs only while initializing. The flag is cleared before UpdateServers, so later
            // mouse events return early.
            if (!wrapper.IsInitializing)
                return;
            this.Cursor = Cursors.Wait;
            wrapper.IsInitializing = false;
            wrapper.UpdateServers();
            this.Cursor = Cursors.Arrow;
        }

        private void OnExpanderExpanded(object sender, RoutedEventArgs e)
        {
            if (!(sender is Expander))
            {
                return;
            }

            if (!(((Expander)sender).Tag is ListBoxItem))
            {
                return;
            }

            // Selects the row whose content is the expander's tagged item. If the item is not
            // found, IndexOf gives -1, which clears the selection.
            OPCHDAList.SelectedIndex = OPCHDAList.Items.IndexOf(((ListBoxItem)((Expander)sender).Tag).Content);
        }

        public bool DeleteTGCommunication()
        {
            foreach (var devicesName in (Document as OPCHDADocument).contract.OPCHDASerialization.ItemsList)
            {
                // Items with no tag have no communication to remove.
                if (String.IsNullOrEmpty(devicesName.Tag))
                    continue;
                RemoveComm(devicesName);
            }

            foreach (KeyValuePair<string, TagManager> managers in managersToSave)
            {
                TagManager manager = managers.Value;
                bool Locked = false;
                try
                {
                    // The ref flag lets the finally block call Exit only if the lock was actually
                    // taken.
                    Monitor.Enter(manager, ref Locked);
                    manager.Save();
                }
                finally
                {
                    if (Locked) { Monitor.Exit(manager); }
                }
            }
            // Cleared so the next call does not save these managers again.
            managersToSave.Clear();

            foreach (KeyValuePair<ITypeString, string> devicesTag in tagsToUpdateView)
            {
                ViewUpdater.OnUpdateView(devicesTag.Key, devicesTag.Value);
            }
            tagsToUpdateView.Clear();
            // The method returns true on every path that completes.
            return true;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
