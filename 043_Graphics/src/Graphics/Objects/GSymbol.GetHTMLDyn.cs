/*
 * Builds the browser script that recolours one symbol on the web display while it runs, and
 * pre-renders the symbol images that recolouring can ask for. Each dynamic colour entry becomes a
 * key and colour pair in a JavaScript object named after Name.Text. A generated function then maps
 * an incoming value to one of those colours and passes it to the element's updateLayout. While the
 * tables are built, TryGenerateSymbol is called under webPath for each changing colour paired with
 * the other colour's static brush and with every dynamic entry of the other colour.
 */
using ConfigSuite;
using System;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using WPFHelpers;
using WPFHelpers.Controls;

namespace Graphics.Objects
{
	/// <summary>
	/// A symbol that is shown on the webserver display.
	/// </summary>
	public partial class GSymbol : AbstractGObjectWithActionRotatable
	{
		/// <summary>
		/// Returns the inherited HTMLHeadDyn unchanged when neither colour is dynamic; otherwise
		/// that value is replaced, not extended, by a script block holding the colour tables and
		/// update functions.
		/// </summary>
		public string GetHTMLDyn(string webPath)
		{
			string html = base.HTMLHeadDyn;
			// Indentation prefix for the generated script text.
			string tab1 = "\t\t";
			if (FillColor.IsDynamic || BackgroundColor.IsDynamic)
			{
				html = "\n" + tab1 + "<script>\n";

				if (FillColor.IsDynamic)
				{
					// Name.Text is pasted into JavaScript identifiers here and below, so it has to
					// be usable as part of one.
					html += "\t\t\tvar FillColors" + Name.Text + " = new Object();\n";
					foreach (DynamicColorColumns col in FillColor.DynamicColors)
					{
						string value = col.Value;
						double d = 0;
						// Drops a zero fraction so keys match what the script produces, e.g. with
						// separator ',' the value "5,0" parses, splits into "5" and "0", and
						// becomes "5"; "5,5" and "5" stay as they are.
						if (value.Contains(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator) && double.TryParse(col.Value, out d))
						{
							string[] helper = value.Split(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator[0]);
							int part2 = -1;
							if (int.TryParse(helper[1], out part2) && part2 == 0)
								value = helper[0];
						}
						// Boolean entries land on the keys "1" and "0", which the script's
						// true/false fallback looks up.
						if (value.ToUpper() == "TRUE")
							value = "1";
						else if (value.ToUpper() == "FALSE")
							value = "0";
						html += string.Format("\t\t\tFillColors" + Name.Text + "['{0}'] = \"{1}\";\n", value, col.Color);

						// Pre-renders this fill colour with the current static background, then
						// with every dynamic background, so each fill and background pair exists
						// as a file when the page switches colours.
						TryGenerateSymbol(Config.SelectedSymbolTitle, Config.SelectedSymbolCategory + "\\" + Path.GetFileName(Config.SelectedSymbolPath), col.Color.ToString(), BackgroundColor.SelectedBrush.ToString(), colorModeCombo.SelectedIndex, flipCombo.SelectedIndex, stretchSymbolCombo.SelectedIndex, webPath);
						foreach (DynamicColorColumns backCol in BackgroundColor.DynamicColors)
							TryGenerateSymbol(Config.SelectedSymbolTitle, Config.SelectedSymbolCategory + "\\" + Path.GetFileName(Config.SelectedSymbolPath), col.Color.ToString(), backCol.Color.ToString(), colorModeCombo.SelectedIndex, flipCombo.SelectedIndex, stretchSymbolCombo.SelectedIndex, webPath);
					}

					html += tab1 + "\tfunction changeSymbolFillcolor" + Name.Text + "(value){\n";
					html += tab1 + "\t\tif(value == undefined || value == null)\n";
					html += tab1 + "\t\t\tvalue = \"_default_\";\n";
					// Numeric input is turned into a number, so "5" finds the key '5' because
					// object keys are strings.
					html += tab1 + "\t\telse if(!isNaN(value) && value != true && value != false)\n";
					html += tab1 + "\t\t\tvalue = parseFloat(value);\n";
					html += tab1 + "\t\telse if(value.toLowerCase() === 'true')\n";
					html += tab1 + "\t\t\tvalue = 'true';\n";
					html += tab1 + "\t\telse if(value.toLowerCase() === 'false')\n";
					html += tab1 + "\t\t\tvalue = 'false';\n";
					html += tab1 + "\t\tvar newColor = undefined;\n";
					// Lookup order is exact key, then key 1 or 0 for 'true' or 'false', then
					// '_default_'; if none of these exist, newColor stays undefined and the layout
					// is left alone.
					html += tab1 + "\t\tif (value in FillColors" + Name.Text + ")\n";
					html += tab1 + "\t\t\tnewColor = FillColors" + Name.Text + "[value]\n";
					html += tab1 + "\t\telse {\n";
					html += tab1 + "\t\t\tvar found = false;\n";
					html += tab1 + "\t\t\tif(value == 'true') {\n";
					html += tab1 + "\t\t\t\tif(1 in FillColors" + Name.Text + ") {\n";
					html += tab1 + "\t\t\t\t\tnewColor = FillColors" + Name.Text + "[1];\n";
					html += tab1 + "\t\t\t\t\tfound = true;\n";
					html += tab1 + "\t\t\t\t}\n";
					html += tab1 + "\t\t\t} else if(value == 'false') { \n";
					html += tab1 + "\t\t\t\tif(0 in FillColors" + Name.Text + ") {\n";
					html += tab1 + "\t\t\t\t\tnewColor = FillColors" + Name.Text + "[0];\n";
					html += tab1 + "\t\t\t\t\tfound = true;\n";
					html += tab1 + "\t\t\t\t}\n";
					html += tab1 + "\t\t\t}\n";
					html += tab1 + "\t\t\tif(!found)\n";
					html += tab1 + "\t\t\t\tnewColor = FillColors" + Name.Text + "['_default_'];\n";
					html += tab1 + "\t\t}\n";
					html += tab1 + "\t\tif(newColor !== undefined)\n";
					// The link uses '/' for the browser, while the TryGenerateSymbol calls build
					// the same path with '\\'.
					string link = Config.SelectedSymbolCategory + "/" + Path.GetFileName(Config.SelectedSymbolPath);
					// Keeps the element's current background and only swaps the fill colour.
					html += tab1 + "\t\t\t" + Name.Text + ".updateLayout(\"" + Config.SelectedSymbolTitle + "\", \"" + link + "\", newColor, " + Name.Text + ".background, " + colorModeCombo.SelectedIndex + ", " + flipCombo.SelectedIndex + ", " + Stretch.SelectedIndex + ");\n";
					html += tab1 + "}\n";
				}

				if (BackgroundColor.IsDynamic)
				{
					// Background keys get the same zero-fraction trimming as the fill keys but no
					// TRUE/FALSE mapping.
					html += "\t\t\tvar BackgroundColors" + Name.Text + " = new Object();\n";
					foreach (DynamicColorColumns col in BackgroundColor.DynamicColors)
					{
						string value = col.Value;
						double d = 0;
						if (value.Contains(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator) && double.TryParse(col.Value, out d))
						{
							string[] helper = value.Split(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator[0]);
							int part2 = -1;
							if (int.TryParse(helper[1], out part2) && part2 == 0)
								value = helper[0];
						}
						html += string.Format("\t\t\tBackgroundColors" + Name.Text + "['{0}'] = \"{1}\";\n", value, col.Color);

						// Mirrors the fill loop: this background with the static fill brush, then
						// with every dynamic fill.
						TryGenerateSymbol(Config.SelectedSymbolTitle, Config.SelectedSymbolCategory + "\\" + Path.GetFileName(Config.SelectedSymbolPath), FillColor.SelectedBrush.ToString(), col.Color.ToString(), colorModeCombo.SelectedIndex, flipCombo.SelectedIndex, stretchSymbolCombo.SelectedIndex, webPath);
						foreach (DynamicColorColumns fillCol in FillColor.DynamicColors)
							TryGenerateSymbol(Config.SelectedSymbolTitle, Config.SelectedSymbolCategory + "\\" + Path.GetFileName(Config.SelectedSymbolPath), fillCol.Color.ToString(), col.Color.ToString(), colorModeCombo.SelectedIndex, flipCombo.SelectedIndex, stretchSymbolCombo.SelectedIndex, webPath);
					}

					html += tab1 + "\tfunction changeSymbolBackgroundColor" + Name.Text + "(value){\n";
					html += tab1 + "\t\tif(value == undefined || value == null)\n";
					html += tab1 + "\t\t\tvalue = \"_default_\";\n";
					html += tab1 + "\t\telse if(!isNaN(value) && value != true && value != false)\n";
					html += tab1 + "\t\t\tvalue = parseFloat(value);\n";
					html += tab1 + "\t\telse if(value.toLowerCase() === 'true')\n";
					// Here 'true' and 'false' become the numbers 1 and 0 directly, and then look
					// up keys "1" and "0".
					html += tab1 + "\t\t\tvalue = 1;\n";
					html += tab1 + "\t\telse if(value.toLowerCase() === 'false')\n";
					html += tab1 + "\t\t\tvalue = 0;\n";
					// Without a matching key the '_default_' entry is used, and updateLayout runs
					// even when that entry is missing.
					html += tab1 + "\t\tif (value in BackgroundColors" + Name.Text + ")\n";
					html += tab1 + "\t\t\tvar newColor = BackgroundColors" + Name.Text + "[value]\n";
					html += tab1 + "\t\telse\n";
					html += tab1 + "\t\t\tvar newColor = BackgroundColors" + Name.Text + "['_default_'];\n";
					string link = Config.SelectedSymbolCategory + "/" + Path.GetFileName(Config.SelectedSymbolPath);
					// Keeps the element's current fillColor and only swaps the background.
					html += tab1 + "\t\t" + Name.Text + ".updateLayout(\"" + Config.SelectedSymbolTitle + "\", \"" + link + "\", " + Name.Text + ".fillColor, newColor," + colorModeCombo.SelectedIndex + ", " + flipCombo.SelectedIndex + ", " + Stretch.SelectedIndex + ");\n";
					html += tab1 + "\t}\n";
				}

				// When both colours are dynamic, both tables and both functions share this single
				// script block.
				html += tab1 + "</script>\n";
			}
			return html;
		}
	}
}
