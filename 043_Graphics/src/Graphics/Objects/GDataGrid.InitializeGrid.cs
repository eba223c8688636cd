/*
 * Rebuilds the data grid's columns and fills its rows. InitializeGrid works under a lock: it
 * clears a batch collection bound as the ItemsSource, recreates the columns and their styles,
 * shows a wait cursor and starts UpdateThread on a pool task. It skips all of this while an
 * earlier load task is still running, unless runtime mode has not loaded yet. BuildTableSource
 * instead builds one complete list on the calling thread and assigns it as the ItemsSource. That
 * list comes from a table query at runtime, or is a single sample row otherwise.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Kernel;
using Kernel.Tag;
using WPFHelpers.Controls;
using DynamicExpresso;
using Graphics.Objects.Properties;
using System.Windows.Input;
using Editors.PropertyObjects;
using System.Data.Common;
using Kernel.DataBaseHelper;
using System.Windows.Data;
using System.Threading;
using System.Threading.Tasks;
using System.Web;

namespace Graphics.Objects
{
    public partial class GDataGrid : AbstractGObjectWithoutAction, IEventHandler
    {
        void InitializeGrid()
        {
            if (syncLock == null)
            {
                syncLock = new object();
            }
            bool lockTaken = false;
            try
            {
                // The ref flag lets the finally block release the monitor only if it was actually
                // acquired.
                Monitor.Enter(syncLock, ref lockTaken);
                // Reload is true at runtime before the grid has loaded, so a running task does not
                // block that first load.
                bool reload = ConfigSuite.RuntimeConfiguration.Program.IsRuntime && !isLoaded;
                if (!reload && (loadTask != null) && (!loadTask.IsCompleted))
                {
                    return;
                }
                if (rowBatches == null)
                {
                    if (batchLock == null)
                    {
                        batchLock = new object();
                    }
                    rowBatches = new ObservableCollectionBatch<System.Collections.Generic.List<object>>();
                    dataGrid.ItemsSource = rowBatches;
                    // Lets WPF read the bound collection from other threads, provided writers lock
                    // batchLock too.
                    System.Windows.Data.BindingOperations.EnableCollectionSynchronization(rowBatches, batchLock);
                }
                // Old rows are dropped before the columns are rebuilt, so stale rows never show
                // under new columns.
                rowBatches.Clear();
                List<DataGridTextColumn> columns = dataGridConfig.CreateColumns();
                dataGrid.Columns.Clear();
                foreach (DataGridTextColumn column in columns)
                {
                    dataGrid.Columns.Add(column);
                }
                BuildColumnStyles();
                dataGrid.Cursor = Cursors.Wait;
                // Storing the task lets the check above detect a load that is still in progress.
                loadTask = Task.Run(new Action(UpdateThread));
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(syncLock);
                }
            }
        }
        void BuildTableSource()
        {
            List<DataGridTextColumn> columns = dataGridConfig.CreateColumns();
            dataGrid.Columns.Clear();
            foreach (DataGridTextColumn column in columns)
            {
                dataGrid.Columns.Add(column);
            }
            BuildColumnStyles();
            List<System.Collections.Generic.List<object>> table;
            table = new List<System.Collections.Generic.List<object>>();
            if (ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
            {
                if (IsSubscribed && dataGridConfig != null)
                {
                    string filter, orderBy;
                    orderBy = dataGridConfig.OrderBy;
                    filter = ReplaceScreenTags(dataGridConfig.Filter);
                    string columnNames;
                    columnNames = "";
                    // The column list is only built when Config.Type is 0. Otherwise an empty
                    // string goes to GetTable.
                    if ((Config.Type == 0))
                    {
                        foreach (Editors.PropertyObjects.DataGridColumn gridColumn in (dataGridConfig.Columns))
                        {
                            // Names are lowercased and "timestamp" is quoted wherever it appears,
                            // so "TimeStamp" becomes "\"timestamp\"" and "timestamp_x" becomes
                            // "\"timestamp\"_x".
                            columnNames = columnNames + gridColumn.Name.ToString().ToLower().Replace(("timestamp"),("\"timestamp\"")) + (", ");
                        }
                        // Strips the trailing ", " that the loop appends. With no columns the
                        // string stays empty.
                        if (columnNames.Length >= 2)
                            columnNames = columnNames.Remove(columnNames.Length - 2);
                    }
                    Dictionary<string, DatabaseManager> managers;
                    managers = new Dictionary<string, DatabaseManager>();
                    // A fresh, empty manager dictionary is passed by ref on every call.
                    table = dataGridConfig.GetTable(columnNames, filter, ref managers, orderBy);
                }
            }
            else
            {
                System.Collections.Generic.List<object> row = new System.Collections.Generic.List<object>();
                // The index is advanced at the end of the body, so each column adds exactly one
                // cell.
                for (int index = 0; index < (dataGridConfig.Columns.Count); )
                {
                    if (dataGridConfig.Columns[index].IsDateTime)
                    {
                    // Date columns show the current time in the project's date format.
                    row.Add(DateTime.Now.ToString(ConfigSuite.ProjectSettings.ProjectSettingsHandler.DateTimeFormatWithSeparator));
                    }
                    else
                    {
                    // Other columns show a placeholder, for example index 2 gives "item2".
                    row.Add(("item") + (index.ToString()));
                    }
                    index++;
                }
                table.Add(row);
            }
            // This replaces any batch collection that InitializeGrid bound earlier.
            dataGrid.ItemsSource = table;
        }
    }
}
