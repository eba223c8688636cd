/*
 * Rebuilds a multi-column tag viewer's grid whenever component data is loaded. When the tag
 * manager is running, each column path is checked against the fields the manager reports for the
 * data source, and unmatched columns are removed and queued as errors; otherwise columns are
 * validated against the compiled object. If subscribed, old row items are unregistered, a new
 * binding list is built from the remaining columns and bound to the grid, and at runtime a 250 ms
 * refresh timer and the saved selection are set up, otherwise a tag lookup and preview refresh
 * run. Visibility overrides, queued log entries and brush images are applied last, and exceptions
 * are logged only at runtime.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Threading;


namespace Graphics.Objects
{
	using ConfigSuite.ProjectSettings;
	using ConfigSuite.Internationalization;
	using Kernel.Helpers;
	using Kernel.Messages;
	using Kernel.Tag;
	using Kernel.Logic;
	using App.RowModels;

	/// <summary>
	/// A viewer containing a variable number of columns. provides access to multiple tags
	/// </summary>
	public partial class MultiTagViewer : AbstractObjectWithItems, ICloneable, IEventHandler, Graphics.Objects.Properties.INumberOfDecimals
	{
        #region Operationnal Functions	
		protected override void LoadComponentData()
		{
			try
			{
				// When CheckViability fails, nothing below runs and the grid keeps its previous
				// state.
				if (CheckViability())
				{
					base.LoadComponentData();
					columnIndexByItem = new Dictionary<MultiTagViewerItem, string>();

					if (ViewerTagManager.IsRunning)
					{
						// keys holds each column's Path in column order and is passed to
						// GetMTVColumnsFields.
						String[] keys = new String[config.ColumnsFields.Count];
						int j = 0;
						foreach (MultiTagViewerItem column in config.ColumnsFields)
						{
							keys[j] = column.Path;
							j++;
						}

						string ScreenName = config.DataSource;
						string baseName = ExtractBaseName(ScreenName);
						// A screen tag needs a '#' in DataSource and the base name, or its part
						// before the first '[', as a key of ScreenTagDic, so a base name "Pump[2]"
						// is matched through "Pump".
						IsScreenTag = config.DataSource.Contains("#")
									   && (Config.ScreenTagDic.ContainsKey(baseName) ||
										  (baseName.Contains("[")
											  && Config.ScreenTagDic.ContainsKey(baseName.Split('[')[0])
										));

						string[] interestingTags = null;
						String tagName = null;
						if (!IsScreenTag)
						{
							interestingTags = ViewerTagManager.GetMTVColumnsFields(ScreenName, keys);
						}
						else
						{
							tagName = NormalizeTagPath(config.DataSource);
							// An empty tagName or "?????" leaves interestingTags null, and the
							// same test below then skips pruning.
							if (!string.IsNullOrEmpty(tagName) && !tagName.Equals("?????"))
								interestingTags = ViewerTagManager.GetMTVColumnsFields(tagName, keys);
						}

						if (!IsScreenTag || (!string.IsNullOrEmpty(tagName) && !tagName.Equals("?????")))
						{
							// Invalid columns are gathered first and removed in a second loop,
							// because removing from ColumnsFields while enumerating it would break
							// the foreach.
							List<MultiTagViewerItem> invalidItems = new List<MultiTagViewerItem>();
							foreach (MultiTagViewerItem ctrlItem in Config.ColumnsFields)
							{
								if (ctrlItem != null && !interestingTags.Contains(ctrlItem.Path))
									invalidItems.Add(ctrlItem);
							}
							foreach (MultiTagViewerItem invalidItem in invalidItems)
							{
								Config.ColumnsFields.Remove(invalidItem);
								// Errors are queued in ToLog and written to the logger near the
								// end of this method.
								Config.ToLog.Add(new object[]
								{
									LogLevel.MessageSeverity.Error,
									string.Format(StringTable.MTV_TagException_InvalidMember, Config.DataSource, invalidItem.InternalPath)
								});
							}
						}
					}
					else
					{
						VerifyColumnsFields();
						Config.ValidateColumnsFields(CompiledObject);
					}

					bool previewRefreshed = false;
					if (IsSubscribed)
					{
						adornedControl.IsAdornerVisible = true;

						// ItemsSource is cleared inside BeginInit/EndInit so the grid never shows
						// the old rows while they are replaced.
						dataGrid.BeginInit();
						dataGrid.ItemsSource = null;

						if (rows != null)
						{
							// Every item of every old row drops its property-changed, cell lookup
							// and text box handlers before the list is replaced, so discarded rows
							// stop calling back into this viewer.
							lock (rows)
							{
								int count = rows.Count;
								for (int i = 0; i < count; i++)
								{
									MultiTagViewerRow row = rows[i];
									row.Reset();
									while (row.MoveNext())
									{
										var x = row.Current;
										x.Value.UnregisterOnPropertyChanged(new PropertyChangedEventHandler(HandlePropertyChanged));
										x.Value.UnregisterOnGetGridCellEvent(new MultiTagViewerRowItemWrapper.GetGridCellHandler(FindCellForItem));
										x.Value.UnregisterOnUpdateTextBoxEvent(UpdateCurrentCellForRow);
										x.Value.unhookOnPropertyChanged();
									}
								}
								rows = new MultiTagViewerBindingList(config.ColumnsFields);
							}
						}
						else
						{
							rows = new MultiTagViewerBindingList(config.ColumnsFields);
						}

						// Removing each handler before adding it keeps exactly one subscription
						// across repeated loads.
						dataGrid.PreviewMouseRightButtonDown -= OnDataGridMouseDown;
						dataGrid.LayoutUpdated -= InitializeColumnsWhenLoaded;
						dataGrid.PreviewKeyDown -= HandleKeyDown;
						dataGrid.PreviewMouseRightButtonDown += OnDataGridMouseDown;
						dataGrid.LayoutUpdated += InitializeColumnsWhenLoaded;
						dataGrid.PreviewKeyDown += HandleKeyDown;

						// Columns and grid settings are built only when the grid has no columns
						// yet, so later loads keep the existing ones.
						bool CanSelect = (dataGrid.Columns.Count == 0);
						if (CanSelect)
						{
							dataGrid.AutoGenerateColumns = false;
							dataGrid.SelectionMode = DataGridSelectionMode.Single;
							dataGrid.SelectionUnit = DataGridSelectionUnit.FullRow;
							dataGrid.AlternationCount = 2;
							if (showHeader.Value)
								dataGrid.HeadersVisibility = DataGridHeadersVisibility.All;
							else
								dataGrid.HeadersVisibility = DataGridHeadersVisibility.None;
							ResetRowColor();
							BuildColumns();
						}

						dataGrid.ItemsSource = rows;
						dataGrid.EndInit();

						if (ViewerTagManager.IsRunning)
						{
							// The current dispatcher is kept so work can be posted back to this
							// thread; MarkDirty is queued at Send priority.
							dispatcher = Dispatcher.CurrentDispatcher;
							// The previous timer is detached, stopped and disposed first so only
							// one timer raises OnRefreshTimerElapsed.
							if (refreshTimer != null)
							{
								refreshTimer.Elapsed -= OnRefreshTimerElapsed;
								refreshTimer.Stop();
								refreshTimer.Dispose();
							}
							refreshTimer = new System.Timers.Timer(250d);
							refreshTimer.Elapsed += OnRefreshTimerElapsed;
							refreshTimer.Enabled = true;
							refreshTimer.AutoReset = true;
							refreshTimer.Start();
							dispatcher.BeginInvoke(DispatcherPriority.Send, new Action(MarkDirty));

							try
							{
								try
								{
									int index = -1;
									// A numeric expression such as "3" selects row 3; any other
									// text leaves the selection as it is, and an exception sets it
									// to -1.
									if (int.TryParse(selectedArrayIndexExpr.Expression, out index))
										dataGrid.SelectedIndex = index;
								}
								catch (Exception)
								{
									dataGrid.SelectedIndex = -1;
								}
								// OnOpenValue is applied once and then cleared so a later load
								// does not apply it again.
								if (SelectedIndex.OnOpenValue != null)
								{
									SelectedIndex.Expression = SelectedIndex.OnOpenValue;
									SelectedIndex.OnOpenValue = null;
								}
							}
							catch (FormatException)
							{
							}

							if (CanSelect)
							{
								RebuildColumns();
								if (ViewerTagManager.IsRunning)
									ComputeColumnWidths();
								dataGrid.RowHeight = RowHeight.Value;
								BuildColumns();

								// The context menu offers Move Up and Move Down, handled by
								// OnMoveUpClicked and OnMoveDownClicked.
								ContextMenu contextMenu = new ContextMenu();
								MenuItem menuItem = new MenuItem();
								menuItem.Click += OnMoveUpClicked;
								menuItem.Name = "moveUp";
								menuItem.Header = "Move Up";
								contextMenu.Items.Add(menuItem);
								menuItem = new MenuItem();
								menuItem.Click += OnMoveDownClicked;
								menuItem.Name = "moveDown";
								menuItem.Header = "Move Down";
								contextMenu.Items.Add(menuItem);
								dataGrid.ContextMenu = contextMenu;
							}

							dataGrid.SelectionChanged -= OnSelectionChanged;
							dataGrid.SizeChanged -= OnSizeChanged;
							dataGrid.SelectionChanged += OnSelectionChanged;
							dataGrid.SizeChanged += new SizeChangedEventHandler(OnSizeChanged);
						}
						else
						{
							// Subscribed but not running: the data source is looked up and a
							// preview is drawn, and previewRefreshed skips the mouse wheel hook
							// and UpdateFromDataSource below.
							object value = null;
							ITypeString typeString = null;
							LookupTagValue(config.DataSource, ref value, ref typeString);
							RefreshPreview();
							previewRefreshed = true;
						}
					}

					if (!previewRefreshed && !ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
					{
						dataGrid.PreviewMouseWheel += HandleMouseWheel;
						if (!LogicalCompiler.ValidatingApplication)
							Config.UpdateFromDataSource();
					}

					// Notification changes and the file name are set after a preview, or whenever
					// not in runtime.
					if (previewRefreshed || !ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
					{
						Config.SetNotificationChanges(IsSubscribed);
						if (ParentDocument != null)
							Config.FileName = ParentDocument.Name;
					}

					if (dataGrid != null)
					{
						// Without a selected border brush, the border falls back to gray.
						dataGrid.BorderBrush = borderColorBrush.SelectedBrush ?? Brushes.Gray;
						dataGrid.Background = backgroundBrush.SelectedBrush;
					}

					// Expressions that differ only in case, such as "Idx" and "idx", count as
					// equal and clear the grid index expression.
					if (selectedGridIndexExpr.Expression.ToLower() == selectedArrayIndexExpr.Expression.ToLower())
					{
						if (selectedGridIndexExpr.Expression != "")
							selectedGridIndexExpr.Expression = "";
					}

					// At runtime, each stored visibility entry shows or hides its column, and a
					// column with a logical visibility expression gets "1" or "0" to match.
					if (ConfigSuite.RuntimeConfiguration.Program.IsRuntime && columnVisibility != null && columnVisibility.Count > 0)
					{
						foreach (KeyValuePair<int, bool> visibility in columnVisibility)
						{
							// Entries for columns that no longer exist are skipped. Later
							// visibility entries, the log flush and the image source updates
							// still run.
							if (visibility.Key >= Config.ColumnsFields.Count)
								continue;

							if (visibility.Value)
							{
								SetColumnVisibility(visibility.Key, true);
								MultiTagViewerItem shownItem = Config.ColumnsFields[visibility.Key];
								if (shownItem.IsVisible.LogicalExpr != null)
									shownItem.IsVisible.Expression = "1";
							}
							else
							{
								SetColumnVisibility(visibility.Key, false);
								MultiTagViewerItem hiddenItem = Config.ColumnsFields[visibility.Key];
								if (hiddenItem.IsVisible.LogicalExpr != null)
									hiddenItem.IsVisible.Expression = "0";
							}
						}
					}

					// Queued entries mark the document dirty, are logged with the document name,
					// and are cleared so they are not logged twice.
					if (Config.ToLog.Count > 0 && !LogicalCompiler.ValidatingApplication)
					{
						ParentDocument.IsDirty = true;
						foreach (object[] entry in Config.ToLog)
							Logger.Log((LogLevel.MessageSeverity)entry[0], new MessageData((string)entry[1], ParentDocument.Name));
						Config.ToLog.Clear();
					}

					backgroundBrush.UpdateImageSource();
					headerBackgroundBrush.UpdateImageSource();
				}
			}
			catch (Exception ex)
			{
				// Exceptions are swallowed; outside runtime nothing is logged.
				if (ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
					RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.Logger, ex);
			}
		}
		#endregion
		
	}
}
