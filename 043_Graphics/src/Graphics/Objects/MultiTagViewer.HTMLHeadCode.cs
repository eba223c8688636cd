/*
 * Turns WPF brushes into CSS color strings and builds the grid's stylesheet for the HTML page
 * head. GetSelectedColorHexaWithOpacityMTV maps a solid brush to one rgba() value and a two-stop
 * gradient brush to a CSS gradient. HTMLHeadCode appends a style block to the base head code.
 * Every selector in it is scoped to "#div" plus Name.Text, so the rules apply only inside the
 * element with that id.
 */
using ConfigSuite;
using Graphics.Objects.Properties;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Media;

namespace Graphics.Objects
{
    public partial class MultiTagViewer : AbstractObjectWithItems, ICloneable, Kernel.Tag.IEventHandler, Properties.INumberOfDecimals
    {
        /// <summary>
        /// Returns an empty string for a null brush. Any brush other than a linear or radial
        /// gradient is read as a SolidColorBrush.
        /// </summary>
        public string GetSelectedColorHexaWithOpacityMTV(Brush brush)
        {
            if (brush != null)
            {
                if (!(brush is LinearGradientBrush) && !(brush is RadialGradientBrush))
                {
                    // Scales alpha from 0–255 to 0–1 and keeps four decimals. For example, A = 128
                    // gives 0.50196…, which becomes 0.502.
                    double opacity = 1.0 / 255.0 * (brush as SolidColorBrush).Color.A;
                    opacity = Math.Round(opacity, 4);

                    // ToString follows the current culture, which may use a comma as the decimal
                    // separator. The Replace keeps CSS getting "0.502" rather than "0,502".
                    return "rgba(" + (brush as SolidColorBrush).Color.R.ToString() + ", " + (brush as SolidColorBrush).Color.G.ToString() + ", " + (brush as SolidColorBrush).Color.B.ToString() + ", " + opacity.ToString().Replace(",", ".") + ")";
                }
                else
                {
                    // Only the first two gradient stops are read, so the gradient must have at
                    // least two. Any further stops are left out of the CSS.
                    var color = (brush as LinearGradientBrush) != null ? (brush as LinearGradientBrush).GradientStops[0].Color : (brush as RadialGradientBrush).GradientStops[0].Color;
                    double opacity1 = 1.0 / 255.0 * color.A;
                    opacity1 = Math.Round(opacity1, 4);

                    var color2 = (brush as LinearGradientBrush) != null ? (brush as LinearGradientBrush).GradientStops[1].Color : (brush as RadialGradientBrush).GradientStops[1].Color;
                    double opacity2 = 1.0 / 255.0 * color2.A;
                    opacity2 = Math.Round(opacity2, 4);
                    // A linear gradient defaults to CSS 90deg (left to right). It switches to
                    // 180deg (top to bottom) only when EndPoint.X truncates to 0 and EndPoint.Y is
                    // exactly 1. For example, EndPoint (0.5, 1) truncates X to 0, so it gives
                    // 180deg.
                    var corner = "90deg";
                    if ((brush as LinearGradientBrush) != null && (int)((LinearGradientBrush)brush).EndPoint.X == 0 && ((LinearGradientBrush)brush).EndPoint.Y == 1)
                        corner = "180deg";

                    var firstColor = "rgba(" + color.R.ToString() + ", " + color.G.ToString() + ", " + color.B.ToString() + ", " + opacity1.ToString().Replace(",", ".") + ")";
                    var secondColor = "rgba(" + color2.R.ToString() + ", " + color2.G.ToString() + ", " + color2.B.ToString() + ", " + opacity2.ToString().Replace(",", ".") + ")";
                    // A radial gradient gets no angle, only its two colors.
                    if ((brush as LinearGradientBrush) != null)
                        return string.Format("linear-gradient({0}, {1}, {2})", corner, firstColor, secondColor);
                    else return string.Format("radial-gradient({0}, {1})", firstColor, secondColor);
                }
            }
            return "";
        }



