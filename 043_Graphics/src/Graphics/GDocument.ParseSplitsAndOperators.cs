/*
 * Rewrites script source text with plain string searches. Split$$ calls lose their second
 * argument, compound assignments on ScriptTagValues[GetKey(...)] entries are expanded into a full
 * assignment, some JalsaTia call names are renamed, and a string cast is added to SetScreen
 * arguments read from tags. The methods share no state and each works on its own input, so the
 * caller decides the order they run in.
 */
using ConfigSuite.ProjectSettings;
using ConfigSuite.Security;
using Editors;
using Graphics.Dialogs.Controls;
using Graphics.Objects;
using Graphics.Objects.Properties;
using Graphics.Objects.ScriptObjects;
using Kernel;
using Kernel.Logic;
using Kernel.Tag;
using System;
using System.Windows.Media.Effects;
using System.Windows.Xps.Packaging;
using WPFHelpers.Compilers;
using Logger = Kernel.Helpers.Logger;
using MessageSeverity = ConfigSuite.ProjectSettings.LogLevel.MessageSeverity;

namespace Graphics;

public partial class GDocument : AbstractDocument, IGDocumentWrapper, IGraphicSecurity, IEventHandler
{
    #region -- Parse Script Splits -------------------------------------------------------

    public string ParseSplit(string code)
    {
        if (!code.Contains("Split$$")) return code;

        var idxSplitStart = -1;
        var idxSplitEnd = -1;
        var posOpenParanthesis = -1;
        var posCommaIndex = -1;
        var posClosedParanthesis = -1;

        try
        {
            // Each pass turns the first "Split$$(a, b)" into "split(a)". Text from "(" up to the
            // first comma is kept and everything up to the first ")" is dropped, so "x =
            // Split$$(s, 2);" becomes "x = split(s);". Lowercase "split" no longer matches, so
            // every pass removes one occurrence and the loop ends.
            while (code.Contains("Split$$"))
            {
                idxSplitStart = code.IndexOf("Split$$"); // index of start of string
                posOpenParanthesis = code.IndexOf("(", idxSplitStart); // first paran open after split
                if (posOpenParanthesis < 0) break;
                posCommaIndex = code.IndexOf(",", posOpenParanthesis); // first comma after paran
                posClosedParanthesis = code.IndexOf(")", posOpenParanthesis); // first parantesis after paran open
                idxSplitEnd = posClosedParanthesis; // index of the end of split
                // A missing "(", "," or ")", or a ")" that comes before the comma, stops the loop
                // and leaves that occurrence and any later Split$$ unchanged.
                if (posCommaIndex < 0 || posClosedParanthesis < 0 || idxSplitEnd <= posCommaIndex) break;
                code = string.Concat(code.Substring(0, idxSplitStart), "split",
                    code.Substring(posOpenParanthesis, posCommaIndex - posOpenParanthesis), code.Substring(posClosedParanthesis));
            }
        }
        catch
        {
            // ignored
        }

        // Any exception is swallowed and the text rewritten so far is returned.
        return code;
    }

    #endregion

    #region -- Parse Operators -----------------------------------------------------------

