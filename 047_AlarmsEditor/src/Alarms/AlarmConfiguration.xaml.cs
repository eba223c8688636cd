/*
 * A window where the user narrows an available list with a text filter, then copies selected
 * entries into a second list or removes them from it.
 */
using Memento;
using System.Collections.Generic;
using System.Runtime;
using System.Windows;
using System.Windows.Controls;

namespace Alarms
{
    /// <summary>
    /// Interaktionslogik für AlarmConfiguration.xaml
    /// </summary>
    public partial class AlarmConfiguration : Window
    {
        public AlarmConfiguration()
        {
            this.InitializeComponent();
        }


        private void OnFilterTextChanged(object sender, TextChangedEventArgs e)
        {
            // Shows only the available entries whose text holds the filter, ignoring case.
            string filter = this.textBox2.Text;
            // An empty filter shows every entry; otherwise "del" keeps "Delay1". Each text change
            // replaces the previous predicate.
            this.availableDelayDatas.Items.Filter = item => string.IsNullOrEmpty(filter) || item.ToString().IndexOf(filter, System.StringComparison.OrdinalIgnoreCase) >= 0;
        }

        private void btnDelayData_Click(object sender, RoutedEventArgs e)
        {
            // With nothing selected, the click adds nothing.
            if (this.availableDelayDatas.SelectedItem == null)
            {
                return;
            }
            // There is no duplicate check, so adding the same entry twice lists it twice.
            this.delayDatas.Items.Add(this.availableDelayDatas.SelectedItem.ToString());
        }

        private void btnDelayRemove_Click(object sender, RoutedEventArgs e)
        {
            this.delayDatas.Items.Remove(this.delayDatas.SelectedItem);
        }
    }
}
