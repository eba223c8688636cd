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
        /// Replaces the picture of the current image brush from the path fields. Does nothing when
        /// the selected brush is not an ImageBrush; load errors are logged, not thrown.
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
        /// Lookup order: built-in default, PathPicture, the raw path, the file name under the image
        /// folder, the same name through RStream, then the default with a logged error. The first
        /// existing candidate wins.
        /// </summary>
        private BitmapImage LoadBitmapImage()
        {
            BitmapImage bitmapImage = new BitmapImage();
            bitmapImage.BeginInit();
            // A null path is treated as "no image chosen", which keeps the string checks below
            // from failing on null.
            if (m_sUriToPicture == null)
            {
                m_sUriToPicture = "/Objects/Properties/BrushControl/DefaultImages/NoImageSelected-en_US.png";
            }
            // Both the translated default name and the fixed resource path resolve to the packed
            // resource in the Graphics assembly instead of the file system.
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
                bitmapImage.StreamSource = new RStream(Paths.ImagesPath + System.IO.Path.GetFileName(m_sUriToPicture), null, false);
            }
            else
            {
                bitmapImage.UriSource = Res.GetBmpPackedImageUri("/Objects/Properties/BrushControl/DefaultImages/NoImageSelected-en_US.png", "Graphics");
                // No error is logged when PathPicture already points at the default picture, since
                // the fallback is then expected.
                if (!PathPicture.Contains("/Objects/Properties/BrushControl/DefaultImages/NoImageSelected-en_US.png"))
                {
                    Logger.Log(MessageSeverity.Error, string.Format(ConfigSuite.Internationalization.StringTable.ImageError, m_sUriToPicture));
                }
            }
            // UriSource or StreamSource must be set between BeginInit and EndInit; EndInit is
            // where the bitmap is created from them.
            bitmapImage.EndInit();
            return bitmapImage;
        }

        /// <summary>
        /// Returns an empty string unless the brush is dynamic, has an expression and has at least
        /// one colour column. Names already in htmlExprNames get a numeric suffix from 2 upward,
        /// e.g. Expr_Box_fill, Expr_Box_fill2, Expr_Box_fill3, and the chosen name is added to the
        /// list.
        /// </summary>
        public string GetHTMLDynamicExpressions(GDocument parentDocument, string name, string property, ref List<string> htmlExprNames, List<string> items = null, bool isSvgDraw = false, string svgOptionName = "", string objectType = "", string colorVariable = "", string customJsCallback = "")
        {
            if (_isDynamic && !string.IsNullOrEmpty(_expression.Expression) && dynamicColorColumns != null && dynamicColorColumns.Count > 0)
            {
                string text = GetHTMLExpressionName(name, property);
                string text2 = text;
                int num = 2;
                while (htmlExprNames.Contains(text2))
                {
                    text2 = text + num;
                    num++;
                }
                htmlExprNames.Add(text2);
                // The expression is known to be non-empty at this point, so the "_default_" branch
                // is never used here.
                string text3 = (string.IsNullOrEmpty(_expression.Expression) ? "\"_default_\"" : _expression.Expression).Trim().Trim();
                text3 = CsToJsObject.RemoveCSharpCast(text3);
                text3 = "var e = " + text3 + ";";
                string tags;
                List<string> scriptTagCalls;
                text3 = parentDocument.ParseWithScreenTagCalls(text3, out tags, out scriptTagCalls, false, false, true);
                if (scriptTagCalls != null)
                {
                    foreach (string item in scriptTagCalls)
                    {
                        string new_value = item;
                        // Each screen-tag call is rewritten to read through GetTagFromScreenTag.
                        // The text from after the first quote up to and including the first '#'
                        // becomes its argument.
                        var index1 = new_value.IndexOf("'");
                        var index2 = new_value.IndexOf('#');
                        if (index1 >= 0 && index2 >= 0)
                        {
                            new_value = item.Substring(0, index1) + "GetTagFromScreenTag('" + item.Substring(index1 + 1, index2 - index1) + "') +  ';0')]";
                            if (text3.Contains(item))
                            {
                                text3 = text3.Replace(item, new_value);
                            }
                            else if (text3.Contains(item.Replace("'", "\"")))
                            {
                                text3 = text3.Replace(item.Replace("'", "\""), new_value);
                            }
                        }
                    }
                }
                text3 = text3.TrimEnd('\n');
                // The generated function stops without touching the element when the value is
                // missing or null.
                text3 += "\n\t\t\t\tif (e == \"undefined\" || e == undefined || e == \"null\" || e == null)\n\t\t\t\t\treturn;";
                text3 += "\n\t\t\t\te = ZeroOnLowQuality(e);";
                string text4 = HTMLExpressions(name, _expression, text3, tags, property, text2, items, isSvgDraw, objectType, colorVariable, customJsCallback);
                // {REPLACEHERE} stands in for the element name in SVG gradient ids. It can only be
                // filled here because the suffix svgOptionName is known only to this caller.
                return text4.Replace("{REPLACEHERE}", name + svgOptionName);
            }
            return "";
        }

        public string HTMLExpressions(string name, GExpr expression, string jsCode, string tags, string property, string htmlExprName = null, List<string> items = null, bool isSvgDraw = false, string objectType = "", string colorVariable = "", string customJsCallback = "")
        {
            // Indicator elements are selected by class, all others by id.
            string text = (name.Contains("_indicator") ? "." : "#");
            string text2 = "\t\t\tfunction " + htmlExprName + "()\n\t\t\t{\n";
            text2 = text2 + "\t\t\t\t" + jsCode + "\n";
            text2 += "\t\t\t\tvar v = new Array();\n";
            for (int i = 0; i < DynamicColors.Count; i++)
            {
                text2 = text2 + "\t\t\t\tv[" + i + "] =\"" + DynamicColors[i].Value.Replace("\"", "\\\"") + "\";\n";
            }
            text2 += "\t\t\t\tvar c = new Array();\n";
            string str = string.Empty;
            // For outline, each colour gets a 1px ridge prefix, so the result is a whole CSS
            // border value.
            if (property.ToLower().Equals("outline"))
            {
                str = "1px ridge ";
            }
            for (int j = 0; j < DynamicColors.Count; j++)
            {
                text2 = text2 + "\t\t\t\tc[" + j + "] = \"" + (isSvgDraw ? ("url(#{REPLACEHERE}Option" + j + ")") : (str + GetSelectedColorHexaWithOpacity(DynamicColors[j].Color, DynamicColors[j].PathPicture))) + "\";\n";
            }
            if (string.IsNullOrEmpty(customJsCallback))
            {
                text2 += "\t\t\t\tlet setColor = (i) => {\n";
                text2 = text2 + "\t\t\t\t\t\t$('" + text + name + "')" + (string.IsNullOrEmpty(objectType) ? "" : ".find(\"" + objectType + "\")") + ".css(\"" + property + "\", c[i] );\n";
                if (items != null && items.Count > 0)
                {
                    for (int k = 0; k < items.Count; k++)
                    {
                        text2 = text2 + "\t\t\t\t\t$('#" + items[k] + "')" + (string.IsNullOrEmpty(objectType) ? "" : ".find(\"" + objectType + "\")") + ".css(\"" + property + "\", c[i] );\n";
                    }
                }
                // This rule targets '#' + name even when the element was selected by class.
                if (property.ToLower() == "background")
                {
                    text2 = text2 + "\t\t\t\t\t\t$('#" + name + "')" + (string.IsNullOrEmpty(objectType) ? "" : ".find(\"" + objectType + "\")") + ".css(\"background-size\", \"100% 100%\");\n";
                }
                if (colorVariable != "")
                {
                    text2 = text2 + "\t\t\t\t\t\t" + colorVariable + " = c[i];\n";
                }
                text2 += "\t\t\t\t};\n";
            }
            else
            {
                text2 = text2 + "\t\t\t\tlet colorCallback = " + customJsCallback + ";\n";
                text2 += "\t\t\t\tlet setColor = (i) => { colorCallback(c[i]); };\n";
            }
            // For plot the colour is returned to the caller instead of being applied to the
            // element. When no value matches, index 0 is used as the fallback colour.
            string text3 = ((property.ToLower() == "plot") ? "return c[i];" : "setColor(i); return;");
            string text4 = ((property.ToLower() == "plot") ? "return c[0];" : "setColor(0); return;");
            // A boolean value matches entries written TRUE/1 or FALSE/0, any case for the words.
            // Any other value must equal an entry's text exactly. The first match wins.
            text2 += $"\r\n            if (typeof(e) === 'boolean') {{\r\n                if (e) {{\r\n                    for (i = 0; i < {DynamicColors.Count}; i++) {{\r\n                        if (v[i].toUpperCase() === 'TRUE' || v[i] === '1') {{\r\n                            {text3}\r\n                        }}\r\n                    }}\r\n                }} else {{\r\n                    for (i = 0; i < {DynamicColors.Count}; i++) {{\r\n                        if (v[i].toUpperCase() === 'FALSE' || v[i] === '0') {{\r\n                            {text3}\r\n                        }}\r\n                    }}\r\n                }}\r\n            }} else {{\r\n                for (i = 0; i < {DynamicColors.Count}; i++) {{\r\n                    if (v[i] === e.toString()) {{\r\n                        {text3}\r\n                    }}\r\n                }}\r\n            }}\r\n\r\n            {text4}\r\n";
            // The registered key is the function name, with Area added for plot, then '$' and the
            // tag list, e.g. Expr_Box_fill$tags.
            string text5 = htmlExprName + ((property.ToLower() == "plot") ? "Area" : "") + "$" + tags;
            return text2 + "\t\t\t}\n\n\t\t\tAddExpressionToList('" + GDocument.ParseAddExpressionTagsStatic(text5) + "');\n\n";
        }

        /// <summary>
        /// Only the part of the name before the first '.' is kept, or else before the first space.
        /// Dashes in the property become underscores so the result is a valid JS identifier, e.g.
        /// ("Box.1", "border-color") gives Expr_Box_border_color.
        /// </summary>
        public static string GetHTMLExpressionName(string name, string property)
        {
            string text;
            if (name.Contains('.'))
            {
                text = "Expr_" + name.Substring(0, name.IndexOf('.')) + "_" + property.Replace("-", "_").Trim();
            }
            else if (name.Contains(" "))
            {
                text = "Expr_" + name.Substring(0, name.IndexOf(" ")) + "_" + property.Replace("-", "_").Trim();
            }
            else
            {
                text = "Expr_" + name + "_" + property.Replace("-", "_").Trim();
            }
            return text;
        }

        public string HTMLDynamicFill(string name, GDocument parent)
        {
            string text = string.Empty;
            if (parent != null && !string.IsNullOrEmpty(dynamicFillTag))
            {
                string arg = "DynamicFill" + name;
                // The tag is given a leading '@' if it lacks one so that Parse treats it as a tag
                // reference.
                parent.Parse((dynamicFillTag.StartsWith("@") ? dynamicFillTag : ("@" + dynamicFillTag)), out var text2, false, false);
                string text3 = arg + "$" + text2;
                // Both fill brushes are cast to SolidColorBrush, so any other brush type throws
                // here. The alpha is written with '.' whatever the culture's decimal mark, e.g.
                // 0,5 becomes 0.5.
                string text5 = "rgba(" + ((SolidColorBrush)DynamicFillBackground).Color.R + ", " + ((SolidColorBrush)DynamicFillBackground).Color.G + ", " + ((SolidColorBrush)DynamicFillBackground).Color.B + ", " + ((SolidColorBrush)DynamicFillBackground).Color.ScA.ToString().Replace(",", ".") + ")";
                string text6 = "rgba(" + ((SolidColorBrush)DynamicFill).Color.R + ", " + ((SolidColorBrush)DynamicFill).Color.G + ", " + ((SolidColorBrush)DynamicFill).Color.B + ", " + ((SolidColorBrush)DynamicFill).Color.ScA.ToString().Replace(",", ".") + ")";
                const string tab = "\t\t\t";
                text = string.Concat(text, tab, name, ".dynamicFillColors = [];\n");
                text = $"{text}{tab}{name}.dynamicFillColors.push('{text5}');\n";
                text = $"{text}{tab}{name}.dynamicFillColors.push('{text6}');\n";
                text = $"{text}{tab}function {arg}()\n";
                text = $"{text}{tab}{{\n";
                string n = "";
                // Explicit minimum and maximum are passed only when tag limits are switched off
                // explicitly. A null setting leaves them out.
                if (dynamicFillUseTagLimits.HasValue && !dynamicFillUseTagLimits.Value)
                {
                    n += ", '" + dynamicFillMinValue + "', '" + dynamicFillMaxValue + "'";
                }
                // For screen tags ('#'), the fill is only drawn once the script has a value for
                // the tag.
                if (dynamicFillTag.StartsWith("#"))
                {
                    var formated = FormatScreenTag(dynamicFillTag.Substring(1));

                    text += tab + $"\tif (ScriptTagValues[GetKey('{formated}')] != undefined)\n";
                    text += tab
                            + $"\t\t{name}.generateDynamicFill(GetTagFromScreenTag('{formated}'), '{name}'"
                            + $", {dynamicFillOrientation}"
                            + $", {dynamicFillFlip.ToString().ToLower()}"
                            + n + ");\n";
                }
                else
                {
                    text += tab + "\t" + name + ".generateDynamicFill('" + dynamicFillTag + "', '" + name + "'" + ", " + dynamicFillOrientation + ", " + dynamicFillFlip.ToString().ToLower() + n + ");\n";
                }
                text += tab + "}\n";
                text = text + tab + "AddExpressionToList('" + parent.ParseAddExpressionTags(text3) + "');\n";
            }

            return text;
        }
    }
}
