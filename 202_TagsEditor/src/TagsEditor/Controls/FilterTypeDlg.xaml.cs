/*
 * Lets the user pick value types from five check boxes, with a three-state "all" box that mirrors
 * them. The constructor checks the boxes for the given type names, or every box when the list is
 * null. After that, setAll keeps the "all" box in sync with the individual boxes. The three flag
 * stops the "all" handler from reacting to changes the code makes itself. OK fills SelectedTypes;
 * Cancel closes with DialogResult false.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace TagsEditor.Controls
{
    /// <summary>
    /// FilterTypeDlg.xaml 的交互逻辑
    /// </summary>
    public partial class FilterTypeDlg : Window
    {
        /// <summary>
        /// Filled only when OK is clicked, always in the fixed order Integer, Float, Boolean,
        /// String, DateTime, whatever order the constructor received.
        /// </summary>
        public List<string> SelectedTypes = new List<string>();
        /// <summary>
        /// True while code is setting check states, so CkbAll_CheckChanged ignores those changes
        /// instead of pushing them back onto every box.
        /// </summary>
        private bool three;
        public FilterTypeDlg(List<string> types)
        {
            InitializeComponent();
            if (types == null)
                CheckAll(true);
            else
            {
                foreach (string s in types)
                {
                    // For example, "Float" finds ckbFloat; a name with no matching control is
                    // skipped.
                    CheckBox ck = this.FindName("ckb" + s) as CheckBox;
                    if (ck != null)
                        ck.IsChecked = true;
                }
            }
            setAll();
        }

        private void setAll()
        {
            three = true;
            if (ckbBoolean.IsChecked.Value && ckbInteger.IsChecked.Value && ckbString.IsChecked.Value && ckbDateTime.IsChecked.Value && ckbFloat.IsChecked.Value)
            {
                checkAll.IsChecked = true;
            }
            else if (!ckbBoolean.IsChecked.Value && !ckbInteger.IsChecked.Value && !ckbString.IsChecked.Value && !ckbDateTime.IsChecked.Value && !ckbFloat.IsChecked.Value)
            {
                checkAll.IsChecked = false;
            }
            else
            {
                // A mixed selection, such as two of five boxes checked, shows the "all" box as
                // indeterminate.
                checkAll.IsChecked = null;
            }
            three = false;
        }

        void CheckAll(bool check)
        {
            three = true;
            ckbInteger.IsChecked = check;
            ckbFloat.IsChecked = check;
            ckbBoolean.IsChecked = check;
            ckbString.IsChecked = check;
            ckbDateTime.IsChecked = check;
            three = false;
        }

        private void CkbAll_CheckChanged(object sender, RoutedEventArgs e)
        {
            if (three)
                return;
            // A user click can move the three-state box into indeterminate; that state clears
            // every box.
            if (checkAll.IsChecked==null)
            {
                CheckAll(false);
            }
            else
            {
                CheckAll(checkAll.IsChecked.Value);
            }
        }

        private void CkBox_CheckChanged(object sender, RoutedEventArgs e)
        {
            setAll();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            UpdateSelectedTypes();
            Close();
        }

        private void UpdateSelectedTypes()
        {
            // Rebuilt from the boxes on each OK, so entries from an earlier call are not kept.
            SelectedTypes.Clear();

            if (ckbInteger.IsChecked.Value)
                SelectedTypes.Add("Integer");
            if (ckbFloat.IsChecked.Value)
                SelectedTypes.Add("Float");
            if (ckbBoolean.IsChecked.Value)
                SelectedTypes.Add("Boolean");
            if (ckbString.IsChecked.Value)
                SelectedTypes.Add("String");
            if (ckbDateTime.IsChecked.Value)
                SelectedTypes.Add("DateTime");
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }
    }
}
