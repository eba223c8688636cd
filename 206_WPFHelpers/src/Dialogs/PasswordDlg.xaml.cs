/*
 * A modal dialog that asks for a user name and password and hands both back to the caller through
 * public fields once it closes with true or false.
 */
using System.Windows;
using System.Windows.Controls;

namespace WPFHelpers.Dialogs
{
    /// <summary>
    /// Interaction logic for PasswordDlg.xaml
    /// </summary>
    public partial class PasswordDlg : Window
    {
        /// <summary>
        /// These stay null until a button is clicked.
        /// </summary>
        public string User, Password;

        // tx07xx - PasswordDlg
        //
        // ＜説明＞
        // - パスワード入力ダイアログのコンストラクタ
        //
        // ＜パラメータ＞
        // - string title - ダイアログのタイトル
        // - string user - ユーザー名の初期値
        //
        public PasswordDlg(string title, string user)
        {
            InitializeComponent();
            Title = title;
            tbUser.Text = user;
            // Borrows the main window's icon, so an application main window must exist before this
            // dialog is built.
            Icon = Application.Current.MainWindow.Icon;
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            User = tbUser.Text;
            Password = pbPassword.Password;
            DialogResult = true;
            Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Cancel leaves empty strings rather than null, so callers can read the fields safely
            // either way.
            User = "";
            Password = "";
            DialogResult = false;
            Close();
        }
    }
}
