using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using Editors;
using Kernel;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Logic;
using Kernel.Messages;
using Kernel.Tag;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Text.RegularExpressions;



namespace ScriptEditor
{
    /// <summary>
    /// Class for Script representation and handling
    /// </summary>
    [DataContract(Name = "SDocument", Namespace = "ScriptEditor")]
    [KnownType(typeof(LogicalExpr))]
    public class SDocument : AbstractDocument, IReferencedObject
    {
        /// <summary>
        /// Script source of the service. Validate and BuildDll compile it as a service logic unit
        /// named after the document, and the cross-reference check scans it for calls of the form
        /// Name().
        /// </summary>
        [DataMember(Name = "Logic")]
        private string logic = "";
        /// <summary>
        /// Chooses which extra text applies: a Condition document compiles Expression as a
        /// "_Condition" unit, a Trigger document uses Tag instead, and GetTagReferences searches
        /// only the matching one.
        /// </summary>
        [DataMember(Name = "Type")]
        private ExprType exprType = ExprType.Condition;
        /// <summary>
        /// Condition text, defaulting to "true"; STypeIndex resets it to this value when the
        /// document is switched to Condition.
        /// </summary>
        [DataMember(Name = "Expression")]
        private string expression = "true";
        [DataMember(Name = "Interval")]
        private int interval = 1000;
        /// <summary>
        /// Set by BuildDll when this document's logic fails its own compile and is swapped for a
        /// warning log call.
        /// </summary>
        [DataMember(Name = "HasError")]
        private bool hasError;
        [DataMember(Name = "Description")]
        private string description = "";
        /// <summary>
        /// Either a boolean literal in any case, such as "TRUE", or an expression; boolean literals
        /// are lowercased before being given to the compiler.
        /// </summary>
        [DataMember(Name = "Enable")]
        private string enable = "TRUE";
        /// <summary>
        /// Compiled form of Enable, kept with the serialized data; UpdateEnableLogic creates it
        /// lazily and refills its source.
        /// </summary>
        [DataMember(Name = "EnableLogic")]
        private ILogicalExpr enableLogic;
        /// <summary>
        /// Trigger tag; for Trigger documents the Tag setter stores it with a leading "@".
        /// </summary>
        [DataMember(Name = "Tag")]
        private string tag = "";

        /// <summary>
        /// Static, so one factory creates the enable expressions of every instance.
        /// </summary>
        private static LogicalFactory enableFactory = new LogicalFactory();
        private ILogicalCompiler compiler;
        private bool inUndoRedo;
        /// <summary>
        /// Cached result of compiling Logic alone: null until BuildDll compiles it, then true or
        /// false, and BuildDll reuses a non-null value without compiling again.
        /// </summary>
        private bool? validationResult;
        /// <summary>
        /// serviceNames and servicePaths are read as parallel lists: the path for a service is
        /// taken at the index of its name, so both must list the same scripts in the same order.
        /// </summary>
        private List<string> serviceNames = new List<string>();
        private List<string> servicePaths = new List<string>();
        /// <summary>
        /// Matches an identifier directly followed by empty parentheses, such as "Pump()" inside "x
        /// = Pump();", but not "Pump(1)"; stripping "()" gives the called service name.
        /// </summary>
        private Regex callPattern = new Regex("[_A-Za-z][_A-Za-z0-9]*\\(\\)");
        /// <summary>
        /// Service documents by name for the cross-reference walk, holding this document under its
        /// own Name; other services are loaded from disk on their first call.
        /// </summary>
        private Dictionary<string, SDocument> loadedServices = new Dictionary<string, SDocument>();
        /// <summary>
        /// Walk result per service name: null means not yet checked, true means no call chain back
        /// to the origin was found, false means one was found.
        /// </summary>
        private Dictionary<string, bool?> referenceResults = new Dictionary<string, bool?>();
        private bool disposed;

        /// <summary>
        /// Static flag that BuildDll sets just before the combined compile, whether or not that
        /// compile then succeeds.
        /// </summary>
        public static bool DocumentsCompiled = false;

        /// <summary>
        /// The numeric values run opposite to STypeIndex, where Condition is 0 and Trigger is 1.
        /// </summary>
        public enum ExprType : int
        {
            Trigger = 0,
            Condition = 1,
        }

        public string Enable
        {
            get
            {
                // An empty or null stored value reads as "TRUE", including after Dispose has set
                // the field to null.
                if (string.IsNullOrEmpty(enable))
                    return "TRUE";
                return enable;
            }
            set
            {
                // Unlike the other editable text properties, this setter raises only SetChanged,
                // with no SetChanging call.
                if (enable != value)
                {
                    enable = value;
                    SetChanged("Enable");
                }
            }
        }

        public ILogicalExpr EnableLogic
        {
            get { return enableLogic; }
        }

        public void UpdateEnableLogic(bool forceCreate = false)
        {
            // The single | evaluates both sides; a missing expression or forceCreate leads to a
            // new one, named from the compiled group name of FullName plus "_Enable".
            if (enableLogic == null | forceCreate)
                enableLogic = enableFactory.CreateExpr(Paths.ReturnCompiledGroupName(FullName, Editor.DocDirectory) + "_Enable", false);

            try
            {
                // The value is discarded; the read sits inside the try, so an exception from it,
                // or from setting the source, sends control to the catch, which sets the source to
                // "false".
                _ = ((ILogicalUnit)enableLogic).ParsedCode;
                bool enableValue;
                // bool.TryParse accepts "true" or "false" in any case, and such values are
                // lowercased, so "TRUE" becomes "true"; any other text is passed on as an
                // expression.
                if (bool.TryParse(Enable, out enableValue))
                    ((ILogicalUnit)enableLogic).SourceCode = Enable.ToLower();
                else
                    ((ILogicalUnit)enableLogic).SourceCode = Enable;
            }
            catch
            {
                ((ILogicalUnit)enableLogic).SourceCode = "false";
            }
        }

