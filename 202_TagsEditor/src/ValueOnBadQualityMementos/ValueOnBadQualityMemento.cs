/*
 * Restores a tag's value-on-bad-quality flag for undo and redo. Restore looks the tag up by saved
 * row index and dot path, then builds the inverse memento from the current flag, with a path taken
 * from the tag name. It writes the stored flag and reselects the row, clearing the property
 * selection first when a different row or none was selected.
 */
using Kernel;
using Kernel.Helpers;
using Kernel.Tag;
using Memento;
using System;
using System.Linq;
using TagsEditor.Controls.TagsList;
using TagsEditor.Mementos;
using TagsEditor.PropertyObjects;
using WPFHelpers.DataVirtualization;

namespace ValueOnBadQualityMementos
{
    class ValueOnBadQualityMemento : TagMemento
    {
        private int m_Index;
        private bool m_Value;
        private string m_TN;

        public ValueOnBadQualityMemento(int Index, string TN, bool Value)
        {
            m_Index = Index;
            m_Value = Value;
            m_TN = TN;
        }

        public override IMemento<VirtualizingCollection<TagWrapper>> Restore(VirtualizingCollection<TagWrapper> TagList)
        {
            TagWrapper wrapper = TagList[m_Index].Data;

            ITag tag = wrapper.GetTagFromTagObject(wrapper.TagObject, m_TN.Split('.').ToList()) as ITag;

            // Name text "G/T" gives the path "T"; a name without '/' makes the [1] index throw
            // IndexOutOfRangeException.
            ValueOnBadQualityMemento tm = new ValueOnBadQualityMemento(m_Index, tag.Name.ValueString.Split('/')[1], tag.ValueOnBadQuality.ValueBool);
            wrapper.Index = m_Index;
            tag.ValueOnBadQuality.ValueBool = m_Value;

            bool bOldViewSortMode = false;

            // Reading SelectedItem allows for no row being selected; the cast result is
            // dereferenced only when a row is selected.
            if (wrapper.View.CanReselectInUndoRedo)
            {
                if (wrapper.View.TagList.SelectedItem == null || wrapper.View.TagList.SelectedItem.Data != wrapper)
                    bOldViewSortMode = true;

                if (bOldViewSortMode)
                    wrapper.View.SetSelectedProperty(wrapper, false);
            }

            // Runs even when CanReselectInUndoRedo is false.
            wrapper.View.SetSelectedItem(wrapper, false);

            return tm;
        }
    }
}
