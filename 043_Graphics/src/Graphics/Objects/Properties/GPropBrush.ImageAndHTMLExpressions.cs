/*
 * Loads the picture behind an image brush and generates the JavaScript used when a brush is
 * exported to HTML. UpdateImageSource gets a bitmap from LoadBitmapImage, which tries a fixed
 * chain of locations for the picture before falling back to a built-in default image.
 * GetHTMLDynamicExpressions picks a unique function name, turns the user expression into
 * JavaScript and rewrites its screen tag calls. HTMLExpressions then wraps that code in a function
 * that maps the result to a color. The htmlExprNames list is passed by ref so that names stay
 * unique across every brush written into the same page. HTMLDynamicFill separately emits a fill
 * function, and both generators register their function through AddExpressionToList.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Editors;
using Graphics.Objects;
using Kernel;
using Kernel.AppClient;
using Kernel.Clients;
using Kernel.Helpers;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using ConfigSuite.ProjectSettings.LogLevel;
using WPFHelpers;
using WPFHelpers.Compilers;
using WPFHelpers.Controls;
using WPFHelpers.Collections;
using Point = System.Windows.Point;
using Image = System.Windows.Controls.Image;

namespace Graphics.Objects.Properties
{
    public partial class GPropBrush : AbstractPropertyContainer, ICloneable, IComparable, IGraphicProperty, ICommonProperty, ITooltip
    {
        /// <summary>
        /// Does nothing when SelectedBrush is not an ImageBrush. Any exception from loading or
        /// assigning the image is logged rather than thrown, which leaves the brush as it was.
        /// </summary>
        public void UpdateImageSource()
        {
            BitmapImage bmi;
            try
            {
                ImageBrush imageBrush = SelectedBrush as ImageBrush;
                if (imageBrush == null)
                {
                    return;
                }
                bmi = LoadBitmapImage();
                // A frozen brush cannot be modified, so a clone gets the new source. The clone is
                // then stored back into SelectedBrush.
                if (imageBrush.IsFrozen)
                {
                    imageBrush = imageBrush.Clone() as ImageBrush;
                }
                imageBrush.ImageSource = bmi;
                // SelectedBrush is reassigned only when a clone was made. An unfrozen brush has
                // already been changed in place.
                if (!ReferenceEquals(imageBrush, SelectedBrush))
                {
                    SelectedBrush = imageBrush;
                }
            }
            catch (Exception ex)
            {
                Logger.Log(MessageSeverity.Error, ex);
            }
        }

        /// <summary>
        /// Tries these sources in order: the built-in default name as a packed resource,
        /// PathPicture on disk, m_sUriToPicture as a file path, and its file name under
        /// Paths.ImagesPath. Next it tries the same file through RStream, but only when the name
        /// contains a dot. Otherwise it uses the packed default image.
        /// </summary>
        private BitmapImage LoadBitmapImage()
        {
            BitmapImage bitmapImage = new BitmapImage();
            bitmapImage.BeginInit();
            // A null field is overwritten with the default path, so later calls also see the
            // default.
            if (m_sUriToPicture == null)
            {
                m_sUriToPicture = "/Objects/Properties/BrushControl/DefaultImages/NoImageSelected-en_US.png";
            }
            if (m_sUriToPicture == ConfigSuite.Internationalization.StringTable.ImagePicker_DefaultImage || m_sUriToPicture == "/Objects/Properties/BrushControl/DefaultImages/NoImageSelected-en_US.png")
            {
                bitmapImage.UriSource = Res.GetBmpPackedImageUri(m_sUriToPicture, "Graphics");
            }
            else if (File.Exists(PathPicture))
            {
                bitmapImage.UriSource = new Uri(PathPicture);
            }
            else if (File.Exists(m_sUriToPicture))
            {
                bitmapImage.UriSource = new Uri(m_sUriToPicture);
            }
            else if (File.Exists(Paths.ImagesPath + System.IO.Path.GetFileName(m_sUriToPicture)))
            {
                bitmapImage.UriSource = new Uri(Paths.ImagesPath + System.IO.Path.GetFileName(m_sUriToPicture));
            }
            else if (m_sUriToPicture.Contains(".") && RStream.FileExists(Paths.ImagesPath + System.IO.Path.GetFileName(m_sUriToPicture), null))
            {
                // This branch sets StreamSource instead of UriSource, because the file is reached
                // through RStream rather than a plain path.
                bitmapImage.StreamSource = new RStream(Paths.ImagesPath + System.IO.Path.GetFileName(m_sUriToPicture), null, false);
            }
            else
            {
                bitmapImage.UriSource = Res.GetBmpPackedImageUri("/Objects/Properties/BrushControl/DefaultImages/NoImageSelected-en_US.png", "Graphics");
                // Falling back is logged as an error only when PathPicture does not already point
                // at the default image.
                if (!PathPicture.Contains("/Objects/Properties/BrushControl/DefaultImages/NoImageSelected-en_US.png"))
                {
                    Logger.Log(MessageSeverity.Error, string.Format(ConfigSuite.Internationalization.StringTable.ImageError, m_sUriToPicture));
                }
            }
            // BitmapImage only accepts its source between BeginInit and EndInit, so every branch
            // above must finish before this call.
            bitmapImage.EndInit();
            return bitmapImage;
        }

        /// <summary>
        /// Returns an empty string unless the brush is dynamic, has a non-empty expression and has
        /// at least one dynamic color column. Each name it generates is appended to htmlExprNames.
        /// </summary>
        public string GetHTMLDynamicExpressions(GDocument parentDocument, string name, string property, ref List<string> htmlExprNames, List<string> items = null, bool isSvgDraw = false, string svgOptionName = "", string objectType = "", string colorVariable = "", string customJsCallback = "")
        {
            if (_isDynamic && !string.IsNullOrEmpty(_expression.Expression) && dynamicColorColumns != null && dynamicColorColumns.Count > 0)
            {
                string baseName = GetHTMLExpressionName(name, property);
                string exprName = baseName;
                int nextSuffix = 2;
                // Example: if "Expr_Rect1_fill" is already taken, the loop tries
                // "Expr_Rect1_fill2", then "Expr_Rect1_fill3", and so on.
                while (htmlExprNames.Contains(exprName))
                {
                    exprName = baseName + nextSuffix;
                    nextSuffix++;
                }
                htmlExprNames.Add(exprName);
                string jsCode = (string.IsNullOrEmpty(_expression.Expression) ? "\"_default_\"" : _expression.Expression).Trim().Trim();
                jsCode = CsToJsObject.RemoveCSharpCast(jsCode);
                // Casts are stripped and the expression is assigned to e, which the generated
                // function tests further down.
                jsCode = "var e = " + jsCode + ";";
                string tags;
                List<string> scriptTagCalls;
                // Returns the tag list used for registration and the screen tag call strings that
                // are rewritten below.
                jsCode = parentDocument.ParseWithScreenTagCalls(jsCode, out tags, out scriptTagCalls, false, false, true);
                if (scriptTagCalls != null)
                {
                    foreach (string item in scriptTagCalls)
                    {
                        string new_value = item;
                        var quoteIndex = new_value.IndexOf("'");
                        var hashIndex = new_value.IndexOf('#');
                        // Keeps the item up to its first quote and puts the text from after the
                        // quote through the '#' inside GetTagFromScreenTag. Example:
                        // X['Pump#Speed'] becomes X[GetTagFromScreenTag('Pump#') +  ';0')].
                        if (quoteIndex >= 0 && hashIndex >= 0)
                        {
                            new_value = item.Substring(0, quoteIndex) + "GetTagFromScreenTag('" + item.Substring(quoteIndex + 1, hashIndex - quoteIndex) + "') +  ';0')]";
                            if (jsCode.Contains(item))
                            {
                                jsCode = jsCode.Replace(item, new_value);
                            }
                            else if (jsCode.Contains(item.Replace("'", "\"")))
                            {
                                jsCode = jsCode.Replace(item.Replace("'", "\""), new_value);
                            }
                        }
                    }
                }
                jsCode = jsCode.TrimEnd('\n');
                // The function returns early when e is undefined or null, or is the string form of
                // either, so the current color stays unchanged.
                jsCode += "\n\t\t\t\tif (e == \"undefined\" || e == undefined || e == \"null\" || e == null)\n\t\t\t\t\treturn;";
                jsCode += "\n\t\t\t\te = ZeroOnLowQuality(e);";
                string html = HTMLExpressions(name, _expression, jsCode, tags, property, exprName, items, isSvgDraw, objectType, colorVariable, customJsCallback);
                // SVG gradient references contain {REPLACEHERE}, which becomes the element name
                // plus svgOptionName.
                return html.Replace("{REPLACEHERE}", name + svgOptionName);
            }
            return "";
        }

        /// <summary>
        /// Builds a function named htmlExprName with two parallel arrays. v holds the match values
        /// of DynamicColors, with double quotes escaped, and c holds the color at the same index.
        /// </summary>
        public string HTMLExpressions(string name, GExpr expression, string jsCode, string tags, string property, string htmlExprName = null, List<string> items = null, bool isSvgDraw = false, string objectType = "", string colorVariable = "", string customJsCallback = "")
        {
            // Names containing "_indicator" are selected by CSS class; all other names are
            // selected by id.
            string selectorPrefix = (name.Contains("_indicator") ? "." : "#");
            string script = "\t\t\tfunction " + htmlExprName + "()\n\t\t\t{\n";
            script = script + "\t\t\t\t" + jsCode + "\n";
            script += "\t\t\t\tvar v = new Array();\n";
            for (int i = 0; i < DynamicColors.Count; i++)
            {
                script = script + "\t\t\t\tv[" + i + "] =\"" + DynamicColors[i].Value.Replace("\"", "\\\"") + "\";\n";
            }
            script += "\t\t\t\tvar c = new Array();\n";
            string str = string.Empty;
            if (property.ToLower().Equals("outline"))
            {
                // For outline, each color is prefixed with "1px ridge " to form a CSS shorthand
                // value.
                str = "1px ridge ";
            }
            for (int j = 0; j < DynamicColors.Count; j++)
            {
                // In SVG mode each entry references a gradient id instead of a literal color.
                script = script + "\t\t\t\tc[" + j + "] = \"" + (isSvgDraw ? ("url(#{REPLACEHERE}Option" + j + ")") : (str + GetSelectedColorHexaWithOpacity(DynamicColors[j].Color, DynamicColors[j].PathPicture))) + "\";\n";
            }
            // The default setColor applies c[i] to the element, to any extra items, to background
            // sizing and to an optional JavaScript variable. A custom callback replaces all of
            // this with a single call.
            if (string.IsNullOrEmpty(customJsCallback))
            {
                script += "\t\t\t\tlet setColor = (i) => {\n";
                script = script + "\t\t\t\t\t\t$('" + selectorPrefix + name + "')" + (string.IsNullOrEmpty(objectType) ? "" : ".find(\"" + objectType + "\")") + ".css(\"" + property + "\", c[i] );\n";
                if (items != null && items.Count > 0)
                {
                    for (int k = 0; k < items.Count; k++)
                    {
                        script = script + "\t\t\t\t\t$('#" + items[k] + "')" + (string.IsNullOrEmpty(objectType) ? "" : ".find(\"" + objectType + "\")") + ".css(\"" + property + "\", c[i] );\n";
                    }
                }
                if (property.ToLower() == "background")
                {
                    // A background is stretched to the element's full size. This rule always uses
                    // an id selector.
                    script = script + "\t\t\t\t\t\t$('#" + name + "')" + (string.IsNullOrEmpty(objectType) ? "" : ".find(\"" + objectType + "\")") + ".css(\"background-size\", \"100% 100%\");\n";
                }
                if (colorVariable != "")
                {
                    script = script + "\t\t\t\t\t\t" + colorVariable + " = c[i];\n";
                }
                script += "\t\t\t\t};\n";
            }
            else
            {
                script = script + "\t\t\t\tlet colorCallback = " + customJsCallback + ";\n";
                script += "\t\t\t\tlet setColor = (i) => { colorCallback(c[i]); };\n";
            }
            // For "plot" the function returns the matched color instead of applying it.
            string matchAction = ((property.ToLower() == "plot") ? "return c[i];" : "setColor(i); return;");
            string defaultAction = ((property.ToLower() == "plot") ? "return c[0];" : "setColor(0); return;");
            // A boolean e matches entries "TRUE" or "1", and "FALSE" or "0", with the words
            // compared case-insensitively. Any other e must equal an entry exactly as a string, so
            // 5 matches "5" but not "5.0". The first match wins, and no match falls back to index
            // 0.
            script += $"\r\n            if (typeof(e) === 'boolean') {{\r\n                if (e) {{\r\n                    for (i = 0; i < {DynamicColors.Count}; i++) {{\r\n                        if (v[i].toUpperCase() === 'TRUE' || v[i] === '1') {{\r\n                            {matchAction}\r\n                        }}\r\n                    }}\r\n                }} else {{\r\n                    for (i = 0; i < {DynamicColors.Count}; i++) {{\r\n                        if (v[i].toUpperCase() === 'FALSE' || v[i] === '0') {{\r\n                            {matchAction}\r\n                        }}\r\n                    }}\r\n                }}\r\n            }} else {{\r\n                for (i = 0; i < {DynamicColors.Count}; i++) {{\r\n                    if (v[i] === e.toString()) {{\r\n                        {matchAction}\r\n                    }}\r\n                }}\r\n            }}\r\n\r\n            {defaultAction}\r\n";
            // Registered as "name$tags", with "Area" appended to the name for plot.
            string expressionTags = htmlExprName + ((property.ToLower() == "plot") ? "Area" : "") + "$" + tags;
            return script + "\t\t\t}\n\n\t\t\tAddExpressionToList('" + GDocument.ParseAddExpressionTagsStatic(expressionTags) + "');\n\n";
        }

        /// <summary>
        /// The name is cut at its first '.' if it has one, otherwise at its first space. Hyphens in
        /// the property become underscores. Example: "Rect1.Fill" with "border-color" gives
        /// "Expr_Rect1_border_color".
        /// </summary>
        public static string GetHTMLExpressionName(string name, string property)
        {
            string exprName;
            if (name.Contains('.'))
            {
                exprName = "Expr_" + name.Substring(0, name.IndexOf('.')) + "_" + property.Replace("-", "_").Trim();
            }
            else if (name.Contains(" "))
            {
                exprName = "Expr_" + name.Substring(0, name.IndexOf(" ")) + "_" + property.Replace("-", "_").Trim();
            }
            else
            {
                exprName = "Expr_" + name + "_" + property.Replace("-", "_").Trim();
            }
            return exprName;
        }

        /// <summary>
        /// Returns an empty string unless a parent document and a fill tag exist. The generated
        /// code stores the background color, then the fill color, in name.dynamicFillColors and
        /// defines the function DynamicFill plus the name.
        /// </summary>
        public string HTMLDynamicFill(string name, GDocument parent)
        {
            string code = string.Empty;
            if (parent != null && !string.IsNullOrEmpty(dynamicFillTag))
            {
                string arg = "DynamicFill" + name;
                // An "@" prefix is added to the tag when missing, before parsing.
                parent.Parse((dynamicFillTag.StartsWith("@") ? dynamicFillTag : ("@" + dynamicFillTag)), out var parsedTag, false, false);
                string expressionTags = arg + "$" + parsedTag;
                // Both brushes are cast to SolidColorBrush, so any other brush type throws
                // InvalidCastException here. Alpha is written with a dot even in decimal-comma
                // cultures, so 0,5 becomes 0.5.
                string backgroundColor = "rgba(" + ((SolidColorBrush)DynamicFillBackground).Color.R + ", " + ((SolidColorBrush)DynamicFillBackground).Color.G + ", " + ((SolidColorBrush)DynamicFillBackground).Color.B + ", " + ((SolidColorBrush)DynamicFillBackground).Color.ScA.ToString().Replace(",", ".") + ")";
                string fillColor = "rgba(" + ((SolidColorBrush)DynamicFill).Color.R + ", " + ((SolidColorBrush)DynamicFill).Color.G + ", " + ((SolidColorBrush)DynamicFill).Color.B + ", " + ((SolidColorBrush)DynamicFill).Color.ScA.ToString().Replace(",", ".") + ")";
                const string tab = "\t\t\t";
                code = string.Concat(code, tab, name, ".dynamicFillColors = [];\n");
                code = $"{code}{tab}{name}.dynamicFillColors.push('{backgroundColor}');\n";
                code = $"{code}{tab}{name}.dynamicFillColors.push('{fillColor}');\n";
                code = $"{code}{tab}function {arg}()\n";
                code = $"{code}{tab}{{\n";
                string n = "";
                // Explicit minimum and maximum values are passed only when the use-tag-limits flag
                // is set and false; a null flag leaves them out.
                if (dynamicFillUseTagLimits.HasValue && !dynamicFillUseTagLimits.Value)
                {
                    n += ", '" + dynamicFillMinValue + "', '" + dynamicFillMaxValue + "'";
                }
                if (dynamicFillTag.StartsWith("#"))
                {
                    // A tag beginning with '#' is a screen tag. Its call runs only once
                    // ScriptTagValues holds a value for it.
                    var formated = FormatScreenTag(dynamicFillTag.Substring(1));

                    code += tab + $"\tif (ScriptTagValues[GetKey('{formated}')] != undefined)\n";
                    code += tab
                            + $"\t\t{name}.generateDynamicFill(GetTagFromScreenTag('{formated}'), '{name}'"
                            + $", {dynamicFillOrientation}"
                            + $", {dynamicFillFlip.ToString().ToLower()}"
                            + n + ");\n";
                }
                else
                {
                    code += tab + "\t" + name + ".generateDynamicFill('" + dynamicFillTag + "', '" + name + "'" + ", " + dynamicFillOrientation + ", " + dynamicFillFlip.ToString().ToLower() + n + ");\n";
                }
                code += tab + "}\n";
                // Registers the fill function with its parsed tags, the same way as the expression
                // functions.
                code = code + tab + "AddExpressionToList('" + parent.ParseAddExpressionTags(expressionTags) + "');\n";
            }

            return code;
        }
    }
}
