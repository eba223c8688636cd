/*
 * A DataGrid that exposes no automation peer and builds each row as DataGridRowFix, passing a
 * counter that starts at 1 and only rises.
 */
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;

namespace WPFHelpers.Controls
{
    public class DataGridFix : DataGrid
    {
        private int index;
        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return null;
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new DataGridRowFix(++index);
        }
    }
}
