/*
 * Handles two window actions: choosing a folder for the projects or logger path through the
 * storage provider's folder picker, and starting the viewer executable for one of the two servers.
 * The button's Tag decides which path property supplies the start location and receives the chosen
 * folder. The viewer launch picks a server label by indicator colour, falls back to the local
 * redundancy status, and passes that label, the small port and "redundancy" as arguments.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Media;
using Avalonia.Platform.Storage;
using ConfigSuite.Internationalization;
using Kernel.Helpers;
using RedundancyLORVOTIX.Avalonia;
using RedundancyLORVOTIX.Avalonia.Dialogs;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;

namespace RedundancyLORVOTIX.Avalonia
{
    public partial class RedundancyServerWindow : Window, INotifyPropertyChanged
    {
        #region Events
        /// <summary>
        /// Tag "0" selects the projects path; any other Tag starts at the logger path with the
        /// logger title, but only "1" stores the result, so another Tag shows the picker and
        /// discards the choice.
        /// </summary>
        private async void btnChange_ClickAsync(object sender, RoutedEventArgs e)
        {
            Button button = sender as Button;
            if (button == null)
            {
                return;
            }
            var window = VisualRoot as Window;
            string path = string.Empty;
            var tag = button.Tag?.ToString();
            IStorageFolder startFolder = await window.StorageProvider.TryGetFolderFromPathAsync(tag == "0" ? RedundancyProjectsPath : RedundancyLoggerPath);
            IReadOnlyList<IStorageFolder> folders = await window.StorageProvider.OpenFolderPickerAsync(new FolderPickerOpenOptions
            {
                Title = tag == "0" ? StringTable.Redundancy_ProjectFolder : StringTable.Redundancy_LoggerFolder,
                AllowMultiple = false,
                SuggestedStartLocation = startFolder
            });
            // An empty result leaves both paths unchanged.
            if (folders.Count > 0)
            {
                // Path is a Uri, and LocalPath turns it into a file system path string.
                path = folders[0].Path.LocalPath;
                if (tag == "0")
                {
                    RedundancyProjectsPath = path;
                }
                else if (tag == "1")
                {
                    RedundancyLoggerPath = path;
                }
            }
        }

        /// <summary>
        /// On Linux only a message is shown; elsewhere nothing happens unless Viewer.exe exists
        /// under the install path.
        /// </summary>
        private async void btn_OpenTrayAsync()
        {
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
            {
                await CustomMessageBox.Show(this, string.Format(StringTable.NotImplemented_Linux, StringTable.Viewer_Tray_Label) + ".");
            }
            else
            {
                string v = Paths.AppendInstallPath("Viewer.exe");
                if (File.Exists(v))
                {
                    string path;
                    // Server 1 is checked first, so if both indicators are LightGreen server 1
                    // wins.
                    if (Server1Indicator.Fill == Brushes.LightGreen)
                    {
                        path = Server1Label.Text;
                    }
                    else if (Server2Indicator.Fill == Brushes.LightGreen)
                    {
                        path = Server2Label.Text;
                    }
                    else
                    {
                        // With neither indicator LightGreen, server 1 is the default unless the
                        // local status is Active, which switches to server 2.
                        path = Server1Label.Text;
                        if (LocalRedundancyStatus == Kernel.Helpers.RedundancyHelper.StatusOfRedundancy.Active)
                        {
                            path = Server2Label.Text;
                        }
                    }
                    var startInfo = new ProcessStartInfo(v);
                    // A null label becomes an empty argument, so the port and "redundancy" keep
                    // their second and third positions.
                    startInfo.ArgumentList.Add(path ?? string.Empty);
                    startInfo.ArgumentList.Add(RedundancySmallPort.ToString());
                    startInfo.ArgumentList.Add("redundancy");
                    Process.Start(startInfo);
                }
            }
        }
        #endregion
    }
}
