/*
 * Undoes or redoes a change to a document's screen tag list by swapping whole collections. Restore
 * clones the current items into an inverse memento. It then replaces the items with the stored
 * collection and calls SetEvents, all while the document is flagged as in undo/redo.
 */
using System.Collections.Generic;
using System.Windows;
using Graphics.Mementos;
using Graphics.Objects.Properties;
using WPFHelpers.Collections;
using Memento;

namespace ScreenTagsUndo
{
    class ScreenTagsMemento : GraphicsMemento
    {
        private int _indexInMemento = 0;
        /// <summary>
        /// Kept by reference as passed in; Restore hands this same instance to SetCollection.
        /// </summary>
        private PHIObservableCollectionWpf<ScreenTagItem> _screenTagsItemsOld = null;

        public ScreenTagsMemento(int indexInMemento, PHIObservableCollectionWpf<ScreenTagItem> screenTagsItemsOld)
        {
            _indexInMemento = indexInMemento;
            _screenTagsItemsOld = screenTagsItemsOld;
        }


        #region IMemento Members
        public override IMemento<List<object>> Restore(List<object> GraphicObjList)
        {
            Graphics.GDocument gDoc = (Graphics.GDocument)GraphicObjList[_indexInMemento];
            // Cloned before SetCollection runs, so the inverse memento keeps the items as they
            // were.
            PHIObservableCollectionWpf<ScreenTagItem> screenTagsItemsOld = gDoc.ScreenTags.Items.Clone() as PHIObservableCollectionWpf<ScreenTagItem>;
            IMemento<List<object>> memento = new ScreenTagsMemento(_indexInMemento, screenTagsItemsOld);

            //Restore
            gDoc.InUndoRedo = true;
            gDoc.ScreenTags.Items.SetCollection(_screenTagsItemsOld);
            // Runs only after the new items are in place.
            gDoc.ScreenTags.SetEvents();
            gDoc.InUndoRedo = false;

            return memento;
        }

        #endregion
    }
}
