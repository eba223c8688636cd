/*
 * Shows a dialog that lists the tags affected by removing one or several data types and lets the
 * user cancel, move those tags to another type, or delete them. Each constructor fills the list
 * box with the dictionary keys and records which types are being removed. TagTypes and
 * TagTypesOnDelete give the type lists to choose from. The button handler stores the choice in
 * fields that callers read through the properties after DialogResult is set.
 */
using ConfigSuite.Internationalization;
using Kernel.Tag;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace WPFHelpers.Dialogs
{
    /// <summary>
    /// Interaction logic for DeleteUDTdlg.xaml
    /// </summary>
    public partial class DeleteUDTdlg : Window
    {
        /// <summary>
        /// Set only by the constructor that takes a list; the single-type constructor leaves it
        /// null.
        /// </summary>
        List<string> deletedDTs;
        /// <summary>
        /// Set only by the single-type constructor; the list constructor leaves it null, so at most
        /// one of the two is non-null after construction.
        /// </summary>
        string dtDeleted;
        bool deleteTags;
        string typeSelected;
        string typeSelectedOnDelete;

        /// <summary>
        /// Constructor for when an UDT is defined
        /// </summary>
        public DeleteUDTdlg(Dictionary<string, object> tagToChange, string dtDeleted)
        {
            typeSelected = "";
            typeSelectedOnDelete = "";
            this.dtDeleted = dtDeleted;
            deletedDTs = null;
            InitializeComponent();
            // Keys are added in ascending string order, so keys "Pump" and "Alarm" appear as Alarm
            // then Pump; the dictionary values are never used.
            foreach (string key in tagToChange.Keys.OrderBy(b => b))
            {
                lsbTagsChanged.Items.Add(key);
            }
            ConfigurationHelper.SetWindowImage(this, "Suite");
        }

        /// <summary>
        /// Constructor for when several UDTS are defined
        /// </summary>
        public DeleteUDTdlg(Dictionary<string, object> tagToChange, List<string> deletedDTs)
        {
            typeSelected = "";
            typeSelectedOnDelete = "";
            this.deletedDTs = deletedDTs;
            dtDeleted = null;
            InitializeComponent();
            foreach (string key in tagToChange.Keys.OrderBy(b => b))
            {
                lsbTagsChanged.Items.Add(key);
            }
            ConfigurationHelper.SetWindowImage(this, "Suite");
        }

        public List<string> DeletedDTs
        {
            get { return deletedDTs; }
            set { deletedDTs = value; }
        }

        public string DTDeleted
        {
            set
            {
                dtDeleted = value;
            }
            get
            {
                return dtDeleted;
            }
        }


        public bool DeleteTags
        {
            get { return deleteTags; }
            set { deleteTags = value; }
        }

        public string TypeSelected
        {
            get { return typeSelected; }
            set { typeSelected = value; }
        }


        public string TypeSelectedOnDelete
        {
            get { return typeSelectedOnDelete; }
            set { typeSelectedOnDelete = value; }
        }

        public IList<string> TagTypes
        {
            get
            {
                IList<string> list = TagFactory.TagTypes;
                // The single removed type takes precedence, and the list of removed types is used
                // only when no single type is set.
                if (DTDeleted != null)
                    list.Remove(DTDeleted);
                else if (DeletedDTs != null && DeletedDTs.Count > 0)
                    foreach (string dt in DeletedDTs)
                        list.Remove(dt);
                return list;
            }
        }

        public IList<string> TagTypesOnDelete
        {
            get
            {
                // Every type named in TagManager.UDTList is taken out, whichever types are being
                // removed, so this list offers only types that are not user-defined.
                IList<string> list = TagFactory.TagTypes;
                foreach (string udt in TagManager.UDTList)
                    list.Remove(udt);
                return list;
            }
        }

        /// <summary>
        /// Applies the selected option
        /// </summary>
        private void cmdCancel_Click(object sender, RoutedEventArgs e)
        {
            // The radio buttons are checked in the order cancel, change, delete; if none is
            // checked, DialogResult is not set and the window stays open.
            bool? res = rbCancel.IsChecked;
            if (res == true)
                this.DialogResult = false;
            else
            {
                res = rbChange.IsChecked;
                if (res == true)
                {
                    typeSelected = cmbTypes.SelectedValue.ToString();
                    this.DialogResult = true;
                }
                else
                {
                    res = rbDelete.IsChecked;
                    if (res == true)
                    {
                        // Answering No closes the dialog with a false result, the same as choosing
                        // cancel.
                        if (CustomMessageBox.Show(this, StringTable.DeleteDTWarning, StringTable.Warning, MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                        {
                            deleteTags = true;
                            typeSelectedOnDelete = cmbDelete.SelectedValue.ToString();
                            this.DialogResult = true;
                        }
                        else
                            this.DialogResult = false;
                    }
                }
            }
        }
    }
}
