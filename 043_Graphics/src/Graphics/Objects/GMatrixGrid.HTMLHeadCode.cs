/*
 * Builds the HTML for a matrix grid control on a web page: a CSS block for the page head and a
 * body fragment of positioned divs holding an empty table and a hidden navigation bar. Every
 * selector and element id is built from Name.Text with a prefix such as "div", "mainDiv", "tbl" or
 * "control". This keeps the head styles scoped to this instance's body markup, so script that
 * looks up these elements must use the same prefixes. The head script is inherited unchanged.
 */
using System;
using System.Windows;
using System.Text;
using System.Windows.Controls;
using Graphics.Objects.Properties;
using ConfigSuite.AttributeHelper;
using Kernel.Tag;
using System.Linq;

namespace Graphics.Objects
{
   public partial class GMatrixGrid : AbstractObjectWithItems, ICloneable, IEventHandler, INumberOfDecimals
   {
      public override string HTMLHeadCode
      {
         get
         {
            int rowHeight = 0;
            // Row height is the font size rounded to whole pixels plus 6. For example, a size of
            // 12.4 gives 12 + 6 = 18 px. Math.Round defaults to banker's rounding, so 12.5 also
            // gives 12.
            rowHeight = Convert.ToInt32(Math.Round(Font.Size, 0) + 6);
            _ = base.HTMLHeadCode;

            // The base head code comes first, and this control's style block is appended after it.
            StringBuilder sb = new StringBuilder(base.HTMLHeadCode);

            sb.Append("\t\t<style type='text/css'>\n");

            // Background.
            sb.AppendFormat("\t\t#div{0} .bDiv {{\n", Name.Text);
            // GetHTML is given the property name and returns a whole declaration, so only the
            // trailing semicolon is added here. Contrast this with the colour rules below, which
            // write the property name themselves.
            sb.AppendFormat("\t\t\t{0};\n", Background.GetHTML("background", Size._Width, Size._Height, ParentDocument?.WebRelativePath));
            sb.Append("\t\t}\n\n");

            // The outer rule for the same id draws a fixed 1 px border and clips any content that
            // overflows the grid area.
            sb.AppendFormat("\t\t#div{0} {{\n", Name.Text);

            // Border.
            sb.Append("\t\t\tborder: 1px solid #39F;\n");

            // Overflow.
            sb.Append("\t\t\toverflow: hidden;\n");

            sb.Append("\t\t}\n\n");

            // Style - Column Header
            sb.AppendFormat("\t\t#div{0} table thead tr th {{\n", Name.Text);
            // The header background is sized against the whole control, not against a single
            // header cell.
            sb.AppendFormat("\t\t\t{0};\n", ColumnHeaderBgd.GetHTML("background", Size._Width, Size._Height, ParentDocument?.WebRelativePath));
            sb.AppendFormat("\t\t\tcolor: {0};\n", ColumnHeaderFgd.GetSelectedColorHexaWithOpacity(null, null, null));
            // !important lets this computed height override any other height rule for header
            // cells.
            sb.AppendFormat("\t\t\theight: {0}px !important;\n", rowHeight);
            sb.Append("\t\t}\n\n");

            // Style - Cell
            sb.AppendFormat("\t\t#div{0} table tbody tr td,\n", Name.Text);
            sb.AppendFormat("\t\t#div{0} table tbody tr td div input[type=text] {{\n", Name.Text);
            // Plain rows take LineColor, and the text inputs inside cells get the same colours so
            // they blend into the cell.
            sb.AppendFormat("\t\t\tbackground: {0};\n", LineColor.GetSelectedColorHexaWithOpacity(null, null, null));
            sb.AppendFormat("\t\t\tcolor: {0};\n", Foreground.GetSelectedColorHexaWithOpacity(null, null, null));
            sb.Append("\t\t}\n\n");

            // Style - Alternate cell
            sb.AppendFormat("\t\t#div{0} table tbody tr.erow td,\n", Name.Text);
            // The erow class adds specificity, so these rules beat the plain cell rule on
            // alternate rows.
            sb.AppendFormat("\t\t#div{0} table tbody tr.erow td div input[type=text] {{\n", Name.Text);
            sb.AppendFormat("\t\t\tbackground: {0};\n", AltLineColor.GetSelectedColorHexaWithOpacity(null, null, null));
            sb.AppendFormat("\t\t\tcolor: {0};\n", Foreground.GetSelectedColorHexaWithOpacity(null, null, null));
            sb.Append("\t\t}\n\n");
            
            // Style - Current line
            sb.AppendFormat("\t\t#div{0} table tbody tr td.highlight,\n", Name.Text);
            sb.AppendFormat("\t\t#div{0} table tbody tr td.highlight div input[type=text] {{\n", Name.Text);
            // !important lets the highlighted cell colour win over both the plain and the
            // alternate row backgrounds.
            sb.AppendFormat("\t\t\tbackground: {0} !important;\n", SelectedLine.GetSelectedColorHexaWithOpacity(null, null, null));
            sb.AppendFormat("\t\t\tcolor: {0};\n", Foreground.GetSelectedColorHexaWithOpacity(null, null, null));
            sb.Append("\t\t}\n\n");

            // Style - Cell Input
            sb.AppendFormat("\t\t#div{0} table tbody tr td div input[type=text],\n", Name.Text);
            sb.AppendFormat("\t\t#div{0} table tbody tr.erow td div input[type=text],\n", Name.Text);
            // Cell text inputs lose their border so they look like plain cell text.
            sb.AppendFormat("\t\t#div{0} table tbody tr.highlight td div input[type=text] {{\n", Name.Text);
            sb.Append("\t\t\tborder: 0;\n");
            sb.Append("\t\t}\n\n");

            // Style - Highlight Input
            sb.AppendFormat("\t\t#div{0} table tbody tr td.highlightInput div input[type=text] {{\n", Name.Text);
            // This rule has the same specificity as the highlight input rule and is also
            // !important, so it wins only because it comes later. Keep it after that rule.
            sb.Append("\t\t\tbackground: #FFF !important;\n");
            sb.Append("\t\t}\n\n");

            // Style - Row Header
            sb.AppendFormat("\t\t#div{0} table tbody tr td.first {{\n", Name.Text);
            // Cells with class first act as row headers, and !important keeps their colours over
            // the row and highlight rules.
            sb.AppendFormat("\t\t\tbackground: {0} !important;\n", RowHeaderBgd.GetSelectedColorHexaWithOpacity(null, null, null));
            sb.AppendFormat("\t\t\tcolor: {0} !important;\n", RowHeaderFgd.GetSelectedColorHexaWithOpacity(null, null, null));
            sb.Append("\t\t}\n");

            // Style - Hidden column header
            sb.AppendFormat("\t\t#div{0} .columnHeader {{\n", Name.Text);
            // Any element with class columnHeader inside the grid is hidden.
            sb.Append("\t\t\tdisplay: none;\n");
            sb.Append("\t\t}\n");

            sb.Append("\t\t</style>\n");

            return sb.ToString();
         }
      }

