/*
 * Rewrites C# source text by replacing each key of the JsSystemIOReplacementList map with its
 * template, all on one working string, so each key sees the output of the keys before it.
 * Templates with no markers are swapped by plain Replace. For the others, the call arguments after
 * every occurrence of the key are collected first, then the key is replaced, then "[P" slots are
 * filled with those arguments, and each "[R)]" marker consumes the text that follows it.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace WPFHelpers.Compilers
{
    public partial class CsToJsObject : IDisposable
    {
        /// <summary>
        /// Rewrites each key of the JsSystemIOReplacementList map in the source into its template. Templates
        /// without "[P" or "[R)]" are plain text swaps; others take call arguments into numbered
        /// slots or pull a following block in.
        /// </summary>
        public string JSCodeSystemIOTreatment(string codeToTreat)
        {
            string cs = codeToTreat;
            Regex Identifier = new("^\\w+$");
            int i = -1;
            foreach (string current in JsSystemIOReplacementList().Keys)
            {
                string cRT = current;
                string treatment = "";
                JsSystemIOReplacementList().TryGetValue(cRT, out treatment);
                // Plain swaps replace every occurrence and skip the argument and marker passes.
                if (!treatment.Contains("[P") && !treatment.Contains("[R)]"))
                {
                    cs = cs.Replace(cRT, treatment);
                    continue;
                }
                i = cs.IndexOf(cRT);
                if (i < 0)
                {
                    continue;
                }
                bool flag = false;
                int k = 0;
                int paf = 0;
                List<String> allE = new List<String>();
                // Scanning starts at the first '(' after the key, which is taken as the call's
                // argument list.
                i = cs.IndexOf("(", i);
                string argument = "";
                if (treatment.Contains("[P"))
                {
                    int length = 0;
                    // paf counts unescaped quotes, so an even value means outside a string
                    // literal; k is parenthesis depth. For File.ReadAllText("a,b", x) this
                    // collects "\"a,b\"" and " x", keeping the leading space.
                    while (i + length < cs.Length)
                    {
                        argument += cs[i + length];
                        if (argument == "(")
                        {
                            argument = "";
                        }
                        char chr = cs[i + length];
                        if (chr == '"' && cs[i + length - 1] != '\\')
                        {
                            paf++;
                        }
                        else if (chr == '(' && paf % 2 == 0)
                        {
                            k++;
                        }
                        else if (chr == ')' && paf % 2 == 0)
                        {
                            k--;
                        }
                        // A comma at depth 1 ends an argument; the comma itself is trimmed.
                        if (chr == ',' && k == 1 && paf % 2 == 0)
                        {
                            allE.Add(argument.Remove(argument.Length - 1));
                            argument = "";
                        }
                        // The closing parenthesis ends the last argument, then scanning jumps to
                        // the next occurrence of the key, so allE holds the arguments of all
                        // occurrences in order.
                        if (chr == ')' && k == 0 && paf % 2 == 0)
                        {
                            if (argument != "")
                            {
                                allE.Add(argument.Remove(argument.Length - 1));
                            }
                            i = cs.IndexOf(cRT, i);
                            if (i <= 0)
                            {
                                break;
                            }
                            argument = "";
                            // Stepping back one character makes the next read land on '(' again,
                            // which resets argument and raises k to 1.
                            i = cs.IndexOf("(", i) - 1;
                            length = 0;
                        }
                        length++;
                    }
                }
                // The original argument lists stay in the text right after each inserted template;
                // "[R)]" handling removes them.
                cs = cs.Replace(cRT, treatment);
                int num = 0;
                // Slots are filled in order of appearance across the whole string, one allE entry
                // each; the characters after "[P" are not used as an index. Extra slots are just
                // deleted.
                while (cs.IndexOf("[P") >= 0)
                {
                    i = cs.IndexOf("[P");
                    string placeholder = "";
                    flag = true;
                    int pos = 2;
                    while (i + pos < cs.Length && cs[i + pos] != ']')
                    {
                        if (cs[i + pos] == ')')
                        {
                            flag = false;
                        }
                        else
                        {
                            placeholder += cs[i + pos];
                        }
                        pos++;
                    }
                    // Removes "[P", the slot characters, ']' and one more character when a ')' was
                    // seen inside the slot.
                    cs = cs.Remove(i, 3 + placeholder.Length + (!flag ? 1 : 0));
                    if (allE.Count > num)
                    {
                        cs = cs.Insert(i, allE[num]);
                    }
                    num++;
                }
                string value = "";
                // The scan after each marker stops at an unmatched ')' or at ';' at depth 0; the
                // ';' is not counted, so it stays.
                while (cs.IndexOf("[R)]") >= 0)
                {
                    int removeCount = 0;
                    value = "";
                    k = 0;
                    paf = 0;
                    i = cs.IndexOf("[R)]");
                    int offset = 4;
                    while (i + offset < cs.Length)
                    {
                        char chr = cs[i + offset];
                        // A '{' at depth 0 starts capturing the following block into value,
                        // prefixed with '['.
                        if (chr == '{' && k == 0 && paf % 2 == 0)
                        {
                            value += "[";
                        }
                        if (value.StartsWith("[") && chr != '{')
                        {
                            value += chr;
                        }
                        removeCount++;
                        if (chr == '"' && cs[i + offset - 1] != '\\')
                        {
                            paf++;
                        }
                        if (chr == '(' && paf % 2 == 0)
                        {
                            k++;
                        }
                        else if (chr == ')' && k > 0 && paf % 2 == 0)
                        {
                            k--;
                        }
                        else if (chr == ')' && k == 0 && paf % 2 == 0)
                        {
                            break;
                        }
                        else if (chr == ';' && k == 0 && paf % 2 == 0)
                        {
                            removeCount--;
                            break;
                        }
                        offset++;
                    }
                    // For "[R)](a, b);" six characters are removed, or five when the last slot had
                    // no ')'.
                    cs = cs.Remove(i + 4, removeCount - (flag ? 1 : 0));
                    // When a block was captured, the marker and the two characters before it are
                    // replaced by that block.
                    int cut = value.Length > 2 ? 2 : 0;
                    cs = cs.Remove(i - cut, 4 + cut);
                    if (value.Length > 2)
                    {
                        cs = cs.Insert(i - 2, value);
                    }
                }
            }
            return cs;
        }
    }
}
