/*
 * Tears down a TagsGrid and checks whether handlers are already subscribed. Dispose(bool) releases
 * the grid's tag item collections and detaches its event handlers. The isDisposed flag makes
 * repeated calls do nothing. The three static checks scan the stored delegate chains, so callers
 * can avoid subscribing the same handler twice. The update-view and refresh checks match on the
 * object a handler is bound to, while the save check matches only on the method name.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using Kernel.Tag;
using WPFHelpers;
using Kernel;
using WPFHelpers.Controls;
using System.Windows.Threading;
using System.Windows.Controls.Primitives;
using MessageBox = System.Windows.MessageBox;
using Editors.Controls.Validation;
using System.ComponentModel;

namespace Editors.Controls
{
    /// <summary>
    /// Interaction logic for TagsGrid.xaml
    /// </summary>
    public partial class TagsGrid : WPFHelpers.Controls.DataGridFix, IDisposable
    {
        /// <summary>
        /// Generic dispose function.
        /// </summary>
        /// <param name="disposing">Determines if the fields used on managed code have to be disposed.</param>
        protected virtual void Dispose(bool disposing)
        {
            // A second call returns here, so items already disposed are not disposed again.
            if (isDisposed)
                return;
            
            // Managed cleanup runs only when disposing is true, but the flag below is set either
            // way.
            if (disposing == true)
            {
                // Remove references to the objects.
                if (tagManagers != null)
                {
                    // The managers are only cleared and dereferenced, not disposed, because this
                    // grid does not release them.
                    tagManagers.Clear();
                    tagManagers = null;
                }
                if (typeStrings != null)
                {
                    // Each entry is nulled before Clear so no slot keeps a string reference.
                    for (int i = 0; i < typeStrings.Count; i++)
                    {
                        typeStrings[i] = null;
                    }
                    typeStrings.Clear();
                    typeStrings = null;
                }
                if (pendingItems != null)
                {
                    // Each pending item is disposed before the list is cleared, because Clear
                    // alone only drops the references.
                    foreach (TagsListItem item in pendingItems)
                        item.Dispose();
                    pendingItems.Clear();
                    pendingItems = null;
                }
                if (oTagsList != null)
                {
                    for (int i = 0; i < oTagsList.Count; i++)
                    {
                        // Each row item is disposed and its slot nulled before the list itself is
                        // released.
                        oTagsList[i].Dispose();
                        oTagsList[i] = null;
                    }
                    oTagsList.Clear();
                    oTagsList = null;
                }
                if (UpdatedItems != null)
                {
                    for (int i = 0; i < UpdatedItems.Count; i++)
                    {
                        // Updated items get the same dispose-then-null pass as the main item list.
                        UpdatedItems[i].Dispose();
                        UpdatedItems[i] = null;
                    }
                    UpdatedItems.Clear();
                    UpdatedItems = null;
                }
                if (editedItem != null)
                {
                    // The item being edited and its saved old value are disposed separately,
                    // because they are held outside the lists.
                    editedItem.Dispose();
                    editedItem = null;
                }
                if (itemOldValue != null)
                {
                    itemOldValue.Dispose();
                    itemOldValue = null;
                }
                if (errorItems != null)
                {
                    for (int i = 0; i < errorItems.Count; i++)
                    {
                        // Error items are disposed one by one before the list is cleared and
                        // dropped.
                        errorItems[i].Dispose();
                        errorItems[i] = null;
                    }             
                    errorItems.Clear();
                    errorItems = null;
                }
                // These references are only dropped, not disposed.
                if (currentGroup != null) currentGroup = null;
                if (currentServer != null) currentServer = null;
                if (HostName != null) HostName = null;
                if (this.validationRules != null)
                    this.validationRules = null;

                // Removing a freshly built delegate detaches the existing subscription, because
                // delegate removal matches on target and method rather than on instance.
                this.CurrentCellChanged -= new EventHandler<EventArgs>(dataGridTagsList_OnCurrentCellChanged);
                this.PreviewKeyDown -= new KeyEventHandler(ShortCuts);
                this.CellEditEnding -= new EventHandler<DataGridCellEditEndingEventArgs>(OnCellEditEnding);
                this.BeginningEdit -= new EventHandler<DataGridBeginningEditEventArgs>(OnBeginningEdit);
                this.BeginningEdit -= new EventHandler<DataGridBeginningEditEventArgs>(OnBeginningEdit);
                // Detaches this grid's handler from ViewUpdater's opened-view grid updates.
                ViewUpdater.UnregisterUpdateOpenedViewGridEvent(new ViewUpdater.UpdateOpenedViewGrid(TagsGrid_UpdateOpenedTagsGridEvent));

            }

            // Mark the object as disposed.
            isDisposed = true; 
        }

        /// <summary>
        /// Ensures that the "update view" event handler are not registered multiple times.
        /// </summary>
        /// <param name="prospectiveHandler">The handler.</param>
        /// <returns>A value indicating if the handler was found.</returns>
        public static bool IsUpdateViewEventHandlerRegistered(UpdateView prospectiveHandler)
        {
            // A null chain means nothing has subscribed yet, so nothing can be registered.
            if (updateViewEventInvokeList == null) return false;

            Delegate[] inv = updateViewEventInvokeList.GetInvocationList();
            for (int i = 0; i < inv.Length; i++)
            {
                // Matching on Target counts any handler bound to the same object as registered,
                // whichever method it points to.
                if (inv[i].Target.Equals(prospectiveHandler.Target))
                    return true;      
            }

            return false;
        }

        /// <summary>
        /// Ensures that the "refresh" event handler are not registered multiple times.
        /// </summary>
        /// <param name="prospectiveHandler">The handler.</param>
        /// <returns>A value indicating if the handler was found.</returns>
        public static bool IsRefreshEventHandlerRegistered(Refresh prospectiveHandler)
        {
            // Same null-chain rule as the update-view check: no subscribers means not registered.
            if (refreshEventInvokeList == null) return false;

            Delegate[] inv = refreshEventInvokeList.GetInvocationList();
            for (int i = 0; i < inv.Length; i++)
            {
                // As in the update-view check, a handler from the same target object counts as
                // found.
                if (inv[i].Target.Equals(prospectiveHandler.Target)) return true;
            }

            return false;
        }

        /// <summary>
        /// Ensures that the "save" event handler are not registered multiple times.
        /// </summary>
        /// <param name="prospectiveHandler">The handler.</param>
        /// <returns>A value indicating if the handler was found.</returns>
        public static bool IsSaveDocumentEventHandlerRegistered(SaveDocument prospectiveHandler)
        {
            if (saveDocumentEventInvokeList == null) return false;

            Delegate[] inv = saveDocumentEventInvokeList.GetInvocationList();
            for (int i = 0; i < inv.Length; i++)
            {
                // Only the method name is compared. If two grids each subscribe a handler named
                // OnSave, the second grid's handler is reported as already registered even though
                // its target differs.
                if (((SaveDocument) inv[i]).Method.Name.Equals(prospectiveHandler.Method.Name))
                    return true;
            }

            return false;
        }
    }
}
