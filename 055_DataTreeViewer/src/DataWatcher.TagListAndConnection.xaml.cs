/*
 * Handles the DataWatcher control's connection to a remote runtime and keeps the view in step with
 * it. OnConnectClick works as a toggle. When not connected, it stores the port and IP in shared
 * configuration, closes old channels, calls MonitorConnection once, and starts a timer that keeps
 * calling it. When connected, it clears the tree and pauses the timer. UpdateShowSystemTagsState
 * keeps the connection state in dialogResult and runs the view refresh only when that state
 * changes. RefreshTagList sets the three-state system-tags checkbox from how many SystemTags
 * manager tags appear in the tree.
 */
using Kernel;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using ConfigSuite.Internationalization;
using ConfigSuite.RuntimeConfiguration;
using Aga.Controls.Tree;
using WPFHelpers;
using WPFHelpers.Controls;
using ServiceCommonTypes;
using Kernel.Clients;
using Kernel.Tag;
using Kernel.Helpers;
using System.Threading;
using ListBox = System.Windows.Controls.ListBox;
using ConfigSuite;
using WPFHelpers.Dialogs;

namespace DataTreeViewer
{
    public partial class DataWatcher : UserControl , IEventHandler
    {
        /// <summary>
        /// List by manager tags
        /// </summary>
        private void RefreshTagList()
        {
            List<string> tagnames;
            // Nothing is evaluated until the watcher has started, so the checkbox keeps its
            // current state.
            if (!hasStarted)
                return;

            var copyTags = new List<string>();

            tagnames = ViewerTagManager.RetrieveTagsNameByManager("SystemTags".ToUpper(), false).ToList();

            if (tagnames == null)
                return;

            // With no SystemTags manager tags, nothing can be hidden, so the checkbox reads as
            // fully shown.
            if (tagnames.Count == 0)
            {
                cbShowHideSystemTags.IsChecked = true;
                return;
            }

            // Removing the viewer system tags from the manager tags
            foreach (string systemTag in TagManager.ViewerSystemTags)
            {
                // Names are compared with '@' removed and case ignored. For example, "@Foo" is
                // dropped for the viewer system tag "foo".
                for (int i = 0; i < tagnames.Count; i++)
                {
                    if (tagnames[i].Replace('@'.ToString(), "").ToLower().Equals(systemTag.ToLower()))
                    {
                        tagnames.RemoveAt(i);
                        // Stepping back one index re-checks the element that RemoveAt shifted into
                        // slot i, so adjacent duplicates are both removed.
                        i--;
                    }
                }
            }

            // Upper-casing matches the upper-cased names collected from the tree, so the
            // comparison below ignores case.
            for (int i = 0; i < tagnames.Count; i++)
                tagnames[i] = tagnames[i].ToUpper();

            // System tags shown in the tree
            for (int i = 0; i < tree.Rows.Count; i++)
            {
                // Each row's Tag is cast directly to RowStruct, so a row with any other Tag throws
                // here.
                var row = (RowStruct)tree.Rows[i].Tag;
                string managerName = ViewerTagManager.GetManagerNameFromTagName(row.tagName);

                if (managerName != null && managerName.ToUpper() == "SystemTags".ToUpper())
                    copyTags.Add(row.tagName.ToUpper());
            }

            // Checking whether every system tag is shown
            if (copyTags.Intersect(tagnames).OrderBy(x => x).SequenceEqual(tagnames.OrderBy(x => x)))
            {
                // All remaining manager tags are in the tree; extra tree entries do not matter.
                // For example, manager [A,B] and tree [A,B,C] intersect to [A,B], which matches.
                cbShowHideSystemTags.IsChecked = true;
                return;
            }

            // Some, but not all, system tags are shown, so the checkbox is set to its
            // indeterminate (null) state.
            if (copyTags.Count > 0)                                   // hidden vs nohidden
            {
                cbShowHideSystemTags.IsChecked = null;
                return;
            }
            cbShowHideSystemTags.IsChecked = false;
        }

        /// <summary>
        /// Keeps a dragged column from shrinking below a minimum width: 27 for a column without a
        /// header, 145 for the others.
        /// </summary>
        private void ResizeColumnOnDrag(object sender, DragDeltaEventArgs e)
        {

            // Header
            var header = (e.OriginalSource as Thumb).TemplatedParent as GridViewColumnHeader;

            if (header != null)
            {
                GridViewColumn column = (header as GridViewColumnHeader).Column as GridViewColumn;
                if (column != null)
                {
                    // Checking header item
                    if (column.Header == null)
                    {
                        if (column.ActualWidth < 27)
                            column.Width = 27;

                        return;
                    }

                    if (column.ActualWidth < 145)
                        column.Width = 145;
                }
            }
        }

