/*
 * Pushes property-change notifications from the viewer's sub-objects (brushes, selection
 * expressions, column config, font, sizes) onto the WPF DataGrid they style or drive, then records
 * each change by name through SetChanged. The sender is matched by reference in one if/else chain.
 * A brush's Expression sender applies a dynamically evaluated brush to the grid, while the brush
 * object itself triggers a static restyle. Two expressions keep the grid's selected row and tag
 * values in step, one in each direction. Any unmatched sender goes to the base
 * ProcessPropertyChanged.
 */
using Kernel.Logic;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using WPFHelpers.Controls;

namespace Graphics.Objects
{
	public partial class MultiTagViewer : AbstractObjectWithItems, ICloneable, Kernel.Tag.IEventHandler, Properties.INumberOfDecimals
	{

		#region Events

		/// <summary>
		/// Nothing is handled until _component is set.
		/// </summary>
		private void HandleViewerPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (_component == null) return;
			// These property names are dropped before any sender is checked, so they never mark
			// the object changed.
			if (e.PropertyName == "IsCommonPropertyEqual") return;
			if (e.PropertyName == "AllowColumnConfig") return;
			if (e.PropertyName == "Error") return;

			// For every styled brush, a change on its Expression paints the grid only if the brush
			// is dynamic and converts to a non-null brush. The change is recorded under the
			// ".Expression" name either way.
			if (sender == lineStyleBrush.Expression)
			{
				if (lineStyleBrush.IsDynamic)
				{
					System.Windows.Media.Brush brush = lineStyleBrush.ConvertToBrush(true);
					if (brush != null && dataGrid != null)
					{
						dataGrid.RowBackground = brush;
						// DynamicChanged is set only after the grid has actually received the
						// evaluated brush.
						lineStyleBrush.DynamicChanged = true;
					}
				}
				SetChanged("LineStyle.Expression");
			}
			else if (sender == lineStyleBrush)
			{
				// Static row, alternating and selected brushes are all reapplied together through
				// ResetRowColor.
				ResetRowColor();
				SetChanged("LineStyle");
			}
			else if (sender == alternatedLineStyleBrush.Expression)
			{
				if (alternatedLineStyleBrush.IsDynamic)
				{
					System.Windows.Media.Brush brush = alternatedLineStyleBrush.ConvertToBrush(true);
					if (brush != null && dataGrid != null)
					{
						dataGrid.AlternatingRowBackground = brush;
						alternatedLineStyleBrush.DynamicChanged = true;
					}
				}
				SetChanged("AlternatedLineStyle.Expression");
			}
			else if (sender == alternatedLineStyleBrush)
			{
				ResetRowColor();
				SetChanged("AlternatedLineStyle");
			}
			else if (sender == selectedLineStyleBrush.Expression)
			{
				if (selectedLineStyleBrush.IsDynamic)
				{
					System.Windows.Media.Brush brush = selectedLineStyleBrush.ConvertToBrush(true);
					if (brush != null && dataGrid != null)
					{
						// ResourceDictionary.Add throws on a duplicate key, so any existing
						// highlight entry is removed first. The grid-local HighlightBrushKey
						// recolours the selected rows.
						if (dataGrid.Resources.Contains(SystemColors.HighlightBrushKey))
						{
							dataGrid.Resources.Remove(SystemColors.HighlightBrushKey);
						}
						dataGrid.Resources.Add(SystemColors.HighlightBrushKey, brush);
						selectedLineStyleBrush.DynamicChanged = true;
					}
				}
				SetChanged("SelectedLineStyle.Expression");
			}
			else if (sender == selectedLineStyleBrush)
			{
				ResetRowColor();
				SetChanged("SelectedLineStyle");
			}
			else if (sender == esignConfig)
			{
				SetChanged("Esign");
			}
			else if (sender == backgroundBrush.Expression)
			{
				if (backgroundBrush.IsDynamic)
				{
					System.Windows.Media.Brush brush = backgroundBrush.ConvertToBrush(true);
					if (brush != null && dataGrid != null)
					{
						dataGrid.Background = brush;
						backgroundBrush.DynamicChanged = true;
					}
				}
				SetChanged("Background.Expression");
			}
			else if (sender == backgroundBrush)
			{
				// Static background takes SelectedBrush and then lets the brush build its GIF
				// background on the grid.
				dataGrid.Background = backgroundBrush.SelectedBrush;
				backgroundBrush.CreateGifBackground(dataGrid);
				SetChanged("Background");
			}
			else if (sender == borderColorBrush.Expression)
			{
				if (borderColorBrush.IsDynamic)
				{
					System.Windows.Media.Brush brush = borderColorBrush.ConvertToBrush(true);
					if (brush != null && dataGrid != null)
					{
						dataGrid.BorderBrush = brush;
						borderColorBrush.DynamicChanged = true;
					}
				}
				SetChanged("BorderColor.Expression");
			}
			else if (sender == borderColorBrush)
			{
				// Falls back to gray when no border brush is selected.
				dataGrid.BorderBrush = borderColorBrush.SelectedBrush ?? Brushes.Gray;
				SetChanged("BorderColor");
			}
			else if (sender == headerBackgroundBrush.Expression)
			{
				if (headerBackgroundBrush.IsDynamic)
				{
					System.Windows.Media.Brush brush = headerBackgroundBrush.ConvertToBrush(true);
					if (brush != null && dataGrid != null)
					{
						// Bounded by the shorter of the two lists, so only paired columns are
						// styled. For example, 5 grid columns and 3 fields restyle columns 0 to 2.
						for (int i = 0; i < Math.Min(dataGrid.Columns.Count, Config.ColumnsFields.Count); i++)
						{
							ApplyColumnHeaderStyle(dataGrid.Columns[i], Config.ColumnsFields[i], brush);
						}
						headerBackgroundBrush.DynamicChanged = true;
					}
				}
				SetChanged("HeaderBackground.Expression");
			}
			else if (sender == headerBackgroundBrush)
			{
				for (int l = 0; l < Math.Min(dataGrid.Columns.Count, Config.ColumnsFields.Count); l++)
				{
					// A null brush asks ApplyColumnHeaderStyle to use the static header settings.
					ApplyColumnHeaderStyle(dataGrid.Columns[l], Config.ColumnsFields[l], null);
				}
				SetChanged("HeaderBackground");
			}
			else if (sender == headerForegroundBrush.Expression)
			{
				if (headerForegroundBrush.IsDynamic)
				{
					System.Windows.Media.Brush brush = headerForegroundBrush.ConvertToBrush(true);
					if (brush != null && dataGrid != null)
					{
						if (dataGrid.Resources.Contains(SystemColors.HighlightTextBrushKey))
						{
							dataGrid.Resources.Remove(SystemColors.HighlightTextBrushKey);
						}
						// The dynamic header foreground both overrides HighlightTextBrushKey and
						// is kept in DynamicFill.
						dataGrid.Resources.Add(SystemColors.HighlightTextBrushKey, brush);
						headerForegroundBrush.DynamicFill = brush;
						headerForegroundBrush.DynamicChanged = true;
					}
				}
				SetChanged("HeaderForeground.Expression");
			}
			else if (sender == headerForegroundBrush)
			{
				for (int l = 0, m = Math.Min(dataGrid.Columns.Count, Config.ColumnsFields.Count); l < m; l++) {
					ApplyColumnHeaderStyle(dataGrid.Columns[l], Config.ColumnsFields[l], null);
				}
				SetChanged("HeaderForeground");
			}
			else if (sender == selectedGridIndexExpr)
			{
				try
				{
					// Grid to expression: this runs only when the viewer, a selected row and the
					// expression's logic are all live. The row's Index is written back as text
					// only when it differs, so an unchanged selection does not reassign it.
					if (IsSubscribed && dataGrid.SelectedItem != null && selectedGridIndexExpr.LogicalExpr != null
						&& selectedGridIndexExpr.LogicalExpr.IsSubscribed)
					{
						string index = ((MultiTagViewerRow)dataGrid.SelectedItem).Index.ToString();
						if (index != selectedGridIndexExpr.Expression)
						{
							selectedGridIndexExpr.Expression = index;
						}
					}
				}
				catch (FormatException)
				{
				}
				// A FormatException is swallowed and the change is still recorded.
				SetChanged("SelectedGridIndex");
			}
			else if (sender == selectedArrayIndexExpr)
			{
				try
				{
					if (IsSubscribed && rows != null && rows.Count > 0)
					{
						// Expression to grid: rows is locked so IndexOf refers to the same list
						// FirstOrDefault searched. If the matching row sits at position 3,
						// SelectedIndex becomes 3 and the row is scrolled into view. With no
						// match, the selection is cleared to -1.
						lock (rows)
						{
							MultiTagViewerRow row = rows.FirstOrDefault(MatchesSelectedIndex);
							if (row != null)
							{
								int index = rows.IndexOf(row);
								if (dataGrid.SelectedIndex != index)
								{
									dataGrid.SelectedIndex = index;
									if (dataGrid.SelectedItem != null)
									{
										dataGrid.ScrollIntoView(dataGrid.SelectedItem);
									}
								}
							}
							else dataGrid.SelectedIndex = -1;
						}
					}
				}
				catch (FormatException)
				{
				}
				SetChanged("SelectedArrayIndex");
			}
			else if (sender == config)
			{
				// Selection and visibility changes on the config are ignored, as is any config
				// change while subscribed or moving. Other changes are bracketed by ClearPreview
				// and RefreshPreview.
				if (e.PropertyName == "SelectedColumn" || e.PropertyName == "SelectedIndex"
					|| e.PropertyName == "GroupBoxVisibility" || e.PropertyName == "Visibility") return;
				if (IsSubscribed) return;
				if (Config.IsMoving) return;

				ClearPreview();

				if (e.PropertyName == "ColumnsFields")
				{
					var item = config.ColumnsFields.GetEnumerator();
					try
					{
						while (item.MoveNext())
						{
							var mtvi = item.Current;
							// On every ColumnsFields change, each item has its expression handler
							// detached and reattached, and its graphic object reparented to this
							// viewer and its document.
							mtvi.RemoveItemExpressionValueHandler();
							mtvi.AddItemExpressionValueHandler(AcceptExpression);
							mtvi.GraphicObject.ParentDocument = ParentDocument;
							mtvi.GraphicObject.ParentObject = this;
						}
					}
					finally
					{
						// The enumerator is disposed in finally, as foreach would do.
						if (item != null) item.Dispose();
					}

					// A column is created only when the sub-property that changed is
					// GraphicObject.
					if (e is PHIPropertyChangedEventArgs args && args.SubPropertyName == "GraphicObject")
					{
						CreateColumn((MultiTagViewerItem)args.ChildObject, true);
					}
				}

				RefreshPreview();
				SetChanged("Config");
			}
			else if (sender == showGridLines)
			{
				// Grid-line and cell-spacing changes rebuild all columns rather than patching
				// them.
				BuildColumns();
				SetChanged("ShowGridLines");
			}
			else if (sender == showHeader)
			{
				dataGrid.HeadersVisibility = (showHeader.Value) ?
					DataGridHeadersVisibility.All : DataGridHeadersVisibility.None;
				SetChanged("ShowHeader");
			}
			else if (sender == font)
			{
				dataGrid.FontFamily = font.GetFontFamily();
				dataGrid.FontSize = font.Size;
				// Bold and Italic only count when explicitly true; null gives the normal weight or
				// style.
				dataGrid.FontWeight = (font.Bold == true) ? System.Windows.FontWeights.Bold : System.Windows.FontWeights.Normal;
				dataGrid.FontStyle = (font.Italic == true) ? System.Windows.FontStyles.Italic : System.Windows.FontStyles.Normal;
				SetChanged("Font");
			}
			else if (sender == rowHeight)
			{
				dataGrid.RowHeight = rowHeight.Value;
				// Recorded under "MTVRowHeight", not "RowHeight".
				SetChanged("MTVRowHeight");
			}
			else if (sender == spaceBetweenCells)
			{
				BuildColumns();
				SetChanged("SpaceBetweenCells");
			}
			else if (sender == numberOfDecimals) SetChanged("NumberOfDecimals");
			else base.ProcessPropertyChanged(sender, e);
		}

		#endregion
	}
}
