/*
 * Holds the state behind a combo-style property: a list of option strings, a selected index and an
 * enabled flag. Each setter reports its property name through SetChanged from the base container.
 * A new instance starts enabled, with no option list and index 0. Dispose empties the option list
 * and drops it.
 */
using Editors;
using System.Collections.Generic;

namespace TagsEditor.PropertyObjects
{
    public class TCombo : AbstractPropertyContainer
    {

        private List<string> m_Options;

        private int m_SelectedIndex;

        private bool m_IsEnabled;

        [HideProperty]
        public virtual List<string> Options
        {
            get
            {
                return m_Options;
            }
            set
            {
                m_Options = value;
                // This runs on every assignment, even when the same list is set again, while the
                // other two setters notify only on a real change.
                SetChanged("Options");
            }
        }

        [HideProperty]
        public virtual int SelectedIndex
        {
            get
            {
                return m_SelectedIndex;
            }
            set
            {
                // The value is not checked against the Options count, so any int is stored,
                // including -1.
                if (m_SelectedIndex != value)
                {
                    m_SelectedIndex = value;
                    SetChanged("SelectedIndex");
                }
            }
        }

        [HideProperty]
        public virtual bool IsEnabled
        {
            get
            {
                return m_IsEnabled;
            }
            set
            {
                if (m_IsEnabled != value)
                {
                    m_IsEnabled = value;
                    SetChanged("IsEnabled");
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (_disposed)
                return;

            if (disposing && m_Options != null)
            {
                // Clear empties the list object itself, so any other holder of this same instance
                // also sees it empty.
                m_Options.Clear();
                m_Options = null;
            }

            base.Dispose(disposing);
        }

        public TCombo()
        {
            m_IsEnabled = true;
        }

    }
}
