/*
 * Builds the HTML for an alarm table widget: a style block for the page head and an absolutely
 * positioned regular-table element for the body. HTMLHeadCode adds CSS rules after whatever the
 * base class emits. Every rule is scoped by the object's Name.Text and covers cell font,
 * alarm-state colours, row striping, per-column widths and header appearance. The alarm type's
 * selected index decides which optional rules appear. Both column loops read the same
 * GridConfig.ColumnsFields list, so the width classes and the header widths stay in step.
 * HTMLBodyCode emits the empty, sized container, and HTMLHeadScript returns the base value
 * unchanged.
 */
using Graphics.Objects.Properties;
using Kernel.Tag;
using System;
using System.Text;

namespace Graphics.Objects
{
    public partial class GAlarm : AbstractGObjectWithoutAction, ICloneable, IEventHandler
    {
        #region Render

        /// <summary>
        /// Selectors use Name.Text either as an id (#name) or as a class prefix (.name-...), so
        /// several alarms on one page each get their own rules.
        /// </summary>
        public override String HTMLHeadCode
        {
            get
            {
                // Seeding the builder with base.HTMLHeadCode keeps the base class's head markup
                // ahead of this style block.
                StringBuilder sb = new StringBuilder(base.HTMLHeadCode);

                //portion of css
                sb.Append("\t\t<style type='text/css'>\n");
                sb.AppendFormat("\t\t#{0} td {{\n", Name.Text);
                sb.AppendFormat("\t\t\tfont-size: {0}px;\n", Font.Size);
                sb.AppendFormat("\t\t\tfont-family: {0}, sans;\n", Font.Family);
                
                // If the property is nullable, comparing with true treats null as false.
                bool bold = Font.Bold == true;

                if (bold)
                {
                    sb.Append("\t\t\tfont-weight: bold;\n");
                }

                bool italic = Font.Italic == true;

                if(italic)
                {
                    sb.Append("\t\t\tfont-style: italic;\n");
                }

                // Grid lines become a 1px black border on each data cell, and the same flag adds
                // it to header cells further down.
                if (ShowGridLines2.Value)
                {
                    sb.Append("\t\t\tborder: 1px solid black;\n");
                }

                sb.Append("\t\t}\n\n");

                // The event colour class is emitted only when the selected alarm type index is 2.
                if (alarmConfiguration.AlarmType.SelectedIndex == 2)
                {
                    sb.AppendFormat("\t\t.{0}-event-color {{\n", Name.Text);
                    sb.AppendFormat("\t\t\tcolor: {0};\n", EventBrush.GetSelectedColorHexaWithOpacity());
                    sb.Append("\t\t}\n\n");
                }

                // The active, acknowledged and returned classes are emitted for every alarm type,
                // each using its brush colour with opacity included.
                sb.AppendFormat("\t\t.{0}-activate-color {{\n", Name.Text);
                sb.AppendFormat("\t\t\tcolor: {0};\n", ActiveUnackBrush.GetSelectedColorHexaWithOpacity());
                sb.Append("\t\t}\n\n");

                sb.AppendFormat("\t\t.{0}-acknowledge-color {{\n", Name.Text);
                sb.AppendFormat("\t\t\tcolor: {0};\n", ActiveAckBrush.GetSelectedColorHexaWithOpacity());
                sb.Append("\t\t}\n\n");

                sb.AppendFormat("\t\t.{0}-returned-color {{\n", Name.Text);
                sb.AppendFormat("\t\t\tcolor: {0};\n", ReturnedUnackBrush.GetSelectedColorHexaWithOpacity());
                sb.Append("\t\t}\n\n");

                // Index 3 replaces the selected-line highlight with a class that hides rows. Every
                // other index gets the highlight, and !important lets it override the striped row
                // backgrounds defined below.
                if (alarmConfiguration.AlarmType.SelectedIndex != 3)
                {
                    sb.AppendFormat("\t\t.{0}-selected-line-color {{\n", Name.Text);
                    sb.AppendFormat("\t\t\tbackground: {0} !important;\n", SelectedLineStyle.GetSelectedColorHexaWithOpacity());
                    sb.Append("\t\t}\n\n");
                }
                else
                {
                    sb.AppendFormat("\t\t.{0}-row-invisible {{\n", Name.Text);
                    sb.Append("\t\t\tdisplay: none;\n");
                    sb.Append("\t\t}\n\n");
                }

                // nth-child counts from 1, so the first row is odd and takes LineStyle, while the
                // second takes AlternatedLineStyle.
                sb.AppendFormat("\t\t#{0} tr:nth-child(odd) td {{\n", Name.Text);
                sb.AppendFormat("\t\t\tbackground: {0};\n", LineStyle.GetSelectedColorHexaWithOpacity());
                sb.Append("\t\t}\n\n");

                sb.AppendFormat("\t\t#{0} tr:nth-child(even) td {{\n", Name.Text);
                sb.AppendFormat("\t\t\tbackground: {0};\n", AlternatedLineStyle.GetSelectedColorHexaWithOpacity());

                bool italic2 = Font.Italic == true;
                if (italic2)
                {
                    sb.Append("\t\t\tfont-style: italic;\n");
                }

                sb.Append("\t\t}\n\n");

                // Classes are zero-based: with three columns they run from name-columnWidth0 to
                // name-columnWidth2. Setting width, max-width and min-width to one value pins the
                // column at item.Width pixels.
                for (int i = 0; i < alarmConfiguration.GridConfig.ColumnsFields.Count; i++)
                {                    
                    GAlarmPropItem item = alarmConfiguration.GridConfig.ColumnsFields[i];

                    sb.AppendFormat("\t\t.{0}-columnWidth{1} {{\n", Name.Text, i);
                    sb.AppendFormat("\t\t\twidth: {0}px;\n", item.Width);
                    sb.AppendFormat("\t\t\tmax-width: {0}px;\n", item.Width);
                    sb.AppendFormat("\t\t\tmin-width: {0}px;\n", item.Width);
                    sb.AppendFormat("\t\t\ttext-align: {0};\n", item.GetHtmlHorizontalAlign());

                    sb.Append("\t\t}\n\n");
                    
                }

                // With the Material Icons font loaded, the ligature text in content renders as an
                // arrow glyph after the sorted header.
                sb.AppendFormat("\t\t.{0}-header-sort-asc:after {{\n", Name.Text);
                sb.Append("\t\t\tfont-family: 'Material Icons';\n");
                sb.Append("\t\t\tcontent: 'arrow_upward';\n");
                sb.Append("\t\t\tfont-size: 10px;;\n");
                sb.Append("\t\t}\n\n");

                sb.AppendFormat("\t\t.{0}-header-sort-desc:after {{\n", Name.Text);
                sb.Append("\t\t\tfont-family: 'Material Icons';\n");
                sb.Append("\t\t\tcontent: 'arrow_downward';\n");
                sb.Append("\t\t\tfont-size: 10px;;\n");
                sb.Append("\t\t}\n\n");

                // Header cells repeat the data cells' font and border rules and add their own
                // background and foreground colours.
                sb.AppendFormat("\t\t#{0} th {{\n", Name.Text);
                sb.AppendFormat("\t\t\tbackground: {0};\n", HeaderBackground.GetSelectedColorHexaWithOpacity());
                sb.AppendFormat("\t\t\tcolor: {0};\n", HeaderForeground.GetSelectedColorHexaWithOpacity());
                sb.AppendFormat("\t\t\tfont-size: {0}px;\n", Font.Size);
                sb.AppendFormat("\t\t\tfont-family: {0}, sans;\n", Font.Family);
                bool bold2 = Font.Bold == true;

                if (bold2)
                {
                    sb.Append("\t\t\tfont-weight: bold;\n");
                }

                bool italic3 = Font.Italic == true;

                if (italic3)
                {
                    sb.Append("\t\t\tfont-style: italic;\n");
                }

                if (ShowGridLines2.Value)
                {
                    sb.Append("\t\t\tborder: 1px solid black;\n");
                }

                sb.Append("\t\t}\n\n");

                for (int i = 0; i < alarmConfiguration.GridConfig.ColumnsFields.Count; i++)
                {
                    GAlarmPropItem item = alarmConfiguration.GridConfig.ColumnsFields[i];

                    // th:nth-child is 1-based, hence i + 1: the width of column 0 lands on the
                    // first header cell.
                    sb.AppendFormat("\t\t#{0} th:nth-child({1}) {{\n", Name.Text, i + 1);
                    sb.AppendFormat("\t\t\twidth: {0}px;\n", item.Width);
                    sb.AppendFormat("\t\t\tmax-width: {0}px;\n", item.Width);
                    sb.AppendFormat("\t\t\tmin-width: {0}px;\n", item.Width);
                    sb.AppendFormat("\t\t\ttext-align: {0};\n", item.GetHtmlHorizontalAlign());

                    sb.Append("\t\t}\n\n");
                }

                sb.Append("\t\t</style>\n");

                return sb.ToString();
            }
        }