    /// <summary>
    /// Rewrites each item's CsCode in place and returns the same collection; an empty collection is
    /// returned at once.
    /// </summary>
    public CsToJsStructure parseOperationsEqualCsToJs(CsToJsStructure csToJsObjects)
    {
        if (csToJsObjects.Count == 0) return csToJsObjects;

        for (var i = 0; i < csToJsObjects.Count; i++)
        {
            var csToJsStr = csToJsObjects[i];
            // The space-free copy only decides whether to look at the item. The search below uses
            // the original text, so a marker broken up by spaces is not rewritten.
            var csColde = csToJsStr.CsCode.Replace(" ", "");

            if (!csColde.Contains("ScriptTagValues[GetKey(")) continue;

            try
            {
                // Occurrences are handled from the last to the first, so a rewrite never shifts
                // the position of one still to be visited.
                var start = csToJsStr.CsCode.LastIndexOf("ScriptTagValues[GetKey(");

                while (start >= 0)
                {
                    // Skipping 20 characters past the start lands inside "GetKey(". A "[" found
                    // before the first "]" means the key itself holds an index, so end moves on to
                    // the following "]".
                    var posOpenIndex = csToJsStr.CsCode.IndexOf("[", start + 20);
                    var end = csToJsStr.CsCode.IndexOf("]", start);

                    if (posOpenIndex > 0 && posOpenIndex < end)
                        end = csToJsStr.CsCode.IndexOf("]", end + 1);

                    var equalIndex = -1;
                    var act = "";

                    if (end >= 0)
                    {
                        // Accepts only one of + - * / % followed by "=", with spaces allowed
                        // around them. Anything else, including "==" or a plain "=", leaves
                        // equalIndex at -1 and the occurrence unchanged.
                        for (var j = end + 1; j < csToJsStr.CsCode.Length; j++)
                        {
                            var lChar = csToJsStr.CsCode[j];

                            if (string.IsNullOrEmpty(act))
                            {
                                if (lChar == '+' || lChar == '-' || lChar == '*' || lChar == '/' || lChar == '%')
                                {
                                    act = lChar.ToString();
                                    continue;
                                }

                                if (lChar.ToString() != " ") break;
                            }
                            else
                            {
                                if (lChar == '=')
                                {
                                    equalIndex = j;
                                    break;
                                }

                                if (lChar.ToString() != " ") break;
                            }
                        }
                    }

                    if (equalIndex >= 0)
                    {
                        var tagName = csToJsStr.CsCode.Substring(start, end + 1 - start);

                        // For example, `ScriptTagValues[GetKey("T")] *= 2 + 3;` becomes
                        // `ScriptTagValues[GetKey("T")] = ScriptTagValues[GetKey("T")] * ( 2 + 3);`.
                        // The right side is closed at the next ";", and the span from the tag to "="
                        // inclusive is replaced.
                        var exprEnd = csToJsStr.CsCode.IndexOf(';', equalIndex + 1);
                        // Without a ";" the closing parenthesis goes at the end of the text. The
                        // ")" is inserted first because it lies after start and equalIndex, so
                        // those indices stay valid for the Remove and Insert that follow.
                        if (exprEnd < 0) exprEnd = csToJsStr.CsCode.Length;
                        csToJsStr.CsCode = csToJsStr.CsCode.Insert(exprEnd, ")");
                        csToJsStr.CsCode = csToJsStr.CsCode.Remove(start, equalIndex + 1 - start);
                        csToJsStr.CsCode = csToJsStr.CsCode.Insert(start, tagName + " = " + tagName + " " + act + " (");
                    }

                    // Continues the search leftward from start for the next earlier marker.
                    start = csToJsStr.CsCode.LastIndexOf("ScriptTagValues[GetKey(", start);
                }
            }
            catch (Exception ex)
            {
                // A failure is logged, that item keeps whatever rewrite was already done, and the
                // loop moves on to the next item.
                Logger.Log(MessageSeverity.Error, ex);
            }
        }

        return csToJsObjects;
    }

    #endregion

    #region -- Parse Graphics fuctions ---------------------------------------------------

    /// <summary>
    /// Each search string includes the "(", so "JalsaTia.OpenGraphic(" does not match
    /// "JalsaTia.OpenGraphic1(" or "JalsaTia.OpenGraphic2(", and the order of the replacements does
    /// not matter.
    /// </summary>
    public string parseGraphicsFunctions(string code)
    {
        // JalsaTia OpenGraphic
        if (code.Contains("JalsaTia.OpenGraphic("))
            code = code.Replace("JalsaTia.OpenGraphic(", "JalsaTia.Open(");

        // JalsaTia CloseGraphic
        if (code.Contains("JalsaTia.CloseGraphic("))
            code = code.Replace("JalsaTia.CloseGraphic(", "JalsaTia.Close(");

        // JalsaTia OpenGraphic1
        if (code.Contains("JalsaTia.OpenGraphic1("))
            code = code.Replace("JalsaTia.OpenGraphic1(", "JalsaTia.Open1(");

        // JalsaTia CloseGraphic1
        if (code.Contains("JalsaTia.CloseGraphic1("))
            code = code.Replace("JalsaTia.CloseGraphic1(", "JalsaTia.Close1(");

        // JalsaTia Graphic2
        if (code.Contains("JalsaTia.OpenGraphic2("))
            code = code.Replace("JalsaTia.OpenGraphic2(", "JalsaTia.Open2(");

        return code;
    }

    public string parseSetScreenWithTags(string code)
    {
        // Adds a (string) cast only when the SetScreen argument is read straight from
        // ScriptTagValues; other argument forms are left as they are.
        if (code.Contains(".SetScreen(ScriptTagValues[GetKey("))
            code = code.Replace(".SetScreen(ScriptTagValues[GetKey(", ".SetScreen((string)ScriptTagValues[GetKey(");

        return code;
    }

    public string parseSetScreenFunction(string code)
    {
        return code;
    }

    #endregion
}