        public void EnableChanged()
        {
            // Runs the compiled enable expression with no arguments and stores the result as
            // "True" or "False"; enableLogic must already exist, which UpdateEnableLogic or
            // Subscribe ensure.
            Enable = ((ILogicalUnit)enableLogic).Execute<bool>((object[])null).ToString();
        }

        public override void Subscribe(IEngine eng, bool activate)
        {
            // Lazily creates the enable expression, so a document subscribed before any save still
            // has one; the arguments passed are null and this document.
            if (enableLogic == null)
                UpdateEnableLogic(false);
            ((ILogicalUnit)enableLogic).Subscribe(eng, new object[] { null, this }, 2, activate);
        }

        public string Tag
        {
            get { return tag; }
            set
            {
                // For Trigger documents a non-empty value gets a leading "@", so "Pump1" is stored
                // as "@Pump1"; empty values and Condition documents are left as given.
                if (SType == ExprType.Trigger && !string.IsNullOrEmpty(value) && !value.StartsWith("@"))
                    value = "@" + value;

                if (tag != value)
                {
                    // During undo or redo only SetChanged is raised; the Expression, Description,
                    // Interval and Logic setters follow the same pattern.
                    if (!InUndoRedo)
                        SetChanging("Tag");
                    tag = value;
                    SetChanged("Tag");
                }
            }
        }

        public bool InUndoRedo
        {
            get { return inUndoRedo; }
            set { inUndoRedo = value; }
        }

        public int STypeIndex
        {
            // Condition maps to 0 and Trigger to 1, the reverse of the ExprType numbers.
            get { return SType == ExprType.Condition ? 0 : 1; }
            set
            {
                if (STypeIndex == value)
                    return;

                if (!InUndoRedo)
                    SetChanging("STypeIndex");
                // Any non-zero value selects Trigger, so setting 2 reads back as 1.
                SType = value != 0 ? ExprType.Trigger : ExprType.Condition;
                // Outside undo or redo, switching type also resets the text of the newly chosen
                // type: Condition puts Expression back to "true", Trigger clears Tag. The fields
                // are written directly while InUndoRedo is held true, so these resets raise
                // SetChanged but no SetChanging of their own.
                if (!InUndoRedo)
                {
                    InUndoRedo = true;
                    if (SType == ExprType.Condition)
                    {
                        expression = "true";
                        SetChanged("Expression");
                    }
                    else
                    {
                        tag = "";
                        SetChanged("Tag");
                    }
                    InUndoRedo = false;
                }
                // Raised in every case, also during undo or redo.
                SetChanged("STypeIndex");
            }
        }

        public ExprType SType
        {
            get { return exprType; }
            set
            {
                if (exprType != value)
                {
                    exprType = value;
                    SetChanged("SType");
                }
            }
        }

        public bool HasError
        {
            get { return hasError; }
            // Plain field access with no change notification.
            set { hasError = value; }
        }

        public string Expression
        {
            get { return expression; }
            set
            {
                if (expression != value)
                {
                    if (!InUndoRedo)
                        SetChanging("Expression");
                    expression = value;
                    SetChanged("Expression");
                }
            }
        }

        public string Description
        {
            get { return description; }
            set
            {
                if (description != value)
                {
                    if (!InUndoRedo)
                        SetChanging("Description");
                    description = value;
                    SetChanged("Description");
                }
            }
        }

        public bool? ValidationResult
        {
            get { return validationResult; }
            set
            {
                // Assigned and announced even when the value is unchanged.
                validationResult = value;
                SetChanged("ValidationResult");
            }
        }

        public int Interval
        {
            get { return interval; }
            set
            {
                if (interval != value)
                {
                    if (!InUndoRedo)
                        SetChanging("Interval");
                    interval = value;
                    SetChanged("Interval");
                }
            }
        }

        public string Logic
        {
            get { return logic; }
            set
            {
                if (logic != value)
                {
                    if (!InUndoRedo)
                        SetChanging("Logic");
                    logic = value;
                    SetChanged("Logic");
                }
            }
        }

        public override IList<object> getLogicalObjects()
        {
            // The document is its own only logical object.
            return new List<object> { this };
        }

        public override string getLogicalObjectDescription(object logicalObject)
        {
            // Other objects fall back to ToString, so a null argument throws.
            if (logicalObject is SDocument)
                return ((SDocument)logicalObject).Name;
            return logicalObject.ToString();
        }

        public bool isStartupService
        {
            // String.CompareTo is culture-sensitive; the property is true when Name compares equal
            // to "Startup".
            get { return Name.CompareTo("Startup") == 0; }
        }

        public override void Save()
        {
            try
            {
                // The Startup service is marked as having a file before every save.
                if (Name.CompareTo("Startup") == 0)
                    HasFile = true;
                // forceCreate builds a fresh enable expression, so it carries the current FullName
                // and Enable text into the save and the build.
                UpdateEnableLogic(true);
                base.Save();
                // Every save rebuilds the combined service library. Any exception from these steps
                // is swallowed, so the caller gets no signal and the remaining steps in the try do
                // not run.
                BuildDll(false);
            }
            catch (Exception)
            {
            }
        }

