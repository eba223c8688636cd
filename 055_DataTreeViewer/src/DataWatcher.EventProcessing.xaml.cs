/*
 * Applies incoming events to the rows of the tree view. ProcessEvent hands each event to a new
 * BackgroundWorker. The worker's handler only passes the event back to the control's dispatcher,
 * so ApplyEventToRows runs on the UI thread. There it picks the rows to refresh from the event's
 * RowStruct and calls UpdateRowValue on each.
 */
using Aga.Controls.Tree;
using Kernel;
using Kernel.Tag;
using ServiceCommonTypes.Tags;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;


namespace DataTreeViewer
{
    /// <summary>
    /// Логика взаимодействия для DataWatcher.xaml
    /// </summary>
    public partial class DataWatcher: UserControl, IEventHandler
    {
        /// <summary>
        /// Counts rows a collapsed-aware walk would show: an expanded child contributes itself
        /// plus its own descendants' count, while a collapsed child counts as one. A node with
        /// no children gives zero.
        /// </summary>
        private int CountVisibleNodes(TreeNode node)
        {
            int count = 0;

            foreach (var child in node.Children)
            {
                if (child.IsExpanded)
                {
                    // Example: two children, the first expanded with three collapsed children and
                    // the second collapsed, give 1 + 3 + 1 = 5.
                    count += 1 + CountVisibleNodes(child);
                }
                else
                    count++;
            }

            return count;
        }
       
        public void ProcessEvent(IEvent ev)
        {
            var worker = new BackgroundWorker();

            worker.DoWork += OnWorkerDoWork;

            // The event travels as the worker's argument, and nothing waits for completion, so
            // ProcessEvent returns at once.
            worker.RunWorkerAsync(ev);
        }

        private void OnWorkerDoWork(object sender, DoWorkEventArgs ea)
        {
            IEvent eee = ea.Argument as IEvent;

            // An argument that is not an IEvent is dropped here; BeginInvoke queues the update
            // without blocking the worker thread.
            if (eee != null)
                this.Dispatcher.BeginInvoke(() => this.ApplyEventToRows(eee));
        }

        private void ApplyEventToRows(Kernel.Tag.IEvent ev)
        {
            try
            {
                var tagEvent = ev as Kernel.Tag.ITagEvent;
                var row = ev.Info as RowStruct;

                // Only events whose Info is a RowStruct reach the tree.
                if (row == null)
                    return;

                List<TreeNode> items = null;

                if (row.rowType == RowStructType.ITag || row.rowType == RowStructType.Property || row.rowType == RowStructType.Expression)
                {
                    // For these types every row of the same rowType is refreshed, not only the row
                    // the event names.
                    items = tree.Rows.Where(node => node.Tag is RowStruct && ((RowStruct)node.Tag).rowType == row.rowType).ToList();
                }
                else if (row.rowType == RowStructType.DynamicVector)
                {
                    // Dynamic vectors refresh only the row holding this very RowStruct instance,
                    // since == on object compares references.
                    items = tree.Rows.Where(node => node.Tag == row).ToList();
                }

                // Any other rowType leaves items null, so no row is updated.
                if (items != null)
                {
                    foreach (var item in items)
                    {
                        if (row.rowType == RowStructType.ITag)
                        {
                            var key = tagEvent.Tag as TagKey;
                            // For tag rows the property index comes from the event's TagKey; a tag
                            // that is not a TagKey uses index 0.
                            UpdateRowValue(item, key != null ? key.PropertyIndex : 0, true);
                        }
                        else
                            UpdateRowValue(item, 0, true);
                    }
                }

            }
            catch (Exception)
            {

            }
        }
    }
}
