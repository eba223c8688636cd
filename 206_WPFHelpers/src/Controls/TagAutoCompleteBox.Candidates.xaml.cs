/*
 * Builds autocomplete suggestion lists for tag expressions typed into the control and writes a
 * chosen suggestion back into its text. Every candidate builder branches on IsViewer: viewer mode
 * reads manager, tag and type names from ViewerTagManager, while designer mode reads
 * TagManager.TagsMap, TagManager.UDTs, the configured screen tags, the function dictionaries and
 * the RBS facts. Thin wrapper methods drop candidates whose TagType is in a blocklist, and
 * member-level suggestions come from reflecting over public instance properties that carry
 * ShowOnTagViewerAttribute. The selection handler relies on shared state (_fragment,
 * _fragmentStart, _textAtSuggestion, _suggestionsAreTags) to splice the chosen name into the text.
 * It then either repopulates suggestions after a trailing dot or pushes the value through
 * PhiTextBox.UpdateValue.
 */
using Kernel.Tag;
using System;
using System.Linq;
using System.Windows;
using System.Reflection;
using System.Windows.Controls;
using ConfigSuite.Configuration;
using System.Xaml;
using System.Windows.Input;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using Kernel.RuleBasedSystem;
using ConfigSuite.AttributeHelper;
using Kernel.Helpers;
using ConfigSuite;
using System.ComponentModel;

namespace WPFHelpers.Controls
{
    /// <summary>
    /// Interaction logic for TagAutoCompleteBox.xaml
    /// </summary>
    public partial class TagAutoCompleteBox : UserControl, INotifyPropertyChanged
    {
        #region Init

        // Add Classes that might be used in Phi Tag Viewer
        private List<AutoCompleteItem> GetCandidatesByTypeDictionary(string text, string tagTextPrefix, bool screenTag, HashSet<string> blocklist = null)
        {
            // The blocklist is not passed down; the full list is built first and filtered here by
            // each candidate's TagType.
            List<AutoCompleteItem> candidates = GetCandidatesByTypeDictionaryIntheBlocklist(text, tagTextPrefix, screenTag);
            List<AutoCompleteItem> acceptedCandidates = new List<AutoCompleteItem>();
            // A null or empty blocklist returns the unfiltered list instance itself, and
            // acceptedCandidates is discarded. For example, with the blocklist {"STRING"} and
            // candidates typed STRING and INTEGER, only the INTEGER one survives.
            if (blocklist != null && blocklist.Count > 0)
            {
                for (int i = 0; i < candidates.Count; i++)
                {
                    // Matching uses whatever equality comparer the caller built the set with.
                    if (!blocklist.Contains(candidates[i].TagType))
                    {
                        acceptedCandidates.Add(candidates[i]);
                    }
                }
            }
            else
            {
                return candidates;
            }
            return acceptedCandidates;
        }

        /// <summary>
        /// Offers the four fixed keywords whose upper-cased form starts with the upper-cased input,
        /// in fixed order. For example, "#n" keeps only "#name", while "#" alone keeps all four.
        /// Null or empty input gives an empty list.
        /// </summary>
        private List<AutoCompleteItem> IntitalCandidatesByType(string text)
        {
            List<AutoCompleteItem> candidates = new List<AutoCompleteItem>();
            if (!String.IsNullOrEmpty(text))
            {
                if ("#message".ToUpper().StartsWith(text.ToUpper()))
                {
                    candidates.Add(new AutoCompleteItem("#message"));
                }
                if ("#name".ToUpper().StartsWith(text.ToUpper()))
                {
                    candidates.Add(new AutoCompleteItem("#name"));
                }
                if ("#type".ToUpper().StartsWith(text.ToUpper()))
                {
                    candidates.Add(new AutoCompleteItem("#type"));
                }
                if ("#value".ToUpper().StartsWith(text.ToUpper()))
                {
                    candidates.Add(new AutoCompleteItem("#value"));
                }
            }
            return candidates;
        }
        private List<AutoCompleteItem> GetCandidatesByTypeDictionaryIntheBlocklist(string text, string initialTagText, bool screenTag)
        {
            // tagTextPrefix contains the whole text eg: #Button1.Property1.
            // text contains the last member eg:Property1.
            if (IsViewer)
            {
                // Viewer mode lists tags from every manager that is not blocked; designer mode
                // lists the top-level entries of TagsMap.
                return createCandidatesForTaggingEditorVariables(text, initialTagText, screenTag);
            }
            else
            {
                return createCandidatesForDesignerClasses(text, initialTagText, screenTag);
            }
        }