        public override EditorReference GetEditorReference()
        {
            return new ScriptEditorReference(Name);
        }

        public EditorReference GetEditorReference(string info)
        {
            return new ScriptEditorReference(Name, info);
        }

        public EditorReference GetEditorReference(int line, int column, int length)
        {
            return new ScriptEditorReference(Name, line, column, length);
        }

        public override Dictionary<ReservedWordsErrors, List<string>> UpdateReservedWords()
        {
            return OnUpdateReservedWords();
        }

        public override List<MessageData> GetTagReferences(string searchEntry, bool isCaseSensitive, bool isMatchWholeWord, bool replace, string newName)
        {
            // Search order is Enable, then Expression for Condition documents or Tag for Trigger
            // documents, then Logic. All matches go into one list, and previousCount marks where
            // the matches of the current text start.
            List<MessageData> references = new List<MessageData>();
            int previousCount = 0;

            // Enable is searched only when it contains an "@".
            if (Enable.Contains('@'))
            {
                previousCount = references.Count;
                SearchTags(searchEntry, Enable, references, GetEditorReference("Enable"), isCaseSensitive, isMatchWholeWord);
                // For Enable, Expression and Tag only the last match in that text is replaced:
                // Length - 1 characters from Column + 1 are removed and newName is inserted there.
                // With Column 0 and Length 6, characters 1 to 5 are replaced and the character at
                // column 0 stays.
                if (replace && references.Count > previousCount)
                {
                    ScriptEditorReference reference = (ScriptEditorReference)references[references.Count - 1].m_Reference;
                    Enable = Enable.Remove(reference.Column + 1, reference.Length - 1);
                    Enable = Enable.Insert(reference.Column + 1, newName);
                }
            }

            if (exprType == ExprType.Condition)
            {
                // The text is skipped only when the search is for an "@" name and the text
                // contains no "@".
                if (Expression.Contains('@') || !searchEntry.Contains('@'))
                {
                    previousCount = references.Count;
                    SearchTags(searchEntry, Expression, references, new ScriptEditorReference(Name, SType.ToString()), isCaseSensitive, isMatchWholeWord);
                    if (replace && references.Count > previousCount)
                    {
                        ScriptEditorReference reference = (ScriptEditorReference)references[references.Count - 1].m_Reference;
                        Expression = Expression.Remove(reference.Column + 1, reference.Length - 1);
                        Expression = Expression.Insert(reference.Column + 1, newName);
                    }
                }
            }

            if (exprType == ExprType.Trigger)
            {
                if (Tag.Contains('@') || !searchEntry.Contains('@'))
                {
                    previousCount = references.Count;
                    SearchTags(searchEntry, Tag, references, new ScriptEditorReference(Name, "Trigger"), isCaseSensitive, isMatchWholeWord);
                    if (replace && references.Count > previousCount)
                    {
                        ScriptEditorReference reference = (ScriptEditorReference)references[references.Count - 1].m_Reference;
                        Tag = Tag.Remove(reference.Column + 1, reference.Length - 1);
                        Tag = Tag.Insert(reference.Column + 1, newName);
                    }
                }
            }

            if (Logic.Contains('@') || !searchEntry.Contains('@'))
            {
                previousCount = references.Count;
                // Replace mode searches the raw Logic, commented code included; find mode searches
                // a copy with comments removed, so find results leave out tags inside comments.
                if (replace)
                {
                    SearchTags(searchEntry, Logic, references, GetEditorReference(), isCaseSensitive, isMatchWholeWord);
                }
                else
                {
                    // Each source line yields exactly one output line, so result line numbers
                    // still match Logic; inBlockComment carries an open block comment across
                    // lines.
                    string[] sourceLines = Logic.Split('\n');
                    StringBuilder uncommented = new StringBuilder();
                    bool inBlockComment = false;
                    for (int index = 0; index < sourceLines.Length; index++)
                    {
                        string lineText = LogicalUnit.ProcessLineComments(sourceLines[index], ref inBlockComment);
                        uncommented.Append(lineText + "\n");
                    }
                    SearchTags(searchEntry, uncommented.ToString(), references, GetEditorReference(), isCaseSensitive, isMatchWholeWord);
                }

                if (replace && references.Count > previousCount)
                {
                    // lineOffsets holds, per line, the length change caused by earlier
                    // replacements on that line, so later matches on the same line are shifted by
                    // that amount.
                    Dictionary<int, int> lineOffsets = new Dictionary<int, int>();
                    List<string> logicLines = Logic.Split('\n').ToList();
                    for (int index = previousCount; index < references.Count; index++)
                    {
                        ScriptEditorReference reference = (ScriptEditorReference)references[index].m_Reference;
                        // Column + 1 keeps the character at the match position and replaces only
                        // what follows, as in the single-text cases above.
                        int start = reference.Column + 1;
                        if (!lineOffsets.ContainsKey(reference.Line))
                            lineOffsets.Add(reference.Line, 0);
                        else
                            start += lineOffsets[reference.Line];

                        // Result line numbers count from 1, list indexes from 0.
                        int lineIndex = reference.Line - 1;
                        int length = reference.Length - 1;
                        // A match whose shifted range no longer fits inside its line is left
                        // untouched.
                        if (start >= 0 && logicLines[lineIndex].Length >= start + length)
                        {
                            logicLines[lineIndex] = logicLines[lineIndex].Remove(start, length);
                            logicLines[lineIndex] = logicLines[lineIndex].Insert(start, newName);
                            lineOffsets[reference.Line] += newName.Length - searchEntry.Length;
                        }
                    }

                    // Lines split on '\n' can keep a trailing '\r'; both are stripped and every
                    // line is rejoined with Environment.NewLine.
                    StringBuilder newLogic = new StringBuilder();
                    foreach (string logicLine in logicLines)
                        newLogic.AppendLine(logicLine.Replace("\n", "").Replace("\r", ""));
                    // Drops the line break that AppendLine added after the last line, so no
                    // trailing newline is introduced.
                    Logic = newLogic.ToString().Remove(newLogic.ToString().LastIndexOf(Environment.NewLine));
                }
            }

            return references;
        }

