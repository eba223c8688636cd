/*
 * Applies the tab control's configured brushes, event wiring, initial selection, strip placement
 * and corner radius when component data loads. LoadComponentData runs the base load, then either
 * hooks collection and selection events (not subscribed, not at runtime) or, when subscribed,
 * detaches the selection handler and waits for Loaded. OnTabLoaded sets isLoaded and runs
 * UpdateItemStates, which applies each column's literal visibility and enabled flags and then
 * picks a visible tab or collapses the control.
 */
using ConfigSuite;
using ConfigSuite.AttributeHelper;
using ConfigSuite.Configuration;
using ConfigSuite.Internationalization;
using ConfigSuite.RuntimeConfiguration;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Serialization;


namespace Graphics.Objects
{
    public partial class GTab : AbstractGObjectWithoutAction, ICloneable
    {
        protected override void LoadComponentData()
        {
            // Returns before the base load when CheckViability fails, so nothing on the tab
            // changes.
            if (!CheckViability())
            {
                return;
            }

            base.LoadComponentData();

            // Brushes marked DynamicChanged are left alone; the foreground is applied only outside
            // runtime.
            if (!foregroundBrush.DynamicChanged && !Program.IsRuntime)
            {
                m_oTab.Foreground = foregroundBrush.SelectedBrush;
            }

            if (!backgroundBrush.DynamicChanged)
            {
                m_oTab.Background = backgroundBrush.SelectedBrush;
                backgroundBrush.CreateGifBackground(m_oTab);
            }

            if (!IsSubscribed)
            {
                if (!Program.IsRuntime)
                {
                    config.ColumnsFields.CollectionChanged += OnTabsChanged;
                    m_oTab.SelectionChanged += OnSelectionChanged;
                }
            }
            else
            {
                // With no configured columns, the cached tabItems are dropped.
                if (TabConfig.ColumnsFields.Count == 0)
                {
                    tabItems.Clear();
                }
                // Without this handler, selection events bubble on unhandled; item states wait for
                // the control's Loaded event.
                m_oTab.SelectionChanged -= OnSelectionChanged;
                m_oTab.Loaded += OnTabLoaded;
            }

            bool isSelected = false;
            // Selects the first item that is visible and enabled and clears all the others, e.g.
            // hidden, enabled, enabled selects index 1.
            foreach (TabItem item in m_oTab.Items)
            {
                item.Foreground = m_oTab.Foreground;
                item.Background = Background.SelectedBrush;
                Background.CreateGifBackground(item);
                item.Style = BuildStyle(false);

                if (!isSelected && item.Visibility == Visibility.Visible && item.IsEnabled)
                {
                    item.IsSelected = true;
                    isSelected = true;
                }
                else
                {
                    item.IsSelected = false;
                }
            }

            // With no qualifying item, the first item is selected even if it is hidden or
            // disabled.
            if (!isSelected && m_oTab.Items.Count > 0)
            {
                ((TabItem)m_oTab.Items[0]).IsSelected = true;
            }

            foreach (GTabItem items in config.ColumnsFields)
            {
                items.LoadComponentData(this);
            }

            Background.UpdateImageSource();
            Foreground.UpdateImageSource();
            BackgroundHeader.UpdateImageSource();

            if (orientationCombo.Options == null || orientationCombo.Options.Count == 0)
            {
                orientationCombo.Options = new System.Collections.Generic.List<string>();
                orientationCombo.Options.Add(StringTable.DisplayName_Top);
                orientationCombo.Options.Add(StringTable.DisplayName_Left);
            }

            // Index 0 places the strip on top; any other index places it on the left.
            if (orientationCombo.SelectedIndex < 0)
            {
                orientationCombo.SelectedIndex = 0;
            }

            if (orientationCombo.SelectedIndex == 0)
            {
                m_oTab.TabStripPlacement = Dock.Top;
            }
            else
            {
                m_oTab.TabStripPlacement = Dock.Left;
            }

            double radius = buttonCornerRadius.CornerRadius;
            // Keeps the top-left corner square, e.g. radius 4 gives (0, 4, 4, 4).
            m_oTab.TabCornerRadius = new CornerRadius(0, radius, radius, radius);
            m_oTab.Style = BuildStyle(true);
        }

        private void OnTabLoaded(object sender, RoutedEventArgs e)
        {
            isLoaded = true;
            UpdateItemStates();
        }

        private void UpdateItemStates()
        {
            // vIndex is the column's position, used as the item index; only expressions that parse
            // as literal booleans are applied.
            var vIndex = 0;
            foreach (var item in config.ColumnsFields)
            {
                if (bool.TryParse(item.IsVisible.Expression, out _))
                {
                    setVisibility(vIndex, item.IsVisible.ExpressionBool);
                }
                if (bool.TryParse(item.IsEnabled.Expression, out _))
                {
                    setIsEnabled(vIndex, item.IsEnabled.ExpressionBool);
                }
                vIndex++;
            }

            if (TabConfig.ColumnsFields.Count <= 0)
            {
                return;
            }

            var lIsLoaded = false;
            // If the first column's visibility is a non-literal expression, the selection is left
            // unchanged; an empty expression continues with lIsLoaded false.
            if (!string.IsNullOrEmpty(TabConfig.ColumnsFields[0].IsVisible.Expression)
                && !bool.TryParse(TabConfig.ColumnsFields[0].IsVisible.Expression, out lIsLoaded))
            {
                return;
            }

            // If the first column is literally visible, the current selection stays.
            if (lIsLoaded)
            {
                return;
            }

            // Picks the first column whose expression parses to true, e.g. "false", "x", "true"
            // gives index 2; with none, the whole tab is collapsed.
            var lSelectedItem = TabConfig.ColumnsFields.FirstOrDefault(x => { if (bool.TryParse(x.IsVisible.Expression, out lIsLoaded)) { return lIsLoaded; } return false; });
            if (lSelectedItem != null)
            {
                m_oTab.SelectedIndex = TabConfig.ColumnsFields.IndexOf(lSelectedItem);
            }
            else
            {
                m_oTab.Visibility = Visibility.Collapsed;
            }
        }

        void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Marking the event handled stops it bubbling to parent elements.
            e.Handled = true;
        }
    }
}
