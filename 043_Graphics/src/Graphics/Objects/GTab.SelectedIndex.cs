/*
 * Selects a tab in the wrapped TabControl while skipping items that are disabled or hidden,
 * testing each index with IsItemEnabledAt and IsTabItemVisible. ChangeSelectedIndex searches
 * forward only, and RestoreTabSelection searches forward from a default index and then wraps to
 * earlier ones.
 */
using System;
using System.Windows.Controls;

namespace Graphics.Objects
{
    public partial class GTab : AbstractGObjectWithoutAction, ICloneable
    {
        public void ChangeSelectedIndex(int index)
        {
            int num = index;
            while (true)
            {
                // If no usable tab is found from index onward, the current selection stays
                // unchanged; for example, index 2 with tab 2 disabled and tab 3 usable selects 3.
                if (num >= m_oTab.Items.Count)
                {
                    return;
                }

                if (IsItemEnabledAt(num) && IsTabItemVisible(num))
                {
                    break;
                }

                num++;
            }

            m_oTab.SelectedIndex = num;
        }

        public override string getIndex()
        {
            return "tab";
        }

        private void RestoreTabSelection(int defaultSelectedIndex)
        {
            bool flag = false;
            for (int i = defaultSelectedIndex; i < m_oTab.Items.Count; i++)
            {
                flag = IsItemEnabledAt(i) && IsTabItemVisible(i);
                if (flag)
                {
                    m_oTab.SelectedIndex = i;
                    break;
                }
            }

            // The flag is true only when the forward pass set a selection, and a default of zero
            // or less leaves no earlier tabs to try.
            if (flag || defaultSelectedIndex <= 0)
            {
                return;
            }

            for (int num = 0; num < defaultSelectedIndex; num++)
            {
                if (IsItemEnabledAt(num) && IsTabItemVisible(num))
                {
                    m_oTab.SelectedIndex = num;
                    break;
                }
            }
        }

        public TabControl GetPreviewObject()
        {
            _ = base.Component;
            return m_oTab;
        }
    }
}
