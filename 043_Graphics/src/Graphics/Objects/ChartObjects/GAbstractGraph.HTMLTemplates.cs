/*
 * Produces the HTML and JavaScript fragments that render a graph object in a web page through
 * jqPlot. The head code links the jqPlot script, its plugins and its stylesheet. The body code
 * emits a container div styled from the chart configuration. The protected helpers return
 * JavaScript lines that set title, legend, plot-area and padding options on a client-side variable
 * named after the object. Name.Text therefore serves both as the element id and as a JavaScript
 * identifier. getPlotAreaColorHtml also logs a critical error when an image brush is chosen for
 * the plot area.
 */
using System.Collections.Generic;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using Graphics.Objects.Properties;
using Kernel;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.Tag;
using Kernel.Utils;

namespace Graphics.Objects.ChartObjects
{
	public partial class GAbstractGraph : AbstractGObjectWithoutAction, IEventHandler, INumberOfDecimals
	{
		public override string HTMLHeadCode
		{
			get
			{
				string script = "";

				// Each URL joins the document's WebRelativePath with the jqPlot folder. The
				// highlighter plugin is linked in its non-minified form, unlike the other plugins.
				script += "\n\t\t<script language=\"javascript\" type=\"text/javascript\" src=\"" + ParentDocument.WebRelativePath + Paths.WebApiJqPlotPath + "/jquery.jqplot.min.js\"></script>";
				script += "\n\t\t<script type=\"text/javascript\" src=\"" + ParentDocument.WebRelativePath + Paths.WebApiJqPlotPath + "/plugins/jqplot.canvasTextRenderer.min.js\"></script>";
				script += "\n\t\t<script type=\"text/javascript\" src=\"" + ParentDocument.WebRelativePath + Paths.WebApiJqPlotPath + "/plugins/jqplot.barRenderer.min.js\"></script>";
				script += "\n\t\t<script type=\"text/javascript\" src=\"" + ParentDocument.WebRelativePath + Paths.WebApiJqPlotPath + "/plugins/jqplot.categoryAxisRenderer.min.js\"></script>";
				script += "\n\t\t<script type=\"text/javascript\" src=\"" + ParentDocument.WebRelativePath + Paths.WebApiJqPlotPath + "/plugins/jqplot.pointLabels.min.js\"></script>";
				script += "\n\t\t<script type=\"text/javascript\" src=\"" + ParentDocument.WebRelativePath + Paths.WebApiJqPlotPath + "/plugins/jqplot.pieRenderer.min.js\"></script>";
				script += "\n\t\t<script type=\"text/javascript\" src=\"" + ParentDocument.WebRelativePath + Paths.WebApiJqPlotPath + "/plugins/jqplot.dateAxisRenderer.min.js\"></script>";
				script += "\n\t\t<script type=\"text/javascript\" src=\"" + ParentDocument.WebRelativePath + Paths.WebApiJqPlotPath + "/plugins/jqplot.canvasAxisTickRenderer.min.js\"></script>";
				script += "\n\t\t<script type=\"text/javascript\" src=\"" + ParentDocument.WebRelativePath + Paths.WebApiJqPlotPath + "/plugins/jqplot.highlighter.js\"></script>";
				script += "\n\t\t<link rel=\"stylesheet\" type=\"text/css\" href=\"" + ParentDocument.WebRelativePath + Paths.WebApiJqPlotPath + "/jquery.jqplot.css\" />";

				return script;
			}
		}

		public override string HTMLBodyCode
		{
			get
			{
				string html = "";

				string styleBorder = "";
				// When the border is off, a single space is kept so the concatenated style still
				// has a separator.
				if (Config.ShowGridBorder.Value == true)
				{
					styleBorder = " border:2px solid; border-color:black;";
				}
				else
				{
					styleBorder = " ";
				}

				string styleColor = " color:" + Config.AxisColor.GetSelectedColorHexaWithOpacity() + ";";

				string styleBackground = "";
				// The tooltip is HTML-encoded because it is placed inside the title attribute,
				// where a quote or angle bracket would otherwise end the attribute.
				string h = System.Net.WebUtility.HtmlEncode(GetTooltipValue());

				// The same call yields either a picture path or a color string depending on the
				// brush. The branch below wraps it as url('...') for image brushes and uses it
				// directly otherwise.
				styleBackground = Config.BackgroundColor.GetSelectedColorHexaWithOpacity(Config.BackgroundColor.PicturePath);

				if (Config.BackgroundColor.SelectedBrush is System.Windows.Media.ImageBrush)
				{
					styleBackground = " background:url('" + styleBackground + "');";
				}
				else
				{
					styleBackground = " background:" + styleBackground + ";";
				}

				string enableInteractivity = "";

				// Disabled objects add the enableInteractivity:false marker into the inline style.
				if (!this.IsEnabled.ExpressionBool)
				{

					enableInteractivity = " enableInteractivity:false; ";

				}

				// The style fragments are appended directly after GetStyle and followed by a
				// closing quote, so they land inside the attribute that text leaves open.
				html += "\n\t\t\t\t<div id=\"" + Name.Text + "\" title=\"" + h + "\"" + GetStyle + styleBorder + styleBackground + enableInteractivity + styleColor + "\" ></div>\n";

				return html;
			}
		}

