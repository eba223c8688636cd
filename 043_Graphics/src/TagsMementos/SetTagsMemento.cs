/*
 * Undoes or redoes a change to the list of tags a button sets. Restore finds the button by index,
 * or by child name inside a group, and puts a copy of its current items into a new memento. It
 * then replaces the items with the stored collection while InUndoRedo is raised and returns the
 * new memento as the inverse step.
 */
using System.Collections.Generic;
using Graphics.Mementos;
using Graphics.Objects;
using Graphics.Objects.Properties;
using WPFHelpers.Collections;
using Memento;

namespace TagsMementos
{

    internal class SetTagsMemento : GraphicsMemento
    {
        private readonly int graphicsElementIndex;
        private readonly string childObjectname;
        /// <summary>
        /// Kept as the reference passed in; Restore gives the inverse memento the result of
        /// CloneItems rather than the button's SetTags object.
        /// </summary>
        private readonly PHIObservableCollectionWpf<TagToSet> tagsCollection;

        public SetTagsMemento(int graphicsElementIndex, PHIObservableCollectionWpf<TagToSet> collection)
        {
            this.graphicsElementIndex = graphicsElementIndex;
            this.tagsCollection = collection;
        }

        public SetTagsMemento(int graphicsElementIndex, string childObjectName, PHIObservableCollectionWpf<TagToSet> collection) : this(graphicsElementIndex, collection)
        {
            this.childObjectname = childObjectName;
        }


        public override IMemento<List<object>> Restore(List<object> graphicsElementList)
        {
            IGraphicObject graphicsObject = (IGraphicObject)graphicsElementList[graphicsElementIndex];


            if (graphicsObject is GGrouping && !string.IsNullOrEmpty(childObjectname) )
            {
                graphicsObject = ((GGrouping)graphicsObject).FindChildByName(childObjectname);
            }

            // Taken before UpdateItems so the inverse memento holds the items being replaced; the
            // cast throws unless the object is a GButton.
            var myOldCollection = ((GButton)graphicsObject).SetTags.CloneItems();

            IMemento<List<object>> graphicsElementMemento = null;
            if (string.IsNullOrEmpty(childObjectname))
            {
                graphicsElementMemento = new SetTagsMemento(graphicsElementIndex, myOldCollection);
            }
            else
            {
                graphicsElementMemento = new SetTagsMemento(graphicsElementIndex, childObjectname, myOldCollection);
            }


            ((GButton)graphicsObject).SetTags.InUndoRedo = true;
            ((GButton)graphicsObject).SetTags.UpdateItems(tagsCollection);
            ((GButton)graphicsObject).SetTags.InUndoRedo = false;

            return graphicsElementMemento;
				
        }


    }
}
