/*
 * Routes tag change events for the matrix grid. Events from the column, row, depth and
 * selected-value bindings go to private helpers; these move the grid selection to the cell the
 * expressions name, reload the grid at a depth, or queue a cell refresh. Cell value events rewrite
 * the text of the matching cell and keep the cellItems row array and the selected-value expression
 * in step with it.
 */
using WPFHelpers;
using Kernel;
using Kernel.Tag;
using SWTB.SymbolFactory.API;
using ServiceCommonTypes.Tags;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Threading;
using WPFHelpers.Converters;
using ConfigSuite.AttributeHelper;
using ConfigSuite;
using Graphics.Objects.Properties;

namespace Graphics.Objects
{
	public partial class GMatrixGrid : AbstractObjectWithItems, ICloneable, IEventHandler, INumberOfDecimals
	{
		#region Interface implementations

		#region IEventHandler Members

		/// <summary>
		/// ev.Info is compared by reference with each binding in turn, and the first match returns,
		/// so a cell value event is handled only when none of them match.
		/// </summary>
		public void ProcessEvent(IEvent ev)
		{
			if (ev.Info == columnIndex)
			{
				SelectCellFromExpressions();
				return;
			}
			if (ev.Info == rowIndex)
			{
				UpdateExpressionsFromSelection();
				return;
			}
			if (ev.Info == depthIndex)
			{
				ApplyDepthTagSizes();
				return;
			}
			if (ev.Info == selectedValue)
			{
				ScheduleSelectionRefresh();
				return;
			}

			// Other events that are not cell values are ignored, except the bound tag, which only
			// re-evaluates the Z index.
			if (!(ev.Info is CellEvents.CellValue))
			{
				if (ev.Info == boundTag)
					UpdateZIndex();
				return;
			}
			CellEvents.CellValue cellValue = (CellEvents.CellValue)ev.Info;

			// Position row and column map directly to grid coordinates, so Row 3, Column 1 reads
			// GetCell(3, 1).
			int y = cellValue.Position.Row;
			int x = cellValue.Position.Column;

			DataGridCell cell = GetCell(y, x);

			if (cell == null)
				return;

			// Only text cells are updated, and other cell content is left as it is.
			if (!(cell.Content is TextBlock))
				return;

			TagKey tagKey = cellValue.TagProperty.Tag as TagKey;
			if (tagKey == null)
				return;

			// The value shows as "----" when attribute 116 of the tag is missing or false and
			// attribute 4 exists with a value other than 192; if attribute 4 is missing, the value
			// is shown.
			bool invalid = false;
			ITagProperty enabledTag = ViewerTagManager.GetTagProperty(new TagKey(tagKey.Name, 116), false);
			if (enabledTag == null || !enabledTag.ValueBool)
			{
				ITagProperty qualityTag = ViewerTagManager.GetTagProperty(new TagKey(tagKey.Name, 4), false);
				if (qualityTag != null && qualityTag.ValueInt != 192)
					invalid = true;
			}

			string txt;
			if (invalid)
			{
				txt = "----";
			}
			else if (cellValue.TagProperty.Type == EnumTagType.Float)
			{
				// Float values are formatted to NumberOfDecimals in the current culture, while
				// other types show their raw string.
				ExponentialToDoubleConverter converter = new ExponentialToDoubleConverter();
				txt = converter.Convert(cellValue.TagProperty.ValueString, cellValue.TagProperty.GetType(), NumberOfDecimals.Value, CultureInfo.CurrentCulture).ToString();
			}
			else
				txt = cellValue.TagProperty.ValueString;

			(cell.Content as TextBlock).Text = txt;

			// The bounds checks cover cellItems being shorter than the grid, and slot 1 of the
			// row's object array mirrors the displayed text.
			if (cellItems.Count > y && cellItems[y].List.Count > x && cellItems[y].List[x] is object[] values && values.Length > 1)
				values[1] = txt;

			if (cell.IsSelected && !string.IsNullOrEmpty(selectedValue.Expr))
				selectedValue.Expression = (cell.Content as TextBlock).Text;

			// Setting the width to 0 and then to SizeToCells forces the column to measure again,
			// so it fits the new text instead of keeping its old width.
			if (cellAutoSize.Value)
			{
				DataGridColumn column = dataGrid.Columns[x];
				column.Width = 0;
				dataGrid.InvalidateVisual();
				column.Width = DataGridLength.SizeToCells;
				dataGrid.InvalidateVisual();
			}

		}

