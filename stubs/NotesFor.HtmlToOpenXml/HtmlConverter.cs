// Stand-in for NotesFor.HtmlToOpenXml's HtmlConverter: turns html into WordprocessingML body
// elements. Kept to what the report engine needs: each html block (paragraph, heading, div, line
// break) becomes a paragraph of its text, bold/italic/underline runs keep their style, and each
// <table> becomes a table of its rows and cells. Other styling is dropped.
using System.Collections.Generic;
using System.Net;
using System.Text.RegularExpressions;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;

namespace NotesFor.HtmlToOpenXml
{
    public class HtmlConverter
    {
        public HtmlConverter(MainDocumentPart mainPart)
        {
        }

        public IList<OpenXmlCompositeElement> Parse(string html)
        {
            var result = new List<OpenXmlCompositeElement>();
            html = Regex.Replace(html ?? "", @"<(head|style|script)\b.*?</\1>", "", RegexOptions.Singleline | RegexOptions.IgnoreCase);
            int pos = 0;
            foreach (Match table in Regex.Matches(html, @"<table\b.*?</table>", RegexOptions.Singleline | RegexOptions.IgnoreCase))
            {
                AddParagraphs(html.Substring(pos, table.Index - pos), result);
                result.Add(ParseTable(table.Value));
                pos = table.Index + table.Length;
            }
            AddParagraphs(html.Substring(pos), result);
            return result;
        }

        private static Table ParseTable(string html)
        {
            var table = new Table(new TableProperties(new TableBorders(
                new TopBorder { Val = BorderValues.Single, Size = 4 }, new BottomBorder { Val = BorderValues.Single, Size = 4 },
                new LeftBorder { Val = BorderValues.Single, Size = 4 }, new RightBorder { Val = BorderValues.Single, Size = 4 },
                new InsideHorizontalBorder { Val = BorderValues.Single, Size = 4 }, new InsideVerticalBorder { Val = BorderValues.Single, Size = 4 })));
            foreach (Match row in Regex.Matches(html, @"<tr\b.*?</tr>", RegexOptions.Singleline | RegexOptions.IgnoreCase))
            {
                var tableRow = new TableRow();
                foreach (Match cell in Regex.Matches(row.Value, @"<t([dh])\b[^>]*>(.*?)</t\1>", RegexOptions.Singleline | RegexOptions.IgnoreCase))
                    tableRow.Append(new TableCell(BuildParagraph(cell.Groups[2].Value)));
                table.Append(tableRow);
            }
            return table;
        }

        private static void AddParagraphs(string html, List<OpenXmlCompositeElement> result)
        {
            foreach (var block in Regex.Split(html, @"<br\s*/?>|</?(?:p|div|h[1-6]|li|ul|ol|body|html)\b[^>]*>", RegexOptions.IgnoreCase))
            {
                if (WebUtility.HtmlDecode(Regex.Replace(block, @"<[^>]*>", "")).Trim().Length > 0)
                    result.Add(BuildParagraph(block));
            }
        }

        /// <summary>One paragraph of the inline html: a run per text piece, styled by the open b/i/u tags.</summary>
        private static Paragraph BuildParagraph(string html)
        {
            var paragraph = new Paragraph();
            bool bold = false, italic = false, underline = false;
            foreach (Match part in Regex.Matches(html, @"<(/?)(\w+)[^>]*>|[^<]+"))
            {
                if (part.Value.StartsWith("<"))
                {
                    bool open = part.Groups[1].Value.Length == 0;
                    switch (part.Groups[2].Value.ToLowerInvariant())
                    {
                        case "b": case "strong": bold = open; break;
                        case "i": case "em": italic = open; break;
                        case "u": underline = open; break;
                    }
                    continue;
                }
                var text = WebUtility.HtmlDecode(part.Value).Replace('\u00A0', ' ');
                if (text.Length == 0) continue;
                var run = new Run();
                if (bold || italic || underline)
                {
                    var properties = new RunProperties();
                    if (bold) properties.Append(new Bold());
                    if (italic) properties.Append(new Italic());
                    if (underline) properties.Append(new Underline { Val = UnderlineValues.Single });
                    run.Append(properties);
                }
                run.Append(new Text(text) { Space = SpaceProcessingModeValues.Preserve });
                paragraph.Append(run);
            }
            return paragraph;
        }
    }
}
