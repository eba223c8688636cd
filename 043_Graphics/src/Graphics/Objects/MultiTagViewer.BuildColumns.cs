/*
 * Styles a WPF DataGrid's cells, headers and rows from the configured column settings, and reacts
 * to a refresh of the tag source named by the configured data source. BuildColumns gives every
 * existing column a Grid cell template around a ContentPresenter, optionally inside a black
 * Border, and turns the spacing value into right and bottom margins that are added to the column
 * widths. RefreshRowSubscriptions and RefreshOnDispatcher both compare the group part of
 * DataSource with the refreshed name. The first detaches every row item under a lock on the row
 * list and then clears it; the second runs RebuildViewer synchronously on the dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using ConfigSuite;
using Kernel;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.Tag;
using App.RowModels;
using WPFHelpers.Controls;
using Graphics.Objects.Properties;

namespace Graphics.Objects
{
    public partial class MultiTagViewer : AbstractObjectWithItems, ICloneable, IEventHandler, INumberOfDecimals
    {
        private void BuildColumns()
        {
            try
            {
                if (dataGrid != null)
                {
                    dataGrid.GridLinesVisibility = DataGridGridLinesVisibility.None;
                    int columnIndex = 0;
                    // A negative spacing is clamped, so -3 becomes 0 and 4 stays 4.
                    double marginThickness = spaceBetweenCells.Value < 0 ? 0 : spaceBetweenCells.Value;
                    foreach (DataGridColumn dataGridColumn in dataGrid.Columns)
                    {
                        ControlTemplate cellTemplate = new ControlTemplate(typeof(DataGridCell));

                        FrameworkElementFactory templateGrid = new FrameworkElementFactory(typeof(Grid));
                        // With no spacing, the Grid takes the cell's Background through a template
                        // binding; with spacing, the Grid gets no background.
                        if (marginThickness == 0)
                            templateGrid.SetValue(Control.BackgroundProperty, new TemplateBindingExtension(Control.BackgroundProperty));

                        FrameworkElementFactory factory = new FrameworkElementFactory(typeof(ContentPresenter));

                        if (showGridLines.Value)
                        {
                            FrameworkElementFactory border = new FrameworkElementFactory(typeof(Border));
                            // With no spacing, the -1 right margin makes neighbouring 1-pixel
                            // borders overlap into a single line; otherwise the margin leaves a
                            // gap as wide as the spacing.
                            border.SetValue(FrameworkElement.MarginProperty, marginThickness == 0 ? new Thickness(0, 0, -1, 0) : new Thickness(0, 0, marginThickness, 0));
                            border.SetValue(Border.BorderThicknessProperty, new Thickness(1));
                            border.SetValue(Border.BorderBrushProperty, Brushes.Black);

                            border.AppendChild(factory);
                            templateGrid.AppendChild(border);
                        }
                        else
                        {
                            templateGrid.AppendChild(factory);
                        }
                        cellTemplate.VisualTree = templateGrid;

                        //Cell Styling
                        Style cellStyle = new Style(typeof(DataGridCell));
                        cellStyle.Setters.Add(new Setter(Control.TemplateProperty, cellTemplate));

                        //style assignment
                        dataGridColumn.CellStyle = cellStyle;

                        // Columns beyond the configured fields get a null item, so the header
                        // style is built from null and the column keeps its current width.
                        MultiTagViewerItem item = Config.ColumnsFields.Count > columnIndex ? Config.ColumnsFields[columnIndex] : null;
                        Style headerStyle = CreateHeaderStyle(item, null);
                        headerStyle.Setters.Add(new Setter(FrameworkElement.MarginProperty, marginThickness == 0 ? new Thickness(0, 0, -1, 0) : new Thickness(0, 0, marginThickness, 0)));

                        //customize Header style
                        dataGridColumn.HeaderStyle = headerStyle;
                        // The spacing is added on top of the configured width, so width 80 with
                        // spacing 4 gives a column of 84 and leaves 80 beside the margin.
                        var width = item != null ? item.Width : dataGridColumn.Width.Value;
                        dataGridColumn.Width = new DataGridLength(width + marginThickness);
                        columnIndex++;
                    }

                    //Row Styling
                    Style rowStyle = new Style(typeof(DataGridRow));
                    // Rows use the same rule vertically: -1 bottom overlap when spacing is zero,
                    // otherwise a gap of the spacing.
                    rowStyle.Setters.Add(new Setter(DataGridRow.MarginProperty, marginThickness == 0 ? new Thickness(0, 0, 0, -1) : new Thickness(0, 0, 0, marginThickness)));
                    dataGrid.RowStyle = rowStyle;
                }
            }
            catch (Exception e)
            {
                // Exceptions are swallowed here and logged only when running in runtime mode.
                if (ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
                    RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, RuntimeSource.FunctionLibrary, e);
            }
        }

        private void RefreshRowSubscriptions(String data)
        {
            // isReady is set even when the refreshed name turns out not to match.
            isReady = true;

            // extract tag like #group.tag
            String buildContext = config.DataSource.Replace("#", "").ToUpper();

            if (buildContext.Contains("."))
                buildContext = buildContext.Split('.')[0];

            // Stop here if it's not tag source.
            if (!buildContext.Equals(data.Replace("#", "").ToUpper()))
                return;

            // Unsubscribe if needed.
            if (rows != null)
            {
                // The row list is held in a local, so Monitor.Exit releases the same object that
                // was entered, and only when lockTaken shows the lock was acquired.
                MultiTagViewerBindingList contexts = rows;
                Boolean lockTaken = false;
                try
                {
                    Monitor.Enter(contexts, ref lockTaken);

                    int count = rows.Count;
                    for (Int32 i = 0; i < count; ++i)
                    {
                        MultiTagViewerRow row = rows[i];
                        row.subscribe(_engine, false);
                        row.Reset();
                        while (row.MoveNext())
                        {
                            KeyValuePair<Guid, MultiTagViewerRowItemWrapper> c = row.Current;
                            // The column index is the item's position in ColumnsFields, or -1 if
                            // absent; the row number passed on is the loop index offset by
                            // StartIndex.
                            int index = config.ColumnsFields.IndexOf(c.Value.MultiTagItem);
                            SubscribeTag(_engine, false, c.Value.MultiTagItem, this, index.ToString(), i + Config.StartIndex);
                            c.Value.UnregisterOnPropertyChanged(HandlePropertyChanged);
                            c.Value.UnregisterOnGetGridCellEvent(FindCellForItem);
                            c.Value.UnregisterOnUpdateTextBoxEvent(UpdateCurrentCellForRow);
                            c.Value.unhookOnPropertyChanged();
                        }
                    }
                    // The list is cleared only after each item's handlers and tag subscriptions
                    // have been detached.
                    rows.UnhookAndClear();
                }
                finally
                {
                    if (lockTaken)
                        Monitor.Exit(contexts);
                }
            }

            if (tagProperty != null && tagEvent != null)
            {
                // The stored tag event is passed with false and then nulled, so a later refresh
                // skips this step.
                tagProperty.Subscribe(tagEvent, false, false);
                tagEvent = null;
            }

            columnVisibility = null;
        }

        private void RefreshOnDispatcher(String data)
        {
            isReady = true;

            // extract tag like #group.tag
            String buildContext = config.DataSource.Replace("#", "").ToUpper();

            if (buildContext.Contains("."))
                buildContext = buildContext.Split('.')[0];

            // Stop here if it's not tag source.
            if (!buildContext.Equals(data.Replace("#", "").ToUpper()))
                return;

            // The rebuild runs synchronously on the viewer's dispatcher at Send priority, ahead of
            // pending dispatcher work.
            dispatcher.Invoke(new Action(RebuildViewer), DispatcherPriority.Send);
        }

        private ITypeString ResolveTypeString(ITypeString root, string[] path)
        {
            // Only a dotted path with more than one segment starting from a TagManager is
            // resolved, starting at the second segment; otherwise root is returned unchanged.
            if (path.Length > 1)
            {
                if (root is TagManager)
                {
                    root = ScreenTagEnumerator.FindMember(root, path, 1);
                }
            }
            return root;
        }

        private void OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Size changes are ignored; the handler returns at once.
            return;
        }
    }
}
