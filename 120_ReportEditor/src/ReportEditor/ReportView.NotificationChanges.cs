/*
 * Attaches the report view's handlers to the change notifications of a selected table or data
 * grid, and removes them again in matched pairs. For a table, each property object gets its own
 * hooks: some get a validator, and each gets a before-change handler and an after-change handler,
 * so a value can be checked and the table re-laid out. For a data grid, one shared pair of
 * handlers covers the grid, its Config and its height, format and alignment properties. Each unset
 * method passes the same method groups as its set method, because delegates for the same method
 * and target compare equal and can then be removed.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Editors;
using Editors.PropertyObjects;
using Graphics;
using ReportEditor.Objects;
using WPFHelpers;
using System.ComponentModel;
using ConfigSuite;

namespace ReportEditor
{
	/// <summary>
	/// Interaction logic for ReportView.xaml
	/// </summary>
	public partial class ReportView : ScrollViewer, INotifyPropertyChanged, IView, ISelectable, IDisposable
	{
        #region SetNotificationChangesForObject

        /// <summary>
        /// Nothing here is null-checked, so the table and every property object it exposes must be
        /// non-null. Detach with UnsetNotificationChangesForTable, using the same table, before the
        /// view stops working with it.
        /// </summary>
        public void SetNotificationChangesForTable(RTable table)
        {
            // These table-level handlers fire for changes to the table object itself, separate
            // from the per-property hooks below.
            table.RegisterOnPropertyChanging(HandleIgnoredChanging);
			table.RegisterOnPropertyChanged(UpdateCellBorders);
            // Accept-value validators: the column and row counts both go to ValidateColumnCount
            // through the int event, and the column width goes through the double event.
            table.NumberOfColumns.RegisteAcceptValueIntEvent(ValidateColumnCount );
            table.NumberOfRows.RegisteAcceptValueIntEvent(ValidateColumnCount );
            table.ColumnWidth.RegisteAcceptValueDoubleEvent(ValidateColumnWidth);

            // Before-change hooks run ahead of each property's update, while the old value still
            // stands.
            table.NumberOfColumns.RegisterOnPropertyChanging(OnIntPropertyChanging);
            table.NumberOfRows.RegisterOnPropertyChanging(CapturePreviousRowCount);
            table.ColumnWidth.RegisterOnPropertyChanging(Width_OnPropertyChanging);
            table.ColumnName.RegisterOnPropertyChanging(SaveMementoBeforeChange);
            table.GridLines.RegisterOnPropertyChanging(MarkDirtyBeforeChange);
            table.TableAlignment.RegisterOnPropertyChanging(OnDocumentChanging);

            // After-change hooks run once the new value is in place. Each pairs with the
            // before-change hook registered for the same property above.
            table.NumberOfColumns.RegisterOnPropertyChanged(RebuildTableColumns);
            table.NumberOfRows.RegisterOnPropertyChanged(RebuildTableRows);
            table.ColumnWidth.RegisterOnPropertyChanged(OnColumnWidthChanged);
            table.ColumnName.RegisterOnPropertyChanged(OnColumnSelectionChanged);
			table.GridLines.RegisterOnPropertyChanged(UpdateTableGridLines);
            table.TableAlignment.RegisterOnPropertyChanged(ApplyHorizontalAnchor);
        }



		/// <summary>
		/// Mirrors SetNotificationChangesForTable. A null table does nothing, and each property is
		/// null-checked on its own, so a table with only some properties set can still be detached
		/// without throwing.
		/// </summary>
		public void UnsetNotificationChangesForTable(RTable _selectedTable)
		{
			if (_selectedTable != null)
			{
				_selectedTable.UnregisterOnPropertyChanging(HandleIgnoredChanging);
				_selectedTable.UnregisterOnPropertyChanged(UpdateCellBorders);
                if (_selectedTable.TableAlignment != null) {
                    _selectedTable.TableAlignment.UnregisterOnPropertyChanging(OnDocumentChanging);
                    _selectedTable.TableAlignment.UnregisterOnPropertyChanged(ApplyHorizontalAnchor);
                }
                if (_selectedTable.NumberOfColumns != null) {
                    // ValidateColumnCount is registered on both counts, so it has to be removed
                    // from each of them separately.
                    _selectedTable.NumberOfColumns.UnregisterAcceptValueIntEvent(ValidateColumnCount);
                    _selectedTable.NumberOfColumns.UnregisterOnPropertyChanging(OnIntPropertyChanging);
                    _selectedTable.NumberOfColumns.UnregisterOnPropertyChanged(RebuildTableColumns);
                }
                if (_selectedTable.NumberOfRows != null) {
                    _selectedTable.NumberOfRows.UnregisterAcceptValueIntEvent(ValidateColumnCount);
                    _selectedTable.NumberOfRows.UnregisterOnPropertyChanging(CapturePreviousRowCount);
                    _selectedTable.NumberOfRows.UnregisterOnPropertyChanged(RebuildTableRows);
                }
                if (_selectedTable.ColumnWidth != null) {
                    _selectedTable.ColumnWidth.UnregisterAcceptValueDoubleEvent(ValidateColumnWidth);
                    _selectedTable.ColumnWidth.UnregisterOnPropertyChanging(Width_OnPropertyChanging);
                    _selectedTable.ColumnWidth.UnregisterOnPropertyChanged(OnColumnWidthChanged);
                }
                if (_selectedTable.ColumnName != null) {
                    _selectedTable.ColumnName.UnregisterOnPropertyChanging(SaveMementoBeforeChange);
                    _selectedTable.ColumnName.UnregisterOnPropertyChanged(OnColumnSelectionChanged);
                }
                if (_selectedTable.GridLines != null) {
                    _selectedTable.GridLines.UnregisterOnPropertyChanging(MarkDirtyBeforeChange);
                    _selectedTable.GridLines.UnregisterOnPropertyChanged(UpdateTableGridLines);
                }
			}
		}

        /// <summary>
        /// A null grid is ignored. Every change on the grid, its Config and the listed
        /// sub-properties goes to the same HandleDataGridPropertyChanging and
        /// HandleDataGridPropertyChanged pair.
        /// </summary>
        public void SetNotificationChangesForDataGrid(RDataGrid _selectedDataGrid)
		{
			if (_selectedDataGrid != null)
			{
				_selectedDataGrid.RegisterOnPropertyChanging(HandleDataGridPropertyChanging);
				_selectedDataGrid.RegisterOnPropertyChanged(HandleDataGridPropertyChanged);

				// Notifications are switched on for the grid and, separately, for its Config,
				// before Config's handlers are attached.
				_selectedDataGrid.SetNotificationChanges(true);
				_selectedDataGrid.Config.SetNotificationChanges(true);
				_selectedDataGrid.Config.RegisterOnPropertyChanging(HandleDataGridPropertyChanging);
				_selectedDataGrid.Config.RegisterOnPropertyChanged(HandleDataGridPropertyChanged);

				// Header and cell heights, formats and text alignments each get the same handler
				// pair, so all of them route to the shared handlers.
				_selectedDataGrid.HeaderHeight.RegisterOnPropertyChanging(HandleDataGridPropertyChanging);
				_selectedDataGrid.HeaderHeight.RegisterOnPropertyChanged(HandleDataGridPropertyChanged);
				_selectedDataGrid.CellHeight.RegisterOnPropertyChanging(HandleDataGridPropertyChanging);
				_selectedDataGrid.CellHeight.RegisterOnPropertyChanged(HandleDataGridPropertyChanged);

				_selectedDataGrid.HeaderFormat.RegisterOnPropertyChanging(HandleDataGridPropertyChanging);
				_selectedDataGrid.HeaderFormat.RegisterOnPropertyChanged(HandleDataGridPropertyChanged);
				_selectedDataGrid.HeaderTextAlignment.RegisterOnPropertyChanging(HandleDataGridPropertyChanging);
				_selectedDataGrid.HeaderTextAlignment.RegisterOnPropertyChanged(HandleDataGridPropertyChanged);

				_selectedDataGrid.CellFormat.RegisterOnPropertyChanging(HandleDataGridPropertyChanging);
				_selectedDataGrid.CellFormat.RegisterOnPropertyChanged(HandleDataGridPropertyChanged);
				_selectedDataGrid.CellTextAlignment.RegisterOnPropertyChanging(HandleDataGridPropertyChanging);
				_selectedDataGrid.CellTextAlignment.RegisterOnPropertyChanged(HandleDataGridPropertyChanged);
			}
		}

		/// <summary>
		/// Reverses SetNotificationChangesForDataGrid. Unlike the table path, the sub-properties
		/// are not null-checked here, so the grid's Config and its height, format and alignment
		/// objects must all exist.
		/// </summary>
		public void UnsetNotificationChangesForDataGrid(RDataGrid _selectedDataGrid)
		{
			if (_selectedDataGrid != null)
			{
				_selectedDataGrid.UnregisterOnPropertyChanging(HandleDataGridPropertyChanging);
				_selectedDataGrid.UnregisterOnPropertyChanged(HandleDataGridPropertyChanged);
				// The grid's notifications are switched off right after its own handlers are
				// removed, before the Config and sub-property handlers are detached.
				_selectedDataGrid.SetNotificationChanges(false);

				// Config's notifications are switched off separately, since the grid-level switch
				// above is applied to the grid only.
				_selectedDataGrid.Config.SetNotificationChanges(false);
				_selectedDataGrid.Config.UnregisterOnPropertyChanging(HandleDataGridPropertyChanging);
				_selectedDataGrid.Config.UnregisterOnPropertyChanged(HandleDataGridPropertyChanged);

				_selectedDataGrid.HeaderHeight.UnregisterOnPropertyChanging(HandleDataGridPropertyChanging);
				_selectedDataGrid.HeaderHeight.UnregisterOnPropertyChanged(HandleDataGridPropertyChanged);
				_selectedDataGrid.CellHeight.UnregisterOnPropertyChanging(HandleDataGridPropertyChanging);
				_selectedDataGrid.CellHeight.UnregisterOnPropertyChanged(HandleDataGridPropertyChanged);

				_selectedDataGrid.HeaderFormat.UnregisterOnPropertyChanging(HandleDataGridPropertyChanging);
				_selectedDataGrid.HeaderFormat.UnregisterOnPropertyChanged(HandleDataGridPropertyChanged);
				_selectedDataGrid.HeaderTextAlignment.UnregisterOnPropertyChanging(HandleDataGridPropertyChanging);
				_selectedDataGrid.HeaderTextAlignment.UnregisterOnPropertyChanged(HandleDataGridPropertyChanged);

				_selectedDataGrid.CellFormat.UnregisterOnPropertyChanging(HandleDataGridPropertyChanging);
				_selectedDataGrid.CellFormat.UnregisterOnPropertyChanged(HandleDataGridPropertyChanged);
				_selectedDataGrid.CellTextAlignment.UnregisterOnPropertyChanging(HandleDataGridPropertyChanging);
				_selectedDataGrid.CellTextAlignment.UnregisterOnPropertyChanged(HandleDataGridPropertyChanged);
			}
		}

		#endregion

	}
}
