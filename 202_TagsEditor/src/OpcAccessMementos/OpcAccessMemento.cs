/*
 * Reverts a tag's integer OPC access setting during undo and redo. Restore reaches the tag through
 * the saved row index and dot path. It puts the current integer into the memento it returns,
 * writes the stored one, and reselects the row.
 */
using Kernel.Tag;
using Memento;
using System;
using System.Linq;
using TagsEditor.Controls.TagsList;
using TagsEditor.Mementos;
using WPFHelpers.DataVirtualization;

namespace OpcAccessMementos
{
    class OpcAccessMemento : TagMemento
    {
        private int m_Index;
        private int m_State;
        private string m_TN;

        public OpcAccessMemento(int Index, string TN, int State)
        {
            m_Index = Index;
            m_State = State;
            m_TN = TN;
        }

        public override IMemento<VirtualizingCollection<TagWrapper>> Restore(VirtualizingCollection<TagWrapper> TagList)
        {
            TagWrapper wrapper = TagList[m_Index].Data;

            ITag tag = wrapper.GetTagFromTagObject(wrapper.TagObject, m_TN.Split('.').ToList()) as ITag;

            // The returned memento's path is the second '/'-separated segment of the tag name, so
            // "G/T" yields "T".
            OpcAccessMemento tm = new OpcAccessMemento(m_Index, tag.Name.ValueString.Split('/')[1], tag.OPCAccess.ValueInt);
            wrapper.Index = m_Index;
            tag.OPCAccess.ValueInt = m_State;

            bool bOldViewSortMode = false;

            if (wrapper.View.CanReselectInUndoRedo)
            {
                if (wrapper.View.TagList.SelectedItem?.Data != wrapper)
                    bOldViewSortMode = true;

                if (bOldViewSortMode)
                    wrapper.View.SetSelectedProperty(wrapper, false);
            }

            // Called whatever CanReselectInUndoRedo says, so the row is reselected after every
            // restore.
            wrapper.View.SetSelectedItem(wrapper, false);          

            return tm;
        }

    }
}
