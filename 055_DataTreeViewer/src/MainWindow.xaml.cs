/*
 * The window builds its XAML content, passes both connection flags to its DataWatcher, and on
 * closing asks that DataWatcher to close.
 */
using System;
using System.Windows;
using ConfigSuite;
using ServiceCommonTypes;

namespace DataTreeViewer
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    [Serializable]
    public partial class MainWindow
    {
        public MainWindow(bool showConnection, bool hasConnection)
        {
            InitializeComponent();

            // InitializeComponent must run first, because it creates the DataWatcher element used
            // here.
            DataWatcher.UpdateConnection(showConnection, hasConnection);
            base.Closing += OnMainWindowClosing;
        }

        private void OnMainWindowClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            var dataWatcher = this.DataWatcher;

            if (dataWatcher == null)
            {
                return;
            }

            dataWatcher.CloseDataWatcher();
        }
    }
}