        private List<AutoCompleteItem> GetTagsGroupCandidates(string groupName)
        {
            List<AutoCompleteItem> candidates = new List<AutoCompleteItem>();
            // Returns the group's tag names in the order the TagManager yields them, with no
            // prefix filtering.
            foreach (string tagName in TagManager.GetTagsGroup(groupName))
            {
                AutoCompleteItem item = new AutoCompleteItem(tagName);
                candidates.Add(item);
            }
            return candidates;
        }

        //Called when user started typing a component of the function library eg : an evironment discovery:GetValue otherwise the List is empty
        private List<AutoCompleteItem> GetFunctionLibraryDictionary(string text)
        {
            List<AutoCompleteItem> candidates = new List<AutoCompleteItem>();

            // Two cases apply per key. A key that starts with the typed text, but is not exactly
            // it, is offered as is. A key whose dotted form "Key." appears inside the text offers
            // its members instead: with text "A.Ge" and members Get and Set, only "A.Get" is kept.
            // The prefix test is case-sensitive.
            foreach (var component in PHIFunctionLibraryHelper.PHIFunctionLibraryDictionary.Keys)
            {
                //Text dosen't start with word PHI FunctionLibrary
                if (component.StartsWith(text) && component != text)
                {
                    candidates.Add(new AutoCompleteItem(component));
                }
                // We are looking for a component for eg: GetValue
                else if (text.Contains(component + "."))
                {
                    // This allocation is replaced by the out argument of TryGetValue.
                    List<string> listOfComponents = new List<string>();

                    // The key comes from the same dictionary's Keys, so the lookup finds it; the
                    // bool result is not read.
                    var parsed = PHIFunctionLibraryHelper.PHIFunctionLibraryDictionary.TryGetValue(component, out listOfComponents);

                    foreach (var subcomponent in listOfComponents)
                    {
                        if ((component + "." + subcomponent).StartsWith(text))
                        {
                            candidates.Add(new AutoCompleteItem(component + "." + subcomponent));
                        }
                    }
                    // Scanning stops at the first key whose dotted form occurs in the text, so
                    // later keys are not checked. Prefix matches found before that key stay in the
                    // list.
                    break;
                }
            }

            // User functions follow the same two rules, and their results accumulate after the
            // function library's.
            foreach (var component in ConfigHelper.AutoCompleteUserFunctions.Keys)
            {
                if (component.StartsWith(text) && component != text)
                {
                    candidates.Add(new AutoCompleteItem(component));
                }
                else if (text.Contains(component + "."))
                {
                    List<string> listOfComponents = new List<string>();

                    var parsed = ConfigHelper.AutoCompleteUserFunctions.TryGetValue(component, out listOfComponents);

                    foreach (var subcomponent in listOfComponents)
                    {
                        if ((component + "." + subcomponent).StartsWith(text))
                        {
                            candidates.Add(new AutoCompleteItem(component + "." + subcomponent));
                        }
                    }
                    break;
                }
            }

            // Screen tags are offered by name only; this method never expands their members.
            foreach (var component in ConfigHelper.AutoCompleteScreenTags.Keys)
            {
                if (component.StartsWith(text) && component != text)
                {
                    candidates.Add(new AutoCompleteItem(component));
                }
            }

            // All three sources are merged and then sorted in descending order.
            return Sort(candidates);
        }

        public List<AutoCompleteItem> Sort(List<AutoCompleteItem> collection)
        {
            // OrderByDescending is lazy, but the List constructor enumerates it inside the try. A
            // comparison failure, such as items that have no usable default comparer, is therefore
            // caught and the list is returned in its original order.
            try
            {
                return new List<AutoCompleteItem>(collection.OrderByDescending(c => c));
            }
            catch (System.Exception ex)
            {
                return collection;
            }
        }

