/*
 * Prompts for a name in a modal window: OK accepts only when the stored name is non-empty,
 * otherwise it shows an error box and stays open, while Cancel sets a false dialog result. Enter
 * and Escape are caught in the preview key handler and routed to the same two button handlers.
 * Disposal clears the stored name.
 */
using System;
using System.Windows;
using System.Windows.Input;
using ConfigSuite;
using ConfigSuite.Internationalization;
using WPFHelpers;
using WPFHelpers.MockHelper;

namespace WPFHelpers.Dialogs
{
    /// <summary>
    /// Interaction logic for NameDialog.xaml
    /// </summary>
    public partial class NameDialog : Window, IDisposable
    {
        /// <summary>
        /// Starts empty, so OK is rejected until something assigns a non-empty name.
        /// </summary>
        public string? _name = "";
        public string? ReturnedName { get => _name; set => _name = value; }

        public NameDialog()
        {
            InitializeComponent();
            txtReturnedName.Focus();
            PreviewKeyDown += InputBoxDialog_PreviewKeyDown;
            ConfigurationHelper.SetWindowImage(this, "Suite");
        }

        /// <summary>
        /// Selecting all lets the user replace the preset text by typing.
        /// </summary>
        public void setText(string txt) {
            txtReturnedName.Text = txt;
            txtReturnedName.SelectAll();
        }

        void btnOk_Click(object sender, RoutedEventArgs e) {
            if (_name.Length == 0) {
                CustomMessageBox.Show(this, StringTable.ErrorEmptyName, Title, MessageBoxButton.OK, MessageBoxImage.Error);
            } else {
                DialogResult = true;
                Close();
            }
        }
        void btnCancel_Click(object sender, RoutedEventArgs e) {
            DialogResult = false;
            Close();
        }
        public bool AskName()
        {
            // The nullable comparison turns a null or false result into false.
            return Mock.notification.GenericShowDialog() == true;
        }
        void InputBoxDialog_PreviewKeyDown(object sender, KeyEventArgs e) {
            Key k = e.Key;

            // Enter does nothing while OK is disabled; focus moves to OK before the check, so the
            // text box loses focus first.
            if (k == Key.Enter)
            {
                if (btnOk.IsEnabled)
                {
                    btnOk.Focus();
                    btnOk_Click(sender, e);
                    e.Handled = true;
                }
            }
            else if (k == Key.Escape)
            {
                // Escape cancels whatever the button state.
                btnCancel_Click(sender, e);
                e.Handled = true;
            }
        }
        #region IDisposable Support
        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing) {
            // This guard makes repeated Dispose calls do nothing.
            if (isDisposed) return;
            if (disposing) {
                _name = null;
            }
            isDisposed = true;
        }
        private bool isDisposed = false;
        #endregion
    }
}