		#endregion

		#endregion

		#region Private methods

		/// <summary>
		/// The column must parse and lie in range. The row comes from the row expression, else from
		/// the Title of the selected row item, else stays 0, as it also does when a parse fails.
		/// </summary>
		private void SelectCellFromExpressions()
		{
			//If can't convert to int, return
			if (!int.TryParse(columnIndex.Expression, out int colIndex))
				return;

			if (colIndex < 0 || colIndex >= dataGrid.Columns.Count)
				return;

			// isNotifying stays raised for the whole selection change and is cleared afterwards.
			isNotifying = true;

			int rowIdx = 0;
			if (!string.IsNullOrEmpty(rowIndex.Expression))
			{
				int.TryParse(rowIndex.Expression, out rowIdx);
			}
			else if (dataGrid.SelectedCells.Count > 0)
			{
				DataGridCellInfo cellInfo = dataGrid.SelectedCells[0];
				if (cellInfo.Item is CellHelper cellHelper)
					int.TryParse(cellHelper.Title, out rowIdx);
			}

			DataGridCell cell = GetCell(rowIdx, colIndex);

			if (cell != null)
			{
				dataGrid.SelectedCells.Clear();
				dataGrid.SelectedCells.Add(WPFHelpers.MockHelper.Mock.CreateDataGridCellInfo(cell));
			}

			isNotifying = false;
		}

		/// <summary>
		/// The column comes from the column expression if one is set, otherwise from the selected
		/// cell's column, otherwise it is 0.
		/// </summary>
		private void UpdateExpressionsFromSelection()
		{
			//If can't convert to int, return
			if (!int.TryParse(rowIndex.Expression, out int rowIdx))
				return;

			isNotifying = true;

			int colIndex = 0;
			if (!string.IsNullOrEmpty(columnIndex.Expression))
				int.TryParse(columnIndex.Expression, out colIndex);
			else if (dataGrid.SelectedCells.Count > 0)
				colIndex = dataGrid.Columns.IndexOf(dataGrid.SelectedCells[0].Column);

			DataGridCell cell = GetCell(rowIdx, colIndex);

			if (cell != null)
			{
				dataGrid.SelectedCells.Clear();
				dataGrid.SelectedCells.Add(WPFHelpers.MockHelper.Mock.CreateDataGridCellInfo(cell));
			}

			isNotifying = false;
		}

		private void ApplyDepthTagSizes()
		{
			if (!int.TryParse(depthIndex.Expression, out int depth))
				return;

			if (depth < 0)
				return;

			string table;
			// A name starting with "#" is a reference and is resolved to the table name first.
			if (!CurrentTagName.StartsWith("#"))
			{
				table = CurrentTagName;
			}
			else
			{
				table = ResolveTagReference(CurrentTagName, false);
			}
			int tableLength = ViewerTagManager.GetTagSize(table, 2);

			// Only depths below the table size reset the grid; for example, size 5 accepts depths
			// 0 to 4.
			if (depth < tableLength)
				ResetWithoutUpdateZIndex(depth, false);
		}

		private void ScheduleSelectionRefresh()
		{
			if (string.IsNullOrEmpty(selectedValue.Expr))
				return;

			if (dataGrid.SelectedCells.Count <= 0)
				return;

			// ContextIdle priority runs RefreshCells only after pending layout and input work, so
			// it sees the settled selection.
			Dispatcher.CurrentDispatcher.BeginInvoke(new Action(RefreshCells), DispatcherPriority.ContextIdle);
		}
		#endregion

	}
}