        public List<AutoCompleteItem> GetCandidatesByType(Type type, string currentTag, string lastComponent, bool isScreenTag = false)
        {
            List<AutoCompleteItem> candidates = new List<AutoCompleteItem>();

            // Only public instance properties are scanned, so fields and static members are never
            // suggested.
            foreach (PropertyInfo mi in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                ShowOnTagViewerAttribute showOnTagViewer = AttibuteHelpers.GetCustomAttribute<ShowOnTagViewerAttribute>(type, mi);
                if (showOnTagViewer != null)
                {
                    // A property is listed only if it has the attribute and its Show is true, so a
                    // missing attribute hides it just as Show = false does.
                    if (showOnTagViewer.Show)
                    {
                        // An empty lastComponent lists every shown property; otherwise the
                        // property name must start with it, ignoring case. For example, currentTag
                        // "Tank1" with lastComponent "va" keeps property Value as "@Tank1.Value",
                        // or "#Tank1.Value" when isScreenTag is true.
                        if (lastComponent.Length == 0 || mi.Name.ToUpper().StartsWith(lastComponent.ToUpper()))
                        {
                            {
                                if (isScreenTag)
                                {
                                    candidates.Add(new AutoCompleteItem("#" + currentTag + "." + mi.Name, mi.PropertyType));
                                }
                                else
                                {
                                    candidates.Add(new AutoCompleteItem("@" + currentTag + "." + mi.Name, mi.PropertyType));
                                }
                            }
                        }
                    }
                }
            }
            return candidates;
        }

        // Called when the user started typing a tag from a manager eg : tag-name completeed with Rbs Facts or not
        private List<AutoCompleteItem> IntitalCandidatesByTypeDictionary(string text, string initialTagText, string nextTypingTagText, string[] tagMembers, string[] tagComponents, HashSet<string> blocklist = null, bool blockrbstag = false)
        {
            // Unlike GetCandidatesByTypeDictionary, an empty but non-null blocklist still goes
            // through the filter loop, which returns a new list holding every candidate.
            List<AutoCompleteItem> candidates = createCandidatesForDesignerTags(text, initialTagText, nextTypingTagText, tagMembers, tagComponents, blockrbstag);
            List<AutoCompleteItem> acceptedCandidates = new List<AutoCompleteItem>();
            if (blocklist != null)
            {
                for (int i = 0; i < candidates.Count; i++)
                {
                    if (!blocklist.Contains(candidates[i].TagType))
                    {
                        acceptedCandidates.Add(candidates[i]);
                    }
                }
            }
            else
            {
                return candidates;
            }
            return acceptedCandidates;
        }

