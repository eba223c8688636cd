/*
 * Builds autocomplete candidate lists for an AvalonEdit text editor by reading the text just
 * before the caret and matching it against function libraries, user functions, screen tags,
 * graphic objects, rule-based facts and the tag tree in TagManager. GenerateCompletionList is the
 * entry point. It first checks whether the caret sits inside a quote or after a line comment. It
 * then asks FindLib, FindObject and FindGraphic for a dotted library word. Next it takes the tag
 * expression from FindTag/GetExpressionBeingEdited, normalizes it with ProcessTag and SimpleClean,
 * and resolves dotted member paths with FindLastMember. All members are static and read shared
 * configuration dictionaries, and most helpers swallow exceptions and fall back to an empty
 * result.
 */
using ConfigSuite.Configuration;
using ICSharpCode.AvalonEdit.CodeCompletion;
using Kernel.Helpers;
using Kernel.RuleBasedSystem;
using Kernel.Tag;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using WPFHelpers.Controls;

namespace WPFHelpers
{
    /// <summary>
    /// Abstract holder with no instance state; every member is static, so callers go through the
    /// type name.
    /// </summary>
    public abstract class TextEditorAutoCompleteHelper
    {
        #region Private Constants and Fields
        /// <summary>
        /// Character class that matches any single character outside the tag alphabet: '@',
        /// letters, digits, underscore, dot, square brackets and comma.
        /// </summary>
        private static string BadSymbols = @"[^@A-Za-z0-9_\.\[,\]]";
        /// <summary>
        /// Characters trimmed from the front of the token found by FindCompleteString. Because that
        /// method only collects tag-alphabet characters, only '[' and ',' from this set can
        /// actually be stripped there.
        /// </summary>
        private static char[] breakChars = new char[] { ' ', '+', '-', '*', '/', '(', ')', ';', '\r', '\n', '\t', '!', '[', ',' };
        #endregion

        #region Tag
        /// <summary>
        /// Normalizes the subscript groups of a tag so that only integer indices remain, e.g. "A[
        /// 1, x].B" becomes "A[1].B". If a '[' is never balanced, the text is cut right after it,
        /// e.g. "A[1" becomes "A[". Text without '[' is returned unchanged.
        /// </summary>
        public static string ProcessTag(string tag)
        {
            var result = tag;
            var start = 0;
            // Each pass handles the first top-level bracket group found at or after start. Start
            // then moves past the rewritten group.
            while (start < result.Length)
            {
                // No bracket left in the unprocessed tail, so the rewritten text is complete.
                if (!result.Substring(start).Contains('['))
                {
                    return result;
                }

                var openIndex = start + result.Substring(start).IndexOf('[');
                var sum = 0;
                var closeIndex = -1;
                // Walks only the '[' and ']' characters of the tail, keeping a depth count. The
                // ']' that brings depth back to zero closes the group; item.Index is relative to
                // the tail, so start is added back.
                foreach (Group item in new Regex(@"[\[\]]").Matches(result.Substring(start)))
                {
                    if (item.Value == "[")
                    {
                        sum += 1;
                        continue;
                    }
                    if (item.Value == "]")
                    {
                        sum -= 1;
                        if (sum == 0)
                        {
                            closeIndex = start + item.Index;
                            break;
                        }
                    }
                }

                // An unbalanced group means the user is still typing a subscript, so everything
                // after the opening bracket is dropped.
                if (closeIndex == -1)
                {
                    result = result.Substring(0, openIndex + 1);
                    return result;
                }

                // The whole group, brackets included, is split on commas. Inner brackets are
                // removed from each piece, and each piece that parses as an int is kept, e.g. "[1,
                // x]" gives pieces "1" and " x" and a substitute of "[1]".
                string subscripts = result.Substring(openIndex, closeIndex - openIndex + 1);
                var subs = subscripts.Split(',');
                string substitute = "[";
                for (var i = 0; i < subs.Length; i++)
                {
                    if (subs[i].Contains('['))
                    {
                        subs[i] = subs[i].Replace("[", "");
                    }
                    if (subs[i].Contains(']'))
                    {
                        subs[i] = subs[i].Replace("]", "");
                    }
                    var j = 0;
                    // Pieces that are not plain integers, such as names or nested expressions, are
                    // left out of the substitute entirely.
                    if (!int.TryParse(subs[i], out j))
                    {
                        continue;
                    }
                    substitute += (i == 0 ? "" : ",") + j.ToString();
                }
                substitute += "]";

                // The group is escaped so its brackets are matched literally, and only its first
                // occurrence in the text is replaced.
                result = new Regex(Regex.Escape(result.Substring(openIndex, closeIndex - openIndex + 1))).Replace(result, substitute, 1);
                // Advances past the substitute and one more character, so the next search starts
                // after the group just rewritten.
                start = openIndex + substitute.Length + 1;
            }
            return result;
        }

