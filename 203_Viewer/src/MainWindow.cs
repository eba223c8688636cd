/*
 * Keeps the main window's connection indicator and its IP and port inputs in step with the tag
 * manager's connection state, and opens or closes a child window when the connection is lost. The
 * methods share the isBusy, isConnected and isChildOpen flags and the childWindow field. A set
 * isBusy suppresses refreshes until OpenConnectionLostWindow clears it.
 */
using System;
using System.Windows;
using System.Windows.Media;
using ConfigSuite.ProjectSettings;
using ConnectionDialogs;
using Kernel.Tag;

namespace Viewer
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow
    {
        #region Private Methods

        /// <summary>
        /// Refresh the connection state and the connection indicator
        /// </summary>
        private void ConnectViewer()
        {
            // While busy, the refresh is skipped and the indicator and flags are left unchanged.
            if (isBusy)
                return;

            try
            {
                // If reading IsConnected throws, the viewer is treated as disconnected instead of
                // passing the exception on.
                isConnected = ViewerTagManager.IsConnected;
            }
            catch
            {
                isConnected = false;
            }

            if (isConnected)
            {
                IpTextBox.IsEnabled = false;
                PortTextBox.IsEnabled = false;

                // The change notifications fire only on the transition into green, such as red or
                // yellow to green, and not on every refresh while already connected.
                if (eIsConnected.Fill != Brushes.LightGreen)
                {
                    SetChanged("IsConnectedEnable");
                    SetChanged("ButtonContent");
                }

                eIsConnected.Fill = Brushes.LightGreen;
            }
            else
            {
                CloseSplash();
                eIsConnected.Fill = Brushes.Red;
            }
        }

        /// <summary>
        /// Close the connection lost window
        /// </summary>
        private void CloseWindow()
        {
            // The childWindow field must already have been assigned by OpenConnectionLostWindow,
            // and a window that is not visible is left as it is.
            if (!childWindow.IsVisible)
                return;

            childWindow.Close();
        }
        
        private void OpenConnectionLostWindow()
        {
            isBusy = false;
            // isChildOpen stays true until the Closed handler clears it, and yellow marks the lost
            // state, distinct from red and green.
            isChildOpen = true;
            eIsConnected.Fill = Brushes.Yellow;
            childWindow = new ConnectionLostWindow();
            childWindow.Owner = this;
            childWindow.Closing += OnConnectionLostWindowClosing;
            childWindow.Closed += OnConnectionLostWindowClosed;
            childWindow.Show();
            childWindow.Focus();
            childWindow.BringIntoView();
        }

        private void OnConnectionLostWindowClosed(object s, EventArgs e)
        {
            isChildOpen = false;
        }

        private void ResetConnectionControls()
        {
            IpTextBox.IsEnabled = true;
            PortTextBox.IsEnabled = true;
            eIsConnected.Fill = Brushes.Red;
        }

        private void OpenStartupScreen(object s, EventArgs e)
        {
            OpenGraphic(ProjectSettingsHandler.StartupScreen);
        }
        
        #endregion Private Methods

        private void TheViewerAppSelector_RequestApp(object s, EventArgs e)
        {
            Show();
        }
    }
}
