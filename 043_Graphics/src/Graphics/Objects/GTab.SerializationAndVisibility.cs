/*
 * Repairs a tab control wrapper after deserialization and manages its selection-changed handlers
 * and the visibility and enabled state of its tabs. After the serializer fills the fields,
 * OnDeserializedSetup recreates any missing property holders with defaults so later code can use
 * them without null checks. RegisterGTabSelectionChanged attaches one handler both to this
 * object's SelectionChanged event and to the wrapped TabControl m_oTab. The visibility methods
 * read and change m_oTab.Items, and IsTabItemVisible falls back to config.ColumnsFields until
 * isLoaded is set.
 */
using System;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Collections.Generic;
using ConfigSuite.Internationalization;
using Graphics.Objects.Properties;

namespace Graphics.Objects
{
    /// <summary>
    /// Class defining the GTab.
    /// </summary>
    public partial class GTab : AbstractGObjectWithoutAction, ICloneable
    {
        #region Serialization
        /// <summary>
        /// Runs once the object has been deserialized; any field the serialized data did not
        /// contain is still null here, so each one gets a default.
        /// </summary>
        [OnDeserialized]
        private void OnDeserializedSetup(StreamingContext context)
        {
            if (orientationCombo == null)
            {
                orientationCombo = new GPropCombo();
            }

            // The options are added in a fixed order, so index 0 means top and index 1 means left.
            if (orientationCombo.Options == null || orientationCombo.Options.Count == 0)
            {
                orientationCombo.Options = new List<string>();
                orientationCombo.Options.Add(StringTable.DisplayName_Top);
                orientationCombo.Options.Add(StringTable.DisplayName_Left);
            }

            if (m_bHorizontalScroll == null)
                m_bHorizontalScroll = new GPropBool();

            if (m_bVerticalScroll == null)
                m_bVerticalScroll = new GPropBool();

            // A new foreground copies the tab control's current foreground if one exists,
            // otherwise black.
            if (foregroundBrush == null)
            {
                foregroundBrush = new GPropBrush();

                if (m_oTab != null)
                    foregroundBrush.SelectedBrush = m_oTab.Foreground;
                else
                    foregroundBrush.SelectedBrush = System.Windows.Media.Brushes.Black;
            }
            else if (foregroundBrush.SelectedBrush is ImageBrush)
            {
                foregroundBrush.SelectedBrush = System.Windows.Media.Brushes.Black;
            }

            // This runs on every deserialization, so the foreground brush editor never offers the
            // image option.
            foregroundBrush.ShowImage = Visibility.Collapsed;

            if (backgroundBrush == null)
            {
                backgroundBrush = new GPropBrush();

                if (m_oTab != null)
                    backgroundBrush.SelectedBrush = m_oTab.Background;
                else
                    backgroundBrush.SelectedBrush = System.Windows.Media.Brushes.Black;
            }

            // Header background defaults to transparent, unlike the body background, which falls
            // back to black.
            if (backgroundHeaderBrush == null)
            {
                backgroundHeaderBrush = new GPropBrush();
                backgroundHeaderBrush.SelectedBrush = System.Windows.Media.Brushes.Transparent;
            }

            if (buttonCornerRadius == null)
                buttonCornerRadius = new GCornerRadius();

            if (spacing == null)
                spacing = new GCornerRadius();

            if (formatFont == null)
                formatFont = new GFont();

            if (cache == null)
                cache = new GPropCache(2);
        }
        #endregion

        /// <summary>
        /// Returns whether a handler of the SelectionChanged event is registered.
        /// </summary>
        public bool IsSelectionChangedRegistered()
        {
            return selectionChangedHandler != null;
        }

        /// <summary>
        /// Register the handler of the SelectionChanged event to pass on to each GTabItem.
        /// </summary>
        /// <param name="handler"></param>
        public void RegisterGTabSelectionChanged(SelectionChangedEventHandler handler)
        {
            // For the first registration, the handler is added to both events and nothing needs to
            // be removed.
            if (selectionChangedHandler == null)
            {
                //Assign event handler to self and to the tab control
                SelectionChanged += handler;
                m_oTab.SelectionChanged += handler;

                return;
            }

            //Prevent multiple entrance
            var invocationList = selectionChangedHandler.GetInvocationList();

            // Every existing delegate whose Method matches the new handler's method is removed
            // from both events, whatever its target instance. The handler is then added once, so
            // registering the same method twice leaves one subscription instead of two.
            foreach (var target in invocationList)
            {
                if (target.Method == handler.Method)
                {
                    SelectionChanged -= (SelectionChangedEventHandler)target;
                    m_oTab.SelectionChanged -= (SelectionChangedEventHandler)target;
                }
            }

            //Assign event handler to self and to the tab control
            SelectionChanged += handler;
            m_oTab.SelectionChanged += handler;
        }


