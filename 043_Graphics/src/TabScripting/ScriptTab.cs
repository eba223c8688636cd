/*
 * Lets scripts drive a tab control: FontColor reads and writes the tab's foreground as a hex
 * string on the component's dispatcher thread, and the index-based methods change one tab item's
 * visibility or enabled state. Those methods also keep the item's config in step by replacing its
 * logical expression with a constant.
 */
using Graphics.Objects;
using Graphics.Objects.ScriptObjects;
using System;
using System.Windows;
using System.Windows.Media;

namespace TabScripting
{
    [SingleAddon()]
    [Displayable(false)]
    class ScriptTab : ScriptAbstracGObject, ITab
    {
        private Graphics.Objects.GTab m_oTab;

        public ScriptTab(Graphics.Objects.GTab aTab_) : base(aTab_)
        {
            m_oTab = aTab_;
        }
        public string FontColor
        {
            get
            {
                return m_oTab.Component.Dispatcher.Invoke(() =>
                {
                try
                {
                    BrushConverter bc = new BrushConverter();
                    // The converter renders a solid brush as "#AARRGGBB"; dropping the first three
                    // characters removes the alpha, so "#FFFF0000" becomes "#FF0000".
                    string color = (bc.ConvertTo(m_oTab.m_oTab.Foreground, typeof(string))) as string;
                    if(color.Length >3)
                        color = "#" + color.Substring(3);
                    return color;
                }
                catch (Exception ex)
                {
                }
                // Any conversion failure yields an empty string rather than an exception.
                return "";
                });
            }
            set
            {
                m_oTab.Component.Dispatcher.Invoke(() =>
                {
                    try
                    {
                        BrushConverter bc = new BrushConverter();
                        // Accepts whatever text BrushConverter parses; any parse failure is
                        // swallowed, leaving the current foreground unchanged.
                        SolidColorBrush mycolor = bc.ConvertFromString(value) as SolidColorBrush;
                        m_oTab.SetForeground(mycolor);
                    }
                    catch (Exception e)
                    {
                    }
                });
            }
        }

        public void SetVisibility(int aIndex_, bool aVisible_)
        {
            // An index at or past the item count is ignored without error.
            if (m_oTab.TabConfig.ColumnsFields.Count <= aIndex_)
                return;
            m_oTab.setVisibility(aIndex_, aVisible_);
            // The whole tab control's visibility is refreshed after the item changes.
            m_oTab.SetTabControlVisibility();
            var vTabItem = m_oTab.TabConfig.ColumnsFields[aIndex_];
            // An item with a logical expression gets the constant "1" or "0" matching the
            // requested state.
            if (vTabItem.IsVisible.LogicalExpr != null)
                vTabItem.IsVisible.Expression = aVisible_ ? "1" : "0";
        }

        public void SetIsEnabled(int aIndex_, bool aEnabled_)
        {
            if (m_oTab.TabConfig.ColumnsFields.Count <= aIndex_)
                return;
            m_oTab.setIsEnabled(aIndex_, aEnabled_);
            var vTabItem = m_oTab.TabConfig.ColumnsFields[aIndex_];

            if (vTabItem.IsEnabled.LogicalExpr != null)
                vTabItem.IsEnabled.Expression = aEnabled_ ? "1" : "0";
        }

        public void ChangeSelectedIndex(int Index_)
        {
            m_oTab.ChangeSelectedIndex(Index_);
        }

        public bool IsTabVisible(int Index_)
        {
           return m_oTab.IsTabItemVisible(Index_);
        }
    }
}
