/*
 * Runs after deserialization: it replaces any property objects that came back null with defaults,
 * re-enables and names the two selected-index expressions, and sets which options (dynamic, image)
 * each brush editor offers. Only while the application is being validated does it go on to
 * reattach each column's graphic object to this viewer and its document and reload that object's
 * container. The remaining methods build strings: CSS fragments for header alignment and header
 * visibility, and an array of tag paths taken from the configured data source.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Windows;
using Graphics.Objects.ItemObjects;
using Graphics.Objects.Properties;
using Kernel.Tag;

namespace Graphics.Objects
{
	public partial class MultiTagViewer : AbstractObjectWithItems, ICloneable, Kernel.Tag.IEventHandler, Properties.INumberOfDecimals
	{
		/// <summary>
		/// The serializer calls this once the object graph is rebuilt. Fields absent from the
		/// stream arrive null, which is why each one is checked and given a default.
		/// </summary>
		[OnDeserialized]
		void RestoreState(StreamingContext context)
		{
			if (pendingTagIndices == null)
				pendingTagIndices = new Dictionary<int, KeyValuePair<ITypeString, int[]>>();

			if (selectedGridIndexExpr != null)
			{
				selectedGridIndexExpr.IsEnabled = true;
				selectedGridIndexExpr.PropertyName = "Selected Grid Index";
			}

			if (selectedArrayIndexExpr != null)
			{
				selectedArrayIndexExpr.IsEnabled = true;
				selectedArrayIndexExpr.PropertyName = "Selected Array Index";
			}

			if (font == null)
				font = new GFont();

			if (rowHeight == null)
				rowHeight = new GPropEditDoubleMinMax();
			if (spaceBetweenCells == null)
				spaceBetweenCells = new GPropEditDouble();

			if (showGridLines == null)
				showGridLines = new GPropBool();

			if (showHeader == null)
				showHeader = new GPropBool();

			// The default background takes the data grid's background when a grid exists, and
			// white otherwise.
			if (backgroundBrush == null)
				backgroundBrush = new GPropBrush()
				{
					SelectedBrush = dataGrid != null ? dataGrid.Background : System.Windows.Media.Brushes.White
				};

			if (headerBackgroundBrush == null)
				headerBackgroundBrush = new GPropBrush();

			if (headerForegroundBrush == null)
				headerForegroundBrush = new GPropBrush();

			if (borderColorBrush == null)
			{
				borderColorBrush = new GPropBrush()
				{
					SelectedBrush = System.Windows.Media.Brushes.Gray
				};
			}

			if (comboBoxLabels == null)
				comboBoxLabels = new Dictionary<GItemComboBox, string>();

			if (numberOfDecimals == null)
				numberOfDecimals = new GNumberOfDecimals()
				{
					UseDefault = true
				};

			if (esignConfig == null)
			{
				esignConfig = new GEsignConfig();
				esignConfig.HasEsign = false;
			}

			backgroundBrush.ShowDynamic = Visibility.Visible;
			backgroundBrush.ShowImage = Visibility.Visible;

			borderColorBrush.ShowDynamic = Visibility.Visible;
			borderColorBrush.ShowImage = Visibility.Collapsed;

			headerBackgroundBrush.ShowDynamic = Visibility.Visible;
			headerBackgroundBrush.ShowImage = Visibility.Visible;

			headerForegroundBrush.ShowDynamic = Visibility.Visible;
			headerForegroundBrush.ShowImage = Visibility.Collapsed;

			// These three line-style brushes get no default above, so they must already be
			// non-null after deserialization.
			lineStyleBrush.ShowDynamic = Visibility.Visible;
			lineStyleBrush.ShowImage = Visibility.Collapsed;

			selectedLineStyleBrush.ShowDynamic = Visibility.Visible;
			selectedLineStyleBrush.ShowImage = Visibility.Collapsed;

			alternatedLineStyleBrush.ShowDynamic = Visibility.Visible;
			alternatedLineStyleBrush.ShowImage = Visibility.Collapsed;

			// Outside validation the method stops here, and the column objects are not reattached.
			if (!Kernel.Logic.LogicalCompiler.ValidatingApplication)
				return;

			//obtaining items
			foreach (MultiTagViewerItem itmChld in config.ColumnsFields)
			{
				if (itmChld.GraphicObject != null)
				{
					// Parent document and parent object are assigned first; only then is the
					// container cleared and loaded again.
					itmChld.GraphicObject.ParentDocument = this.ParentDocument;
					itmChld.GraphicObject.ParentObject = this;
					itmChld.GraphicObject.CleanContainer();
					itmChld.GraphicObject.LoadContainer();
				}
			}
		}

		public string HeaderAlignStyle(System.Windows.HorizontalAlignment config)
		{
			string result = "";
			switch (config)
			{
				case System.Windows.HorizontalAlignment.Left:
					result = "text-align:left;";
					break;
				case System.Windows.HorizontalAlignment.Center:
					result = "text-align:center;";
					break;
				// Right, Stretch and any other value all map to right alignment.
				default:
					result = "text-align:right;";
					break;
			}
			return (result);
		}

		public string HeaderShowStyle()
		{
			string result = "";

			// When ShowHeader is false the header is hidden with display:none; otherwise no style
			// is added.
			if (!ShowHeader.Value)
				result = "display:none;";
			else
				result = "";

			return (result);
		}

		public string[] PathToTheTag(int Number)
		{
			string[] index = null;
			// A Number of zero or less returns an empty array. Otherwise the array has Number
			// slots, and slot 0 starts as an empty string.
			if (Number > 0)
			{
				index = new string[Number];
				index[0] = "";
				// Every '@' is stripped from the data source and one is put in front, so "@@Tank"
				// becomes "@Tank".
				GeneralTagEnumerator hotgrab = new GeneralTagEnumerator($"@{config.DataSource.Replace("@", "")}", null);
				ITypeString replacerResult = null;
				string tagName = null;
				string elementName = null;
				if (hotgrab.MoveNext())
				{
					replacerResult = hotgrab.FindTag(hotgrab.Current);
					// A single tag fills only slot 0. If nothing is found, slot 0 stays empty and
					// the other slots stay null.
					if (replacerResult is ITag)
					{
						tagName = $"@{config.DataSource.Replace("@", "")}";
						index[0] = tagName;
					}
					else
						if (replacerResult is AbstractVector)
					{
						AbstractVector vector = replacerResult as AbstractVector;
						elementName = $"";
						int i = 0;
						vector.Reset();
						// Each element fills the next slot; elements beyond Number are not
						// stored.
						while (i < index.Length && vector.MoveNext())
						{
							elementName = ((ITypeString)vector.Current).AtomicName;
							index[i] = $"@{elementName}";
							i++;
						}
					}
				}
				hotgrab.Dispose();
				hotgrab = null;
			}
			else
				return (new string[0]);
			return (index);
		}
	}
}
