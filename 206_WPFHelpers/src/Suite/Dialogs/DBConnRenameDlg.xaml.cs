using ConfigSuite.Internationalization;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Diagnostics.CodeAnalysis;
using System.Text.RegularExpressions;
using WPFHelpers.Dialogs;

namespace Suite.Dialogs
{
    /// <summary>
    /// Interaction logic for DBConnRenameDlg.xaml
    /// </summary>
    public partial class DBConnRenameDlg : Window, IDisposable
    {
        public bool isRelativePath;
        public bool isDefaultSuffix = true;

        public string suffix = "";
        public string connName = "";

        /// <summary>
        /// List of reserved names;
        /// </summary>
        private List<string> reservedNames = new List<string>();

        /// <summary>
        /// Rename dialog.
        /// <param name="defaultName">Default name.</param>
        /// <param name="hasRelative">Whether to display the "Save file path as relative" checkbox or not.</param>
        /// <param name="relative">value of the checkbox</param>
        ///<param name="isEditing"> true if we're trying to modify the item name, false if it's the first assignment</param>
        /// <param name="reservedNames">List of names already taken (the user won't be able to give them and the OK button will be disabled)</param>
        /// </summary>
        public DBConnRenameDlg(string defaultName, bool hasRelative, bool relative, bool isEditing, List<string> reservedNames, bool defaultSuffix, string suffixName)
        {
            InitializeComponent();
            WPFHelpers.ConfigurationHelper.SetWindowImage(this, "WPFHelpers"); //Suite dialogs

            // Cancel is shown only when editing; on a first naming it stays hidden, though Escape
            // still cancels through IsCancel.
            if (isEditing)
            {
                btnCancel.Visibility = Visibility.Visible;
            }

            if (hasRelative)
                //Requires a prj to be open
                spRelativePath.Visibility = Visibility.Visible;

            // The suffix box starts editable only when the default suffix is off, matching
            // cbDefaultSuffix_Click.
            if (!defaultSuffix)
            {
                spSuffix.IsEnabled = true;
            }

            // Reserved names are stored lower-cased so the lookup in CheckName is
            // case-insensitive; a null list means no reserved names.
            reservedNames = reservedNames ?? new List<string>();
            foreach (var reservedName in reservedNames)
            {
                this.reservedNames.Add(reservedName.ToLower());
            }

            cbRelative.IsChecked = relative;
            // connName keeps the starting name so btnOk_Click can tell a rename from an unchanged
            // name.
            connName = defaultName;
            tbName.Text = defaultName;
            cbDefaultSuffix.IsChecked = defaultSuffix;
            isDefaultSuffix = defaultSuffix;
            tbSuffix.Text = suffixName;

            tbName.Focus();
            tbName.SelectAll();
        }

        /// <summary>
        /// Check the name of the database
        /// </summary>
        /// <returns>Returns true if not empty, alphabetic or numeric only and not reserved. False otherwise</returns>
        private bool CheckName()
        {
            // make sure only word characters are used
            var regex = new Regex(@"^\w+$");
            // \w also matches Unicode letters, digits and underscore, so "db_1" passes and "db-1"
            // fails.
            if (string.IsNullOrWhiteSpace(tbName.Text) || !regex.IsMatch(tbName.Text))
            {
                return false;
            }

            // make sure we don't allow to use a reserved name
            if (reservedNames.Contains(tbName.Text.ToLower()))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Test whether the path has a valid syntax or not
        /// </summary>
        /// <param name="path">Path to evaluate</param>
        /// <returns>True if the path syntax is correct, false otherwise</returns>
        private bool IsPathCorrect(string path)
        {
            if (Kernel.Helpers.RegularExpressions.ValidPathSintax.IsMatch(path))
                return true;
            return false;
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            // IsChecked.Value assumes the checkbox is never in the indeterminate state, where it
            // would throw.
            isDefaultSuffix = cbDefaultSuffix.IsChecked.Value;

            if (string.IsNullOrWhiteSpace(tbName.Text))
            {
                CustomMessageBox.Show(StringTable.InvalidItem);
                return;
            }

            // Suffix checks apply only when a custom suffix is selected; with the default suffix
            // tbSuffix is ignored.
            if (!isDefaultSuffix && string.IsNullOrWhiteSpace(tbSuffix.Text))
            {
                CustomMessageBox.Show(StringTable.InvalidSuffix);
                return;
            }

            if (!isDefaultSuffix && !IsPathCorrect(tbSuffix.Text))
            {
                CustomMessageBox.Show(StringTable.InvalidSuffixName);
                return;
            }

            // Same name as before, compared case-insensitively, and the suffix either default or
            // unchanged: accept without running CheckName, so the current name is not rejected as
            // reserved or invalid.
            if (tbName.Text.ToLower() == connName.ToLower() && (isDefaultSuffix || tbSuffix.Text.ToLower() == suffix.ToLower()))
            {
                isRelativePath = cbRelative.IsChecked.GetValueOrDefault();
                isDefaultSuffix = cbDefaultSuffix.IsChecked.GetValueOrDefault();
                // Setting DialogResult also closes the dialog, so returning right after it is
                // enough.
                DialogResult = true;
                return;
            }

            // Same name but a new custom suffix: keep connName and store the suffix with spaces
            // removed, e.g. " my dir " becomes "mydir".
            if (tbName.Text.ToLower() == connName.ToLower())
            {
                isRelativePath = cbRelative.IsChecked.GetValueOrDefault();
                suffix = tbSuffix.Text.Trim().Replace(" ", "");
                isDefaultSuffix = cbDefaultSuffix.IsChecked.GetValueOrDefault();
                DialogResult = true;
                return;
            }

            // Only a changed name reaches the word-character and reserved-name checks.
            if (!CheckName())
            {
                CustomMessageBox.Show(StringTable.Invalid_DocumentName);
                return;
            }

            // CheckName already rejects spaces, so Trim and Replace change nothing for a name that
            // passes it.
            connName = tbName.Text.Trim().Replace(" ", "");
            suffix = tbSuffix.Text.Trim().Replace(" ", "");
            isRelativePath = cbRelative.IsChecked.GetValueOrDefault();
            isDefaultSuffix = cbDefaultSuffix.IsChecked.GetValueOrDefault();

            DialogResult = true;
        }


        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        #region IDisposable Support
        private bool disposedValue = false; // To detect redundant calls

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                disposedValue = true;
            }
        }
        #endregion

        private void cbDefaultSuffix_Click(object sender, RoutedEventArgs e)
        {
            // Keeps the suffix box editable only while the default suffix is unchecked.
            spSuffix.IsEnabled = !cbDefaultSuffix.IsChecked.Value;
        }
    }
}
