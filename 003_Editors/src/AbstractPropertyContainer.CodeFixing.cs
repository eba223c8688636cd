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
        /// Removes each run of '$'-prefixed tokens that sits directly before an opening parenthesis
        /// and keeps only the '(' itself. For example, "$$ab(" and "$1$x(" both become "(".
        /// </summary>
        protected string ClearParametersReferences(string code)
        {
            string result = code;
            Regex regex = new Regex("(\\$?\\$[a-zA-Z0-9]+|\\$[0-9]*\\$[a-zA-Z0-9]*)+\\(");
            result = regex.Replace(result, "(");
            return result;
        }
        /// <summary>
        /// Splits an argument list on top-level commas only. A comma counts only when it is outside
        /// nested parentheses, double quotes and single quotes. For example, a, f(b,c), "x,y" gives
        /// three items. With no separator the whole string comes back as one item, so an empty
        /// input yields one empty item.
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
                    // A double quote preceded by a backslash is escaped and does not toggle the
                    // quoted state.
                    if (i == 0 || paramsString[i - 1] != '\\')
                    {
                        doubleQuotes++;
                    }
                }
                else if (c == '\'')
                {
                    // Inside a double-quoted string an apostrophe is text, not a quote delimiter.
                    if (doubleQuotes % 2 == 0)
                    {
                        singleQuotes++;
                    }
                }
                else if (c == '(')
                {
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
            for (int i = 0; i < separators.Count; i++)
            {
                string item;
                if (i != 0)
                {
                    // Each item lies between two consecutive separators, with both commas
                    // excluded.
                    item = paramsString.Substring(separators[i - 1] + 1, separators[i] - (separators[i - 1] + 1));
                }
                else
                {
                    item = paramsString.Substring(0, separators[i]);
                }
                list.Add(item);
            }
            string last;
            if (list.Count > 0)
            {
                // The tail after the last separator becomes the final item.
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
        /// Returns three indices: where searching starts, the '(' after it, and the matching ')'.
        /// All searches assume the text is present, because -1 is not checked before it is passed
        /// on.
        /// </summary>
        private int[] FindParam(string expression, int start, string searching)
        {
            int num = expression.IndexOf(searching, start);
            int num2 = expression.IndexOf('(', num);
            int num3 = expression.IndexOf(')', num2);
            // Moves the closing index past a ')' that sits inside a quoted string.
            num3 = AdjustClosingCharIndex(expression, num2, num3);
            int nextOpening = expression.IndexOf('(', num2 + 1);
            // Each '(' found before the current closing index means one more nesting level, so the
            // closing index moves to the next ')'. At most ten such steps are taken.
            for (int attempts = 10; attempts > 0; attempts--)
            {
                if (nextOpening == -1 || num3 <= nextOpening)
                {
                    break;
                }
                int nextClosing = expression.IndexOf(')', num3 + 1);
                if (nextClosing >= 0)
                {
                    num3 = nextClosing;
                }
                nextOpening = expression.IndexOf('(', nextOpening + 1);
            }
            return new int[]
            {
                num,
                num2,
                num3
            };
        }
        /// <summary>
        /// When a quoted string starts before the candidate ')' and ends after it, that ')' lies
        /// inside the quotes. The closing index then moves to the first ')' after the quote, and
        /// this repeats for any later quotes.
        /// </summary>
        private int AdjustClosingCharIndex(string expression, int index, int actualClosing)
        {
            int closing = actualClosing;
            int openQuote = expression.IndexOf('"', index, closing - index);
            while (openQuote != -1)
            {
                int closeQuote = expression.IndexOf('"', openQuote + 1);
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

            while (code.Contains(prefix))
            {
                string rest = code.Substring(code.IndexOf(prefix) + prefix.Length);
                int open = rest.IndexOf('(');
                if (open < 0)
                    break;
                string name = rest.Substring(0, open);
                string plain = name;
                int cut = -1;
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
        /// Rewrites calls in script text. Each block finds its matches on the text as it stood
        /// before that block started. After every rewrite the running offset adds (new length - old
        /// length), so the next match index still points at the same call.
        /// </summary>
        public string FixObjectCalls(string code, Dictionary<string, string> objects)
        {
            string text = code;
            MatchCollection matchCollection;
            if (objects.ContainsKey("IGroupScreen"))
            {
                // The match ends at the opening parenthesis. Arguments are read up to the matching
                // ')'.
                matchCollection = Regex.Matches(text, string.Format("({0})\\s*.\\s*SetScreen\\s*\\(", objects["IGroupScreen"]));
                if (matchCollection.Count > 0)
                {
                    int num = 0;
                    foreach (Match match in matchCollection)
                    {
                        int num2 = match.Index + num;
                        int num3 = text.IndexOf("(", num2);
                        int closingCharIndex = text.GetClosingCharIndex(num3, '(', ')');
                        string[] array = SplitParameters(text.Substring(num3 + 1, closingCharIndex - num3 - 1));
                        string str = text.Substring(0, num2);
                        // This tail starts at the closing ')', so appending it closes the
                        // rewritten call again.
                        string str2 = text.Substring(closingCharIndex, text.Length - closingCharIndex);
                        string str3 = text.Substring(num2, closingCharIndex - num2);
                        int oldCodeSize = (str + str3).Length;
                        if (array.Length == 2)
                        {
                            string text2 = array[1].Trim();
                            // Only a bare variable is expanded, not a quoted literal. It is
                            // expanded only when keys and values variables with the suffixes are
                            // declared earlier in the text. In that case the call receives the
                            // keys and values as two arguments instead of one dictionary.
                            if (!Regex.IsMatch(text2, "\\\"[\\w]+\\\"") && str.Contains(text2 + htmlDictionaryKeysSufix) && str.Contains(text2 + htmlDictionaryValuesSufix))
                            {
                                text = str + match.Value + array[0].Trim() + ", " + text2 + ".dicKeys, " + text2 + htmlDictionaryValuesSufix;
                                int newCodeSize = text.Length;
                                text += str2;
                                num += newCodeSize - oldCodeSize;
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
                    int num4 = 0;
                    foreach (Match match3 in matchCollection)
                    {
                        int num5 = match3.Index + num4;
                        int num6 = text.IndexOf("(", num5);
                        int closingCharIndex3 = text.GetClosingCharIndex(num6, '(', ')');
                        string[] array3 = SplitParameters(text.Substring(num6 + 1, closingCharIndex3 - num6 - 1));
                        string str5 = text.Substring(0, num5);
                        string str6 = text.Substring(closingCharIndex3, text.Length - closingCharIndex3);
                        string str7 = text.Substring(num5, closingCharIndex3 - num5);
                        int num7 = (str5 + str7).Length;
                        int newCodeSize = 0;
                        switch (array3.Length)
                        {
                            case 1:
                            {
                                string text3 = array3[0].Trim();
                                // A single dictionary argument becomes two arguments: its .dicKeys
                                // and its .dicValues.
                                text = str5 + match3.Value + text3 + ".dicKeys, " + text3 + ".dicValues";
                                newCodeSize = text.Length;
                                text += str6;
                                num4 += newCodeSize - num7;
                                break;
                            }
                            case 2:
                            {
                                string text4 = array3[1].Trim();
                                text4 = FixCollectionCreationCode(text4);
                                text = str5 + match3.Value + array3[0] + "," + text4;
                                newCodeSize = text.Length;
                                text += str6;
                                num4 += newCodeSize - num7;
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
                    int num8 = 0;
                    foreach (Match match4 in matchCollection)
                    {
                        int num9 = match4.Index + num8;
                        // ".get_Item" is 9 characters long, so adding 9 lands on its '('.
                        int num10 = text.IndexOf(".get_Item(", num9) + 9;
                        int closingCharIndex4 = text.GetClosingCharIndex(num10, '(', ')');
                        string[] array4 = SplitParameters(text.Substring(num10 + 1, closingCharIndex4 - num10 - 1));
                        string str8 = text.Substring(0, num9);
                        // This tail starts after the closing ')' because the indexer brackets
                        // replace the call parentheses.
                        string text5 = text.Substring(closingCharIndex4 + 1, text.Length - (closingCharIndex4 + 1));
                        string str9 = text.Substring(num9, closingCharIndex4 - num9);
                        int num11 = (str8 + str9).Length;
                        if (array4.Length == 1)
                        {
                            string text6 = array4[0].Trim();
                            // The trailing ".get_Item(" of the match becomes "[arg]". For example,
                            // g.get_Children().get_Item(i) turns into g.get_Children()[i].
                            text = str8 + match4.Value.Replace(".get_Item(", "[" + text6 + "]");
                            int num12 = text.Length;
                            text += text5;
                            // The old span excludes the ')', but that ')' was also dropped, so one
                            // more character must be subtracted from the offset.
                            num8 += num12 - num11 - 1;
                        }
                    }
                }
            }
            // OpenGraphic arguments are rewritten only when the script builds a JSDictionary
            // somewhere.
            if (text.Contains("new JSDictionary();"))
            {
                matchCollection = Regex.Matches(text, "(Window|Window[\\s*.Owner]+).OpenGraphic\\s*\\(");
                if (matchCollection.Count > 0)
                {
                    int num13 = 0;
                    foreach (Match match5 in matchCollection)
                    {
                        int num14 = match5.Index + num13;
                        int num15 = text.IndexOf("(", num14);
                        int closingCharIndex5 = text.GetClosingCharIndex(num15, '(', ')');
                        string[] array5 = SplitParameters(text.Substring(num15 + 1, closingCharIndex5 - num15 - 1));
                        string str10 = text.Substring(0, num14);
                        string text7 = text.Substring(closingCharIndex5 + 1, text.Length - (closingCharIndex5 + 1));
                        string str11 = text.Substring(num14, closingCharIndex5 - num14);
                        int num16 = (str10 + str11).Length;
                        if (array5.Length == 2)
                        {
                            string graphicName = array5[0].Trim();
                            string parameters = array5[1];
                            // Quoted literals and ScriptTagValues lookups are passed through
                            // unchanged. Any other second argument is expanded into keys and
                            // values.
                            if (!Regex.IsMatch(parameters, "\\\"[\\w]+\\\"") && !Regex.IsMatch(parameters, " ScriptTagValues\\[.+\\]"))
                            {
                                parameters = parameters + ".dicKeys, " + parameters + htmlDictionaryValuesSufix;
                            }
                            // The tail skipped the old ')', so it is written back here.
                            text = str10 + match5.Value + graphicName + ", " + parameters + ")";
                            int num17 = text.Length;
                            text += text7;
                            num13 += num17 - num16 - 1;
                        }
                    }
                }
            }
            if (text.Contains("System.Linq.Enumerable.Except(System.String.ctor,") || text.Contains("System.Linq.Enumerable.Except(System.String,"))
            {
                foreach (string text19 in new string[] { "System.Linq.Enumerable.Except(System.String.ctor,", "System.Linq.Enumerable.Except(System.String," })
                {
                    while (text.Contains(text19))
                    {
                        int num25 = text.IndexOf(text19) + text19.Length;
                        // The arguments are split on every comma regardless of nesting. The first
                        // two pieces are treated as source and other, and the third as the
                        // comparer.
                        string[] array9 = text.Substring(num25).Split(new char[]
                        {
                            ','
                        });
                        if (array9.Length > 2)
                        {
                            string newValue = array9[0].Trim() + ".Except(" + array9[1].Trim();
                            string text20 = array9[2];
                            int num26 = 0;
                            for (int j = 0; j < text20.Length; j++)
                            {
                                if (text20[j] == '(')
                                {
                                    num26++;
                                }
                                else if (text20[j] == ')')
                                {
                                    // The first ')' with no matching '(' ends the comparer
                                    // expression.
                                    if (num26 <= 0)
                                    {
                                        text20 = text20.Substring(0, j).Trim();
                                        break;
                                    }
                                    num26--;
                                }
                            }
                            // An ordinal ignore-case comparer maps to a false flag and any other
                            // comparer maps to true. For example, Except(System.String, a, b,
                            // System.StringComparer.get_OrdinalIgnoreCase()) becomes a.Except(b,
                            // false).
                            if (text20 == "System.StringComparer.get_OrdinalIgnoreCase()")
                            {
                                newValue += ", false";
                            }
                            else
                            {
                                newValue += ", true";
                            }
                            num26 = 0;
                            int num27 = -1;
                            for (int k = num25; k < text.Length; k++)
                            {
                                if (text[k] == '(')
                                {
                                    num26++;
                                }
                                else if (text[k] == ')')
                                {
                                    if (num26 <= 0)
                                    {
                                        num27 = k;
                                        break;
                                    }
                                    num26--;
                                }
                            }
                            // The text from the unmatched ')' onward is kept, so that ')' closes
                            // the new call. The prefix is gone afterwards, so the while loop
                            // advances.
                            text = text.Substring(0, num25 - text19.Length) + newValue + text.Substring(num27);
                        }
                        else
                        {
                            // With fewer than three pieces the call is left untouched. This stops
                            // the loop, because otherwise the prefix would stay present forever.
                            break;
                        }
                    }
                }
            }
            if (text.Contains("System.Linq.Enumerable.OrderBy(System.String.ctor, System.String.ctor,") || text.Contains("System.Linq.Enumerable.OrderBy(System.String, System.String,"))
            {
                foreach (string prefix in new string[] { "System.Linq.Enumerable.OrderBy(System.String.ctor, System.String.ctor,", "System.Linq.Enumerable.OrderBy(System.String, System.String," })
                {
                    while (text.Contains(prefix))
                    {
                        // Only the first comma piece is kept as the source. Everything after it,
                        // up to the unmatched ')', is dropped. For example, OrderBy(System.String,
                        // System.String, a, k) becomes a.OrderBy().
                        int start = text.IndexOf(prefix) + prefix.Length;
                        int depth = 0;
                        string[] parts = text.Substring(start).Split(',');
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
                            text = text.Substring(0, start - prefix.Length) + source + ".OrderBy(" + text.Substring(closing);
                        }
                    }
                }
            }
            if (text.Contains("System.Linq.Enumerable.Distinct(System.String.ctor,") || text.Contains("System.Linq.Enumerable.Distinct(System.String,"))
            {
                foreach (string prefix in new string[] { "System.Linq.Enumerable.Distinct(System.String.ctor,", "System.Linq.Enumerable.Distinct(System.String," })
                {
                    while (text.Contains(prefix))
                    {
                        int start = text.IndexOf(prefix) + prefix.Length;
                        // The source is everything up to the first ')', so the result is
                        // source.Distinct().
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
            if (text.Contains("System.Linq.Enumerable.ToList(System.String.ctor,") || text.Contains("System.Linq.Enumerable.ToList(System.String,"))
            {
                foreach (string prefix in new string[] { "System.Linq.Enumerable.ToList(System.String.ctor,", "System.Linq.Enumerable.ToList(System.String," })
                {
                    while (text.Contains(prefix))
                    {
                        int start = text.IndexOf(prefix) + prefix.Length;
                        // Only the prefix is replaced. The remaining arguments and the ')' stay as
                        // the arguments of ConvertToList.
                        text = text.Substring(0, start - prefix.Length) + "ConvertToList(" + text.Substring(start);
                    }
                }
            }
            if (text.Contains("System.Linq.Enumerable.length(System.String,"))
            {
                string prefix = "System.Linq.Enumerable.length(System.String,";
                while (text.Contains(prefix))
                {
                    int start = text.IndexOf(prefix) + prefix.Length;
                    int closing = text.IndexOf(")", start);
                    // Each '(' inside the current span pushes the closing index to the next ')'.
                    // This continues until the span holds no further '('.
                    int opening = text.IndexOf("(", start, closing - start);
                    while (opening >= 0)
                    {
                        closing = text.IndexOf(")", closing + 1);
                        opening = text.IndexOf("(", opening + 1, closing - (opening + 1));
                    }
                    string source = text.Substring(start, closing - start);
                    // The call's own ')' is removed because .length is written as a property, not
                    // as a call.
                    text = text.Substring(0, start - prefix.Length) + source + ".length" + text.Substring(closing + 1);
                }
            }
            // This runs after the specific rewrites, since those search for the full namespace
            // prefix. Any Enumerable call that remains just loses its namespace.
            if (text.Contains("System.Linq.Enumerable."))
            {
                text = text.Replace("System.Linq.Enumerable.", "");
            }
            // Any ".ctor" left over, including those in type arguments, is removed once a ".ctor("
            // call is present.
            if (text.Contains(".ctor("))
            {
                text = text.Replace(".ctor", "");
            }
            return text;
        }
    }
}
