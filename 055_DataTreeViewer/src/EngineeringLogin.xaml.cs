using System.Windows;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;

namespace DataTreeViewer
{
    /// <summary>
    /// Asks for the project's engineering access password before the watcher connects, when the
    /// project has engineering access set. DialogResult is true only for the right password.
    /// </summary>
    public partial class EngineeringLogin : Window
    {
        public EngineeringLogin()
        {
            InitializeComponent();
            Title = StringTable.EngineeringAccess_Login_Title;
            tbHeader.Text = StringTable.EngineeringAccess_Login_Header;
            lblPassword.Content = StringTable.EngineeringAccess_Login_Password;
            btnLogin.Content = StringTable.EngineeringAccess_Login_Login;
            btnCancel.Content = StringTable.EngineeringAccess_Login_Cancel;
            pbPassword.Focus();
        }

        private void btnLogin_Click(object sender, RoutedEventArgs e)
        {
            if (pbPassword.Password != ProjectSettingsHandler.EngineeringAccessPassword)
            {
                MessageBox.Show(StringTable.EngineeringAccess_Error_login, Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                pbPassword.Clear();
                return;
            }
            DialogResult = true;
        }
    }
}
