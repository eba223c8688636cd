/*
 * Sets a window's icon from an image packed in a given assembly, and checks the user's temp folder
 * for an excessive file count, offering to empty it. CleanTemps returns true when the folder holds
 * at most 60000 files or when deletion brings it back under that count. It returns false if the
 * user declines or too many files remain, after showing a message naming the affected product.
 */
using ConfigSuite;
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using WPFHelpers.Dialogs;

namespace WPFHelpers
{
    public class ConfigurationHelper
    {
        /// <summary>
        /// Sets the images.
        /// </summary>
        /// <param name="oWindow">The owindow.</param>
        public static void SetWindowImage(Window oWindow, string project = "Suite")
        {
            // The pack URI points at the images folder inside the assembly named by project; with
            // the default, that is the Suite assembly.
            oWindow.Icon = BitmapFrame.Create(new Uri("pack://application:,,,/" + project + ";component/images/adisralogo-only.png", UriKind.RelativeOrAbsolute));
        }
        /// <summary>
        /// Cleans the temps.
        /// </summary>
        /// <returns></returns>
        public static bool CleanTemps(bool isRunTime)
        {
            string strTemps;
            // strTemps only fills the placeholder in the warning messages, telling the user which
            // product is affected.
            if (isRunTime) { strTemps = "RunTime"; }
            else { strTemps = "Suite"; }
            string sPath = System.IO.Path.GetTempPath();
            string[] aFiles = System.IO.Directory.GetFiles(sPath);
            if (aFiles.Length > 60000)
            {
                if (CustomMessageBox.Show(ConfigSuite.Internationalization.StringTable.Temp_RemoveAsk, ConfigSuite.Internationalization.StringTable.Warning,
                            MessageBoxButton.YesNo, MessageBoxImage.Exclamation) == MessageBoxResult.Yes)
                {
                    // Each file is deleted on its own and any failure, such as a locked file, is
                    // skipped, so one busy file does not stop the rest.
                    foreach (string file in aFiles)
                    {
                        try { File.Delete(file); }
                        catch (Exception ex) { }
                    }
                    // The folder is read again to count the survivors; for example, 70000 files
                    // with 15000 locked leaves 15000, which is under the limit, so true is
                    // returned.
                    aFiles = System.IO.Directory.GetFiles(sPath);
                    if (aFiles.Length > 60000)
                    {
                        CustomMessageBox.Show(string.Format(ConfigSuite.Internationalization.StringTable.Temp_CouldnotRemove, strTemps));
                        return false;
                    }
                    else return true;
                }
                else
                {
                    CustomMessageBox.Show(string.Format(ConfigSuite.Internationalization.StringTable.Temp_AnswerNo, strTemps));
                    return false;
                }
            }
            else return true;
        }
    }
}
