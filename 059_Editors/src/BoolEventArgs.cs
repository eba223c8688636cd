/*
 * Event data carrying two flags: a read-only view-changed flag fixed at construction and a
 * tab-clicked flag that handlers may also set afterwards.
 */
using System;

namespace Editors
{
    public class BoolEventArgs : EventArgs
    {
        private bool m_viewChanged;
        private bool m_tabClicked;

        public bool ViewChanged
        {
            get { return m_viewChanged; }
        }

        public bool TabClicked
        {
            get { return m_tabClicked; }
            set { m_tabClicked = value; }
        }

        public BoolEventArgs(bool viewChanged, bool tabClicked = false)
        {
            m_viewChanged = viewChanged;
            m_tabClicked = tabClicked;
        }
    }
}