        /// <summary>
        /// An index at or beyond the item count, or an item that is not a TabItem, is ignored.
        /// </summary>
        public void setVisibility(int index, bool isVisible)
        {
            if (m_oTab.Items.Count > index)
            {
                TabItem item = m_oTab.Items[index] as TabItem;

                if (item == null)
                    return;

                if (isVisible)
                {
                    if (item.Visibility != Visibility.Visible)
                    {
                        item.Visibility = Visibility.Visible;
                    }
                }
                else
                {
                    // Hiding the selected tab would leave a collapsed tab selected. Example:
                    // hiding index 2 while SelectedIndex is 2 hands selection back to
                    // m_iLastSelectedIndex.
                    item.Visibility = Visibility.Collapsed;

                    // When the hidden item was the selected one, go back to the last selection
                    if (m_oTab.SelectedIndex == index && m_oTab.Items != null)
                    {
                        RestoreTabSelection(m_iLastSelectedIndex);
                    }
                }
            }

        }

        /// <summary>
        /// Shows the control when at least one tab is visible and hides it when none is.
        /// </summary>
        public void SetTabControlVisibility()
        {
            bool anyTabVisible = false;
            int selectedIndex = -1;

            // look for the first visible tab
            for (int i = 0; i < m_oTab.Items.Count; i++)
            {
                TabItem item = m_oTab.Items[i] as TabItem;

                if (item != null && item.Visibility == Visibility.Visible)
                {
                    anyTabVisible = true;
                    selectedIndex = i;
                    break;
                }
            }

            if (anyTabVisible)
            {
                // Selection only changes when the control goes from hidden to shown. Example: if
                // tab 0 is collapsed and tab 1 visible, selectedIndex is 1 and becomes selected.
                // An already visible control keeps its selection.
                if (m_oTab.Visibility != Visibility.Visible)
                {
                    // make sure the tabControl is visible
                    m_oTab.Visibility = Visibility.Visible;

                    // Set to first visible item
                    ChangeSelectedIndex(selectedIndex);
                }
            }
            else if (m_oTab.Visibility == Visibility.Visible)
            {
                // With no visible tab left, the whole control collapses.
                m_oTab.Visibility = Visibility.Collapsed;
            }
        }

        public bool IsTabItemVisible(int index)
        {
            TabItem tabItem = null;
            bool toReturn = false;

            // Once loaded, the visual tab item determines the visibility.
            // Before that, the tab items might not be generated yet, so the
            // configured visibility expression is used instead.

            if (isLoaded)
            {
                // IsVisible is false when the item itself is not shown, and also when any ancestor
                // is not shown.
                tabItem = m_oTab.Items[index] as TabItem;

                if (tabItem != null)
                {
                    return tabItem.IsVisible;
                }

                return false;
            }

            // Before loading, an index past the item count counts as not visible.
            if (m_oTab.Items.Count <= index)
            {
                return false;
            }

            GTabItem field = config.ColumnsFields[index];

            if (field.IsVisible != null)
            {
                if (!string.IsNullOrEmpty(field.IsVisible.Expression))
                {
                    // bool.TryParse ignores case, so "False" returns false. A non-literal
                    // expression such as a condition fails to parse and falls through to true, as
                    // does a missing expression.
                    if (bool.TryParse(field.IsVisible.Expression, out toReturn))
                    {
                        return toReturn;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Only tabs whose content is a ScrollViewer are changed; both the viewer and the tab item
        /// get the value, and tabs with other content stay as they are.
        /// </summary>
        public void setIsEnabled(int index, bool isEnabled)
        {
            if (m_oTab.Items.Count > index)
            {
                TabItem item = m_oTab.Items[index] as TabItem;

                if (item != null)
                {
                    if (item.Content is ScrollViewer)
                    {
                        (item.Content as ScrollViewer).IsEnabled = isEnabled;
                        item.IsEnabled = isEnabled;
                    }
                }
            }
        }

        /// <summary>
        /// Returns if the index is smaller than the number of items and whether the item is enabled.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        private bool IsItemEnabledAt(int index)
        {
            // False for an out-of-range index, an item that is not a TabItem, or a disabled item.
            if (index < m_oTab.Items.Count)
            {
                var item = m_oTab.Items[index] as TabItem;

                if (item != null && item.IsEnabled)
                    return true;
                else
                    return false;
            }
            return false;
        }
    }
}