        private List<AutoCompleteItem> createCandidatesForDesignerTags(string text, string initialTagText, string nextTypingTagText, string[] tagMembers, string[] tagComponents, bool blockrbstag)
        {
            // Viewer mode is checked first. RBS facts are used only when blockrbstag is set and
            // HasRbsFacts is true; otherwise blockrbstag is passed on to control the '#' or '@'
            // prefix. Every branch is sorted.
            if (IsViewer)
            {
                return Sort(CreateCandidatesForTaggingMemberGroupe(text, initialTagText, nextTypingTagText, tagMembers, tagComponents));
            }
            else if (blockrbstag && HasRbsFacts == true)
            {
                return Sort(CreateCandidatesForDesignerRBSFactsTagMembers(text, initialTagText, nextTypingTagText, tagMembers, tagComponents));
            }
            else
            {
                return Sort(CreateCandidatesForDesignerTags(text, initialTagText, nextTypingTagText, tagMembers, tagComponents, blockrbstag));
            }
        }
        /// <summary>
        /// Classes in a Manager eg : Machine1/Behaviors.Classs1 or Alarm.Class1 
        /// </summary>
        /// <param name="text"></param>
        /// <param name="tagTextPrefix"></param>
        /// <param name="screenTag"></param>
        /// <returns></returns>
        private List<AutoCompleteItem> createCandidatesForDesignerClasses(string text, string tagTextPrefix, bool screenTag)
        {
            List<AutoCompleteItem> candidates = new List<AutoCompleteItem>();
            List<object> TagCollection;
            // The map values are copied into a list so they can be read by index.
            TagCollection = new List<object>(TagManager.TagsMap.Values);
            for (int i = 0; i < TagCollection.Count; i++)
            {
                ITypeString tag = TagCollection[i] as ITypeString;
                // An empty text lets every tag through; otherwise the prefix test runs on
                // tagTextPrefix, not on text, and ignores case.
                if (text.Length == 0 || tag.AtomicName.ToUpper().StartsWith(tagTextPrefix.ToUpper()))
                {
                    if (screenTag == true)
                    {
                        // The screen-tag flag only adds the '@' marker; the tag's runtime type and
                        // StringType travel with the item either way.
                        candidates.Add(new AutoCompleteItem("@" + tag.AtomicName, tag.GetType(), tag.StringType));
                    }
                    else
                    {
                        candidates.Add(new AutoCompleteItem(tag.AtomicName, tag.GetType(), tag.StringType));
                    }
                }
            }
            return candidates;
        }
        /// <summary>
        /// Tags in a Manager eg : Machine1/Behaviors.Classs1.Tag1 or Alarm.Class1.Tag1
        /// </summary>
        /// <param name="text"></param>
        /// <param name="initialTagText"></param>
        /// <param name="nextTypingTagText"></param>
        /// <param name="tagMembers"></param>
        /// <param name="tagComponents"></param>
        /// <param name="blocklist"></param>
        /// <returns></returns>
        private List<AutoCompleteItem> CreateCandidatesForDesignerTags(string text, string initialTagText, string nextTypingTagText, string[] tagMembers, string[] tagComponents, bool blocklist)
        {
            List<AutoCompleteItem> candidates = new List<AutoCompleteItem>();

            ITypeString tag = null;

            // p drops one leading '#' because configured screen-tag keys are stored without it.
            // The TagsMap lookup below still uses the unstripped text, upper-cased.
            string p = text;

            // Getting article Name from input string 
            if (text.StartsWith('#'.ToString()))
            {
                p = p.Substring(1);
            }

            // When the bool flag is true, TagsMap is skipped and only the configured screen tags
            // can supply the root tag.
            if (!blocklist && TagManager.TagsMap.ContainsKey(text.ToUpper()))
            {
                tag = TagManager.TagsMap[text.ToUpper()] as ITypeString;
            }
            else if (ConfigHelper.AutoCompleteScreenTags.ContainsKey(p))
            {
                // The configured type name is upper-cased so that the UDT keys and the switch
                // labels compare the same way. For example, a screen tag "#Speed" mapped to
                // "float" becomes "FLOAT" and produces a Float tag.
                string TagType = ConfigHelper.AutoCompleteScreenTags[p].ToUpper();
                if (TagType.Contains('\\'))
                {
                    // Backslashes become forward slashes, so "A\B" can match a UDT key "A/B".
                    TagType = TagType.Replace('\\', '/');
                }
                if (TagManager.UDTs.ContainsKey(TagType))
                {
                    tag = TagManager.UDTs[TagType];
                }
                else
                {
                    switch (TagType)
                    {
                        case "STRING":
                            tag = TagFactory.CreateTag(Kernel.Tag.EnumTagType.String) as ITypeString;
                            break;
                        case "INTEGER":
                            tag = TagFactory.CreateTag(Kernel.Tag.EnumTagType.Integer) as ITypeString;
                            break;
                        case "BOOLEAN":
                            tag = TagFactory.CreateTag(Kernel.Tag.EnumTagType.Boolean) as ITypeString;
                            break;
                        case "FLOAT":
                            tag = TagFactory.CreateTag(Kernel.Tag.EnumTagType.Float) as ITypeString;
                            break;
                        case "DATETIME":
                            tag = TagFactory.CreateTag(Kernel.Tag.EnumTagType.DateTime) as ITypeString;
                            break;
                        // An unknown type name leaves tag null, and the FindLastMember result then
                        // decides whether anything is offered.
                        default:
                            tag = null;
                            break;
                    }
                }
            }

            // With more than two members the second to last one is taken, otherwise the first,
            // e.g. 4 members give index 2 and 2 members give index 0; an empty array yields no candidates.
            if (tagMembers.Length == 0)
            {
                return candidates;
            }
            int num = (tagMembers.Length > 2) ? tagMembers.Length - 2 : 0;

            string textAfterLastDot = tagMembers[num];

            // The member named by the typed path is resolved from the root tag and tagComponents.
            // A null result means the path does not resolve, and no candidates are returned.
            ITypeString output = TextEditorAutoCompleteHelper.FindLastMember(tag, tagComponents);

            if (output == null)
            {
                return candidates;
            }

            {
                //Verifiy vector and text after last dot
                bool outputIsVector = output is AbstractVector || (output is TagManager && (output as TagManager).AtomicName.Contains('['));
                // A vector is either an AbstractVector or a TagManager whose AtomicName contains
                // '['. The members are checked for bracket consistency.
                bool textAfterTheLastDotHasbracket = textAfterLastDot.Contains('[');
                bool textAfterTheLastDotHasVectorBracket = textAfterLastDot.Contains(']');
                // A non-vector member typed with '[' is rejected, and a vector member must show
                // both '[' and ']'. For example, "Items[" on a vector stops here, while "Items[2]"
                // continues.
                if ((!outputIsVector && textAfterTheLastDotHasbracket) || (outputIsVector && (!textAfterTheLastDotHasbracket || !textAfterTheLastDotHasVectorBracket)))
                {
                    return candidates;
                }
            }

            // Structured members list their child tags; a vector counts as structured when its
            // Current element is a TagManager.
            if (output is TagManager || (output is AbstractVector && (output as AbstractVector).Current is TagManager))
            {
                IList<ITypeString> subOutputs = null;

                TagManager subOutput = output as TagManager;
                if (subOutput != null)
                {
                    // Children that do not implement ITypeString become null entries in this list.
                    subOutputs = (subOutput.Tags.Select((o => o as ITypeString))).ToList();
                }
                else
                {
                    AbstractVector vector = output as AbstractVector;
                    if (vector != null)
                    {
                        subOutputs = new List<ITypeString>();
                        List<object> vectorTags = vector.GetTags().ToList<object>();

                        foreach (object vTag in vectorTags)
                        {
                            var subTagManager = vTag as TagManager;
                            if (subTagManager != null)
                            {
                                subOutputs = subTagManager.Tags.Select(o => o as ITypeString).ToList();
                            }
                            else
                            {
                                subOutputs.Add(vTag as ITypeString);
                            }
                        }
                    }
                }

                if (subOutputs != null)
                {
                    foreach (ITypeString typeString in subOutputs)
                    {
                        // The full dotted name is compared with the text typed so far, ignoring
                        // case. For example, initialTagText "Tank1", child "Level" and typed text
                        // "tank1.le" give "TANK1.LEVEL", which starts with "TANK1.LE", so
                        // "@Tank1.Level" is added.
                        if ((initialTagText + "." + typeString.AtomicName).ToUpper().StartsWith(nextTypingTagText.ToUpper()))
                        {
                            string namePrefix = "";
                            // The flag picks '#' over '@', matching the isScreenTag choice in
                            // GetCandidatesByType.
                            if (blocklist)
                            {
                                namePrefix = "#" + initialTagText + "." + typeString.AtomicName;
                            }
                            else
                            {
                                namePrefix = "@" + initialTagText + "." + typeString.AtomicName;
                            }
                            candidates.Add(new AutoCompleteItem(namePrefix, typeString.GetType(), typeString.StringType));
                        }
                    }
                }
            }
            else if (output != null)
            {
                // A leaf member is expanded by reflection over its type. For a vector with a
                // Current element, the element's type is used, so its properties are offered
                // rather than the vector's own.
                Type outType = output.GetType();
                AbstractVector avector = output as AbstractVector;

                if (avector is not null && avector.Current is not null)
                    outType = avector.Current.GetType();

                // This replaces the empty list. The last typed member filters property names, and
                // the flag selects the '#' or '@' prefix.
                candidates = GetCandidatesByType(outType, initialTagText, tagMembers.Last(), blocklist);
            }
            return candidates;
        }

