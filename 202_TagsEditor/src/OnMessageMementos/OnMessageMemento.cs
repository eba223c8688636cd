/*
 * Swaps a boolean tag's on-message text for undo and redo. Restore finds the tag by saved row
 * index and dot path, cast to ITagBool. It creates a memento holding the current text, writes the
 * stored text, reselects the row, and returns that memento.
 */
using Kernel.Tag;
using Memento;
using System;
using System.Linq;
using TagsEditor.Controls.TagsList;
using TagsEditor.Mementos;
using WPFHelpers.DataVirtualization;

namespace OnMessageMementos
{
    class OnMessageMemento : TagMemento
    {
        private int m_Index;
        private string m_State;
        private string m_TN;

        public OnMessageMemento(int Index, string TN, string State)
        {
            m_Index = Index;
            m_State = State;
            m_TN = TN;
        }

        public override IMemento<VirtualizingCollection<TagWrapper>> Restore(VirtualizingCollection<TagWrapper> TagList)
        {
            TagWrapper wrapper = TagList[m_Index].Data;
            ITagBool tag = wrapper.GetTagFromTagObject(wrapper.TagObject, m_TN.Split('.').ToList()) as ITagBool;

            OnMessageMemento tm = new OnMessageMemento(m_Index, m_TN, tag.OnMsg.ValueString);
            tag.OnMsg.ValueString = m_State;

            bool bOldViewSortMode = false;

            if (wrapper.View.CanReselectInUndoRedo)
            {
                // With no row selected, SelectedItem?.Data is null and so differs from wrapper,
                // which sets the flag and clears the property selection.
                if (wrapper.View.TagList.SelectedItem?.Data != wrapper)
                    bOldViewSortMode = true;

                if (bOldViewSortMode)
                    wrapper.View.SetSelectedProperty(wrapper, false);
            }

            wrapper.View.SetSelectedItem(wrapper, false);

            return tm;
        }
    }
}