		/// <summary>
		/// {0} and {1} are joined by '$' into the expression key passed to AddExpressionToList.
		/// </summary>
		protected string subscribeTemplate
		{
			get
			{
				return "\n\t\t\t\tAddExpressionToList('tagChanged_{0}${1}');";
			}
		}

		/// <summary>
		/// This template appends ";0" to the key before the lookup, whereas getScreenTagTemplate
		/// passes the name unchanged.
		/// </summary>
		protected string getTagTemplate
		{
			get
			{
				return "ScriptTagValues[GetKey(\"{0};0\")]";
			}
		}

		protected string getScreenTagTemplate
		{
			get
			{
				return "ScriptTagValues[GetKey(\"{0}\")]";
			}
		}
		/// <summary>
		/// The template starts with a quote and '+', so it must be spliced inside a single-quoted
		/// JavaScript string. It ends that string, concatenates the resolved tag, and reopens the
		/// string with ";0$".
		/// </summary>
		protected string getScreenTagListTemplate
		{
			get
			{
				return "' +GetTagFromScreenTag('{0}') + ';0$";
			}
		}

		protected string getTitleFormatHtml()
		{
			string html = "";

			// Emits assignment statements against the client-side chart variable named Name.Text.
			// textColor is taken from chartConfig, while color further down comes from Config.
			html = html + "\t\t\t\t\t" + Name.Text + ".options.title.fontFamily = '" + TitleFormat.Family + "';\n";
			html = html + "\t\t\t\t\t" + Name.Text + ".options.title.textColor = '" + chartConfig.TitleColor.GetSelectedColorHexaWithOpacity() + "';\n";
			html = html + "\t\t\t\t\t" + Name.Text + ".options.title.fontSize = '" + TitleFormat.Size + "px';\n";
			html = html + "\t\t\t\t\t" + Name.Text + ".options.title.fontWeight = '" + (TitleFormat.Bold == true ? "bold" : "normal") + "';\n";
			html = html + "\t\t\t\t\t" + Name.Text + ".options.title.fontStyle = '" + (TitleFormat.Italic == true ? "italic" : "normal") + "';\n";
			// Lowercased, so a value such as "Left" is emitted as 'left'.
			html = html + "\t\t\t\t\t" + Name.Text + ".options.title.textAlign = '" + this.TitleHorizontalAlignment.SelectedValue.ToLower() + "';\n";
			html = html + "\t\t\t\t\t" + Name.Text + ".options.title.color = '" + Config.TitleColor.GetSelectedColorHexaWithOpacity() + "';\n";

			return html;
		}

		protected string getLegendFormatHtml()
		{
			string html = "";
			string indent = "\t\t\t\t";

			// Finds the legend table jqPlot renders inside the chart div through func. The null
			// check skips styling when no legend was drawn.
			html = html + indent + "var divLegend = func('#" + Name.Text + "')[0].querySelector('table.jqplot-table-legend');\n";
			html = html + indent + "if(divLegend !== null)\n";
			html = html + indent + "{\n";
			html = html + indent + "\tdivLegend.style.fontFamily = '" + LegendFormat.Family + "';\n";
			html = html + indent + "\tdivLegend.style.fontSize = '" + LegendFormat.Size + "px';\n";
			html = html + indent + "\tdivLegend.style.fontWeight = '" + (LegendFormat.Bold == true ? "bold" : "normal") + "';\n";
			html = html + indent + "\tdivLegend.style.fontStyle = '" + (LegendFormat.Italic == true ? "italic" : "normal") + "';\n";
			html = html + indent + "\tdivLegend.style.color = '" + Config.LegendColor.GetSelectedColorHexaWithOpacity() + "';\n";
			html = html + indent + "}\n";

			return html;
		}

