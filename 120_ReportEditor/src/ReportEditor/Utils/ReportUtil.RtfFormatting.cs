/*
 * Rewrites an RTF document held as a string, one pass per method. The passes add alignment and
 * positioning keywords to table rows, insert page size and margin keywords, and turn $R3BLAC0…$
 * marker tokens into backslashes, spaces, and color and font table indices, adding any missing
 * table entries. Two smaller passes widen the indent of numbered paragraphs and swap one bullet
 * escape for a keyword. Each method takes the text as object, casts it to string and returns the
 * rewritten string, and none of them keeps state between calls.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ReportEditor.Utils
{
    public abstract partial class ReportUtil
    {
        /// <summary>
        /// Splits the text into alternating non-row and row segments so that alignment changes
        /// touch only row text. Aligns is indexed by row, not by table: the third row found uses
        /// Aligns[2].
        /// </summary>
        static string ApplyTableAlignment(object o, ReportInfo reportInfo)
        {
            int i = ((string)o).IndexOf("\\trowd");
            if (i == -1) return (string)o;

            string s = "";
            List<string> ls = new();
            string rowData;

            // Parallel to ls: true marks a segment that is one complete row.
            List<bool> completeTable = new();

            string rest = (string)o;
            while (i != -1)
            {
                // A row must end with \row}} plus CRLF followed by "{" or "}"; if neither follows,
                // j is -1 and the rest is kept as non-table text.
                int j = rest.IndexOf(@"\row}}" + "\r\n" + @"{");
                if (j == -1) j = rest.IndexOf(@"\row}}" + "\r\n" + @"}");
                if (j == -1) break;
                // A row runs from \trowd through \row}} and its CRLF, and the text before it is
                // stored as a non-row segment.
                rowData = rest.Substring(i, j + (@"\row}}" + "\r\n").Length - i);
                ls.Add(rest.Substring(0, i));
                completeTable.Add(false);
                ls.Add(rowData);
                completeTable.Add(true);
                rest = rest.Substring(j + (@"\row}}" + "\r\n").Length);
                i = rest.IndexOf("\\trowd");
            }
            // Whatever follows the last complete row is kept as non-row text; if no row terminator
            // was found, this is the whole input.
            ls.Add(rest);
            completeTable.Add(false);

            string align = "";
            if (reportInfo.tablesInfo != null && reportInfo.tablesInfo.Aligns.Count > 0)
            {
                int rowIndex = 0;
                for (int k = 0; k < ls.Count; k++)
                {
                    if (completeTable[k])
                    {
                        // Rows marked "Left", and rows past the end of Aligns, keep \trql.
                        // "Center" becomes \trqc and "Right" becomes \trqr.
                        if (reportInfo.tablesInfo.Aligns.Count > rowIndex && reportInfo.tablesInfo.Aligns[rowIndex] != "Left")
                        {
                            if (reportInfo.tablesInfo.Aligns[rowIndex] == "Center")
                                align = "\\trqc";
                            else if (reportInfo.tablesInfo.Aligns[rowIndex] == "Right")
                                align = "\\trqr";
                            ls[k] = ls[k].Replace("\\trql", align);
                        }
                        rowIndex++;
                    }
                }
            }

            foreach (string str in ls)
                s += str;

            // Runs after the segments are joined again, so every \trowd gets these keywords,
            // including ones in rows without a terminator.
            s = s.Replace(@"\trowd", @"\trowd\tpvpara\tposy0\tdfrmtxtLeft180\tdfrmtxtRight180");

            return s;
        }

        /// <summary>
        /// Picks page size keywords by orientation and setNormalMargins, then inserts them with the
        /// margin keywords just before the first \loch\hich. Without that marker the text comes
        /// back unchanged.
        /// </summary>
        static string SetPageLayout(object o, bool isPortrate, bool setNormalMargins)
        {
            string pageSizeStr;
            if (isPortrate)
            {
                if (setNormalMargins) pageSizeStr = "\\paperw11906\\paperh16838"; else pageSizeStr = " \\paperw12242\\paperh15842";
            }
            else
            {
                if (setNormalMargins) pageSizeStr = "\\landscape\\paperw16840\\paperh11907"; else pageSizeStr = " \\landscape\\paperw15840\\paperh12240";
            }

            string margins;
            if (setNormalMargins) margins = "\\margl40\\margr40\\margt40\\margb40 "; else margins = "\\margl40\\margr40\\margt40\\margb40 ";

            string always;
            if(isPortrate) always = pageSizeStr + margins; else always = pageSizeStr + margins;
            var index = ((string)o).IndexOf(@"\loch\hich");
            if (index != -1)
            {
                o = ((string)o).Insert(index, always);
                return ((string)o);
            }
            else
            {
                return (string)o;
            }
        }

        static string ResolveRtfFontTable(object o)
        {
            // The space markers are replaced before the backslash markers. A space in front of any
            // marker starting with $R3BLAC0HERE is dropped.
            o = ((string)o).Replace("$R3BLAC0SPACEHERE$ }", " }").Replace("$R3BLAC0SPACEHERE$", " ");
            o = ((string)o).Replace(" $R3BLAC0HERE", "$R3BLAC0HERE").Replace("$R3BLAC0HERE$", "\\").Replace("$R3BLAC0HEREEND$", "\\");
            // This three-step swap leaves each font end marker followed by exactly one space. A
            // marker that already has a space is not given a second one, and a marker directly
            // followed by text gets a space inserted.
            o = ((string)o).Replace("$R3BLAC0HEREFFEND$ ", "$R3BLAC0HEREFFENDWITHOUTSPACE$ ").Replace("$R3BLAC0HEREFFEND$", "$R3BLAC0HEREFFEND$ ").Replace("$R3BLAC0HEREFFENDWITHOUTSPACE$", "$R3BLAC0HEREFFEND$");

            // Removes each group whose text ends in "\ltrch  }", cutting from the nearest "{"
            // before it to the next "}". The search resumes where the removed group began.
            int ltrch = ((string)o).IndexOf(@"\ltrch  }");
            while (ltrch >= 0)
            {
                int space = ((string)o).Substring(0, ltrch).LastIndexOf(@"{");
                if (space >= 0)
                {
                    int close = ((string)o).IndexOf(@"}", ltrch);
                    o = ((string)o).Remove(space, close - space + 1);
                }
                ltrch = ((string)o).IndexOf(@"\ltrch  }", space >= 0 ? space : ltrch + 5);
            }

            int start;
            int end;
            if (((string)o).Contains(@"\colortbl"))
            {
                int startIndex = ((string)o).IndexOf(@"\colortbl");
                int endIndex = ((string)o).IndexOf(@";}", ((string)o).IndexOf(@"\colortbl"));
                // For example, "\colortbl;\red0\green0\blue0;}" splits into ["",
                // "\red0\green0\blue0"], so black has index 1.
                string[] colorList = ((string)o).Substring(startIndex + 9, endIndex - (startIndex + 9)).Split(';');

                start = 0;
                while (start < colorList.Length)
                {
                    // A color marker wraps the color spec with its backslashes doubled. A marker
                    // whose spec is already in the table becomes that entry's index.
                    o = ((string)o).Replace(@"$R3BLAC0HEREFG$" + colorList[start].Replace(@"\", @"\\") + @"$R3BLAC0HEREFGEND$", start.ToString());
                    start++;
                }

                // For a color not in the table, the spec is inserted before the first "}" after
                // \colortbl. Every marker for that spec then becomes the new last index.
                start = ((string)o).IndexOf(@"$R3BLAC0HEREFG$");
                while (start >= 0)
                {
                    end = ((string)o).IndexOf(@"$R3BLAC0HEREFGEND$", start);
                    if (end >= 0)
                    {
                        string color = ((string)o).Substring(start + 15, end - (start + 15));
                        colorList = colorList.Append(color).ToArray();
                        o = ((string)o).Insert(((string)o).IndexOf(@"}", ((string)o).IndexOf(@"\colortbl")), color.Replace(@"\\", @"\") + @";");
                        o = ((string)o).Replace(@"$R3BLAC0HEREFG$" + color + @"$R3BLAC0HEREFGEND$", (colorList.Length - 1).ToString());
                    }
                    start = ((string)o).IndexOf(@"$R3BLAC0HEREFG$");
                }
            }

            // Both \fonttbl and a later "}}" must exist, or the font markers are left in place.
            if (!((string)o).Contains(@"\fonttbl")) return (string)o;
            if (((string)o).IndexOf(@"}}", ((string)o).IndexOf(@"\fonttbl")) <= 0) return (string)o;

            int fonttbl = ((string)o).IndexOf(@"\fonttbl");
            string[] fonts = ((string)o).Substring(fonttbl + 8, ((string)o).IndexOf(@"}}", ((string)o).IndexOf(@"\fonttbl")) - (fonttbl + 8)).Split(';');

            // Each entry keeps only the text after its first space. The piece after the final ';'
            // is then dropped.
            for (int f = 0; f < fonts.Length; f++)
                fonts[f] = fonts[f].Substring(fonts[f].IndexOf(" ") + 1);
            fonts = fonts.SkipLast(1).ToArray();

            start = 0;
            while (start < fonts.Length)
            {
                // Font markers use underscores for spaces. Indices skip 1: fonts[0] becomes 0,
                // fonts[1] becomes 2 and fonts[2] becomes 3.
                o = ((string)o).Replace(@"$R3BLAC0HEREFF$" + fonts[start].Replace(" ", "_") + @"$R3BLAC0HEREFFEND$", (start == 0) ? start.ToString() : (start + 1).ToString());
                start++;
            }

            start = ((string)o).IndexOf(@"$R3BLAC0HEREFF$");
            while (start >= 0)
            {
                end = ((string)o).IndexOf(@"$R3BLAC0HEREFFEND$", start);
                if (end >= 0)
                {
                    string font = ((string)o).Substring(start + 15, end - (start + 15));
                    fonts = fonts.Append(font).ToArray();
                    // A missing font is appended as a \fcharset0 entry numbered with the new
                    // length, with underscores turned back into spaces. With three known fonts,
                    // the first unknown one becomes \f4, which fits the skipped index above.
                    o = ((string)o).Insert(((string)o).IndexOf("}}", ((string)o).IndexOf(@"\fonttbl")) + 1, @"{\f" + fonts.Length + "\\fcharset0 " +
                        font.Replace("_", " ").Trim() + ";}");
                    o = ((string)o).Replace(@"$R3BLAC0HEREFF$" + font + @"$R3BLAC0HEREFFEND$", fonts.Length.ToString());
                }
                start = ((string)o).IndexOf(@"$R3BLAC0HEREFF$");
            }

            return (string)o;
        }

        static string IndentNumberedParagraphs(object o)
        {
            StringBuilder aux;
            int bulletedText, indexOf;
            // For each "{\pntxta .}", the first \li270 after it becomes \li600. A match at
            // position 0 ends the loop, as does a match with no \li270 after it.
            for (indexOf = ((string)o).IndexOf(@"{\pntxta .}"); indexOf > 0; indexOf = ((string)o).IndexOf(@"{\pntxta .}", indexOf + 1))
            {
                aux = new StringBuilder((string)o);
                bulletedText = ((string)o).IndexOf(@"\li270", indexOf);
                if (bulletedText < 0) break;
                aux.Remove(bulletedText, 6);
                aux.Insert(bulletedText, @"\li600");
                o = aux.ToString();
            }

            return (string)o;
        }

        static string FixBulletStyle(object o)
        {
            // Replaces the \'B7 character escape after \pntxtb with the \bullet keyword.
            o = ((string)o).Replace(@"\pntxtb\'B7", @"\pntxtb\bullet");
            return (string)o;
        }
    }
}
