/*
 * Generates the HTML markup for a tab control: an absolutely positioned outer div with class
 * ui-tabs, a ul of tab headers, and a content pane holding one empty div per tab. Each header
 * label is measured with System.Drawing to find how many header rows fit the control's width and
 * how large a uniform header cell must be. Those rows and cell sizes then set the header positions
 * and the content pane's offset. Each read of the property rebuilds SpanIds and orientationLabels,
 * so they match the last markup generated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Drawing;
using System.Windows.Documents;
using System.Web;
using ConfigSuite.AttributeHelper;

namespace Graphics.Objects
{
  public partial class GTab : AbstractGObjectWithoutAction, ICloneable
  {
    #region Propriétés

    public override string HTMLBodyCode
    {
      get
      {
        string tabId = Name.Text; 
        string tooltip = System.Net.WebUtility.HtmlEncode(GetTooltipValue());
        string html = "\t\t\t<div title='"+tooltip+"' id=\"" + tabId + "\" class=\"ui-tabs\" name=\"" + tabId + "\" style=\"position:absolute; overflow:hidden; top:" + Math.Round(Location._Top) + "px; width:" + Math.Round(Size._Width) + "px; height:" + Math.Round(Size._Height) + "px; left:" + Math.Round(Location._Left) + "px; z-index:" + ZIndex + "; background:transparent; border:1px !important; border-color:red; font-size:" + Format.Size + "px; font-family:'" + Format.Family + "', sans; font-weight:" + (Format.Bold == true ? "bold" : "normal") + "; font-style:" + (Format.Italic == true ? "italic" : "normal") + "; padding:0px;\">\n";
        html += "\t\t\t\t<ul class=\"ui-tabs-nav\" style=\"background:transparent; border:0px !important;\">";

        SpanIds = new List<string>();
        orientationLabels = new List<string>();

        //
        // Calcul de la ligne d'onglets
        //

        foreach (GTabItem item in TabConfig.ColumnsFields)
        {
          // Backslashes in the path become dashes, and a repeated id gets "1" appended until it is
          // unique, so two "a\b" paths give "a-b" and "a-b1"; orientationLabels keeps the
          // unsuffixed form.
          string ordre = item.Path.Replace("\\", "-");
          orientationLabels.Add(ordre);
          while (SpanIds.Contains(ordre))
            ordre += "1";
          SpanIds.Add(ordre);
        }

        List<double> lstWidth = new List<double>();
        List<double> lstHeight = new List<double>();
        Dictionary<String, int> tabRef = new Dictionary<string, int>();
        int current = 0;
        double width = 0, cellWidth = 0, cellHeight = 0;

        // Construction de la première ligne (position coordonnée)

        if (Format != null)
        {
          System.Drawing.Font font = new System.Drawing.Font(Format.Family, (float)Format.Size, GraphicsUnit.Point);
          // The 1x1 bitmap only supplies a Graphics object for MeasureString; nothing is drawn.
          System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(new Bitmap(1, 1));
          foreach (string str in SpanIds)
          {
            SizeF size = g.MeasureString(str, font);
            // Each label takes its measured width plus 10 px, and a new row starts when that would
            // pass the control width: with width 200 and three 90 px labels, rows are 0, 0, 1.
            if (width + size.Width + 10 > Size._Width)
            {
              current++;
              width = 0;
            }
            width += size.Width + 10;
            // Keys are the unique span ids, so Add cannot collide even when paths repeat.
            tabRef.Add(str, current);
            lstWidth.Add(size.Width + 10);
            lstHeight.Add(size.Height + 6);
            if (size.Width > cellWidth)
              cellWidth = size.Width;
            if (size.Height > cellHeight)
              cellHeight = size.Height;
          }
          // Every cell uses the widest and tallest label, with the same 10 px and 6 px padding.
          cellWidth = Math.Round(cellWidth) + 10;
          cellHeight = Math.Round(cellHeight) + 6;
        }

        // Tabs are spread evenly over the measured rows: 7 tabs with current 1 give tabsPerRow 3
        // and remainder 1.
        int remainder = TabConfig.ColumnsFields.Count % (current + 1);
        int tabsPerRow = TabConfig.ColumnsFields.Count / (current + 1);
        int col = 0;
        int row = 0;

        // Rows are reassigned by counting tabsPerRow per row; for 7 tabs and 3 per row this yields
        // 0,0,0,1,1,1,2, and row ends at the last row used.
        foreach (string key in tabRef.Keys)
        {
          if (col == tabsPerRow)
          {
            row++;
            col = 0;
          }
          tabRef[key] = row;
          col++;
        }

        //
        // Construction de la ligne d'onglets
        //

        col = 0;
        for (int i = 0; i < TabConfig.ColumnsFields.Count; i++)
        {
          GTabItem item = TabConfig.ColumnsFields[i];
          string paddingLine = "", mlString = "", spanStyle = " style=\"";

          // Horizontal layout with several rows places each header absolutely in its row and
          // column.
          if (Orientation != null && Orientation.SelectedIndex == 0 && current > 0)
          {
            string key = item.Path.Replace("\\", "-");
            // The last row's tabs are divided by remainder when the count does not split evenly.
            int divider = (tabRef[key] >= tabRef.Values.Last() && remainder != 0) ? remainder : tabsPerRow;
            // With a 300 px control and 3 tabs per row, columns are 100 px and left is 100*col + 5
            // plus col times the spacing.
            double colWidth = Math.Floor(Size._Width / divider);

            paddingLine = " position:absolute; top:" + ((tabRef[key] * cellHeight) + 5) + "px; left:" + ((col == 0 ? 5 : (colWidth * col + 5)) + col * spacing.CornerRadius) + "px; width:" + colWidth + "px; height:" + cellHeight + "px; text-align:center;";

            mlString = "width:" + (colWidth - 15) + "px;";
            spanStyle += "margin-left:-10px; ";

            col++;
            if (col == tabsPerRow)
              col = 0;
          }
          else if (Orientation != null && Orientation.SelectedIndex == 1 && cellWidth > 0)
          {
            // Vertical layout stacks headers in one column at left 5 px, each cellHeight plus the
            // spacing below the previous.
            paddingLine = " position:absolute; top:" + ((i == 0 ? 5 : (cellHeight * i + 5)) + i * spacing.CornerRadius) + "px; left:5px; width:" + cellWidth + "px; height:" + cellHeight + "px;";

            mlString = "left:0px; width:" + (cellWidth - 15) + "px; ";
          }

          spanStyle += "line-height:20px; vertical-align:middle; font-weight:" + (Format.Bold == true ? "bold" : "normal") + "\"";

          mlString += " padding:0px 12px;";

          string borderRadius;
          // Index 0 rounds the top corners, matching headers above the pane; otherwise the left
          // corners are rounded, matching headers to its left.
          if (Orientation != null && Orientation.SelectedIndex == 0)
            borderRadius = buttonCornerRadius.CornerRadius + "px " + buttonCornerRadius.CornerRadius + "px 0px 0px";
          else
            borderRadius = buttonCornerRadius.CornerRadius + "px 0px 0px " + buttonCornerRadius.CornerRadius + "px";

          // The li id drops dashes, but the anchor href keeps them so it targets the matching
          // content div written below; backslashes in header text are doubled.
          html += "\n\t\t\t\t\t<li id=\"link" + tabId + SpanIds[i].Replace("-", "") + "\" style=\"background:" + Background.GetSelectedColorHexaWithOpacity() + "; border-radius:" + borderRadius + "; border-color:#808080; margin-top:-2px; margin-right:" + (orientationCombo.SelectedIndex == 0 ? spacing.CornerRadius + 2d : 0d) + "px; margin-bottom:0px; margin-left:-2px;" + paddingLine + "\"><a href=\"#" + tabId + SpanIds[i] + "\" style=\"" + mlString + "outline:none; minHeight: 20px;\"><span id=\"span" + tabId + SpanIds[i] + "\"" + spanStyle + ">" + item.PHeader.Text.Replace("\\", "\\\\") + "</span></a></li>";
        }

        html += "\n\t\t\t\t</ul>\n";

        string overflowX = HorizontalScroll.Value ? "auto" : "hidden";
        string overflowY = VerticalScroll.Value ? "auto" : "hidden";

        // The pane starts below the header rows (cellHeight*(row+1) - 7) when horizontal or right
        // of the header column (cellWidth + 1) otherwise, with its top-left corner left square.
        html += "\t\t\t\t<div style=\"position:absolute; top:" + ((Orientation == null || Orientation.SelectedIndex == 0) ? cellHeight * (row + 1) - 7 : 0d) + "px; left:" + ((Orientation != null && Orientation.SelectedIndex != 0) ? cellWidth + 1 : 0d) + "px; bottom:5px; right:5px; z-index:-5; border:0.5px solid #808080; border-radius:0px " + buttonCornerRadius.CornerRadius + "px " + buttonCornerRadius.CornerRadius + "px " + buttonCornerRadius.CornerRadius + "px; overflow-x:" + overflowX + "; overflow-y:" + overflowY + ";" + Background.GetHTML("background", Size._Width, Size._Height, ParentDocument?.WebRelativePath) + ";\">\n";

        for (int i = 0; i < TabConfig.ColumnsFields.Count; i++)
          html += "\t\t\t\t\t<div id=\"" + tabId + SpanIds[i] + "\"></div>\n";

        html += "\t\t\t\t</div>\n\t\t\t</div>\n";

        return html;
      }
    }

    #endregion
  }
}
