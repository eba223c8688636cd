/*
 * Keeps a matrix grid's cells in step with tag values and writes user edits back to them.
 * UpdateFromDataSource fills each cell item and rebuilds cellFormats, the map from grid position
 * to cell value. OnCellEditEnding looks the edited cell up in that map, so edits do nothing until
 * a refresh has filled it. When audit is enabled and an e-sign is needed, a refused e-sign
 * restores the text and blocks the write.
 */
using System;
using System.Linq;
using System.Globalization;
using System.Threading;
using System.Windows.Controls;
using System.Windows.Input;
using Kernel.Tag;
using ServiceCommonTypes.Tags;
using ConfigSuite.ProjectSettings;
using WPFHelpers.Converters;

namespace Graphics.Objects
{
	public partial class GMatrixGrid : AbstractObjectWithItems, ICloneable, Kernel.Tag.IEventHandler, Properties.INumberOfDecimals
	{
		#region Event handlers
		public void UpdateFromDataSource(string tag)
		{
			var tagValues = ViewerTagManager.GetTagsProperties(ViewerTagManager.GetTagValues(tag.Replace("@", "")).ToList());

			// The map is replaced on every refresh, so edits resolve against the latest positions
			// only.
			cellFormats = new System.Collections.Generic.Dictionary<CellKey, CellEvents.CellValue>();
			foreach (var item_row in cellItems)
			{
				// Each item holds the tag name at index 0, the shown text at 1 and the cell value
				// at 2.
				foreach (object[] item in item_row.List)
				{
					string valstring = item[0] as string;
					TagKey tagKey = new TagKey(valstring, 0);
					// Items whose tag returned no value keep their old text and get no map entry,
					// so edits to them are ignored.
					if (!tagValues.ContainsKey(tagKey))
						continue;

					// The value shows when tag property 116 is true, or when property 4 is missing
					// or equals 192; otherwise it is hidden.
					bool hideValue = false;
					var readAlways = ViewerTagManager.GetTagProperty(new TagKey(valstring, 116), false);
					if (readAlways == null || !readAlways.ValueBool)
					{
						var access = ViewerTagManager.GetTagProperty(new TagKey(valstring, 4), false);
						if (access != null && access.ValueInt != 192)
							hideValue = true;
					}

					int column = item_row.List.IndexOf(item);
					int row = cellItems.IndexOf(item_row);
					var value = tagValues[tagKey];
					// Hidden cells show this placeholder but still store their value and map
					// entry.
					string val = "----";
					if (!hideValue)
					{
						val = value.ValueString;
						if (value.Type == Kernel.Tag.EnumTagType.Float)
						{
							var converter = new ExponentialToDoubleConverter();
							val = converter.Convert(val, value.GetType(), NumberOfDecimals.Value, CultureInfo.CurrentCulture).ToString();
						}
					}

					item[1] = val;
					var position = new CellKey();
					position.Column = column;
					position.Row = row;
					var cell = new CellEvents.CellValue();
					cell.ValueParam = value;
					cell.Key = position;
					item[2] = cell;
					// If two items share a position, the first one stays in the map.
					if (!cellFormats.ContainsKey(position))
						cellFormats.Add(position, cell);
				}
			}
		}

		private void OnCellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
		{
			// Read first, because pressing Enter stops the expression update at the end.
			bool enterDown = Keyboard.IsKeyDown(Key.Enter);
			CellKey pos = default(CellKey);
			// The column's index in the grid's collection, unlike its DisplayIndex, stays the
			// cell's list index when the user reorders the columns.
			pos.Column = dataGrid.Columns.IndexOf(e.Column);
			pos.Row = dataGrid.Items.IndexOf(e.Row.DataContext);
			if (cellFormats.Count <= 0)
			{
				return;
			}

			System.Windows.Controls.TextBox tb = e.EditingElement as System.Windows.Controls.TextBox;
			if (tb == null)
				return;
			// An edited position with no entry in the map is left as typed and nothing is written.
			if (!cellFormats.TryGetValue(pos, out var cell))
				return;

			// Text that is unchanged writes nothing.
			if (cell.ValueParam.ValueString == tb.Text)
				return;

			if (ProjectSettingsHandler.AuditEnabled)
			{
				if (HasEsign())
				{
					esignConfig.ValueParam = tb.Text;
					if (!Helpers.EsignHelper.ShowEsignWindow(this))
					{
						// On refusal, float cells show the selected expression, formatted with the
						// set decimals.
						if (cell.ValueParam != null && cell.ValueParam.Type == Kernel.Tag.EnumTagType.Float)
						{
							var converter = new ExponentialToDoubleConverter();
							tb.Text = converter.Convert(selectedValue.Expression, cell.ValueParam.GetType(), NumberOfDecimals.Value, CultureInfo.CurrentCulture).ToString();
						}
						else
							tb.Text = cell.ValueParam.ValueString;
						return;
					}
				}
			}

			cell.ValueParam.ValueString = tb.Text;
			// If the stored string differs from the typed text, the box shows the stored one,
			// reformatted when numeric.
			if (cell.ValueParam.ValueString != tb.Text)
			{
				if (double.TryParse(cell.ValueParam.ValueString, out var num))
				{
					var converter = new ExponentialToDoubleConverter();
					// A negative decimal count is treated as zero.
					int decimals = NumberOfDecimals.Value < 0 ? 0 : NumberOfDecimals.Value;
					string stovalue = converter.Convert(cell.ValueParam.ValueString.ToString(), typeof(double), decimals, Thread.CurrentThread.CurrentCulture).ToString();
					tb.Text = string.IsNullOrEmpty(stovalue) ? tb.Text : stovalue;
				}
				else
					tb.Text = cell.ValueParam.ValueString;
			}

			if (string.IsNullOrEmpty(selectedValue.Expr)) return;
			if (!enterDown)
				selectedValue.Expression = tb.Text;
		}

		private void OnGridMouseDown(object sender, MouseButtonEventArgs e)
		{
			// Index expressions refresh only while some cells are selected.
			if (dataGrid.SelectedCells.Count > 0)
			{
				UpdateIndexExpressions();
			}
		}
		#endregion Event handlers
	}
}
