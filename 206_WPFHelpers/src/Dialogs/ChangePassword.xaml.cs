/*
 * Lets a user set a new password. The OK handler checks that the new password and its repeat
 * match, and also checks the old password when that box is enabled, then calls setNewPassword on
 * the user. A non-empty returned string is shown as a warning and keeps the dialog open, while an
 * empty or null result sets DialogResult to true. GetPassword later returns the typed new password
 * when the caller's encoded value matches it.
 */
using ConfigSuite.Internationalization;
using ConfigSuite.Security;
using System.Windows;

namespace WPFHelpers.Dialogs
{
  /// <summary>
  /// Interaction logic for ChangePassword.xaml
  /// </summary>
  public partial class ChangePassword
  {
    private readonly User _user;

    public ChangePassword(User oUser, string title)
    {
      ConfigurationHelper.SetWindowImage(this, "WPFHelpers");

      InitializeComponent();

      Loaded += OnLoaded;

      this._user = oUser;
      Title = title;

      // With the old-password box disabled, btnOk_Click takes the branch that skips the
      // old-password check.
      oldPassword.IsEnabled = false;
    }

    private void OnLoaded(object sender, RoutedEventArgs e)
    {
      // The handler is detached so focus moves to the new-password box only on the first load.
      Loaded -= OnLoaded;
      newPassword.Focus();
    }

    private void btnOk_Click(object sender, RoutedEventArgs e)
    {
      string result;

      if (oldPassword.IsEnabled)
      {
        if (_user.IsPasswordCorrect(oldPassword.Password))
        {
          if (newPassword.Password == newPassword2.Password)
          {
            result = _user.setNewPassword(newPassword.Password);
            if (!string.IsNullOrEmpty(result))
            {
              CustomMessageBox.Show(this, result, StringTable.Warning);
            }
            else
            {
              DialogResult = true;
            }
          }
          else
          {
            CustomMessageBox.Show(
                this,
                StringTable.ChangePassword_NewPasswordError,
                StringTable.Warning
            );
          }
        }
        else
        {
          CustomMessageBox.Show(
              this,
              StringTable.ChangePassword_OldPasswordError,
              StringTable.Warning
          );
        }
      }
      else
      {
        if (newPassword.Password == newPassword2.Password)
        {
          result = _user.setNewPassword(newPassword.Password);
          if (!string.IsNullOrEmpty(result))
          {
            CustomMessageBox.Show(this, result, StringTable.Warning);
          }
          else
          {
            DialogResult = true;
          }
        }
        else
        {
          CustomMessageBox.Show(
              this,
              StringTable.ChangePassword_NewPasswordError,
              StringTable.Warning
          );
        }
      }
    }

    public string GetPassword(string passwordEncrypt)
    {
      // The plain new password is returned only when its encoding equals the given value, and any
      // mismatch gives an empty string.
      if (passwordEncrypt == _user.EncodePassword(newPassword.Password))
      {
        return newPassword.Password;
      }
      else
      {
        return "";
      }
    }
  }
}
