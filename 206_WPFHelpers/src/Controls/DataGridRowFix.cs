/*
 * A row whose automation id is fixed when it is built, so index 3 gives "3DGRow", while ToString
 * uses its current row index.
 */
using System.Windows.Automation;
using System.Windows.Controls;

namespace WPFHelpers.Controls
{
    public class DataGridRowFix : DataGridRow
    {
        public DataGridRowFix(int index)
        {
            SetValue(AutomationProperties.AutomationIdProperty, index + "DGRow");
        }

        public override string ToString()
        {
            return GetIndex() + "DGRow";
        }
    }
}
