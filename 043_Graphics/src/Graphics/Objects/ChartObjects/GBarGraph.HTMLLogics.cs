/*
 * Builds, as one string, the JavaScript a bar chart needs on an HTML page: a tag subscription
 * call, the base class's script plus jqPlot creation and gridline replot, and the tooltip, data
 * refresh and tag-change functions. Categories become axis tick labels, and each series becomes an
 * array variable whose entries are constant numbers or expressions reading tag values. Every tag
 * read along the way adds to a shared subscription string, which is wrapped in the subscribe
 * template only when it is not empty. When SubType index is 0, ticks go on the y axis and both
 * categories and series are reversed.
 */
using System.Collections.Generic;
using System.Globalization;
using Editors.PropertyObjects;
using Kernel.Tag;

namespace Graphics.Objects.ChartObjects;

public partial class GBarGraph : GAbstractGraph
{
	/// <summary>
	/// API for specific HTML logics.
	/// </summary>
	public override string HTMLLogics
	{
		get
		{
			// The name prefixes every generated function and names the chart object in the script,
			// so charts with different names get separate functions.
			string divName = Name.Text;

			#region #tooltip and refresh functions

			// The tooltip shows the raw data value. The refreshData function opened here stays
			// open until the closing braces appended after the first-refresh block.
			string process =
				$"\n\t\t\tfunction tooltipContentEditor{divName}(str, seriesIndex, pointIndex, plot) {{";
			process += "\n\t\t\t\treturn plot.data[seriesIndex][pointIndex];";
			process += "\n\t\t\t}";
			process +=
				$"\n\t\t\tfunction refreshData_{divName}(firstRefresh){{";

			#endregion

			#region #categories process

			// The tick list keeps a {0} placeholder. Each category replaces it with its label
			// followed by ",{0} ", so the placeholder moves right. For categories A and B this
			// gives "A","B",{0} before the final removal.
			string ticks;
			if (Config.SubType.SelectedIndex == 0)
				ticks = "\n\t\t\t\t" + divName + ".options.axes.yaxis.ticks = [{0}];";
			else
				ticks = "\n\t\t\t\t" + divName + ".options.axes.xaxis.ticks = [{0}];";

			string subscribes = "";
			List<ChartValue> titlesClients = new(Config.Categories);
			if (Config.SubType.SelectedIndex == 0)
				titlesClients.Reverse();

			foreach (var chartCategory in titlesClients)
			{
				string subscribe;

				// An "@" header names a tag. A one-dimension vector yields one tick per element,
				// written as name[m], and a single tag yields one tick. Parse is called only for
				// its subscription output.
				if (chartCategory.Header.StartsWith("@"))
				{
					string tagName = chartCategory.Header.Substring(1);
					VectorGeneralTagEnumerator enumer = new(chartCategory.Header, null);

					if (enumer.MoveNext())
					{
						object curren = enumer.FindTag(enumer.Current);

						if (curren is Vector1Dim vector)
						{
							for (int m = 0; m < vector.Size1.ValueInt; m++)
							{
								string element = tagName + "[" + m.ToString() + "]";
								ParentDocument.Parse(element, out subscribe, true, false);
								subscribes += subscribe;

								// The template is chosen by the tag type: floats are rounded to
								// NumberOfDecimals, integers get integer formatting, and other
								// types use the plain template.
								string template = getTagTemplate;
								if (vector[m] is ITag elementTag)
								{
									if (elementTag.Type == EnumTagType.Float)
										template = ParseToFloatHtml(RoundFloatToStringHtml(template, NumberOfDecimals.Value));
									else if (elementTag.Type == EnumTagType.Integer)
										template = ParseTagIntHtml(template);
								}

								// The tag expression is wrapped in parentheses and converted with
								// toString so the tick is always text.
								ticks = ticks.Replace("{0}", "(" + string.Format(template, element) + ").toString(),{0} ");
							}
						}
						else if (curren is ITag tagObject)
						{
							ParentDocument.Parse(tagName, out subscribe, true, false);
							subscribes += subscribe;

							string template = getTagTemplate;
							if (tagObject.Type == EnumTagType.Float)
								template = ParseToFloatHtml(RoundFloatToStringHtml(template, NumberOfDecimals.Value));
							else if (tagObject.Type == EnumTagType.Integer)
								template = ParseTagIntHtml(template);

							ticks = ticks.Replace("{0}", "(" + string.Format(template, tagName) + ").toString(),{0} ");
						}
					}

					enumer.Dispose();
				}
				else if (chartCategory.Header.StartsWith("#"))
				{
					// A "#" header's parsed script is used directly as the label, with its
					// trailing newline trimmed.
					string label = ParentDocument.Parse(chartCategory.Header, out subscribe, false, false)
						.TrimEnd('\n');
					subscribes += subscribe;
					ticks = ticks.Replace("{0}", label + ",{0} ");
				}
				else
					ticks = ticks.Replace("{0}", "\"" + chartCategory.Header + "\",{0} ");
			}

			// Removes the placeholder that is left, leaving a trailing comma inside the array.
			ticks = ticks.Replace("{0}", "");

			#endregion

			#region #data process

			string seriesData = $"\n\t\t\t\t{divName}.data = [";
			string serieTemplate = "\n\t\t\t\tvar s{0} = [";
			string seriesValues = "";
			string seriesLabels = string.Format("\n\t\t\t\t{0}.options.series = [", divName);

			List<Serie> series = new(Config.Series);
			if (Config.SubType.SelectedIndex == 0)
				series.Reverse();

			foreach (var ser in series)
			{
				// The index comes from the unreversed list, so names keep their first position.
				// With three reversed series the data line is s2, s1, s0.
				int index = Config.Series.IndexOf(ser);
				string tempString = string.Format(serieTemplate, index);
				seriesData += string.Format("s{0}, ", index);

				for (int l = 0; l < ser.DataValues.Count; l++)
				{
					// A data value header may hold several members, and each adds one
					// comma-terminated entry.
					foreach (object member in PropChartConfig.ExtractMembers(ser.DataValues[l].Header, false))
					{
						string tag = member.ToString();

						if (tag.StartsWith("@"))
						{
							// An "@" member whose tag is not found or has no parent adds no entry,
							// so this series array gets shorter.
							if (TagManager.GetITag(tag) is ITag tagObject && tagObject.GetParent() is { })
							{
								ParentDocument.Parse(tag, out string subscribe, true, false);
								subscribes += subscribe;

								string template = getTagTemplate;
								if (tagObject.Type == EnumTagType.Float)
									template = ParseToFloatHtml(RoundFloatToStringHtml(getTagTemplate, NumberOfDecimals.Value));
								else if (tagObject.Type == EnumTagType.Integer)
									template = ParseTagIntHtml(getTagTemplate);

								tempString += string.Format(template, tag.Replace("@", string.Empty)) + ",";
							}
						}
						else if (tag.StartsWith("#"))
						{
							string screenTag = FormatScreenTag(tag.Substring(1));
							subscribes += string.Format(getScreenTagListTemplate, screenTag);
							tempString += string.Format(getScreenTagTemplate, screenTag) + ",";
						}
						else
						{
							// A constant that cannot be parsed becomes 0 instead of breaking the
							// array. The value is written with the invariant culture.
							double.TryParse(tag, out double value);
							tempString += value.ToString(CultureInfo.InvariantCulture) + ",";
						}
					}
				}

				// A tag-based series name is parsed for its label. If GetTagType returns nothing,
				// the raw name is written as a quoted literal instead.
				if (ser.NameSerie.StartsWith("#") || ser.NameSerie.StartsWith("@"))
				{
					string label = ParentDocument.Parse(ser.NameSerie, out string serieSubscribe, false, false)
						.TrimEnd('\n');
					subscribes += serieSubscribe;

					string tagType = GetTagType(ser.NameSerie);

					if (string.IsNullOrEmpty(tagType))
						seriesLabels += "{label: '" + ser.NameSerie + "'},";
					else
					{
						if (tagType == "Float")
							label = ParseTagFloatHtml(label, NumberOfDecimals.Value);
						else if (tagType == "Integer")
							label = ParseTagIntHtml(label);

						seriesLabels += "{label: " + label + "},";
						// Adds the series name, without "@" and spaces, as a "name;0" subscription
						// entry ended by "$".
						subscribes += ser.NameSerie.Replace("@", "").Replace(" ", "") + ";0$";
					}
				}
				else
					seriesLabels += "{label: '" + ser.NameSerie + "'},";

				seriesValues += tempString + "];";
			}

			// Entries are separated by "$", so the last separator is trimmed.
			subscribes = subscribes.TrimEnd('$');
			seriesData += "];";
			seriesLabels += "];";

			process +=
				ticks +
				seriesValues +
				seriesData +
				seriesLabels + "\n";

			// Plot area colour and title formatting run only when refreshData is called with true.
			process +=
				"\t\t\t\tif (firstRefresh != undefined && firstRefresh == true) {\n";

			process += getPlotAreaColorHtml("\t\t\t\t\t");
			process += getTitleFormatHtml();

			process +=
				"\t\t\t\t}\n" +
				"\t\t\t}\n";

			// tagChanged rebuilds the data and replots only after the plot has been created.
			process +=
				$"\n\t\t\tfunction tagChanged_{divName}(){{" +
				$"\n\t\t\t\tif({divName}.plot != null){{" +
				$"\n\t\t\t\t\trefreshData_{divName}();" +
				$"\n\t\t\t\t\t{divName}.plot.data = {divName}.data;" +
				$"\n\t\t\t\t\tChart_Replot({divName}, {divName}.options);" +
				"\n\t\t\t\t}\n\t\t\t}";

			#endregion

			#region #chart options process

			string options_replot = base.HTMLLogics;
			options_replot += $"\n\t\t\t\t{divName}.options.highlighter = {{show: true, useAxesFormatters: false, tooltipContentEditor:tooltipContentEditor{divName}}};";

			// An empty data array or empty first series is replaced by [[null]] before plotting.
			options_replot +=
				$"\n\t\t\t\tif({divName}.data.length === 0 || {divName}.data[0].length === 0)";
			options_replot +=
				$"\n\t\t\t\t\t{divName}.data = [[null]];";

			// With no series configured, the plot is created from [[null]] directly.
			string plotData = Config.Series.Count == 0 ? "[[null]]" : divName + ".data";
			options_replot +=
				$"\n\t\t\t\t{divName}.plot = $.jqplot({divName}.id, {plotData}, {divName}.options);";

			options_replot +=
				$"\n\t\t\t\tif({divName}.plot.axes != undefined && {divName}.plot.axes != null)"
				+ $"\n\t\t\t\t{{";

			// The bool prints as "True" or "False", so lowercasing gives a JavaScript literal.
			string horizontal = Config.ShowHorizontalLines.Value.ToString().ToLower();
			options_replot += $"\n\t\t\t\t\t{divName}.plot.axes.yaxis.tickOptions = " + $"{{ showGridline: {horizontal}}};";

			string vertical = Config.ShowVerticalLines.Value.ToString().ToLower();
			options_replot += $"\n\t\t\t\t\t{divName}.plot.axes.xaxis.tickOptions = " + $"{{ showGridline: {vertical}}};";

			options_replot += $"\n\t\t\t\t\t{divName}.plot.replot();";

			options_replot +=
				$"\n\t\t\t\t}}\n";

			options_replot += getTitleHorizontalAlignmentHtml();
			options_replot += getLegendFormatHtml();
			options_replot += "\t\t\t})";

			#endregion

			#region #Object subscribe

			string subscribeScript = "";
			if (!string.IsNullOrEmpty(subscribes))
				subscribeScript = string.Format(subscribeTemplate, divName, subscribes);

			#endregion

			// The subscription script comes first, then chart creation, then the functions it
			// refers to.
			string result = subscribeScript + options_replot + process;

			return result;
		}
	}
}
