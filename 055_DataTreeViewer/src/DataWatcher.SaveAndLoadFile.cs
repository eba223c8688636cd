/*
 * Writes the tag names of the tree's top-level rows to a text file under a "Tag Name" header, and
 * reads such a file back to add rows. Both handlers hand their dialog to
 * WPFHelpers.MockHelper.Mock.notification, which shows it and then supplies the chosen file name.
 * Loading passes the names to ViewerTagManager.LoadAllTagsDataWatcher and adds the returned items
 * to the tree.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;

using Kernel;
using Kernel.Helpers;
using Aga.Controls.Tree;
using Kernel.Tag;

using Aga.Controls;

namespace DataTreeViewer
{
    /// <summary>
    /// Interaction logic for DataWatcher.xaml
    /// </summary>
    public partial class DataWatcher : UserControl, Kernel.Tag.IEventHandler
    {
        void butSaveClick(object aO, RoutedEventArgs aA)
        {
            Microsoft.Win32.SaveFileDialog lA = new Microsoft.Win32.SaveFileDialog();
            lA.Filter = ConfigSuite.Internationalization.StringTable.DataWatcher_SaveFileFilter;
            WPFHelpers.MockHelper.Mock.notification.saveFileDlg = lA;
            bool? lB = WPFHelpers.MockHelper.Mock.notification.SaveFileShowDialog();
            // Only an explicit true result writes the file; a false or null result leaves it
            // untouched.
            if (lB == true) {
                // FileMode.Create truncates an existing file, so a save replaces its contents
                // rather than appending to them.
                System.IO.FileStream lF = new System.IO.FileStream(WPFHelpers.MockHelper.Mock.notification.saveFileDlgFileName, System.IO.FileMode.Create, System.IO.FileAccess.Write);
                System.IO.StreamWriter lG = new System.IO.StreamWriter(lF);
                // Loading skips any line equal to this header.
                lG.WriteLine("Tag Name");

                StringBuilder lH = new StringBuilder();

                // Only the top-level nodes in tree.Items are visited, and rows whose tagName is
                // null or empty are left out of the file.
                foreach (TreeNode lK in tree.Items)
                {
                    if (!string.IsNullOrEmpty((lK.Tag as RowStruct).tagName))
                    {
                        lH.Append((lK.Tag as RowStruct).tagName);
                        lG.WriteLine(lH.ToString());
                        // Clearing the builder keeps each written line to a single name.
                        lH.Remove(0, lH.Length);
                    }
                }

                // Closing the writer flushes the buffered lines to the file.
                lG.Close();
                lF.Close();

                lG = null;
                lF = null;
            }
        }

        void OnLoadFileClick(object aO, RoutedEventArgs aA)
        {
            Microsoft.Win32.OpenFileDialog lA = new Microsoft.Win32.OpenFileDialog();
            lA.Filter = ConfigSuite.Internationalization.StringTable.DataWatcher_LoadFileFilter;
            WPFHelpers.MockHelper.Mock.notification.openFileDlg = lA;

            bool? lB = WPFHelpers.MockHelper.Mock.notification.OpenFileShowDialog();
            if (lB == true) {
                System.IO.FileStream lF = new System.IO.FileStream(WPFHelpers.MockHelper.Mock.notification.openFileDlgFileName, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                System.IO.StreamReader lG = new System.IO.StreamReader(lF);
                string lL = lG.ReadLine();
                List<string> lH = new List<string>();
                while (lL != null) {
                    // The header is dropped wherever it appears, but blank lines are kept as
                    // names.
                    if (lL != "Tag Name")
                        lH.Add(lL);
                    lL = lG.ReadLine();
                }
                lG.Close();
                lF.Close();

                List<DataWatcherItem> lI = ViewerTagManager.LoadAllTagsDataWatcher(false, false, lH);
                
                AddTagRows( lI );
                tree.RefreshItens();
                tree.UpdateLayout();
                // The check keeps Last() from throwing on an empty row list.
                if (tree.Rows.Any())
                    tree.ScrollIntoView(tree.Rows.Last());
                return;
            }
        }
    }
}
