/*
 * Detaches driver items from their tags and forwards undo/redo for the driver view. BuildCommUri
 * builds a driver item's communication URI from the server type, this document's full name and the
 * item's Item. RemoveComm resolves the item's tag through its tag manager and clears that tag's
 * communication binding. It queues the changed manager in managersToSave and the changed tag in
 * tagsToUpdateView. Undo and Redo delegate to undoRedoHistory, mark the document dirty, then drop
 * empty rows and prepare a fresh new item.
 */
using Kernel;
using Kernel.Tag;
using WPFHelpers;
using WPFHelpers.Collections;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Threading;
using Kernel.Helpers.Drivers;
using Kernel.Helpers;
using WPFHelpers.Dialogs;
using System.Windows.Controls;
using Editors;

namespace DriverEditor
{
    /// <summary>
    /// Interaktionslogik für DriverView.xaml
    /// </summary>
    public partial class DriverView : ScrollViewer, IView
    {
        private ICommURI BuildCommUri(IDriverItem driverItem)
        {
            ICommURI driverURI = new CommURI("");
            driverURI.Server = ServerType.Driver.ToString();
            driverURI.Group = m_oDocument.FullNameDocument;

            // The property-changed handler is detached while Item is read and attached again
            // before the URI is returned.
            driverItem.UnregisterOnPropertyChanged(OnItemPropertyChanged);
            driverURI.Item = driverItem.Item;
            driverItem.RegisterOnPropertyChanged(OnItemPropertyChanged);
            return driverURI;
        }

        public void RemoveComm(IDriverItem oItem)
        {
            if (oItem == null)
                return;

            string tagToDelete = string.Empty;

            // A non-empty OldTag wins over Tag, so with OldTag "A" and Tag "B" the binding of "A"
            // is cleared.
            if (string.IsNullOrEmpty(oItem.OldTag))
                tagToDelete = oItem.Tag;
            else
                tagToDelete = oItem.OldTag;

            GeneralTagEnumerator generalTagEnumerator = new GeneralTagEnumerator("@" + tagToDelete, null);

            ITag tagToUpdate = null;
            TagManager isUDT = null;
            string mensagem = null;

            // If the enumerator yields nothing, the user is told and nothing is changed.
            if (!generalTagEnumerator.MoveNext())
            {
                mensagem = "The tag \"" + tagToDelete + "\" requires a property to this operation";
                CustomMessageBox.Show(MockHelper.Mock.MainWindow, mensagem, "Tag is UDT");
                generalTagEnumerator.Dispose();
                return;
            }

            // The manager lookup is retried on the main tag name without its leading "@".
            isUDT = TagManager.GetManagerFromTagName(generalTagEnumerator.Current.MainTag);
            if (isUDT == null && generalTagEnumerator.Current.MainTag.StartsWith("@"))
            {
                isUDT = TagManager.GetManagerFromTagName(generalTagEnumerator.Current.MainTag.Substring(1));
            }

            // Without a manager there is nothing to update, so the method returns without a
            // message.
            if (isUDT == null)
            {
                generalTagEnumerator.Dispose();
                return;
            }

            tagToUpdate = isUDT.GetTag(tagToDelete, false);
            // A dummy result is retried with the item's Tag minus its leading "@", but only when
            // Tag starts with "@".
            if (Kernel.Tag.TagManager.IsDummyTag(tagToUpdate) && oItem.Tag.StartsWith("@"))
            {
                tagToUpdate = isUDT.GetTag(oItem.Tag.Substring(1), false);
            }

            // Still a dummy: the enumerator's current match is looked up as a DynamicVector, and
            // only that vector's Comm is reset.
            if (Kernel.Tag.TagManager.IsDummyTag(tagToUpdate))
            {
                DynamicVector itemTest = generalTagEnumerator.FindTag(generalTagEnumerator.Current) as DynamicVector;

                if (itemTest != null)
                {
                    using (ICommURI uri = new CommURI(""))
                    {
                        itemTest.Comm = uri.Uri;

                        // managersToSave is keyed by manager name and tagsToUpdateView is checked
                        // first, so each manager and each tag is queued once.
                        if (!managersToSave.ContainsKey(isUDT.Name))
                            managersToSave.Add(isUDT.Name, isUDT);

                        if (!tagsToUpdateView.Contains(itemTest))
                            tagsToUpdateView.Add(itemTest);
                    }
                }

                generalTagEnumerator.Dispose();
                return;
            }

            // A tag's binding is cleared only when its URI group is this document, so bindings
            // owned by other documents stay untouched.
            if (Document.FullNameDocument == tagToUpdate.CommUri.Group)
            {
                using (ICommURI uriDummy = new CommURI(""))
                {
                    tagToUpdate.Comm.Value = "";
                    tagToUpdate.CommUri.Uri = uriDummy.Uri;
                }

                if (!managersToSave.ContainsKey(isUDT.Name))
                    managersToSave.Add(isUDT.Name, isUDT);

                if (!tagsToUpdateView.Contains(tagToUpdate))
                    tagsToUpdateView.Add(tagToUpdate);
            }

            // Every return path disposes the enumerator.
            generalTagEnumerator.Dispose();
        }

        public int UndoCount
        {
            get
            {
                return this.undoRedoHistory.UndoCount;
            }
        }

        public int RedoCount
        {
            get 
            {
                return this.undoRedoHistory.RedoCount;
            }
        }

        public void Undo()
        {
            // The history's dirty tracking is reset against the document after the undo, while the
            // document itself stays marked dirty.
            if (this.undoRedoHistory.CanUndo)
            {
                this.undoRedoHistory.Undo();
                this.m_oDocument.IsDirty = true;
                this.undoRedoHistory.ClearIsDirty(this.m_oDocument);
            }

            // Empty-row cleanup and new-item preparation run even when there was nothing to undo.
            this.RemoveEmptyItems();
            this.PrepareNewItem(null);
        }

        public void Redo()
        {
            if (this.undoRedoHistory.CanRedo)
            {
                this.undoRedoHistory.Redo();
                this.m_oDocument.IsDirty = true;

                this.RemoveEmptyItems();
            }

            // Cleanup and new-item preparation also run when there was nothing to redo.
            this.RemoveEmptyItems();
            this.PrepareNewItem(null);
        }

        public void RemoveEmptyItems()
        {
            // Items for which PrepareNewItem returns true are collected first and removed in one
            // call after the loop, so Items is not modified while it is being enumerated.
            List<IDriverItem> itemsForRemoval = new List<IDriverItem>();
            foreach (IDriverItem item in Items)
            {
                if (this.PrepareNewItem(item))
                    itemsForRemoval.Add(item);
            }

            if (itemsForRemoval.Count > 0)
            {
                this.RemoveItems(itemsForRemoval, false, false);
            }
        }
    }
}
