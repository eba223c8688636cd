/*
 * Connects a data grid to the tag engine. Subscribe, depending on the grid type, scans the filter,
 * order-by and free-query text for tag references and subscribes or unsubscribes each one. For
 * history grids it subscribes the start and end date tags. For CSV grids it also toggles cell-edit
 * write-back and a one-second polling timer that refreshes the grid when the file reports a newer
 * modification value. The same activate flag drives attach and detach, so Subscribe(e, false)
 * removes the CSV handler, timer and file client that activation and polling created.
 */
using Kernel.Clients;
using Kernel.Engine;
using Kernel.Helpers;
using System;
using System.Threading;
using System.Windows.Controls;

namespace Graphics.Objects
{
    public partial class GDataGrid : AbstractGObjectWithoutAction, Kernel.Tag.IEventHandler
    {
        #region methods

        public override void InitializeCacheFunctions()
        {
            base.InitializeCacheFunctions();
            // Data is refreshed only after the base class has set up its cache functions.
            RefreshData();
        }

        public override void SetObjectInitValues()
        {
            base.SetObjectInitValues();
            // Each time initial values are applied, any filter or ordering changed at runtime is
            // replaced by the configured initial one.
            Config.Filter = Config.InitialFilter;
            Config.OrderBy = Config.InitialOrderBy;
        }

        #region event handling

        private void SubscribeExpression(string expression, IEngine containerEngine, bool activate)
        {
            if (string.IsNullOrEmpty(expression))
            {
                return;
            }

            // Characters not listed here, such as '.', '_', '<', '>', '[' or ':', stay inside a
            // tag name. '@' and '#' are listed, so "@A@B" splits into "A" and "B".
            char[] separators = new[]
            {
                ' ',
                '\n',
                '\r',
                '`',
                '~',
                '!',
                '@',
                '#',
                '$',
                '%',
                '^',
                '&',
                '*',
                '(',
                ')',
                '-',
                '+',
                '=',
                '{', '}', ';', '\'', '"', ',', '/', '\\', '|'
            };

            var start = expression.IndexOf('@');
            while (start != -1)
            {
                // The search starts after the marker, because the marker is itself a separator and
                // would otherwise end the token at once.
                var end = expression.IndexOfAny(separators, start + 1);
                if (end == -1)
                {
                    end = expression.Length;
                }
                var fullScreenTag = expression.Substring(start + 1, end - start - 1);
                SubscribeTag(containerEngine, activate, this, fullScreenTag);
                start = end;
                // The search resumes at the separator that ended the token, so a marker directly
                // after a token is still found.
                start = expression.IndexOf('@', start);
            }

            start = expression.IndexOf('#');
            while (start != -1)
            {
                var end = expression.IndexOfAny(separators, start + 1);
                if (end == -1)
                {
                    end = expression.Length;
                }
                var tagName = expression.Substring(start + 1, end - start - 1);
                var tag = Config.GetScreenTag(tagName, false);
                SubscribeTag(containerEngine, activate, this, tag);
                start = end;
                start = expression.IndexOf('#', start);
            }
        }

