/*
 * Reverts a tag's initial value string during undo and redo. Restore finds the row by its saved
 * index and follows the dot-separated tag path to the tag. It swaps in the stored string,
 * reselects the row in the view, and returns a memento holding the string it overwrote.
 */
using Kernel.Tag;
using Memento;
using System;
using System.Linq;
using TagsEditor.Controls.TagsList;
using TagsEditor.Mementos;
using WPFHelpers.DataVirtualization;

namespace InitialValueMementos
{
    class InitialValueMemento : TagMemento
    {
        private int m_Index;
        private string m_State;
        private string m_TN;

        public InitialValueMemento(int Index, string TN, string State)
        {
            m_Index = Index;
            m_State = State;
            m_TN = TN;
        }

        public override IMemento<VirtualizingCollection<TagWrapper>> Restore(VirtualizingCollection<TagWrapper> TagList)
        {
            TagWrapper wrapper = TagList[m_Index].Data;

            // A path such as "A.B" is passed as the list ["A", "B"].
            ITag tag = wrapper.GetTagFromTagObject(wrapper.TagObject, m_TN.Split('.').ToList()) as ITag;

            InitialValueMemento tm = new InitialValueMemento(m_Index, m_TN, tag.InitialValue.ValueString);
            tag.InitialValue.ValueString = m_State;

            bool bOldViewSortMode = false;

            if (wrapper.View.CanReselectInUndoRedo)
            {
                DataWrapper<TagWrapper> selected = wrapper.View.TagList.SelectedItem;
                // With no row selected, selected is null and the flag stays false, so the property
                // selection is left alone.
                if (selected != null && selected.Data != wrapper)
                    bOldViewSortMode = true;

                if (bOldViewSortMode)
                    wrapper.View.SetSelectedProperty(wrapper, false);
            }

            wrapper.View.SetSelectedItem(wrapper, false);

            return tm;
        }

    }
}
