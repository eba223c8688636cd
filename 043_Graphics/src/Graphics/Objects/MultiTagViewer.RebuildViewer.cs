/*
 * Rebuilds a multi-tag viewer's grid after its configuration changes. Configured column paths are
 * checked against the data source, and columns whose paths are not returned are dropped and
 * logged. The grid columns are then recreated, and every existing row and its cell items are
 * resubscribed while the row list is locked. Any exception in that stage shows a warning and
 * returns before the context menu is touched. Small helpers compare a row index with the
 * selected-array expression, refresh the items source, clear the grid and release the adorner
 * control.
 */
using System.Windows;
using System.Windows.Controls;
using Kernel.Tag;
using System;
using System.Collections.Generic;
using Kernel.Helpers;
using ConfigSuite.Internationalization;
using WPFHelpers.Dialogs;
using Graphics.Objects.Properties;
using System.Linq;
using App.RowModels;

namespace Graphics.Objects
{
    public partial class MultiTagViewer : AbstractObjectWithItems, ICloneable, Kernel.Tag.IEventHandler, INumberOfDecimals
    {
        private void RebuildViewer()
        {
            try
            {
                string[] path = new string[config.ColumnsFields.Count];

                int j = 0;
                foreach (MultiTagViewerItem item in config.ColumnsFields)
                {
                    path[j] = item.Path;
                    j++;
                }

                // Any configured column whose Path is not in this returned array counts as invalid
                // below.
                string[] newConfig = ViewerTagManager.GetMTVColumnsFields(NormalizeTagPath(config.DataSource), path);

                // Invalid columns are gathered first and removed in a second loop, because
                // removing from ColumnsFields while enumerating it would break the enumeration.
                List<MultiTagViewerItem> listConfig = new List<MultiTagViewerItem>();

                foreach (MultiTagViewerItem item in Config.ColumnsFields)
                {
                    MultiTagViewerItem column = item;

                    if (column != null)
                    {
                        if (!newConfig.Contains(column.Path))
                        {
                            listConfig.Add(column);
                        }
                    }
                }

                foreach (MultiTagViewerItem column in listConfig)
                {
                    Config.ColumnsFields.Remove(column);

                    RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.Tags,
                                           string.Format(StringTable.MTV_TagException_InvalidMember, Config.DataSource, column.InternalPath));
                }

                // The old columns are cleared so the grid is rebuilt only from the pruned
                // ColumnsFields.
                dataGrid.Columns.Clear();

                RebuildColumns();

                BuildColumns();

                IsDirty = true;

                if (rows != null)
                {
                    bool lockTaken = false;
                    // Locking and releasing a local copy means Monitor.Exit always releases the
                    // object that was locked, even if the rows field is reassigned meanwhile.
                    MultiTagViewerBindingList rowsTemp = rows;

                    try
                    {
                        System.Threading.Monitor.Enter(rowsTemp, ref lockTaken);

                        int c = rows.Count;

                        for (int i = 0; i < c; i++)
                        {
                            MultiTagViewerRow row = rows[i];

                            row.subscribe(_engine, true);

                            row.Reset();

                            while (row.MoveNext())
                            {
                                // The key is the item's position in ColumnsFields, as a string.
                                // The row number is offset by StartIndex: with StartIndex 10, the
                                // third row (i = 2) subscribes as 12. IndexOf gives -1 for an item
                                // no longer in the list.
                                SubscribeTag(_engine, true, row.Current.Value.MultiTagItem, this, config.ColumnsFields.IndexOf(row.Current.Value.MultiTagItem).ToString(), i + Config.StartIndex);
                            }
                        }
                    }
                    finally
                    {
                        if (lockTaken)
                            System.Threading.Monitor.Exit(rowsTemp);
                    }
                }
            }
            catch (Exception)
            {
                // Returning here skips the context-menu update below.
                CustomMessageBox.Show(string.Format(StringTable.MTV_FillError, Name.Text), StringTable.Warning,
                    MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            ContextMenu cm = dataGrid.ContextMenu;

            if (dynamicVector != null)
            {
                // When dynamicVector is set, the last two menu entries are replaced by Add Tag and
                // Remove Tag. This needs at least two existing items. On a later rebuild the pair
                // added previously is what gets removed, so the entries do not pile up.
                cm.Items.RemoveAt(cm.Items.Count - 1);
                cm.Items.RemoveAt(cm.Items.Count - 1);

                MenuItem miAdd = new MenuItem();
                miAdd.Click += OnApplyClicked;
                miAdd.Name = "add";
                miAdd.Header = "Add Tag";
                cm.Items.Add(miAdd);

                MenuItem miRemove = new MenuItem();
                miRemove.Click += OnRemoveClicked;
                miRemove.Name = "remove";
                miRemove.Header = "Remove Tag";
                cm.Items.Add(miRemove);
            }
        }

        private bool MatchesSelectedIndex(MultiTagViewerRow item)
        {
            // The row matches when its Index equals the selected-array expression converted to an
            // int.
            return (item.Index == Convert.ToInt32(selectedArrayIndexExpr.Expression));
        }

        private void ReloadContent()
        {
            RefreshItemsSource();
        }

        private void ClearGrid()
        {
            this.dataGrid.Columns.Clear();
            // Removing the context menu here means RebuildViewer's menu step needs a menu to be
            // set again first.
            this.dataGrid.ContextMenu = null;
            this.dataGrid.ItemsSource = null;
        }

        private void ReleaseAdorner()
        {
            try
            {
                if (adornedControl != null)
                {
                    adornedControl.AdornerContent = null;

                    adornedControl.Content = null;

                    adornedControl.Dispose();

                    adornedControl = null;
                }
            }
            catch
            {
                // If clearing the content throws, Dispose is still attempted, but the field is
                // left non-null on this path.
                if (adornedControl != null)
                {
                    adornedControl.Dispose();
                }
            }
        }
    }
}
