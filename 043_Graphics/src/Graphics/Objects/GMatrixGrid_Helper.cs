/*
 * Applies changes from the grid's settings objects to the WPF DataGrid and records each change.
 * The handler matches the sender by reference against each settings field, updates the matching
 * part of dataGrid (brushes, header styles, sizes, font, read-only state), then reports it through
 * SetChanged under a property name. Notifications are dropped while _component is null and for
 * three bookkeeping property names. Unmatched senders go to base.ProcessPropertyChanged, except
 * esignConfig.
 */
using ConfigSuite;
using System.ComponentModel;
using System.Windows.Controls;
using WPFHelpers;

namespace Graphics.Objects
{
    public partial class GMatrixGrid
    {
		private void HandlePropertyChanged(object o, PropertyChangedEventArgs e)
		{
			// Nothing is applied or recorded until _component is set.
			if (_component == null)
			{
				return;
			}
			// These names are skipped whatever object raised them.
			if (e.PropertyName == "IsCommonPropertyEqual" || e.PropertyName == "AllowColumnConfig" || e.PropertyName == "Error")
			{
				return;
			}
			if (o == dataSource)
			{
				// The preview is rebuilt only when not subscribed.
				if (!base.IsSubscribed)
				{
					RefreshPreview();
				}
				SetChanged("DataSource");
			}
			else if (o == columnIndex)
			{
				SetChanged("ColumnIndex");
			}
			else if (o == rowIndex)
			{
				SetChanged("RowIndex");
			}
			else if (o == depthIndex)
			{
				SetChanged("DepthIndex");
			}
			else if (o == selectedValue)
			{
				if (base.IsSubscribed)
				{
					// The expression is copied to the grid only when subscribed.
					dataGrid.SelectedValue = selectedValue.Expression;
				}
				SetChanged("SelectedValue");
			}
			else if (o == lineColor)
			{
				ApplyColorStyles();
				SetChanged("LineColor");
			}
			else if (o == alternatedLineColor)
			{
				ApplyColorStyles();
				SetChanged("AlternatedLineColor");
			}
			else if (o == selectedLine)
			{
				ApplyColorStyles();
				SetChanged("SelectedLine");
			}
			else if (o == cellAutoSize)
			{
				if (cellAutoSize.Value)
				{
					// The assignment repeats until the property reads back as NaN; double.Equals
					// treats NaN as equal to itself, unlike ==, so the loop can end.
					while (!dataGrid.RowHeight.Equals(double.NaN))
					{
						dataGrid.RowHeight = double.NaN;
					}
					while (!dataGrid.ColumnWidth.Equals(DataGridLength.SizeToCells))
					{
						dataGrid.ColumnWidth = DataGridLength.SizeToCells;
					}
					// The fixed-size inputs are disabled while auto-size is on.
					rowHeight.IsEnabled = false;
					_columnWidth.IsEnabled = false;
				}
				else
				{
					dataGrid.RowHeight = rowHeight.Value;
					dataGrid.ColumnWidth = new DataGridLength(_columnWidth.Value);
					rowHeight.IsEnabled = true;
					_columnWidth.IsEnabled = true;
				}
				// Existing columns hold their own Width, so the grid value is copied onto each
				// one.
				foreach (DataGridColumn column in dataGrid.Columns)
				{
					column.Width = dataGrid.ColumnWidth;
				}
				// Rows are fetched by index from 0 to cellItems.Count - 1.
				for (int i = 0; i < cellItems.Count; i++)
				{
					DataGridHelper.GetRow(dataGrid, i).Height = dataGrid.RowHeight;
				}
				// All three are reported because auto-size changes both row height and column
				// width.
				SetChanged("CellAutoSize");
				SetChanged("RowHeight");
				SetChanged("ColumnWidth");
			}
			else if (o == background)
			{
				dataGrid.Background = background.SelectedBrush;
				SetChanged("Background");
			}
			else if (o == foreground)
			{
				dataGrid.Foreground = foreground.SelectedBrush;
				SetChanged("Foreground");
			}
			else if (o == columnHeaderBackground)
			{
				dataGrid.ColumnHeaderStyle = CreateColumnHeaderStyle();
				SetChanged("ColumnHeaderBgd");
			}
			else if (o == columnHeaderFgd)
			{
				dataGrid.ColumnHeaderStyle = CreateColumnHeaderStyle();
				SetChanged("ColumnHeaderFgd");
			}
			else if (o == rowHeaderBackground)
			{
				dataGrid.RowHeaderStyle = BuildRowHeaderStyle();
				SetChanged("RowHeaderBgd");
			}
			else if (o == _rowFgd)
			{
				dataGrid.RowHeaderStyle = BuildRowHeaderStyle();
				SetChanged("RowHeaderFgd");
			}
			else if (o == rowHeight)
			{
				dataGrid.RowHeight = rowHeight.Value;
				SetChanged("RowHeight");
			}
			else if (o == _columnWidth)
			{
				dataGrid.ColumnWidth = new DataGridLength(_columnWidth.Value);
				foreach (DataGridColumn column in dataGrid.Columns)
				{
					column.Width = dataGrid.ColumnWidth;
				}
				SetChanged("ColumnWidth");
			}
			else if (o == inputEnable)
			{
				if (base.IsSubscribed)
				{
					// At runtime, read-only is the inverse of inputEnable; otherwise the grid is
					// always read-only.
					dataGrid.IsReadOnly = ConfigSuite.RuntimeConfiguration.Program.IsRuntime ? !inputEnable.Value : true;
				}
				SetChanged("InputEnable");
			}
			else if (o == showGridLines)
			{
				SetLineStyle();
				SetChanged("ShowGridLines");
			}
			else if (o == _font)
			{
				dataGrid.FontFamily = _font.GetFontFamily();
				dataGrid.FontSize = _font.Size;
				// A null Bold or Italic counts as false.
				dataGrid.FontWeight = _font.Bold.GetValueOrDefault() ? System.Windows.FontWeights.Bold : System.Windows.FontWeights.Normal;
				dataGrid.FontStyle = _font.Italic.GetValueOrDefault() ? System.Windows.FontStyles.Italic : System.Windows.FontStyles.Normal;
				SetChanged("Font");
			}
			else if (o == numberOfDecimals)
			{
				SetChanged("NumberOfDecimals");
			}
			else
			{
				// esignConfig is recorded as "Esign" and is not passed to the base handler.
				if (o == esignConfig)
				{
					SetChanged("Esign");
					return;
				}
				base.ProcessPropertyChanged(o, e);
			}
		}
	}
}
