/*
 * Event handlers that keep a selected report table's flow-document table in step with its property
 * editors, and that feed the undo history. Gridline toggles set the table and cell borders to 1 or
 * 0. Width edits resize a column and its enclosing figure. Changing handlers push a report memento
 * first, and mark the document dirty unless an undo or redo is running.
 */
using Editors;
using Editors.PropertyObjects;
using Graphics;
using Memento;
using ReportEditor.Objects;
using System;
using System.ComponentModel;
using System.Linq;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;


namespace ReportEditor
{
	public partial class ReportView : ScrollViewer, INotifyPropertyChanged, IView, ISelectable
	{
		#region Events handling

		private void UpdateTableGridLines(object a, PropertyChangedEventArgs b)
		{
			if (_selectedTable.GridLines.Value)
			{
				_selectedTable._table.BorderThickness = new Thickness(1);
				foreach (var group in _selectedTable._table.RowGroups)
					foreach (var row in group.Rows)
						foreach (var cell in row.Cells)
						{
							cell.BorderThickness = new Thickness(1);
							cell.BorderBrush = Brushes.Black;
						}
			}
			else
			{
				_selectedTable._table.BorderThickness = new Thickness(0);
				foreach (var group in _selectedTable._table.RowGroups)
					foreach (var row in group.Rows)
						foreach (var cell in row.Cells)
							cell.BorderThickness = new Thickness(0);
			}
		}

		private void Document_PropertyChanging(Object a, PropertyChangingEventArgs b)
		{
			// The memento is pushed before the InUndoRedo check, so a snapshot is taken even
			// during undo or redo; only the dirty flag is skipped then.
			PushReportMemento(null);
			if (((ReportDocument)Document).InUndoRedo)
				return;
			Document.IsDirty = true;
		}

		private void OnColumnWidthChanged(object a, PropertyChangedEventArgs b)
		{
			var col = _selectedTable.ColumnName.SelectedIndex;
			var converter = new GridLengthConverter();
			var table = _selectedTable._table;
			table.Columns[col].Width = (GridLength)converter.ConvertFrom(((a as ValidatedPropEditDouble).Value));
			// The figure width is the sum of the column widths plus the table's left and right
			// border, e.g. columns of 100 and 50 with gridlines on give 152.
			_selectedTable._figure.Width = new FigureLength(table.Columns.Sum(c => c.Width.Value) +
															table.BorderThickness.Left + table.BorderThickness.Right);
		}

		private void SaveMementoBeforeChange(object a, PropertyChangingEventArgs b)
		{
			PushReportMemento(null);
		}

		/// <summary>
		/// Does nothing, so no memento or dirty flag is recorded for the events it handles.
		/// </summary>
		private void HandleIgnoredChanging(object a, PropertyChangingEventArgs b)
		{
		}

		private void OnColumnSelectionChanged(object a, PropertyChangedEventArgs b)
		{
			// InUndoRedo is raised around the editor update so that this display-only change does
			// not mark the document dirty. Convert.ToInt32 rounds the width, e.g. 100.6 shows as
			// 101.
			var value = (a as PropCombo).SelectedIndex;
			((ReportDocument)Document).InUndoRedo = true;
			(_selectedTable.ColumnWidth as ValidatedPropEditDouble).Value = Convert.ToInt32(_selectedTable._table.Columns[value].Width.Value);
			((ReportDocument)Document).InUndoRedo = false;
		}

		private void UpdateCellBorders(object a, PropertyChangedEventArgs b)
		{
			if (b.PropertyName == "GridLines")
			{
				double Tableborder = 0;
				if ((a as RTable).GridLines.Value)
				{
					Tableborder = 1;
				}
				// Only the rows of the first row group are updated here, and the table's own
				// border is left unchanged.
				foreach (var cell in (a as RTable)._table.RowGroups[0].Rows)
				{
					foreach (var cell1 in cell.Cells)
					{
						cell1.BorderBrush = Brushes.Black;
						cell1.BorderThickness = new Thickness(Tableborder);
					}
				}
				reportDocument.IsDirty = true;
			}
		}

		#endregion
	}
}
