/*
 * Handles list box events by id: id 0 applies the configured selection from an index or text
 * expression, id 1 refreshes the displayed value of one tag-bound item, and id 2 rebuilds the list
 * through UpdateGListBox. The selection taken on entry is put back afterwards for every id except
 * 0. Nothing happens until the inner list box exists.
 */
using Graphics.Objects.Properties;
using Kernel.Tag;
using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Controls;
using System.Windows.Markup;
using WPFHelpers.Converters;

namespace Graphics.Objects
{
    partial class GListBox : AbstractGObjectWithActionRotatable, ICloneable, IEventHandler, INumberOfDecimals
    {
        #region ClassMethods

        public void ProcessEvent(IEvent ev)
        {
            if (m_oListBox == null) { return; }

            // Captured before any branch so the selection can be put back at the end for every id
            // except 0, whose branch applies the configured selection.
            int iSelectedIndex = m_oListBox.SelectedIndex;

            if (ev.Id == 0)
            {
                // The index expression wins when it is set and either non-negative or no text
                // expression exists. For example, index "-1" with text "A" selects by text
                // instead.
                if (string.IsNullOrEmpty(SelectedIndex.Expression) == false
                    && (Convert.ToInt32(m_exprSelectedIndex.Expression) >= 0 || string.IsNullOrEmpty(SelectedText.Expression)))
                {
                    // Any negative index becomes -1, which clears the selection.
                    m_oListBox.SelectedIndex = Convert.ToInt32(m_exprSelectedIndex.Expression) >= 0 ? Convert.ToInt32(m_exprSelectedIndex.Expression) : -1;
                }
                else if (string.IsNullOrEmpty(SelectedText.Expression) == false)
                {
                    SetSelectedText();
                }
            }
            else if (ev.Id == 1)
            {
                ItemCollection ic = m_oListBox.Items;

                bool lockWasTaken = false;
                try
                {
                    // The ref overload sets lockWasTaken only once the lock is held, so the
                    // finally block exits only a lock it actually took.
                    Monitor.Enter(ic, ref lockWasTaken);

                    TagItemMatcher matcher = new TagItemMatcher();
                    // A null result from 'as' means Info is not a GListBoxTagItem, and the event
                    // is ignored.
                    matcher.cbTagItem = ev.Info as GListBoxTagItem;
                    if (matcher.cbTagItem != null)
                    {
                        GListBoxRuntimeItem rtItem = new GListBoxRuntimeItem();
                        rtItem.TagName = matcher.cbTagItem.Property;
                        rtItem.Index = matcher.cbTagItem.TagIndex;

                        // Only tag and index pairs registered as dynamic entries are refreshed.
                        if (m_deDynamicEvents.ContainsKey(rtItem))
                        {
                            // When no item's tag matches, the items stay unchanged.
                            ListBoxItem li = m_oListBox.Items.Cast<ListBoxItem>().FirstOrDefault(matcher.MatchesItemTag);

                            if (li != null)
                            {
                                ITagProperty tp = ViewerTagManager.GetTagProperty((string)matcher.cbTagItem.Property, true);

                                if (tp != null)
                                {
                                    object oValue = tp.ValueString;
                                    // Float values are reformatted using NumberOfDecimals, while
                                    // all other types show the raw value string.
                                    if (tp.Type == EnumTagType.Float)
                                    {
                                        oValue = new ExponentialToDoubleConverter().Convert(tp.ValueString, typeof(double),
                                            NumberOfDecimals.Value, CultureInfo.CurrentCulture);
                                    }

                                    li.Content = oValue;
                                }
                            }
                        }
                    }
                }
                finally
                {
                    if (lockWasTaken) Monitor.Exit(ic);
                }
            }
            else if (ev.Id == 2)
            {
                UpdateGListBox();
            }

            // Ids other than 0, 1 and 2 reach this line too, so they only reassign the captured
            // index.
            if (ev.Id != 0) m_oListBox.SelectedIndex = iSelectedIndex;
        }

        #endregion
    }
}
