/*
 * Restores a dynamic vector's communication URI for undo and redo. Restore writes the stored URI
 * string into the tag at the saved list index. It returns a new memento holding the URI it
 * replaced, so applying that memento reverses this one.
 */
using Kernel;
using Kernel.Helpers;
using Kernel.Tag;
using Memento;
using System;
using TagsEditor.Controls.TagsList;
using TagsEditor.Mementos;
using WPFHelpers;
using WPFHelpers.DataVirtualization;

namespace DynamicVectorCommMementos
{
    internal class DynamicVectorCommMemento : TagMemento
    {
        private int m_Index;
        private string m_State;

        public DynamicVectorCommMemento(int Index, string State)
        {
            m_Index = Index;
            m_State = State;
        }

        public override IMemento<VirtualizingCollection<TagWrapper>> Restore(VirtualizingCollection<TagWrapper> TagList)
        {
            TagWrapper wrapper = TagList[m_Index].Data;
            DynamicVector dyn = wrapper.RawTagObject() as DynamicVector;
            // Built before the assignment below, so the returned memento holds the old URI rather
            // than the restored one.
            DynamicVectorCommMemento tm = new DynamicVectorCommMemento(m_Index, dyn.CommUri.Uri);
            wrapper.Index = m_Index;
            ICommURI uri = new CommURI(m_State);
            dyn.Comm = uri.Uri;

            wrapper.View.SetSelectedProperty(wrapper, false);
            wrapper.View.SetSelectedItem(wrapper, false);

            return tm;
        }
    }
}