        /// <summary>
        /// Adds one MessageData per match to list, working per line in two passes: first the tags
        /// from TagEnumerator are compared with searchEntry, then plain occurrences of searchEntry
        /// are checked against function library and project setting names.
        /// </summary>
        public override void SearchTags(string searchEntry, string property, List<MessageData> list, EditorReference ed, bool isCaseSensitive, bool isMatchWholeWord, int line = -1, int column = -1, int rowGroup = -1, int tableLine = -1, int tableColumn = -1, int Inline = -1, int TableCellInline = -1)
        {
            // A null or empty text yields no matches.
            if (string.IsNullOrEmpty(property))
                return;

            List<string> lines = property.Split('\n').ToList();
            // Line numbers in the references start at 1.
            int lineNumber = 0;
            foreach (string lineText in lines)
            {
                lineNumber++;
                TagEnumerator tagEnumerator = new TagEnumerator(lineText, (Dictionary<string, string>)null);
                while (tagEnumerator.MoveNext())
                {
                    string tagName;
                    string searchName;
                    // Case-insensitive search compares uppercased copies; the stored reference
                    // keeps the tag as written.
                    if (isCaseSensitive)
                    {
                        tagName = tagEnumerator.Current.TagFull;
                        searchName = searchEntry;
                    }
                    else
                    {
                        tagName = tagEnumerator.Current.TagFull.ToUpper();
                        searchName = searchEntry.ToUpper();
                    }

                    // A leading "@" is ignored on both sides, so "@Pump1" and "Pump1" compare
                    // equal.
                    if (tagName.StartsWith("@"))
                        tagName = tagName.Substring(1);
                    if (searchName.StartsWith("@"))
                        searchName = searchName.Substring(1);

                    // Whole word means exact equality, or a searchEntry of "*" matches every tag;
                    // the reference length is the full tag text, including any "@".
                    if (isMatchWholeWord)
                    {
                        if (tagName.Equals(searchName) || searchEntry == "*")
                            list.Add(CreateTagReference(tagEnumerator.Current.TagFull, new ScriptEditorReference(Name, lineNumber, tagEnumerator.Current.Position, tagEnumerator.Current.TagFull.Length, ed.GetReferenceInfo())));
                    }
                    else if (searchName.StartsWith("@"))
                    {
                        // This branch runs only when searchName still starts with "@" after one
                        // was stripped, so searchEntry began with "@@"; it then matches tags
                        // starting with the rest.
                        searchName = searchName.Substring(1);
                        if (tagName.StartsWith(searchName) || searchEntry == "@*")
                            list.Add(CreateTagReference(tagEnumerator.Current.TagFull, new ScriptEditorReference(Name, lineNumber, tagEnumerator.Current.Position, tagName.Length + 1, ed.GetReferenceInfo())));
                    }
                    else if (searchName.StartsWith("*") && searchName.EndsWith("*"))
                    {
                        // All "*" are removed and the match is by containment, so "*UMP*" finds
                        // "PUMP1". In the branches other than whole word, the reference length is
                        // the name without "@" plus one.
                        searchName = searchName.Replace("*", "");
                        if (tagName.Contains(searchName))
                            list.Add(CreateTagReference(tagEnumerator.Current.TagFull, new ScriptEditorReference(Name, lineNumber, tagEnumerator.Current.Position, tagName.Length + 1, ed.GetReferenceInfo())));
                    }
                    else if (searchName.StartsWith("*"))
                    {
                        // "*1" matches tags ending in "1".
                        searchName = searchName.Substring(1);
                        if (tagName.EndsWith(searchName))
                            list.Add(CreateTagReference(tagEnumerator.Current.TagFull, new ScriptEditorReference(Name, lineNumber, tagEnumerator.Current.Position, tagName.Length + 1, ed.GetReferenceInfo())));
                    }
                    else if (searchName.EndsWith("*"))
                    {
                        // "PU*" matches tags starting with "PU".
                        searchName = searchName.Replace("*", "");
                        if (tagName.StartsWith(searchName))
                            list.Add(CreateTagReference(tagEnumerator.Current.TagFull, new ScriptEditorReference(Name, lineNumber, tagEnumerator.Current.Position, tagName.Length + 1, ed.GetReferenceInfo())));
                    }
                    else if (tagName.Contains(searchName) || searchEntry == "*")
                    {
                        // Without wildcards the match is by containment, so "UMP" finds "PUMP1".
                        list.Add(CreateTagReference(tagEnumerator.Current.TagFull, new ScriptEditorReference(Name, lineNumber, tagEnumerator.Current.Position, tagName.Length + 1, ed.GetReferenceInfo())));
                    }
                }
                tagEnumerator.Dispose();

                // The second pass trims searchEntry and cuts it at its first "(", so "Math.Abs(x)"
                // becomes "Math.Abs"; a dot anywhere in searchEntry, even inside the parentheses,
                // marks it as qualified.
                bool isSimpleName = true;
                string searchText = searchEntry;
                if (searchText.Contains("."))
                    isSimpleName = false;
                searchText = searchText.Trim();
                if (searchText.Contains("("))
                    searchText = searchText.Remove(searchText.IndexOf("("));

                // Every occurrence on the line is visited by searching again from position + 1; a
                // searchText containing "@" skips this pass, since tags were handled above.
                int position = lineText.IndexOf(searchText);
                while (position >= 0 && !searchText.Contains('@'))
                {
                    bool found = false;
                    // The occurrence only supplies the position. Whether a reference is added
                    // depends on searchText itself equaling a library key or, failing that, a
                    // project setting key, so each occurrence of a known name adds one reference.
                    if (isSimpleName)
                    {
                        foreach (string functionName in PHIFunctionLibraryHelper.PHIFunctionLibraryDictionary.Keys)
                        {
                            if ((isCaseSensitive ? functionName : functionName.ToLower()) == (isCaseSensitive ? searchText : searchText.ToLower()))
                            {
                                list.Add(CreateTagReference(functionName, new ScriptEditorReference(Name, lineNumber, position, searchText.Length, ed.GetReferenceInfo())));
                                found = true;
                                break;
                            }
                        }
                        if (!found)
                        {
                            foreach (string settingName in ConfigSuite.ProjectSettings.ProjectSettingsHandler.SearchHelper.Keys)
                            {
                                if ((isCaseSensitive ? settingName : settingName.ToLower()) == (isCaseSensitive ? searchText : searchText.ToLower()))
                                {
                                    list.Add(CreateTagReference(settingName, new ScriptEditorReference(Name, lineNumber, position, searchText.Length, ed.GetReferenceInfo())));
                                    break;
                                }
                            }
                        }
                    }
                    else
                    {
                        // For qualified names only the first library key that searchText starts
                        // with is checked, and searchText must equal "library.function" exactly;
                        // project setting groups are then checked the same way.
                        foreach (string libraryName in PHIFunctionLibraryHelper.PHIFunctionLibraryDictionary.Keys)
                        {
                            if (searchText.StartsWith(libraryName))
                            {
                                List<string> functions;
                                PHIFunctionLibraryHelper.PHIFunctionLibraryDictionary.TryGetValue(libraryName, out functions);
                                foreach (string functionName in functions)
                                {
                                    if ((libraryName + "." + functionName).Equals(searchText))
                                    {
                                        list.Add(CreateTagReference(libraryName + "." + functionName, new ScriptEditorReference(Name, lineNumber, position, searchText.Length, ed.GetReferenceInfo())));
                                        found = true;
                                        break;
                                    }
                                }
                                break;
                            }
                        }
                        if (!found)
                        {
                            foreach (string settingGroup in ConfigSuite.ProjectSettings.ProjectSettingsHandler.SearchHelper.Keys)
                            {
                                if (searchText.StartsWith(settingGroup))
                                {
                                    List<string> settings;
                                    ConfigSuite.ProjectSettings.ProjectSettingsHandler.SearchHelper.TryGetValue(settingGroup, out settings);
                                    foreach (string settingName in settings)
                                    {
                                        if ((settingGroup + "." + settingName).Equals(searchText))
                                        {
                                            list.Add(CreateTagReference(settingGroup + "." + settingName, new ScriptEditorReference(Name, lineNumber, position, searchText.Length, ed.GetReferenceInfo())));
                                            break;
                                        }
                                    }
                                    break;
                                }
                            }
                        }
                    }
                    position = lineText.IndexOf(searchText, position + 1);
                }
            }
        }

