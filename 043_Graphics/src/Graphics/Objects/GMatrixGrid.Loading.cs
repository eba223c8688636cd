/*
 * Attaches the grid's data-source, index and selected-value properties to this object as their
 * container and later detaches them, sizes and configures the inner DataGrid when component data
 * loads, resolves the element type of the data-source tag expression, and applies the configured
 * brushes and header styles to the DataGrid. LoadContainer and CleanContainer mirror each other:
 * the first sets Container on five property objects after the base call, the second clears the
 * same five after the base call. Component loading sizes the grid at runtime but re-enables
 * expressions and disables scrolling in design mode.
 */
using ConfigSuite.AttributeHelper;
using ConfigSuite.RuntimeConfiguration;
using Graphics.Objects.Properties;
using Graphics.Resources;
using Kernel.Tag;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;

namespace Graphics.Objects {
	public partial class GMatrixGrid : AbstractObjectWithItems, ICloneable, IEventHandler, INumberOfDecimals {

		public override void LoadContainer() {
			// On a thread named SaveHTMLThread nothing is attached, not even the base container.
			if(Thread.CurrentThread.Name == "SaveHTMLThread")
				return;
			base.LoadContainer();
			dataSource.Container = this;
			columnIndex.Container = this;
			rowIndex.Container = this;
			depthIndex.Container = this;
			selectedValue.Container = this;
		}

		public override void CleanContainer() {
			base.CleanContainer();
			dataSource.Container = null;
			selectedValue.Container = null;
			columnIndex.Container = null;
			rowIndex.Container = null;
			depthIndex.Container = null;
		}

		#region Loading
		/// <summary>
		/// Fix the bug of the IsEnabled property.
		/// all the GExpr items goes back to the inital value if the IsEnabled for the filed of the grid.
		/// so the peace of the code below is used to enable all the IsEnabled property
		/// </summary>
		protected override void LoadComponentData() {
			// Returns before the base load when the object is not viable, so no preview refresh or
			// sizing happens.
			if(CheckViability() == false)
				return;
			base.LoadComponentData();
			RefreshPreview();
			if(ConfigSuite.RuntimeConfiguration.Program.IsRuntime) {
				dataGrid.Width = Size._Width;
				// Grid height is the object height minus the toolbar and a 10-unit margin, e.g.
				// 100 - 30 - 10 = 60; with height 35 and toolbar 30 it would be -5, clamped to 0.
				double height = (Size._Height - toolbarPanel.Height - 10);
				if(height < 0)
					height = 0;
				dataGrid.Height = height;
			}
			else {
				// Fix the bug of the IsEnabled property
				columnIndex.IsEnabled = true;
				// Outside runtime the four expression properties are forced enabled and the grid's
				// scroll bars are disabled.
				depthIndex.IsEnabled = true;
				rowIndex.IsEnabled = true;
				selectedValue.IsEnabled = true;
				dataGrid.VerticalScrollBarVisibility = ScrollBarVisibility.Disabled;
				dataGrid.HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled;
			}
		}
		#endregion

		internal ObservableCollection<CellHelper> GetCellItems() {
			// Returns the field's own collection instance, so changes made by a caller act on the
			// grid's cells directly.
			return cellItems;
		}

