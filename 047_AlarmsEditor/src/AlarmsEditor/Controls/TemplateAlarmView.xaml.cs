/*
 * Event handlers backing a resource dictionary: one opens an expander when a watched property
 * changes, the other copies a tag picker's typed text into its tag name when focus leaves it.
 */
using Editors;
using Editors.Controls;
using System.Windows;
using System.Windows.Controls;

namespace AlarmsEditor.Controls
{
    /// <summary>
    /// Contains all logic for the template alarm
    /// </summary>
    public partial class TemplateAlarmView : ResourceDictionary
    {
        /// <summary>
        /// Only the sender expander is opened; no other expander is touched here.
        /// </summary>
        private void ExpandAllIfOneExpanded(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (sender is Expander expander)
            {
                if (expander.IsExpanded)
                {
                    return;
                }
                // Disabled expanders stay collapsed, so only enabled, closed ones get opened.
                if (!expander.IsEnabled)
                {
                    return;
                }
                expander.IsExpanded = true;
            }
        }

        private void TagPickerTypeValidLostFocus(object sender, RoutedEventArgs e)
        {
            if (sender is TagPicker picker)
            {
                picker.TPNameTag = picker.GetText();
            }
        }
    }
}