        public override string HTMLHeadCode
        {
            get
            {
                // Header row height is the font size rounded plus 6 px. Math.Round on a decimal
                // rounds half to even, so 12.5 becomes 12 and gives 18 px.
                int fontsize = (int)Math.Round((decimal)Font.Size) + 6;

                // Starts from the base class head code, so this style block comes after it.
                StringBuilder sb = new StringBuilder(base.HTMLHeadCode);
                sb.Append("\t\t<style type='text/css'>\n");

                sb.AppendFormat("\t\t#div{0} .flexigrid {{\n", Name.Text);
                sb.AppendFormat("\t\t\theight: inherit!important;\n");
                sb.AppendFormat("\t\t\tdisplay: flex;\n");
                sb.AppendFormat("\t\t\tflex-direction: column;\n");
                sb.Append("\t\t}\n\n");

                sb.AppendFormat("\t\t#div{0} .bDiv {{\n", Name.Text);
                // GetHTML returns a whole declaration, property name included, so only the
                // trailing semicolon is added here.
                sb.AppendFormat("\t\t\t{0};\n", Background.GetHTML("background", Size._Width, Size._Height, ParentDocument?.WebRelativePath));
                sb.AppendFormat("\t\t\twidth: auto;\n");
                sb.Append("\t\t}\n\n");

                sb.AppendFormat("\t\t#div{0} {{\n", Name.Text);
                // A CSS border color cannot be a gradient. For gradients, the border is drawn
                // through border-image-source, and a slice of 1 stretches the image over the 1px
                // border.
                if (BorderColor.SelectedBrush is GradientBrush)
                {
                    sb.Append("\t\t\tborder: 1px solid ;\n");
                    sb.AppendFormat("\t\t\tborder-image-source: {0};\n", BorderColor.GetSelectedColorHexaWithOpacity());
                    sb.Append("\t\t\tborder-image-slice: 1;\n");
                }
                else
                {
                    sb.AppendFormat("\t\t\tborder: 1px solid {0};\n", BorderColor.GetSelectedColorHexaWithOpacity());
                }
                sb.Append("\t\t}\n\n");

                sb.AppendFormat("\t\t#div{0} table input[type=checkbox] {{\n", Name.Text);
                sb.AppendFormat("\t\t\tvertical-align: middle;\n");
                // With grid lines shown, checkboxes get a 1px bottom offset.
                if (ShowGridLines.Value)
                {
                    sb.Append("\t\t\tbottom: 1px;\n");
                }
                sb.Append("\t\t}\n\n");

                sb.AppendFormat("\t\t#div{0} table thead tr th {{\n", Name.Text);
                // This fixed background comes first in the rule, so the HeaderBackground value
                // written after it takes precedence.
                sb.Append("\t\t\tbackground: rgb(248, 248, 255);\n");
                // The header gets a fixed height of 20 when its background HTML is built, instead
                // of the control's full height.
                sb.AppendFormat("\t\t\t{0};\n", HeaderBackground.GetHTML("background", Size._Width, 20, ParentDocument?.WebRelativePath));
                sb.AppendFormat("\t\t\tcolor: {0};\n", HeaderForeground.GetSelectedColorHexaWithOpacity());
                // The !important overrides any header height set by the grid's own styles.
                sb.AppendFormat("\t\t\theight: {0}px !important;\n", fontsize);
                sb.Append("\t\t\tborder-right: solid 1.5px lightgrey;\n");
                sb.Append("\t\t\tborder-bottom: solid 2px lightgrey;\n");
                sb.Append("\t\t}\n\n");

                sb.AppendFormat("\t\t#div{0} table tbody tr td,\n", Name.Text);
                sb.AppendFormat("\t\t#div{0} table tbody tr td div input[type=text] {{\n", Name.Text);
                // Cell text inputs get the row background so they blend into their cell. The same
                // pattern repeats below for alternate (erow) and selected (highlight) rows.
                sb.AppendFormat("\t\t\tbackground: {0};\n", LineStyle.GetSelectedColorHexaWithOpacity());
                sb.Append("\t\t}\n\n");

                sb.AppendFormat("\t\t#div{0} table tbody tr.erow td,\n", Name.Text);
                sb.AppendFormat("\t\t#div{0} table tbody tr.erow td div input[type=text] {{\n", Name.Text);
                sb.AppendFormat("\t\t\tbackground: {0};\n", AlternatedLineStyle.GetSelectedColorHexaWithOpacity());
                sb.Append("\t\t}\n\n");

                sb.AppendFormat("\t\t#div{0} table tbody tr.highlight td,\n", Name.Text);
                sb.AppendFormat("\t\t#div{0} table tbody tr.highlight td div input[type=text] {{\n", Name.Text);
                sb.AppendFormat("\t\t\tbackground: {0};\n", SelectedLineStyle.GetSelectedColorHexaWithOpacity());
                sb.Append("\t\t}\n\n");

                sb.AppendFormat("\t\t#div{0} table tbody tr td div input[type=text],\n", Name.Text);
                sb.AppendFormat("\t\t#div{0} table tbody tr.erow td div input[type=text],\n", Name.Text);
                sb.AppendFormat("\t\t#div{0} table tbody tr.highlight td div input[type=text] {{\n", Name.Text);
                // Removes the border from those inputs so only the cell outline shows.
                sb.Append("\t\t\tborder: 0;\n");
                sb.Append("\t\t}\n\n");

                sb.AppendFormat("\t\t#div{0} table tbody tr td.highlightInput div input[type=text] {{\n", Name.Text);
                // A cell marked highlightInput shows its input on white. The !important beats the
                // row backgrounds above.
                sb.Append("\t\t\tbackground: #FFF !important;\n");
                sb.Append("\t\t}\n\n");

                if (ShowGridLines.Value)
                {
                    sb.AppendFormat("\t\t#div{0} .hDivBox {{\n", Name.Text);
                    sb.Append("\t\t\tmargin-left: 0px;\n");
                    sb.Append("\t\t}\n\n");

                    sb.AppendFormat("\t\t#div{0} td {{\n", Name.Text);
                    // When SpaceBetweenCells is zero or less, cells draw only top and left
                    // borders. Neighbouring cells then share single lines instead of doubling
                    // them.
                    if (SpaceBetweenCells.Value <= 0)
                    {
                        sb.Append("\t\t\tborder: 1px solid black;\n");
                        sb.Append("\t\t\tborder-bottom-width: 0px;\n\t\t\tborder-right-width: 0px;\n");
                    }
                    else
                    {
                        sb.Append("\t\t\tborder: 1px solid black;\n");
                        // With spacing, each cell keeps a full border and takes SpaceBetweenCells
                        // pixels of right margin.
                        sb.AppendFormat("\t\t\tmargin-right: {0}px;\n", SpaceBetweenCells.Value);
                    }
                    sb.Append("\t\t}\n\n");
                }

                // The body area's border is removed, leaving the outer #div border from earlier as
                // the only frame.
                sb.AppendFormat("\t\t#div{0} div.bDiv {{\n", Name.Text);
                sb.Append("\t\t\tborder: 0px !important;\n");
                sb.Append("\t\t}\n");

                // Bottom padding is forced to zero on every div inside the control.
                sb.AppendFormat("\t\t#div{0} div {{\n", Name.Text);
                sb.Append("\t\t\tpadding-bottom: 0px !important;\n");
                sb.Append("\t\t}\n");

                sb.Append("\t\t</style>\n");
                return sb.ToString();
            }
        }
    }
}
