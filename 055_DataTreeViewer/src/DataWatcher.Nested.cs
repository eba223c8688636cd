/*
 * Small nested helper classes of DataWatcher each hold a few values in public fields and expose
 * one method that acts on them: a connection toggle, a tag exclusion test, an event forwarder,
 * tree node matchers and a status view refresh. Set the fields before calling the method, because
 * every method reads its fields and none checks them for null.
 */
using System;
using System.Collections.Generic;
using Aga.Controls.Tree;
using Kernel.Helpers;
using Kernel.Tag;

namespace DataTreeViewer
{
    public partial class DataWatcher
    {
        private sealed class ConnectionToggler
        {
            public DataWatcher watcher;
            public bool isConnected;

            internal void Toggle()
            {
                // The stored flag is inverted, so a toggler built with isConnected true calls
                // InitializeWatcher(false).
                watcher.InitializeWatcher(!isConnected);
            }
        }

        private sealed class TagFilter
        {
            public List<string> ExcludedTags;

            internal bool IsIncluded(DataWatcherItem dataWatcherItem)
            {
                // Contains is an exact, case-sensitive match on the tag name, and a null
                // ExcludedTags throws NullReferenceException.
                return !ExcludedTags.Contains(dataWatcherItem.TagName);
            }
        }

        private sealed class DispatchState
        {
            public DataWatcher watcher;
            public IEvent Event;

            internal void Forward()
            {
                watcher.ApplyEventToRows(Event);
            }
        }

        private sealed class NodeMatcher
        {
            public ITagEvent TagEvent;
            public RowStruct row;

            /// <summary>
            /// Each node's Tag must hold a RowStruct, or the cast fails.
            /// </summary>
            internal bool MatchesTagEvent(TreeNode oNode)
            {
                // Rows that carry a tag name are never event matches and are left to
                // MatchesTagName.
                if (!string.IsNullOrEmpty(((RowStruct)oNode.Tag).tagName))
                    return false;
                // Upper-casing both sides makes this case-insensitive, so "abc" matches an event
                // tag "ABC".
                if (((RowStruct)oNode.Tag).Tag != null &&
                    ((RowStruct)oNode.Tag).Tag.Tag.ToString().ToUpper().Equals(TagEvent.Tag.ToString().ToUpper()))
                    return true;
                // When the tag text differs, the row's own event collection is the fallback test.
                if (((RowStruct)oNode.Tag).tagEvent != null)
                    return ((RowStruct)oNode.Tag).tagEvent.Contains(TagEvent);

                return false;
            }

            /// <summary>
            /// Only named rows match, and unlike MatchesName the comparison here is case-sensitive.
            /// </summary>
            internal bool MatchesTagName(TreeNode oNode)
            {
                if (string.IsNullOrEmpty(((RowStruct)oNode.Tag).tagName))
                    return false;
                return ((RowStruct)oNode.Tag).tagName.Equals(row.tagName);
            }
        }

        private sealed class NameMatcher
        {
            public string tagName;

            internal bool MatchesName(TreeNode oNode)
            {
                // The type test runs before the cast, so nodes without a RowStruct return false
                // instead of throwing.
                if (oNode.Tag != null && oNode.Tag is RowStruct && ((RowStruct)oNode.Tag).tagName != null)
                    return ((RowStruct)oNode.Tag).tagName.ToUpper().Equals(tagName.ToUpper());

                return false;
            }
        }

        private sealed class ViewState
        {
            public DataWatcher watcher;
            public bool Connected;

            internal void RefreshView()
            {
                this.watcher.IpTextBox.Text = this.watcher.IP;
                // The address and port fields are editable only while disconnected.
                this.watcher.IpTextBox.IsEnabled = !this.Connected;
                this.watcher.ptbPort.IsEnabled = !this.Connected;
                this.watcher.elpStatus.Fill = (Connected ? System.Windows.Media.Brushes.LawnGreen : System.Windows.Media.Brushes.Red);
                this.watcher.tblStatus.Text = (Connected ? ConfigSuite.Internationalization.StringTable.DataWatcher_Status_Connected : ConfigSuite.Internationalization.StringTable.DataWatcher_Status_Disconnected);
                this.watcher.gridStatus.ToolTip = (Connected ? null : ConfigSuite.Internationalization.StringTable.DataWatcher_Status_TryConnectToolTip);
                this.watcher.btnConnect.Content = (Connected ? ConfigSuite.Internationalization.StringTable.DataWatcher_Disconnect : ConfigSuite.Internationalization.StringTable.DataWatcher_Connect);

                // The engineering login is dropped only when the view is both disconnected and not
                // synced.
                if (!this.watcher.isSynced && !this.Connected)
                    this.watcher.engineeringLogin = null;
            }
        }
    }
}
