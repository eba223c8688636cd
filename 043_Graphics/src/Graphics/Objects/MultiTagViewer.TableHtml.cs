/*
 * Builds the HTML template for one row of the viewer's table, with one cell per configured column
 * and placeholders such as {=INDEX=} and {=COLUMNn=VAL=} left in place for values. On first use it
 * creates the row binding list and refreshes tag bindings. For each column it builds inline styles
 * for colour, height and background, and can add dynamic-colour attributes taken from a parsed
 * expression. It puts spacer cells between columns and embeds the HTML body of the column's
 * graphic object.
 */
using App.RowModels;
using Graphics.Objects.ItemObjects;
using Graphics.Objects.Properties;
using System;

namespace Graphics.Objects
{
    public partial class MultiTagViewer : AbstractObjectWithItems, System.ICloneable, Kernel.Tag.IEventHandler, Properties.INumberOfDecimals
    {
        #region CreateTableFields

        private string BuildTableHtml()
        {
            // The rows are created lazily, and the tag bindings are refreshed only when they are
            // first created.
            if (rows == null)
            {
                rows = new MultiTagViewerBindingList(config.ColumnsFields);
                RefreshTagBindings();
            }

            string cs = "";

            cs += "<tr name=\"Line{=INDEX=}\">";

            // A 5-wide grey leading cell is emitted only when the header is shown.
            cs += ShowHeader.Value ? "<td width=\"5\" style=\"background-color: lightgrey; border: 0px; \"></td>" : "";

            // Counts the columns emitted so far, so that spacer cells go only before the second
            // and later columns.
            int b = 0;

            string p;

            foreach (var item in config.ColumnsFields)
            {

                string e;
                string f;

                e = item.Background.GetSelectedColorHexaWithOpacity();
                f = item.Foreground.GetSelectedColorHexaWithOpacity();

                double y;
                string by;
                string h;
                string l;
                string i;
                string t;
                string r;
                string u;

                // Cell content uses 90% of the row height, so a RowHeight of 30 gives 27. Commas
                // become dots because the number is formatted by culture.
                y = RowHeight.Value * 0.9;

                by = y.ToString().Replace(',', '.');

                h = " height:" + by + "px; ";
                i = @"style="" overflow: hidden; ";

                l = " color:" + f + ";";

                if (!item.Background.IsTransparentBrush)
                {
                    if (item.Background.SelectedBrush is System.Windows.Media.ImageBrush)
                    {
                        // Single quotes in the image value are escaped, and the image is sized to
                        // the column width and the reduced height.
                        l += " background:" + e.Replace("'", @"\'") + " no-repeat center;" + "background-size: " + item.Width.ToString().Replace(',', '.') + "px " + by + "px; ";
                    }
                    else
                    {
                        l += " background-color:" + e + "; ";
                    }
                }

                string m = config.ColumnsFields.IndexOf(item).ToString();
                string o = "Column" + m;

                // For example, the third column (index 2) gives the placeholder "{=COLUMN2=VAL=}".
                p = "{=" + o.ToUpper() + "=VAL=}";

                r = "";

                string s = "";

                t = "";

                if (item.Background.IsDynamic && !string.IsNullOrEmpty(item.Background.Expression.Expression))
                {
                    // An expression of "val" colours by the cell's own value, so the column
                    // placeholder becomes the tag. Any other expression is parsed, which yields
                    // the tag in t and expression text whose double quotes are escaped for the
                    // expr attribute.
                    if (item.Background.Expression.Expression != "val")
                    {
                        s = ParentDocument.Parse(item.Background.Expression.Expression, out t, false, true).TrimEnd('\n');
                        s = s.Replace("\"", @"\'");
                    }
                    else
                    {
                        t = p;
                    }

                    if (!string.IsNullOrEmpty(t))
                    {
                        string br = string.IsNullOrEmpty(s) ? "" : " expr= \"" + s + "\" ";
                        // The tag is trimmed and any trailing '$' is removed before it goes into
                        // the attribute.
                        t = t.Trim().TrimEnd('$');

                        r = " propName=\"DynColor\" tag=\"" + t + "\" " + br;
                    }
                }

                u = "";

                if (item.ColumnType == "Button")
                    u = "border: 1px solid rgba(0, 0, 0, 1);";

                // This field is reset for every column and is read by the font-style call in the
                // cell markup.
                isCheckBoxColumn = false;

                if (item.ColumnType == "CheckBox")
                    isCheckBoxColumn = true;

                // Buttons and checkboxes get a transparent background, and buttons also get a
                // solid border.
                string ch = Font.GetHTMLFontStyle(item.ColumnType == "CheckBox") + l + (item.GraphicObject is GItemButton || item.GraphicObject is GItemCheckBox ? @"background-color:rgba(0, 0, 0, 0); " + u : "");

                if (b > 0 && SpaceBetweenCells.Value > 0)
                {
                    cs += "<td width=\"" + SpaceBetweenCells.Value.ToString().Replace(',', '.') + "\" style=\"background-color:transparent; border-style:none;" + u + "\"></td>";
                }

                cs += @"<td id=""" + Name.Text + item.InternalPath + @""" name=""" + item.InternalPath + @""" class=""" + o + @""" " + r + i + Font.GetHTMLFontStyle(isCheckBoxColumn) + l +
                 @""">";

                // Newlines and tabs are stripped so that the embedded body stays on a single line.
                cs += item.GraphicObject.GetHTMLBody("1", m, p, Name.Text, item.InputEnabled, item.Width, RowHeight.Value * 0.9, h, ch, true).Replace("\n", "").Replace("\t", "");

                cs += @"</td>";

                b++;

            }

            cs += @"</tr>";

            return cs;
        }

        #endregion

        #region Overrides

        public override string HTMLToolTipPrefix => "div";

        #endregion


    }
}
