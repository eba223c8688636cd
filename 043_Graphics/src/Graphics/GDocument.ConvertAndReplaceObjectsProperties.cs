/*
 * Two public passes turn a CsToJsStructure of script entries into JavaScript text. Each one first
 * hands a non-empty structure to ConvertCsToJs with a four-tab indent. It then walks the returned
 * entries and edits each non-empty JsCode string in place by plain substring replacement.
 * ConvertAndReplaceObjectsProperties rewrites property reads such as .Width into getter calls such
 * as .get_Width(), while ConvertAndReplaceInt rewrites System.Int32.Parse into the JavaScript
 * parseInt. The passes share no state beyond the structure they receive and return, and each runs
 * ConvertCsToJs itself.
 */
using ConfigSuite.Security;
using Editors;
using Graphics.Objects.ScriptObjects;
using Kernel.Tag;
using System;
using WPFHelpers.Compilers;


namespace Graphics
{
    /// <summary>
    /// Класс документа мнемосхемы.
    /// </summary>
    public partial class GDocument : AbstractDocument, IGDocumentWrapper, IGraphicSecurity, IEventHandler
    {
        /// <summary>
        /// Produces JavaScript in which object property reads become calls to getter methods named
        /// get_ plus the property name. For example, the entry text "line.X1 + shape.Width" comes
        /// out as "line.get_X1() + shape.get_Width()". The structure returned by ConvertCsToJs is
        /// the one edited and returned, not necessarily the argument.
        /// </summary>
        public CsToJsStructure ConvertAndReplaceObjectsProperties (CsToJsStructure csToJsStructure)
        {
            // An empty structure skips ConvertCsToJs entirely, so the loop below does nothing and
            // the argument comes back unchanged.
            if (csToJsStructure.Count != 0)
            {
                // The local variable is rebound to whatever ConvertCsToJs returns. Every later
                // read and edit works on that result.
                csToJsStructure = ConvertCsToJs(csToJsStructure, "\t\t\t\t");
            }
            // Entries are visited by index so that each JsCode can be assigned back into the same
            // entry.
            for (int i = 0; i < csToJsStructure.Count; i++)
            {
                // Entries whose JsCode is null or empty are left as they are, which also keeps the
                // Contains calls below from receiving a null string.
                if (!String.IsNullOrEmpty(csToJsStructure[i].JsCode))
                {
                    // Each check uses ordinal, case-sensitive matching and replaces every
                    // occurrence in the entry. Skipping Replace when Contains is false gives the
                    // same text as calling Replace unconditionally. Because earlier replacements
                    // run first, later checks see text that has already been rewritten.
                    if (csToJsStructure[i].JsCode.Contains(".Children"))
                    {
                        csToJsStructure[i].JsCode = csToJsStructure[i].JsCode.Replace(".Children", ".get_Children()");
                    }
                    if (csToJsStructure[i].JsCode.Contains(".Screen"))
                    {
                        csToJsStructure[i].JsCode = csToJsStructure[i].JsCode.Replace(".Screen", ".get_Screen()");
                    }
                    if (csToJsStructure[i].JsCode.Contains("._Points"))
                    {
                        csToJsStructure[i].JsCode = csToJsStructure[i].JsCode.Replace("._Points", ".get__Points()");
                    }
                    if (csToJsStructure[i].JsCode.Contains(".BackgroundColor"))
                    {
                        csToJsStructure[i].JsCode = csToJsStructure[i].JsCode.Replace(".BackgroundColor", ".get_BackgroundColor()");
                    }
                    if (csToJsStructure[i].JsCode.Contains(".PlotAreaColor"))
                    {
                        csToJsStructure[i].JsCode = csToJsStructure[i].JsCode.Replace(".PlotAreaColor", ".get_PlotAreaColor()");
                    }
                    if (csToJsStructure[i].JsCode.Contains(".ShowGridBorder"))
                    {
                        csToJsStructure[i].JsCode = csToJsStructure[i].JsCode.Replace(".ShowGridBorder", ".get_ShowGridBorder()");
                    }
                    if (csToJsStructure[i].JsCode.Contains(".ShowVerticalLines"))
                    {
                        csToJsStructure[i].JsCode = csToJsStructure[i].JsCode.Replace(".ShowVerticalLines", ".get_ShowVerticalLines()");
                    }
                    if (csToJsStructure[i].JsCode.Contains(".ShowHorizontalLines"))
                    {
                        csToJsStructure[i].JsCode = csToJsStructure[i].JsCode.Replace(".ShowHorizontalLines", ".get_ShowHorizontalLines()");
                    }
                    // This must stay ahead of the .Title check. If .Title ran first,
                    // "chart.TitleHorizontalAlignment" would become
                    // "chart.get_Title()HorizontalAlignment". Run in this order, it becomes
                    // "chart.get_TitleHorizontalAlignment()", which no longer contains ".Title"
                    // because that name now follows an underscore.
                    if (csToJsStructure[i].JsCode.Contains(".TitleHorizontalAlignment"))
                    {
                        csToJsStructure[i].JsCode = csToJsStructure[i].JsCode.Replace(".TitleHorizontalAlignment", ".get_TitleHorizontalAlignment()");
                    }
                    // Any longer name that begins with .Title and is not handled above would also
                    // be cut at this point, because the match is on the prefix text alone.
                    if (csToJsStructure[i].JsCode.Contains(".Title"))
                    {
                        csToJsStructure[i].JsCode = csToJsStructure[i].JsCode.Replace(".Title", ".get_Title()");
                    }
                    if (csToJsStructure[i].JsCode.Contains(".Text"))
                    {
                        csToJsStructure[i].JsCode = csToJsStructure[i].JsCode.Replace(".Text", ".get_Text()");
                    }
                    if (csToJsStructure[i].JsCode.Contains(".FontColor"))
                    {
                        csToJsStructure[i].JsCode = csToJsStructure[i].JsCode.Replace(".FontColor", ".get_FontColor()");
                    }
                    // The same ordering rule applies here: .IsCheckedInt is rewritten before
                    // .IsChecked. "cb.IsCheckedInt" therefore becomes "cb.get_IsCheckedInt()" and
                    // not "cb.get_IsChecked()Int".
                    if (csToJsStructure[i].JsCode.Contains(".IsCheckedInt"))
                    {
                        csToJsStructure[i].JsCode = csToJsStructure[i].JsCode.Replace(".IsCheckedInt", ".get_IsCheckedInt()");
                    }
                    if (csToJsStructure[i].JsCode.Contains(".IsChecked"))
                    {
                        csToJsStructure[i].JsCode = csToJsStructure[i].JsCode.Replace(".IsChecked", ".get_IsChecked()");
                    }
                    if (csToJsStructure[i].JsCode.Contains(".Items"))
                    {
                        csToJsStructure[i].JsCode = csToJsStructure[i].JsCode.Replace(".Items", ".get_Items()");
                    }
                    if (csToJsStructure[i].JsCode.Contains(".IsVisible"))
                    {
                        csToJsStructure[i].JsCode = csToJsStructure[i].JsCode.Replace(".IsVisible", ".get_IsVisible()");
                    }
                    if (csToJsStructure[i].JsCode.Contains(".IsEnabled"))
                    {
                        csToJsStructure[i].JsCode = csToJsStructure[i].JsCode.Replace(".IsEnabled", ".get_IsEnabled()");
                    }
                    // Text that has already been rewritten is not matched again. "obj.get_Width()"
                    // holds "_Width", not ".Width", so a getter produced earlier is never wrapped
                    // a second time.
                    if (csToJsStructure[i].JsCode.Contains(".Width"))
                    {
                        csToJsStructure[i].JsCode = csToJsStructure[i].JsCode.Replace(".Width", ".get_Width()");
                    }
                    if (csToJsStructure[i].JsCode.Contains(".Height"))
                    {
                        csToJsStructure[i].JsCode = csToJsStructure[i].JsCode.Replace(".Height", ".get_Height()");
                    }
                    if (csToJsStructure[i].JsCode.Contains(".Left"))
                    {
                        csToJsStructure[i].JsCode = csToJsStructure[i].JsCode.Replace(".Left", ".get_Left()");
                    }
                    if (csToJsStructure[i].JsCode.Contains(".Top"))
                    {
                        csToJsStructure[i].JsCode = csToJsStructure[i].JsCode.Replace(".Top", ".get_Top()");
                    }
                    if (csToJsStructure[i].JsCode.Contains(".X1"))
                    {
                        csToJsStructure[i].JsCode = csToJsStructure[i].JsCode.Replace(".X1", ".get_X1()");
                    }
                    if (csToJsStructure[i].JsCode.Contains(".X2"))
                    {
                        csToJsStructure[i].JsCode = csToJsStructure[i].JsCode.Replace(".X2", ".get_X2()");
                    }
                    if (csToJsStructure[i].JsCode.Contains(".Y1"))
                    {
                        csToJsStructure[i].JsCode = csToJsStructure[i].JsCode.Replace(".Y1", ".get_Y1()");
                    }
                    if (csToJsStructure[i].JsCode.Contains(".Y2"))
                    {
                        csToJsStructure[i].JsCode = csToJsStructure[i].JsCode.Replace(".Y2", ".get_Y2()");
                    }
                    if (csToJsStructure[i].JsCode.Contains(".Angle"))
                    {
                        csToJsStructure[i].JsCode = csToJsStructure[i].JsCode.Replace(".Angle", ".get_Angle()");
                    }
                    // The Selected names share no shorter dotted prefix in this list. Their
                    // relative order therefore does not change the result; .SelectedText does not
                    // contain ".Text" either.
                    if (csToJsStructure[i].JsCode.Contains(".SelectedLine"))
                    {
                        csToJsStructure[i].JsCode = csToJsStructure[i].JsCode.Replace(".SelectedLine", ".get_SelectedLine()");
                    }
                    if (csToJsStructure[i].JsCode.Contains(".SelectedText"))
                    {
                        csToJsStructure[i].JsCode = csToJsStructure[i].JsCode.Replace(".SelectedText", ".get_SelectedText()");
                    }
                    if (csToJsStructure[i].JsCode.Contains(".SelectedIndex"))
                    {
                        csToJsStructure[i].JsCode = csToJsStructure[i].JsCode.Replace(".SelectedIndex", ".get_SelectedIndex()");
                    }
                    if (csToJsStructure[i].JsCode.Contains(".SelectedArrayIndex"))
                    {
                        csToJsStructure[i].JsCode = csToJsStructure[i].JsCode.Replace(".SelectedArrayIndex", ".get_SelectedArrayIndex()");
                    }
                    if (csToJsStructure[i].JsCode.Contains(".SelectedGridIndex"))
                    {
                        csToJsStructure[i].JsCode = csToJsStructure[i].JsCode.Replace(".SelectedGridIndex", ".get_SelectedGridIndex()");
                    }
                    if (csToJsStructure[i].JsCode.Contains(".DepthIndex"))
                    {
                        csToJsStructure[i].JsCode = csToJsStructure[i].JsCode.Replace(".DepthIndex", ".get_DepthIndex()");
                    }
                    if (csToJsStructure[i].JsCode.Contains(".RowIndex"))
                    {
                        csToJsStructure[i].JsCode = csToJsStructure[i].JsCode.Replace(".RowIndex", ".get_RowIndex()");
                    }
                    if (csToJsStructure[i].JsCode.Contains(".ColumnIndex"))
                    {
                        csToJsStructure[i].JsCode = csToJsStructure[i].JsCode.Replace(".ColumnIndex", ".get_ColumnIndex()");
                    }
                    // Last rewrite in the chain. Adding a new property name means placing it
                    // before any listed name that is a prefix of it.
                    if (csToJsStructure[i].JsCode.Contains(".Source"))
                    {
                        csToJsStructure[i].JsCode = csToJsStructure[i].JsCode.Replace(".Source", ".get_Source()");
                    }
                }
            }

            // Each entry's JsCode has now passed through every rewrite in the order above.
            return csToJsStructure;
        }

