/*
 * Loads the rows shown by a data grid and provides helpers for its layout, screen tags and
 * deserialization. UpdateThread runs under batchLock. Outside runtime it queues one sample row. At
 * runtime it builds a column list, fetches the table through dataGridConfig.GetTable and hands the
 * rows to rowBatches. It posts OnLoadStarted and OnLoadCompleted to the UI dispatcher. The integer
 * converters map stored combo indexes to WPF wrapping and alignment values. Screen tag changes
 * call DelayedRefresh when the filter uses screen tags. The OnDeserialized hook fills missing
 * properties with defaults before ApplySettings runs.
 */
using ConfigSuite;
using ConfigSuite.ProjectSettings;
using Editors.PropertyObjects;
using Graphics.Objects.Properties;
using Kernel;
using Kernel.DataBaseHelper;
using Kernel.Tag;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows;

namespace Graphics.Objects
{
    public partial class GDataGrid : AbstractGObjectWithoutAction, IEventHandler
    {
        /// <summary>
        /// The disposed check returns from the whole method, so a disposed grid gets no
        /// OnLoadCompleted. Every other path, including design time and an unsubscribed grid, posts
        /// it after the lock is released.
        /// </summary>
        private void UpdateThread()
        {
            object _lock = this.batchLock;

            lock (_lock)
            {
                if (disposed) return;

                if (!ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
                {
                    // Design-time preview row: date-time columns get the current time and the
                    // others get "item" plus their index. For three columns where the second is a
                    // date, the row is "item0", the current time, "item2".
                    List<object> listColumHeaders = new List<object>();

                    for (int i = 0; i < dataGridConfig.Columns.Count; i++)
                    {
                        if (dataGridConfig.Columns[i].IsDateTime)
                        {
                            listColumHeaders.Add(DateTime.Now.ToString(ProjectSettingsHandler.DateTimeFormatWithSeparator));
                        }
                        else
                        {
                            listColumHeaders.Add("item" + i);
                        }
                    }

                    rowBatches.Add(listColumHeaders);
                }
                else if (IsSubscribed && dataGridConfig != null)
                {
                    // OnLoadStarted is queued with BeginInvoke, so it runs on the dispatcher
                    // later, not necessarily before the query below.
                    isLoaded = true;

                    ((System.Windows.Threading.Dispatcher)DispatcherObject).BeginInvoke(new Action(OnLoadStarted));

                    string orderBy = dataGridConfig.OrderBy;

                    // The filter, with screen tags replaced, is passed to GetTable as its table
                    // name argument.
                    string tableName = ReplaceScreenTags(dataGridConfig.Filter);

                    string sqlColumns = "";

                    // The column list is built only for Type 0; for other types sqlColumns stays
                    // empty. Each name is lowercased and any "timestamp" in it is quoted. For
                    // example, "Timestamp" and "Value" give "timestamp" (with quotes), then value.
                    if (Config.Type == 0)
                    {
                        foreach (DataGridColumn column in dataGridConfig.Columns)
                        {
                            sqlColumns += column.Name.ToString().ToLower().Replace("timestamp", "\"timestamp\"") + ", ";
                        }

                        // Drops the trailing ", ". With no columns the string stays empty.
                        if (sqlColumns.Length >= 2)
                            sqlColumns = sqlColumns.Remove(sqlColumns.Length - 2);
                    }

                    // A new dictionary is passed by ref on each load.
                    Dictionary<string, DatabaseManager> dict = new Dictionary<string, DatabaseManager>();

                    List<List<object>> result = dataGridConfig.GetTable(sqlColumns, tableName, ref dict, orderBy);

                    // The rows go to rowBatches together with a batch size of 5000.
                    rowBatches.AddBatch(result, 5000);
                }
            }

            ((System.Windows.Threading.Dispatcher)DispatcherObject).BeginInvoke(new Action(OnLoadCompleted));
        }


        private System.Windows.TextWrapping ToTextWrapping(int textWrapping)
        {
            // Indexes outside 0 to 2 fall back to NoWrap.
            switch (textWrapping)
            {
                case 0: return System.Windows.TextWrapping.NoWrap;
                case 1: return System.Windows.TextWrapping.Wrap;
                case 2: return System.Windows.TextWrapping.WrapWithOverflow;
                default: return System.Windows.TextWrapping.NoWrap;
            }
        }

        /// <summary>
        /// Any index other than 0, 1 or 2 maps to Justify. For example, 3 gives Justify.
        /// </summary>
        private TextAlignment ToTextAlignment(int alignment)
        {
            switch (alignment)
            {
                case 0: return TextAlignment.Left;
                case 1: return TextAlignment.Center;
                case 2: return TextAlignment.Right;
                default: return TextAlignment.Justify;
            }
        }

        /// <summary>
        /// Any index other than 0, 1 or 2 maps to Stretch.
        /// </summary>
        private HorizontalAlignment ToHorizontalAlignment(int alignment)
        {
            switch (alignment)
            {
                case 0: return HorizontalAlignment.Left;
                case 1: return HorizontalAlignment.Center;
                case 2: return HorizontalAlignment.Right;
                default: return HorizontalAlignment.Stretch;
            }
        }

        /// <summary>
        /// Reads and writes go straight to Config; this object stores no copy.
        /// </summary>
        [Browsable(false)]
        public override IDocumentLogic CompiledObject
        {
            get { return Config.CompiledObject; }
            set
            {
                {
                    Config.CompiledObject = value;
                }
            }
        }

        /// <summary>
        /// A filter containing '#' triggers a refresh even without a screen tag config. Otherwise
        /// the grid refreshes only when a screen tag config exists.
        /// </summary>
        public override void CompiledObject_ScreenTagChangedDelegate(string screenTagName)
        {
            if (dataGridConfig.Filter.Contains('#'))
            {
                DelayedRefresh();
                return;
            }

            if (!dataGridConfig.HasScreenTagConfig()) return;
            DelayedRefresh();
        }


        /// <summary>
        /// Type 0 reads from the project's audit database, the same case in which UpdateThread
        /// builds an explicit column list.
        /// </summary>
        public string GetConnItem()
        {
            if (Config.Type == 0)
                return ProjectSettingsHandler.AuditDatabase;
            else
                return Config.ConnectionItem;
        }
        /// <summary>
        /// Returns an empty string, never null, when there is no compiled object or the tag has no
        /// value.
        /// </summary>
        private string GetScreenTagValue(string filter)
        {
            if (CompiledObject == null) return string.Empty;
            var value = CompiledObject.getScreenTagValue(filter);
            if (value == null) return string.Empty;
            return value.ToString();
        }

        /// <summary>
        /// Each property is replaced only when it is null, so values read from the stream are kept.
        /// </summary>
        [OnDeserialized]
        private void InitializeDefaults(StreamingContext context)
        {
            if (headerFormat == null)
            {
                headerFormat = new GFont();
                headerFormat.Family = "Segoe UI";
                headerFormat.Size = 12;
                headerFormat.Style = "Normal";
                headerFormat.Weight = 400;
            }

            if (cellFormat == null)
            {
                cellFormat = new GFont();
                cellFormat.Family = "Segoe UI";
                cellFormat.Size = 12;
                cellFormat.Style = "Normal";
                cellFormat.Weight = 400;
            }

            if (headerTextAlignment == null)
            {
                headerTextAlignment = new GPropCombo()
                {
                    SelectedIndex= 0
                };
            }

            if (cellTextAlignment == null)
            {
                cellTextAlignment = new GPropCombo()
                {
                    SelectedIndex = 0
                };
            }

            if (headerHeight == null)
            {
                headerHeight = new GPropEditDoubleMinMax()
                {
                    Value = 20
                };
            }

            if (cellHeight == null)
            {
                cellHeight = new GPropEditDoubleMinMax()
                {
                    Value = 20
                };
            }

            if (loadDataBackground == null)
            {
                loadDataBackground = new GPropBool()
                {
                    Value = true
                };
            }

            InitializeSource();

            if (textWrapping == null)
            {
                textWrapping = new GPropCombo()
                {
                    SelectedIndex = 0
                };

                // Column alignments are set only when textWrapping was missing from the stream,
                // using the alignment indexes ensured above.
                if (dataGridConfig != null)
                    dataGridConfig.InitializeColumnsAlign(headerTextAlignment.SelectedIndex, cellTextAlignment.SelectedIndex);
            }


            if (headerWrapping == null)
            {
                headerWrapping = new GPropCombo()
                {
                    SelectedIndex = 0
                };
            }

            // ApplySettings comes last, after every default is in place.
            ApplySettings();
        }
    }
}