        // Called when getting the candidates for the TagViewer eg : Machine1/Behaviors.Class1.Tag1 or Alarm.Class1.Tag1
        private List<AutoCompleteItem> createCandidatesForTaggingEditorVariables(string text, string initialTagText, bool screenTag)
        {
            List<AutoCompleteItem> candidates = new List<AutoCompleteItem>();
            List<string> manageresNames = Kernel.Tag.ViewerTagManager.RetrieveAllManagersNames().ToList();
            foreach (string managerName in manageresNames)
            {
                // Only a PhiTextBox has a blocklist. Manager names are compared after turning '/'
                // into '\' and upper-casing, so "Machine1/Behaviors" is checked as
                // "MACHINE1\BEHAVIORS".
                if (!(this is PhiTextBox) || !(this as PhiTextBox).BlockedTagDocuments.Contains(managerName.Replace("/", "\\").ToUpper()))
                {
                    Dictionary<string, string> tagsInManagerNameAndType = Kernel.Tag.ViewerTagManager.RetrieveTagsNameTypeByManager(managerName, false);
                    foreach (KeyValuePair<string, string> tagNameWithType in tagsInManagerNameAndType)
                    {
                        string tagName = tagNameWithType.Key;
                        // As in the designer branch, an empty text accepts every tag; otherwise
                        // the tag name must start with initialTagText, ignoring case.
                        if (text.Length == 0 || tagName.ToUpper().StartsWith(initialTagText.ToUpper()))
                        {
                            string tagType = tagNameWithType.Value;
                            if (screenTag == true)
                            {
                                // The item carries the type name string returned by the manager
                                // rather than a runtime Type.
                                candidates.Add(new AutoCompleteItem("@" + tagName, tagType));
                            }
                            else
                            {
                                candidates.Add(new AutoCompleteItem(tagName, tagType));
                            }
                        }
                    }
                }

            }
            return candidates;
        }
        /// <summary>
        /// Tags in a Manager eg : Machine1/Behaviors.Classs1.Tag1 or Alarm.Class1.Tag1
        /// </summary>
        /// <param name="text"></param>
        /// <param name="initialTagText"></param>
        /// <param name="nextTypingTagText"></param>
        /// <param name="tagMembers"></param>
        /// <param name="tagComponents"></param>
        /// <returns></returns>
        private List<AutoCompleteItem> CreateCandidatesForTaggingMemberGroupe(string text, string initialTagText, string nextTypingTagText, string[] tagMembers, string[] tagComponents)
        {
            List<AutoCompleteItem> candidates = new List<AutoCompleteItem>();
            // An empty member array, as from a path like "@AA..", gives no candidates.
            if (tagMembers.Length == 0)
            { // eg. @AA..
                return candidates;
            }
            string tagName = ViewerTagManager.GetManagerNameFromTagName(initialTagText);
            // Tags belonging to a manager that is blocked in a PhiTextBox yield nothing, using the
            // same '/'-to-'\' upper-case key as the tag listing.
            if (tagName != null && (this is PhiTextBox) && (this as PhiTextBox).BlockedTagDocuments.Contains(tagName.Replace("/", "\\").ToUpper()))
            {
                return candidates;
            }
            string tag_type = "";
            string[] tagComps = ViewerTagManager.GetTagMembers(initialTagText);
            // The last typed member becomes the property-name filter when the tag has no named
            // components.
            string lastCatched = tagMembers[tagMembers.Length - 1];
            // Without components, properties of the tag's type are offered. When text and
            // initialTagText resolve to different types, this requires at most three dot-separated
            // parts: "a.aa.b." splits into four parts and is excluded. When both resolve to the
            // same type, the properties are offered unless both equalities in the condition hold.
            if (tagComps.Length == 0)
            {
                // Consider only the direct dot generated by the object exposure and not the object exposure itself 
                bool emptyTagNotExposedDotAfterTagObject = (ViewerTagManager.GetTagType(text) != ViewerTagManager.GetTagType(initialTagText));
                //tag.Typed.AAA. or a.aa.b.
                if ((emptyTagNotExposedDotAfterTagObject && (nextTypingTagText.Split('.').Count() <= 3))
                    || (!emptyTagNotExposedDotAfterTagObject && (nextTypingTagText != initialTagText + "." || initialTagText != text + "."
                                                                                               + initialTagText.Split('.').Last()))
                   )
                {
                    tag_type = Kernel.Tag.ViewerTagManager.GetTagType(initialTagText);
                    Type outputtype = WPFHelper.GetTypeFromTagType(tag_type);
                    if (outputtype != null)
                    {
                        candidates = GetCandidatesByType(outputtype, initialTagText, lastCatched);
                    }
                }
            }
            else
            {
                foreach (string tagCompName in tagComps)
                {
                    // Spaces are removed from both sides before the case-insensitive prefix test.
                    // A component whose name is empty after that is always listed.
                    string tagUpper = tagCompName.Replace(" ", "");
                    nextTypingTagText = nextTypingTagText.Replace(" ", "");
                    if (tagUpper.Length == 0 || tagUpper.ToUpper().StartsWith(nextTypingTagText.ToUpper()))
                    {
                        {
                            // The type is looked up from the original component name, spaces
                            // included.
                            tag_type = Kernel.Tag.ViewerTagManager.GetTagType(tagCompName);
                            candidates.Add(new AutoCompleteItem(tagCompName, tag_type));
                        }
                    }
                }
            }
            return candidates;
        }


