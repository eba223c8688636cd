/*
 * Turns the grid's appearance settings into WPF styles and keeps them current as those settings
 * change. BuildCellStyles builds one cell style from the config's brushes, the cell font,
 * alignment, wrapping and height, then gives each text column its own element style.
 * ProcessPropertyChanged sorts each change notification by its sender and property name, rebuilds
 * header or cell styles as needed, and reports a named change through SetChanged. Changes to the
 * data source also refresh the data before the cell styles are rebuilt.
 */
using Kernel.Tag;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Graphics.Objects
{
	public partial class GDataGrid : AbstractGObjectWithoutAction, IEventHandler
	{
		/// <summary>
		/// Replaces the grid's CellStyle with a new one each time, so calling it again does not add
		/// to earlier setters.
		/// </summary>
		private void BuildCellStyles()
		{
			Style style = new Style();
			style.Setters.Add(new Setter(Control.BackgroundProperty, dataGridConfig.CellBackground.SelectedBrush));
			style.Setters.Add(new Setter(Control.ForegroundProperty, dataGridConfig.CellForeground.SelectedBrush));
			style.Setters.Add(new Setter(Control.BorderBrushProperty, dataGridConfig.CellBackground.SelectedBrush));
			// With zero thickness, the border brush set to the background colour does not show as
			// a visible outline.
			style.Setters.Add(new Setter(Control.BorderThicknessProperty, new Thickness(0.0)));
			style.Setters.Add(new Setter(Control.VerticalContentAlignmentProperty, VerticalAlignment.Top));
			style.Setters.Add(new Setter(TextBlock.TextAlignmentProperty, ToTextAlignment(cellTextAlignment.SelectedIndex)));
			style.Setters.Add(new Setter(TextBlock.TextWrappingProperty, ToTextWrapping(textWrapping.SelectedIndex)));
			// While a cell is selected, this trigger's background, border and foreground take the
			// place of the base setters.
			Trigger trigger = new Trigger();
			trigger.Property = DataGridCell.IsSelectedProperty;
			trigger.Value = true;
			trigger.Setters.Add(new Setter(Control.BackgroundProperty, dataGridConfig.SelectedCellBackground.SelectedBrush));
			trigger.Setters.Add(new Setter(Control.BorderBrushProperty, dataGridConfig.SelectedCellBackground.SelectedBrush));
			trigger.Setters.Add(new Setter(Control.ForegroundProperty, dataGridConfig.SelectedCellForeground.SelectedBrush));
			style.Triggers.Add(trigger);
			style.Setters.Add(new Setter(TextBlock.FontFamilyProperty, new FontFamily(cellFormat.Family)));
			style.Setters.Add(new Setter(TextBlock.FontSizeProperty, cellFormat.Size));
			// Any value other than true gives normal (upright) text.
			style.Setters.Add(new Setter(TextBlock.FontStyleProperty, cellFormat.Italic == true ? FontStyles.Italic : FontStyles.Normal));
			style.Setters.Add(new Setter(TextBlock.FontWeightProperty, FontWeight.FromOpenTypeWeight(cellFormat.Weight)));
			dataGrid.CellStyle = style;
			dataGrid.RowHeight = cellHeight.Value;
			for (int j = 0; j < dataGrid.Columns.Count; j++)
			{
				// Columns that are not text columns give null here and are skipped, so they keep
				// their existing element style.
				DataGridColumn dataGridColumn = dataGrid.Columns[j] as DataGridTextColumn;
				if (dataGridColumn != null)
				{
					// Uses the same index j, so config column j must describe grid column j.
					Editors.PropertyObjects.DataGridColumn dataGridColumn2 = dataGridConfig.Columns[j];
					Style style2 = new Style();
					// Each column's own CellAlign sets its alignment, not the grid-wide
					// cellTextAlignment used in the cell style.
					style2.Setters.Add(new Setter(TextBlock.TextAlignmentProperty, ToTextAlignment(dataGridColumn2.CellAlign)));
					style2.Setters.Add(new Setter(TextBlock.TextWrappingProperty, ToTextWrapping(textWrapping.SelectedIndex)));
					style2.Setters.Add(new Setter(TextBlock.PaddingProperty, new Thickness(2.0, 1.0, 2.0, 1.0)));
					((DataGridBoundColumn)dataGridColumn).ElementStyle = style2;
				}
			}
		}

		private void InitializeStyles()
		{
			BuildColumnStyles();
			BuildCellStyles();
		}

		protected override void ProcessPropertyChanged(object obj, PropertyChangedEventArgs e)
		{
			// These notifications are ignored, with no rebuild and no change reported.
			if (e.PropertyName == "IsCommonPropertyEqual")
			{
				return;
			}
			// Header-related sources rebuild only the column styles, then report a change name
			// that matches the source.
			if (obj == headerFormat || obj == headerTextAlignment || obj == headerHeight || (obj == dataGridConfig && (e.PropertyName == "HeaderForeground" || e.PropertyName == "HeaderBackground")))
			{
				BuildColumnStyles();
				if (obj == headerTextAlignment)
				{
					SetChanged("HeaderTextAlignment");
				}
				else if (obj == headerFormat)
				{
					SetChanged("HeaderFormat");
				}
				else if (obj == headerHeight)
				{
					SetChanged("HeaderHeight");
				}
				else
				{
					SetChanged(e.PropertyName);
				}
			}
			else if (obj == cellFormat || obj == cellTextAlignment || obj == textWrapping || obj == headerWrapping || obj == cellHeight || (obj == dataGridConfig && (e.PropertyName == "CellForeground" || e.PropertyName == "CellBackground" || e.PropertyName == "SelectedCellForeground" || e.PropertyName == "SelectedCellBackground")))
			{
				BuildCellStyles();
				if (obj == cellTextAlignment)
				{
					SetChanged("CellTextAlignment");
				}
				else if (obj == cellFormat)
				{
					SetChanged("CellFormat");
				}
				else if (obj == cellHeight)
				{
					SetChanged("CellHeight");
				}
				else if (obj == textWrapping)
				{
					SetChanged("TextWrapping");
				}
				else if (obj == headerWrapping)
				{
					SetChanged("TextWrapping");
				}
				else
				{
					SetChanged(e.PropertyName);
				}
			}
			else if (obj == dataGridConfig)
			{
				// A Columns change returns here with no refresh.
				if (e.PropertyName == "Columns")
				{
					return;
				}
				// Data-source fields regenerate the config's columns before the data is refreshed.
				if (e.PropertyName == "Type" || e.PropertyName == "Table" || e.PropertyName == "IsFreeQuery" || e.PropertyName == "Path")
				{
					dataGridConfig.UpdateColumns();
				}
				RefreshData();
				// Runs after RefreshData, so it walks whatever columns the grid holds at that
				// point.
				BuildCellStyles();
				SetChanged("DGConfig");
			}
			else if (obj == loadDataBackground)
			{
				SetChanged("LoadDataInBackground");
			}
			else
			{
				// Senders not matched above go to the base class handler.
				base.ProcessPropertyChanged(obj, e);
			}
		}
	}
}