        /// <summary>
        /// DataContract deserialization runs no constructor or field initializers, so the
        /// non-serialized collections and the regex are recreated here.
        /// </summary>
        [OnDeserialized]
        void OnDeserialized(StreamingContext context)
        {
            #region cross reference
            // When no Tag was stored, it takes the Expression text.
            if (tag == null)
                tag = Expression;
            if (loadedServices == null)
                loadedServices = new Dictionary<string, SDocument>();
            if (referenceResults == null)
                referenceResults = new Dictionary<string, bool?>();
            if (serviceNames == null)
                serviceNames = new List<string>();
            if (servicePaths == null)
                servicePaths = new List<string>();

            callPattern = new Regex("[_A-Za-z][_A-Za-z0-9]*\\(\\)");
            // Fills serviceNames with the scripts found under ServicePath and its subfolders,
            // minus this document, and registers this document in loadedServices;
            // ValidateCrossReference clears and refills these before each check.
            Paths.GetDocumentsWithSubFolders(Paths.ServicePath, serviceNames, "*.script", "");
            serviceNames.Remove(Name);
            loadedServices.Add(Name, this);
            #endregion
        }

        /// <summary>
        /// Cross Reference
        /// </summary>
        bool? CheckCircularReference(SDocument document, SDocument origin)
        {
            // A null document ends that branch as clear.
            if (document == null)
                return true;
            // A service without logic calls nothing, so it is recorded as clear.
            if (string.IsNullOrEmpty(document.Logic))
            {
                referenceResults[document.Name] = true;
                return referenceResults[document.Name];
            }
            // Calls are read from the copy held in loadedServices, so the document must already be
            // registered there under its Name.
            MatchCollection calls = callPattern.Matches(loadedServices[document.Name].Logic);
            foreach (Match call in calls)
            {
                // A direct call back to origin closes a cycle. With A calling B, B calling C and C
                // calling A, checking A visits B, then C, finds A here, and false passes back
                // through B to A.
                if (call.ToString().Replace("()", "") == origin.Name)
                {
                    referenceResults[document.Name] = false;
                    return referenceResults[document.Name];
                }
            }

            // Depth-first walk. Only calls whose names appear in serviceNames are followed, and
            // each called service is loaded from disk once and then reused from loadedServices.
            // A service counts as clear while its own walk runs, so a call back to it is not
            // followed again.
            referenceResults[document.Name] = true;
            foreach (Match call in calls)
            {
                if (serviceNames.Contains(call.ToString().Replace("()", "")))
                {
                    if (!loadedServices.ContainsKey(call.ToString().Replace("()", "")))
                    {
                        string relativePath = servicePaths[serviceNames.IndexOf(call.ToString().Replace("()", ""))];
                        string filePath = Paths.ServicePath + relativePath + "." + Editor.Extention;
                        SDocument calledDocument = (Editor.CreateDocument(filePath) as SDocument);
                        loadedServices.Add(call.ToString().Replace("()", ""), calledDocument);
                        referenceResults.Add(call.ToString().Replace("()", ""), null);
                    }

                    // A cached true or false is reused; null, for a service loaded but not yet
                    // walked, starts the recursive walk.
                    bool? cachedResult = referenceResults[call.ToString().Replace("()", "")];
                    referenceResults[document.Name] = cachedResult.HasValue ? cachedResult : CheckCircularReference(loadedServices[call.ToString().Replace("()", "")], origin);
                    // The first false ends the walk; otherwise the loop goes on to the next call.
                    if (referenceResults[document.Name] == false)
                        return referenceResults[document.Name];
                }
            }
            referenceResults[document.Name] = true;
            return referenceResults[document.Name];
        }