		protected string getPlotAreaColorHtml(string ident = "\t\t\t\t\t")
		{
			string color = "";

			// Image brushes are not carried to the web plot area. White is substituted, and a
			// critical error naming the object is logged, with the editor reference pointed at
			// this object.
			if (Config.PlotAreaColor.SelectedBrush is System.Windows.Media.ImageBrush)
			{
				color = "#FFFFFF";
				var reference = GetEditorReference();
				var graphicRef = reference as GraphicEditorReference;

				if (graphicRef != null)
				{
					graphicRef.GraphicObjectName = Name.Text;
				}

				// The document name is empty when ParentSecurity is not a GDocument.
				Logger.Log(LogLevel.MessageSeverity.CriticalError, new MessageData(string.Format(StringTable.Chart_PlotArea_Image_web, Name.Text), this.ParentSecurity as GDocument == null ? "" : (this.ParentSecurity as GDocument).Name, reference));
			}
			else
			{
				color = Config.PlotAreaColor.GetSelectedColorHexaWithOpacity();
			}

			// A dynamic color calls, at run time, the generated expression function named by
			// GPropBrush.GetHTMLExpressionName for "plot"; otherwise the fixed color string is
			// inlined. The grid option is replaced as a whole, which also turns its shadow off.
			return ident + "var plotAreaBackground = " + (Config.PlotAreaColor.IsDynamic ? GPropBrush.GetHTMLExpressionName(Name.Text, "plot") + "();\n" : "\"" + color + "\";\n") + ident + Name.Text + ".options.grid = {backgroundColor: plotAreaBackground, shadow:false};\n";
		}

		protected string getPlotAreaGridPaddingHtml()
		{
			// Worked example: title size 12 and legend width 100 give top 20 and right 119; legend
			// width 0 gives right 9. A width with no value is treated as 0.
			return "\t\t\t\t" + Name.Text + ".options.gridPadding = {top:" + (8 + (int)TitleFormat.Size).ToString() + ", bottom:9, left:9, right:" + (LegendSize.Width.Value.GetValueOrDefault() + (LegendSize.Width.Value.GetValueOrDefault() > 0 ? 19 : 9)).ToString() + "};\n";
		}

		protected string getTitleHorizontalAlignmentHtml()
		{
			string html = "";

			html = "\t\t\t\t";
			html = html + "var divTitle = document.getElementById('" + Name.Text + "').getElementsByClassName('jqplot-title');\n";
			html = html + "\t\t\t\tif(divTitle.length > 0)\n";
			html = html + "\t\t\t\t{\n";
			html = html + "\t\t\t\t\tdivTitle[0].style.fontWeight = '" + (TitleFormat.Bold == true ? "bold" : "normal") + "';\n";
			html = html + "\t\t\t\t\tdivTitle[0].style.fontStyle = '" + (TitleFormat.Italic == true ? "italic" : "normal") + "';\n";
			html = html + "\t\t\t\t\tdivTitle[0].style.marginTop = '6px';\n";
			// Index 1 gets a left margin of 8px and every other index gets -8px. The 6px top
			// margin is applied in all cases.
			html = html + "\t\t\t\t\tdivTitle[0].style.marginLeft = '" + (TitleHorizontalAlignment.SelectedIndex == 1 ? "" : "-") + "8px';\n";

			// With no title expression, the title text is made transparent rather than removed, so
			// it still takes up its space in the layout.
			if (string.IsNullOrEmpty(Title.Expression))
			{
				html = html + "\t\t\t\t\tdivTitle[0].style.color = 'transparent';\n";
			}

			html = html + "\t\t\t\t}\n";

			return html;
		}

		/// <summary>
		/// Returns TagManager's size for the tag only if enumerating the screen tags, with tags
		/// allowed in indices, yields an item whose Tag equals tagName exactly. If there is no such
		/// match, including when the enumerator yields nothing, it returns -1.
		/// </summary>
		protected int GetArrayTagLength(string tagName)
		{
			VectorTagEnumerator enu = new VectorTagEnumerator(tagName, ParentDocument.ScreenTags.Dic);
			enu.AllowTagInIndex = true;

			while (enu.MoveNext())
			{
				if (enu.Current.Tag == tagName)
				{
					return TagManager.GetTagSize(tagName);
				}
			}

			return -1;
		}

	}
}
