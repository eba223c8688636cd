/*
 * Rewrites script code produced from C# so that overload markers, static Linq calls, getter calls
 * and dictionary arguments take the forms the browser script expects, using only string and regex
 * edits. FixObjectCalls runs its rewrites in a fixed order over one working string. Calls on
 * variables named through the objects map come first, then the Enumerable calls. The blanket
 * removal of "System.Linq.Enumerable." and ".ctor" runs last, because the earlier prefixes still
 * contain that text. SplitParameters and FixCollectionCreationCode serve FixObjectCalls, while
 * ClearParametersReferences and RemovePHIFunctionPolymorphism strip overload markers from call
 * names on their own.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text.RegularExpressions;
using Kernel;
using Kernel.Helpers;
using Kernel.Properties;
namespace Editors
{
    public partial class AbstractPropertyContainer : IPropertyContainer, System.ComponentModel.INotifyPropertyChanged, INotifyPropertyChanging, IHelpIndex, IDisposable, WPFHelpers.Guide.IGuide
    {
        /// <summary>
        /// Replaces a run of overload markers together with the '(' that follows it by a bare '('.
        /// Each marker is "$name", "$$name" or "$digits$name", and a run of them matches as one, so
        /// "Calc$$Int32$$String(x)" becomes "Calc(x)". Text with no such run before a '(' comes
        /// back unchanged.
        /// </summary>
        protected string ClearParametersReferences(string code)
        {
            string result = code;
            Regex regex = new Regex("(\\$?\\$[a-zA-Z0-9]+|\\$[0-9]*\\$[a-zA-Z0-9]*)+\\(");
            result = regex.Replace(result, "(");
            return result;
        }
        /// <summary>
        /// Splits an argument list at the commas that sit at parenthesis depth zero and outside
        /// quotes, and returns the pieces untrimmed. For "a, f(b, c), \"x,y\"" only the commas at
        /// indexes 1 and 10 count, giving "a", " f(b, c)" and " \"x,y\"". With no such comma the
        /// whole string is the only item, so an empty string gives one empty item.
        /// </summary>
        private string[] SplitParameters(string paramsString)
        {
            int depth = 0;
            int doubleQuotes = 0;
            int singleQuotes = 0;
            List<int> separators = new List<int>();
            for (int i = 0; i < paramsString.Length; i++)
            {
                char c = paramsString[i];
                if (c == '"')
                {
                    // A double quote preceded by a backslash is escaped and does not count; an odd
                    // count means the scan is inside a string.
                    if (i == 0 || paramsString[i - 1] != '\\')
                    {
                        doubleQuotes++;
                    }
                }
                else if (c == '\'')
                {
                    // An apostrophe only counts as a quote outside double-quoted text, so "it's"
                    // inside a string does not hide the commas after it.
                    if (doubleQuotes % 2 == 0)
                    {
                        singleQuotes++;
                    }
                }
                else if (c == '(')
                {
                    // Only parentheses change depth, so a comma inside [ ] or { } that is outside
                    // quotes still splits.
                    if (doubleQuotes % 2 == 0 && singleQuotes % 2 == 0)
                    {
                        depth++;
                    }
                }
                else if (c == ')')
                {
                    if (doubleQuotes % 2 == 0 && singleQuotes % 2 == 0)
                    {
                        depth--;
                    }
                }
                else if (c == ',')
                {
                    if (depth == 0 && doubleQuotes % 2 == 0 && singleQuotes % 2 == 0)
                    {
                        separators.Add(i);
                    }
                }
            }
            List<string> list = new List<string>();
            // Each item is the text between the previous separator, or the start, and this
            // separator.
            for (int i = 0; i < separators.Count; i++)
            {
                string item;
                if (i != 0)
                {
                    item = paramsString.Substring(separators[i - 1] + 1, separators[i] - (separators[i - 1] + 1));
                }
                else
                {
                    item = paramsString.Substring(0, separators[i]);
                }
                list.Add(item);
            }
            string last;
            // The text after the last separator is the final item, so n separators give n + 1
            // items.
            if (list.Count > 0)
            {
                last = paramsString.Substring(separators[separators.Count - 1] + 1);
            }
            else
            {
                last = paramsString;
            }
            list.Add(last);
            return list.ToArray();
        }
        /// <summary>
        /// Returns {found, opening, closing}: where searching first appears at or after start, the
        /// first '(' after that, and the ')' taken to close it. The first ')' after the '(' is
        /// moved past quoted text by AdjustClosingCharIndex before nesting is checked.
        /// </summary>
        private int[] FindParam(string expression, int start, string searching)
        {
            int found = expression.IndexOf(searching, start);
            int opening = expression.IndexOf('(', found);
            int closing = expression.IndexOf(')', opening);
            closing = AdjustClosingCharIndex(expression, opening, closing);
            int nextOpening = expression.IndexOf('(', opening + 1);
            // Each '(' that opens before the current closing pushes closing to the next ')'. In
            // "f(a(b), c)" the '(' at 3 lies before the ')' at 5, so closing moves to 9. At most
            // ten such extensions are made.
            for (int attempts = 10; attempts > 0; attempts--)
            {
                if (nextOpening == -1 || closing <= nextOpening)
                {
                    break;
                }
                int nextClosing = expression.IndexOf(')', closing + 1);
                if (nextClosing >= 0)
                {
                    closing = nextClosing;
                }
                nextOpening = expression.IndexOf('(', nextOpening + 1);
            }
            return new int[]
            {
                found,
                opening,
                closing
            };
        }
        /// <summary>
        /// Moves a candidate ')' out of quoted text. If a '"' between index and actualClosing opens
        /// a string whose closing quote lies after the candidate, the ')' was inside that string,
        /// so the next ')' after the quote is taken and the check repeats from there. For f("a)b")
        /// with index 1 and actualClosing 4, the quotes at 2 and 6 move closing to 7.
        /// </summary>
        private int AdjustClosingCharIndex(string expression, int index, int actualClosing)
        {
            int closing = actualClosing;
            int openQuote = expression.IndexOf('"', index, closing - index);
            while (openQuote != -1)
            {
                int closeQuote = expression.IndexOf('"', openQuote + 1);
                // A string that ends before the candidate leaves the candidate as it is, and so
                // does a string with no closing quote.
                if (closeQuote == -1 || closing >= closeQuote)
                {
                    break;
                }
                closing = expression.IndexOf(')', closeQuote + 1);
                openQuote = expression.IndexOf('"', closeQuote + 1, closing - (closeQuote + 1));
            }
            return closing;
        }

        /// <summary>
        /// A collection created in place as a call argument ("new List&lt;string&gt; { a, b }",
        /// "new string[] { a, b }") becomes the script array "[a, b]"; any other argument is kept.
        /// </summary>
        private string FixCollectionCreationCode(string argument)
        {
            // The pattern is anchored at both ends and uses Singleline, so the whole argument must
            // be one creation expression whose items may span lines. For "new List<string> {
            // \"a\", \"b\" }" the items group is " \"a\", \"b\" ", and the result is "[\"a\",
            // \"b\"]".
            Match creation = Regex.Match(argument, "^\\s*new\\s+[\\w.]+\\s*(<[^{]*>)?\\s*(\\[\\s*\\])?\\s*(\\(\\s*\\))?\\s*\\{(?<items>.*)\\}\\s*$", RegexOptions.Singleline);
            if (!creation.Success)
                return argument;

            return "[" + creation.Groups["items"].Value.Trim() + "]";
        }

        /// <summary>
        /// Browser code has no overloads: each call of a function library function
        /// ("PHIFunctionLibrary.Libs.Name$$Type(...") becomes a plain call "Name(...", cut at the
        /// earliest overload suffix, as GDocument.GetJSCode does for a whole class.
        /// </summary>
        public string RemovePHIFunctionPolymorphism(string code)
        {
            const string prefix = "PHIFunctionLibrary.Libs.";
            if (string.IsNullOrEmpty(code))
                return code;

            // Each pass takes the first remaining prefix, and the Replace rewrites every call to
            // that same name at once. The loop stops when no '(' follows a prefix.
            while (code.Contains(prefix))
            {
                string rest = code.Substring(code.IndexOf(prefix) + prefix.Length);
                int open = rest.IndexOf('(');
                if (open < 0)
                    break;
                string name = rest.Substring(0, open);
                string plain = name;
                int cut = -1;
                // The earliest of the listed suffixes wins, so "Round$$Int32$$String" becomes
                // "Round". A name with none of these suffixes just loses the prefix.
                foreach (string suffix in new List<string> { "$$String", "$$Int32", "$$IGroupScreen", "$$Dictionary" })
                {
                    int at = name.IndexOf(suffix);
                    if (at != -1 && (cut == -1 || at < cut))
                        cut = at;
                }
                if (cut != -1)
                    plain = name.Substring(0, cut);
                code = code.Replace(prefix + name + "(", plain + "(");
            }
            return code;
        }

        /// <summary>
        /// objects maps an interface name to a pattern for the variables of that type, and the
        /// pattern is placed in a regex group. When a key is missing, its step is skipped. The
        /// later Enumerable steps turn static Linq calls, whose first argument is a type name, into
        /// calls on their source.
        /// </summary>
        public string FixObjectCalls(string code, Dictionary<string, string> objects)
        {
            string text = code;
            MatchCollection matchCollection;
            if (objects.ContainsKey("IGroupScreen"))
            {
                // match.Value runs from the variable name through the '(' of SetScreen, so it is
                // reused as the start of the rewritten call.
                matchCollection = Regex.Matches(text, string.Format("({0})\\s*.\\s*SetScreen\\s*\\(", objects["IGroupScreen"]));
                if (matchCollection.Count > 0)
                {
                    // Matches are found on the text as it was before this loop, so offset carries
                    // the total growth from earlier rewrites and shifts each later match index.
                    int offset = 0;
                    foreach (Match match in matchCollection)
                    {
                        int callStart = match.Index + offset;
                        int openParen = text.IndexOf("(", callStart);
                        int closingIndex = text.GetClosingCharIndex(openParen, '(', ')');
                        string[] arguments = SplitParameters(text.Substring(openParen + 1, closingIndex - openParen - 1));
                        string head = text.Substring(0, callStart);
                        // tail starts at the call's ')' itself, so the rebuilt call keeps that
                        // ')'.
                        string tail = text.Substring(closingIndex, text.Length - closingIndex);
                        string oldCall = text.Substring(callStart, closingIndex - callStart);
                        // oldCodeSize equals closingIndex, which is the length up to the ')' but
                        // not including it.
                        int oldCodeSize = (head + oldCall).Length;
                        if (arguments.Length == 2)
                        {
                            string dictionaryArg = arguments[1].Trim();
                            // Only a second argument that is not a quoted word, and whose name
                            // plus each html dictionary suffix already appears earlier in the
                            // text, is expanded. "s.SetScreen(a, d)" becomes "s.SetScreen(a,
                            // d.dicKeys, d" followed by the values suffix and ")". Other calls
                            // stay as they are.
                            if (!Regex.IsMatch(dictionaryArg, "\\\"[\\w]+\\\"") && head.Contains(dictionaryArg + htmlDictionaryKeysSufix) && head.Contains(dictionaryArg + htmlDictionaryValuesSufix))
                            {
                                text = head + match.Value + arguments[0].Trim() + ", " + dictionaryArg + ".dicKeys, " + dictionaryArg + htmlDictionaryValuesSufix;
                                int newCodeSize = text.Length;
                                text += tail;
                                // Neither size includes the ')' or tail, so their difference is
                                // exactly how far later matches have moved.
                                offset += newCodeSize - oldCodeSize;
                            }
                        }
                    }
                }
            }
            if (objects.ContainsKey("IMultitagViewer"))
            {
                matchCollection = Regex.Matches(text, string.Format("({0})\\s*.\\s*(Add|Filter)\\s*\\(", objects["IMultitagViewer"]));
                if (matchCollection.Count > 0)
                {
                    int offset = 0;
                    foreach (Match match in matchCollection)
                    {
                        int callStart = match.Index + offset;
                        int openParen = text.IndexOf("(", callStart);
                        int closingIndex = text.GetClosingCharIndex(openParen, '(', ')');
                        string[] arguments = SplitParameters(text.Substring(openParen + 1, closingIndex - openParen - 1));
                        string head = text.Substring(0, callStart);
                        string tail = text.Substring(closingIndex, text.Length - closingIndex);
                        string oldCall = text.Substring(callStart, closingIndex - callStart);
                        int oldCodeSize = (head + oldCall).Length;
                        int newCodeSize = 0;
                        // Calls with any other number of arguments are left unchanged and do not
                        // move offset.
                        switch (arguments.Length)
                        {
                            // A single argument is treated as a dictionary and split into keys and
                            // values, so "v.Filter(d)" becomes "v.Filter(d.dicKeys, d.dicValues)".
                            case 1:
                            {
                                string dictionaryArg = arguments[0].Trim();
                                text = head + match.Value + dictionaryArg + ".dicKeys, " + dictionaryArg + ".dicValues";
                                newCodeSize = text.Length;
                                text += tail;
                                offset += newCodeSize - oldCodeSize;
                                break;
                            }
                            // With two arguments, a second argument built in place becomes a
                            // script array, so "v.Add(t, new List<string> { \"a\" })" becomes
                            // "v.Add(t,[\"a\"])". The first argument is kept untrimmed.
                            case 2:
                            {
                                string collectionArg = arguments[1].Trim();
                                collectionArg = FixCollectionCreationCode(collectionArg);
                                text = head + match.Value + arguments[0] + "," + collectionArg;
                                newCodeSize = text.Length;
                                text += tail;
                                offset += newCodeSize - oldCodeSize;
                                break;
                            }
                        }
                    }
                }
            }
            if (objects.ContainsKey("IGrouping"))
            {
                matchCollection = Regex.Matches(text, string.Format("({0})\\s*.\\s*get_Children\\s*\\(\\s*\\)\\s*.\\s*get_Item\\s*\\(", objects["IGrouping"]));
                if (matchCollection.Count > 0)
                {
                    int offset = 0;
                    foreach (Match match in matchCollection)
                    {
                        int callStart = match.Index + offset;
                        // ".get_Item" is nine characters long, so this index lands on the '(' of
                        // get_Item.
                        int openParen = text.IndexOf(".get_Item(", callStart) + 9;
                        int closingIndex = text.GetClosingCharIndex(openParen, '(', ')');
                        string[] arguments = SplitParameters(text.Substring(openParen + 1, closingIndex - openParen - 1));
                        string head = text.Substring(0, callStart);
                        // Here tail skips the ')', because the call turns into an indexer.
                        string tail = text.Substring(closingIndex + 1, text.Length - (closingIndex + 1));
                        string oldCall = text.Substring(callStart, closingIndex - callStart);
                        int oldCodeSize = (head + oldCall).Length;
                        if (arguments.Length == 1)
                        {
                            string indexArg = arguments[0].Trim();
                            // "g.get_Children().get_Item(i)" becomes "g.get_Children()[i]". A
                            // get_Item call with more than one argument is left alone.
                            text = head + match.Value.Replace(".get_Item(", "[" + indexArg + "]");
                            int newCodeSize = text.Length;
                            text += tail;
                            // The old size was measured up to the ')', and that ')' is now
                            // dropped, so the text shrank by one more than the size difference.
                            offset += newCodeSize - oldCodeSize - 1;
                        }
                    }
                }
            }
            // OpenGraphic calls are only rewritten in text that creates a JSDictionary.
            if (text.Contains("new JSDictionary();"))
            {
                // Matches "Window" on its own, or followed by a run of characters from the
                // bracketed set such as ".Owner", then OpenGraphic and its '('.
                matchCollection = Regex.Matches(text, "(Window|Window[\\s*.Owner]+).OpenGraphic\\s*\\(");
                if (matchCollection.Count > 0)
                {
                    int offset = 0;
                    foreach (Match match in matchCollection)
                    {
                        int callStart = match.Index + offset;
                        int openParen = text.IndexOf("(", callStart);
                        int closingIndex = text.GetClosingCharIndex(openParen, '(', ')');
                        string[] arguments = SplitParameters(text.Substring(openParen + 1, closingIndex - openParen - 1));
                        string head = text.Substring(0, callStart);
                        string tail = text.Substring(closingIndex + 1, text.Length - (closingIndex + 1));
                        string oldCall = text.Substring(callStart, closingIndex - callStart);
                        int oldCodeSize = (head + oldCall).Length;
                        if (arguments.Length == 2)
                        {
                            string graphicName = arguments[0].Trim();
                            string parameters = arguments[1];
                            // A parameter that is a quoted word or a ScriptTagValues lookup is
                            // passed on as it is. Anything else is treated as a dictionary
                            // variable and split into keys and values. The argument keeps its
                            // leading space, which the ScriptTagValues pattern relies on.
                            if (!Regex.IsMatch(parameters, "\\\"[\\w]+\\\"") && !Regex.IsMatch(parameters, " ScriptTagValues\\[.+\\]"))
                            {
                                parameters = parameters + ".dicKeys, " + parameters + htmlDictionaryValuesSufix;
                            }
                            // The ')' is written here and tail starts after the old one. So
                            // "Window.OpenGraphic(g, d)" becomes "Window.OpenGraphic(g,
                            // d.dicKeys,  d" plus the values suffix and ")".
                            text = head + match.Value + graphicName + ", " + parameters + ")";
                            int newCodeSize = text.Length;
                            text += tail;
                            // The new size counts the ')' that the old size left out, so one is
                            // subtracted.
                            offset += newCodeSize - oldCodeSize - 1;
                        }
                    }
                }
            }
            // Turns Enumerable.Except(type, a, b, comparer) into "a.Except(b, flag)". The flag is
            // false for the ordinal ignore-case comparer and true for any other comparer.
            if (text.Contains("System.Linq.Enumerable.Except(System.String.ctor,") || text.Contains("System.Linq.Enumerable.Except(System.String,"))
            {
                foreach (string prefix in new string[] { "System.Linq.Enumerable.Except(System.String.ctor,", "System.Linq.Enumerable.Except(System.String," })
                {
                    while (text.Contains(prefix))
                    {
                        int start = text.IndexOf(prefix) + prefix.Length;
                        // The rest of the text is split on every comma, so parts[0] and parts[1]
                        // are the source and the excluded set only when neither of them contains a
                        // comma.
                        string[] parts = text.Substring(start).Split(new char[]
                        {
                            ','
                        });
                        if (parts.Length > 2)
                        {
                            string newValue = parts[0].Trim() + ".Except(" + parts[1].Trim();
                            string comparer = parts[2];
                            int depth = 0;
                            // The comparer piece is cut at its first unbalanced ')', which is the
                            // ')' of the Except call.
                            for (int j = 0; j < comparer.Length; j++)
                            {
                                if (comparer[j] == '(')
                                {
                                    depth++;
                                }
                                else if (comparer[j] == ')')
                                {
                                    if (depth <= 0)
                                    {
                                        comparer = comparer.Substring(0, j).Trim();
                                        break;
                                    }
                                    depth--;
                                }
                            }
                            if (comparer == "System.StringComparer.get_OrdinalIgnoreCase()")
                            {
                                newValue += ", false";
                            }
                            else
                            {
                                newValue += ", true";
                            }
                            depth = 0;
                            int closing = -1;
                            // closing is the ')' of the Except call, and the text from it onward
                            // is kept. So "System.Linq.Enumerable.Except(System.String, a, b,
                            // System.StringComparer.get_OrdinalIgnoreCase())" ends up as
                            // "a.Except(b, false)".
                            for (int k = start; k < text.Length; k++)
                            {
                                if (text[k] == '(')
                                {
                                    depth++;
                                }
                                else if (text[k] == ')')
                                {
                                    if (depth <= 0)
                                    {
                                        closing = k;
                                        break;
                                    }
                                    depth--;
                                }
                            }
                            text = text.Substring(0, start - prefix.Length) + newValue + text.Substring(closing);
                        }
                        else
                        {
                            // With fewer than three pieces the call cannot be rewritten, so this
                            // prefix is given up and its remaining occurrences are left for the
                            // blanket removals at the end.
                            break;
                        }
                    }
                }
            }
            // Only the source survives here: everything from the source up to the call's ')' is
            // dropped. So "System.Linq.Enumerable.OrderBy(System.String, System.String, list, x =>
            // x)" becomes "list.OrderBy()".
            if (text.Contains("System.Linq.Enumerable.OrderBy(System.String.ctor, System.String.ctor,") || text.Contains("System.Linq.Enumerable.OrderBy(System.String, System.String,"))
            {
                foreach (string prefix in new string[] { "System.Linq.Enumerable.OrderBy(System.String.ctor, System.String.ctor,", "System.Linq.Enumerable.OrderBy(System.String, System.String," })
                {
                    while (text.Contains(prefix))
                    {
                        int start = text.IndexOf(prefix) + prefix.Length;
                        int depth = 0;
                        string[] parts = text.Substring(start).Split(',');
                        // Split always returns at least one piece, so this test always passes.
                        if (parts.Length != 0)
                        {
                            string source = parts[0].Trim();
                            int closing = -1;
                            for (int i = start; i < text.Length; i++)
                            {
                                if (text[i] == '(')
                                {
                                    depth++;
                                }
                                else if (text[i] == ')')
                                {
                                    if (depth > 0)
                                    {
                                        depth--;
                                    }
                                    else
                                    {
                                        closing = i;
                                        break;
                                    }
                                }
                            }
                            // Each pass replaces the first occurrence of the prefix, which is how
                            // the while loop moves forward.
                            text = text.Substring(0, start - prefix.Length) + source + ".OrderBy(" + text.Substring(closing);
                        }
                    }
                }
            }
            // The source is the text up to the first ')' after the prefix, and the call keeps only
            // its ')'. So "System.Linq.Enumerable.Distinct(System.String, list)" becomes
            // "list.Distinct()".
            if (text.Contains("System.Linq.Enumerable.Distinct(System.String.ctor,") || text.Contains("System.Linq.Enumerable.Distinct(System.String,"))
            {
                foreach (string prefix in new string[] { "System.Linq.Enumerable.Distinct(System.String.ctor,", "System.Linq.Enumerable.Distinct(System.String," })
                {
                    while (text.Contains(prefix))
                    {
                        int start = text.IndexOf(prefix) + prefix.Length;
                        string[] parts = text.Substring(start).Split(')');
                        if (parts.Length != 0)
                        {
                            int depth = 0;
                            string source = parts[0].Trim();
                            int closing = -1;
                            for (int i = start; i < text.Length; i++)
                            {
                                if (text[i] == '(')
                                {
                                    depth++;
                                }
                                else if (text[i] == ')')
                                {
                                    if (depth > 0)
                                    {
                                        depth--;
                                    }
                                    else
                                    {
                                        closing = i;
                                        break;
                                    }
                                }
                            }
                            text = text.Substring(0, start - prefix.Length) + source + ".Distinct(" + text.Substring(closing);
                        }
                    }
                }
            }
            // Only the prefix is swapped for "ConvertToList(", so the arguments after the type
            // name stay. "System.Linq.Enumerable.ToList(System.String, list)" becomes
            // "ConvertToList( list)".
            if (text.Contains("System.Linq.Enumerable.ToList(System.String.ctor,") || text.Contains("System.Linq.Enumerable.ToList(System.String,"))
            {
                foreach (string prefix in new string[] { "System.Linq.Enumerable.ToList(System.String.ctor,", "System.Linq.Enumerable.ToList(System.String," })
                {
                    while (text.Contains(prefix))
                    {
                        int start = text.IndexOf(prefix) + prefix.Length;
                        text = text.Substring(0, start - prefix.Length) + "ConvertToList(" + text.Substring(start);
                    }
                }
            }
            // The whole argument becomes the owner of a length property, with its leading space
            // kept. "System.Linq.Enumerable.length(System.String, f(x))" becomes " f(x).length".
            if (text.Contains("System.Linq.Enumerable.length(System.String,"))
            {
                string prefix = "System.Linq.Enumerable.length(System.String,";
                while (text.Contains(prefix))
                {
                    int start = text.IndexOf(prefix) + prefix.Length;
                    int closing = text.IndexOf(")", start);
                    int opening = text.IndexOf("(", start, closing - start);
                    // Each '(' found before the candidate ')' pushes closing to the next ')', and
                    // the search for '(' restarts after the one just found. This keeps nested
                    // calls inside the argument whole.
                    while (opening >= 0)
                    {
                        closing = text.IndexOf(")", closing + 1);
                        opening = text.IndexOf("(", opening + 1, closing - (opening + 1));
                    }
                    string source = text.Substring(start, closing - start);
                    text = text.Substring(0, start - prefix.Length) + source + ".length" + text.Substring(closing + 1);
                }
            }
            // These blanket removals run last because every earlier prefix contains
            // "System.Linq.Enumerable." and several contain ".ctor". Run earlier, they would hide
            // those patterns from the specific rewrites.
            if (text.Contains("System.Linq.Enumerable."))
            {
                text = text.Replace("System.Linq.Enumerable.", "");
            }
            // Once any ".ctor(" appears, every ".ctor" is removed, not only the ones directly
            // before a '('.
            if (text.Contains(".ctor("))
            {
                text = text.Replace(".ctor", "");
            }
            return text;
        }
    }
}
