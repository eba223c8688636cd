using System;
using System.Collections.Generic;

namespace WPFHelpers.Compilers
{
    /// <summary>
    /// The members the conversion passes of CsToJsObject use, the receiver extraction and
    /// the ToString pass.
    /// </summary>
    public partial class CsToJsObject
    {
        // The conversion rule tables (C# member -> JavaScript template) are held hidden in the
        // product and are not in the tree: the tables are empty, so these passes change nothing.
        private static readonly Dictionary<string, string> NoRules = new Dictionary<string, string>();

        private Dictionary<string, string> GetVariableArray() => NoRules;

        private Dictionary<string, string> GetReplacementRules() => NoRules;

        private Dictionary<string, string> JsSystemIOReplacementList() => NoRules;

        private Dictionary<string, string> JsSystemNetReplacementList() => NoRules;

        /// <summary>
        /// Returns the receiver expression that ends just before position (for "a.b[i].ToString("
        /// at the ".ToString(" it gives "a.b[i]"): identifier characters, dots and balanced
        /// brackets or parentheses, read backwards. replacement is left empty, so callers use the
        /// receiver itself.
        /// </summary>
        private static string extractor(string code, int position, out string replacement)
        {
            replacement = "";
            if (string.IsNullOrEmpty(code) || position <= 0 || position > code.Length)
                return "";

            int start = position;
            int depth = 0;
            while (start > 0)
            {
                char c = code[start - 1];
                if (c == ')' || c == ']')
                    depth++;
                else if (c == '(' || c == '[')
                {
                    if (depth == 0)
                        break;
                    depth--;
                }
                else if (depth == 0 && !(char.IsLetterOrDigit(c) || c == '_' || c == '.' || c == '@' || c == '"'))
                    break;
                start--;
            }

            return code.Substring(start, position - start);
        }

        /// <summary>
        /// The value put for the "[TDV]" marker of a date template: the receiver read as a
        /// JavaScript date through the ThreatVarToJSDate helper of the generated script.
        /// </summary>
        private static string DateValueTreatment(string value, int position)
        {
            return "ThreatVarToJSDate((" + value + "))";
        }

        /// <summary>
        /// C#'s ToString() becomes JavaScript's toString(); date receivers were already handled
        /// by JSCodeDateTreatment.
        /// </summary>
        private static string JSCodeToStringTreatment(string code)
        {
            return code.Replace(".ToString()", ".toString()");
        }
    }
}