        /// <summary>
        /// Returns true when no call chain from this script leads back to it, and false otherwise,
        /// with errorMessage set.
        /// </summary>
        public bool ValidateCrossReference(ref MessageData errorMessage)
        {
            bool errorRaised = true;
            // Both lists are rebuilt and both caches reset on every call, so the check sees the
            // scripts currently on disk and no results from an earlier run.
            serviceNames.Clear();
            servicePaths.Clear();
            Paths.GetDocuments(Paths.ServicePath, serviceNames, "*.script");
            Paths.GetDocumentsWithSubFolders(Paths.ServicePath, servicePaths, "*.script", "");
            loadedServices.Clear();
            referenceResults.Clear();
            loadedServices.Add(Name, this);
            referenceResults.Add(Name, null);
            var calls = callPattern.Matches(loadedServices[Name].Logic);
            if (calls.Count == 0)
                return errorRaised;
            else
            {

                foreach (Match call in calls)
                {
                    // Calls that do not name a known service are ignored.
                    if (serviceNames.IndexOf(call.ToString().Replace("()", "")) == -1)
                        continue;

                    if (!loadedServices.ContainsKey(call.ToString().Replace("()", "")))
                    {
                        // The relative path is looked up at the index of the name, which relies on
                        // both lists being in the same order.
                        string relativePath = servicePaths[serviceNames.IndexOf(call.ToString().Replace("()", ""))];
                        string filePath = Paths.ServicePath + relativePath + "." + Editor.Extention;
                        SDocument calledDocument = (Editor.CreateDocument(filePath) as SDocument);
                        loadedServices.Add(call.ToString().Replace("()", ""), calledDocument);
                        referenceResults.Add(call.ToString().Replace("()", ""), null);
                    }

                    bool? result = referenceResults[call.ToString().Replace("()", "")];
                    // CheckCircularReference gets this document as origin, so only chains
                    // returning to this script count.
                    if (!result.HasValue)
                        result = CheckCircularReference(loadedServices[call.ToString().Replace("()", "")], loadedServices[Name]);
                    if (result == false)
                    {
                        // The loop keeps going after a cycle, so with several offending calls
                        // errorMessage describes the last one.
                        errorMessage = new MessageData(string.Format(StringTable.ServicesCrossReference, call.ToString().Replace("()", ""), Name), Name, GetEditorReference());
                        errorRaised = false;
                    }
                }
                return errorRaised;
            }
        }

