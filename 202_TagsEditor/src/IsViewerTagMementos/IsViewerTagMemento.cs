/*
 * Undoes and redoes a change to a tag's viewer-tag flag. Restore locates the tag by saved row
 * index and dot-separated path, records its current flag in a new memento, and writes the stored
 * flag. It then reselects the row and copies the flag into the property panel object when that
 * object is a TPropertyTag.
 */
using Kernel.Tag;
using Memento;
using System;
using System.Linq;
using TagsEditor.Controls.TagsList;
using TagsEditor.Mementos;
using TagsEditor.PropertyObjects;
using WPFHelpers.DataVirtualization;

namespace IsViewerTagMementos
{
    class IsViewerTagMemento : TagMemento
    {
        private int m_Index;
        private bool m_State;
        private string m_TN;

        public IsViewerTagMemento(int Index, string TN, bool State)
        {
            m_Index = Index;
            m_State = State;
            m_TN = TN;
        }

        public override IMemento<VirtualizingCollection<TagWrapper>> Restore(VirtualizingCollection<TagWrapper> TagList)
        {
            TagWrapper wrapper = TagList[m_Index].Data;

            ITag tag = wrapper.GetTagFromTagObject(wrapper.TagObject, m_TN.Split('.').ToList()) as ITag;

            // The new memento's path is the segment after the first '/' in the tag name, so "G/T"
            // gives "T". A name with no '/' makes the [1] index throw.
            IsViewerTagMemento tm = new IsViewerTagMemento(m_Index, tag.Name.ValueString.Split('/')[1], tag.IsViewerTag);
            wrapper.Index = m_Index;
            tag.IsViewerTag = m_State;

            bool bOldViewSortMode = false;

            if (wrapper.View.CanReselectInUndoRedo)
            {
                if (wrapper.View.TagList.SelectedItem?.Data != wrapper)
                    bOldViewSortMode = true;

                if (bOldViewSortMode)
                    wrapper.View.SetSelectedProperty(wrapper, false);
            }

            wrapper.View.SetSelectedItem(wrapper, false);

            if (wrapper.View.SelectedTProperty is TPropertyTag)
                (wrapper.View.SelectedTProperty as TPropertyTag).IsViewerTag.Value = m_State;

            return tm;
        }

    }
}