        // Called when user started typing a component of the rbs Fact menu eg : M1Quality.Production
        private List<AutoCompleteItem> CreateCandidatesForDesignerRBSFactsTagMembers(string text, string initialTagText, string nextTypingTagText, string[] tagMembers, string[] tagComponents)
        {
            List<AutoCompleteItem> candidates = new List<AutoCompleteItem>();
            // The fact is looked up by the exact, case-sensitive text; an unknown text gives an
            // empty list.
            if (AutoCompleteHelper.AutoCompleteFacts.TryGetValue(text, out IFact fact))
            {
                foreach (ColumnInfo columnInfo in fact.ColumnInfos)
                {
                    //eg text="Machine1.Quality" columnInfo.Name="Quality.NominalMachineSpeed"
                    string newTagText = text + "." + columnInfo.Name;

                    // For example, text "M1", typed text "M1.Q" and column "Quality.Speed" give
                    // "M1.Quality.Speed". The next dot at or after index 4 is at 10, so the item
                    // becomes "#M1.Quality".
                    if (newTagText.StartsWith(nextTypingTagText))
                    {
                        // The search starts at the end of the typed text, so only the segment
                        // currently being typed is completed, and deeper segments are cut off.
                        int index = newTagText.IndexOf(".", nextTypingTagText.Length);
                        if (index >= 0)
                        {
                            // remove the part after the dot, e.g. Quality.NominalMachineSpeed -> Quality.
                            newTagText = newTagText.Substring(0, index);
                        }
                        // do not add duplicates, as it is possible to have multiple subclasses after a dot, e.g. Quality.NominalMachineSpeed -> Quality.ProductionSpeed
                        AutoCompleteItem found = candidates.FirstOrDefault(item => item.Name == "#" + newTagText);
                        if (found == null)
                        {
                            // When several columns collapse to the same name, the first column's
                            // Type is the one kept.
                            candidates.Add(new AutoCompleteItem("#" + newTagText, columnInfo.Type));
                        }
                    }
                }
            }
            return candidates;
        }
        #endregion

