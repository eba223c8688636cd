/*
 * Asks the user to confirm stopping redundancy, then shows a wait cursor while it awaits
 * StartMonitorAsync on Windows or calls KillRuntimeAsRoot elsewhere.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;

using System.Threading.Tasks;

using RedundancyLORVOTIX.Avalonia.Dialogs;
using Avalonia.Input;
using ConfigSuite.Internationalization;
using System.Runtime.InteropServices;

namespace RedundancyLORVOTIX.Avalonia
{

    /// <summary>
    /// Redundancy Server window.
    /// </summary>
    public partial class RedundancyServerWindow : Window, System.ComponentModel.INotifyPropertyChanged
    {
        private async Task StopRedundancyButton_Click(object sender, RoutedEventArgs e)
        {
            var messageBoxResult = await CustomMessageBox.Show(this, StringTable.StopRedundancy, StringTable.StopConfirmation, CustomMessageBoxButton.YesNo, CustomMessageBoxImage.Warning);
            // Any result other than Yes does nothing.
            if (messageBoxResult == CustomMessageBoxResult.Yes)
            {
                Cursor = new Cursor(StandardCursorType.Wait);
                try
                {
                    // Only the Windows branch is awaited; the other branch runs synchronously.
                    if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
                    {
                        await StartMonitorAsync();
                    }
                    else
                    {
                        KillRuntimeAsRoot();
                    }
                }
                finally
                {
                    // Restores the arrow cursor even if either platform step throws, so the wait
                    // cursor is not left showing.
                    Cursor = new Cursor(StandardCursorType.Arrow);
                }
            }
        }
    }
}
