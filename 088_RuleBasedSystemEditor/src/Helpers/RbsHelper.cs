/*
 * Builds C# class source text from column lists and tag hierarchies, loads rule set and fact
 * documents through one shared editor, checks fact references in assertion code, and maintains a
 * line-based assertion file. CreateClass and the CreateClassTag overloads return class text. For
 * tags they also append columns to the caller's list and store shared base and nested manager
 * classes in a dictionary keyed by class name, one entry per name. The document lookups reuse the
 * static _rbsDocTest editor and create it on first use. The insert and delete methods share one
 * static lock, so within this process their reads and rewrites of an assertion file do not
 * interleave; GetAssertions reads without it.
 */
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using Editors;
using Editors.Controls.Validation;
using Kernel.Collections;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.RuleBasedSystem;
using Kernel.Tag;
using RuleBasedSystemEditor.Properties;
using RuleBasedSystemEditor.Properties.ConditionExpression;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace RuleBasedSystemEditor.Helpers
{
    /// <summary>
    /// Declared abstract with only static members, so it is used through the class name and is
    /// never instantiated.
    /// </summary>
    public abstract class RbsHelper
    {
        #region private

        /// <summary>
        /// Editor created lazily by GetRuleDescrition, IsBasicRule, GetDictionaryFromFolder and
        /// GetRuleSetDocument and reused afterwards; its CreateDocument, GetFactDocument and
        /// Extention serve every document lookup here.
        /// </summary>
        private static RBSEditor _rbsDocTest;
        private static bool _writtingAssertionFile;
        /// <summary>
        /// Held by InsertInAssertionFile and both delete methods, so only one of them touches an
        /// assertion file at a time in this process; it does not coordinate with other processes.
        /// </summary>
        private static readonly object _locker = new object();

        #endregion

        #region public

        /// <summary>
        /// Returns an empty string for a null or empty className. Otherwise it emits one
        /// auto-property per mappable column, a parameterless constructor and a ToString that
        /// serializes the properties into a compact JObject. Columns whose type can't be mapped are
        /// logged as warnings and removed from the caller's list, so afterwards columns holds only
        /// emitted properties. Example: className Row with non-basic columns Id 'integer' and X
        /// 'blob' yields 'public int Id { get; set; }', drops X with a warning, and ToString adds
        /// only Id.
        /// </summary>
        public static string CreateClass(string className, List<ColumnInfo> columns)
        {
            string res = "";
            if (!string.IsNullOrEmpty(className))
            {
                //\t
                string indent = "	";

                StringBuilder strResult = new StringBuilder();
                strResult.AppendLine("public class " + className);
                strResult.AppendLine("{");

                // Unmappable columns are gathered and removed after the loop because removing from
                // columns inside its own foreach would throw.
                List<ColumnInfo> toRemove = new List<ColumnInfo>();

                foreach (ColumnInfo ci in columns)
                {
                    // Basic-type columns keep their declared type text unchanged; others go
                    // through RbsType2CSharp, whose null result for unknown names sends the column
                    // to the skip branch.
                    string type = ci.IsBasicType() ? ci.Type : RbsType2CSharp(ci.Type);

                    if (string.IsNullOrEmpty(type))
                    {
                        toRemove.Add(ci);
                        MessageData msg = new MessageData(string.Format(StringTable.Rbs_Facts_Parse_Type_Despised, ci.Type), className, new RuleBasedSystemEditorReference())
                        {
                        };
                        Logger.Log(LogLevel.MessageSeverity.Warning, msg);
                        continue;
                    }
                    // Names are copied verbatim from ColumnInfo.Name, so they must already be
                    // valid C# identifiers for the generated class to compile.
                    strResult.AppendLine(indent + "public " + type + " " + ci.Name + " { get; set; }");
                }

                foreach (ColumnInfo ci in toRemove)
                {
                    columns.Remove(ci);
                }

                strResult.AppendLine("");
                strResult.AppendLine(indent + "public " + className + "()");
                strResult.AppendLine(indent + "{");
                strResult.AppendLine(indent + "}");

                strResult.AppendLine(indent + "public override string ToString()");
                strResult.AppendLine(indent + "{");
                // The generated ToString uses JObject and Newtonsoft.Json, and no using directives
                // are emitted, so whatever compiles this text must supply them.
                strResult.AppendLine(indent + "	JObject json = new JObject();");
                // Runs over the pruned list, so ToString only references properties that were
                // declared above.
                foreach (ColumnInfo ci in columns)
                {
                    strResult.AppendLine(indent + "	json.Add(\"" + ci.Name + "\", " + ci.Name + ");");
                }
                strResult.AppendLine(indent + "	return json.ToString(Newtonsoft.Json.Formatting.None);");
                strResult.AppendLine(indent + "}");

                strResult.AppendLine("}");
                res = strResult.ToString();
            }
            return res;
        }

        /// <summary>
        /// Resolves the runtime tag for tagName and delegates to the ITypeString overload. An empty
        /// name or a dummy tag returns an empty string and leaves columnsInfo and dicDataType
        /// untouched.
        /// </summary>
        public static string CreateClassTag(string className, string tagName, List<ColumnInfo> columnsInfo, Dictionary<string, string> dicDataType = null)
        {
            if (!string.IsNullOrEmpty(tagName) && !string.IsNullOrEmpty(className))
            {
                ITypeString sst = TagManager.GetRuntimeTagFromTagName(tagName);

                if(!TagManager.IsDummyTag(sst))
                {
                    return CreateClassTag(className, sst, columnsInfo, dicDataType);
                }
            }
            return "";
        }


        /// <summary>
        /// Dispatches on the tag's runtime kind. An ITag yields a class deriving from Tag plus its
        /// StringType and appends Name, Value, Quality and Timestamp columns. An AbstractVector
        /// recurses on its sample element, so a vector produces the same class as its element. A
        /// TagManager yields a class deriving from a generated base type named after its
        /// StringType, and registers that type and its nested manager types in dicDataType. Any
        /// other kind returns an empty string.
        /// </summary>
        public static string CreateClassTag(string className, ITypeString tag, List<ColumnInfo> columnsInfo, Dictionary<string, string> dicDataType)
        {
            string res = "";
            if (!string.IsNullOrEmpty(className))
            {
                if (tag is ITag itag)
                {
                    string indent = "	";

                    StringBuilder strResult = new StringBuilder();
                    // For example, StringType Int gives ': TagInt'; the text is indented one
                    // level, unlike CreateClass output.
                    strResult.AppendLine(indent + "public class " + className + " : Tag" + tag.StringType);
                    strResult.AppendLine(indent + "{");
                    strResult.AppendLine(indent + "	public " + className + "()");
                    strResult.AppendLine(indent + "	{");
                    strResult.AppendLine(indent + "	}");
                    strResult.AppendLine(indent + "}");
                    res = strResult.ToString();

                    // Columns are appended, not replaced, so entries already in the list stay
                    // ahead of these.
                    columnsInfo.Add(new ColumnInfo("Name", "string"));
                    // The tag type goes through the same mapping as database types: 'Boolean'
                    // lowercases to 'boolean' and gives a bool Value column, while an unmapped
                    // type leaves out the Value column and keeps the other three.
                    string type = RbsType2CSharp(itag.StringType);
                    if(!string.IsNullOrEmpty(type))
                        columnsInfo.Add(new ColumnInfo("Value", type));
                    columnsInfo.Add(new ColumnInfo("Quality", "int"));
                    columnsInfo.Add(new ColumnInfo("Timestamp", "DateTime"));
                }
                else if (tag is AbstractVector av)
                {
                    // The vector is described entirely by its sample element's class and columns.
                    ITypeString ett = av.getSample();
                    res = CreateClassTag(className, ett, columnsInfo, dicDataType);
                }
                else if (tag is TagManager tm)
                {
                    // Collects StringType names of nested managers met while emitting members;
                    // CreateConnetor appends new names and the loop below generates their classes.
                    List<string> managers = new List<string>();

                    string indent = "	";

                    StringBuilder strResult = new StringBuilder();
                    // Backslashes are not valid in a C# identifier, so A\B becomes A_B, used both
                    // as the base class name and as the dictionary key.
                    string tagType = tm.StringType.Replace("\\", "_");
                    strResult.AppendLine(indent + "public class " + className + " : " + tagType);
                    strResult.AppendLine(indent + "{");
                    strResult.AppendLine(indent + "	public " + className + "()");
                    strResult.AppendLine(indent + "	{");
                    strResult.AppendLine(indent + "	}");
                    strResult.AppendLine(indent + "}");

                    // The base type is generated once per dictionary. When the key already exists,
                    // its members are not walked again, so this call adds no connector columns and
                    // finds no managers. A null dicDataType also skips this block.
                    if (dicDataType != null && !dicDataType.ContainsKey(tagType))
                    {
                        StringBuilder strResult2 = new StringBuilder();
                        strResult2.AppendLine(indent + "public class " + tagType);
                        strResult2.AppendLine(indent + "{");

                        foreach (ITypeString vechild in tm.Tags)
                        {
                            // Each child adds one property to the base type and, through
                            // AddConnector, flattened columns to columnsInfo.
                            CreateConnetor(strResult2, columnsInfo, vechild, indent, dicDataType, managers);
                        }

                        strResult2.AppendLine(indent + "	public " + tagType + "()");
                        strResult2.AppendLine(indent + "	{");
                        strResult2.AppendLine(indent + "	}");
                        strResult2.AppendLine(indent + "}");

                        // Stored under its underscored name so each shared type appears once
                        // however many tags use it.
                        dicDataType.Add(tagType, strResult2.ToString());
                    }

                    if (managers.Count > 0)
                    {
                        // An index loop is used because CreateConnetor can append more manager
                        // names while this loop runs, and those later entries are handled too. The
                        // Contains check on managers and the ContainsKey check on dicDataType stop
                        // any type from being generated twice.
                        for (int m = 0; m < managers.Count; m++)
                        {
                            string managerType = managers[m];
                            string managerClass = managerType.Replace("\\", "_");
                            // Names that GetManager does not resolve, returning null, get no
                            // class.
                            TagManager managerTm = TagManager.GetManager(managerType, true);

                            if (managerTm != null && !dicDataType.ContainsKey(managerClass))
                            {
                                StringBuilder strResult2 = new StringBuilder();
                                strResult2.AppendLine(indent + "public class " + managerClass);
                                strResult2.AppendLine(indent + "{");

                                foreach (ITypeString vechild in managerTm.Tags)
                                {
                                    // Passes null for columnsInfo because AddConnector already
                                    // recursed into nested managers from the top-level members and
                                    // added their columns there.
                                    CreateConnetor(strResult2, null, vechild, indent, dicDataType, managers);
                                }

                                strResult2.AppendLine(indent + "	public " + managerClass + "()");
                                strResult2.AppendLine(indent + "	{");
                                strResult2.AppendLine(indent + "	}");
                                strResult2.AppendLine(indent + "}");

                                dicDataType.Add(managerClass, strResult2.ToString());
                            }
                        }
                    }

                    // Only the small derived class is returned; the base type and the nested
                    // manager types reach the caller through dicDataType.
                    res = strResult.ToString();
                }
            }
            return res;
        }

        /// <summary>
        /// Emits one property for a manager child into the StringBuilder passed as strResult2 and
        /// records the child's columns. An ITag becomes a Tag-prefixed property named by AtomicName
        /// cut at the first '[', so 'Values[3]' becomes Values. A nested manager becomes a property
        /// of its underscored type and its type name is queued in managers. An AbstractVector
        /// recurses on its sample, typing the member like its element. Other kinds emit nothing.
        /// </summary>
        private static void CreateConnetor(object strResult2, List<ColumnInfo> columnsInfo, object child, object indent, Dictionary<string, string> dicDataType, List<string> managers)
        {
            if (child is ITag vit)
            {
                string name = vit.AtomicName;
                if (name.Contains('['))
                    name = name.Substring(0, name.IndexOf('['));
                ((StringBuilder)strResult2).AppendLine(indent + "	public Tag" + vit.StringType + " " + name + " { get; set; }");
                AddConnector(columnsInfo, vit);
            }
            else if (child is TagManager tmChild)
            {
                if (managers != null && !managers.Contains(tmChild.StringType))
                {
                    managers.Add(tmChild.StringType);
                }
                ((StringBuilder)strResult2).AppendLine(indent + "	public " + tmChild.StringType.Replace("\\", "_") + " " + tmChild.AtomicName + " { get; set; }");
                AddConnector(columnsInfo, tmChild);
            }
            else if (child is AbstractVector avChild)
            {
                ITypeString ett = avChild.getSample();
                CreateConnetor(strResult2, columnsInfo, ett, indent, dicDataType, managers);
            }
        }

        /// <summary>
        /// Adds flattened columns. An ITag adds one column named by the accumulated prefix plus
        /// AtomicName with its bracketed indexes removed, typed with the raw StringType. A
        /// TagManager appends its name and a dot to the prefix and recurses into its tags. Example:
        /// manager Pump holding tag Speed[2] gives column 'Pump.Speed'. Vectors and other kinds add
        /// nothing here.
        /// </summary>
        private static void AddConnector(List<ColumnInfo> columnsInfo, object child, object? predecesor = null)
        {
            if (child is ITag vit)
            {
                string fnc = $"{predecesor}{vit.AtomicName}";
                int index = fnc.IndexOf('[');
                // Removes each [...] pair in turn; searching again from index works because the
                // removed text began there. An unmatched '[' ends the loop, so 'A[1]B[2' becomes
                // 'AB[2'.
                while (index >= 0)
                {
                    int final = fnc.IndexOf(']', index);
                    if (final < 0)
                        break;
                    fnc = fnc.Substring(0, index) + fnc.Substring(final + 1);
                    index = fnc.IndexOf('[', index);
                }

                // A null list, as passed for nested manager classes, makes the walk produce
                // nothing.
                if (columnsInfo != null)
                    columnsInfo.Add(new ColumnInfo($"{fnc}", vit.StringType));
            }
            else if (child is TagManager tmChild)
            {
                predecesor = $"{predecesor}{tmChild.AtomicName}.";
                foreach (ITypeString vechild in tmChild.Tags)
                {
                    AddConnector(columnsInfo, vechild, predecesor);
                }
            }
        }

        /// <summary>
        /// Maps a database or tag type name to a C# type name, case-insensitively by lowercasing,
        /// with null treated as empty. Any name not listed returns null, which callers treat as
        /// unmappable. Example: 'NVARCHAR' lowercases to 'nvarchar' and maps to string, while
        /// 'blob' returns null.
        /// </summary>
        private static string RbsType2CSharp(object type)
        {
            string res = null;

            string types = ((string)type ?? string.Empty).ToLower();
            switch (types)
            {
                case "bit":
                case "boolean":
                    res = "bool";
                    break;
                case "smallint":
                case "smallserial":
                    res = "short";
                    break;
                case "integer":
                case "tinyint":
                case "serial":
                case "system.int32":
                    res = "int";
                    break;
                case "datetime":
                case "datetime2":
                case "smalldatetime":
                case "timestamp":
                case "timestamp with time zone":
                    res = "DateTime";
                    break;
                case "dec":
                case "decimal":
                case "money":
                case "number":
                case "smallmoney":
                case "numeric":
                    res = "decimal";
                    break;
                case "real":
                case "float":
                case "long":
                    res = "float";
                    break;
                case "bigint":
                    res = "long";
                    break;
                case "double precision":
                    res = "double";
                    break;
                case "ntext":
                case "text":
                case "string":
                case "char":
                case "nchar":
                case "nvarchar":
                case "nvarchar2":
                case "varchar":
                case "varchar2":
                case "xml":
                case "system.string":
                case "character varying":
                case "national character varying":
                case "national character":
                case "national char":
                case "national char varying":
                case "char varying":
                case "nchar varying":
                case "vchar":
                case "json":
                case "jsonb":
                    res = "string";
                    break;
                case "uniqueidentifier":
                case "uuid":
                    res = "Guid";
                    break;
                case "datetimeoffset":
                    res = "DateTimeOffset";
                    break;

            }
            return res;
        }


        /// <summary>
        /// Loads the rule file inside ruleSetPath and returns its RulesConfig description. Empty
        /// inputs, a result that isn't an RBSDocument, or a missing RulesConfig all give an empty
        /// string.
        /// </summary>
        public static string GetRuleDescrition(string ruleName, string ruleSetPath)
        {
            if (string.IsNullOrEmpty(ruleName) || string.IsNullOrEmpty(ruleSetPath))
                return "";

            if (_rbsDocTest == null)
                _rbsDocTest = new RBSEditor();

            // A dot is inserted here, so with Extention 'ext', rule R1 in folder F resolves to
            // F\R1.ext.
            string p = Path.Combine(ruleSetPath, ruleName + "." + _rbsDocTest.Extention);

            RBSDocument doc = _rbsDocTest.CreateDocument(p) as RBSDocument;

            if (doc != null)
            {
                if (doc.RulesConfig != null)
                    return doc.RulesConfig.Description;
            }
            return "";
        }

        /// <summary>
        /// Uses the rule's parent folder name both as a folder under Paths.RuleBasedSystemPath and
        /// as the .rbs file name, so ...\Alarms\Rule1 resolves to
        /// RuleBasedSystemPath\Alarms\Alarms.rbs whatever root the rule path had, unlike
        /// GetRuleSetDocument. Returns true only when that document loads and is not an advanced
        /// rule set; an empty path or a failed load gives false.
        /// </summary>
        public static bool IsBasicRule(string path)
        {
            if (string.IsNullOrEmpty(path))
                return false;

            string folderName = Path.GetFileName(Path.GetDirectoryName(path));

            string ruleSetPath = Path.Combine(Path.Combine(Paths.RuleBasedSystemPath, folderName), folderName + ".rbs");

            if (_rbsDocTest == null)
                _rbsDocTest = new RBSEditor();
            RBSDocument doc = _rbsDocTest.CreateDocument(ruleSetPath) as RBSDocument;

            if (doc != null)
                return !(doc.IsAdvancedRuleSet);

            return false;
        }
        /// <summary>
        /// Fill a dictionary with the autocomplete facts
        /// </summary>
        /// <param name="path">path of file</param>
        /// <param name="assertions">Assertions and tag list </param>
        /// <returns></returns>

        public static Dictionary<string, IFact> FillAutoCompleteFacts(string path, List<AssertionConditionalExpression> assertions = null)
        {
            // Without assertions, facts come from the rule folder's fact document and, when that
            // folder differs from the root, from the root RuleBasedSystemPath. With assertions,
            // only Variable conditionals become tag entries. Keys are unique and the first
            // insertion wins.
            Dictionary<string, IFact> res = new Dictionary<string, IFact>();

            if (assertions == null)
            {
                if (!string.IsNullOrEmpty(path))
                {
                    // The comparison below is an exact string match, so the root is skipped only
                    // when both texts match, trailing backslash included; otherwise the root is
                    // read again and its duplicate names are ignored.
                    string facts = Path.GetDirectoryName(path) + "\\";
                    if (facts != Paths.RuleBasedSystemPath)
                        GetDictionaryFromFolder(res, Paths.RuleBasedSystemPath);

                    GetDictionaryFromFolder(res, facts);
                }
            }
            else
            {
                foreach (AssertionConditionalExpression ace in assertions)
                {
                    foreach (AssertionConditional ac in ace.AssertionConditionals)
                    {
                        // The Value of each Variable conditional becomes both key and Tag, and a
                        // value repeated across assertions is added once.
                        if (ac.Type == "Variable")
                        {
                            AssertionAutoComplete aac = new AssertionAutoComplete
                            {
                                Tag = ac.Value,
                            };
                            if (!res.ContainsKey(ac.Value))
                                res.Add(ac.Value, aac);
                        }
                    }
                }
            }

            return res;
        }

        /// <summary>
        /// Adds each enabled fact from the folder's fact document by name and skips names already
        /// present. A null res, a null document, a missing FactsConfig or a missing Facts list add
        /// nothing.
        /// </summary>
        private static void GetDictionaryFromFolder(Dictionary<string, IFact> res, object facts)
        {
            if (_rbsDocTest == null)
            {
                _rbsDocTest = new RBSEditor();
            }

            if (res != null)
            {
                RBSDocument doc = _rbsDocTest.GetFactDocument((string)facts);
                if (doc != null && doc.FactsConfig != null && doc.FactsConfig.Facts != null)
                {
                    foreach (RuleBasedSystemEditor.Properties.Fact fact in doc.FactsConfig.Facts)
                    {
                        if (fact.Enabled && !res.ContainsKey(fact.Name))
                        {
                            res.Add(fact.Name, fact);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Takes the rule's own directory name as the rule set name, so ...\Alarms\Rule1 loads
        /// ...\Alarms\Alarms.rbs. Returns null for an empty path or when the result isn't an
        /// RBSDocument.
        /// </summary>
        public static RBSDocument GetRuleSetDocument(string path)
        {
            RBSDocument curDoc = null;
            if (string.IsNullOrEmpty(path))
                return curDoc;

            if (_rbsDocTest == null)
            {
                _rbsDocTest = new RBSEditor();
            }

            if (_rbsDocTest != null)
            {
                string path1 = Path.GetDirectoryName(path);
                string ruleSetName = Path.GetFileName(path1);
                RBSDocument doc = _rbsDocTest.CreateDocument(Path.Combine(path1, ruleSetName + ".rbs")) as RBSDocument;
                if (doc != null)
                {
                    curDoc = doc;
                }
            }
            return curDoc;
        }


        /// <summary>
        /// Check a new tag
        /// </summary>
        /// <param name="tag"></param>
        public static void CheckNewTag(string tag)
        {
            // ValidateScript runs only for a non-empty tag; nothing from it is returned to the
            // caller, and any exception it throws is not caught here.
            TagsValidationRules val = new TagsValidationRules();
            if (!string.IsNullOrEmpty(tag))
                val.ValidateScript(tag);

        }


        /// <summary>
        /// Validate the code of the assertions
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public static string Validate(string code)
        {
            // Code without '#' has no fact references and passes; an empty string means valid
            // throughout these methods.
            if (!code.Contains('#'))
                return "";

            // Each match marks a fact reference. Text from the match start is cut at the first
            // space, ')', ';', '=', '!', '<' or '>', given a leading '#' if missing, and checked
            // against the global facts; the first error wins. Example: for 'x = #Pump.Speed>3'
            // with a match at '#Pump', the text becomes '#Pump.Speed'.
            MatchCollection matchCollection = Kernel.Helpers.RegularExpressions.ValidScreenTagSintax.Matches(code);

            foreach (Match match in matchCollection)
            {
                string fact = code.Substring(match.Index);
                string res;

                if (fact.IndexOfAny(new char[] { ' ', ')', ';', '=', '!', '<', '>' }) > -1)
                    fact = fact.Substring(0, fact.IndexOfAny(new char[] { ' ', ')', ';', '=', '!', '<', '>' }));

                if (!fact.StartsWith("#"))
                    fact = "#" + fact;

                while (fact.EndsWith(";"))
                    fact = fact.Remove(fact.Length - 1, 1);

                // Checks against the shared AutoCompleteHelper.AutoCompleteFacts dictionary, so
                // the outcome depends on what was loaded there beforehand.
                res = Validate(Kernel.Helpers.AutoCompleteHelper.AutoCompleteFacts, fact);

                if (!string.IsNullOrEmpty(res))
                    return res;
            }
            return "";
        }

        /// <summary>
        /// Validate the code of the assertions with a dictionary
        /// </summary>
        /// <param name="_facts"></param>
        /// <param name="code"></param>
        /// <returns></returns>
        public static string Validate(Dictionary<string, IFact> _facts, string code)
        {
            // Walks each screen tag in code and looks up its name, without the leading '#', in
            // _facts; an unknown name returns NotExist. With member access, a Tag fact matches the
            // whole call against the name plus each column, while other facts check each member
            // name against their columns, both ignoring case. The first failing tag decides the
            // message. Example: fact Pump with column Speed accepts '#Pump.Speed' and rejects
            // '#Pump.Rate' as WrongMember.
            ScreenTagEnumerator enumerator = new ScreenTagEnumerator(code, "", true);
            while (enumerator.MoveNext())
            {
                string tag = enumerator.Current.ScreenTag;
                if (tag.StartsWith('#'))
                    tag = tag.Substring(1);
                if (_facts.TryGetValue(tag, out IFact trow))
                {
                    if (enumerator.Current.ListParams.Count > 0)
                    {
                        if (trow.Type == "Tag")
                        {
                            string value = enumerator.Current.OriginalCall;
                            if (value.StartsWith('#'))
                                value = value.Substring(1);
                            // For example, OriginalCall '#pump.value' becomes 'PUMP.VALUE' and
                            // matches column Value of fact Pump.
                            if (trow.ColumnInfos.FirstOrDefault(c => (tag + "." + c.Name).ToUpper() == value.ToUpper()) == null)
                            {
                                return String.Format(StringTable.RBS_Rule_Error_Fact_WrongMember, value, tag);
                            }
                        }
                        else
                        {
                            foreach (object param in enumerator.Current.ListParams)
                            {
                                if (param is ScreenTagItem.ScreenTagMember stm)
                                {
                                    if (trow.ColumnInfos.FirstOrDefault(c => c.Name.ToUpper() == stm.MemberName.ToUpper()) == null)
                                    {
                                        // The message reports the whole code text, minus a leading
                                        // '#', as the location of the bad member.
                                        string value = code;
                                        if (value.StartsWith('#'))
                                            value = value.Substring(1);
                                        return String.Format(StringTable.RBS_Rule_Error_Fact_WrongMember, stm.MemberName, value);
                                    }
                                }
                            }
                        }
                    }
                    else if (trow.Type != "Tag" && trow.ColumnInfos != null && trow.ColumnInfos.Count > 0)
                    {
                        // A fact with columns used bare, such as '#Pump', is rejected; Tag facts
                        // may be used bare.
                        return String.Format(StringTable.RBS_Rule_Error_Fact_MissingMember, tag);
                    }
                }
                else
                {
                    return String.Format(StringTable.RBS_Rule_Error_Fact_NotExist, tag);
                }
            }
            return "";
        }

        /// <summary>
        /// A null or empty assertion is filtered out by the list overload, leaving nothing to
        /// write.
        /// </summary>
        public static void InsertInAssertionFile(string path, string assertion)
        {
            InsertInAssertionFile(path, new List<string>() { assertion });
        }

        /// <summary>
        /// Insert the assertion into the assertion file
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static void InsertInAssertionFile(string path, List<string> assertions)
        {
            //Add assertion to the assertion file
            if (string.IsNullOrEmpty(path) || assertions == null || assertions.Count == 0)
                return;

            // Remove duplicated elements in the list before of check it in nextlines
            assertions = assertions.Distinct()
                                   .Where(a => !string.IsNullOrEmpty(a))
                                   .ToList();

            // Take the lock to ensure that no  two threads write in the file at the same time.
            // It doesnt matter if we have more than one instance of RBS open
            lock (_locker)
            {
                // A missing file is created by the append. Any other failure, such as an access
                // error, is logged and the insert is skipped; nothing is retried, unlike the
                // delete methods.
                try
                {
                    // Read the existing lines to check for duplicates.
                    HashSet<string> existingLines = new HashSet<string>(File.Exists(path) ? File.ReadLines(path).Select(line => line.Trim()) : Enumerable.Empty<string>());

                    // Append mode creates a missing file and puts new lines after the existing
                    // ones, so lines already in the file are never rewritten.
                    using (StreamWriter sw = new StreamWriter(path, true))
                    {
                        foreach (string assertion in assertions)
                        {
                            //  Check the element in the file and add to it
                            if (!existingLines.Contains(assertion))
                            {
                                // existingLines is not updated, but the earlier Distinct already
                                // means each assertion is written at most once per call.
                                sw.WriteLine(assertion);

                                string logEntry = string.Format(StringTable.Rbs_InsertAssertion_Debug, assertion, path);
                                RuntimeLogger.Log(LogLevel.MessageSeverity.Debug, RuntimeSource.RuleBasedSystemBasic, logEntry);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.RuleBasedSystemBasic, ex.Message);
                    return;
                }
            }
        }

        public static void DeleteAssertionInFile(string filePath, string assertion)
        {
            DeleteAssertionInFile(filePath, new List<string> { assertion });
        }

        /// <summary>
        /// Rewrites the file without lines exactly equal to any assertion, copying kept lines to a
        /// temp file and then copying that over the original. An IOException, including a missing
        /// or locked file, triggers up to five attempts 100 ms apart, after which the method gives
        /// up without reporting. Any other exception ends it at once.
        /// </summary>
        public static void DeleteAssertionInFile(string filePath, List<string> assertions)
        {
            if (string.IsNullOrEmpty(filePath) || assertions == null || assertions.Count == 0)
                return;

            // A set gives a constant-time check per line and collapses duplicate assertions.
            HashSet<string> assertionsToRemove = new HashSet<string>(assertions);
            // Five attempts at 100 ms apart keep _locker held for about half a second in the worst
            // case, and other insert and delete calls wait that long.
            int maxRetries = 5;
            int retryCount = 0;
            bool success = false;

            lock (_locker)
            {
                while (retryCount < maxRetries && !success)
                {
                    try
                    {
                        // Creaate a temporal file
                        string tempFilePath = Path.GetTempFileName();

                        // FileShare.ReadWrite lets the read proceed while other handles have the
                        // file open; the temp file is opened exclusively.
                        using (StreamReader reader = new StreamReader(new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                        using (StreamWriter writer = new StreamWriter(new FileStream(tempFilePath, FileMode.Create, FileAccess.Write, FileShare.None)))
                        {
                            string line;

                            while ((line = reader.ReadLine()) != null)
                            {
                                // Case-sensitive and untrimmed, unlike the trimmed lines of
                                // GetAssertions and of the insert check.
                                if (!assertionsToRemove.Contains(line))
                                {
                                    writer.WriteLine(line);
                                }
                            }
                        }

                        // Copy temporal file to original path
                        File.Copy(tempFilePath, filePath, true);
                        File.Delete(tempFilePath);

                        // If everything goes well, salimos del loop
                        success = true;
                    }
                    catch (IOException)
                    {
                        // Each new attempt calls GetTempFileName again and gets a fresh temp file.
                        retryCount++;
                        //Wait 100ms to retry   
                        System.Threading.Thread.Sleep(100);
                    }
                    catch (Exception)
                    {
                        // Error not recoverable
                        return;
                    }
                }
            }

        }



        /// <summary>
        /// Like DeleteAssertionInFile, but removes every line whose trimmed text contains filter,
        /// and logs each removed line at debug level. A null filter returns at once, while an empty
        /// filter matches every line and empties the file. Example: filter 'Pump' removes both
        /// 'Pump.Speed = 3' and 'MainPump = 1'. One temp file is created before the lock, and
        /// FileMode.Create reuses it on every attempt.
        /// </summary>
        public static void DeleteAssertionWithFilter(string filePath, string filter)
        {
            if (string.IsNullOrEmpty(filePath))
                return;

            if (filter == null)
                return;

            // Create a temporal file
            string tempFilePath = Path.GetTempFileName();

            const int maxRetries = 5;
            const int delayMilliseconds = 100;
            int retryCount = 0;
            bool success = false;

            lock (_locker)
            {
                // Load assertion
                while (retryCount < maxRetries && !success)
                {
                    try
                    {
                        // Read the file
                        using (StreamReader reader = new StreamReader(new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                        using (StreamWriter writer = new StreamWriter(new FileStream(tempFilePath, FileMode.Create, FileAccess.Write, FileShare.None)))
                        {
                            string line;

                            // Lines containing the filter are not copied to the new file
                            while ((line = reader.ReadLine()) != null)
                            {
                                // Case-sensitive substring test on the trimmed line; kept lines
                                // are written untrimmed.
                                if (!line.Trim().Contains(filter))
                                {
                                    writer.WriteLine(line);
                                }
                                else
                                {
                                    string logEntry = string.Format(StringTable.Rbs_DeleteAssertion_Debug, line, filePath);
                                    RuntimeLogger.Log(LogLevel.MessageSeverity.Debug, RuntimeSource.RuleBasedSystemBasic, logEntry);
                                }
                            }
                        }

                        // Try to copy file, doesnt matter if is locked
                        File.Copy(tempFilePath, filePath, true);
                        File.Delete(tempFilePath);

                        // If everything goes well, exit of the loop
                        success = true;
                    }
                    catch (IOException)
                    {
                        // Increase counter and wait 100 ms to retry
                        retryCount++;
                        System.Threading.Thread.Sleep(delayMilliseconds);
                    }
                    catch (Exception)
                    {
                        // For other non controled errors, exit 
                        return;
                    }
                }
            }
        }
        /// <summary>
        /// Obtain the assertions from a file
        /// </summary>
        /// <param name="filePath">path of the file</param>
        /// <returns>list of strings</returns>

        public static List<string> GetAssertions(string filePath)
        {
            // Returns null for an empty path, and a list of trimmed lines otherwise, with blank
            // lines kept as empty strings. A read failure is swallowed: an unreadable file gives
            // an empty list, and a failure partway returns the lines read so far. _locker is not
            // taken, so a read can overlap a write from another thread.
            if (string.IsNullOrEmpty(filePath))
                return null;

            List<string> assertions = new List<string>();

            // Read all fikle in memory to avoid lock the file
            try
            {
                using (StreamReader sr = new StreamReader(filePath))
                {
                    string line;
                    while ((line = sr.ReadLine()) != null)
                    {
                        assertions.Add(line.Trim());
                    }
                }
            }
            catch (Exception)
            {
            }

            return assertions;
        }

        /// <summary>   
        /// Compare two dictionaries
        /// </summary>
        /// <param name="dict1"></param>
        /// <param name="dict2"></param>
        /// <returns></returns>
        public static bool CompareDictionaries(Dictionary<string, string> dict1, Dictionary<string, string> dict2)
        {
            if (dict1 == dict2) // Referencia o nullidad
                return true;

            if (dict1.Count != dict2.Count)
                return false;

            // With equal counts and unique keys, finding every dict1 key in dict2, looked up with
            // dict2's comparer, with an ordinally equal value means both hold the same pairs.
            foreach (var kvp in dict1)
            {
                if (!dict2.TryGetValue(kvp.Key, out string value) || value != kvp.Value)
                    return false;
            }
            return true;
        }
        /// <summary>
        /// Compare the connectors
        /// </summary>
        /// <param name="first"></param>
        /// <param name="second"></param>
        /// <returns></returns>
        public static bool AreConnectorsToEquals(PHIObservableCollection<SvConnectorInfo> first, PHIObservableCollection<SvConnectorInfo> second)
        {
            // Two nulls are equal and one null is not. Elements are then compared by position
            // through SvConnectorInfo.Equals, so the same connectors in a different order compare
            // unequal.
            if (first == null && second == null)
            {
                return true;
            }

            if (first == null && second != null)
            {
                return false;
            }

            if (first != null && second == null)
            {
                return false;
            }

            if (first.Count != second.Count)
            {
                return false;
            }

            for (int i = 0; i < first.Count; i++)
            {
                if (!first[i].Equals(second[i]))
                {
                    return false;
                }
            }

            return true;
        }

        #endregion
    }
}
