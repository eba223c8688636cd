
/*
 * Releases a matrix grid's resources on disposal. It empties and disposes the cell item list, then
 * detaches this grid's change handlers from each property object it holds and disposes that
 * object. Last, it unhooks the grid's handlers from the WPF DataGrid and hands over to the base
 * class. Each released field is set to null, so a later null check on it skips that block, and the
 * disposed flag makes repeated calls return at once.
 */
using Graphics.Objects.Properties;

using Kernel;
using ConfigSuite.AttributeHelper;
using Kernel.Tag;

using System;
using System.Diagnostics.Metrics;
using System.Windows;
using System.Windows.Controls;

namespace Graphics.Objects
{
	/// <summary>
	/// Grafické objekty - Matice (Tabulka)
	/// </summary>
	public partial class GMatrixGrid : AbstractObjectWithItems, ICloneable, IEventHandler, INumberOfDecimals
	{
		#region Dispose

		/// <summary>
		/// Runs the managed cleanup only when disposing is true; in both cases the object ends
		/// marked as disposed.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// A second call, explicit or from a finalizer path, stops here, so no object is
			// unregistered or disposed twice through this method.
			if (disposed) return;

			// Managed members are touched only on an explicit dispose; with disposing false the
			// method just sets the flag.
			if (disposing)
			{
				if (cellItems != null)
				{
					// Always takes the first item, disposes it while it is still in the list, then
					// removes it, until the list is empty. With three items this runs three times
					// and leaves Count at zero.
					while (cellItems.Count > 0)
					{
						cellItems[0].Dispose();
						cellItems.RemoveAt(0);
					}
				}

				// Handlers are unregistered before Dispose so the property object no longer holds
				// references to this grid's ProcessPropertyChanged and ProcessPropertyChanging
				// methods.
				if (alternatedLineColor != null)
				{
					alternatedLineColor.UnregisterOnPropertyChanged(ProcessPropertyChanged);
					alternatedLineColor.UnregisterOnPropertyChanging(ProcessPropertyChanging);
					alternatedLineColor.Dispose();
					alternatedLineColor = null;
				}

				if (foreground != null)
				{
					foreground.UnregisterOnPropertyChanged(ProcessPropertyChanged);
					foreground.UnregisterOnPropertyChanging(ProcessPropertyChanging);
					foreground.Dispose();
					foreground = null;
				}
				if (lineColor != null)
				{
					lineColor.UnregisterOnPropertyChanged(ProcessPropertyChanged);
					lineColor.UnregisterOnPropertyChanging(ProcessPropertyChanging);
					lineColor.Dispose();
					lineColor = null;
				}
				if (background != null)
				{
					background.UnregisterOnPropertyChanged(ProcessPropertyChanged);
					background.UnregisterOnPropertyChanging(ProcessPropertyChanging);
					background.Dispose();
					background = null;
				}
				// Properties that can take an expression value, here and in rowIndex, dataSource,
				// depthIndex and columnIndex, also drop the AcceptExpression callback.
				if (selectedValue != null)
				{
					selectedValue.UnregisterOnPropertyChanged(ProcessPropertyChanged);
					selectedValue.UnregisterOnPropertyChanging(ProcessPropertyChanging);
					selectedValue.UnregisterOnAcceptExpressionValueEvent(AcceptExpression);
					selectedValue.Dispose();
					selectedValue = null;
				}
				if (esignConfig != null)
				{
					esignConfig.UnregisterOnPropertyChanged(ProcessPropertyChanged);
					esignConfig.UnregisterOnPropertyChanging(ProcessPropertyChanging);
					esignConfig.Dispose();
					esignConfig = null;
				}
				if (rowHeight != null)
				{
					rowHeight.UnregisterOnPropertyChanged(ProcessPropertyChanged);
					rowHeight.UnregisterOnPropertyChanging(ProcessPropertyChanging);
					rowHeight.Dispose();
					rowHeight = null;
				}
				if (selectedLine != null)
				{
					selectedLine.UnregisterOnPropertyChanged(ProcessPropertyChanged);
					selectedLine.UnregisterOnPropertyChanging(ProcessPropertyChanging);
					selectedLine.Dispose();
					selectedLine = null;
				}
				if (rowIndex != null)
				{
					rowIndex.UnregisterOnPropertyChanged(ProcessPropertyChanged);
					rowIndex.UnregisterOnPropertyChanging(ProcessPropertyChanging);
					rowIndex.UnregisterOnAcceptExpressionValueEvent(AcceptExpression);
					rowIndex.Dispose();
					rowIndex = null;
				}
				// Besides the change and expression callbacks, the data source also drops
				// GetScreenTags, the callback that reports the grid's screen tags.
				if (dataSource != null)
				{
					dataSource.UnregisterOnPropertyChanged(ProcessPropertyChanged);
					dataSource.UnregisterOnPropertyChanging(ProcessPropertyChanging);
					dataSource.UnregisterOnAcceptExpressionValueEvent(AcceptExpression);
					dataSource.UnregisterScreenTag(GetScreenTags);
					dataSource.Dispose();
					dataSource = null;
				}
				if (_rowFgd != null)
				{
					_rowFgd.UnregisterOnPropertyChanged(ProcessPropertyChanged);
					_rowFgd.UnregisterOnPropertyChanging(ProcessPropertyChanging);
					_rowFgd.Dispose();
					_rowFgd = null;
				}
				if (columnHeaderBackground != null)
				{
					columnHeaderBackground.UnregisterOnPropertyChanged(ProcessPropertyChanged);
					columnHeaderBackground.UnregisterOnPropertyChanging(ProcessPropertyChanging);
					columnHeaderBackground.Dispose();
					columnHeaderBackground = null;
				}
				if (numberOfDecimals != null)
				{
					numberOfDecimals.UnregisterOnPropertyChanged(ProcessPropertyChanged);
					numberOfDecimals.UnregisterOnPropertyChanging(ProcessPropertyChanging);
					numberOfDecimals.Dispose();
					numberOfDecimals = null;
				}
				if (_font != null)
				{
					_font.UnregisterOnPropertyChanged(ProcessPropertyChanged);
					_font.UnregisterOnPropertyChanging(ProcessPropertyChanging);
					_font.Dispose();
					_font = null;
				}
				if (depthIndex != null)
				{
					depthIndex.UnregisterOnPropertyChanged(ProcessPropertyChanged);
					depthIndex.UnregisterOnPropertyChanging(ProcessPropertyChanging);
					depthIndex.UnregisterOnAcceptExpressionValueEvent(AcceptExpression);
					depthIndex.Dispose();
					depthIndex = null;
				}
				if (rowHeaderBackground != null)
				{
					rowHeaderBackground.UnregisterOnPropertyChanged(ProcessPropertyChanged);
					rowHeaderBackground.UnregisterOnPropertyChanging(ProcessPropertyChanging);
					rowHeaderBackground.Dispose();
					rowHeaderBackground = null;
				}
				if (columnHeaderFgd != null)
				{
					columnHeaderFgd.UnregisterOnPropertyChanged(ProcessPropertyChanged);
					columnHeaderFgd.UnregisterOnPropertyChanging(ProcessPropertyChanging);
					columnHeaderFgd.Dispose();
					columnHeaderFgd = null;
				}
				if (cellAutoSize != null)
				{
					cellAutoSize.UnregisterOnPropertyChanged(ProcessPropertyChanged);
					cellAutoSize.UnregisterOnPropertyChanging(ProcessPropertyChanging);
					cellAutoSize.Dispose();
					cellAutoSize = null;
				}
				if (showGridLines != null)
				{
					showGridLines.UnregisterOnPropertyChanged(ProcessPropertyChanged);
					showGridLines.UnregisterOnPropertyChanging(ProcessPropertyChanging);
					showGridLines.Dispose();
					showGridLines = null;
				}
				if (inputEnable != null)
				{
					inputEnable.UnregisterOnPropertyChanged(ProcessPropertyChanged);
					inputEnable.UnregisterOnPropertyChanging(ProcessPropertyChanging);
					inputEnable.Dispose();
					inputEnable = null;
				}
				// selectedLine was already released and set to null above, so this check finds
				// null and the block is skipped.
				if (selectedLine != null)
				{
					selectedLine.UnregisterOnPropertyChanged(ProcessPropertyChanged);
					selectedLine.UnregisterOnPropertyChanging(ProcessPropertyChanging);
					selectedLine.Dispose();
					selectedLine = null;
				}
				if (columnIndex != null)
				{
					columnIndex.UnregisterOnPropertyChanged(ProcessPropertyChanged);
					columnIndex.UnregisterOnPropertyChanging(ProcessPropertyChanging);
					columnIndex.UnregisterOnAcceptExpressionValueEvent(AcceptExpression);
					columnIndex.Dispose();
					columnIndex = null;
				}

				// The DataGrid is not disposed here; only the four handlers this grid attached to
				// it are removed, and the field is cleared so the grid no longer refers to it.
				if (dataGrid != null)
				{
					dataGrid.PreviewMouseUp -= OnGridMouseDown;
					dataGrid.CellEditEnding -= OnCellEditEnding;
					dataGrid.PreviewKeyUp -= HandleGridPreviewKeyUp;
					dataGrid.SelectedCellsChanged -= OnSelectedCellsChanged;
					dataGrid = null;
				}

				// The base class is called last, after this class has released its own members,
				// and only on the disposing path.
				base.Dispose(disposing);
			}

			// Set after the disposing branch, so even a call with disposing false marks the object
			// and later calls return early.
			disposed = true;
		}

		#endregion Dispose
	}
}