        public override void Subscribe(IEngine e, bool activate)
        {
            Config.Subscribe(e, activate);
            base.Subscribe(e, activate);

            string ScreenTagLast3W = null;
            string lastOrSecondScreenTagLast3W = null;
            // Grid types without a case subscribe no expressions, but their header and cell
            // formats are still subscribed below.
            switch ((DataGridType)Config.Type)
            {
                case DataGridType.Audit:
                    SubscribeExpression(Config.Filter, e, activate);
                    break;
                case DataGridType.Table:
                    // The query text is scanned only for free queries.
                    if (Config.IsFreeQuery)
                    {
                        SubscribeExpression(Config.Query, e, activate);
                    }
                    SubscribeExpression(Config.Filter, e, activate);
                    SubscribeExpression(Config.OrderBy, e, activate);
                    break;
                case DataGridType.History:
                    // The start date is subscribed as a tag only when IndexCBStart equals 1.
                    if (Config.FilterDates.IndexCBStart == 1)
                    {
                        ScreenTagLast3W = Config.FilterDates.TagNameStartDate;
                        // A '#' name is resolved to its screen tag, an empty result is skipped,
                        // and a leading '@' is stripped so SubscribeTag gets the bare name, as in
                        // SubscribeExpression.
                        if (ScreenTagLast3W.StartsWith('#'))
                        {
                            ScreenTagLast3W = Config.GetScreenTag(ScreenTagLast3W, false);
                        }
                        if (!string.IsNullOrEmpty(ScreenTagLast3W))
                        {
                            if (ScreenTagLast3W.StartsWith('@'))
                            {
                                ScreenTagLast3W = ScreenTagLast3W.Substring(1);
                            }
                            SubscribeTag(e, activate, this, ScreenTagLast3W);
                        }
                    }
                    // Same handling for the end date, gated on IndexCBEnd equal to 1.
                    if (Config.FilterDates.IndexCBEnd == 1)
                    {
                        lastOrSecondScreenTagLast3W = Config.FilterDates.TagNameEndDate;
                        if (lastOrSecondScreenTagLast3W.StartsWith('#'))
                        {
                            lastOrSecondScreenTagLast3W = Config.GetScreenTag(lastOrSecondScreenTagLast3W, false);
                        }
                        if (!string.IsNullOrEmpty(lastOrSecondScreenTagLast3W))
                        {
                            if (lastOrSecondScreenTagLast3W.StartsWith('@'))
                            {
                                lastOrSecondScreenTagLast3W = lastOrSecondScreenTagLast3W.Substring(1);
                            }
                            SubscribeTag(e, activate, this, lastOrSecondScreenTagLast3W);
                        }
                    }
                    break;
                case DataGridType.CSV:
                    // The read-only setting is applied on both activation and deactivation.
                    dataGrid.IsReadOnly = Config.CsvConfig.IsReadOnly;
                    if (activate)
                    {
                        dataGrid.CellEditEnding += OnCellEditEnding;
                        if (dataGridConfig.CsvConfig.AutomaticReload)
                        {
                            // The timer first fires after 1000 ms and then every 1000 ms, calling
                            // ReloadCsvIfModified off the UI thread.
                            refreshTimer = new Timer(ReloadCsvIfModified, null, 1000, 1000);
                        }
                    }
                    else
                    {
                        // Each resource is nulled after release so a later activation, or the next
                        // poll, creates fresh ones.
                        dataGrid.CellEditEnding -= OnCellEditEnding;
                        if (refreshTimer != null)
                        {
                            refreshTimer.Dispose();
                            refreshTimer = null;
                        }
                        if (fileService != null)
                        {
                            fileService.Close();
                            fileService = null;
                        }
                    }
                    SubscribeExpression(Config.Filter, e, activate);
                    SubscribeExpression(Config.OrderBy, e, activate);
                    break;
            }

            // Header and cell formats follow the same subscribe or unsubscribe as the grid.
            if (headerFormat != null)
            {
                headerFormat.Subscribe(e, activate);
            }
            if (cellFormat != null)
            {
                cellFormat.Subscribe(e, activate);
            }
        }

        /// <summary>
        /// Timer event handler. Read the csv file ast modified time. If last modified time greater than LastTicks then 
        /// update the datagrid, else do nothing.
        /// </summary>
        /// <param name="state"></param>
        private void ReloadCsvIfModified(Object state)
        {
            // The lock object and file client are created on first use by the timer callback.
            if (syncLock2 == null)
            {
                syncLock2 = new object();
            }
            if (fileService == null)
            {
                fileService = new FileServiceClients();
            }
            // If a previous tick still holds the lock, this tick is skipped rather than queued, so
            // slow file checks never overlap.
            if (!Monitor.TryEnter(syncLock2))
            {
                return;
            }
            try
            {
                var dataLastModified = fileService.CheckCsvLastModified(dataGridConfig.CsvConfig.Path);
                // A reload happens only for a positive value newer than CsvLastTicks: with
                // CsvLastTicks 100, a reported 150 refreshes and 90 or 0 does not. RefreshData is
                // marshalled through the dispatcher because the timer runs on another thread.
                if (dataLastModified > 0 && dataGridConfig.CsvConfig.CsvLastTicks < dataLastModified)
                {
                    ((System.Windows.Threading.Dispatcher)DispatcherObject).Invoke(new Action(RefreshData));
                }
            }
            catch
            {
            }
            finally
            {
                // This is reached only after TryEnter succeeded, so the lock is released exactly
                // once per entered tick, including when the check throws.
                Monitor.Exit(syncLock2);
            }
        }

        /// <summary>
        /// Writes an edited cell's text back to the CSV file, only for editable CSV grids with a
        /// known column, row and item.
        /// </summary>
        private void OnCellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            if (dataGridConfig == null || dataGridConfig.Type != (int)DataGridType.CSV)
            {
                return;
            }
            if (dataGridConfig.CsvConfig == null || dataGridConfig.CsvConfig.IsReadOnly)
            {
                return;
            }
            if (e.Column == null || e.Row == null || e.Row.Item == null)
            {
                return;
            }

            // The column's index in the grid's column collection is unaffected by on-screen
            // reordering, so the CSV column written follows the original column order.
            var columnIndex = dataGrid.Columns.IndexOf(e.Column);
            // The row index is the item's position in the grid's item collection, passed to the
            // file writer as the row.
            var rowIndex = dataGrid.Items.IndexOf(e.Row.Item);
            if (columnIndex < 0 || rowIndex < 0)
            {
                return;
            }

            // Only text-box editors are written back; other editing elements are ignored.
            var tb = e.EditingElement as TextBox;
            if (tb == null)
            {
                return;
            }

            var newValue = tb.Text;
            var error = "";
            // The error string starts empty, and whatever WriteCsv leaves in it is then passed to
            // UpdateTagError.
            FileHelper.WriteCsv(dataGridConfig.CsvConfig.Path, dataGridConfig.CsvConfig.Separator, newValue, columnIndex, rowIndex, ref error);
            dataGridConfig.UpdateTagError(error);
        }

        #endregion event handling

        #endregion methods
    }
}
