/*
 * Offers the viewer's public operations: moving the selected grid row up or down, reading and
 * setting the configured row count, removing the selected tag, adding tags to the viewer's dynamic
 * vector, and filtering the rows shown. Reordering works on the shared rows list under a lock. It
 * detaches the grid's items source while the list changes, then reinitialises the viewer and saves
 * the rows. Filtering stores its criteria in FilterValues and installs Contains as the grid's item
 * filter, which reads those criteria for each row.
 */
#region Using

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Controls;
using ConfigSuite;
using ConfigSuite.AttributeHelper;
using Graphics.Objects.Properties;
using Kernel.Helpers;
using Kernel.Tag;
using WPFHelpers.Controls;

#endregion

namespace Graphics.Objects
{
    public partial class MultiTagViewer :
        AbstractObjectWithItems,
        ICloneable,
        Kernel.Tag.IEventHandler,
        INumberOfDecimals
    {
        #region Other methodes

        /// <summary>
        /// A negative increment moves the selected row up and a positive one moves it down. The
        /// scan runs against the direction of movement, so a row that has just moved is not met
        /// again. For example, with rows A,B,C, B selected and increment -1, index 1 matches, and B
        /// is removed and reinserted at 0, giving B,A,C.
        /// </summary>
        private void ShiftSelection(int a_index_increment, DataGrid a_data_grid)
        {
            // Nothing is selected, so there is nothing to move.
            if (a_data_grid.SelectedIndex == -1)
            {
                return;
            }

            lock (rows)
            {
                int row_index;

                for (row_index = (a_index_increment < 0) ? 0 : (a_data_grid.Items.Count - 1);
                     (a_index_increment < 0) ? (row_index < a_data_grid.Items.Count) : (row_index > -1);
                     row_index -= a_index_increment)
                {
                    if (a_data_grid.Items[row_index] != a_data_grid.SelectedItem)
                    {
                        continue;
                    }

                    // The first row cannot move up and the last row cannot move down.
                    bool move_up = (a_index_increment < 0) && (row_index > 0);
                    bool move_down = (a_index_increment > 0) && (row_index < (a_data_grid.Items.Count - 1));

                    if (move_up || move_down)
                    {
                        // The move happens only when the neighbour is not the selected item
                        // itself.
                        if ((move_up && (a_data_grid.Items[row_index - 1] != a_data_grid.SelectedItem)) ||
                            (move_down && (a_data_grid.Items[row_index + 1] != a_data_grid.SelectedItem)))
                        {
                            MultiTagViewerRow row;

                            RefreshAllColumns();

                            // The grid is detached from rows while the row is removed and
                            // reinserted, so it never sees the list half-changed.
                            dataGrid.BeginInit();
                            dataGrid.ItemsSource = null;

                            row = rows[row_index];

                            rows.RemoveAt(row_index);
                            rows.Insert(row_index + a_index_increment, row);

                            dataGrid.ItemsSource = rows;
                            dataGrid.EndInit();

                            InitializeViewer();
                        }

                        // This save also runs when the neighbour check above skipped the move.
                        SaveRowsToFile();
                    }
                }
            }
        }

        #endregion

        #region Public Support Methodes

        /// <summary>
        /// The row that moves is the grid's current selection.
        /// </summary>
        public void MoveUp(int position) => ShiftSelection((-1), dataGrid);

        public void MoveDown(int position) => ShiftSelection(1, dataGrid);

        [Browsable(false)]
        public int Count
        {
            get
            {
                // The grid is created on first access, so the count can be read before the viewer
                // is shown.
                if (dataGrid == null)
                {
                    CreateComponent();
                }

                return dataGrid.Items.Count;
            }
            set
            {
                try
                {
                    if (dataGrid == null)
                    {
                        CreateComponent();
                    }

                    // Assigning the current value does nothing. Any other value turns on UseCount,
                    // rebuilds the rows and marks the object dirty. All exceptions are swallowed.
                    if (Config.Count != value)
                    {
                        Config.UseCount = true;
                        RefreshAllColumns();
                        Config.Count = value;

                        TryRefreshRows(IsScreenTag, true, true);
                        InitializeViewer();
                        IsDirty = true;
                    }
                }
                catch
                {
                    //ignore
                }
            }
        }

        /// <summary>
        /// These read the config field directly and return defaults while it is null.
        /// </summary>
        [Browsable(false)]
        public int ConfigCount => config == null ? 0 : config.Count;

        [Browsable(false)]
        public int ConfigStartIndex => config == null ? 0 : config.StartIndex;

        [Browsable(false)]
        public bool ConfigUseCount => config == null ? false : config.UseCount;


        public void Remove()
        {
            try
            {
                RemoveSelectedTag(null, null, true);
            }
            catch (System.Exception e)
            {
                // Failures are logged only in runtime mode; otherwise they are swallowed.
                if (RuntimeConfiguration.Program.IsRuntime)
                {
                    RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error,
                        Kernel.Messages.RuntimeSource.Viewer, e);
                }
            }
        }

        public void Add(string property, object value)
        {
            // The single pair is wrapped in a dictionary so both Add overloads share one call.
            Dictionary<string, object> dictionary = new Dictionary<string, object>();

            dictionary.Add(property, value);

            ViewerTagManager.AddTagToDynamicVector(VectorName,
                dictionary, true, true);
        }

        public void Add(Dictionary<string, object> properties) =>
            ViewerTagManager.AddTagToDynamicVector(VectorName,
                properties, true, true);

        public void Filter(string property, object value)
        {
            // Earlier criteria are always discarded, even when the filter is being cleared.
            FilterValues = new Dictionary<string, object>();
            // A null property or value removes the filter, so every row shows again.
            if ((property != null) && (value != null))
            {
                FilterValues.Add(property, value);
                dataGrid.Items.Filter = Contains;
            }
            else
                dataGrid.Items.Filter = null;
        }
        public void Filter(Dictionary<string, object> properties)
        {
            FilterValues = new Dictionary<string, object>();
            // The pairs are copied, so later changes to the caller's dictionary do not affect the
            // filter.
            foreach (var kvp in properties)
                FilterValues.Add(kvp.Key, kvp.Value);

            dataGrid.Items.Filter = Contains;
        }

        /// <summary>
        /// A row passes when each cell whose InternalPath equals a filter key has a value that
        /// matches, compared as upper-cased strings. Keys with no such cell do not exclude the row.
        /// For example, the filter {Name: "pump"} keeps a row whose Name cell holds "PUMP".
        /// </summary>
        public bool Contains(object de)
        {
            MultiTagViewerRow row;

            row = de as MultiTagViewerRow;

            List<bool> match = new List<bool>();

            foreach (var kvp in FilterValues)
            {
                foreach (var xm in row)
                {
                    if (xm.Value.MultiTagItem.InternalPath == kvp.Key)
                    {
                        if (xm.Value.Prop.Value.ToString().ToUpper().Equals(kvp.Value.ToString().ToUpper()))
                        {
                            match.Add(true);
                        }
                        else
                        {
                            match.Add(false);
                        }
                    }
                }
            }

            // With no comparisons made, for example with an empty filter, the row is kept.
            foreach (bool m in match)
            {
                if (m == false)
                {
                    return (false);
                }
            }

            return true;
        }
        #endregion
    }
}
