/*
 * Routes property-change notifications from the tab control's settings objects to updates of the
 * displayed tabs. The handler checks which owned object raised the event: the tab config, scroll
 * flags, layout settings, font, brushes, brush expressions, per-column expressions or cache.
 * Depending on the sender, it rebuilds the tabs with BuildTabs, pushes a brush straight onto
 * m_oTab or its items, and records the change with SetChanged under a name for that property.
 * While IsSubscribed is true, several branches update the live items instead of rebuilding.
 * Unmatched senders fall through to the base ProcessPropertyChanged.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Xml.Serialization;

using ConfigSuite;
using ConfigSuite.AttributeHelper;
using Kernel;


using TagsGroupEditor;

namespace Graphics.Objects
{
    public partial class GTab : AbstractGObjectWithoutAction, ICloneable
    {
        #region | Methods |

        #region Event ProcessPropertyChanged

        /// <summary>
        /// The sender is compared by reference against each owned field in turn. The property name
        /// only matters for the early exits and inside the config branch.
        /// </summary>
        private void HandleSourcePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            #region Local variables

            TabEnabledComparer comparer;
            GTabItem column;
            Brush tmpbackground;
            int index;

            #endregion

            // The comparer carries the sender so that, in the GExpr branch, ColumnsFields.Find can
            // locate the column owning that expression.
            comparer = new TabEnabledComparer();
            comparer.comparand = sender;

            // Before a component is attached, no notification has any effect.
            if (_component == null)
                return;

            // These three property names are ignored whatever the sender is.
            if (e.PropertyName == "IsCommonPropertyEqual")
                return;

            if (e.PropertyName == "AllowColumnConfig")
                return;

            if (e.PropertyName == "GroupBoxVisibility")
                return;

            if (sender == config)
            {
                // A ColumnsFields change reloads the items only while not subscribed, and
                // execution then continues into the rebuild below.
                if (e.PropertyName == "ColumnsFields" && !IsSubscribed)
                {
                    LoadTabItems();
                }

                // Selection changes exit before any rebuild, so switching tabs never marks the
                // config as changed.
                if (e.PropertyName == "SelectedItem" || e.PropertyName == "SelectedIndex")
                    return;

                // When subscribed, the existing items are updated in place. Otherwise the tabs are
                // rebuilt and TabConfig is flagged.
                if (IsSubscribed)
                {
                    UpdateItemStates();
                }
                else
                {
                    BuildTabs();
                    SetChanged("TabConfig");
                }
            }
            else if (sender == m_bHorizontalScroll)
            {
                SetChanged("HorizontalScroll");
            }
            else if (sender == m_bVerticalScroll)
            {
                SetChanged("VerticalScroll");
            }
            else if (sender == orientationCombo)
            {
                BuildTabs();
                SetChanged("Orientation");
            }
            else if (sender == buttonCornerRadius)
            {
                BuildTabs();
                SetChanged("CornerRadius");
            }
            else if (sender == spacing)
            {
                BuildTabs();
                SetChanged("Spacing");
            }
            else if (sender == formatFont)
            {
                // The font family is copied onto the control before the rebuild, so the rebuilt
                // tabs see it.
                m_oTab.FontFamily = formatFont.GetFontFamily();
                BuildTabs();
                SetChanged("Format");
            }
            else if (sender == foregroundBrush)
            {
                // At runtime the brush goes onto each header that is a TextBlock; in the editor it
                // goes onto the whole control. Both paths then rebuild.
                if (ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
                {
                    foreach (TabItem item in tabItems)
                    {
                        if (item.Header is TextBlock)
                        {
                            ((TextBlock)item.Header).Foreground = foregroundBrush.SelectedBrush;
                        }
                    }
                }
                else
                {
                    m_oTab.Foreground = foregroundBrush.SelectedBrush;
                }

                BuildTabs();
                SetChanged("Foreground");
            }
            else if (sender == foregroundBrush.Expression)
            {
                // The expression result is applied only when subscribed and dynamic. A null brush
                // leaves the headers and DynamicChanged untouched, but SetChanged still runs.
                if (IsSubscribed && foregroundBrush.IsDynamic)
                {
                    tmpbackground = foregroundBrush.ConvertToBrush(true);

                    if (tmpbackground != null)
                    {
                        foreach (TabItem item in tabItems)
                        {
                            if (item.Header is TextBlock)
                            {
                                ((TextBlock)item.Header).Foreground = tmpbackground;
                            }
                        }

                        foregroundBrush.DynamicChanged = true;
                    }
                }

                SetChanged("Foreground.Expression");
            }
            else if (sender == backgroundBrush)
            {
                m_oTab.Background = backgroundBrush.SelectedBrush;
                // The GIF background is created after Background is assigned, using the control as
                // the target.
                backgroundBrush.CreateGifBackground(m_oTab);
                BuildTabs();
                SetChanged("Background");
            }
            else if (sender == backgroundBrush.Expression)
            {
                // Unlike the foreground case, this needs no subscription. It walks m_oTab.Items
                // and gives every item the brush plus its own GIF background.
                if (backgroundBrush.IsDynamic)
                {
                    tmpbackground = backgroundBrush.ConvertToBrush(true);

                    if (tmpbackground != null)
                    {
                        m_oTab.Background = tmpbackground;

                        foreach (TabItem item in m_oTab.Items)
                        {
                            item.Background = tmpbackground;
                            backgroundBrush.CreateGifBackground(item);
                        }

                        backgroundBrush.DynamicChanged = true;
                    }
                }

                SetChanged("Background.Expression");
            }
            else if (sender == backgroundHeaderBrush)
            {
                BuildTabs();
                SetChanged("BackgroundHeader");
            }
            else if (sender == backgroundHeaderBrush.Expression)
            {
                if (backgroundHeaderBrush.IsDynamic)
                {
                    // The converted brush is assigned only to items of type TabItemSV; other tab
                    // items keep their header background.
                    tmpbackground = backgroundHeaderBrush.ConvertToBrush(true);

                    foreach (TabItem item in tabItems)
                    {
                        if (item is TabItemSV tabItemSV)
                        {
                            tabItemSV.TabItemHeaderBackground = tmpbackground;
                        }
                    }

                    backgroundHeaderBrush.DynamicChanged = true;
                }

                SetChanged("BackgroundHeader.Expression");
            }
            else if (sender is GExpr && sender != Tooltip)
            {
                // For a column expression, Find uses the comparer to return the column holding the
                // sender. A column whose IsVisible is the sender gets setVisibility; any other
                // match is treated as its IsEnabled expression.
                column = TabConfig.ColumnsFields.Find(comparer.MatchesComparand);

                if (column != null)
                {
                    if (IsSubscribed)
                    {
                        // Live updates are addressed by the index of the tab with the column's
                        // path.
                        index = FindTabIndex(column.Path);

                        if (column.IsVisible == sender)
                            setVisibility(index, column.IsVisible.ExpressionBool);
                        else
                            setIsEnabled(index, column.IsEnabled.ExpressionBool);
                    }

                    SetChanged("TItemExpression");
                }

                // The control's own IsVisible and IsEnabled expressions are also handed to the
                // base class. Any other unmatched GExpr is ignored.
                if (sender == IsVisible || sender == IsEnabled)
                {
                    base.ProcessPropertyChanged(sender, e);
                }
            }
            else if (sender == cache)
            {
                SetChanged("Cache");
            }
            else
            {
                // Senders not owned by this class, such as inherited settings, are left to the
                // base handler.
                base.ProcessPropertyChanged(sender, e);
            }
        }
        #endregion

        #endregion        
    }
}