		/// <summary>
		/// Get the type of the datasource tag
		/// </summary>
		public string GetSourceType() {
			ITypeString o = null;
			string unformatted = DataSource.Expression;
			// Expressions starting with '#' are resolved by GetTagType instead of the enumerator
			// below.
			if(unformatted.StartsWith('#'))
				return GetTagType(unformatted);
			// A leading '@' is stripped and then added back, so the enumerator always receives
			// exactly one '@'.
			if(unformatted.StartsWith('@'.ToString()))
				unformatted = unformatted.Remove(0, 1);

			try {
				GeneralTagEnumerator tagEnumerator = new GeneralTagEnumerator("@" + unformatted, null);
				// Only the first enumerated tag is considered, and only when it parses with
				// NoError; otherwise o stays null and the method returns an empty string.
				if(tagEnumerator.MoveNext()) {
					if(tagEnumerator.Current.ErrorCode.Key == EnumTagStringErrors.NoError)
						o = tagEnumerator.FindTag(tagEnumerator.Current);
				}
				tagEnumerator.Dispose();
			}
			catch {
				// Any exception while enumerating or finding the tag yields an empty type string.
				return "";
			}
			AbstractVector tagArray = o as AbstractVector;
			// For a vector, the type is taken from its sample element rather than from the vector
			// itself.
			if(tagArray != null) {
				ITag sample = tagArray.getSample() as ITag;
				if(sample == null)
					return "";
				return sample.StringType;
			}
			ITag tag = o as ITag;
			if(tag == null)
				return "";
			return tag.StringType;
		}

		/// <summary>
		/// Update the colours of the HighlightFront and HighlightBack
		/// </summary>
		private void ApplyColorStyles() {
			// A null brush leaves the grid's current value for that property unchanged.
			if(background.SelectedBrush != null)
				dataGrid.Background = background.SelectedBrush;
			if(alternatedLineColor.SelectedBrush != null)
				dataGrid.AlternatingRowBackground = alternatedLineColor.SelectedBrush;
			if(lineColor.SelectedBrush != null)
				dataGrid.RowBackground = lineColor.SelectedBrush;

			// Update the background color of selected cells
			if(selectedLine.SelectedBrush != null) {
				// The existing key is removed before adding, because adding a key already present
				// in a ResourceDictionary throws; overriding the system highlight key here
				// recolors selected cells within this grid only.
				if(dataGrid.Resources.Contains(SystemColors.HighlightBrushKey))
					dataGrid.Resources.Remove(SystemColors.HighlightBrushKey);
				dataGrid.Resources.Add(SystemColors.HighlightBrushKey, selectedLine.SelectedBrush);
			}

			// Update the foreground of selected cells
			if(foreground.SelectedBrush != null) {
				// The same foreground brush is used for normal text and for the text of selected
				// cells.
				dataGrid.Foreground = foreground.SelectedBrush;
				if(dataGrid.Resources.Contains(SystemColors.HighlightTextBrushKey))
					dataGrid.Resources.Remove(SystemColors.HighlightTextBrushKey);
				dataGrid.Resources.Add(SystemColors.HighlightTextBrushKey, foreground.SelectedBrush);
			}
			dataGrid.RowHeaderStyle = BuildRowHeaderStyle();
			dataGrid.ColumnHeaderStyle = CreateColumnHeaderStyle();
		}

		/// <summary>
		/// To Set the foreground and background of the RowHeader
		/// </summary>
		/// <returns></returns>
		private Style BuildRowHeaderStyle() {
			Style style = new Style(typeof(DataGridRowHeader));
			if(style != null) {
				Setter setter2 = new Setter(Control.BackgroundProperty, rowHeaderBackground.SelectedBrush);
				style.Setters.Add(setter2);
				Setter setter1 = new Setter(Control.ForegroundProperty, _rowFgd.SelectedBrush);
				style.Setters.Add(setter1);
				Setter setter4 = new Setter(Control.BorderBrushProperty, Brushes.LightGray);
				style.Setters.Add(setter4);
				Setter setter3 = new Setter(Control.BorderThicknessProperty, new Thickness(0.5));
				style.Setters.Add(setter3);
				Setter setter5 = new Setter(Control.HorizontalContentAlignmentProperty, HorizontalAlignment.Center);
				style.Setters.Add(setter5);
				Setter setter6 = new Setter();
				setter6.Property = ContentControl.ContentProperty;
				// The row header shows the Title property of each row's data item through this
				// binding.
				setter6.Value = new Binding("Title");
				style.Setters.Add(setter6);
			}
			return style;
		}

	}
}
