/*
 * Edits a private copy of an AlarmEnumeration in a grid. The constructor clones the enumeration
 * and each of its items into an observable collection bound to the grid, and keeps one blank row
 * at the end for new entries. Value cells are rewritten after editing as decimal or as "0x" hex,
 * depending on intAsHex, and the checkbox handlers convert every row between the two forms. OK
 * checks the name through the shared static event, then writes the name, the non-blank rows and
 * the hex flag into the clone. OK and Cancel both detach the cell-edit handler.
 */
using ConfigSuite.Internationalization;
using Kernel.Alarm;
using Kernel.Collections;
using Kernel.Logic;
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using WPFHelpers.Controls;

namespace WPFHelpers.Dialogs
{
    /// <summary>
    /// Interaction logic for AlarmConfigDlg.xaml
    /// </summary>
    public partial class AlarmConfigDlg : Window
    {
        /// <summary>
        /// Holds clones of the items, so grid edits reach the clone only when OK copies the
        /// non-blank rows back.
        /// </summary>
        PHIObservableCollection<AlarmEnumerationConfig> vals;

        /// <summary>
        /// Returns the clone, not the caller's object; it carries the edits only after OK succeeds.
        /// </summary>
        public AlarmEnumeration AlarmEnumeration
        {
            get { return alarmEnumeration; }
        }

        AlarmEnumeration alarmEnumeration;

        /// <summary>
        /// Starts false and is changed only by the checkbox handlers; the edit handler and OK read
        /// it.
        /// </summary>
        bool intAsHex;

        public delegate bool CannAddAlarmEnumeration(string name);

        /// <summary>
        /// Static, so one validator list is shared by every dialog instance.
        /// </summary>
        public static event CannAddAlarmEnumeration CannAddAlarmEnumerationNameEvent;
        /// <summary>
        /// Does nothing while LogicalCompiler.ValidatingApplication is set. Otherwise it first
        /// removes entries for the same method, so registering again replaces the handler instead
        /// of adding a second one.
        /// </summary>
        public void RegisterCanAddAlarmEnumerationName(CannAddAlarmEnumeration handler)
        {
            if (LogicalCompiler.ValidatingApplication)
            {
                return;
            }

            if (CannAddAlarmEnumerationNameEvent != null)
            {
                UnregisterCanAddAlarmEnumerationNameEvent(handler);
            }

            CannAddAlarmEnumerationNameEvent += handler;
        }

        public void UnregisterCanAddAlarmEnumerationNameEvent(CannAddAlarmEnumeration handler)
        {
            if (CannAddAlarmEnumerationNameEvent == null)
            {
                return;
            }

            Delegate[] arr = CannAddAlarmEnumerationNameEvent.GetInvocationList();
            for (int i = 0; i < arr.Length; i++)
            {
                // Compares only the method, not the target, so a delegate for the same method on
                // another object is removed too.
                if (arr[i].Method == handler.Method)
                {
                    CannAddAlarmEnumerationNameEvent -= (CannAddAlarmEnumeration)arr[i];
                }
            }
        }

        public AlarmConfigDlg(AlarmEnumeration alarmEnumeration)
        {
            InitializeComponent();

            this.alarmEnumeration = alarmEnumeration.Clone();
            vals = new PHIObservableCollection<AlarmEnumerationConfig>();
            foreach (AlarmEnumerationConfig item in this.alarmEnumeration.Items)
            {
                vals.Add(item.Clone());
            }

            dgAlarms.ItemsSource = vals;
            tbName.Text = this.alarmEnumeration.Name;

            TryAddNewItem();

            dgAlarms.CellEditEnding += DgAlarms_CellEditEnding;
            intAsHexCheckBox.IsChecked = this.alarmEnumeration.IntAsHex;
        }

        private void DgAlarms_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            TextBox tb;
            int val = 0;
            DataGridCell cell;
            DataGridCellInfo info;
            AlarmEnumerationConfig item;
            int idx;
            bool isHex;
            string str;

            // Only edits in the Value column are normalised.
            if (!e.Column.Header.Equals(StringTable.AlarmConfigDlg_Value))
            {
                return;
            }

            info = dgAlarms.CurrentCell;
            item = info.Item as AlarmEnumerationConfig;
            if (item == null)
            {
                return;
            }

            idx = vals.IndexOf(item);
            if (idx < 0)
            {
                return;
            }

            // A null cell for this row ends the handler before the text is touched.
            cell = DataGridHelper.GetCell(dgAlarms, idx, 0);
            if (cell == null)
            {
                return;
            }

            tb = e.EditingElement as TextBox;
            if (tb == null)
            {
                return;
            }