        /// <summary>
        /// Validate the script document (logic and syntax)
        /// </summary>
        /// <returns>success</returns>
        public override bool Validate(ref List<MessageData> errors, bool detailedValition)
        {
            // A cross-reference failure adds one message. Compilation errors and a trigger tag
            // check follow, and each failure clears success without stopping the later checks.
            bool success = base.Validate(ref errors, detailedValition);
            MessageData crossError = null;
            if (!ValidateCrossReference(ref crossError))
            {
                success = false;
                errors.Add(crossError);
            }

            LogicalFactory logicalFactory = new LogicalFactory();

            // A check-only compiler: GenerateDll is off and it works in the document's Folder,
            // compiling only this document's logic, enable and condition units.
            ILogicalCompiler logicalCompiler = logicalFactory.CreateCompiler(true);
            logicalCompiler.GenerateDll = false;
            logicalCompiler.Path = Folder;
            logicalCompiler.Name = "Service";

            ILogicalUnit logicalUnit = logicalFactory.CreateUnit(Name, false);
            logicalUnit.IsServiceLogic = true;
            logicalUnit.SourceCode = Logic;
            logicalCompiler.Units.Add(logicalUnit);

            var enableExpression = logicalFactory.CreateExpr(Name + "_Enable", false);
            ((ILogicalUnit)enableExpression).IsServiceLogic = true;
            bool enableValue;
            // Same literal handling as UpdateEnableLogic, so "TRUE" is compiled as "true".
            if (bool.TryParse(Enable, out enableValue))
                ((ILogicalUnit)enableExpression).SourceCode = Enable.ToLower();
            else
                ((ILogicalUnit)enableExpression).SourceCode = Enable;
            ((ILogicalUnit)enableExpression).IsServiceLogic = true;
            logicalCompiler.Units.Add((ILogicalUnit)enableExpression);

            if (exprType == ExprType.Condition)
            {
                var conditionExpression = logicalFactory.CreateExpr(Name + "_Condition", false);
                ((ILogicalUnit)conditionExpression).IsServiceLogic = true;
                ((ILogicalUnit)conditionExpression).SourceCode = Expression;
                ((ILogicalUnit)conditionExpression).IsServiceLogic = true;
                logicalCompiler.Units.Add((ILogicalUnit)conditionExpression);
            }

            if (!logicalCompiler.Compile(true))
            {
                int reportedErrors = 0;
                foreach (ICompilationError item in logicalCompiler.AllErrors)
                {
                    // An error is skipped when its text and line equal those of
                    // AllErrors[reportedErrors - 1]. Until one has been skipped, that is the error
                    // just before it, so a repeat on the same line is reported once.
                    if (reportedErrors > 0 && item.Error == logicalCompiler.AllErrors[reportedErrors - 1].Error && item.Line == logicalCompiler.AllErrors[reportedErrors - 1].Line)
                        continue;

                    string message = string.Format(StringTable.GeneralValidation_Error, item.Error, Name, "Code");
                    int length = 0;
                    // The marker length comes from the parsed code line at index Line or, failing
                    // that, from the source line at Line - 1; if both fail it stays 0.
                    try
                    {
                        length = item.Unit.ParsedCode.Split('\n')[item.Line].Length;
                    }
                    catch
                    {
                        try
                        {
                            length = item.Unit.SourceCode.Split('\n')[item.Line - 1].Length;
                        }
                        catch { }
                    }
                    // The row passed is Line - 1, while the editor reference uses Line with column
                    // 0.
                    errors.Add(new MessageData(message, FullNameDocument, (item.Line - 1).ToString(), GetEditorReference(item.Line, 0, length)));
                    reportedErrors++;
                }
                success = false;
            }

            // Checked whenever Tag is non-empty, for either type.
            if (!string.IsNullOrEmpty(Tag))
            {
                try
                {
                    // All "@" are removed and one is put in front, so "@@Pump1" and "Pump1" are
                    // both checked as "@Pump1". Only the first enumerated tag is examined, as both
                    // branches break, and exceptions from this check are ignored.
                    TagEnumerator tagEnumerator = new GeneralTagEnumerator("@" + Tag.Replace("@", ""));
                    while (tagEnumerator.MoveNext())
                    {
                        KeyValuePair<EnumTagStringErrors, string> errorCode = tagEnumerator.Current.ErrorCode;
                        if (errorCode.Key == EnumTagStringErrors.NoError)
                            break;
                        else
                        {
                            errors.Add(new MessageData("Trigger - " + tagEnumerator.Current.ErrorCode.Key.ToString(), FullNameDocument, GetEditorReference()));
                            success = false;
                            break;
                        }
                    }
                    tagEnumerator.Dispose();
                }
                catch (Exception) { }
            }

            return success;
        }

