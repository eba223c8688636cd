
/*
 * Rewrites JavaScript source text so that date-to-string calls become calls to a FormatDate
 * function, and reads the operand that ends at a given position in such text. The rewrite runs two
 * passes over one working string. The first turns each `new Date(...)` that is followed by
 * `.toString(...)` into a single FormatDate call. The second folds any further `.toString(...)`
 * that follows a FormatDate call into that call's argument list. The operand reader walks
 * backwards from a position and can also report the name that the expression is assigned to.
 */
using System;
using System.Collections.Concurrent;
using System.Security.Cryptography;
using System.Text.Json;
using System.Text.RegularExpressions;
namespace WPFHelpers.Compilers
{
    public partial class CsToJsObject : IDisposable
    {
        /// <summary>
        /// Each pass finds the matching close parenthesis by counting depth from the start of the
        /// match, then splices the string around that index.
        /// </summary>
        public string JSCodeDateToStringTreatment(string codeToTreat)
        {
            string code = codeToTreat;
            // These lengths act as fixed offsets. The arguments start right after the prefix, and
            // the format arguments start 10 characters past the date's closing parenthesis.
            int newDateStringLength = "new Date".Length;
            int toStringStringLength = ".toString(".Length;
            int formatDateStringLength = "FormatDate".Length;

            // Turn "new Date(...).toString(...)" into "FormatDate(..., ...)"
            int searchStart = 0;
            // The loop ends because each pass either removes the matched `new Date ... .toString`
            // or moves searchStart past the match.
            while (code.IndexOf("new Date", searchStart) >= 0)
            {
                int dateIndex = code.IndexOf("new Date", searchStart);
                int endIndex = 0;
                int depth = 0;
                bool sequence = false;
                // The scan stops at the first point where depth returns to zero after at least one
                // parenthesis, which is the close of the first group. If no parenthesis is found,
                // endIndex stays 0.
                for (int n = 0; n < code.Length - dateIndex; n++)
                {
                    char currentChar = code[dateIndex + n];
                    if (currentChar.ToString() == "(")
                    {
                        depth++;
                        sequence = true;
                    }
                    else if (currentChar.ToString() == ")")
                    {
                        depth--;
                        sequence = true;
                    }
                    if (depth == 0 && sequence)
                    {
                        endIndex = dateIndex + n;
                        break;
                    }
                }
                if (code.Substring(endIndex + 1).StartsWith(".toString"))
                {
                    int argumentsIndex = dateIndex + newDateStringLength;
                    // Example: for `new Date(x).toString("yyyy")`, endIndex is 10, dateArguments
                    // is `(x`, formatArguments is `"yyyy")`, and the result is `FormatDate(x,
                    // "yyyy")`.
                    string dateArguments = code.Substring(argumentsIndex, endIndex - argumentsIndex);
                    string formatArguments = code.Substring(endIndex + toStringStringLength + 1);
                    // A date built without arguments is now: it stays the first argument.
                    if (dateArguments.Trim() == "(")
                        dateArguments = "(new Date()";
                    // An empty `.toString()` leaves formatArguments starting with `)`, so no comma
                    // is added and the call keeps only the date argument.
                    string separator = formatArguments.TrimStart().StartsWith(")") ? "" : ", ";
                    code = code.Substring(0, dateIndex) + "FormatDate" + dateArguments + separator + formatArguments;
                }
                else
                {
                    // Continue the search after this one
                    searchStart = dateIndex + newDateStringLength;
                }
            }

            // Fold a further ".toString(...)" after a FormatDate call into its arguments
            while (code.IndexOf("FormatDate") >= 0)
            {
                // Each pass renames the found call to FormaDate, so the loop cannot find it again,
                // and it ends once every call has been visited.
                int formatDateIndex = code.IndexOf("FormatDate");
                int endIndex = 0;
                int depth = 0;
                bool sequence = false;
                for (int n = 0; n < code.Length - formatDateIndex; n++)
                {
                    char currentChar = code[formatDateIndex + n];
                    if (currentChar.ToString() == "(")
                    {
                        depth++;
                        sequence = true;
                    }
                    else if (currentChar.ToString() == ")")
                    {
                        depth--;
                        sequence = true;
                    }
                    if (depth == 0 && sequence)
                    {
                        endIndex = formatDateIndex + n;
                        break;
                    }
                }
                if (code.Substring(endIndex + 1).StartsWith(".toString"))
                {
                    int argumentsIndex = formatDateIndex + formatDateStringLength;
                    // Example: `FormatDate(a, b).toString(c)` becomes `FormaDate(a, b, c)`. The
                    // kept text stops just before the call's own closing parenthesis.
                    code = code.Substring(0, formatDateIndex) + "FormaDate" + code.Substring(argumentsIndex, endIndex - argumentsIndex) + ", " + code.Substring(endIndex + toStringStringLength + 1);
                }
                else
                {
                    code = code.Substring(0, formatDateIndex) + "FormaDate" + code.Substring(formatDateIndex + formatDateStringLength);
                }
            }
            // Replace FormaDate by FormatDate
            code = code.Replace("FormaDate", "FormatDate");
            return code;
        }

