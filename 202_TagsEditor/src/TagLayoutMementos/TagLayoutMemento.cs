/*
 * Undoes or redoes a change to a tag's array layout: its dimension, three sizes and the dynamic
 * flag. Restore snapshots the wrapper's current layout and name into a reverse memento. It then
 * clears TView.allowUndoRedo and the wrapper's m_sMessageEnabled, applies the stored dimension
 * and, only if the wrapper accepted it, the sizes and flag. Both flags are set back to true before
 * either return.
 */
using System;
using System.Xml.Serialization;
using Kernel.Alarm;
using TagsEditor;
using Kernel.Helpers;
using Kernel.Tag;
using Memento;
using TagsEditor.Controls.TagsList;
using TagsEditor.Mementos;
using WPFHelpers.DataVirtualization;

namespace TagLayoutMementos
{
    internal class TagLayoutMemento : TagMemento
    {
        int index;
        int dimension;
        int size1;
        int size2;
        int size3;
        bool dynamic;
        object name = "";

        public TagLayoutMemento(int index, int dimension,
            int size1, int size2, int size3, string name, bool dynamic)
        {
            this.index = index;
            this.dimension = dimension;
            this.size1 = size1;
            this.size2 = size2;
            this.size3 = size3;
            this.name = name;
            this.dynamic = dynamic;
        }

        #region IMemento<VirtualizingCollection<TagWrapper>> Members

        /// <summary>
        /// Eseguo l'undo o il redo
        /// </summary>
        /// <param name="tagsColl">La lista dei tag</param>
        public override IMemento<VirtualizingCollection<TagWrapper>> Restore(VirtualizingCollection<TagWrapper> tagsColl)
        {
            TagWrapper tagWr = tagsColl[this.index].Data;
            // Creo il memento inverso
            IMemento<VirtualizingCollection<TagWrapper>> reverseMemento;
            // The snapshot is taken from the wrapper's properties before any of them change, so it
            // always describes the layout being replaced.
            reverseMemento = new TagLayoutMemento(this.index, tagWr.Dimension,
                tagWr.Size1, tagWr.Size2, tagWr.Size3,
                tagWr.Name,
                tagWr.Dynamic);

            // This static flag is shared by every view. It is restored on both return paths, so an
            // exception thrown by a setter below would leave it false.
            TView.allowUndoRedo = false;

            tagWr.m_sMessageEnabled = false;

            tagWr.Index = this.index;
            // Dimension is set before the sizes. The check that follows compares the wrapper's
            // value with the stored one to see whether the assignment took effect.
            tagWr.Dimension = this.dimension;
            // If the tag refused the dimension, recording and messages are switched back on and the
            // reverse record is returned; the sizes are never applied in that case.
            if (tagWr.Dimension != this.dimension)
            {
                TView.allowUndoRedo = true;
                tagWr.m_sMessageEnabled = true;
                return reverseMemento;
            }

            // The sizes are written in order 1, 2, 3 after the dimension is confirmed. Unlike the
            // size mementos, their results are not checked.
            tagWr.Size1 = this.size1;
            tagWr.Size2 = this.size2;
            tagWr.Size3 = this.size3;
            tagWr.Dynamic = this.dynamic;
            tagWr.View.SetSelectedProperty(tagWr, false);
            tagWr.View.SetSelectedItem(tagWr, false);

            TView.allowUndoRedo = true;

            tagWr.m_sMessageEnabled = true;

            return reverseMemento;
        }

        #endregion
    }
}
