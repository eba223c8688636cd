/*
 * Shows a login window that either signs a user in through SecurityHandler or, when an
 * IObjectSecurity is supplied, checks an e-signature for that object. The constructor shapes the
 * layout from its arguments, and OK or Enter runs one of two paths. The e-sign path logs the user
 * off after too many failures. The login path shows BlockDialog after too many failures, and on an
 * expired password runs ChangePassword and logs in again with the new password. Mouse, key and
 * close events refresh ViewerTagManager.LastUserInteraction, and the properties raise
 * PropertyChanged for bindings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.DirectoryServices.AccountManagement;
using System.Windows;
using System.Windows.Input;
using Kernel;
using Kernel.AppClient;
using Kernel.Helpers;
using Kernel.Security;
using Kernel.Tag;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using ConfigSuite.Security;
using Kernel.Messages;

namespace WPFHelpers.Dialogs
{
	public partial class LoginDialog : Window, INotifyPropertyChanged
	{
		private LoginError loginResult;

		private string login;

		private string comment;

		private bool isDomainUser;

		private string domainUser;

		private string domainPassword;

		private IObjectSecurity esignObject;

		public bool m_bHabilita;

		public LoginError LoginResult
		{
			get
			{
				return loginResult;
			}
			private set
			{
				loginResult = value;
			}
		}

		public string Login
		{
			get
			{
				return login;
			}
			set
			{
				// Habilita tracks whether the login is non-empty and is updated on every
				// assignment, before the equality check.
				Habilita = !string.IsNullOrEmpty(value);
				if (value != login)
				{
					login = value;
					OnPropertyChanged("Login");
				}
			}
		}

		public string Comment
		{
			get
			{
				return comment;
			}
			set
			{
				// An unchanged value returns early, so no notification is raised.
				if (!(comment != value))
				{
					return;
				}
				comment = value;
				OnPropertyChanged("Comment");
			}
		}

		public bool IsDomainUser
		{
			get
			{
				return isDomainUser;
			}
			set
			{
				if (value != isDomainUser)
				{
					isDomainUser = value;
					OnPropertyChanged("IsDomainUser");
				}
			}
		}

		public bool Habilita
		{
			get
			{
				return m_bHabilita;
			}
			set
			{
				if (m_bHabilita != value)
				{
					m_bHabilita = value;
					OnPropertyChanged("Habilita");
				}
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;

		public LoginDialog(string haslogin = null, bool isDomainUser = false, bool hasDomain = false, string domainUser = null, string domainPassword = null, IObjectSecurity esignObj = null, string commentary = "")
		{
			// Starts empty rather than null, because Comment is passed to CanEsignObject.
			comment = string.Empty;
			InitializeComponent();
			ConfigurationHelper.SetWindowImage(this, "WPFHelpers");
			ViewerTagManager.LastUserInteraction = DateTime.Now;
			if (!string.IsNullOrEmpty(haslogin))
			{
				// A prefilled login moves focus straight to the password box.
				pbPassword.Focus();
				Login = haslogin;
			}
			else
			{
				tbLogin.Focus();
			}
			this.domainUser = domainUser;
			this.domainPassword = domainPassword;
			esignObject = esignObj;
			checkDomain.IsChecked = isDomainUser;
			// The domain is looked up only while the cached setting is empty, so a lookup that
			// yields an empty string is retried the next time a dialog opens.
			if (string.IsNullOrEmpty(ProjectSettingsHandler.UsersDomain))
			{
				LoadUsersDomain();
			}
			// The combo only ever offers the one configured domain.
			comboDomain.ItemsSource = new List<string> { ProjectSettingsHandler.UsersDomain };
			if (!hasDomain)
			{
				gridDomain.Visibility = Visibility.Collapsed;
				base.Height = 150.0;
			}
			base.Title = ((esignObject == null) ? StringTable.LoginDialog_Title : StringTable.ESign);
			if (esignObject == null)
			{
				return;
			}
			// Without at least six grid rows the e-sign layout is skipped, and so is the
			// commentary text.
			if (grid.RowDefinitions.Count <= 5)
			{
				return;
			}
			// Opens rows 4 and 5 for the comment box; the window grows by 55, which is 50 plus 5.
			grid.RowDefinitions[4].Height = new GridLength(50.0);
			grid.RowDefinitions[5].Height = new GridLength(5.0);
			base.Height += 55.0;
			if (!string.IsNullOrEmpty(commentary))
			{
				tbComment.Text = commentary;
			}
		}

		private void LoadUsersDomain()
		{
			try
			{
				string domainName;
				// A null server becomes an empty string, and any exception is swallowed, leaving
				// the setting unchanged.
				if ((domainName = new PrincipalContext(ContextType.Domain).ConnectedServer) == null)
				{
					domainName = "";
				}
				ProjectSettingsHandler.UsersDomain = domainName;
			}
			catch
			{
			}
		}

		private void OkButton_Click(object sender, RoutedEventArgs e)
		{
			if (string.IsNullOrEmpty(Login))
			{
				return;
			}
			// The trimmed copy is what gets qualified and sent; the bound Login keeps what was
			// typed.
			string login = Login.Trim();
			if (IsDomainUser)
			{
				if (!login.Contains("@"))
				{
					login += "@" + ProjectSettingsHandler.UsersDomain;
				}
				else if (ProjectSettingsHandler.UsersDomain.ToLower().Trim().EndsWith(login.Substring(login.IndexOf('@') + 1).ToLower()
					.Trim()))
				{
					login = login.Substring(0, login.IndexOf('@')).Trim() + "@" + ProjectSettingsHandler.UsersDomain;
				}
			}
			// The e-sign path never calls Login and leaves LoginResult untouched.
			if (esignObject != null)
			{
				if (SecurityHandler.CanEsignObject(esignObject, login, pbPassword.Password, Comment))
				{
					base.DialogResult = true;
					return;
				}
				CustomMessageBox.Show(this, StringTable.ESignFailed, StringTable.Warning);
				// A false result closes the dialog as failed, logs the event and logs the current
				// user off.
				if (!SecurityHelper.CheckWrongEsignTries(SecurityHandler.FailedLoginAttempts))
				{
					base.DialogResult = false;
					string message = string.Format(StringTable.Security_Logout_EsignTires, SecurityHandler.CurrentUser.Name);
					RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Info, RuntimeSource.Security, message);
					SecurityHandler.logoff(StringTable.Audit_Logout_ESignTries, true);
				}
				return;
			}
			if (comboDomain.SelectedValue != null)
			{
				// A selected domain replaces the domainUser given to the constructor.
				domainUser = comboDomain.SelectedValue.ToString();
			}
			LoginResult = SecurityHandler.Login(login, pbPassword.Password, domainUser, domainPassword, true);
			if (LoginResult == LoginError.LoginOK)
			{
				base.DialogResult = true;
				return;
			}
			// Only expired or must-change passwords fall through to the password change below.
			if (LoginResult != LoginError.PasswordExpired && LoginResult != LoginError.UserMustChangePassword)
			{
				CustomMessageBox.Show(this, StringTable.Login_Failed, StringTable.Warning);
				if (!SecurityHelper.CheckBlockLoginTries(SecurityHandler.FailedLoginAttempts))
				{
					// Disabling the window also blocks closing it (see Window_Closing) while
					// BlockDialog is open, and the failed-attempt count is reset afterwards.
					base.IsEnabled = false;
					new BlockDialog
					{
						Owner = this
					}.ShowDialog();
					SecurityHandler.ResetFailedAttempts();
					base.IsEnabled = true;
					pbPassword.Focus();
				}
				return;
			}
			User user = SecurityHandler.TryGetUser(login, domainUser, domainPassword, true);
			if (user == null)
			{
				return;
			}
			ChangePassword changePassword = new ChangePassword(user, StringTable.Expired_Password);
			changePassword.Owner = this;
			changePassword.WindowStartupLocation = WindowStartupLocation.CenterOwner;
			bool? flag = changePassword.ShowDialog();
			if (!flag.HasValue || !flag.Value)
			{
				string text = string.Format(StringTable.Login_ExpiredPassword_Cancel, login);
				CustomMessageBox.Show(this, text, StringTable.Warning);
				return;
			}
			// The old password from the box and the new one go to the service, then login is
			// retried with the new password; on any failure the dialog stays open.
			string password = changePassword.GetPassword(user.Password);
			if (!ServiceClientHelper.ChangeUserPassword(login, password, pbPassword.Password, domainUser, domainPassword))
			{
				return;
			}
			LoginResult = SecurityHandler.Login(login, password, domainUser, domainPassword, true);
			if (LoginResult == LoginError.LoginOK)
			{
				base.DialogResult = true;
			}
		}

		private void CancelButton_Click(object sender, RoutedEventArgs e)
		{
			// Closing by other means keeps whatever LoginResult last held.
			LoginResult = LoginError.Cancel;
			base.DialogResult = false;
			base.Close();
		}

		private void Input_PreviewKeyUp(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Enter && Keyboard.Modifiers == ModifierKeys.None)
			{
				// Passes null event args, which OkButton_Click does not read.
				OkButton_Click(sender, null);
			}
		}

		private void Window_PreviewMouseDown(object sender, MouseButtonEventArgs e)
		{
			// Any mouse or key activity refreshes the interaction timestamp.
			ViewerTagManager.LastUserInteraction = DateTime.Now;
		}

		private void Window_PreviewMouseMove(object sender, MouseEventArgs e)
		{
			ViewerTagManager.LastUserInteraction = DateTime.Now;
		}

		private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			ViewerTagManager.LastUserInteraction = DateTime.Now;
		}

		private void Window_Closed(object sender, EventArgs e)
		{
			ViewerTagManager.LastUserInteraction = DateTime.Now;
		}

		private void Window_Closing(object sender, CancelEventArgs e)
		{
			if (!base.IsEnabled)
			{
				// Closing is refused while the window is disabled during BlockDialog.
				e.Cancel = true;
			}
		}

		private void OnPropertyChanged(string propertyName)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