        /// <summary>
        /// Returns the text that ends just before position, trying three cases in order: a dotted
        /// identifier, a name before ` = `, or a parenthesized or call expression. assignedName is
        /// set only in the third case, and only when ` = ` precedes the operand.
        /// </summary>
        private string GetLeftOperand(string code, int position, out string assignedName)
        {
            Regex wordRegex = new ("^\\w+$");
            int depth = 0;
            int quotes = 0;
            string operand = "";
            assignedName = "";

            // First case: letters, digits, underscores and dots directly before position, for
            // example `a.b` in `a.b+c`.
            int offset = 1;
            while (position - offset >= 0)
            {
                char current = code[position - offset];
                if (!wordRegex.IsMatch(current.ToString()) && current != '.')
                {
                    break;
                }
                operand = operand.Insert(0, current.ToString());
                offset++;
            }
            if (operand != "")
            {
                return operand;
            }

            // Second case: nothing is attached to position but ` = ` precedes it. The name on the
            // left of the assignment becomes the operand.
            if (position >= 3 && code.Substring(position - 3, 3) == " = ")
            {
                position -= 3;
                int nameOffset = 1;
                while (position - nameOffset >= 0)
                {
                    char current = code[position - nameOffset];
                    if (!wordRegex.IsMatch(current.ToString()) && current != '.')
                    {
                        break;
                    }
                    operand = operand.Insert(0, current.ToString());
                    nameOffset++;
                }
                return operand;
            }

            // Without a closing parenthesis right before position there is no further case, so an
            // empty string is returned.
            if (position <= 0 || code[position - 1].ToString() != ")")
            {
                return operand;
            }

            // Copies characters backwards until the parentheses balance. Parentheses inside double
            // quotes are ignored, and a quote preceded by a backslash is not counted.
            int index = 1;
            while (position - index >= 0)
            {
                char current = code[position - index];
                operand = operand.Insert(0, current.ToString());
                // The character before a quote is read here; at the first character of the code
                // there is none.
                if (current.ToString() == "\"" && (position - index - 1 < 0 || code[position - index - 1].ToString() != "\\"))
                {
                    quotes++;
                }
                else if (current.ToString() == ")")
                {
                    if (quotes % 2 == 0)
                    {
                        depth++;
                    }
                }
                else if (current.ToString() == "(")
                {
                    if (quotes % 2 == 0)
                    {
                        depth--;
                    }
                }

                // When balanced, the scan goes on through a call name or through a chain joined by
                // `.`, `)`, a space or `+ - * /`. For example, `a+foo(b)` is read whole. The scan
                // stops at the start of the code, at a space, or at a grouping parenthesis.
                if (depth == 0 && quotes % 2 == 0)
                {
                    if (position - index - 1 < 0)
                    {
                        break;
                    }
                    if (current.ToString() == " ")
                    {
                        break;
                    }
                    string previous = code[position - index - 1].ToString();
                    bool previousIsWord = wordRegex.IsMatch(previous);
                    if (current.ToString() == "(" && !previousIsWord)
                    {
                        break;
                    }
                    if (!previousIsWord && previous != "." && previous != ")" && previous != " " && previous != "+" && previous != "-" && previous != "*" && previous != "/")
                    {
                        break;
                    }
                }
                index++;
            }

            // Example: in `z = (a)` with position 7, the operand is `(a)`. Position drops to 1,
            // where ` = ` is found, and assignedName becomes `z`.
            position = position - operand.Length - 3;
            if (position < 0 || code.Substring(position, 3) != " = ")
            {
                return operand;
            }
            int assignedOffset = 1;
            while (position - assignedOffset >= 0)
            {
                char current = code[position - assignedOffset];
                if (!wordRegex.IsMatch(current.ToString()))
                {
                    break;
                }
                assignedName = assignedName.Insert(0, current.ToString());
                assignedOffset++;
            }
            return operand;
        }
    }
}