            str = tb.Text.Trim();
            if (!string.IsNullOrWhiteSpace(str))
            {
                bool ok = int.TryParse(str, out val);
                // Hex is tried only when plain decimal fails and the text has a 0x or 0X prefix,
                // so "0x1F" gives 31, while "31" is parsed as decimal.
                isHex = (ok == false && str.StartsWith("0x", StringComparison.InvariantCultureIgnoreCase) && int.TryParse(str.Substring(2), System.Globalization.NumberStyles.HexNumber, null, out val));

                if (ok)
                {
                    if (intAsHex)
                    {
                        // In hex mode decimal input is rewritten, for example 31 becomes "0x1F".
                        tb.Text = "0x" + val.ToString("X");
                    }
                }

                if (isHex)
                {
                    if (!intAsHex)
                    {
                        // In decimal mode hex input is rewritten, for example "0x1F" becomes "31".
                        tb.Text = val.ToString();
                    }
                }

                if (!ok && !isHex)
                {
                    // Text that parses as a double, such as "1.5", is kept as typed; any other
                    // text is cleared and a warning is shown.
                    if (!double.TryParse(str, out double d))
                    {
                        tb.Text = string.Empty;

                        MessageBox.Show(StringTable.AlarmConfigDlg_InvalidValue_Description, StringTable.AlarmConfigDlg_InvalidValue_Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                    }
                }
            }

            cell.IsEditing = false;

            // Editing the last row can fill the blank row, so a new blank row is appended here.
            TryAddNewItem();
        }

        public void TryAddNewItem()
        {
            // Appends a row when the list is empty or its last row is not blank, which keeps
            // exactly one trailing blank row after each call.
            if (vals.Count == 0 || vals[vals.Count - 1].IsEmptyValue() == false)
            {
                vals.Add(AlarmEnumerationConfig.Deserialize(""));
                // Scrolls so the newly added row is visible.
                dgAlarms.ScrollIntoView(vals[vals.Count - 1]);
            }
        }

        private void BtDelAddr_Click(object sender, RoutedEventArgs e)
        {
            AlarmEnumerationConfig item;
            int idx;
            int victimIdx;
            DataGridCellInfo info;

            info = dgAlarms.CurrentCell;
            item = info.Item as AlarmEnumerationConfig;

            if (item == null)
            {
                return;
            }

            // The current cell's item must still be in the list; otherwise nothing is removed.
            idx = vals.IndexOf(item);
            if (idx < 0)
            {
                return;
            }

            victimIdx = idx;

            vals.RemoveAt(victimIdx);
        }

        bool IsValid()
        {
            AlarmConfigDlg.CannAddAlarmEnumeration handler;

            // An unchanged name passes without asking the validators.
            if (alarmEnumeration.Name == tbName.Text)
            {
                return true;
            }

            // The static event is copied to a local before the null check and the call.
            handler = AlarmConfigDlg.CannAddAlarmEnumerationNameEvent;
            // With no validator registered, any changed name is rejected. With several, the
            // delegate returns only the last handler's result.
            if (handler == null || handler(tbName.Text) == false)
            {
                CustomMessageBox.Show(StringTable.AlarmConfigDlg_Error_Name, StringTable.Error, MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }

            return true;
        }

        void DlgOk_Click(Object sender, RoutedEventArgs e)
        {
            if (!IsValid())
            {
                return;
            }

            alarmEnumeration.Name = tbName.Text;
            // Blank rows, including the trailing one, are not saved.
            alarmEnumeration.Items = vals.Where(i => !i.IsEmptyValue()).ToList();
            alarmEnumeration.IntAsHex = intAsHex;
            DialogResult = true;
            // Detaching after DialogResult is set keeps the handler from running again on this
            // dialog's grid.
            dgAlarms.CellEditEnding -= DgAlarms_CellEditEnding;
        }

        void DlgCancel_Click(Object sender, RoutedEventArgs e)
        {
            DialogResult = false;

            dgAlarms.CellEditEnding -= DgAlarms_CellEditEnding;
        }

        private void CgIntHex_Unchecked(object sender, RoutedEventArgs e)
        {
            string str;
            int val;
            AlarmEnumerationConfig aeconfig;

            // Clearing the flag first makes later edits keep decimal form.
            intAsHex = false;

            for (int i = 0; i < vals.Count; i++)
            {
                aeconfig = vals[i];
                str = aeconfig.Value;

                if (string.IsNullOrWhiteSpace(str))
                {
                    continue;
                }

                // only hexaconstants with prefix are converted
                if (!str.StartsWith("0x", StringComparison.InvariantCultureIgnoreCase))
                {
                    continue;
                }
                str = str.Substring(2);

                if (string.IsNullOrWhiteSpace(str))
                {
                    continue;
                }

                // For example "0xFF" becomes "255"; a value after the prefix that does not parse
                // as hex is left unchanged.
                if (!int.TryParse(str, System.Globalization.NumberStyles.HexNumber, null, out val))
                {
                    continue;
                }
                aeconfig.Value = val.ToString();
            }
        }

        private void CgIntHex_Checked(object sender, RoutedEventArgs e)
        {
            string str;
            int val;
            AlarmEnumerationConfig aeconfig;

            // Setting the flag first makes later edits be shown in hex.
            intAsHex = true;

            for (int i = 0; i < vals.Count; i++)
            {
                aeconfig = vals[i];
                str = aeconfig.Value;
                if (string.IsNullOrWhiteSpace(str))
                {
                    continue;
                }

                // Values already in hex or non-integer values fail this parse and are left alone;
                // "255" becomes "0xFF".
                if (!int.TryParse(str, out val))
                {
                    continue;
                }
                aeconfig.Value = "0x" + val.ToString("X");
            }
        }
    }
}
