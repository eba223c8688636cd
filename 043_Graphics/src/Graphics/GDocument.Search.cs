/*
 * Finds where a search text occurs in a graphic's script text and adds a MessageData reference for
 * each hit to a list the caller supplies. SearchTagsAndFunctions picks the route: a plain literal
 * search, or a tag search (for entries starting with '@' or '#', or in replace mode) followed by a
 * search for library functions and project settings. Each search splits the text on '\n' and
 * reports 1-based line numbers with a column, a length and a display value. CreateScriptReference
 * builds every hit, so the EditorReference passed in must be a GraphicEditorReference. Two hot-key
 * helpers forward to each item in Items.
 */
using System;
using System.CodeDom;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Printing;
using System.Text.RegularExpressions;
using System.Windows;
using Xceed.Wpf.Toolkit;
using Graphics.Dialogs.Controls;
using Graphics.Objects;
using Graphics.Objects.Properties;
using Graphics.Objects.ScriptObjects;
using Kernel;
using Kernel.Helpers;
using Kernel.Logic;
using Kernel.Messages;
using Kernel.Tag;
using Graphics.Objects.ChartObjects;
using System.Windows.Controls;
using Graphics.Helpers;
using Point = System.Windows.Point;
using ConfigSuite.ProjectSettings;
using ConfigSuite.Security;
using Microsoft.Win32;
using System.Windows.Media.Effects;
using Graphics.Dialogs;
using ICSharpCode.AvalonEdit;
using Editors;

namespace Graphics
{
    /// <summary>
    /// A graphic that manage a graphic document.
    /// </summary>
    public partial class GDocument : AbstractDocument, IGDocumentWrapper, IGraphicSecurity, IEventHandler
    {
        /// <summary>
        /// Searches the given text for tags and functions.
        /// </summary>
        public void SearchTagsAndFunctions(string searchEntry, string property, List<MessageData> list, EditorReference ed, bool isCaseSensitive, bool isMatchWholeWord, bool toReplace = false, bool simpleSearch = false, bool onlyTags = false)
        {
            // When simpleSearch is set, only the literal search runs, and neither tags nor
            // functions are looked up.
            if (simpleSearch)
            {
                SimpleSearch(searchEntry, property, list, ed, isCaseSensitive, isMatchWholeWord);
                return;
            }

            // Tag search runs only for '@' or '#' entries or in replace mode, while the function
            // search below always runs, so one call can add both kinds of hits. SearchFunctions
            // skips any entry containing '@', so for "@TANK" only tag hits come back.
            if (searchEntry.StartsWith("@") || searchEntry.StartsWith("#") || toReplace)
            {
                SearchTags(searchEntry, property, list, ed, isCaseSensitive, isMatchWholeWord, -1, toReplace, onlyTags);
            }

            SearchFunctions(searchEntry, property, list, ed, isCaseSensitive, isMatchWholeWord);
        }

        /// <summary>
        /// Searches every occurrence of the given text, line by line.
        /// </summary>
        public void SimpleSearch(string searchEntry, string property, List<MessageData> list, EditorReference ed, bool isCaseSensitive, bool isMatchWholeWord)
        {
            // An empty entry or empty text adds nothing to the list.
            if (string.IsNullOrEmpty(searchEntry) || string.IsNullOrEmpty(property))
            {
                return;
            }

            List<string> lines = property.Split('\n', StringSplitOptions.None).ToList();
            for (int lineIndex = 0; lineIndex < lines.Count; lineIndex++)
            {
                string text = lines[lineIndex];
                int index = text.IndexOf(searchEntry);
                while (index >= 0)
                {
                    list.Add(CreateScriptReference(searchEntry, ed, lineIndex + 1, index, searchEntry.Length, searchEntry));
                    // Restarting one character after the last hit lets overlapping matches count:
                    // entry "aa" in "aaa" gives hits at columns 0 and 1.
                    index = text.IndexOf(searchEntry, index + 1);
                }
            }
        }

