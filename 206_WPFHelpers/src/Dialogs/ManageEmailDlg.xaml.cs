/*
 * A WPF dialog that edits one EmailSetting: the constructor copies its fields into the text boxes,
 * and OK writes them back into the same object before closing. Cancel closes without writing
 * anything. The change and focus-loss handlers run three checks: alias, email address and SMTP
 * port. The field the user just left or edited is marked red with a tooltip when it fails, while
 * the other two are checked silently. OK is enabled only when all three checks pass.
 */
using System;
using System.Collections.Generic;
using System.Security;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using ConfigSuite;
using ConfigSuite.Internationalization;
using ConfigSuite.Notifications;
using WPFHelpers;

namespace WPFHelpers.Dialogs
{
    public partial class ManageEmailDlg : Window, IDisposable
    {
        private EmailSetting _email;
        /// <summary>
        /// The dialog's copy of the aliases already in use, which IsAliasValid uses to reject a
        /// duplicate alias.
        /// </summary>
        private List<string> _listAlias;
        /// <summary>
        /// Default border colour, restored when a field that was marked red becomes valid again.
        /// </summary>
        private SolidColorBrush _normalBrush;
        private bool _disposed = false;

        public ManageEmailDlg(string project, EmailSetting email, List<string> listAlias)
        {
            InitializeComponent();

            ConfigurationHelper.SetWindowImage(this, project);

            _email = email;
            _listAlias = listAlias != null ? new List<string>(listAlias) : null;
            RefreshControls();
            // A setting with no alias cannot pass CheckAlias, so OK starts disabled and the cursor
            // is placed in the alias box.
            if (string.IsNullOrEmpty(email.Alias))
            {
                btnOk.IsEnabled = false;
                tbAlias.Focus();
            }

            _normalBrush = new BrushConverter().ConvertFrom("#FFABADB3") as SolidColorBrush;
        }

        private void RefreshControls()
        {
            tbAlias.Text = _email.Alias;
            tbEmail.Text = _email.Email;
            tbUserName.Text = _email.UserName;
            tbDisplayName.Text = _email.DisplayName;
            tbSmtpHost.Text = _email.SmtpClientHost;
            tbSmtpPort.Text = _email.SmtpClientPort.ToString();
            pbPassword.Password = _email.Password;
        }

        /// <summary>
        /// Writes into the EmailSetting instance the caller passed in, so only the OK path changes
        /// the caller's data.
        /// </summary>
        private void SaveControls()
        {
            _email.Alias = tbAlias.Text;
            _email.Email = tbEmail.Text;
            _email.UserName = tbUserName.Text;
            _email.Password = pbPassword.Password;
            _email.DisplayName = tbDisplayName.Text;
            _email.SmtpClientHost = tbSmtpHost.Text;
            // A port that does not parse keeps the stored value; for example, "25a" leaves a
            // previous 587 unchanged.
            if (int.TryParse(tbSmtpPort.Text, out int port))
            {
                _email.SmtpClientPort = port;
            }
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            SaveControls();
            // Setting DialogResult to true makes ShowDialog return true, which tells the caller
            // the email object was updated.
            DialogResult = true;
            Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        /// <summary>
        /// While the button is held down, the password is copied into the plain text box and the
        /// two boxes swap visibility; releasing the button swaps them back.
        /// </summary>
        private void btnShowLookHidePassword_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            tbPassword.Text = pbPassword.Password;
            tbPassword.Visibility = Visibility.Visible;
            pbPassword.Visibility = Visibility.Collapsed;
        }

        private void btnShowLookHidePassword_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            tbPassword.Visibility = Visibility.Collapsed;
            pbPassword.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Validates the port with focus so its own border reacts, then checks email and alias
        /// silently; a failure stops the remaining checks.
        /// </summary>
        private void tbSmtpPort_TextChanged(object sender, TextChangedEventArgs e)
        {
            var valid = CheckSmtpPort(true);
            if (valid)
            {
                valid = CheckEmail(false);
                if (valid)
                {
                    valid = CheckAlias(false);
                }
            }

            btnOk.IsEnabled = valid;
        }

        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            bool valid = CheckEmail(true);
            if (valid)
            {
                valid = CheckAlias(false);
                if (valid)
                {
                    valid = CheckSmtpPort(false);
                }
            }

            btnOk.IsEnabled = valid;
        }

        private void tbAlias_LostFocus(object sender, RoutedEventArgs e)
        {
            bool valid = CheckAlias(true);
            if (valid)
            {
                valid = CheckEmail(false);
                if (valid)
                {
                    valid = CheckSmtpPort(false);
                }
            }

            btnOk.IsEnabled = valid;
        }

        /// <summary>
        /// With focus true the check also updates the border and tooltip; with focus false it only
        /// reports the result.
        /// </summary>
        private bool CheckAlias(bool focus)
        {
            string alias = tbAlias.Text;
            if (!string.IsNullOrEmpty(alias) && IsAliasValid(alias))
            {
                // This reference comparison works because the failure branch assigns this same
                // static Brushes.Red instance.
                if (focus && tbAlias.BorderBrush == Brushes.Red)
                {
                    tbAlias.BorderBrush = _normalBrush;
                    tbAlias.ToolTip = null;
                }

                return true;
            }

            if (focus)
            {
                tbAlias.BorderBrush = Brushes.Red;
                tbAlias.ToolTip = StringTable.Email_Error_Alias;
            }

            return false;
        }

        private bool CheckEmail(bool focus)
        {
            string email = tbEmail.Text;
            if (!string.IsNullOrEmpty(email) && email.Contains("@"))
            {
                if (focus && tbEmail.BorderBrush == Brushes.Red)
                {
                    tbEmail.BorderBrush = _normalBrush;
                    tbEmail.ToolTip = null;
                }

                return true;
            }

            if (focus)
            {
                tbEmail.BorderBrush = Brushes.Red;
                tbEmail.ToolTip = StringTable.Email_Error_Email;
            }

            return false;
        }

        private bool CheckSmtpPort(bool focus)
        {
            // Any integer passes, including 0 or a negative value such as "-1".
            if (int.TryParse(tbSmtpPort.Text, out _))
            {
                if (focus && tbSmtpPort.BorderBrush == Brushes.Red)
                {
                    tbSmtpPort.BorderBrush = _normalBrush;
                    tbSmtpPort.ToolTip = null;
                }

                return true;
            }

            if (focus)
            {
                tbSmtpPort.BorderBrush = Brushes.Red;
                tbSmtpPort.ToolTip = StringTable.Email_Error_SmtpPort;
            }

            return false;
        }

        /// <summary>
        /// The input is upper-cased before the lookup, so "work" is looked up as "WORK". A list
        /// entry therefore matches only if it is stored in upper case.
        /// </summary>
        private bool IsAliasValid(string alias)
        {
            if (string.IsNullOrEmpty(alias))
            {
                return false;
            }

            return !_listAlias.Contains(alias.ToUpper());
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Follows the standard dispose pattern; the _disposed flag turns any later call into a
        /// no-op.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }
            
            if (disposing)
            {
                if (_listAlias != null)
                {
                    // The list is the dialog's own copy, so clearing it leaves the caller's list intact.
                    _listAlias.Clear();
                    _listAlias = null;
                }
                // Drops references to the brush and the edited setting so the closed dialog no
                // longer holds them.
                _normalBrush = null;
                _email = null;
            }

            _disposed = true;
        }
    }
}
