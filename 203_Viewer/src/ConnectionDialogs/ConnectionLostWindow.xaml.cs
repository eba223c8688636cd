using System.Windows;
using ConfigSuite.Internationalization;

namespace ConnectionDialogs
{
    /// <summary>
    /// Shown by the Viewer over its main window while the connection to the runtime is lost; the
    /// main window closes it once the connection is back.
    /// </summary>
    public partial class ConnectionLostWindow : Window
    {
        public ConnectionLostWindow()
        {
            InitializeComponent();
            Title = StringTable.Viewer_ConnectionLost;
            tbConnectionLost.Text = StringTable.Viewer_ConnectionLost;
            tbReestablish.Text = StringTable.Viewer_ReestablishConnection;
        }
    }
}
