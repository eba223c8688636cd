/*
 * Builds the HTML for a label. GetStyle turns alignment, background, wrapping, corner radius, font
 * flags and line height into one inline style attribute. HTMLBodyCode puts that style on an outer
 * div that carries the encoded name as its id, an optional tooltip title, an optional action class
 * and a data-vertical-align value. Inside it is a "_Text" div, sized to the label, that holds the
 * HTML-encoded expression text. When the foreground color string has two '#' characters, the inner
 * div also gets the style from GetTextFillStyle.
 */
using Kernel;
using Kernel.Tag;
using System;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

namespace Graphics.Objects
{
    public partial class GLabel : AbstractGObjectWithActionRotatable, Properties.INumberOfDecimals, IEventHandler, Properties.IScriptSetText
    {
        #region Properties

        public override string GetStyle
        {
            get
            {
                string alignProperty;
                string wrappingStyle;

                // The index follows the option order Left, Center, Right, Justify (the shown
                // option text is translated); any other index falls back to Left.
                if (TextAlign.SelectedIndex == 3)
                {
                    alignProperty = "Justify";
                }
                else if (TextAlign.SelectedIndex == 2)
                {
                    alignProperty = "Right";
                }
                else if (TextAlign.SelectedIndex == 1)
                {
                    alignProperty = "Center";
                }
                else
                {
                    alignProperty = "Left";
                }

                // A transparent brush gives an empty string, so the style has no background rule
                // at all.
                string backGroundProperty;
                if (Background.IsTransparentBrush)                    
                {
                    backGroundProperty = "";
                }
                else
                {
                    // ParentDocument may be null, and then a null relative path is passed to
                    // GetHTML.
                    backGroundProperty = Background.GetHTML("background", Size._Width, Size._Height, ParentDocument?.WebRelativePath) + ";";
                }

                // Index 0 breaks long words, index 1 gives soft wrapping, and any other index
                // turns wrapping off.
                if (TextWrapping.SelectedIndex == 0)
                {
                    wrappingStyle = "word-wrap:break-word;";
                }
                else if (TextWrapping.SelectedIndex == 1)
                {
                    wrappingStyle = "wrap:soft;";
                }
                else
                {
                    wrappingStyle = "white-space:nowrap;";
                }
                double padding = 0;

                // Example with height 40 (half is 20), radius 10 and format.Size 10: padding =
                // Round(10 - 8) = 2. A radius equal to exactly half the height matches neither
                // branch, so padding stays 0.
                if (CornerRadius.CornerRadius > 0 && CornerRadius.CornerRadius < Size._Height / 2d)
                {
                    padding = Math.Round(CornerRadius.CornerRadius - format.Size * 0.8);
                }
                else if (CornerRadius.CornerRadius > Size._Height / 2d)
                {
                    //This code improves center alignment when borders rounded to not cut itext
                    padding = Math.Round(Size._Height / 2d - format.Size * 0.8);
                }

                string italic = "";
                if (Format.Italic == true)
                {
                    italic = " font-style:italic;";
                }
                
                string underline = "";
                if (Format.Underline == true)
                {
                    underline = " text-decoration:underline;";
                }


                string whiteSpace = "";
                // whiteSpace comes after wrappingStyle in the style string, so with "\r\n" in the
                // text, pre-wrap overrides an earlier nowrap and the line breaks render.
                if (expression.Expression.Contains("\r\n"))
                {
                    // Add white-space pre-wrap to allow them
                    whiteSpace = "white-space:pre-wrap;";
                }

                string lineHeight;

                // From size 20 upward, the line height is pinned to the font size, for example
                // size 24 gives "line-height:24px;".
                if (Format.Size >= 20)
                {
                    lineHeight = $" line-height:{Format.Size}px;";
                }
                else
                {
                    lineHeight = " line-height: normal;";
                }

                 
                // The verbatim template spans many indented lines. Replacing every whitespace run
                // with one space makes the attribute a single line. Location and size are floored
                // to whole pixels.
                return Regex.Replace(
                    $@"style=""position:absolute;
                    left:{Math.Floor((double)Location.Left.Value)}px;
                    top:{Math.Floor((double)Location.Top.Value)}px; 
                    min-width:{Math.Floor((double)Size.Width.Value)}px; 
                    width:auto; 
                    min-height:{Math.Floor((double)Size.Height.Value)}px; 
                    height:auto; 
                    color:{Foreground.GetForegroundSelectedColorHexaWithOpacity()};
                    {backGroundProperty}
                    font-size:{Format.Size}px; 
                    font-family:{Format.Family}, sans; 
                    text-align:{alignProperty}; 
                    z-index:{ZIndex};
                    {wrappingStyle}
                    overflow:hidden; 
                    {(Format.Bold == true ? " font-weight:bold;" : "")}{italic}{underline}{whiteSpace}{lineHeight}
                    border-radius:{CornerRadius.CornerRadius}px;
                    padding-top:{padding}px;
                    box-sizing:border-box;
                    {GetShapeTransformHTML()}""", @"\s+", " ");
            }
        }

        /// <summary>
        /// True only when the color string has exactly two '#' characters. HTMLBodyCode uses this
        /// to choose the text-fill style.
        /// </summary>
        private bool ForegroundHasAlphaHex()
        {
            string s = Foreground.GetForegroundSelectedColorHexaWithOpacity();
            return s.Count(c => c == '#') == 2;
        }

        /// <summary>
        /// Paints the color as a background, clips it to the glyph shapes, and makes the normal
        /// text fill transparent, so the text shows the background color.
        /// </summary>
        private string GetTextFillStyle()
        {
            string col1 = Foreground.GetForegroundSelectedColorHexaWithOpacity();

            return @$"background: {col1} -webkit-background-clip: text; -webkit-text-fill-color: transparent;";
        }

        public override string HTMLBodyCode
        {
            get
            {
                double? valueEval;
                int width = 0;
                int height = 0;
                string valTextAlign;

                string GenerateAttributesForFVG;
                // HTMLActionClass is called once for the test and once more to build the
                // attribute.
                if (string.IsNullOrEmpty(HTMLActionClass()))
                {
                    GenerateAttributesForFVG = "";
                }
                else
                {
                    GenerateAttributesForFVG = "class=\"" + HTMLActionClass() + "\"";
                }


                string TitleAttribute;
                if (string.IsNullOrEmpty(GetTooltipValue()))
                {
                    TitleAttribute = "";
                }
                else
                {
                    // The tooltip is HTML-encoded so that quotes in it cannot end the title
                    // attribute early.
                    TitleAttribute = "title=\"" + WebUtility.HtmlEncode(GetTooltipValue()) + "\"";
                }
                
                string mixBlendMode = "";

                if (ForegroundHasAlphaHex())
                {
                    mixBlendMode = GetTextFillStyle();
                }

                // Padding grows with the font size, for example size 52 gives (52 / 26) * 6 - 2 =
                // 10 px. Math.Max keeps the result at 0 or more.
                int padding = Math.Max((int)((Format.Size / 26) * 6) - 2, 0);
                string paddingTop = "padding-top:" + padding + "px;";

                // Indexes 0, 1 and 2 map to Top, Center and Bottom. Any other index falls back to
                // Top.
                switch (TextVerticalAlign.SelectedIndex)
                {
                    case 0:
                        valTextAlign = "Top";
                        break;
                    case 1:
                        valTextAlign = "Center";
                        break;
                    case 2:
                        valTextAlign = "Bottom";
                        break;
                    default:
                        valTextAlign = "Top";
                        break;
                }

                // The explicit cast from a nullable double throws InvalidOperationException when
                // the height is null. Otherwise it truncates toward zero, so 40.7 becomes 40.
                valueEval = Size.Height.Value;
                height = (int)valueEval;
                string heightStyle = "height: " + height + "px;";

                valueEval = Size.Width.Value;
                width = (int)valueEval;
                string widthStyle = "width: " + width + "px;";

                StringBuilder sb = new();
                // The name is encoded once and used for both ids. The inner id adds the "_Text"
                // suffix to it.
                string encodedName = WebUtility.HtmlEncode(Name.Text);

                sb.Append("<div id=\"");
                sb.Append(encodedName);
                sb.Append("\" ");
                sb.Append(TitleAttribute);
                sb.Append(" ");
                // GetStyle already returns the full style="..." attribute, so nothing wraps it
                // here.
                sb.Append(GetStyle);
                sb.Append(" ");
                sb.Append(GenerateAttributesForFVG);
                sb.Append(" data-vertical-align=\"");
                sb.Append(valTextAlign);
                sb.Append("\"><div id=\"");
                sb.Append(encodedName);
                sb.Append("_Text\" style=\"");
                sb.Append(heightStyle);
                sb.Append(" ");
                sb.Append(widthStyle);
                sb.Append(" ");
                sb.Append(mixBlendMode);
                sb.Append(" ");
                sb.Append(paddingTop);
                sb.Append("\">");
                // Encoding keeps markup in the expression from being parsed. Line breaks stay as
                // they are and render through the pre-wrap rule from GetStyle.
                sb.Append(WebUtility.HtmlEncode(expression.Expression));
                sb.Append("</div></div>");

                return sb.ToString();
            }
        }
        #endregion
    }
}