        /// <summary>
        /// Removes every bracketed section, nested ones included, from the string. For example,
        /// "A[1].B[x[2]]" becomes "A.B". The argument is cast to string, so any other type throws.
        /// </summary>
        private static string SimpleClean(object a)
        {
            var b = string.Empty;
            var i = 0;
            var sum = 0;
            for (i = 0; i < ((string)a).Length; i++)
            {
                var c = ((string)a)[i];
                if (c.Equals('['))
                {
                    sum += 1;
                    continue;
                }
                // A ']' is only swallowed while inside a bracket; a stray ']' at depth zero is
                // kept as ordinary text.
                if (c.Equals(']') && sum > 0)
                {
                    sum -= 1;
                    continue;
                }
                // Characters inside brackets are skipped, whatever their depth.
                if (sum != 0)
                {
                    continue;
                }
                b += c.ToString();
            }
            return b;
        }

        /// <summary>
        /// Collects candidates from each enabled source into one list and returns it sorted.
        /// Function and user-function names need useFunctions, object and graphic members need
        /// useGraphicsObjects, and facts need useRbsFacts; screen tags are checked whenever a
        /// library word is found. The tag expression before the caret is always examined last. An
        /// exception in any step ends collection, and whatever was gathered so far is still sorted
        /// and returned.
        /// </summary>
        public static List<ICompletionData> GenerateCompletionList(ICSharpCode.AvalonEdit.Editing.TextArea textArea, bool useTagInitiator, ref int currentIndex, bool useFunctions, bool useGraphicsObjects, bool useRbsFacts = false)
        {
            var completionList = new List<ICompletionData>();

            // stringChar remembers that the previous character was a '/' outside quotes; the two
            // counters track how many quote characters have been seen so far.
            var stringChar = false;
            var singleQuote = 0;
            var doubleQuote = 0;

            // Only the current line up to the caret is scanned for quotes and comments, because
            // the text after the last newline is taken.
            var textFromStartOfLineToCursor = textArea.Document.Text.Substring(0, textArea.Caret.Offset).Split("\n").Last();
            for (var i = 0; i < textFromStartOfLineToCursor.Length; i++)
            {
                var ss = textFromStartOfLineToCursor[i].ToString();

                // A single quote counts only when outside a double-quoted run, so an apostrophe
                // inside "..." does not toggle state.
                if (ss.Equals("'") && doubleQuote % 2 == 0)
                {
                    singleQuote += 1;
                    continue;
                }
                // A double quote preceded by a backslash is treated as escaped. For example, in
                // "a\"b only the first quote is counted, so the caret is still inside the string.
                if (ss.Equals("\"") && (i == 0 || !textFromStartOfLineToCursor[i - 1].ToString().Equals("\\")) && singleQuote % 2 == 0)
                {
                    doubleQuote += 1;
                    continue;
                }
                // Two '/' in a row outside any quote start a line comment, and no completion is
                // offered there. Any other character clears the pending '/'.
                if (ss.Equals("/") && doubleQuote % 2 == 0 && singleQuote % 2 == 0)
                {
                    if (stringChar)
                    {
                        return completionList;
                    }

                    stringChar = true;
                    continue;
                }

                stringChar = false;
            }

            try
            {
                var text = string.Empty;
                // FindLib returns the word before the caret when it matches a function library or
                // user function, and "" otherwise, including when the word holds '@'.
                var library = FindLib(textArea);
                // Library-based candidates are skipped when the caret is inside an open quote,
                // which shows as an odd count.
                if (!string.IsNullOrEmpty(library) && doubleQuote % 2 == 0 && singleQuote % 2 == 0)
                {
                    if (useFunctions)
                    {
                        // For each library, a name that extends the typed word is offered as is.
                        // Once the word already contains "Lib.", that library's methods that start
                        // with the word are offered and the scan stops. For example, with "Math"
                        // holding "Abs" and "Acos", the word "Math.A" gives "Math.Abs" and
                        // "Math.Acos".
                        foreach (var item in PHIFunctionLibraryHelper.PHIFunctionLibraryDictionary.Keys)
                        {
                            if (item.StartsWith(library) && item != library)
                            {
                                completionList.Add(new MyCompletionData(item));
                            }
                            else if (library.Contains(item + "."))
                            {
                                var methods = new List<string>();
                                PHIFunctionLibraryHelper.PHIFunctionLibraryDictionary.TryGetValue(item, out methods);
                                foreach (var a in methods)
                                {
                                    if ((item + "." + a).StartsWith(library))
                                    {
                                        completionList.Add(new MyCompletionData(item + "." + a));
                                    }
                                }
                                break;
                            }
                        }

                        // The same matching is repeated over user-defined function groups, so user
                        // functions and built-in libraries can both contribute.
                        foreach (var item in ConfigHelper.AutoCompleteUserFunctions.Keys)
                        {
                            if (item.StartsWith(library) && item != library)
                            {
                                completionList.Add(new MyCompletionData(item));
                            }
                            else if (library.Contains(item + "."))
                            {
                                var methods = new List<string>();
                                ConfigHelper.AutoCompleteUserFunctions.TryGetValue(item, out methods);
                                foreach (var a in methods)
                                {
                                    if ((item + "." + a).StartsWith(library))
                                    {
                                        completionList.Add(new MyCompletionData(item + "." + a));
                                    }
                                }
                                break;
                            }
                        }
                    }

                    // Screen tags that extend the word are offered with a leading '#' even though
                    // the keys are stored without it.
                    foreach (var item in ConfigHelper.AutoCompleteScreenTags.Keys)
                    {
                        if (item.StartsWith(library) && item != library)
                        {
                            completionList.Add(new MyCompletionData('#' + item));
                        }
                    }
                    completionList.Sort();
                }

                if (useGraphicsObjects)
                {
                    // FindObject rescans the text before the caret, and its result replaces the
                    // library word for the object pass.
                    library = FindObject(textArea);
                    if (!string.IsNullOrEmpty(library))
                    {
                        foreach (var item in ConfigHelper.AutoCompleteObjectsFunctions.Keys)
                        {
                            if (item.StartsWith(library) && item != library)
                            {
                                completionList.Add(new MyCompletionData(item));
                            }
                            else if (library.StartsWith(item + "."))
                            {
                                foreach (var param in ConfigHelper.AutoCompleteObjectsFunctions[item])
                                {
                                    if ((item + "." + param).StartsWith(library))
                                    {
                                        completionList.Add(new MyCompletionData(item + "." + param));
                                    }
                                }
                                break;
                            }
                        }
                        completionList.Sort();
                    }

                    // Only the first configured graphic name is considered; its member list comes
                    // from AutoCompleteGraphicFunctions.
                    library = FindGraphic(textArea);
                    if (!string.IsNullOrEmpty(library) && ConfigHelper.AutoCompleteGraphicName.Count > 0)
                    {
                        var gName = ConfigHelper.AutoCompleteGraphicName[0];
                        if (gName.StartsWith(library) && gName != library)
                        {
                            completionList.Add(new MyCompletionData(gName));
                        }
                        else if (library.StartsWith(gName + "."))
                        {
                            foreach (var param in ConfigHelper.AutoCompleteGraphicFunctions)
                            {
                                if ((gName + "." + param).StartsWith(library))
                                {
                                    completionList.Add(new MyCompletionData(gName + "." + param));
                                }
                            }
                        }
                        completionList.Sort();
                    }
                }

                // RBS
                if(useRbsFacts)
                {
                    // Fact lookup uses the whole document text before the caret, not just the
                    // current line. Everything after the last '#' is the prefix, e.g. "x + #Pu"
                    // gives "Pu" and offers "#Pump"-style keys.
                    var factPrefix = textArea.Document.Text.Substring(0, textArea.Caret.Offset);
                    if(factPrefix.Contains('#'))
                    {
                        var index = factPrefix.LastIndexOf('#');
                        if (index >= 0)
                        {
                            factPrefix = factPrefix.Substring(index + 1);
                            foreach (var item in AutoCompleteHelper.AutoCompleteFacts.Keys)
                            {
                                if (item.StartsWith(factPrefix))
                                {
                                    completionList.Add(new MyCompletionData("#" + item));
                                }
                            }
                            completionList.Sort();
                        }
                    }
                }

                // Verifica as condições para acionar o auto complete
                text = FindTag(textArea, useTagInitiator);
                // With no tag expression at the caret, the candidates gathered so far are returned
                // as they are.
                if (string.IsNullOrWhiteSpace(text))
                {
                    return completionList;
                }
                text = text.Trim();

                // Subscripts are normalized and all whitespace is removed. segmentos keeps the
                // leading '@' or '#', while tag loses it for name matching.
                var tag = ProcessTag(text);
                tag = new string(tag.Where(ch => !char.IsWhiteSpace(ch)).ToArray());
                var segmentos = tag;
                var startAT = tag.StartsWith('@');
                if (startAT || tag.StartsWith('#'))
                {
                    tag = tag.Substring(1);
                }

                TagManager tagManager = null;
                // A tag without a dot is completed by name; a dotted tag goes on to member
                // completion.
                if (!tag.Contains('.'))
                {
                    #region AUTO COMPLETE NORMAL TAG

                    var tagName = tag;
                    if (tag.Contains('['))
                    {
                        // Only the name before the first subscript is used for lookups, e.g.
                        // "Pump[1" gives "Pump".
                        tagName = tag.Split('[')[0];
                    }

                    if (segmentos.StartsWith('#'.ToString()))
                    {
                        foreach (var item in ConfigHelper.AutoCompleteScreenTags.Keys)
                        {
                            // A key matches when it starts with the typed name, or with the typed
                            // name minus its first character.
                            if (item.StartsWith(tagName) || item.StartsWith(tagName.Substring(1)))
                            {
                                completionList.Add(new MyCompletionData("#" + item));
                            }
                        }
                    }
                    else
                    {
                        #region AUTO COMPLETE TAG

                        GeneralTagEnumerator enu;

                        #endregion

                        #region AUTO COMPLETE INTERNO UMA TAG

                        // Resolves the typed name through the tag enumerator. If the name carries
                        // a subscript but the tag is not a vector, the completion stops with no
                        // tag names added.
                        enu = new GeneralTagEnumerator("@" + tagName);
                        if (enu.MoveNext())
                        {
                            tagManager = TagManager.GetManagerFromTagName(enu.Current.MainTag);
                            object obj = null;
                            if (tagManager != null)
                            {
                                obj = tagManager.Get(enu.Current.MainTag);
                            }

                            if (tag.Contains('[') && obj is not AbstractVector)
                            {
                                completionList.Sort();
                                return completionList;
                            }
                        }
                        enu.Dispose();
                        enu = null;
                        #endregion

                        #region ADICIONA COMPLETE

                        // Offers every tag in TagsMap whose atomic name starts with the typed
                        // text, ignoring case. A leading '@' is restored on each candidate only
                        // when the user typed one.
                        var tags = startAT ? TagManager.TagsMap.Values.Where(item => item is ITypeString typeString && typeString.AtomicName.StartsWith(tag, StringComparison.InvariantCultureIgnoreCase)).Select(tag => new MyCompletionData("@" + (tag as ITypeString).AtomicName)) : TagManager.TagsMap.Values.Where(item => item is ITypeString typeString && typeString.AtomicName.StartsWith(tag, StringComparison.InvariantCultureIgnoreCase)).Select(tag => new MyCompletionData((tag as ITypeString).AtomicName));
                        completionList.AddRange(tags);

                        #endregion
                    }

                    #endregion
                }
                else
                {
                    #region AUTO_COMPLETE_COM_SUBTAGS_CALCULADOS

                    // newTag is the raw expression up to its last dot with whitespace removed. It
                    // keeps its prefix and original subscripts, e.g. "@Pump[1].Sta" gives
                    // "@Pump[1]", and is used as the text of each candidate.
                    var newTag = text.Substring(0, text.LastIndexOf('.'));
                    newTag = new string(newTag.Where(ch => !char.IsWhiteSpace(ch)).ToArray());

                    // partialTagArray holds the processed segments, such as ["Pump[1]", "Sta"].
                    // cleanPartialTagArray holds the same segments without subscripts, such as
                    // ["Pump", "Sta"], for member lookups.
                    var partialTagArray = tag.Split('.');
                    var cleanPartialTagArray = new string[partialTagArray.Length];
                    for (var i = 0; i < partialTagArray.Length; i++)
                    {
                        if (partialTagArray[i].Contains('['))
                        {
                            cleanPartialTagArray[i] = partialTagArray[i].Split('[')[0].Trim();
                        }
                        else
                        {
                            cleanPartialTagArray[i] = partialTagArray[i].Trim();
                        }
                    }

                    var firstTag = partialTagArray[0];
                    if (firstTag.Contains('['))
                    {
                        firstTag = firstTag.Split('[')[0];
                    }

                    // Fact columns replace every other candidate. A label is cut at the next dot
                    // after the typed length, so only one more segment is offered. For example,
                    // with columns "Motor.Speed" and "Motor.Temp", typing "#Pump.Mo" yields a
                    // single "#Pump.Motor".
                    if (useRbsFacts && text.StartsWith('#'))
                    {
                        // ATENÇÃO: O autocomplete não preenche outro token apartir do primeiro
                        completionList.Clear();
                        if (AutoCompleteHelper.AutoCompleteFacts.TryGetValue(firstTag, out var fact))
                        {
                            foreach (var item in fact.ColumnInfos)
                            {
                                var label = firstTag + "." + item.Name;
                                if (label.StartsWith((tag)))
                                {
                                    // completa o ultimo namespace caso tenha . 
                                    var indexFirst = label.IndexOf(".", tag.Length);
                                    if (indexFirst >= 0)
                                    {
                                        label = label.Substring(0, indexFirst);
                                    }

                                    // Several columns can shorten to the same label; the check
                                    // keeps one entry per label.
                                    if (completionList.FirstOrDefault(c => c.Text == "#" + label) == null)
                                    {
                                        completionList.Add(new MyCompletionData("#" + label));
                                    }
                                }
                            }
                        }
                        completionList.Sort();
                        return completionList;
                    }

                    var tagString = firstTag;
                    if (tagString.StartsWith('#'.ToString()))
                    {
                        tagString = tagString.Substring(1);
                    }

                    // The root object comes from TagsMap by upper-cased name. Failing that, a
                    // screen tag's declared type gives a UDT, or a fresh basic tag for the five
                    // built-in type names. Any other type leaves it null, and the completion ends
                    // at the FindLastMember check.
                    ITypeString firstTagObj = null;
                    if (TagManager.TagsMap.ContainsKey(firstTag.ToUpper()))
                    {
                        firstTagObj = TagManager.TagsMap[firstTag.ToUpper()] as ITypeString;
                    }
                    else if (ConfigHelper.AutoCompleteScreenTags.ContainsKey(tagString))
                    {
                        var type = ConfigHelper.AutoCompleteScreenTags[tagString].ToUpper();
                        if (TagManager.UDTs.ContainsKey(type))
                        {
                            firstTagObj = TagManager.UDTs[type];
                        }
                        else
                        {
                            switch(type)
                            {
                                case "STRING":
                                    firstTagObj = TagFactory.CreateTag(EnumTagType.String) as ITypeString;
                                    break;
                                case "INTEGER":
                                    firstTagObj = TagFactory.CreateTag(EnumTagType.Integer) as ITypeString;
                                    break;
                                case "BOOLEAN":
                                    firstTagObj = TagFactory.CreateTag(EnumTagType.Boolean) as ITypeString;
                                    break;
                                case "FLOAT":
                                    firstTagObj = TagFactory.CreateTag(EnumTagType.Float) as ITypeString;
                                    break;
                                case "DATETIME":
                                    firstTagObj = TagFactory.CreateTag(EnumTagType.DateTime) as ITypeString;
                                    break;
                            }
                        }
                    }

                    // index points at the segment that holds the members being typed: the
                    // second-to-last when there are three or more segments, otherwise the first.
                    // For example, "A.B.C" gives 1 ("B"), and "A.B" gives 0 ("A").
                    var index = partialTagArray.Length > 2 ? partialTagArray.Length - 2 : 0;

                    var lastToken = partialTagArray[index];
                    // FindLastMember walks the cleaned names to the object that owns the segment
                    // being typed.
                    var DBaseTag = FindLastMember(firstTagObj, cleanPartialTagArray);
                    if (DBaseTag == null)
                    {
                        return completionList;
                    }

                    var isVector = DBaseTag is AbstractVector || (DBaseTag is TagManager ? (DBaseTag as TagManager).AtomicName.Contains('[') : false);
                    var ch = lastToken.Contains('[');
                    var ch2 = lastToken.Contains(']');
                    // The container token's brackets must match its kind. A vector needs a
                    // complete "[...]" before the dot, and a non-vector must have none. For
                    // example, "Arr.x" on a vector gives nothing until "Arr[1].x" is typed.
                    if ((!isVector && ch) || (isVector && (!ch || !ch2)))
                    {
                        return completionList;
                    }

                    // When the segment being typed equals the container token, ignoring case, no
                    // candidates are produced.
                    if (!string.IsNullOrEmpty(partialTagArray.Last()) && partialTagArray.Last().Equals(partialTagArray[index], StringComparison.OrdinalIgnoreCase))
                    {
                        return completionList;
                    }

                    if (DBaseTag is DynamicVector dynamicVector)
                    {
                        // A dynamic vector is completed from its sample element: member tags when
                        // the sample is a manager, otherwise reflected properties.
                        var sample = dynamicVector.getSample();

                        // Vetor de udt que nem um dynamic manager
                        if (sample is TagManager)
                        {
                            List<ITypeString> subTags = null;
                            if (sample is TagManager tm)
                            {
                                subTags = new List<ITypeString>();
                                foreach (var item in tm.Tags)
                                {
                                    subTags.Add(item as ITypeString);
                                }
                            }

                            if (subTags != null)
                            {
                                foreach (var item in subTags)
                                {
                                    // Both sides are compared without subscripts, upper-cased, and
                                    // with the prefix dropped from newTag. For example, newTag
                                    // "@Vec[2]" and tag "Vec[2].Le" compare "VEC.LEVEL" against
                                    // "VEC.LE", offering "@Vec[2].Level".
                                    if ((SimpleClean(newTag).Substring(1) + "." + item.AtomicName).ToUpper().StartsWith(SimpleClean(tag).ToUpper()))
                                    {
                                        completionList.Add(new MyCompletionData(newTag + "." + item.AtomicName));
                                    }
                                }
                            }
                        }
                        else
                        {
                            var type = sample.GetType();
                            // Only public instance properties marked with ShowOnTagViewer and Show
                            // set to true, of type string, whose name starts with the last segment
                            // are offered; an empty last segment matches all of them.
                            var instanceType = type.GetProperties(BindingFlags.Instance | BindingFlags.Public);
                            foreach (var info in instanceType)
                            {
                                var customAttribute = AttibuteHelpers.GetCustomAttribute<ConfigSuite.AttributeHelper.ShowOnTagViewerAttribute>(type, info, true);
                                if (customAttribute is not null && customAttribute.Show)
                                {
                                    if (partialTagArray.Last().Length == 0 || info.Name.ToUpper().StartsWith(partialTagArray.Last().ToUpper()))
                                    {
                                        if (info.PropertyType == typeof(string))
                                        {
                                            completionList.Add(new MyCompletionData(newTag + "." + info.Name));
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else if (DBaseTag is TagManager
                        || (DBaseTag is AbstractVector && (DBaseTag as AbstractVector).Current is TagManager)
                    )
                    {
                        List<ITypeString> subTags = null;
                        var dinamicVectorName = string.Empty;

                        if (DBaseTag is TagManager)
                        {
                            subTags = new List<ITypeString>();
                            foreach (var item in (DBaseTag as TagManager).Tags)
                            {
                                subTags.Add(item as ITypeString);
                            }

                            dinamicVectorName = Paths.GetParcialPath((DBaseTag as TagManager).Name);
                        }
                        else if (DBaseTag is AbstractVector)
                        {
                            if (DBaseTag is AbstractVector av)
                            {
                                // Each element that is a manager replaces the list with that
                                // manager's members, so the members of the last manager element
                                // are what remain.
                                foreach (var item in av.GetTags())
                                {
                                    if (item is TagManager)
                                    {
                                        subTags = (item as TagManager).Tags.Select(t => t as ITypeString).ToList();
                                    }
                                    else
                                    {
                                        subTags.Add(item as ITypeString);
                                    }
                                }
                            }
                        }

                        if (subTags != null)
                        {
                            // Same subscript-free, case-insensitive prefix test as the
                            // dynamic-vector branch; candidates keep newTag's original subscripts.
                            var searchTag = SimpleClean(tag);
                            var searchTagPrefix = SimpleClean(newTag).Substring(1) + ".";
                            foreach (var item in subTags)
                            {
                                var currentSearchTag = searchTagPrefix + item.AtomicName;
                                if (currentSearchTag.StartsWith(searchTag, StringComparison.OrdinalIgnoreCase))
                                {
                                    completionList.Add(new MyCompletionData(newTag + "." + item.AtomicName));
                                }
                            }
                        }
                    }
                    // Not DynamicVector Or TagMEneger
                    else
                    {
                        if (partialTagArray.Length - index > 2)
                        {
                            completionList.Sort();
                            return completionList;
                        }

                        // For a vector, properties are read from the type of its current element,
                        // not from the vector itself.
                        Type type = DBaseTag.GetType();
                        if (DBaseTag is AbstractVector)
                        {
                            type = (DBaseTag as AbstractVector).Current.GetType();
                        }
                        var instanceType = type.GetProperties(BindingFlags.Instance | BindingFlags.Public);

                        foreach (var info in instanceType)
                        {
                            var customAttribute = AttibuteHelpers.GetCustomAttribute<ConfigSuite.AttributeHelper.ShowOnTagViewerAttribute>(type, info, true);
                            if (customAttribute is not null && customAttribute.Show)
                            {
                                if (partialTagArray.Last().Length == 0 || info.Name.ToUpper().StartsWith(partialTagArray.Last().ToUpper()))
                                {
                                    if (info.PropertyType == typeof(string))
                                    {
                                        completionList.Add(new MyCompletionData(newTag + "." + info.Name));
                                    }
                                }
                            }
                        }
                    }

                    #endregion
                }
            }
            catch
            {
                // ignorado
            }

            // Sorting
            completionList.Sort();

            return completionList;
        }

        /// <summary>
        /// Offers the four fixed alarm-message placeholders whose text starts with the input,
        /// ignoring case. For example, "#n" gives "#name" and "#" gives all four; null or empty
        /// input gives an empty collection.
        /// </summary>
        public static ObservableCollection<ICompletionData> getCandidatesAlarmNotification(string value)
        {
            var result = new ObservableCollection<ICompletionData>();
            if (string.IsNullOrEmpty(value))
            {
                return result;
            }

            if ("#message".ToUpper().StartsWith(value.ToUpper()))
            {
                result.Add(new MyCompletionData("#message"));
            }
            if ("#name".ToUpper().StartsWith(value.ToUpper()))
            {
                result.Add(new MyCompletionData("#name"));
            }
            if ("#type".ToUpper().StartsWith(value.ToUpper()))
            {
                result.Add(new MyCompletionData("#type"));
            }
            if ("#value".ToUpper().StartsWith(value.ToUpper()))
            {
                result.Add(new MyCompletionData("#value"));
            }
            return result;
        }

        /// <summary>
        /// Returns a new collection in descending order by the default comparer. If ordering
        /// throws, for example because the elements are not comparable, the original collection is
        /// returned instead.
        /// </summary>
        public static ObservableCollection<T> Sort<T>(ObservableCollection<T> collection)
        {
            try
            {
                return new ObservableCollection<T>(collection.OrderByDescending(i => i));
            }
            catch
            {
                // ignorado
            }

            return collection;
        }
        #endregion

        #region Util
        public static String FindCompleteString(int tagIdPos, bool useOldText, string oldText, string currentText, bool isDelOrBack)
        {
            var result = "";
            try
            {
                var regxr = new Regex(@"^([@A-Za-z0-9._\[,\]])$");
                // The conditional picks oldText or currentText, and the null fallback applies to
                // currentText only.
                var text = useOldText ? oldText : currentText ?? "";
                for (var i = tagIdPos - 1; ; i--)
                {
                    if (i < 0)
                    {
                        break;
                    }
                    if (text.Length <= i)
                    {
                        continue;
                    }
                    if (!regxr.IsMatch(text[i].ToString()))
                    {
                        break;
                    }
                    result = result.Insert(0, text[i].ToString());
                }
                result = result.TrimStart(breakChars);
            }
            catch (Exception)
            {
                // ignorado
            }

            return result;
        }

        /// <summary>
        /// Takes the run of letters, digits, '_', '.', '#' and '@' before the caret as the word. A
        /// word with '@' is a tag and gives "". Otherwise the word is returned when some library
        /// name starts with it or it contains "Lib.", checking built-in libraries before user
        /// functions.
        /// </summary>
        public static string FindLib(ICSharpCode.AvalonEdit.Editing.TextArea textArea)
        {
            try
            {
                var text = textArea.Document.Text.Substring(0, textArea.Caret.Offset);

                var word = "";

                for (var i = text.Length - 1; ; i--)
                {
                    if (i < 0)
                    {
                        break;
                    }
                    if (text.Length <= i)
                    {
                        continue;
                    }
                    if (!new Regex(@"^([A-Za-z0-9_.#@])$").IsMatch(text[i].ToString()))
                    {
                        break;
                    }
                    word = word.Insert(0, text[i].ToString());
                }

                // '@' marks a tag reference, which is never a library call.
                if (word.Contains("@"))
                {
                    return "";
                }

                var lib = "";
                foreach (var item in PHIFunctionLibraryHelper.PHIFunctionLibraryDictionary.Keys)
                {
                    if (item.StartsWith(word) || word.Contains(item + "."))
                    {
                        lib = word;
                        break;
                    }
                }

                if (String.IsNullOrEmpty(lib))
                {
                    foreach (var item in ConfigHelper.AutoCompleteUserFunctions.Keys)
                    {
                        if (item.StartsWith(word) || word.Contains(item + "."))
                        {
                            lib = word;
                            break;
                        }
                    }
                }

                return lib;
            }
            catch (Exception)
            {
                // ignorado
            }

            return "";
        }

        /// <summary>
        /// Returns the object that owns the last member in the path, walking members[1] to
        /// members[Length-2] from the root. A null root or fewer than two names gives null, and two
        /// names give the root itself. For example, ["Pump", "Motor", "Spe"] resolves "Motor" under
        /// Pump and returns it.
        /// </summary>
        public static ITypeString FindLastMember(ITypeString tag, string[] members)
        {
            if ((tag == null))
            {
                return null;
            }

            if ((members == null) || (members.Length == 0) || (members.Length == 1))
            {
                return null;
            }
            else if (members.Length == 2)
            {
                return tag;
            }

            ITypeString baseTag = tag;
            for (var i = 1; (i < members.Length - 1); i++)
            {
                if (baseTag == null)
                {
                    return baseTag;
                }

                var namePiece = members[i];
                AbstractVector vector = baseTag as AbstractVector;
                if (vector != null)
                {
                    // A vector is stepped through its sample element, so any index works for
                    // member lookup.
                    baseTag = vector.getSample();
                }

                // A step is possible only from a manager or a vector of managers; anything else
                // ends the walk with null.
                if (baseTag is not TagManager)
                {
                    vector = baseTag as AbstractVector;
                    if (vector is not { Current: TagManager })
                    {
                        return null;
                    }
                }

                // Resolution of each name is delegated to TagManager.FindMember along with its
                // position in the path.
                baseTag = TagManager.FindMember(baseTag, namePiece, i);
            }

            return baseTag;
        }

        public static String FindTag(String line, bool hasId = true, int position = -1)
        {
            char cur;

            if (string.IsNullOrWhiteSpace(line))
            {
                return null;
            }

            if (position < -1)
            {
                return null;
            }

            if (position == -1)
            {
                position = line.Length - 1;
            }

            cur = line[position--];
            // An operator or punctuation under the caret means no expression is being typed.
            if ("+=-*&~^%$!|(){},;:|\\'\"?".Contains(cur))
            {
                return null;
            }

            var ponto = (cur == '.');
            var colchete = 0;
            var fechouColchete = false;
            var espaco = (cur == ' ');
            // The result is filled from the end of a buffer sized to the whole line, so it never
            // overflows while scanning backwards.
            var tag = new char[line.Length];
            var pos = tag.Length - 1;
            tag[pos--] = cur;

            // A lone '@' or '#' just typed is returned by itself so name completion can start.
            if (hasId && (cur == '@' || cur == '#'))
            {
                return cur.ToString();
            }

            while (position >= 0)
            {
                cur = line[position--];

                // A '[' at depth zero is an unmatched opening bracket, which ends the expression.
                // Inside a group it lowers the depth, and closing the outermost group sets
                // fechouColchete so a following space is tolerated.
                if (cur == '[')
                {
                    if (colchete == 0)
                    {
                        break;
                    }
                    if (colchete == 1)
                    {
                        fechouColchete = true;
                    }
                    colchete--;
                    tag[pos--] = cur;
                    continue;
                }

                if (cur == ']')
                {
                    // A ']' is accepted only directly before a dot seen to its right, as in
                    // "A[1].B". Otherwise the scan stops.
                    if (!ponto)
                    {
                        break;
                    }
                    colchete++;
                    fechouColchete = false;
                    ponto = false;
                    tag[pos--] = cur;
                    continue;
                }

                // Inside a bracket group every character is copied, so subscripts may hold spaces
                // and operators.
                if (colchete != 0)
                {
                    tag[pos--] = cur;
                    continue;
                }

                if (cur == '.')
                {
                    // Two dots in a row make the expression invalid.
                    if (ponto)
                    {
                        return null;
                    }
                    ponto = true;
                    tag[pos--] = cur;
                    continue;
                }

                if (char.IsWhiteSpace(cur))
                {
                    espaco = true;
                    tag[pos--] = cur;
                    continue;
                }

                if ("+=-*&~^%$!|(){},;:|\\'\"?".Contains(cur))
                {
                    break;
                }

                // After whitespace, a plain character ends the scan unless a dot or a closed
                // bracket group sits between them. This allows "A . B" and "A[1] .B" but stops at
                // "x @A".
                if (espaco && !fechouColchete && !ponto)
                {
                    break;
                }

                // With hasId set, the first '@' or '#' reached marks the start of the tag, and the
                // scan ends there.
                if (hasId && (cur == '@' || cur == '#'))
                {
                    tag[pos] = cur;
                    return new string(tag, pos, tag.Length - pos);
                }

                espaco = false;
                fechouColchete = false;
                ponto = false;
                tag[pos--] = cur;
            }

            pos++;
            var tagS = new string(tag, pos, tag.Length - pos);
            if (!hasId)
            {
                return tagS;
            }
            if (tagS.StartsWith('@') || tagS.StartsWith('#'))
            {
                return tagS;
            }
            return null;
        }

        /// <summary>
        /// Uses the whole document and the character just before the caret as the starting point.
        /// </summary>
        public static string GetExpressionBeingEdited(ICSharpCode.AvalonEdit.Editing.TextArea textArea, bool hasId = true)
        {
            return FindTag(textArea.Document.Text, hasId, textArea.Caret.Offset - 1);
        }

        /// <summary>
        /// Passes useTagInitiator through as hasId, so it controls whether an '@' or '#' prefix is
        /// required.
        /// </summary>
        public static String FindTag(ICSharpCode.AvalonEdit.Editing.TextArea textArea, bool useTagInitiator)
        {
            return GetExpressionBeingEdited(textArea, useTagInitiator);
        }

        /// <summary>
        /// Uses the same backward word scan as FindLib. It returns the word when a graphics-object
        /// name starts with it or it contains "Object.", and "" for words with '@' or no match.
        /// </summary>
        public static String FindObject(ICSharpCode.AvalonEdit.Editing.TextArea textArea)
        {
            try
            {
                var regxr = new Regex(@"^([A-Za-z0-9_.#@])$");
                var text = textArea.Document.Text.Substring(0, textArea.Caret.Offset);
                var word = string.Empty;
                for (var i = text.Length - 1; ; i--)
                {
                    if (i < 0)
                    {
                        break;
                    }
                    if (text.Length <= i)
                    {
                        continue;
                    }
                    if (!regxr.IsMatch(text[i].ToString()))
                    {
                        break;
                    }
                    word = word.Insert(0, text[i].ToString());
                }
                if (word.Contains("@"))
                {
                    return "";
                }
                foreach (var item in ConfigHelper.AutoCompleteObjectsFunctions.Keys)
                {
                    if (item.StartsWith(word))
                    {
                        return word;
                    }
                    if (word.Contains(item + "."))
                    {
                        return word;
                    }
                }
            }
            catch (Exception)
            {
                // ignorado
            }

            return "";
        }

        /// <summary>
        /// Matches the word before the caret against the first configured graphic name only. It is
        /// returned when it is a prefix of that name or contains "Name.", and "" otherwise.
        /// </summary>
        public static String FindGraphic(ICSharpCode.AvalonEdit.Editing.TextArea textArea)
        {
            try
            {
                var regxr = new Regex(@"^([A-Za-z0-9_.#@])$");
                var text = textArea.Document.Text.Substring(0, textArea.Caret.Offset);
                var word = "";
                for (var i = text.Length - 1; ; i--)
                {
                    if (i < 0)
                    {
                        break;
                    }
                    if (text.Length <= i)
                    {
                        continue;
                    }
                    if (!regxr.IsMatch(text[i].ToString()))
                    {
                        break;
                    }
                    word = word.Insert(0, text[i].ToString());
                }
                if (word.Contains("@"))
                {
                    return "";
                }

                var graphicToBeReturn = "";
                if (ConfigHelper.AutoCompleteGraphicName.Count > 0)
                {
                    if (ConfigHelper.AutoCompleteGraphicName[0].StartsWith(word))
                    {
                        graphicToBeReturn = word;
                    }
                    if ( word.Contains(ConfigHelper.AutoCompleteGraphicName[0] + "."))
                    {
                        graphicToBeReturn = word;
                    }
                }

                return graphicToBeReturn;
            }
            catch (Exception)
            {
                // ignorado
            }
            return "";
        }

        /// <summary>
        /// Resolves the name in text between start and end, dropping a leading '@' and any
        /// subscript, to a manager. With a null manager it looks up a root tag; otherwise it asks
        /// the current manager for a member. Because the result is written back to the ref
        /// argument, passing it again with the next segment's bounds goes one level deeper. It
        /// returns false and leaves manager unchanged when the name is not a manager or a vector of
        /// managers.
        /// </summary>
        private static bool TryResolveManager(object text, int start, int end, ref TagManager manager)
        {
            var name = ((string)text).Substring(start, end - start);
            if (name.StartsWith("@"))
            {
                name = name.Substring(1);
            }
            if (name.Contains('['))
            {
                name = name.Substring(0, name.IndexOf('['));
            }

            if (manager == null)
            {
                // Root names are looked up upper-cased in TagsMap.
                if (!TagManager.TagsMap.ContainsKey(name.ToUpper()))
                {
                    return false;
                }

                var found = TagManager.TagsMap[name.ToUpper()] as ITypeString;
                if (found is TagManager)
                {
                    manager = found as TagManager;
                    return true;
                }
                // A vector whose current element is a manager resolves to that element.
                if (found is AbstractVector && (found as AbstractVector).Current is TagManager)
                {
                    manager = (found as AbstractVector).Current as TagManager;
                    return true;
                }
                return false;
            }

            var member = manager.Get(name);
            if (member is TagManager)
            {
                manager = member as TagManager;
                return true;
            }
            if (member is AbstractVector && (member as AbstractVector).Current is TagManager)
            {
                manager = (member as AbstractVector).Current as TagManager;
                return true;
            }
            return false;
        }

        #endregion

    }
}
