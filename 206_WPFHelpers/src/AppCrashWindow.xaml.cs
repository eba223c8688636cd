using System.Windows;
using ConfigSuite.Internationalization;
using Kernel.Messages;

namespace WPFHelpers
{
    /// <summary>
    /// Shown when an application ends on an unhandled exception: what happened and where.
    /// </summary>
    public partial class AppCrashWindow : Window
    {
        /// <summary>The application that crashed.</summary>
        public enum CrashAppName
        {
            RuntimeManager,
            Viewer,
            DataWatcher
        }

        public AppCrashWindow(MessageData msg, CrashAppName app)
        {
            InitializeComponent();
            Title = app.ToString();
            tbStoppedWorking.Text = StringTable.AppCrash_StoppedWorking;
            lblStackTrace.Content = StringTable.AppCrash_StackTrace;
            if (msg != null)
            {
                tbMessage.Text = string.IsNullOrEmpty(msg.m_sExceptionMessage) ? msg.m_sMessage : msg.m_sMessage + "\n" + msg.m_sExceptionMessage;
                tbStackTrace.Text = msg.m_sExceptionStackTrace;
            }
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
