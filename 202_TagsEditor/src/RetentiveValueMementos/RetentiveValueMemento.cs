/*
 * Undoes and redoes a change to a tag's retentive-value flag. Restore resolves the tag from the
 * saved row index and the dot-separated path m_TN. It returns a memento carrying the flag it is
 * about to replace, writes the stored flag, and reselects the row.
 */
using Kernel.Tag;
using Memento;
using System;
using System.Linq;
using TagsEditor.Controls.TagsList;
using TagsEditor.Mementos;
using WPFHelpers.DataVirtualization;

namespace RetentiveValueMementos
{
    class RetentiveValueMemento : TagMemento
    {
        private int m_Index;
        private bool m_State;
        private string m_TN;

        public RetentiveValueMemento(int Index, string TN, bool State)
        {
            m_Index = Index;
            m_State = State;
            m_TN = TN;
        }

        public override IMemento<VirtualizingCollection<TagWrapper>> Restore(VirtualizingCollection<TagWrapper> TagList)
        {
            TagWrapper wrapper = TagList[m_Index].Data;
            ITag tag = wrapper.GetTagFromTagObject(wrapper.TagObject, m_TN.Split('.').ToList()) as ITag;

            // The same path m_TN is passed on, so undo and redo address the same tag.
            RetentiveValueMemento tm = new RetentiveValueMemento(m_Index, m_TN, tag.RetentiveValue.ValueBool);
            tag.RetentiveValue.ValueBool = m_State;

            bool bOldViewSortMode = false;

            if (wrapper.View.CanReselectInUndoRedo)
            {
                if (wrapper.View.TagList.SelectedItem?.Data != wrapper)
                    bOldViewSortMode = true;

                // The property selection is cleared before reselecting only when another row, or
                // none, is selected.
                if (bOldViewSortMode)
                    wrapper.View.SetSelectedProperty(wrapper, false);
            }

            wrapper.View.SetSelectedItem(wrapper, false);

            return tm;
        }

    }
}
