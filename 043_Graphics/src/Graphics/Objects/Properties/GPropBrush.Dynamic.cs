/*
 * Resolves the tag names that brush properties refer to, and builds dynamic fill brushes from tag
 * values. A name starting with "@" is used as written without its prefix. A name starting with "#"
 * is a screen tag; it is resolved through the compiled document logic, and any array index written
 * on the screen tag is carried onto the resolved name. GenerateDynamicFill takes its limits either
 * from the tag itself or from the configured minimum and maximum. It passes them with the current
 * value to CreateGradientBrush, which builds a pie brush or a gradient brush depending on
 * orientation.
 */
using System;
using System.Windows.Media;
using ServiceCommonTypes.Tags;
using Kernel.Tag;

namespace Graphics.Objects.Properties
{
    public partial class GPropBrush
    {
        public string GetTagName(string tagName, GDocument gDocument, IDocumentLogic compiledObject)
        {
            // Names with neither prefix go straight to formatting, so only "@" and "#" names are
            // rewritten before TagKey.FormatTagName.
            if (tagName.StartsWith("@"))
            {
                tagName = tagName.Substring(1);
            }
            else if (tagName.StartsWith("#"))
            {
                tagName = GetScreenTagName(tagName, gDocument, compiledObject);
            }

            return TagKey.FormatTagName(tagName);
        }

        public string GetScreenTagName(string sTemp, GDocument ParentDocument, IDocumentLogic CompiledObject)
        {
            string result = "";
            string indexText = "";
            int arrayIndex = -1;
            string originalName = sTemp;
            try
            {
                // Only a bracket before the first dot is taken as the screen tag's index. For
                // example, "#Motor[3].Speed" gives indexText "3" and sTemp "#Motor.Speed".
                if (sTemp.Contains("[") && (!sTemp.Contains(".") || sTemp.IndexOf("[") < sTemp.IndexOf(".")))
                {
                    int openBracket = sTemp.IndexOf("[");
                    int closeBracket = sTemp.IndexOf("]");
                    indexText = sTemp.Substring(openBracket + 1, closeBracket - openBracket - 1);
                    // If the text between brackets is not an integer, arrayIndex stays -1 and no index is
                    // added to the result.
                    if (!int.TryParse(indexText, out arrayIndex))
                    {
                        arrayIndex = -1;
                    }
                    sTemp = sTemp.Substring(0, openBracket) + sTemp.Substring(closeBracket + 1, sTemp.Length - closeBracket - 1);
                }

                // The queried path always ends in "._Name" and starts with "#", so "#Motor.Speed"
                // becomes "#Motor.Speed._Name".
                string screenTagPath = sTemp.EndsWith("._Name") ? sTemp : sTemp + "._Name";
                if (screenTagPath[0] != '#')
                {
                    screenTagPath = "#" + screenTagPath;
                }

                GDocument gDocument = ParentDocument;
                // This yields the bare screen-tag name: the "#" and everything from the first dot
                // are dropped, then any bracketed index.
                string index = GetTagNameWithoutParam(originalName);
                if (index.Contains("[") && (!index.Contains(".") || index.IndexOf("[") < index.IndexOf(".")))
                {
                    int indexOpenBracket = index.IndexOf("[");
                    int indexCloseBracket = index.IndexOf("]");
                    index = index.Substring(0, indexOpenBracket) + index.Substring(indexCloseBracket + 1, index.Length - indexCloseBracket - 1);
                }

                if (gDocument != null && gDocument.ScreenTags.Dic.ContainsKey(index))
                {
                    _ = gDocument.ScreenTags.Dic[index];
                }

                // Without a subscription or compiled logic, no lookup happens and the method
                // returns an empty string.
                if (base.IsSubscribed && CompiledObject != null)
                {
                    object screenTagValue = CompiledObject.getScreenTagValue(screenTagPath);
                    if (screenTagValue != null)
                    {
                        // A quoted integer loses its quotes, so the value "\"42\"" becomes 42,
                        // while other values pass through unchanged.
                        result = System.Text.RegularExpressions.Regex.Replace(screenTagValue.ToString(), "^\"(-?\\d+)\"$", "$1");
                        // The index goes before the first dot of the resolved name, or at the end
                        // when there is none. For example, "Pump.Speed" with index 3 becomes
                        // "Pump[3].Speed".
                        if (arrayIndex >= 0 && result != "?????")
                        {
                            if (result.Contains("."))
                            {
                                result = result.Insert(result.IndexOf("."), "[" + indexText + "]");
                            }
                            else
                            {
                                result = result + "[" + indexText + "]";
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            // Exceptions are swallowed, so on failure the caller gets whatever result held, which
            // starts out empty.
            return result;
        }

        private static string GetTagNameWithoutParam(string tagName)
        {
            if (tagName.StartsWith("#"))
            {
                tagName = tagName.Remove(0, 1);
            }

            // Only the part before the first dot is kept, so "#Tank.Level" gives "Tank".
            if (tagName.Contains('.'))
            {
                tagName = tagName.Substring(0, tagName.IndexOf('.'));
            }

            return tagName;
        }

        private System.Windows.Media.Brush BuildDynamicFillBrush()
        {
            // Draws a fixed sample at 60 on a 0–100 scale, using the stored orientation and flip
            // fields.
            return CreateGradientBrush(0.0, 100.0, 60.0, dynamicFillOrientation, dynamicFillFlip);
        }

        public Brush GenerateDynamicFill(ITagProperty value, string tagName, GDocument gDocument, IDocumentLogic compiledObject)
        {
            double valueMin = 0.0;
            double valueMax = 0.0;
            if (DynamicFillUseTagLimits)
            {
                // The limits are read as two further properties of the same tag. If either lookup
                // returns null, both limits stay 0.
                TagKey keyMin = new TagKey(tagName, 9);
                TagKey keyMax = new TagKey(tagName, 10);
                ITagProperty tagProperty = ViewerTagManager.GetTagProperty(keyMin, false);
                ITagProperty tagProperty2 = ViewerTagManager.GetTagProperty(keyMax, false);
                if (tagProperty != null && tagProperty2 != null)
                {
                    valueMin = tagProperty.ValueReal;
                    valueMax = tagProperty2.ValueReal;
                }
            }
            else
            {
                // The configured limits are resolved against the document, falling back to 0 and
                // 100.
                valueMin = ResolveNumericValue(DynamicFillMinValue, gDocument, compiledObject, 0.0);
                valueMax = ResolveNumericValue(DynamicFillMaxValue, gDocument, compiledObject, 100.0);
            }

            return CreateGradientBrush(valueMin, valueMax, value.ValueReal, DynamicFillOrientation, DynamicFillFlip);
        }

        private System.Windows.Media.Brush CreateGradientBrush(double valueMin, double valueMax, double value, int orientation, bool flip)
        {
            // An orientation of 2 selects the pie brush, and every other value goes to
            // BuildGradientBrush.
            if (orientation == 2)
            {
                return CreatePieBrush(valueMin, valueMax, value, flip);
            }

            return BuildGradientBrush(valueMin, valueMax, value, orientation, flip);
        }
    }
}
