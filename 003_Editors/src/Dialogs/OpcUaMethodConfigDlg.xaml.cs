/*
 * Shows an OPC UA method's items in a dialog by splitting the given list into inputs and outputs,
 * binding each to its own items control and collapsing a section when its list is empty. Cancel
 * and Confirm both close the window with a false or true dialog result.
 */
using Kernel.Helpers;
using LibUA;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Editors.Dialogs
{
    public partial class OpcUaMethodConfigDlg : Window
    {
        List<MethodItem> methodInputs;
        List<MethodItem> methodOutputs;

        public OpcUaMethodConfigDlg(string title, List<MethodItem> info)
        {
            InitializeComponent();
            this.Title = title;
            // With null info, nothing is bound and neither section's visibility is changed.
            if (info != null)
            {
                // Items whose MethodType is neither Input nor Output go into neither
                // list.
                methodInputs = info.Where(mi => mi.MethodType == OpcUaMethodItemType.Input).ToList();
                methodOutputs = info.Where(mi => mi.MethodType == OpcUaMethodItemType.Output).ToList();

                ConfigInputs();
                ConfigOutputs();
            }
        }

        private void ConfigInputs()
        {
            icInputs.ItemsSource = methodInputs;
            gInputs.Visibility = methodInputs.Count == 0 ? Visibility.Collapsed : Visibility.Visible;
        }

        private void ConfigOutputs()
        {
            icOutputs.ItemsSource = methodOutputs;
            gOutputs.Visibility = methodOutputs.Count == 0 ? Visibility.Collapsed : Visibility.Visible;
        }

        private void Cancel(object sender, RoutedEventArgs e) => CloseWindow(false);

        private void Confirm(object sender, RoutedEventArgs e) => CloseWindow(true);

        private void CloseWindow(bool result)
        {
            // This value becomes what ShowDialog returns to the caller.
            this.DialogResult = result;
            this.Close();
        }
    }
}
