/*
 * Sets up a copy of the viewer and manages its live state. Clone copies the viewer and each of its
 * property objects. Initialization waits until the data grid has loaded. SetObjectInitValues
 * brings column visibility and script-changed cell styling back in line with the configuration.
 * Subscribe attaches every row, and every item in a row, to the engine or detaches them, and
 * deactivation also releases the viewer's own tag event and column visibility state.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using ConfigSuite;
using Graphics.Objects.ItemObjects;
using Graphics.Objects.Properties;
using Kernel;
using Kernel.Engine;
using Kernel.Logic;
using Kernel.Messages;
using Kernel.Tag;
using WPFHelpers.Collections;
using WPFHelpers.Controls;

namespace Graphics.Objects
{
    public partial class MultiTagViewer : AbstractObjectWithItems, ICloneable, IEventHandler, INumberOfDecimals
    {
        #region ICloneable

        /// <summary>
        /// Starts from base.Clone and then replaces each property object with its own clone, so the
        /// copy and the original do not share mutable settings. Any exception yields null, so
        /// callers must check for it.
        /// </summary>
        public override object Clone()
        {
            try
            {
                MultiTagViewer ret = (MultiTagViewer)base.Clone();
                ret.SpaceBetweenCells = SpaceBetweenCells.Clone() as GPropEditDouble;
                // A fresh list is needed so that adding cloned tag properties to the copy leaves
                // the original's list unchanged.
                ret.tagProperties = new List<ITagProperty>();
                foreach (ITagProperty mcl in tagProperties)
                {
                    ret.tagProperties.Add(mcl.Clone() as TagProperty);
                }
                ret.RowHeight = RowHeight.Clone() as GPropEditDoubleMinMax;
                ret.Font = Font.Clone() as GFont;
                ret.ShowGridLines = ShowGridLines.Clone() as GPropBool;
                ret.Background = Background.Clone() as GPropBrush;
                ret.LineStyle = LineStyle.Clone() as GPropBrush;
                ret.AlternatedLineStyle = AlternatedLineStyle.Clone() as GPropBrush;
                ret.SelectedLineStyle = SelectedLineStyle.Clone() as GPropBrush;
                ret.HeaderBackground = HeaderBackground.Clone() as GPropBrush;
                ret.HeaderForeground = HeaderForeground.Clone() as GPropBrush;
                ret.ShowHeader = ShowHeader.Clone() as GPropBool;
                ret.SelectedGridIndex = SelectedGridIndex.Clone() as GExpr;
                ret.SelectedIndex = SelectedIndex.Clone() as GExpr;
                ret.Config = Config.Clone() as GMultiTagViewer;
                ret.BorderColor = BorderColor.Clone() as GPropBrush;
                ret.NumberOfDecimals = NumberOfDecimals.Clone() as GNumberOfDecimals;
                ret.Esign = Esign.Clone() as GEsignConfig;
                return ret;
            }
            catch (Exception ex)
            {
                // The error is logged only in runtime mode. In any other mode the exception is
                // dropped and the method still returns null.
                if (RuntimeConfiguration.Program.IsRuntime)
                {
                    Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, RuntimeSource.Viewer, ex);
                }
                return null;
            }
        }

        #endregion

        #region IObject

        public override void InitializeCacheFunctions()
        {
            base.InitializeCacheFunctions();
            // InitializeViewer needs a loaded grid, so until then the call is deferred to the
            // grid's Loaded event.
            if (!dataGrid.IsLoaded)
            {
                dataGrid.Loaded += OnGridLoaded;
                return;
            }
            InitializeViewer();
        }

        private void OnGridLoaded(object sender, RoutedEventArgs e)
        {
            InitializeViewer();
            // Removing the handler after its first run stops a later Loaded event, such as the
            // grid being added to the visual tree again, from initializing the viewer a second
            // time.
            dataGrid.Loaded -= OnGridLoaded;
        }

        public override void CloneValidationEvents(object target)
        {
            base.CloneValidationEvents(target);

            // If the target is not a MultiTagViewer, only the base validation events are copied.
            MultiTagViewer targetMTV = target as MultiTagViewer;
            if (targetMTV == null)
            {
                return;
            }

            Config.CloneValidationEvents(targetMTV.Config);
        }

        #endregion

        #region Common

        public override void SetObjectInitValues()
        {
            base.SetObjectInitValues();
            if (dataGrid == null)
            {
                return;
            }

            // Column visibility is checked inside the row loop, so when the grid has no items the
            // columns are not resynced here. After the first row has been handled, the visibility
            // checks for later rows find nothing to change.
            for (int i = 0; i < dataGrid.Items.Count; i++)
            {
                MultiTagViewerRow row = dataGrid.Items[i] as MultiTagViewerRow;

                for (int c = 0; c < Config.ColumnsFields.Count; c++)
                {
                    var item = Config.ColumnsFields[c];
                    bool visible = item.IsVisible.ExpressionBool;
                    if (IsColumnVisible(c) != visible)
                    {
                        SetColumnVisibility(c, visible);
                    }

                    // Only rows flagged as changed by a script get their column background and
                    // image source applied again. The flag is then cleared, so the work is not
                    // repeated on the next call.
                    if (row.HasItemChangedByScript)
                    {
                        ChangeBackground(i, item.Path, item.Background.SelectedBrushDesc);
                        if (item.GraphicObject is GItemImage image)
                        {
                            ChangeImageSource(i, item.Path, image.SrcFile.Path);
                        }
                    }
                }

                row.HasItemChangedByScript = false;
            }

            // Clearing the item filter makes every row visible again.
            if (dataGrid.Items.Filter != null)
            {
                dataGrid.Items.Filter = null;
            }

            if (selectedArrayIndexExpr == null)
            {
                return;
            }

            // When the selected-index expression has no tag behind it, nothing will drive the
            // selection, so both row selection and cell selection are cleared.
            if (selectedArrayIndexExpr.LogicalExpr == null ||
                !selectedArrayIndexExpr.LogicalExpr.HasTagExpression)
            {
                dataGrid.UnselectAll();
                dataGrid.UnselectAllCells();
            }
        }

        #endregion

        #region Subscribable

        public override void Subscribe(IEngine e, bool activate)
        {
            base.Subscribe(e, activate);

            if (rows != null)
            {
                // The lock holds off any other code that locks rows while every row and item is
                // subscribed.
                lock (rows)
                {
                    for (int c = 0; c < rows.Count; c++)
                    {
                        MultiTagViewerRow row = rows[c];
                        row.subscribe(e, activate);
                        row.Reset();
                        while (row.MoveNext())
                        {
                            MultiTagViewerItem item = row.Current.Value.MultiTagItem;

                            int p = config.ColumnsFields.IndexOf(row.Current.Value.MultiTagItem);
                            // The column key is the item's position in ColumnsFields, and the row
                            // index is offset by StartIndex. For example, with StartIndex 5, row c
                            // = 2 subscribes with index 7. An item missing from ColumnsFields
                            // gives p = -1.
                            SubscribeTag(e, activate, item, this, p.ToString(), c + Config.StartIndex);
                            // Activating registers the item handlers (registering again replaces the
                            // earlier one, so none is left registered twice); deactivating removes
                            // them and unhooks the item.
                            if (activate)
                            {
                                row.Current.Value.RegisterOnPropertyChanged(HandlePropertyChanged);
                                row.Current.Value.RegisterOnUpdateTextBoxEvent(UpdateCurrentCellForRow);
                                row.Current.Value.RegisterOnGetGridCellEvent(FindCellForItem);
                            }
                            else
                            {
                                row.Current.Value.UnregisterOnPropertyChanged(HandlePropertyChanged);
                                row.Current.Value.UnregisterOnGetGridCellEvent(FindCellForItem);
                                row.Current.Value.UnregisterOnUpdateTextBoxEvent(UpdateCurrentCellForRow);
                                row.Current.Value.unhookOnPropertyChanged();
                            }
                        }
                    }
                }
            }

            // Activation ends here. Only deactivation removes the viewer's tag event subscription,
            // sets it to null, and drops the cached column visibility.
            if (activate)
            {
                return;
            }

            if (tagProperty != null && tagEvent != null)
            {
                tagProperty.Subscribe(tagEvent, false, false);
                tagEvent = null;
            }

            columnVisibility = null;
        }

        #endregion
    }
}
