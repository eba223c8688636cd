/*
 * Rewrites bracketed indexers in an expression so each keeps only its comma-separated integer
 * arguments, with no spaces. The loop finds the next '[' from a moving position, finds its
 * matching ']' by counting bracket depth, rebuilds that bracket text from the parts that parse as
 * integers, substitutes it, and then resumes just after the new text. An unclosed bracket cuts the
 * expression off right after that '['.
 */
namespace ReportEditor
{
    public partial class ReportView : System.Windows.Controls.ScrollViewer, System.ComponentModel.INotifyPropertyChanged, Editors.IView, Editors.ISelectable, System.IDisposable, System.Windows.Markup.IComponentConnector
    {
        private string NormalizeIndexers(string expression)
        {
            string result;
            int position;
            int openIndex;
            int depth;
            int closeIndex;
            System.Collections.IEnumerator matches;
            System.Text.RegularExpressions.Group match;
            int partIndex;
            int number;
            string replacement;
            string[] parts;
            System.IDisposable disposable;
            result = expression;
            position = 0;
            while (position < result.Length)
            {
                if (!result.Substring(position).Contains('['))
                {
                    break;
                }
                // The '[' is searched from position, so brackets that were already rewritten are
                // not scanned again.
                openIndex = position + result.Substring(position).IndexOf('[');
                depth = 0;
                closeIndex = -1;
                // Matching both bracket kinds lets nested pairs be balanced: depth rises on '['
                // and the pair closes where depth first returns to zero.
                matches = System.Text.RegularExpressions.Regex.Matches(result.Substring(position), "[\\[\\]]").GetEnumerator();
                try
                {
                    while (matches.MoveNext())
                    {
                        match = (System.Text.RegularExpressions.Group)matches.Current;
                        if (match.Value == "[")
                        {
                            depth++;
                        }
                        else if (match.Value == "]")
                        {
                            depth--;
                            if (depth == 0)
                            {
                                closeIndex = position + match.Index;
                                break;
                            }
                        }
                    }
                }
                finally
                {
                    disposable = matches as System.IDisposable;
                    if (!(disposable == null))
                    {
                        disposable.Dispose();
                    }
                }
                // With no balancing ']', for example "A[1", the result is truncated to "A[".
                if (closeIndex == -1)
                {
                    return result.Substring(0, openIndex + 1);
                }
                replacement = result.Substring(openIndex, closeIndex - openIndex + 1);
                // The split keeps the outer brackets on the first and last parts, and all brackets
                // are then stripped from each part.
                parts = replacement.Split(',');
                replacement = "[";
                for (partIndex = 0; partIndex < parts.Length; partIndex++)
                {
                    if (parts[partIndex].Contains("["))
                    {
                        parts[partIndex] = parts[partIndex].Replace("[", "");
                    }
                    if (parts[partIndex].Contains("]"))
                    {
                        parts[partIndex] = parts[partIndex].Replace("]", "");
                    }
                    // Parts that are not integers are dropped, so "[ 1 , x ]" becomes "[1]" and
                    // "[x[1]]" becomes "[]".
                    if (!int.TryParse(parts[partIndex], out number))
                    {
                        continue;
                    }
                    replacement = replacement + (replacement == "[" ? "" : ",") + number.ToString();
                }
                replacement = replacement + "]";
                // Only one match is replaced, and the pattern is escaped so the bracket text
                // matches literally.
                result = new System.Text.RegularExpressions.Regex(System.Text.RegularExpressions.Regex.Escape(result.Substring(openIndex, closeIndex - openIndex + 1))).Replace(result, replacement, 1);
                // Resuming after the replacement skips past the indexer that was just rewritten.
                position = openIndex + replacement.Length;
            }
            return result;
        }
    }
}