        /// <summary>
        /// Runs its own ConvertCsToJs step and then maps C# integer parsing to the JavaScript
        /// global parseInt. For example, "var n = System.Int32.Parse(s);" becomes "var n =
        /// parseInt(s);". Only the fully qualified spelling is matched, so "Int32.Parse" or
        /// "int.Parse" written without the System prefix stays as it is.
        /// </summary>
        public CsToJsStructure ConvertAndReplaceInt(CsToJsStructure csToJsStructure)
        {
            // As in the property pass, an empty structure is returned untouched without calling
            // ConvertCsToJs.
            if (csToJsStructure.Count != 0)
            {
                csToJsStructure = ConvertCsToJs(csToJsStructure, "\t\t\t\t");
            }
            for (int i = 0; i < csToJsStructure.Count; i++)
            {
                if (!String.IsNullOrEmpty(csToJsStructure[i].JsCode))
                {
                    // Every occurrence in the entry is replaced in a single Replace call. The
                    // argument list in parentheses is kept exactly as written, so only the
                    // function name changes.
                    if (csToJsStructure[i].JsCode.Contains("System.Int32.Parse"))
                    {
                        csToJsStructure[i].JsCode = csToJsStructure[i].JsCode.Replace("System.Int32.Parse", "parseInt");
                    }
                }
            }
            // The property getter rewrites are not applied here. They happen only in
            // ConvertAndReplaceObjectsProperties.
            return csToJsStructure;
        }

    }
}
