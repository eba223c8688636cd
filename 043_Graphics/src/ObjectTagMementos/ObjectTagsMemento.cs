/*
 * Undoes or redoes changes to a user object's tag list by replacing its items with a saved
 * collection. Restore clones the current items into the opposite memento and sets InUndoRedo on
 * both the object and its ObjectTags. It rebuilds the tags from a list copy of the saved items
 * through ResetDic followed by SetEvents, then clears the two flags in reverse order and returns
 * the opposite memento.
 */
using Graphics.Objects;
using Graphics.Objects.Properties;

using Memento;

using System.Linq;

using WPFHelpers.Collections;

namespace ObjectTagMementos
{
    internal class ObjectTagsMemento : Graphics.Mementos.GraphicsMemento
    {
        private int objectIndex;

        private PHIObservableCollectionWpf<ObjectTagItem> tagItems;
        private object childName;

        public ObjectTagsMemento(int objectIndex, PHIObservableCollectionWpf<ObjectTagItem> collection)
        {
            this.objectIndex = objectIndex;
            tagItems = collection;
        }

        public ObjectTagsMemento(int objectIndex, string childName, PHIObservableCollectionWpf<ObjectTagItem> collection)
        {
            this.objectIndex = objectIndex;
            this.childName = childName;
            tagItems = collection;
        }

        public override Memento.IMemento<System.Collections.Generic.List<object>> Restore(System.Collections.Generic.List<object> objects)
        {
            var graphicObject = (IGraphicObject)objects[objectIndex];
            if (graphicObject is GGrouping && !string.IsNullOrEmpty((string)childName))
            {
                graphicObject = ((GGrouping)graphicObject).FindChildByName((string)childName);
            }

            // Cloned before the reset below, so the opposite memento keeps the tags as they are
            // now, not the saved ones about to be applied.
            var currentItems = ((GUserObject)graphicObject).ObjectTags.Items.Clone() as PHIObservableCollectionWpf<ObjectTagItem>;
            // The opposite step keeps the child name, so redoing a child change acts on the child.
            var mem = new ObjectTagsMemento(objectIndex, (string)childName, currentItems);

            ((GUserObject)graphicObject).InUndoRedo = true;
            ((GUserObject)graphicObject).ObjectTags.InUndoRedo = true;

            var dictionary = new System.Collections.Generic.Dictionary<string, string>();
            foreach (var otItem in tagItems)
            {
                dictionary.Add(otItem.Name, otItem.Value);
            }
            ((GUserObject)graphicObject).ObjectTags.ResetDic(tagItems.ToList(), graphicObject, true);
            ((GUserObject)graphicObject).ObjectTags.SetEvents();

            ((GUserObject)graphicObject).ObjectTags.InUndoRedo = false;
            ((GUserObject)graphicObject).InUndoRedo = false;

            // Restoring the returned memento applies the cloned items, so undo and redo alternate
            // between the two collections.
            return mem;
        }

    }
}