        private List<object> GetTagCollection()
        {
            List<object> tagCollection;
            // Viewer mode gathers the Tag object of every tag in each manager that is not blocked,
            // skipping names whose property lookup returns null. Designer mode copies all TagsMap
            // values.
            if (IsViewer)
            {
                tagCollection = new List<object>();
                List<string> manageresNames = ViewerTagManager.RetrieveAllManagersNames().ToList();
                foreach (string managerName in manageresNames)
                {
                    if (!(this is PhiTextBox) || !(this as PhiTextBox).BlockedTagDocuments.Contains(managerName.Replace("/", "\\").ToUpper()))
                    {
                        List<string> tagsInManagerName = ViewerTagManager.RetrieveTagsNameByManager(managerName, false).ToList();
                        foreach (string tagName in tagsInManagerName)
                        {
                            var t2 = ViewerTagManager.GetTagProperty(tagName);
                            if (t2 != null)
                            {
                                tagCollection.Add(t2.Tag);
                            }

                        }
                    }

                }
            }
            else
            {
                tagCollection = new List<object>(TagManager.TagsMap.Values);
            }
            return tagCollection;
        }

        public void acTextBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Deselections with nothing added, and items without a name, leave the text untouched.
            if (e.AddedItems.Count <= 0)
            {
                return;
            }
            AutoCompleteItem selectedItem = e.AddedItems[0] as AutoCompleteItem;
            if (selectedItem == null || selectedItem.Name == "")
            {
                return;
            }