        /// <summary>
        /// Searches the library functions and project settings used in the given text.
        /// </summary>
        public void SearchFunctions(string searchEntry, string property, List<MessageData> list, EditorReference ed, bool isCaseSensitive, bool isMatchWholeWord)
        {
            // An empty entry or empty text adds nothing to the list.
            if (string.IsNullOrEmpty(searchEntry) || string.IsNullOrEmpty(property))
            {
                return;
            }

            List<string> lines = property.Split('\n', StringSplitOptions.None).ToList();
            for (int lineIndex = 0; lineIndex < lines.Count; lineIndex++)
            {
                string text = lines[lineIndex];
                // A dot marks a qualified entry such as "Lib.Func". That switches matching from
                // "any library, function or setting member containing the name" to "the name must
                // start with a library or setting key".
                bool isSimpleName = true;
                string functionName = searchEntry;
                if (functionName.Contains("."))
                {
                    isSimpleName = false;
                }
                // The argument list is cut off after trimming, so "Lib.Func(1, 2)" is searched as
                // "Lib.Func".
                functionName = functionName.Trim();
                if (functionName.Contains("("))
                {
                    functionName = functionName.Remove(functionName.IndexOf("("));
                }

                // The lookup below does not depend on where the name was found, so every
                // occurrence in the line yields the same target, reported at a different column.
                int functionIndex = text.IndexOf(functionName);
                // Entries containing '@' are tags, and the function search never reports them.
                while (functionIndex >= 0 && !functionName.Contains('@'))
                {
                    bool found = false;
                    if (isSimpleName)
                    {
                        // First pass: the first library name, in key order, that contains the
                        // entry. It ignores case unless isCaseSensitive is set. The reported
                        // length is the library name's length, not the entry's.
                        foreach (string library in PHIFunctionLibraryHelper.PHIFunctionLibraryDictionary.Keys)
                        {
                            if ((!isCaseSensitive ? library.ToLower() : library).Contains(!isCaseSensitive ? functionName.ToLower() : functionName))
                            {
                                list.Add(CreateScriptReference(library, ed, lineIndex + 1, functionIndex, library.Length, library));
                                found = true;
                                break;
                            }
                        }

                        if (!found)
                        {
                            // Second pass, only if no library name matched: the first function
                            // whose name contains the entry, always compared case-sensitively. The
                            // reference names "Library.Function" but spans only the entry's
                            // length.
                            foreach (string library in PHIFunctionLibraryHelper.PHIFunctionLibraryDictionary.Keys)
                            {
                                PHIFunctionLibraryHelper.PHIFunctionLibraryDictionary.TryGetValue(library, out List<string> functions);
                                foreach (string function in functions)
                                {
                                    if (function.Contains(functionName))
                                    {
                                        list.Add(CreateScriptReference(library + "." + function, ed, lineIndex + 1, functionIndex, functionName.Length, library));
                                        found = true;
                                        break;
                                    }
                                }
                                if (found)
                                {
                                    break;
                                }
                            }
                        }

                        if (!found)
                        {
                            // Third pass, only if both passes above failed: project setting
                            // members, so a library name wins over a library function, and a
                            // library function wins over a setting member.
                            foreach (string setting in ProjectSettingsHandler.SearchHelper.Keys)
                            {
                                ProjectSettingsHandler.SearchHelper.TryGetValue(setting, out List<string> members);
                                foreach (string member in members)
                                {
                                    if (member.Contains(functionName))
                                    {
                                        list.Add(CreateScriptReference(setting + "." + member, ed, lineIndex + 1, functionIndex, functionName.Length, setting));
                                        found = true;
                                        break;
                                    }
                                }
                                if (found)
                                {
                                    break;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Qualified entry: only the first library key that prefixes the entry is
                        // examined, because the break below ends the loop even when none of its
                        // functions matched. Example: "Math.Ab" with key "Math" matches function
                        // "Abs", giving reference "Math.Abs".
                        foreach (string library in PHIFunctionLibraryHelper.PHIFunctionLibraryDictionary.Keys)
                        {
                            if (functionName.StartsWith(library))
                            {
                                PHIFunctionLibraryHelper.PHIFunctionLibraryDictionary.TryGetValue(library, out List<string> functions);
                                foreach (string function in functions)
                                {
                                    if ((library + "." + function).Contains(functionName))
                                    {
                                        list.Add(CreateScriptReference(library + "." + function, ed, lineIndex + 1, functionIndex, functionName.Length, library));
                                        found = true;
                                        break;
                                    }
                                }
                                break;
                            }
                        }

                        if (!found)
                        {
                            // Settings are tried the same way, taking the first key that prefixes
                            // the entry and the first member whose "Setting.Member" contains it.
                            foreach (string setting in ProjectSettingsHandler.SearchHelper.Keys)
                            {
                                if (functionName.StartsWith(setting))
                                {
                                    ProjectSettingsHandler.SearchHelper.TryGetValue(setting, out List<string> members);
                                    foreach (string member in members)
                                    {
                                        if ((setting + "." + member).Contains(functionName))
                                        {
                                            list.Add(CreateScriptReference(setting + "." + member, ed, lineIndex + 1, functionIndex, functionName.Length, setting));
                                            break;
                                        }
                                    }
                                    break;
                                }
                            }
                        }
                    }

                    // Moves on to the next occurrence in the same line, so each occurrence gets
                    // its own lookup.
                    functionIndex = text.IndexOf(functionName, functionIndex + 1);
                }
            }
        }

        /// <summary>
        /// Searches the tags, library functions and project settings used in the given text.
        /// </summary>
        public void SearchTags(string searchEntry, string property, List<MessageData> list, EditorReference ed, bool isCaseSensitive, bool isMatchWholeWord, int line = -1, bool toReplace = false, bool onlyTags = false)
        {
            // An empty entry or empty text adds nothing to the list.
            if (string.IsNullOrEmpty(searchEntry) || string.IsNullOrEmpty(property))
            {
                return;
            }

            List<string> lines = property.Split('\n', StringSplitOptions.None).ToList();
            for (int lineIndex = 0; lineIndex < lines.Count; lineIndex++)
            {
                string text = lines[lineIndex];
                // A line that does not start with '@' gets one prepended before it is handed to
                // VectorTagEnumerator together with ScreenTags.Dic.
                VectorTagEnumerator vectorEnumerator = new VectorTagEnumerator(text.StartsWith("@") ? text : "@" + text, ScreenTags.Dic);
                vectorEnumerator.AllowTagInIndex = true;
                TagEnumerator tagEnumerator = vectorEnumerator;

                while (tagEnumerator.MoveNext())
                {
                    var current = tagEnumerator.Current;
                    string tag;
                    string entry;
                    string pattern;
                    // Without case sensitivity, upper-cased copies of the tag and the entry are
                    // compared. current.TagFull keeps its original case and is still used as the
                    // reference name.
                    if (isCaseSensitive)
                    {
                        tag = current.TagFull;
                        entry = searchEntry;
                        pattern = entry;
                    }
                    else
                    {
                        tag = current.TagFull.ToUpper();
                        entry = searchEntry.ToUpper();
                        pattern = entry.ToUpper();
                    }

                    // Regex metacharacters are escaped so an indexed tag is matched literally as a
                    // regex. For example, "TAG[1]" becomes "TAG\[1\]".
                    pattern = Regex.Escape(pattern);
                    // Regex.Escape escapes '[' but not ']', so this step adds the backslash before
                    // ']' that makes the example above come out as shown.
                    if (pattern.Contains(']'))
                    {
                        pattern = pattern.Replace("]", "\\]");
                    }

                    // Replace mode uses the line's text, upper-cased unless isCaseSensitive is
                    // set. It first looks for whole-word regex matches of the entry after an '@',
                    // reporting each at match.Index + current.Position + 1.
                    if (toReplace)
                    {
                        string searchedText = isCaseSensitive ? text : text.ToUpper();
                        bool found = false;
                        foreach (Match match in Regex.Matches(searchedText, "@\\b" + pattern + "\\b"))
                        {
                            if (match.Value.Contains(entry))
                            {
                                list.Add(CreateScriptReference(current.TagFull, ed, lineIndex + 1, match.Index + current.Position + 1, entry.Length, tag));
                                found = true;
                            }
                        }

                        // Regex hits, or a whole-word request, end the tag loop for this line, so
                        // the looser substring fallback below does not run.
                        if (found || isMatchWholeWord)
                        {
                            break;
                        }

                        // Fallback: every occurrence of the entry in the line counts if a tag
                        // prefix sits in the right place. Example: entry "TANK" in "x=@TANK1" is
                        // found at index 3, and text[2] is '@', so it is reported even though the
                        // tag is longer.
                        int index = searchedText.IndexOf(entry);
                        while (index >= 0)
                        {
                            // If the entry carries its own '@' or '#', the prefix checked is its
                            // first character. Otherwise it is the character just before the
                            // match.
                            int offset = entry.StartsWith("@") || entry.StartsWith("#") ? 0 : 1;
                            int prefixIndex = index - offset;
                            bool hasTagPrefix = prefixIndex >= 0 && (text[prefixIndex] == '@' || text[prefixIndex] == '#');
                            // With onlyTags, a hit also requires the enumerated tag to equal
                            // searchEntry exactly, with case-sensitive comparison.
                            if (hasTagPrefix && (!onlyTags || current.TagFull.Equals(searchEntry)))
                            {
                                list.Add(CreateScriptReference(entry, ed, lineIndex + 1, index, entry.Length, entry));
                            }
                            index = searchedText.IndexOf(entry, index + 1);
                        }
                        // Replace mode always leaves the tag loop here, so only the first tag the
                        // enumerator yields for a line is processed.
                        break;
                    }

                    // Position and length are taken before the leading '@' is removed below, so
                    // length counts one character more than tag.
                    int position = current.Position;
                    int length = tag.Length + 1;
                    // A line without any '@' is prefixed with one, as the enumerator was. The
                    // function search after the tag loop takes its indices from this text.
                    if (!text.StartsWith("@") && !text.Contains('@'))
                    {
                        text = "@" + lines[lineIndex];
                    }
                    // Both the tag and the entry lose one leading '@', so the comparisons below
                    // work on bare names.
                    if (tag.StartsWith("@"))
                    {
                        tag = tag.Substring(1);
                    }
                    if (entry.StartsWith("@"))
                    {
                        entry = entry.Substring(1);
                    }

                    // Whole word: the bare names must be equal, or the entry "*" matches every
                    // tag. The span is the full TagFull length.
                    if (isMatchWholeWord)
                    {
                        if (tag.Equals(entry) || searchEntry == "*")
                        {
                            list.Add(CreateScriptReference(current.TagFull, ed, lineIndex + 1, current.Position, current.TagFull.Length, tag));
                        }
                    }
                    else if (entry.StartsWith("@"))
                    {
                        // This branch is reached only when the entry still starts with '@' after
                        // the one removed above. One more '@' is dropped, and the tag must start
                        // with what is left.
                        entry = entry.Substring(1);
                        if (tag.StartsWith(entry) || searchEntry == "@*")
                        {
                            list.Add(CreateScriptReference(current.TagFull, ed, lineIndex + 1, current.Position, tag.Length + 1, tag));
                        }
                    }
                    else if (entry.StartsWith("*") && entry.EndsWith("*"))
                    {
                        // "*ANK*" becomes "ANK" and matches any tag containing it. Replace removes
                        // every '*'.
                        entry = entry.Replace("*", "");
                        if (tag.Contains(entry))
                        {
                            list.Add(CreateScriptReference(current.TagFull, ed, lineIndex + 1, current.Position, tag.Length + 1, tag));
                        }
                    }
                    else if (entry.StartsWith("*"))
                    {
                        // "*ANK" matches tags ending in "ANK".
                        entry = entry.Substring(1);
                        if (tag.EndsWith(entry))
                        {
                            list.Add(CreateScriptReference(current.TagFull, ed, lineIndex + 1, current.Position, tag.Length + 1, tag));
                        }
                    }
                    else if (entry.EndsWith("*"))
                    {
                        // "TA*" becomes "TA" and matches tags starting with it.
                        entry = entry.Replace("*", "");
                        if (tag.StartsWith(entry))
                        {
                            list.Add(CreateScriptReference(current.TagFull, ed, lineIndex + 1, current.Position, tag.Length + 1, tag));
                        }
                    }
                    else if (tag.Contains(entry) || searchEntry == "*")
                    {
                        // Plain substring match. length - 1 is the length of the tag as captured
                        // before its '@' was stripped.
                        list.Add(CreateScriptReference(current.TagFull, ed, lineIndex + 1, position, length - 1, tag));
                    }
                }

                // The enumerator is disposed before the same line is searched for functions.
                tagEnumerator.Dispose();

                // This function search mirrors SearchFunctions but accepts only exact matches: a
                // library or setting name equal to a simple entry, or a "Library.Function" or
                // "Setting.Member" equal to a qualified one.
                bool isSimpleName = true;
                string functionName = searchEntry;
                if (functionName.Contains("."))
                {
                    isSimpleName = false;
                }
                functionName = functionName.Trim();
                if (functionName.Contains("("))
                {
                    functionName = functionName.Remove(functionName.IndexOf("("));
                }

                int functionIndex = text.IndexOf(functionName);
                while (functionIndex >= 0 && !functionName.Contains('@'))
                {
                    bool found = false;
                    if (isSimpleName)
                    {
                        foreach (string library in PHIFunctionLibraryHelper.PHIFunctionLibraryDictionary.Keys)
                        {
                            // Library names are compared to the entry ignoring case unless
                            // isCaseSensitive is set. The hit is reported at functionIndex + 1
                            // with the library name's length.
                            if ((!isCaseSensitive ? library.ToLower() : library) == (!isCaseSensitive ? functionName.ToLower() : functionName))
                            {
                                list.Add(CreateScriptReference(library, ed, lineIndex + 1, functionIndex + 1, library.Length, library));
                                found = true;
                                break;
                            }
                        }

                        if (!found)
                        {
                            foreach (string setting in ProjectSettingsHandler.SearchHelper.Keys)
                            {
                                // Setting names are tried only when no library name matched, using
                                // the same case rule.
                                if ((!isCaseSensitive ? setting.ToLower() : setting) == (!isCaseSensitive ? functionName.ToLower() : functionName))
                                {
                                    list.Add(CreateScriptReference(setting, ed, lineIndex + 1, functionIndex + 1, setting.Length, setting));
                                    break;
                                }
                            }
                        }
                    }
                    else
                    {
                        foreach (string library in PHIFunctionLibraryHelper.PHIFunctionLibraryDictionary.Keys)
                        {
                            // Only the first library key that prefixes the entry is examined. The
                            // break below ends the loop whether or not a function matched.
                            if (functionName.StartsWith(library))
                            {
                                PHIFunctionLibraryHelper.PHIFunctionLibraryDictionary.TryGetValue(library, out List<string> functions);
                                foreach (string function in functions)
                                {
                                    if ((library + "." + function).Equals(functionName))
                                    {
                                        // The span covers the whole qualified name: "Math.Abs" has
                                        // length 4 + 3 + 1 = 8, the 1 being the dot. The column
                                        // reported is functionIndex - 1.
                                        list.Add(CreateScriptReference(library + "." + function, ed, lineIndex + 1, functionIndex - 1, library.Length + function.Length + 1, library));
                                        found = true;
                                        break;
                                    }
                                }
                                break;
                            }
                        }

                        if (!found)
                        {
                            foreach (string setting in ProjectSettingsHandler.SearchHelper.Keys)
                            {
                                if (functionName.StartsWith(setting))
                                {
                                    ProjectSettingsHandler.SearchHelper.TryGetValue(setting, out List<string> members);
                                    foreach (string member in members)
                                    {
                                        if ((setting + "." + member).Equals(functionName))
                                        {
                                            // A matching setting member is reported the same way,
                                            // with length setting + member + 1.
                                            list.Add(CreateScriptReference(setting + "." + member, ed, lineIndex + 1, functionIndex - 1, setting.Length + member.Length + 1, setting));
                                            break;
                                        }
                                    }
                                    break;
                                }
                            }
                        }
                    }

                    // Moves on to the next occurrence of the name in this line's text.
                    functionIndex = text.IndexOf(functionName, functionIndex + 1);
                }
            }
        }

        /// <summary>
        /// Collects the hot keys registered by the graphic elements.
        /// </summary>
        public void GetRegisteredHotKeys(Dictionary<GHotKeys, List<IGraphicObject>> registeredHotKeys)
        {
            // Every item adds its own hot keys to the shared dictionary, keyed by GHotKeys.
            foreach (IGraphicObject item in Items)
            {
                item.GetRegisteredHotKeys(registeredHotKeys);
            }
        }

        /// <summary>
        /// Removes the hot keys registered by the graphic elements.
        /// </summary>
        public void RemoveRegisteredHotKeys(Dictionary<GHotKeys, List<IGraphicObject>> registeredHotKeys)
        {
            // Every item removes its own entries from the shared dictionary.
            foreach (IGraphicObject item in Items)
            {
                item.RemoveRegisteredHotKeys(registeredHotKeys);
            }
        }

        public override EditorReference GetEditorReference()
        {
            // The reference points at the whole document by FullNameDocument, and null is passed
            // as the second argument.
            return new GraphicEditorReference(FullNameDocument, null);
        }

        private MessageData CreateScriptReference(string tag, EditorReference ed, int line, int position, int length, string value)
        {
            // The cast throws InvalidCastException if ed is not a GraphicEditorReference. The
            // graphic object and function name come from ed, and line, position, length and value
            // come from the arguments, before CreateTagReference wraps the result.
            GraphicEditorReference graphicReference = (GraphicEditorReference)ed;
            return CreateTagReference(tag, new ScriptGraphicEditorReference(graphicReference.GraphicObjectName, line, graphicReference.FunctionName, position, length, value));
        }
    }
}
