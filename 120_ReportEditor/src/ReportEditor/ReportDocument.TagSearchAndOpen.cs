/*
 * Finds tag and function-name references in the report's rich-text content and turns each hit into
 * a message entry, and also opens a report file into this document. FindTags walks the top-level
 * blocks of a RichTextBox, reaching paragraphs, runs, tables held in figures and list items. It
 * passes each matching text to SearchTags with a position and an EditorReference whose info names
 * the context. SearchTags enumerates tags line by line and sends each accepted tag to
 * AddSearchReference, which builds a positioned reference according to that info, then looks the
 * raw text up in the function library and project search helper. Open loads through the base class
 * and copies the loaded report's settings into this instance.
 */
using ConfigSuite;
using Editors;
using Kernel;
using Kernel.Logic;
using Kernel.Messages;
using Kernel.Tag;
using Memento;
using ReportEditor.Objects;
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Media;
using System.Windows.Xps.Packaging;
using WPFHelpers.Collections;

namespace ReportEditor
{
    public partial class ReportDocument : AbstractDocument, IReferencedObject
    {
        public void replaceRunMultiline(string text, string input, string replacement, System.Windows.Documents.Run oRun)
        {
            if (oRun != null && text != null && text.Contains(input))
            {
                // The cut point is the '@' in the run's own text, not the position of input within
                // text; a run without '@' is left unchanged.
                int index = oRun.Text.IndexOf('@');
                if (index >= 0)
                {
                    oRun.Text = oRun.Text.Substring(0, index) + replacement;
                    // Clearing stops at the first following inline that is not a Run, because the
                    // cast then yields null and ends the loop.
                    while (oRun != null && oRun.NextInline != null)
                    {
                        oRun = oRun.NextInline as System.Windows.Documents.Run;
                        if (oRun != null)
                        {
                            oRun.Text = String.Empty;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Appends matches to the caller's list and returns that same list. Top-level runs and
        /// lists are tagged "FDocument" with the block index as the line. Table cells inside
        /// figures are tagged "Table" with row group, row, cell and block coordinates.
        /// </summary>
        public System.Collections.Generic.List<Kernel.Messages.MessageData> FindTags(System.Windows.Controls.RichTextBox rtb, string searchEntry, System.Collections.Generic.List<Kernel.Messages.MessageData> list, bool IsCaseSensitive, bool isMatchWholeWord, bool replace)
        {
            foreach (System.Windows.Documents.Block block in rtb.Document.Blocks)
            {
                string tableCellText = "";
                if (block is System.Windows.Documents.Paragraph paragraph)
                {
                    for (int i = 0; i < paragraph.Inlines.Count; i++)
                    {
                        var inline = paragraph.Inlines.ElementAt(i);
                        if (inline is System.Windows.Documents.Run run)
                        {
                            tableCellText = run.Text;
                            // A cheap case-insensitive prefilter, whatever IsCaseSensitive says;
                            // SearchTags then applies the real case and whole-word rules. "*"
                            // skips the filter.
                            if (searchEntry == "*" || tableCellText.ToUpper().Contains(searchEntry.ToUpper()))
                            {
                                SearchTags(searchEntry, tableCellText, list, GetEditorReference("FDocument"), IsCaseSensitive, isMatchWholeWord, replace, rtb.Document.Blocks.ToList().IndexOf(block));
                            }
                        }
                        else if (inline is System.Windows.Documents.Figure figure && figure.Blocks.Count > 0 && figure.Blocks.ElementAt(0) is System.Windows.Documents.Table)
                        {
                            //The table has to be searched for blocks.
                            var table = figure.Blocks.ElementAt(0) as System.Windows.Documents.Table;
                            // Only a table that is the first block of a figure is searched; other
                            // figure content is ignored.
                            if (table != null)
                            {
                                foreach (System.Windows.Documents.TableRowGroup rowGroup in table.RowGroups)
                                {
                                    var rowGroupLine = table.RowGroups.IndexOf(rowGroup);

                                    foreach (System.Windows.Documents.TableRow row in rowGroup.Rows)
                                    {
                                        var tableRowLine = rowGroup.Rows.IndexOf(row);

                                        foreach (System.Windows.Documents.TableCell cell in row.Cells)
                                        {
                                            var tableColumnLine = row.Cells.IndexOf(cell);

                                            foreach (System.Windows.Documents.Block blk in cell.Blocks)
                                            {
                                                // Index of the block inside the cell, later passed
                                                // as TableCellInline; i, the figure's inline index
                                                // in the outer paragraph, is passed as Inline.
                                                var index = cell.Blocks.ToList().IndexOf(blk);
                                                tableCellText = "";
                                                //Check for any parapraphs on the Table
                                                if (blk is System.Windows.Documents.Paragraph par)
                                                {
                                                    for (int j = 0; j < par.Inlines.Count; j++)
                                                    {
                                                        var cellInline = par.Inlines.ElementAt(j);
                                                        if (cellInline is System.Windows.Documents.Run cellRun)
                                                        {
                                                            tableCellText = cellRun.Text;
                                                            if (searchEntry == "*" || tableCellText.ToUpper().Contains(searchEntry.ToUpper()))
                                                            {
                                                                // Column is fixed at -1 for table hits; the cell
                                                                // position travels in rowGroupLine, tableRowLine and
                                                                // tableColumnLine instead.
                                                                SearchTags(searchEntry, tableCellText, list, GetEditorReference("Table"), IsCaseSensitive, isMatchWholeWord, replace, rtb.Document.Blocks.ToList().IndexOf(block), -1, rowGroupLine, tableRowLine, tableColumnLine, i, index);
                                                            }
                                                        }
                                                    }
                                                }
                                                else if (blk is System.Windows.Documents.List List && List.ListItems.Count > 0)
                                                {
                                                    // Only the first run of the first paragraph of the
                                                    // first list item is searched; further items and
                                                    // runs are skipped.
                                                    var listItem = List.ListItems.ElementAt(0);
                                                    if (listItem != null && listItem.Blocks.Count > 0)
                                                    {
                                                        par = listItem.Blocks.FirstBlock as System.Windows.Documents.Paragraph;
                                                        if (par != null)
                                                        {
                                                            var listRun = par.Inlines.FirstInline as System.Windows.Documents.Run;
                                                            if (listRun != null)
                                                            {
                                                                tableCellText = listRun.Text;
                                                                // Unlike the paragraph path, list text is passed
                                                                // without the Contains prefilter.
                                                                SearchTags(searchEntry, tableCellText, list, GetEditorReference("Table"), IsCaseSensitive, isMatchWholeWord, replace, rtb.Document.Blocks.ToList().IndexOf(block), -1, rowGroupLine, tableRowLine, tableColumnLine, i, index);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                else if (block is System.Windows.Documents.List list_ && list_.ListItems.Count > 0)
                {
                    // A top-level list is reduced the same way as a list in a cell, to its first
                    // item's first paragraph's first run.
                    var listItem = list_.ListItems.ElementAt(0);
                    if (listItem != null && listItem.Blocks.Count > 0)
                    {
                        var par = listItem.Blocks.FirstBlock as System.Windows.Documents.Paragraph;
                        if (par != null)
                        {
                            var run = par.Inlines.FirstInline as System.Windows.Documents.Run;
                            if (run != null)
                            {
                                tableCellText = run.Text;
                                SearchTags(searchEntry, tableCellText, list, GetEditorReference("FDocument"), IsCaseSensitive, isMatchWholeWord, replace, rtb.Document.Blocks.ToList().IndexOf(block));
                            }
                        }
                    }               
                }
            }
            return list;
        }

        /// <summary>
        /// Two passes run over each text line. The first enumerates tags and filters them by the
        /// search options. The second looks the literal search text up in the function library and
        /// the project search helper. Line numbers become 1-based, falling back to the line's index
        /// in property when line is -1.
        /// </summary>
        public void SearchTags(string searchEntry, string property, System.Collections.Generic.List<Kernel.Messages.MessageData> list, EditorReference ed, bool isCaseSensitive, bool isMatchWholeWord, bool toReplace, int line = -1, int column = -1, int rowGroup = -1, int tableLine = -1, int tableColumn = -1, int Inline = -1, int TableCellInline = -1)
        {
            // Splitting on '\n' and then dropping '\r' handles both "\n" and "\r\n" endings.
            System.Collections.Generic.List<string> lines = property.Split('\n').ToList();

            for (int i = 0; i < lines.Count; i++) { lines[i] = lines[i].Replace("\r", ""); }

            // Running hit counter shared with AddSearchReference by ref. It starts at 0 for each
            // call, so FDocument hits are numbered 1, 2, 3 across all lines of one text.
            int pos = 0;

            foreach (string s in lines)
            {
                Kernel.Tag.TagEnumerator te = new Kernel.Tag.TagEnumerator(s, null);
                while (te.MoveNext())
                {
                    var tagFull = "";
                    var tagSe = "";
                    var tagSeF = "";

                    // When case-insensitive, both the tag and the entry are upper-cased, so
                    // "@temp" matches "@TEMP".
                    if (isCaseSensitive)
                    {
                        tagFull = te.Current.TagFull;
                        tagSe = searchEntry;
                        tagSeF = tagSe;
                    }
                    else
                    {
                        tagFull = te.Current.TagFull.ToUpper();
                        tagSe = searchEntry.ToUpper();
                        tagSeF = tagSe.ToUpper();
                    }

                    // Square brackets are escaped so they act as literal characters in the regex
                    // built below, e.g. "ARR[1]" becomes "ARR\[1\]".
                    if (tagSeF.Contains('['))
                    {
                        tagSeF = tagSeF.Replace('['.ToString(), "\\[");
                    }

                    if (tagSeF.Contains(']'))
                    {
                        tagSeF = tagSeF.Replace(']'.ToString(), "\\]");
                    }

                    if (toReplace)
                    {
                        // Replace mode accepts a tag only where '@' plus the entry forms a whole
                        // word inside the tag text; each such match adds one reference.
                        foreach (Match m in Regex.Matches(tagFull, "@" + "\\b" + tagSeF + "\\b"))
                        {
                            if (m.Value.Contains(tagSe))
                            {
                                AddSearchReference(ed, list, te, lines, tagFull, searchEntry, s, line, rowGroup, ref pos, tableLine, tableColumn, Inline, TableCellInline);
                            }
                        }
                    }
                    else
                    {
                        // Outside replace mode one leading '@' is stripped from both sides, so
                        // "@Level" and "Level" compare the same.
                        if (tagFull.StartsWith('@'.ToString()))
                        {
                            tagFull = tagFull.Substring(1);
                        }

                        if (tagSe.StartsWith('@'.ToString()))
                        {
                            tagSe = tagSe.Substring(1);
                        }

                        // Whole-word mode needs exact equality after stripping; "*" accepts every
                        // tag.
                        if (isMatchWholeWord)
                        {
                            if ((tagFull.Equals(tagSe)) || (searchEntry == "*"))
                            {
                                AddSearchReference(ed, list, te, lines, tagFull, searchEntry, s, line, rowGroup, ref pos, tableLine, tableColumn, Inline, TableCellInline);
                            }
                        }
                        else
                        {
                            // Reached only when the entry still starts with '@' after one was
                            // stripped; that branch uses a prefix match, while the other uses a
                            // substring match.
                            if (tagSe.StartsWith('@'.ToString())) // search in values
                            {
                                tagSe = tagSe.Substring(1);
                                if (tagFull.StartsWith(tagSe) || (searchEntry == "@*"))
                                {
                                    AddSearchReference(ed, list, te, lines, tagFull, searchEntry, s, line, rowGroup, ref pos, tableLine, tableColumn, Inline, TableCellInline);
                                }
                            }
                            else // search in tags
                            {
                                if (tagFull.Contains(tagSe) || (searchEntry == "*"))
                                {
                                    AddSearchReference(ed, list, te, lines, tagFull, searchEntry, s, line, rowGroup, ref pos, tableLine, tableColumn, Inline, TableCellInline);
                                }
                            }
                        }
                    }
                }

                te.Dispose();
                te = null;


                // A dot in the entry switches the lookup below to "Key.Value" form against the
                // dictionaries' value lists.
                bool notContainsDot = true;
                var tagSE = searchEntry;
                if (tagSE.Contains("."))
                {
                    notContainsDot = false;
                }

                // Arguments are cut off, so "Sum(a, b)" is searched as "Sum".
                tagSE = tagSE.Trim();
                if (tagSE.Contains("("))
                {
                    tagSE = tagSE.Remove(tagSE.IndexOf("("));
                }

                int pos2 = s.IndexOf(tagSE);
                // Each occurrence of the trimmed entry in the line is checked; entries containing
                // '@' skip this pass entirely.
                while ((pos2 >= 0) && (!tagSE.Contains('@')))
                {
                    var searchTagss = tagSE;
                    if (notContainsDot)
                    {
                        for (int i = pos2; i < s.Length; i++)
                        {
                            if (!Regex.IsMatch(s[i].ToString(), @"^[a-zA-Z]+$"))
                            {
                                break;
                            }
                            searchTagss.Insert(searchTagss.Length, s[i].ToString());
                        }
                    }

                    var IsInList = false;
                    if (notContainsDot)
                    {
                        foreach (string tagNotUsed in Kernel.Helpers.PHIFunctionLibraryHelper.PHIFunctionLibraryDictionary.Keys)
                        {
                            // Case-insensitive mode lower-cases both sides; the first equal
                            // library key adds one reference and ends the library scan.
                            if ((isCaseSensitive ? tagNotUsed : tagNotUsed.ToLower()) == (isCaseSensitive ? (isMatchWholeWord ? tagSE : searchTagss) : (isMatchWholeWord ? tagSE : searchTagss).ToLower()))
                            {
                                // lines.IndexOf(s) returns the first line with identical text, so
                                // repeated identical lines all report that first line's number.
                                list.Add(this.CreateTagReference(tagNotUsed, new ReportEditorReference(lines.IndexOf(s) + 1, pos2 + 1, searchEntry.Length, tagNotUsed, pos, ed.GetReferenceInfo())));
                                IsInList = true;
                                break;
                            }
                        }

                        // The project search helper is consulted only when the function library
                        // had no match for this occurrence.
                        if (!IsInList)
                        {
                            foreach (string tagNotUsed in ConfigSuite.ProjectSettings.ProjectSettingsHandler.SearchHelper.Keys)
                            {
                                if ((isCaseSensitive ? tagNotUsed : tagNotUsed.ToLower()) == (isCaseSensitive ? (isMatchWholeWord ? tagSE : searchTagss) : (isMatchWholeWord ? tagSE : searchTagss).ToLower()))
                                {
                                    list.Add(this.CreateTagReference(tagNotUsed, new ReportEditorReference(lines.IndexOf(s) + 1, pos2 + 1, searchEntry.Length, tagNotUsed, pos, ed.GetReferenceInfo())));
                                    break;
                                }
                            }
                        }
                    }
                    else
                    {
                        // In dot mode the first library key that the entry starts with is chosen.
                        // Its values are tried as "Key.Value" with case-sensitive Equals, whatever
                        // isCaseSensitive says.
                        foreach (string tagNotUsed in Kernel.Helpers.PHIFunctionLibraryHelper.PHIFunctionLibraryDictionary.Keys)
                        {
                            if (tagSE.StartsWith(tagNotUsed))
                            {
                                var values = new System.Collections.Generic.List<string>();
                                Kernel.Helpers.PHIFunctionLibraryHelper.PHIFunctionLibraryDictionary.TryGetValue(tagNotUsed, out values);
                                foreach (string value in values)
                                {
                                    if ((tagNotUsed + "." + value).Equals((isMatchWholeWord ? tagSE : searchTagss)))
                                    {
                                        list.Add(this.CreateTagReference(tagNotUsed + "." + value, new ReportEditorReference(lines.IndexOf(s) + 1, pos2 + 1, searchEntry.Length, tagNotUsed, pos, ed.GetReferenceInfo())));
                                        IsInList = true;
                                        break;
                                    }
                                }
                                // Only the first prefixing key is examined, whether or not one of
                                // its values matched.
                                break;
                            }
                        }

                        if (!IsInList)
                        {
                            foreach (string tagUsed in ConfigSuite.ProjectSettings.ProjectSettingsHandler.SearchHelper.Keys)
                            {
                                if (tagSE.StartsWith(tagUsed))
                                {
                                    var values = new System.Collections.Generic.List<string>();
                                    ConfigSuite.ProjectSettings.ProjectSettingsHandler.SearchHelper.TryGetValue(tagUsed, out values);
                                    foreach (string value in values)
                                    {
                                        if ((tagUsed + "." + value).Equals((isMatchWholeWord ? tagSE : searchTagss)))
                                        {
                                            list.Add(this.CreateTagReference(tagUsed + "." + value, new ReportEditorReference(lines.IndexOf(s) + 1, pos2 + 1, searchEntry.Length, tagUsed, pos, ed.GetReferenceInfo())));
                                            break;
                                        }
                                    }
                                    break;
                                }
                            }
                        }
                    }

                    // Searching again from pos2 + 1 finds overlapping and later occurrences in the
                    // same line.
                    pos2 = s.IndexOf(tagSE, pos2 + 1);
                }
            }
        }

        /// <summary>
        /// Builds one reference in a shape chosen by the reference info. Plain document hits get
        /// 1-based line and column plus the running counter. "Trigger" and "Enable" hits get line
        /// -1 and an unshifted position. Any info containing "Table" gets the full table
        /// coordinates.
        /// </summary>
        private void AddSearchReference(Kernel.Messages.EditorReference reference, System.Collections.Generic.List<Kernel.Messages.MessageData> list, Kernel.Tag.TagEnumerator enumerator, System.Collections.Generic.List<string> lines, string tag, string searchEntry, string lineText, int line, int rowGroup, ref int pos, int tableLine, int tableColumn, int Inline, int TableCellInline)
        {
            if (reference.GetReferenceInfo() != "Trigger" && reference.GetReferenceInfo() != "Enable" && !(reference.GetReferenceInfo().Contains("Table")))
            {
                // Keeps the counter at 1 or more before use, since the Trigger/Enable branch below
                // can push it below 1.
                if (pos < 1) { pos = 1; }
                list.Add(this.CreateTagReference(enumerator.Current.TagFull, new ReportEditorReference((line != -1 ? line : lines.IndexOf(lineText)) + 1, enumerator.Current.Position + 1, searchEntry.Length, tag, pos, reference.GetReferenceInfo())));
                pos++;
            }
            else if (!(reference.GetReferenceInfo().Contains("Table")))
            {
                // Here the position is not shifted to 1-based and the length is one longer than
                // the entry, with the counter moving down instead of up.
                list.Add(this.CreateTagReference(enumerator.Current.TagFull, new ReportEditorReference(-1, enumerator.Current.Position, searchEntry.Length + 1, tag, reference.GetReferenceInfo())));
                pos--;
            }
            else
            {
                // Table references carry rowGroup, row, column, Inline and TableCellInline but no
                // running counter.
                list.Add(this.CreateTagReference(enumerator.Current.TagFull, new ReportEditorReference((line != -1 ? line : lines.IndexOf(lineText)) + 1, enumerator.Current.Position + 1, rowGroup, searchEntry.Length, tableLine, tableColumn, Inline, TableCellInline, tag, reference.GetReferenceInfo())));
            }
        }

        /// <summary>
        /// The parameterless reference carries no info; the overload below stores an info string,
        /// such as "FDocument" or "Table", that AddSearchReference branches on.
        /// </summary>
        public override EditorReference GetEditorReference()
        {
            return new ReportEditorReference();
        }

        public EditorReference GetEditorReference(string info)
        {
            return new ReportEditorReference(info);
        }
        public Brush FontColor
        {
            get { return fontBrush; }
            set
            {
                // Change notifications fire only when the value differs by !=, and
                // SetChanging/SetChanged bracket the assignment so observers see the state before
                // and after.
                if (value != this.fontBrush)
                {
                    SetChanging("FontColor");
                    this.fontBrush = value;
                    SetChanged("FontColor");
                }
            }
        }

        /// <summary>
        /// Returns this document filled from the file, or null when the base loader yields no
        /// ReportDocument or throws.
        /// </summary>
        public override IDocument Open(string path)
        {
            try
            {
                // The base loader builds a separate ReportDocument; its state is copied field by
                // field onto this instance, which is what callers receive.
                if (base.Open(path) is ReportDocument report)
                {
                    EngineeringPassword = report.EngineeringPassword;
                    Action = report.Action;
                    Path = report.Path;
                    PageSize = report.PageSize;
                    FileName = report.FileName;
                    Orientation = report.Orientation;
                    Trigger = report.Trigger;
                    Output = report.Output;
                    EPHC = report.EPHC;
                    // The cast reaches the editor declared on AbstractDocument rather than any
                    // editor member on ReportDocument.
                    base.Editor = ((AbstractDocument)report).Editor;
                    HasFile = report._hasFile;
                    Enable = report.Enable;
                    IsRelativePath = report.IsRelativePath;
                    FDocument = report.FDocument;
                    enableLogicExpr = report.EnableLogic;
                    Charts = report.Charts;
                    DataGrids = report.DataGrids;
                    Images = report.Images;

                    // A file without printer settings gets a fresh ReportPrinterSettings, so
                    // RPrinterSettings is never left null after a successful open.
                    if (report.RPrinterSettings != null)
                    {
                        RPrinterSettings = report.RPrinterSettings;
                    }
                    else
                    {
                        RPrinterSettings = new ReportPrinterSettings();
                    }
                    // Every loaded chart has its title, size and size height and width tags marked
                    // with IsCommonPropertyEqual set to true.
                    if (report.Charts != null)
                    {
                        foreach (var c in report.Charts)
                        {
                            c.Title.IsCommonPropertyEqual = true;
                            c.Size.IsCommonPropertyEqual = true;
                            c.Size._HeightTag.IsCommonPropertyEqual = true;
                            c.Size._WidthTag.IsCommonPropertyEqual = true;
                        }
                    }

                    return this;
                }
                else
                {
                    // A result of another document type is treated as a failed open.
                    return null;
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged as errors with the document name and reported to the
                // caller only through the null return.
                Kernel.Helpers.Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, new MessageData(ex, Name));
                return null;
            }
        }
    }
}
