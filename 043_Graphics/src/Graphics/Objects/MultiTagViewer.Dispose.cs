/*
 * Tears down a MultiTagViewer using the standard Dispose(bool) pattern, guarded by a disposed
 * flag. When disposing is true it works through groups in a fixed order. It stops the refresh
 * timer and waits for any load task, detaches grid handlers and clears the grid on its dispatcher
 * thread, and queues the adorner release. It then unregisters this viewer's callbacks from the
 * config, the row item wrappers, the style and grid property objects and the expressions before
 * disposing each one, and disposes the items held as keys in the combo box and column maps. The
 * base class Dispose always runs, whatever the value of disposing, and the flag is set last.
 */
using Graphics.Objects.ItemObjects;
using Graphics.Objects.Properties;
using Kernel.Tag;
using System;
using System.Collections.Generic;
using System.Threading;

namespace Graphics.Objects
{
    public partial class MultiTagViewer : AbstractObjectWithItems, ICloneable, IEventHandler, INumberOfDecimals
    {
        protected override void Dispose(bool disposing)
        {
            // A second call returns here, because the flag is set only after a full pass,
            // including base.Dispose, has completed.
            if (disposed) return;

            // With disposing false, no managed field is touched and control goes straight to
            // base.Dispose.
            if (disposing)
            {
                // ***** Refresh * Loading ***************************************************

                if (refreshTimer != null)
                {
                    // The timer is stopped before it is disposed so that no further ticks are
                    // raised during teardown.
                    refreshTimer.Stop();
                    refreshTimer.Dispose();
                    refreshTimer = null;
                }

                if (loadTask != null)
                {
                    // This blocks the calling thread until the load finishes, so the task never
                    // runs against fields cleared below; Task.Dispose also throws for a task that
                    // has not completed.
                    if (!loadTask.IsCompleted) loadTask.Wait();
                    loadTask.Dispose();
                    loadTask = null;
                }

                // ***** Grid ****************************************************************

                if (dataGrid != null)
                {
                    // This runs while dataGrid is still set and its handlers are still attached,
                    // before either is removed.
                    RefreshAllColumns();

                    // Each handler this viewer attached is removed so the grid keeps no delegate
                    // pointing back at the viewer.
                    dataGrid.SelectionChanged -= OnSelectionChanged;
                    dataGrid.SizeChanged -= OnSizeChanged;
                    dataGrid.PreviewMouseRightButtonDown -= OnDataGridMouseDown;
                    dataGrid.PreviewKeyDown -= HandleKeyDown;
                    dataGrid.LayoutUpdated -= InitializeColumnsWhenLoaded;

                    // A WPF grid must be changed on its own dispatcher thread, and Invoke waits
                    // for ClearGrid to finish. When that thread has ended or is not in the Running
                    // state, clearing is skipped.
                    if (dataGrid.Dispatcher.Thread.IsAlive && dataGrid.Dispatcher.Thread.ThreadState == ThreadState.Running)
                        dataGrid.Dispatcher.Invoke(ClearGrid);

                    dataGrid = null;
                }

                // BeginInvoke only queues ReleaseAdorner, so Dispose carries on without waiting
                // for the adorner to be released.
                if (adornedControl != null && adornedControl.Dispatcher.Thread.IsAlive && adornedControl.Dispatcher.Thread.ThreadState == ThreadState.Running)
                    adornedControl.Dispatcher.BeginInvoke(new Action(ReleaseAdorner));

                if (FilterValues != null) { FilterValues.Clear(); FilterValues = null; }

                // ***** Config **************************************************************

                if (config != null)
                {
                    // All three callbacks are unregistered before config.Dispose, so nothing
                    // config raises while being disposed reaches this viewer.
                    config.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                    config.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                    config.UnregisterOnGetScreenTag(GetScreenTags);
                    config.Dispose();
                    config = null;
                }

                // ***** Rows ****************************************************************

                lock (rows)
                {
                    if (rows != null)
                    {
                        // Each row is enumerated by hand; Current is a key-value pair whose Value
                        // is the item wrapper.
                        foreach (MultiTagViewerRow row in rows)
                        {
                            // Reset moves the enumerator before the first element, so every
                            // wrapper is visited even if the row was partly enumerated earlier.
                            row.Reset();
                            while (row.MoveNext())
                            {
                                MultiTagViewerRowItemWrapper wrapper = row.Current.Value;
                                wrapper.UnregisterOnPropertyChanged(HandlePropertyChanged);
                                wrapper.UnregisterOnGetGridCellEvent(FindCellForItem);
                                wrapper.UnregisterOnUpdateTextBoxEvent(UpdateCurrentCellForRow);
                                // This is called after the three callbacks are unregistered, so
                                // each wrapper is fully detached before rows is disposed.
                                wrapper.unhookOnPropertyChanged();
                            }
                        }

                        // The row collection is disposed only after every wrapper in it has been
                        // unhooked.
                        rows.Dispose();
                    }
                }
                // rows is cleared outside the lock, after the block that used it as the lock
                // object has exited.
                rows = null;

                // ***** Events * Handlers ***************************************************

                ButtonPreviewDownHandler = null;
                // These handler fields are set to null, dropping the delegates they held.
                ButtonPreviewUpHandler = null;
                ButtonDoubleClickHandler = null;
                EditorPreviewDownHandler = null;
                EditorPreviewUpHandler = null;
                EditorDoubleClickHandler = null;
                cellMouseDownHandler = null;
                cellMouseUpHandler = null;
                selectionChangedHandler = null;
                gridMouseEnterHandler = null;
                headerMouseUpHandler = null;
                doubleClickHandler = null;
                headerPreviewClickHandler = null;
                focusChangedHandler = null;

                // ***** Grid Properties *****************************************************

                if (lineStyleBrush != null) { lineStyleBrush.UnregisterOnPropertyChanged(ProcessPropertyChanged); lineStyleBrush.UnregisterOnPropertyChanging(ProcessPropertyChanging); lineStyleBrush.Dispose(); lineStyleBrush = null; }
                // Every property object here follows the same sequence: unregister both property
                // callbacks, dispose, set to null.
                if (alternatedLineStyleBrush != null) { alternatedLineStyleBrush.UnregisterOnPropertyChanged(ProcessPropertyChanged); alternatedLineStyleBrush.UnregisterOnPropertyChanging(ProcessPropertyChanging); alternatedLineStyleBrush.Dispose(); alternatedLineStyleBrush = null; }
                if (selectedLineStyleBrush != null) { selectedLineStyleBrush.UnregisterOnPropertyChanged(ProcessPropertyChanged); selectedLineStyleBrush.UnregisterOnPropertyChanging(ProcessPropertyChanging); selectedLineStyleBrush.Dispose(); selectedLineStyleBrush = null; }
                if (backgroundBrush != null) { backgroundBrush.UnregisterOnPropertyChanged(ProcessPropertyChanged); backgroundBrush.UnregisterOnPropertyChanging(ProcessPropertyChanging); backgroundBrush.Dispose(); backgroundBrush = null; }
                if (headerBackgroundBrush != null) { headerBackgroundBrush.UnregisterOnPropertyChanged(ProcessPropertyChanged); headerBackgroundBrush.UnregisterOnPropertyChanging(ProcessPropertyChanging); headerBackgroundBrush.Dispose(); headerBackgroundBrush = null; }
                if (headerForegroundBrush != null) { headerForegroundBrush.UnregisterOnPropertyChanged(ProcessPropertyChanged); headerForegroundBrush.UnregisterOnPropertyChanging(ProcessPropertyChanging); headerForegroundBrush.Dispose(); headerForegroundBrush = null; }
                if (borderColorBrush != null) { borderColorBrush.UnregisterOnPropertyChanged(ProcessPropertyChanged); borderColorBrush.UnregisterOnPropertyChanging(ProcessPropertyChanging); borderColorBrush.Dispose(); borderColorBrush = null; }

                // Both index expressions additionally unregister the AcceptExpression callback
                // before the shared sequence runs.
                if (selectedGridIndexExpr != null) { selectedGridIndexExpr.UnregisterOnAcceptExpressionValueEvent(AcceptExpression); selectedGridIndexExpr.UnregisterOnPropertyChanged(ProcessPropertyChanged); selectedGridIndexExpr.UnregisterOnPropertyChanging(ProcessPropertyChanging); selectedGridIndexExpr.Dispose(); selectedGridIndexExpr = null; }
                if (selectedArrayIndexExpr != null) { selectedArrayIndexExpr.UnregisterOnAcceptExpressionValueEvent(AcceptExpression); selectedArrayIndexExpr.UnregisterOnPropertyChanged(ProcessPropertyChanged); selectedArrayIndexExpr.UnregisterOnPropertyChanging(ProcessPropertyChanging); selectedArrayIndexExpr.Dispose(); selectedArrayIndexExpr = null; }

                if (showGridLines != null) { showGridLines.UnregisterOnPropertyChanged(ProcessPropertyChanged); showGridLines.UnregisterOnPropertyChanging(ProcessPropertyChanging); showGridLines.Dispose(); showGridLines = null; }
                if (showHeader != null) { showHeader.UnregisterOnPropertyChanged(ProcessPropertyChanged); showHeader.UnregisterOnPropertyChanging(ProcessPropertyChanging); showHeader.Dispose(); showHeader = null; }
                if (font != null) { font.UnregisterOnPropertyChanged(ProcessPropertyChanged); font.UnregisterOnPropertyChanging(ProcessPropertyChanging); font.Dispose(); font = null; }
                if (rowHeight != null) { rowHeight.UnregisterOnPropertyChanged(ProcessPropertyChanged); rowHeight.UnregisterOnPropertyChanging(ProcessPropertyChanging); rowHeight.Dispose(); rowHeight = null; }
                if (spaceBetweenCells != null) { spaceBetweenCells.UnregisterOnPropertyChanged(ProcessPropertyChanged); spaceBetweenCells.UnregisterOnPropertyChanging(ProcessPropertyChanging); spaceBetweenCells.Dispose(); spaceBetweenCells = null; }

                // ********* Items *************************************************

                if (pendingTagIndices != null) { pendingTagIndices.Clear(); pendingTagIndices = null; }

                if (comboBoxLabels != null)
                {
                    // Only the GItemComboBox keys are disposed; the string values are simply
                    // discarded by Clear.
                    foreach (KeyValuePair<GItemComboBox, string> item in comboBoxLabels) { item.Key.Dispose(); }
                    comboBoxLabels.Clear();
                    comboBoxLabels = null;
                }

                if (columnIndexByItem != null)
                {
                    // Column items are the keys of this map, so each one is disposed before the
                    // map is emptied.
                    foreach (KeyValuePair<MultiTagViewerItem, string> item in columnIndexByItem) { item.Key.Dispose(); }
                    columnIndexByItem.Clear();
                    columnIndexByItem = null;
                }

                VectorName = null;
            }

            // The base class releases its own resources for both values of disposing.
            base.Dispose(disposing);

            // The flag is set only after base.Dispose returns, so a throw anywhere above leaves it
            // false.
            disposed = true;
        }
    }
}