        public override string HTMLHeadScript
        {
            get
            {
                // Adds nothing of its own; the base script is returned unchanged.
                return base.HTMLHeadScript;
            }
        }

        public override string HTMLBodyCode
        {
            get
            {
                // Twelve pixels are taken off the rounded size. For example, a width of 200.5
                // rounds to 200, because Math.Round sends halves to the even number, giving 188px.
                int width = (int)Math.Round(Size._Width, 0) - 12;
                int height = (int)Math.Round(Size._Height, 0) - 12;
                string bgColor = backgroundBrush.GetSelectedColorHexaWithOpacity();
                string _sToolTip = System.Net.WebUtility.HtmlEncode(GetTooltipValue());

                string sRender = "";
                // Top and left are truncated by the cast while the size is rounded, so a
                // fractional position drops its fraction. The tooltip is HTML-encoded before it
                // is inserted inside single quotes.
                sRender = $"\t\t\t<regular-table id=\"{Name.Text}\" name=\"div{Name.Text}\" " +
                        $"style=\"position:absolute; background-color: {bgColor}; " +
                        $"top:{(Int32)Location._Top}px; left:{(Int32)Location._Left}px; z-index: {ZIndex};" +
                        $"width:{width}px;height: {height}px;border: 1px solid black;\"  title='{_sToolTip}'>\n";
                // The element is closed at once with no children, so this markup supplies only the
                // positioned, sized container.
                sRender += "\t\t\t</regular-table>\n\n";

                return sRender;
            }
        }

        #endregion Render
    }
}
