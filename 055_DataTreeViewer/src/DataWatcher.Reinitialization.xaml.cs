/*
 * Sets type-wide shared state once, reruns watcher setup with a true flag, and returns the
 * tag-loading controls to a disabled, unchecked state.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using Aga.Controls.Tree;
using Kernel.Tag;

namespace DataTreeViewer {
    public partial class DataWatcher : UserControl, IEventHandler {
        /// <summary>
        /// Runs once per type, so every instance shares the same lock object and code table.
        /// </summary>
        static DataWatcher() {
            connectionStateCodes = new byte[] { 0, 3, 4 };
            lockObject = new object();
            connectionProcess = null;
        }

        private void ReinitializeWatcher() {
            InitializeWatcher(true);
        }

        private void ResetControlStates() {
            bLoadAllTags.IsEnabled = false;
            cbShowHideSystemTags.IsChecked = false;
            cbShowHideSystemTags.IsEnabled = false;
            isInitializing = false;
        }
    }
}
