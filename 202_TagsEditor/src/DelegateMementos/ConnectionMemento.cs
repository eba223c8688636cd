/*
 * Records a view's alarm-history save type and selected connection so that an undo can put them
 * back. Restore first captures the view's current selections in a new ConnectionMemento. It then
 * reapplies the saved ones and returns the new memento, so the undo can itself be reversed.
 */
using System;
using TagsEditor;
using TagsEditor.Controls;
using TagsEditor.Mementos;

namespace DelegateMementos
{
    class ConnectionMemento : TagMemento
    {
        #region Member Data...

        int m_nSaveType;
        /// <summary>
        /// Held as an object, but the constructor only ever sets it from a string, which Restore
        /// casts back.
        /// </summary>
        object m_oExpiration;
        TView m_oView;

        #endregion

        #region Constructors...

        public ConnectionMemento(TView oView, int nSaveType, string strExpiration)
        {
            // Save off the view...
            m_oView = oView;

            // Save off the history configuration before we change it...
            m_nSaveType = nSaveType;
            m_oExpiration = strExpiration;
        }

        #endregion

        #region Methods...

        // Undo action... 
        public override Memento.IMemento<WPFHelpers.DataVirtualization.VirtualizingCollection<TagsEditor.Controls.TagsList.TagWrapper>> Restore(WPFHelpers.DataVirtualization.VirtualizingCollection<TagsEditor.Controls.TagsList.TagWrapper> oCollection)
        {
            // Stays null when the view or its alarm-history property is missing, so the caller
            // gets no inverse memento.
            Memento.IMemento<WPFHelpers.DataVirtualization.VirtualizingCollection<TagsEditor.Controls.TagsList.TagWrapper>> oMemento = null;

            // Make sure the view is valid...
            if (this.m_oView != null && this.m_oView.m_oAlarmHistoryProperty != null)
            {
                // Create the memento first since we will change the index...
                oMemento = new ConnectionMemento(this.m_oView, this.m_oView.m_oAlarmHistoryProperty.SaveType.SelectedIndex, this.m_oView.m_oAlarmHistoryProperty.ConnectionItem.SelectedIndex >= 0 ?
                        this.m_oView.m_oAlarmHistoryProperty.ConnectionItem.Options[this.m_oView.m_oAlarmHistoryProperty.ConnectionItem.SelectedIndex] :
                        "");

                // Restore the selection...
                this.m_oView.m_oAlarmHistoryProperty.SaveType.SelectedIndex = m_nSaveType;
                // The connection is found by its saved text rather than by a stored index, and
                // whatever index this lookup yields is what ConnectionItem selects.
                int nIndex = this.m_oView.m_oAlarmHistoryProperty.ConnectionItem.Options.IndexOf((string)m_oExpiration);
                this.m_oView.m_oAlarmHistoryProperty.SaveType.SelectedIndex = m_nSaveType;
                this.m_oView.m_oAlarmHistoryProperty.ConnectionItem.SelectedIndex = nIndex;
            }

            return oMemento;
        }

        #endregion
    }
}
