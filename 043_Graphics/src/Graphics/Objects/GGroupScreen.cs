/*
 * Produces the web markup and script for a group screen, a positioned box with an inline frame
 * that shows another generated screen page. HTMLBodyCode writes the container and frame, whose ids
 * come from Name.Text. HTMLLogics emits script that looks up the frame by the same
 * "Frame"-suffixed id, so the two outputs must be generated from the same name. The scroll flags
 * drive both outputs: the frame's scrolling attribute, and the script that polls until the loaded
 * page's body exists to set its overflow.
 */
using System;

using System.Windows;
using ConfigSuite.AttributeHelper;
using Graphics.Objects.Properties;
using System.Windows.Controls;

namespace Graphics.Objects
{
    public partial class GGroupScreen : AbstractGObjectWithoutAction, ICloneable
    {
        public override string HTMLBodyCode
        {
            get
            {
                string id = Name.Text;
                // Casting to int cuts off the fraction, so a left of 12.7 becomes 12. Width and
                // height are rounded first with Math.Round's default banker's rounding, so 10.5
                // becomes 10 and 11.5 becomes 12.
                int left = (int)Location._Left;
                int top = (int)Location._Top;
                int width = (int)Math.Round(Size._Width, 0);
                int height = (int)Math.Round(Size._Height, 0);

                string isEnabled = IsEnabled.ExpressionBool ? "" : " disabled ";

                string style = isEnabled;
                // Scrolling is turned on for the frame if either direction is enabled; the hidden
                // direction is then handled by the script from HTMLLogics.
                string scroll = HorizontalScroll.Value || VerticalScroll.Value ? "yes" : "no";
                string onload = HorizontalScroll.Value == VerticalScroll.Value ? "" :
                    " load=\"if (this.contentDocument && this.contentDocument.querSelector('body')) this.contentDocument.querySelector('body').style.overflow"
                    + (HorizontalScroll.Value ? 'Y' : 'X') + " = 'hidden';\" ";

                return
                    $"\t\t\t<div id='{id}' name='{id}' style='position:absolute; top:{top}px; left:{left}px; width:{width}px; height:{height}px; z-index:{ZIndex}; border: 0px; {style}' >"
                    + $"\n\t\t\t\t<iframe id='{id}Frame' name='{id}Frame' width='100%' height='100%' scrolling='{scroll}' frameborder='0' {onload}></iframe>"
                    + "\n\t\t\t</div>\n";
            }
        }
        public override string HTMLLogics
        {
            get
            {
                string javascriptCode = string.Empty;

                bool hasScroll = HorizontalScroll.Value || VerticalScroll.Value;

                // The frame's body does not exist until its page loads, so tryHideScreenScroll
                // calls hideScreenScroll every 50 ms until it finds the body and sets
                // overflowX/overflowY. For example, horizontal on and vertical off gives 'auto'
                // and 'hidden'.
                if (hasScroll)
                {
                    string scrollX = HorizontalScroll.Value ? "auto" : "hidden";
                    string scrollY = VerticalScroll.Value ? "auto" : "hidden";

                    javascriptCode += "\t\tsetTimeout(" + Name.Text + "tryHideScreenScroll, 50);\n";
                    javascriptCode += "\t\tfunction " + Name.Text + "tryHideScreenScroll()\n";
                    javascriptCode += "\t\t{\n";

                    javascriptCode += "\t\t\tvar canFinalize = " + Name.Text + "hideScreenScroll();\n";
                    javascriptCode += "\t\t\tif(!canFinalize)\n";
                    javascriptCode += "\t\t\t{\n";
                    javascriptCode += "\t\t\t\tsetTimeout(" + Name.Text + "tryHideScreenScroll, 50);\n";
                    javascriptCode += "\t\t\t}\n";
                    javascriptCode += "\t\t}\n";

                    javascriptCode += "\t\tfunction " + Name.Text + "hideScreenScroll(){\n";
                    javascriptCode += "\t\t\tif($('#" + Name.Text + "Frame')[0].contentDocument.body != null)\n";
                    javascriptCode += "\t\t\t{\n";
                    javascriptCode += "\t\t\t\t$('#" + Name.Text + "Frame')[0].contentDocument.body.style.overflowX = '" + scrollX + "';\n";
                    javascriptCode += "\t\t\t\t$('#" + Name.Text + "Frame')[0].contentDocument.body.style.overflowY = '" + scrollY + "';\n";
                    javascriptCode += "\t\t\t\treturn true;\n";
                    javascriptCode += "\t\t\t}\n";
                    javascriptCode += "\t\t\treturn false;\n";
                    javascriptCode += "\t\t}\n";
                }

                // Index 0 means no initial screen. Any other entry becomes a web path, so
                // "Sub\Main" becomes "Sub/Main.html".
                string defaultScreen = InitialScreenList.SelectedValue;
                if (InitialScreenList.SelectedIndex == 0)
                    defaultScreen = string.Empty;
                else
                    defaultScreen = defaultScreen.Replace("\\", "/") + ".html";

                javascriptCode += "\t\t$(document).ready(function() {\n";

                javascriptCode += "\t\t\t$(function()\n";
                javascriptCode += "\t\t\t{\n";

                if (!string.IsNullOrEmpty(Tooltip.Expression))
                {
                    string tooltipValue;
                    // The raw expression text is used when there is no parsed logical expression
                    // or it has errors. Otherwise it goes through the document parser and trailing
                    // newlines are stripped.
                    if (Tooltip.LogicalExpr == null || Tooltip.HasError)
                    {
                        tooltipValue = Tooltip.Expression;
                    }
                    else
                    {
                        tooltipValue = ParentDocument.Parse(Tooltip.Expression, out _, false, false).TrimEnd(new[] { '\n' });
                    }
                    // Backslashes are escaped before quotes, so the inserted escape characters are
                    // not doubled again. This keeps the text valid inside the double-quoted script
                    // string.
                    string tooltipString = tooltipValue.Replace("\\", "\\\\").Replace("\"", "\\\"");
                    javascriptCode += "\t\t\t\tvar oWindow = $(\"#" + Name.Text + "Frame\")[0].contentWindow";
                    javascriptCode += "\r\n\t\t\t\t$('#" + Name.Text + "Frame').on(\"load\", function () {";
                    // The title is set on each load of the frame, so it is reapplied whenever a
                    // new page is loaded into it.
                    javascriptCode += "\r\n\t\t\t\t\toWindow.document.body.title = \"" + tooltipString + "\";";
                    javascriptCode += "\r\n\t\t\t\t});";
                }

                if (!string.IsNullOrEmpty(defaultScreen))
                {
                    // The page is loaded with the document's web-relative prefix. SetInitialScreen
                    // receives the selected value with slashes but without ".html".
                    javascriptCode += "\r\n\t\t\t\tSetScreen('" + Name.Text
                        + "', '" + ParentDocument.WebRelativePath + defaultScreen + "', '');\n";
                    javascriptCode += "\t\t\t\t" + Name.Text + ".SetInitialScreen('"
                        + InitialScreenList.SelectedValue.Replace("\\", "/") + "');\n";
                }

                if (hasScroll)
                {
                    // Every 100 ms this checks a NeedToUpdateScroll flag on the script object
                    // named after the screen. When the flag is set, it restarts the overflow retry
                    // loop and clears the flag, so each request is handled once.
                    javascriptCode += "\t\t\t\tsetInterval(function(){\n";

                    javascriptCode += "\t\t\t\t\tif(" + Name.Text + ".NeedToUpdateScroll)\n";

                    javascriptCode += "\t\t\t\t\t{\n";
                    javascriptCode += "\t\t\t\t\t\tsetTimeout(" + Name.Text + "tryHideScreenScroll, 50);\n";
                    javascriptCode += "\t\t\t\t\t\t" + Name.Text + ".NeedToUpdateScroll = false;\n";
                    javascriptCode += "\t\t\t\t\t}\n";

                    javascriptCode += "\t\t\t\t}, 100);\n";
                }

                javascriptCode += "\t\t\t})\n";
                javascriptCode += "\t\t});\n";

                return javascriptCode;
            }
        }
    }
}
