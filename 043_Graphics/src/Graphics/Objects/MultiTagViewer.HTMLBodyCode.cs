/*
 * Builds the HTML and JavaScript that show this viewer as a flexigrid table on a web page.
 * HTMLBodyCode writes an absolutely positioned div holding a table that has only header cells.
 * HTMLHeadScript writes the script that turns that table into a flexigrid and hides some columns.
 * HTMLReloadCode writes script that unsubscribes the grid and reloads it. All three build their
 * element ids and script object names from Name.Text, so the div, the table and the script calls
 * must keep the same naming.
 */
#region Using Directives

using ConfigSuite.AttributeHelper;
using Expression;
using Graphics.Objects.Properties;
using System;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Forms;
using System.Xml.Serialization;

using Kernel;
using Kernel.Tag;


#endregion

namespace Graphics.Objects
{
	public partial class MultiTagViewer : AbstractObjectWithItems, ICloneable, IEventHandler, INumberOfDecimals
	{

		#region Public methods

		public override String HTMLHeadScript
		{
			get
			{
				var result = base.HTMLHeadScript;

				double fontSize = Convert.ToDouble(font.Size);

				double height = 0;
				// The grid body gets the full height plus one, less the font size when a header is
				// shown, with a floor of 35. For example, height 200 with font 12 and a header
				// gives 189, while height 30 gives 35.
				double h = Size._Height + 1;
				if (ShowHeader.Value)
					h = Size._Height - fontSize + 1;
				height = h;

				height = Math.Max(35, height);

				int heigt = Convert.ToInt32(height);
				var height_str = heigt.ToString().Replace(",", ".");

				var cad = "\n" +
					"\t\t\t$('#tbl" + Name.Text + "').flexigrid({height:'" + height_str + "', width:'100%', singleSelect: true, resizable: false, showToggleBtn: false, colMove: false});";

				cad = cad + "\n\t\t\t$('#div" + Name.Text + "').find('.flexigrid').removeAttr('style');";
				cad = cad + "\n\t\t\t$('#div" + Name.Text + "').find('.bDiv').css('overflow', 'auto');\n";

				foreach (MultiTagViewerItem item in this.Config.ColumnsFields)
				{
					// IndexOf returns the first matching position, so an item listed twice would
					// get the first index both times.
					String column_no = config.ColumnsFields.IndexOf(item).ToString();
					// Only an expression that is literally FALSE, in any letter case, hides the
					// column in this script. Any other expression adds no HideColumn call.
					if (item.IsVisible.Expression.ToUpper() == "FALSE")
					{
						String tmp = "";
						tmp = tmp + "\t\t\t" + Name.Text + ".HideColumn(" + column_no + ");\n";
						cad = cad + tmp;
					}
				}
				return result + cad;

			}
		}

		public override String HTMLBodyCode
		{
			get
			{
				System.Text.StringBuilder result = new StringBuilder();

				String back = Background.GetHTML("background", Size._Width, Size._Height, ParentDocument != null ? ParentDocument.WebRelativePath : null);

				String tips = System.Net.WebUtility.HtmlEncode(GetTooltipValue());

				double cWidth = Size._Width;
				int width = Convert.ToInt32(cWidth);
				String width_str = width.ToString().Replace(",", ".");

				double cHeight = Size._Height;
				int height = Convert.ToInt32(cHeight);
				String height_str = height.ToString().Replace(",", ".");

				int top = (int)Location._Top;
				String top_str = top.ToString();

				int left = (int)Location._Left;
				String left_str = left.ToString();

				result.AppendFormat("\t\t\t<div id=\"div{0}\" name=\"div{0}\" title=\"{1}\" style=\"position:absolute; background: {2}; top: {3}px; left: {4}px; width: {5}px; height: {6}px; z-index: {7};\">\n", Name.Text, tips, back,
				top_str, left_str, width_str, height_str, ZIndex);

				StringBuilder grid = new StringBuilder();

				int colIndex = 0;

				// When the header is shown, a 5-pixel grey cell comes before the data columns.
				grid.Append(ShowHeader.Value ? "\t\t\t\t\t\t\t<th width=\"5\" style=\"background-color:lightgrey; border-right:1px solid lightgrey;\"></th>\n" : "");

				foreach (MultiTagViewerItem item in Config.ColumnsFields)
				{
					String style = "overflow:hidden; ";

					// Spacer cells go between columns but never before the first one, and only
					// when SpaceBetweenCells is positive.
					if (colIndex > 0 && SpaceBetweenCells.Value > 0)
						grid.Append("\t\t\t\t\t\t\t<th width=\"" + SpaceBetweenCells.Value + "\" style=\"background-color:transparent;\"></th>\n");

					var id = "th_" + Name.Text + "_" + item.InternalPath;

					double dwidth = Math.Round(item.Width);
					String col_width = dwidth.ToString();

					// The axis number counts data columns only, not spacers. It matches the
					// column_no that HideColumn receives in HTMLHeadScript, since both follow the
					// order of ColumnsFields.
					grid.AppendFormat("\t\t\t\t\t\t\t" +
						"<th id=\"{8}\" name=\"{0}\" axis=\"col{7}\" width=\"{1}\" style=\"{2} {3} {4} {5}\">{6}</th>\n", item.InternalPath, col_width, style,
					Font.GetHTMLFontStyle(isCheckBoxColumn), HeaderAlignStyle(item.HeaderAlign), HeaderShowStyle(), item.Header, colIndex, id);
					colIndex = colIndex + 1;
				}

				result.AppendFormat("\t\t\t\t<table id=\"tbl{0}\">\n", Name.Text);

				result.Append("\t\t\t\t\t<thead>\n");
				result.Append("\t\t\t\t\t\t<tr>\n");
				result.Append(grid.ToString());
				result.Append("\t\t\t\t\t\t</tr>\n");
				result.Append("\t\t\t\t\t</thead>\n");
				result.Append("\t\t\t\t\t<tbody>\n");

				// The body is written with no rows, and this code adds none.
				result.Append("\t\t\t\t\t</tbody>\n");

				result.Append("\t\t\t\t</table>\n");

				result.Append("\t\t\t</div>\n\n");

				return result.ToString();

			}
		}

		public override String HTMLReloadCode
		{
			get
			{
				System.Text.StringBuilder result = new StringBuilder(base.HTMLReloadCode);

				// Reload script is written only for a dynamic vector source or a dynamic reload.
				// Otherwise just the base code is returned.
				if (isDynamicVectorSource || isDynamicReload)
				{
					result.AppendFormat("\t\t\t\t{0}.Unsubscribe();\n", Name.Text);

					String dataSource;
					// A leading '#' is removed before the name is formatted as a screen tag.
					if (config.DataSource.StartsWith('#'.ToString()))
						dataSource = config.DataSource.Substring(1);
					else
						dataSource = config.DataSource;

					// The tag is set only for a dynamic reload. A dynamic vector source on its own
					// falls back to Reload() with no arguments.
					String tag = isDynamicReload ? "GetTagFromScreenTag('" + this.FormatScreenTag(dataSource) + "')" : "";

					if (!String.IsNullOrEmpty(tag))
						result.AppendFormat("\t\t\t\t{0}.Reload({1}, true);\n", Name.Text, tag);
					else
						result.AppendFormat("\t\t\t\t{0}.Reload();\n", Name.Text);
				}

				return result.ToString();

			}
		}

		#endregion

	}
}