      public override string HTMLHeadScript
      {
         get
         {
            // Adds no script of its own and returns whatever the base class produces.
            return base.HTMLHeadScript;
         }
      }

      public override string HTMLBodyCode
      {
         get
         {
            string rHTML = "";

            // Background style.
            string tStyleBGD = "";
            // The same background declaration used in the head style is also written inline on the
            // inner div.
            tStyleBGD = Background.GetHTML("background", Size._Width, Size._Height, ParentDocument?.WebRelativePath);

            // Stype with tag.
            string tTooltip = "";
            // The tooltip is HTML-encoded and inserted as the div's title attribute.
            tTooltip = System.Net.WebUtility.HtmlEncode(GetTooltipValue());

            // Position.
            rHTML = "\t\t\t<div id=\"mainDiv" + Name.Text + "\" name=\"mainDiv" + Name.Text + "\"" + " style=\"position:absolute; background-color:transparent; top:" + ((int)Location._Top).ToString() + "px; left:" + ((int)Location._Left).ToString() + "px; z-index:" + ZIndex.ToString() + ";\">\n";

            // The div.
            rHTML += "\t\t\t\t<div id=\"div" + Name.Text + "\" title=\"" + tTooltip + "\"" + " style=\"" + tStyleBGD + "; height:" + ((int)Math.Round(Size._Height, 0) - 37).ToString() + "px; width:" + ((int)Math.Round(Size._Width, 0)).ToString() + "px; font-size:" + Font.Size.ToString() + "px; font-family:'" + Font.Family + "', sans; font-weight:" + (Font.Bold == true ? "bold" : "normal") + "; font-style:" + (Font.Italic == true ? "italic" : "normal") + "; z-index:-1;\">\n";

            // The content
            rHTML += "\t\t\t\t\t<table id=\"tbl" + Name.Text + "\" style=\"font-size:" + Font.Size.ToString() + "px; font-family:'" + Font.Family + "', sans; font-weight:" + (Font.Bold == true ? "bold" : "normal") + "; font-style:" + (Font.Italic == true ? "italic" : "normal") + ";\">\n";
            // The table is written with an empty thead and tbody. This property writes no rows or
            // header cells, so the cell styles in HTMLHeadCode have no content here to style.
            rHTML += "\t\t\t\t\t\t<thead>\n";
            rHTML += "\t\t\t\t\t\t</thead>\n";
            rHTML += "\t\t\t\t\t\t<tbody>\n";
            rHTML += "\t\t\t\t\t\t</tbody>\n";
            rHTML += "\t\t\t\t\t</table>\n";

            // Close the div.
            rHTML += "\t\t\t\t</div>\n";

            // The Control div.
            rHTML += "\t\t\t\t<div id=\"control" + Name.Text + "\" style=\"display:none; text-align:center; margin-top:5px;\">\n";
            // The control bar starts with display:none. Its buttons are told apart only by their
            // name attributes: begin, back, foward (spelled as written) and end.
            rHTML += "\t\t\t\t\t<button name=\"begin\" style=\"overflow:hidden; outline:none; top:0px; width:30px; height:22px; font-size:11px; text-align:center; border-radius:0; border-width:1px;vertical-align:middle;\">|<<</button>\n";
            rHTML += "\t\t\t\t\t<button name=\"back\" style=\"overflow:hidden; outline:none; top:0px; width:25px; height:22px; font-size:11px; text-align:center; border-radius:0; border-width:1px; margin-left:-2px;vertical-align:middle;\"><</button>\n";
            // The index box starts at 0. On mouse down it passes itself, by its id used as a
            // script name, to VirtualKeyboardToPopups. The callback calls ChangeDepth on a script
            // object whose name equals Name.Text, so such an object must exist on the page.
            rHTML += "\t\t\t\t\t<input name=\"index\" id=\"" + Name.Text + "_ControlInput\" type=\"text\" value=\"0\" onmousedown=\"VirtualKeyboardToPopups(" + Name.Text + "_ControlInput, function (returnValue) { " + Name.Text + ".ChangeDepth(returnValue); })\" style=\"overflow:hidden; outline:none; top:1px; width:35px; height:22px; text-align:center; margin-left:-2px; margin-right:-2px;vertical-align:middle;\"></input>\n";
            rHTML += "\t\t\t\t\t<button name=\"foward\" style=\"overflow:hidden; outline:none; top:0px; width:25px; height:22px; font-size:11px; text-align:center; border-width:1px; margin-right:-2px;\"vertical-align:middle;>></button>\n";
            rHTML += "\t\t\t\t\t<button name=\"end\" style=\"overflow:hidden; outline:none; top:0px; width:30px; height:22px; font-size:11px; text-align:center; border-radius:0; border-width:1px;vertical-align:middle;\">>>|</button>\n";
            rHTML += "\t\t\t\t</div>\n";

            // Close the parent div.
            rHTML += "\t\t\t</div>\n\n";

            // The outer div is absolutely placed at Location with ZIndex. The inner grid div is
            // the control height minus 37 px, so a 200 px control gets a 163 px grid, and the
            // control bar follows below it.
            return rHTML;
         }
      }

      public override string HTMLToolTipPrefix
      {
         get
         {
            // "div" matches the id prefix of the inner div, which is the element that carries the
            // encoded tooltip as its title.
            return "div";
         }
      }
   }
}
