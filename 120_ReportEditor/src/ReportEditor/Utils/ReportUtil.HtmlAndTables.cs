/*
 * Turns stored table settings into an HTML page and gathers the tables of a flow document into one
 * list. BuildHtmlDocument wraps a body HTML string in a full page whose style block holds one CSS
 * rule per table, chosen by that table's position in the TablesInfo lists. CollectTables recurses
 * through figures inside table cells, naming each table from a counter passed by reference and
 * tagging it with the shared static isLoaded flag.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Media.Animation;
using Microsoft.Win32;
using ReportEditor.Util;
using System.Windows.Documents;



namespace ReportEditor.Utils
{
    public abstract partial class ReportUtil
    {
        /// <summary>
        /// The info argument must be a TablesInfo when not null, and inheader must be a non-null
        /// string.
        /// </summary>
        private static string BuildHtmlDocument(object inheader, object info)
        {
            string str = "";

            List<string> lists = null;
            List<int> borders = null;
            if (info != null)
            {
                lists = ((TablesInfo)info).Aligns;
                borders = ((TablesInfo)info).GridLinesVisibility;
            }
            if (lists != null)
            {
                // Index i targets nth-of-type(i+1): Aligns ["Left","Center"] yields one rule,
                // margin auto on the second table, while "Left" or any unknown value adds nothing.
                for (int i = 0; i < lists.Count; i++)
                {
                    string mode = lists[i];
                    if (mode == "Right")
                    {
                        str += " table:nth-of-type(" + (i + 1) + ") { margin: auto 0 auto auto!important; } ";
                    }
                    else if (mode == "Center")
                    {
                        str += " table:nth-of-type(" + (i + 1) + ") { margin: auto!important; } ";
                    }
                }
            }
            if (borders != null)
            {
                for (int i = 0; i < borders.Count; i++)
                {
                    // A nonzero entry sets that table's border to 0px, overriding the default 1px
                    // border in the style block.
                    if (borders[i] != 0)
                        str += "table:nth-of-type(" + (i + 1) + ") { border: 0px;} ";
                }
            }

            // Converts point-sized solid borders to 1px.
            inheader = ((string)inheader).Replace("border:solid 1pt", "border:solid 1px");
            return "<!DOCTYPE html><html><head><meta charset='UTF-8'/>" +
                   "<style> table, th, td { border: 1px solid; border-collapse: collapse; } div { white-space: pre-wrap; tab-size: 15; } " + str + "</style>" +
                   "<title>QUAMELIN ValroVo</title></head><body>" + inheader + "</body> </html>";
        }

        // collect the block's table and the tables nested in its figures into the table list
        private static void CollectTables(object parent, ref List<Table> tables, ref int tableCnt)
        {
            if (parent == null)
                return;
            // The list is created here, even when parent turns out to hold no table.
            if (tables == null)
                tables = new List<Table>();

            // Only the first block is checked, and parent must be an AnchoredBlock such as a
            // Figure.
            Table table = ((AnchoredBlock)parent).Blocks.FirstBlock as Table;
            if (table == null)
                return;

            // Numbering is depth-first: an outer table becomes Table1 before its first nested
            // table becomes Table2.
            tableCnt++;
            table.Name = "Table" + tableCnt.ToString();
            // Tag gets isLoaded as it was on entry, and the flag stays true while this table's
            // cells are scanned.
            table.Tag = isLoaded;
            tables.Add(table);
            isLoaded = true;
            // Only Paragraph blocks and their Figure inlines are searched; other block kinds are
            // skipped.
            foreach (var row in table.RowGroups)
            {
                foreach (var cell in row.Rows)
                {
                    foreach (var block in cell.Cells)
                    {
                        foreach (var obj in block.Blocks)
                        {
                            if (obj is Paragraph)
                            {
                                Inline inline = null;
                                foreach (var paragraphInline in ((Paragraph)obj).Inlines)
                                {
                                    inline = paragraphInline;
                                    if (inline is Figure)
                                        CollectTables(inline as Figure, ref tables, ref tableCnt);
                                }
                            }
                        }
                    }
                }
            }
            isLoaded = false;
        }
    }
}
