/*
 * Keeps a database document's connection string consistent with its database file path, manages
 * its named queries and holds two status texts. For Access and SQL Server file sources, a relative
 * DBFilePath is resolved against Folder before the "Data Source=" element of the connection string
 * is compared or rewritten. Queries live in a dictionary keyed by name. Adding or renaming a query
 * registers OnQueryPropertyChanged with it, which sets IsDirty. After deserialization each query
 * is bound back to this document through SetDoc.
 */
using ConfigSuite.Internationalization;
using Editors;
using Kernel.Helpers;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows;
using WPFHelpers;
using WPFHelpers.MockHelper;

namespace DatabaseEditor
{
    public partial class DBDocument : AbstractDocument, Kernel.Tag.IReferencedObject, IDriverAsDeviceDocument
    {
        /// <summary>
        /// Returns true when the Data Source already matches the resolved path or has just been
        /// rewritten. Returns false for other sources, an empty path, or a connection string with
        /// no Data Source element. Example: for path C:\db\a.mdb, the element Data
        /// Source="C:\old.mdb" becomes Data Source="C:\db\a.mdb" and the method returns true.
        /// </summary>
        public bool UpdateConnectionString()
        {
            if (SelectedSource == DBSource.Access || SelectedSource == DBSource.SqlServerFile)
            {
                var path = DBFilePath;
                if (IsRelativePath)
                {
                    // The stored path may be relative, so it is made absolute against the project
                    // folder, because the connection string holds an absolute path.
                    path = Kernel.Helpers.Paths.GetPathAbsolutFromProjectPath(path, Folder);
                }
                if (string.IsNullOrEmpty(path))
                {
                    return false;
                }
                bool updated = false;
                // Split the connection string
                string[] cs = ConnectionString.Split(';');
                // For each component
                for (int k = 0; k < cs.Length; k++)
                {
                    // If it is a Data Source
                    if (cs[k].StartsWith("Data Source="))
                    {
                        // Quotes and surrounding spaces are stripped first, so Data Source="X" and
                        // Data Source=X both match X; the comparison itself is case-sensitive.
                        if (cs[k].Replace("Data Source=", "").Replace("\"", "").Trim().Equals(path))
                        {
                            return true;
                        }
                        // Update the path
                        cs[k] = "Data Source=\"" + path + "\"";
                        updated = true;
                        // Only the first Data Source element is considered.
                        break;
                    }
                }
                if (!updated)
                {
                    return false;
                }
                // The elements are rejoined with ';' between them; an empty last element, produced
                // by a trailing ';', is kept, so the trailing semicolon survives.
                string newConnectionString = "";
                for (int l = 0; l < cs.Length; l++)
                {
                    newConnectionString += cs[l] + (l == cs.Length - 1 ? "" : ";");
                }
                if (ConnectionString == newConnectionString)
                {
                    return false;
                }
                ConnectionString = newConnectionString;
                return true;
            }
            return false;
        }
        /// <summary>
        /// Return true if the connection string is valid compare to the file path
        /// </summary>
        public bool ConnectionStringIsCorrect
        {
            // Unlike UpdateConnectionString, this checks every Data Source element and applies to
            // any source; a single mismatch gives false. An empty resolved path fails against any
            // Data Source that has a value.
            get
            {
                var path = DBFilePath;
                if (IsRelativePath)
                {
                    path = Kernel.Helpers.Paths.GetPathAbsolutFromProjectPath(path, Folder);
                }
                // Split the connection string
                string[] cs = ConnectionString.Split(';');
                // For each component
                for (int k = 0; k < cs.Length; k++)
                {
                    // If it is a Data Source
                    if (cs[k].StartsWith("Data Source="))
                    {
                        if (!cs[k].Replace("Data Source=", "").Replace("\"", "").Trim().Equals(path))
                        {
                            return false;
                        }
                    }
                }
                // If it is not found it may still be correct because for some driver the path is in the connection string differently
                return true;
            }
        }
        public Visibility RelativePathVisibility
        {
            get
            {
                var source = SelectedSource;
                // Visible only in the file-based cases that UpdateConnectionString can act on, and
                // only when the connection string mentions Data Source.
                if (source == DBSource.Access || source == DBSource.SqlServerFile)
                {
                    if (!string.IsNullOrEmpty(ConnectionString))
                    {
                        if (ConnectionString.Contains("Data Source"))
                        {
                            return Visibility.Visible;
                        }
                    }
                }
                return Visibility.Collapsed;
            }
        }
        public bool IsRelativePath
        {
            get { return relativePath; }
            set
            {
                if (relativePath != value)
                {
                    // Begin/end events and the changing notification are raised only outside
                    // undo/redo, so an undo or redo does not record itself as a new change.
                    if (!_isUndoRedo)
                    {
                        WPFHelpers.Utils.Events.RaiseBeginPropertiesChanged(true);
                        SetChanging("RelativePath");
                    }

                    relativePath = value;
                    // The flag is stored first because ChangePathMode converts DBFilePath to the
                    // new mode; the result still points at the same file relative to Folder.
                    DBFilePath = Kernel.Helpers.Paths.ChangePathMode(DBFilePath, Folder, relativePath);

                    SetChanged("IsRelativePath");
                    if (!_isUndoRedo)
                        WPFHelpers.Utils.Events.RaiseEndPropertiesChanged(true);
                }
            }
        }
        public Dictionary<string, DBQuery> Queries
        {
            get { return queries; }
        }
        public DBQuery[] QueriesForCombo
        {
            get
            {
                // Returns a new array on each read, in dictionary enumeration order, for combo
                // binding.
                return queries.Values.ToArray();
            }
        }
        /// <summary>
        /// Replaces the contents with clones of the given queries, so the two dictionaries share no
        /// query objects. A null argument leaves the current queries untouched. No change handlers
        /// are registered and no notifications are raised.
        /// </summary>
        public void CopyQueries(Dictionary<string, DBQuery> queries)
        {
            if (queries == null)
            {
                return;
            }
            if (this.queries == null)
            {
                this.queries = new Dictionary<string, DBQuery>();
            }
            else
            {
                this.queries.Clear();
            }
            foreach (KeyValuePair<string, DBQuery> v in queries)
            {
                string k = v.Key;
                DBQuery q = v.Value.Clone();
                this.queries.Add(k, q);
            }
        }
        public void AddQuery(DBQuery q)
        {
            // A query whose name is already taken is ignored without any notification.
            if (queries.ContainsKey(q.Name))
            {
                return;
            }
            queries.Add(q.Name, q);
            q.RegisterOnPropertyChanged(new PropertyChangedEventHandler(OnQueryPropertyChanged));
            SetChanged("Queries");
            SetChanged("QueriesForCombo");
        }
        public void RenameQuery(DBQuery q, string nome)
        {
            // The new name must be free; the entry under the old name is replaced by one under
            // the new name.
            if (queries.ContainsKey(nome))
            {
                return;
            }
            // The entry is removed under the old name before Name is updated; assigning Name first
            // would leave the old key behind.
            queries.Remove(q.Name);
            queries.Add(nome, q);
            q.RegisterOnPropertyChanged(new PropertyChangedEventHandler(OnQueryPropertyChanged));
            q.Name = nome;
            SetChanged("Queries");
            SetChanged("QueriesForCombo");
        }
        private void OnQueryPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            IsDirty = true;
        }
        public void RemoveQuery(DBQuery q)
        {
            if (q == null)
            {
                // A null query only shows a "select a query" notification.
                Mock.notification.Show(Mock.MainWindow, StringTable.DBSelectQuery);
                return;
            }
            if (queries.ContainsKey(q.Name))
            {
                queries.Remove(q.Name);
            }
            // Notifications are raised even when no entry had that name.
            SetChanged("Queries");
            SetChanged("QueriesForCombo");
        }
        public override string BrowseItem(Window parent, string item)
        {
            // Shows the item browser as a modal dialog centred on the parent, through the shared
            // notification helper.
            var q = new DBItemBrowser(this, item);
            q.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            Mock.notification.genericWindow = q;
            Mock.notification.genericWOwner = parent;
            var result = Mock.notification.GenericShowDialog();
            // A false or null dialog result (cancel or close) returns the original item unchanged.
            if (result != true)
            {
                return item;
            }
            return Mock.notification.Item;
        }
        [OnDeserialized()]
        private void AfterDeserialization(StreamingContext e)
        {
            // Queries can be null after deserialization; the rebinding is then skipped.
            if (queries == null)
                return;
            foreach (var query in queries.Values)
            {
                query.SetDoc(this);
            }
        }
        public string Status
        {
            get
            {
                // A null backing value reads as an empty string, so bindings never receive null.
                if (status != null)
                    return status;
                return "";
            }
            set
            {
                // Notifications are raised only when the text actually changes; StatusRead below
                // follows the same pattern.
                if (status != value)
                {
                    SetChanging("Status");
                    status = value;
                    SetChanged("Status");
                }
            }
        }

        public string StatusRead
        {
            get
            {
                if (statusRead != null)
                    return statusRead;
                return "";
            }
            set
            {
                if (statusRead != value)
                {
                    SetChanging("StatusRead");
                    statusRead = value;
                    SetChanged("StatusRead");
                }
            }
        }
    }
}
