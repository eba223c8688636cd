using System.Text.RegularExpressions;
using Kernel.Helpers;

namespace Graphics.Objects
{
    public abstract partial class AbstractGObject
    {
        private static readonly Regex IntCastRegex = new Regex(@"\(\s*(int|Int32|System\.Int32)\s*\)\s*");

        /// <summary>
        /// Calls of user function libraries ("ValroVo.Lib.Func(...)") in a browser expression
        /// become ExecuteUserFunction calls, as GDocument does for whole scripts; such an
        /// expression gives the function's result, not a tag value, so specialEncapsulation is set
        /// and the caller leaves the tag number formatting out.
        /// </summary>
        protected string ParseUserFuntion(string expr, ref bool specialEncapsulation)
        {
            if (string.IsNullOrEmpty(expr) || !expr.Contains("ValroVo.") || ParentDocument == null)
                return expr;
            specialEncapsulation = true;
            return ParentDocument.ParseUserFunctionLibraryScript(expr);
        }

        /// <summary>
        /// A C# integer cast has no browser form: "(int)x" becomes "parseInt(x)", where x is the
        /// bracketed group or the name (with its members, indexes and calls) after the cast.
        /// </summary>
        protected string ParseCastInt(string expr)
        {
            if (string.IsNullOrEmpty(expr))
                return expr;

            Match match = IntCastRegex.Match(expr);
            while (match.Success)
            {
                int start = match.Index + match.Length;
                int end = start;
                // A bracketed group right after the cast is the whole operand.
                bool group = start < expr.Length && expr[start] == '(';
                while (end < expr.Length)
                {
                    char c = expr[end];
                    if (c == '(' || c == '[')
                    {
                        int close = expr.GetClosingCharIndex(end, c, c == '(' ? ')' : ']');
                        if (close < 0)
                            return expr;
                        end = close + 1;
                        if (group)
                            break;
                    }
                    else if (char.IsLetterOrDigit(c) || c == '_' || c == '.' || c == '$')
                        end++;
                    else
                        break;
                }
                if (end == start)
                    break;
                string operand = expr.Substring(start, end - start);
                expr = expr.Substring(0, match.Index) + "parseInt(" + operand + ")" + expr.Substring(end);
                match = IntCastRegex.Match(expr, match.Index + "parseInt(".Length);
            }
            return expr;
        }
    }
}