        /// <summary>
        /// Build the logical unit and create the corresponding dll
        /// </summary>
        /// <returns>success</returns>
        public override bool BuildDll(bool isRuntime = false)
        {
            // Runtime path: when the service library already exists, only this document's enable
            // and condition units are set up, and Load is called without compiling.
            if (isRuntime && System.IO.File.Exists(System.IO.Path.Combine(Paths.ServicePath, "ValroVo.CustomLogic.Service") + ".dll"))
            {
                // The Startup service returns true on this path without loading anything.
                if (Name == "Startup")
                    return true;

                if (enableLogic == null)
                    UpdateEnableLogic(false);

                LogicalFactory runtimeFactory = new LogicalFactory();
                ILogicalCompiler runtimeCompiler = runtimeFactory.CreateCompiler(true);
                runtimeCompiler.Path = Paths.ServicePath;
                runtimeCompiler.Name = "Service";
                runtimeCompiler.Units.Add((ILogicalUnit)enableLogic);

                if (exprType == ExprType.Condition)
                {
                    var conditionExpression = runtimeFactory.CreateExpr(Name + "_Condition", false);
                    ((ILogicalUnit)conditionExpression).IsServiceLogic = true;
                    ((ILogicalUnit)conditionExpression).SourceCode = Expression;
                    runtimeCompiler.Units.Add((ILogicalUnit)conditionExpression);
                }
                return runtimeCompiler.Load();
            }

            // Design-time path, also taken at runtime when no library exists: every SDocument from
            // Editor.LoadAllDocuments goes into one "Service" compiler that writes and loads the
            // library.
            var allDocuments = Editor.LoadAllDocuments();

            LogicalFactory logicalFactory = new LogicalFactory();

            ILogicalCompiler logicalCompiler = logicalFactory.CreateCompiler(true);
            logicalCompiler.Name = "Service";
            logicalCompiler.Path = Paths.ServicePath;
            logicalCompiler.EditorType = "Service";

            #region validate against reserved id

            ILogicalCompiler validationCompiler = logicalFactory.CreateCompiler(true);
            ILogicalUnit logicalUnit = logicalFactory.CreateUnit(Name, false);
            logicalUnit.IsServiceLogic = true;
            logicalUnit.SourceCode = Logic;
            validationCompiler.Units.Add(logicalUnit);
            validationCompiler.GenerateDll = false;

            // Logic is compiled alone only while ValidationResult is still null; a cached result
            // is reused.
            if (ValidationResult == null)
                ValidationResult = validationCompiler.Compile(true);
            if (ValidationResult == false)
            {

                HasError = true;
                // Failed logic is swapped for a single call that logs a warning naming the
                // service, so the shared library gets that call instead of the failing code.
                logicalUnit.SourceCode = "Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Warning, Kernel.Messages.RuntimeSource.Service, \"" + string.Format(StringTable.Log_CompilationError_Service, Name) + "\");";
            }
            else
                HasError = false;

            logicalCompiler.Units.Add(logicalUnit);

            #endregion
            // For every script the enable unit, and for Condition documents the condition unit, is
            // added. This document's entry then stops, because its logic unit was added above.
            foreach (IDocument item in allDocuments)
            {
                var document = item as SDocument;
                if (document != null)
                {

                    // An exception for one document is swallowed and the loop moves on; any units
                    // already added for that document stay in the compiler.
                    try
                    {
                        var enableExpression = logicalFactory.CreateExpr(document.Name + "_Enable", false);
                        ((ILogicalUnit)enableExpression).IsServiceLogic = true;
                        _ = ((ILogicalUnit)enableExpression).ParsedCode;

                        bool enableValue;
                        if (!bool.TryParse(document.Enable, out enableValue))
                            ((ILogicalUnit)enableExpression).SourceCode = document.Enable;
                        else
                            ((ILogicalUnit)enableExpression).SourceCode = document.Enable.ToLower();

                        logicalCompiler.Units.Add((ILogicalUnit)enableExpression);

                        if (document.exprType == ExprType.Condition)
                        {
                            var conditionExpression = logicalFactory.CreateExpr(document.Name + "_Condition", false);
                            ((ILogicalUnit)conditionExpression).IsServiceLogic = true;
                            ((ILogicalUnit)conditionExpression).SourceCode = document.Expression;
                            logicalCompiler.Units.Add((ILogicalUnit)conditionExpression);
                        }

                        // Comparing FullName identifies this document's entry in allDocuments.
                        if (FullName == document.FullName)
                            continue;

                        ILogicalCompiler documentCompiler = logicalFactory.CreateCompiler(true);
                        documentCompiler.GenerateDll = false;
                        ILogicalUnit documentUnit = logicalFactory.CreateUnit(document.Name, false);
                        documentUnit.IsServiceLogic = true;
                        documentUnit.SourceCode = document.Logic;
                        documentCompiler.Units.Add(documentUnit);

                        // Each other script's logic is compiled alone first; failing ones get
                        // HasError and the same warning-only source.
                        if (documentCompiler.Compile(true))
                            document.HasError = false;
                        else
                        {
                            document.HasError = true;
                            documentUnit.SourceCode = "Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Warning, Kernel.Messages.RuntimeSource.Service, \"" + string.Format(StringTable.Log_CompilationError_Service, document.Name) + "\");";
                        }
                        logicalCompiler.Units.Add(documentUnit);
                    }
                    catch { }
                }
            }

            logicalCompiler.GenerateDll = true;
            // Set before compiling, so it is true even when the compile fails.
            DocumentsCompiled = true;
            // Returns false when the combined compile fails, otherwise the result of Load.
            if (!logicalCompiler.Compile(false))
                return false;
            return logicalCompiler.Load();
        }

        protected override void Dispose(bool disposing)
        {
            // Repeat calls return at once.
            if (disposed)
                return;

            // Managed members are released only when disposing is true; base.Dispose runs in both
            // cases.
            if (disposing)
            {
                if (loadedServices != null)
                {
                    loadedServices.Clear();
                    loadedServices = null;
                }
                if (referenceResults != null)
                {
                    referenceResults.Clear();
                    referenceResults = null;
                }
                if (serviceNames != null)
                {
                    serviceNames.Clear();
                    serviceNames = null;
                }
                if (servicePaths != null)
                {
                    servicePaths.Clear();
                    servicePaths = null;
                }
                // The compiled enable expression and the compiler are disposed through IDisposable
                // and then dropped.
                if (enableLogic != null)
                {
                    ((IDisposable)enableLogic).Dispose();
                    enableLogic = null;
                }
                if (compiler != null)
                {
                    ((IDisposable)compiler).Dispose();
                    compiler = null;
                }
                // After this the text fields are null; Enable still reads as "TRUE" through its
                // getter.
                enable = null;
                description = null;
                expression = null;
                logic = null;
                tag = null;
                callPattern = null;
            }

            base.Dispose(disposing);
            disposed = true;
        }
    }
}
