/*
 * Undoes a change to the alarm-history settings of one alarm item on one tag. Restore finds the
 * tag's wrapper by its position in the collection and takes the alarm item at the saved index. It
 * stores that item's current save flag and days-to-keep in a new AlarmHistoryMemento, then writes
 * back the saved values and returns the new memento as the inverse.
 */
using TagsEditor.Controls;
using TagsEditor.Mementos;

namespace DescriptionMementos
{
    class AlarmHistoryMemento : TagMemento
    {
        #region Member Data...

        /// <summary>
        /// Position of the tag in the collection passed to Restore.
        /// </summary>
        int m_nTag;
        int m_nIndex;
        bool m_bExpiration;
        string m_sDaysToKeep;

        #endregion

        #region Constructors...

        public AlarmHistoryMemento(int nTag, int nIndex, bool bExpiration, string sDaysToKeep)
        {
            // Save the tag...
            m_nTag = nTag;

            // Save the index...
            m_nIndex = nIndex;

            // Save off the history configuration before we change it...
            m_bExpiration = bExpiration;
            m_sDaysToKeep = sDaysToKeep;
        }

        #endregion

        #region Methods...

        public override Memento.IMemento<WPFHelpers.DataVirtualization.VirtualizingCollection<TagsEditor.Controls.TagsList.TagWrapper>> Restore(WPFHelpers.DataVirtualization.VirtualizingCollection<TagsEditor.Controls.TagsList.TagWrapper> oCollection)
        {
            // The collection is indexed before any check, so m_nTag must be a valid position in
            // it.
            TagsEditor.Controls.TagsList.TagWrapper oWrapper = oCollection[m_nTag].Data;

            // Left null when the index is negative or past the item count, or when the view is
            // missing. For example, m_nIndex 3 with 3 items returns null.
            Memento.IMemento<WPFHelpers.DataVirtualization.VirtualizingCollection<TagsEditor.Controls.TagsList.TagWrapper>> oMemento = null;

            // Make sure the view is valid...
            if (m_nIndex >= 0 && oWrapper.View != null && oWrapper.View.AlarmView != null && oWrapper.View.AlarmView.Items.Count > m_nIndex)
            {
                // Get the alarm item...
                TagAlarmItem oAlarmItem = oWrapper.View.AlarmView.Items[m_nIndex];

                // Save off the restore information...
                oMemento = new AlarmHistoryMemento(m_nTag, m_nIndex, oAlarmItem.SaveAlarmHistory, oAlarmItem.DaysToKeep);

                // Set teh property...
                oAlarmItem.SaveAlarmHistory = m_bExpiration;
                oAlarmItem.DaysToKeep = m_sDaysToKeep.ToString();
            }

            return oMemento;
        }

        #endregion
    }
}