            // The regex is built from the fragment being replaced before _fragment is overwritten
            // below, and Escape makes any special characters in the fragment match literally.
            Regex regex = new Regex(Regex.Escape(_fragment));
            // The flag stays raised while Text and acTextBox.Text are written, and is lowered
            // before Populate or UpdateValue runs.
            isSelectingInAutocomplete = true;

            string newText;
            if (_suggestionsAreTags)
            {
                // Tag suggestions expand to their full name, with vector brackets when
                // InsertBracketInVectors is set; other suggestions use the plain Name.
                newText = selectedItem.GetFullName(InsertBracketInVectors);
            }
            else
            {
                newText = selectedItem.Name;
            }

            try
            {
                // The space request is used once: it appends a single space and then resets.
                if (acTextBox.InsertSpaceOnComplete)
                {
                    newText = newText + " ";
                    acTextBox.InsertSpaceOnComplete = false;
                }
            }
            catch
            {
            }

            if (IsViewer)
            {
                // Viewer mode replaces the whole text with the chosen name.
                Text = newText;
            }
            else
            {
                // Designer mode replaces only the first occurrence of the fragment at or after
                // _fragmentStart. For example, "x + @Ta" with fragment "@Ta" at 4 and choice
                // "@Tank1" becomes "x + @Tank1".
                Text = regex.Replace(_textAtSuggestion, newText, 1, _fragmentStart);
            }
            // The snapshot and the fragment are updated so that the next suggestion replaces the
            // text just inserted, not the old fragment.
            _textAtSuggestion = Text;
            _fragment = newText;
            acTextBox.Text = Text;

            if (acTextBox.TextBox != null)
            {
                acTextBox.TextBox.SelectionStart = acTextBox.Text.Length;
                // The caret moves to the end of the inserted name, not of the whole text; in the
                // example above, 4 + 6 = 10.
                acTextBox.TextBox.CaretIndex = _fragmentStart + newText.Length;
            }
            isSelectingInAutocomplete = false;

            // A trailing dot means a member is expected, so suggestions are refreshed at once, and
            // the value is not pushed yet.
            if (acTextBox.Text.EndsWith("."))
            {
                Populate();
                return;
            }

            PhiTextBox phiTextBox = this as PhiTextBox;
            if (phiTextBox != null)
            {
                phiTextBox.UpdateValue();
            }
        }

        private void UpdateToolTip(object sender, RoutedEventArgs e)
        {
            // The inner text box is cached in tbTag before the null check. Non-empty text becomes
            // the tooltip, and empty text clears the inner box's tooltip.
            tbTag = acTextBox.TextBox;
            if (acTextBox.TextBox == null)
            {
                return;
            }
            if (!string.IsNullOrEmpty(acTextBox.TextBox.Text))
            {
                TextBox.ToolTip = acTextBox.TextBox.Text;
            }
            else
            {
                acTextBox.TextBox.ToolTip = null;
            }
        }

        private void acTextBox_TextChanged(object sender, RoutedEventArgs e)
        {
            // TextChanged is re-raised to subscribers as this control's SelectionChanged, with
            // this control as the sender.
            if (SelectionChanged != null)
            {
                SelectionChanged.Invoke(this, e);
            }
        }

    }
}