        private void DisableSubtreeExpansion(object sender, RoutedEventArgs e)
        {
            tree.AllowAddSubtrExpansion = false;
        }

        private void EnableSubtreeExpansion(object sender, RoutedEventArgs e)
        {
            tree.AllowAddSubtrExpansion = true;
        }

        /// <summary>
        /// Moves the caret to the end of the text and scrolls horizontally to it, so the newest
        /// text stays visible.
        /// </summary>
        private void ScrollTextBoxToCaret(object sender, TextChangedEventArgs e)
        {
            ((sender as TextBox)).CaretIndex = ((sender as TextBox)).Text.Length;

            TextBox txt = sender as TextBox;
            Rect r = txt.GetRectFromCharacterIndex(txt.CaretIndex);

            txt.ScrollToHorizontalOffset(r.Right);
        }

        private void CloseConnections()
        {
            HelpersServiceClients.Close();
            GrpcCertificateHelper.CloseGrpcChannel();
        }

        private void UpdateShowSystemTagsState(bool connStatus)
        {
            var state = new ViewState();
            state.watcher = this;
            state.Connected = connStatus;

            // dialogResult is a nullable bool, so a null value never equals the new state and
            // always leads to a refresh.
            if (state.Connected == dialogResult)
                return;

            dialogResult = state.Connected;

            // Invoke runs RefreshView synchronously on the control's dispatcher thread, so this
            // method can be called from a non-UI thread.
            Dispatcher.Invoke(new Action(state.RefreshView));
        }

        private void OnConnectClick(object sender, RoutedEventArgs e)
        {
            // Only an explicit false means disconnected; true or null takes the disconnect branch
            // below.
            if (dialogResult == false)
            {
                isFaulted = false;

                // Cleanning timer if is not null
                if (refreshTimer != null)
                {
                    // The old timer is disposed first, so two monitors never poll at once.
                    refreshTimer.Dispose();
                    refreshTimer = null;
                }

                int port;

                // Confing port
                if (int.TryParse(ptbPort.Valor, out port))
                {
                    // If the port text does not parse, configuration and the first probe are
                    // skipped, but the timer below still starts.
                    ConfigSuite.Configuration.ValroVoPorts.GrpcServerPort = port;

                    // Config IP
                    if (!string.IsNullOrEmpty(IpTextBox.Valor))
                    {
                        var ip = IpTextBox.Valor;
                        ConfigSuite.RuntimeConfiguration.Program.RemoteIP = ip;
                    }
                    else
                        ConfigSuite.RuntimeConfiguration.Program.RemoteIP = "localhost";

                    // Close all clients channels
                    CloseConnections();

                    var previousCursor = Mouse.OverrideCursor;
                    try
                    {
                        Mouse.OverrideCursor = Cursors.Wait;

                        // The runtime is probed only when the tag manager is not already running.
                        if (!ViewerTagManager.IsRunning)
                            hasRuntimeConnection = HelpersServiceClients.HasRuntimeConnection();

                        // Execute first in connection
                        MonitorConnection(null);
                    }
                    catch (Exception)
                    {

                    }
                    finally
                    {
                        // Any exception from the probe is swallowed, and the cursor is restored
                        // either way.
                        Mouse.OverrideCursor = previousCursor;
                    }
                }

                // Creating connection monitor
                refreshTimer = new System.Threading.Timer(MonitorConnection, null, 1000, 750);
                // Blocks the UI thread for 600 ms, before the timer's first tick at 1000 ms, so
                // dialogResult reflects the synchronous MonitorConnection call.
                Thread.Sleep(600);

                if (dialogResult.Value)
                {
                    bLoadAllTags.IsEnabled = true;
                    return;
                }

                // The connection failed, so the IP/port error is shown and the state stays
                // disconnected.
                CustomMessageBox.Show(StringTable.Error_DW_IpOrPort, StringTable.Error_DW_IpOrPort_Title, MessageBoxButton.OK);
                return;
            }

            tree.CleanRows();

            // Clean configs
            Paths.Project = null;

            UpdateShowSystemTagsState(false);

            UpdateConnection(true, false);

            // Stopping the connection monitor
            refreshTimer?.Change(-1, -1);

            // The timer is only paused, not disposed; it is disposed on the next connect.
            dialogResult = false;
            bLoadAllTags.IsEnabled = false;
        }
    }
}
