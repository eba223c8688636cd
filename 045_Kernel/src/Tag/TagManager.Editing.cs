using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings.LogLevel;
using Kernel.Helpers;
using ServiceCommonTypes.Tags;

namespace Kernel.Tag
{
    /// <summary>
    /// Names, syntax and text services of the tag database, and the changes editors and scripts
    /// make to documents and data types.
    /// </summary>
    public partial class TagManager
    {
        #region Syntax

        private const string NAME_PATTERN = @"[\p{L}_][\p{L}\p{Nd}_]*";
        private const string INDEX_PATTERN = @"(\[[^\[\]]*(\[[^\[\]]*\][^\[\]]*)*\])?";
        private const string REFERENCE_PATTERN = "(" + NAME_PATTERN + "/)*" + NAME_PATTERN + INDEX_PATTERN + @"(\." + NAME_PATTERN + INDEX_PATTERN + ")*";

        private static readonly Regex s_validSintax = new Regex("^" + NAME_PATTERN + "$", RegexOptions.Compiled);
        private static readonly Regex s_validExternSintax = new Regex(@"^[A-Za-z_][A-Za-z0-9_\.\-\[\]/ ]*$", RegexOptions.Compiled);
        private static readonly Regex s_validSintaxWithAT = new Regex("@" + REFERENCE_PATTERN, RegexOptions.Compiled);
        private static readonly Regex s_validSintaxWithATAT = new Regex("@@" + REFERENCE_PATTERN, RegexOptions.Compiled);
        private static readonly Regex s_referenceSintax = new Regex("^@?" + REFERENCE_PATTERN + "$", RegexOptions.Compiled);

        /// <summary>
        /// A tag name: letter or '_' then letters, digits or '_'.
        /// </summary>
        public static Regex ValidSintax => s_validSintax;

        /// <summary>
        /// A name of an external item (driver, OPC) that tags may take.
        /// </summary>
        public static Regex ValidExternSintax => s_validExternSintax;

        /// <summary>
        /// A tag reference in a text ("@Doc/Tag[1].Member").
        /// </summary>
        public static Regex ValidSintaxWithAT => s_validSintaxWithAT;

        /// <summary>
        /// A "@@" reference in a script (left as it is).
        /// </summary>
        public static Regex ValidSintaxWithATAT => s_validSintaxWithATAT;

        private static Dictionary<string, string> s_propertiesType;

        /// <summary>
        /// Type of every tag property by name ("Quality" is "Integer", "Hi_Limit" "Float"...).
        /// </summary>
        public static Dictionary<string, string> PropertiesType
        {
            get
            {
                if (s_propertiesType == null)
                {
                    var types = new Dictionary<string, string>();
                    foreach (PropArrayNames property in Enum.GetValues(typeof(PropArrayNames)))
                        types[property.ToString()] = PropertyType(property.ToString());
                    s_propertiesType = types;
                }
                return s_propertiesType;
            }
        }

        private static string PropertyType(string property)
        {
            string last = property.Substring(property.LastIndexOf('_') + 1);
            switch (last)
            {
                case "Timestamp":
                case "StartTime":
                case "ReturnTime":
                case "AckTime":
                    return "DateTime";
                case "Quality":
                case "Priority":
                case "AlarmState":
                case "LastAlarmState":
                case "Time":
                case "TimeToLevelUp":
                    return "Integer";
                case "IsEnabled":
                case "Ack":
                case "RetentiveValue":
                case "AlarmActive":
                case "OPCAccess":
                    return "Boolean";
                case "Limit":
                case "Variance":
                case "DeadBand":
                case "MinValue":
                case "MaxValue":
                case "SetPoint":
                case "LastValidValue":
                    return "Float";
            }
            return "String";
        }

        /// <summary>
        /// Characters of a tag reference: letters, digits, '_' and the leading '@'.
        /// </summary>
        public static bool IsValidTagChar(char c)
        {
            return c == '_' || c == '@' || char.IsLetterOrDigit(c);
        }

        /// <summary>
        /// Checks a new tag name; with <paramref name="isReference"/> a full reference ("@Doc/Tag[1].M")
        /// is accepted.
        /// </summary>
        public static bool IsValidTagName(string tagName, bool isReference)
        {
            if (string.IsNullOrWhiteSpace(tagName))
                return false;
            string name = tagName.Trim();
            if (!isReference)
                return s_validSintax.IsMatch(name);
            return s_referenceSintax.IsMatch(name);
        }

        /// <summary>
        /// A tag picker entry: an existing tag reference; indexes naming other tags only with
        /// <paramref name="acceptTagIndex"/>.
        /// </summary>
        public static bool IsValidTagPickerTagName(string tagName, bool acceptTagIndex)
        {
            if (!IsValidTagName(tagName, true) && !(acceptTagIndex && (tagName ?? "").Contains('[')))
                return false;
            string code = tagName.Trim();
            if (!code.StartsWith("@"))
                code = "@" + code;
            using (var enumerator = new GeneralTagEnumerator(code, null))
            {
                if (!enumerator.MoveNext() || !enumerator.Current.IsValid)
                    return false;
                if (!acceptTagIndex && enumerator.Current.Indexes.Any(index => index.Contains('@')))
                    return false;
                return enumerator.FindTag(enumerator.Current) != null;
            }
        }

        /// <summary>
        /// Validation of a reference for the clients; "" when valid, otherwise the error.
        /// </summary>
        public static string IsValidTag(string tagName, string type, bool adressesITag, bool acceptTagIndex, bool acceptsScreenTag, bool acceptsDynamicVector)
        {
            if (string.IsNullOrWhiteSpace(tagName))
                return EnumTagStringErrors.InvalidTag.ToString();
            string code = tagName.Trim();
            if (code.StartsWith("#"))
                return acceptsScreenTag ? "" : EnumTagStringErrors.InvalidTag.ToString() + ": " + tagName;
            if (!code.StartsWith("@"))
                code = "@" + code;
            using (var enumerator = new GeneralTagEnumerator(code, null))
            {
                if (!enumerator.MoveNext())
                    return EnumTagStringErrors.InvalidTag.ToString() + ": " + tagName;
                ITagItem item = enumerator.Current;
                if (!item.IsValid)
                    return item.ErrorCode.Key + ": " + item.ErrorCode.Value;
                if (!acceptTagIndex && item.Indexes.Any(index => index.Contains('@')))
                    return EnumTagStringErrors.InvalidIndex + ": " + tagName;
                ITypeString tag = enumerator.FindTag(item);
                if (tag == null)
                    return EnumTagStringErrors.InvalidTag + ": " + tagName;
                if (tag is DynamicVector && !acceptsDynamicVector)
                    return EnumTagStringErrors.InvalidDynamicVector + ": " + tagName;
                if (adressesITag && !(tag is ITag))
                    return EnumTagStringErrors.InvalidMember + ": " + tagName;
                if (!string.IsNullOrEmpty(type) && !string.Equals(type, "Generic", StringComparison.OrdinalIgnoreCase))
                {
                    string tagType = tag.StringType;
                    if (!string.Equals(tagType, type, StringComparison.OrdinalIgnoreCase))
                        return EnumTagStringErrors.InvalidTag + ": " + tagName + " (" + tagType + ")";
                }
            }
            return "";
        }

        /// <summary>
        /// A folder or group name ("Area/Line1").
        /// </summary>
        public static bool CheckPathName(string path)
        {
            return !string.IsNullOrWhiteSpace(path) && Paths.ValidPath.IsMatch(path);
        }

        /// <summary>
        /// Makes a tag name of any text: invalid characters become <paramref name="replacement"/>,
        /// a leading digit is prefixed with it.
        /// </summary>
        public static string FixInvalidTagName(string name, char replacement)
        {
            if (string.IsNullOrEmpty(name))
                return replacement.ToString();
            var builder = new StringBuilder(name.Length + 1);
            foreach (char c in name)
                builder.Append(c != '@' && IsValidTagChar(c) ? c : replacement);
            if (char.IsDigit(builder[0]))
                builder.Insert(0, replacement);
            return builder.ToString();
        }

        /// <summary>
        /// Reference form of a name: "@" and the name without document ("Doc/Tag.M" gives "@Tag.M").
        /// </summary>
        public static string FormatName(string tagName)
        {
            if (string.IsNullOrEmpty(tagName))
                return "@";
            string name = tagName.Trim().TrimStart('@').Replace('\\', '/');
            int bracket = name.IndexOf('[');
            int slash = bracket < 0 ? name.LastIndexOf('/') : name.LastIndexOf('/', bracket);
            if (slash >= 0)
                name = name.Substring(slash + 1);
            return "@" + name;
        }

        #endregion

        #region Texts with tags

        /// <summary>
        /// Tag references of a text, in order, without repetition.
        /// </summary>
        public static List<string> GetTagsFromString(string text)
        {
            var tags = new List<string>();
            if (string.IsNullOrEmpty(text) || !text.Contains('@'))
                return tags;
            using (var enumerator = new TagEnumerator(text, null))
            {
                while (enumerator.MoveNext())
                {
                    string tag = enumerator.Current.TagFull;
                    if (!string.IsNullOrEmpty(tag) && !tags.Contains(tag))
                        tags.Add(tag);
                }
            }
            return tags;
        }

        /// <summary>
        /// Tag references used inside the indexes of the references of a text.
        /// </summary>
        public static List<string> GetTagNameAtIndexes(string text)
        {
            var tags = new List<string>();
            foreach (string reference in GetTagsFromString(text))
            {
                int start = reference.IndexOf('[');
                int end = reference.LastIndexOf(']');
                if (start < 0 || end <= start)
                    continue;
                foreach (string inner in GetTagsFromString(reference.Substring(start + 1, end - start - 1)))
                {
                    if (!tags.Contains(inner))
                        tags.Add(inner);
                }
            }
            return tags;
        }

        /// <summary>
        /// Replaces the tag references of a text by their values.
        /// </summary>
        public static string ChangeTagsNameToValue(string text)
        {
            return UpdateTagsFromString(GetTagsFromString(text), text, false, false);
        }

        /// <summary>
        /// Same as ChangeTagsNameToValue (texts of rules and notifications).
        /// </summary>
        public static string UpdateTags(string text)
        {
            return ChangeTagsNameToValue(text);
        }

        /// <summary>
        /// Replaces references to tags that hold a tag name by that name (indirect references).
        /// </summary>
        public static string ChangeTagsValueToName(string text)
        {
            if (string.IsNullOrEmpty(text))
                return text;
            string result = text;
            foreach (string reference in GetTagsFromString(text).OrderByDescending(reference => reference.Length))
            {
                string value = GetRuntimeTagPropertyFromTagName(reference)?.ValueString;
                if (!string.IsNullOrEmpty(value) && GetRuntimeTagFromTagName(value) != null)
                    result = result.Replace(reference, value.StartsWith("@") ? value : "@" + value);
            }
            return result;
        }

        /// <summary>
        /// Replaces the references <paramref name="tags"/> of a text by their values. With
        /// <paramref name="isOrderBy"/> values are written as they are (column names); with
        /// <paramref name="updateValues"/> they become SQL literals (quoted strings and dates).
        /// </summary>
        public static string UpdateTagsFromString(List<string> tags, string text, bool isOrderBy, bool updateValues)
        {
            if (string.IsNullOrEmpty(text) || tags == null || tags.Count == 0)
                return text;
            string result = text;
            // Longer references first so that "@Tag1" does not break "@Tag10".
            foreach (string reference in tags.Distinct().OrderByDescending(reference => reference.Length))
            {
                ITagProperty property = GetRuntimeTagPropertyFromTagName(reference);
                if (property == null)
                    continue;
                result = result.Replace(reference, FormatValue(property.Value, isOrderBy, updateValues));
            }
            return result;
        }

        /// <summary>
        /// Replaces the tag references of a filter (or an order-by list) of a data grid.
        /// </summary>
        public static string UpdateTagsFromDataGridFilter(string filter, bool isOrderBy = false, bool updateValues = true)
        {
            return UpdateTagsFromString(GetTagsFromString(filter), filter, isOrderBy, updateValues);
        }

        private static string FormatValue(object value, bool isOrderBy, bool asLiteral)
        {
            if (value == null)
                return asLiteral && !isOrderBy ? "NULL" : "";
            if (isOrderBy)
                return Convert.ToString(value, CultureInfo.InvariantCulture);
            switch (value)
            {
                case bool boolean:
                    return asLiteral ? (boolean ? "1" : "0") : (boolean ? "true" : "false");
                case DateTime date:
                    string text = date.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
                    return asLiteral ? "'" + text + "'" : text;
                case string str:
                    return asLiteral ? "'" + str.Replace("'", "''") + "'" : str;
                case IFormattable number:
                    return number.ToString(null, CultureInfo.InvariantCulture);
            }
            return asLiteral ? "'" + value.ToString().Replace("'", "''") + "'" : value.ToString();
        }

        /// <summary>
        /// Replaces the facts of a rule ("#Name" or "#Name.Field") by their values. Facts are
        /// name/value objects (a Name and a Value property), dictionaries, or objects whose public
        /// properties are the facts.
        /// </summary>
        public static string ThreatRbsFact(object facts, string text)
        {
            if (facts == null || string.IsNullOrEmpty(text) || !text.Contains('#'))
                return text;
            var values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            IEnumerable items = facts is IEnumerable enumerable && !(facts is string) ? enumerable : new[] { facts };
            foreach (object item in items)
            {
                if (item == null)
                    continue;
                if (item is IDictionary dictionary)
                {
                    foreach (DictionaryEntry entry in dictionary)
                        values[Convert.ToString(entry.Key)] = entry.Value;
                    continue;
                }
                Type type = item.GetType();
                var name = type.GetProperty("Name");
                var value = type.GetProperty("Value");
                if (name != null && value != null && name.GetValue(item) is string factName)
                {
                    values[factName.TrimStart('#')] = value.GetValue(item);
                    continue;
                }
                foreach (var property in type.GetProperties().Where(property => property.GetIndexParameters().Length == 0))
                    values[property.Name] = property.GetValue(item);
            }
            return Regex.Replace(text, @"#([A-Za-z_][A-Za-z0-9_]*(\.[A-Za-z_][A-Za-z0-9_]*)*)", match =>
            {
                string key = match.Groups[1].Value;
                // The longest known fact prefix wins; the rest names a field of it.
                for (string candidate = key; ; candidate = candidate.Substring(0, candidate.LastIndexOf('.')))
                {
                    if (values.TryGetValue(candidate, out object fact))
                    {
                        if (candidate.Length < key.Length && fact != null)
                            fact = fact.GetType().GetProperty(key.Substring(candidate.Length + 1))?.GetValue(fact);
                        return FormatValue(fact, false, false);
                    }
                    if (!candidate.Contains('.'))
                        return match.Value;
                }
            });
        }

        #endregion

        #region Names of arrays and members

        /// <summary>
        /// Name of a tag without the index of its array ("Inst.Vector[3]" gives "Inst.Vector" and
        /// index1 = 3); the indexes stay -1 for a tag that is no array element.
        /// </summary>
        public static string GetTagName(ITypeString tag, ref int index1, ref int index2, ref int index3)
        {
            if (tag == null)
                return "";
            string name = VectorFullName(tag);
            if (!name.EndsWith("]"))
                return name;
            int open = name.LastIndexOf('[');
            if (open < 0)
                return name;
            string[] indexes = name.Substring(open + 1, name.Length - open - 2).Split(',');
            int[] values = new int[3] { -1, -1, -1 };
            for (int i = 0; i < indexes.Length && i < 3; i++)
            {
                if (!int.TryParse(indexes[i].Trim(), out values[i]))
                    return name;
            }
            index1 = values[0];
            index2 = values[1];
            index3 = values[2];
            return name.Substring(0, open);
        }

        /// <summary>
        /// Takes a trailing array index off an item ("Node[3]" becomes "Node", 3 returned); -1
        /// when there is none.
        /// </summary>
        public static int GetArrayIndex(ref string item)
        {
            if (string.IsNullOrEmpty(item) || !item.EndsWith("]"))
                return -1;
            int open = item.LastIndexOf('[');
            if (open < 0 || !int.TryParse(item.Substring(open + 1, item.Length - open - 2), out int index))
                return -1;
            item = item.Substring(0, open);
            return index;
        }

        /// <summary>
        /// <paramref name="count"/> elements of the vector that holds <paramref name="tag"/>,
        /// starting at it; null when the tag is no element of a one-dimension vector.
        /// </summary>
        public static List<ITag> GetVectorTags(ITag tag, int count)
        {
            if (tag == null)
                return null;
            int index1 = -1, index2 = -1, index3 = -1;
            string vectorName = GetTagName(tag, ref index1, ref index2, ref index3);
            if (index1 < 0 || index2 >= 0)
                return null;
            if (!(GetRuntimeTagFromTagName(vectorName) is Vector1Dim vector))
                return null;
            var tags = new List<ITag>();
            for (int i = index1; i < index1 + count && i < vector.Count; i++)
            {
                if (vector[i] is ITag element)
                    tags.Add(element);
            }
            return tags;
        }

        /// <summary>
        /// Member <paramref name="name"/> of an instance (of the element type for an array); an
        /// index in the name selects an element of an array member.
        /// </summary>
        public static ITypeString FindMember(ITypeString parent, string name, int index)
        {
            if (parent == null || string.IsNullOrEmpty(name))
                return null;
            if (parent is AbstractVector vector)
                parent = vector.Current ?? vector.getSample();
            if (!(parent is TagManager manager))
                return null;
            string memberName = name.Trim().TrimStart('@');
            string indexes = null;
            int open = memberName.IndexOf('[');
            if (open > 0)
            {
                indexes = memberName.Substring(open + 1).TrimEnd(']');
                memberName = memberName.Substring(0, open);
            }
            var member = manager.Get(memberName) as ITypeString;
            if (member is AbstractVector array && indexes != null)
            {
                int[] values = indexes.Split(',').Select(value => int.TryParse(value.Trim(), out int number) ? number : 0).ToArray();
                switch (array)
                {
                    case Vector1Dim v1 when values.Length == 1: return v1[values[0]];
                    case Vector2Dim v2 when values.Length == 2: return v2[values[0], values[1]];
                    case Vector3Dim v3 when values.Length == 3: return v3[values[0], values[1], values[2]];
                }
            }
            return member;
        }

        public static ITypeString FindMember(ITypeString parent, string[] members, int index)
        {
            if (members == null || index < 0 || index >= members.Length)
                return null;
            return FindMember(parent, members[index], index);
        }

        /// <summary>
        /// Member names of a data type.
        /// </summary>
        public static string[] GetUDTMembers(string dataType)
        {
            TagManager definition = string.IsNullOrEmpty(dataType) ? null : GetManager(dataType, true, false);
            if (definition == null)
                return new string[0];
            return definition.Tags.OfType<ITypeString>().Select(member => member.AtomicName).ToArray();
        }

        #endregion

        #region Documents and tags

        /// <summary>
        /// Creates an empty tags document; false when it already exists. With
        /// <paramref name="freeMemory"/> the document is written but not kept loaded.
        /// </summary>
        public static bool Create(string docName, bool freeMemory)
        {
            if (string.IsNullOrWhiteSpace(docName) || !CheckPathName(NormalizeName(docName)))
                return false;
            if (GetManager(docName, false, false) != null)
                return false;
            TagManager manager = CreateManager(docName, false);
            manager.Save(false);
            if (freeMemory)
                RemoveManager(manager.Name, false, false);
            return true;
        }

        public static bool CreateTag(string docName, string tagName, string type)
        {
            return AddNewTag(docName, tagName, type, () => TagFactory.CreateTag(type));
        }

        public static bool CreateArray(string docName, string tagName, string type, int dim1, int dim2, int dim3)
        {
            return AddNewTag(docName, tagName, type, () =>
                dim3 > 0 ? TagFactory.CreateTag(type, dim1, dim2, dim3)
                : dim2 > 0 ? TagFactory.CreateTag(type, dim1, dim2)
                : TagFactory.CreateTag(type, dim1));
        }

        public static bool CreateDynamicTag(string docName, string tagName, string type)
        {
            return AddNewTag(docName, tagName, type, () => TagFactory.CreateDynamicVector(type));
        }

        /// <summary>
        /// Adds a tag to a document file (gRPC clients).
        /// </summary>
        public static bool AddTag(string tagName, string type, string file)
        {
            return CreateTag(ManagerNameFromPath(file ?? "", Paths.TagsPath), tagName, type);
        }

        /// <summary>
        /// New tag from the new tag dialogs: scalar, array (1 to 3 dimensions) or dynamic vector,
        /// in a document created when missing. <paramref name="error"/> tells why it failed.
        /// </summary>
        public static bool SaveNewTag(string tagName, string tagType, string tagDocument, int dimension, int size1, int size2, int size3, bool isDynamic, ref string error)
        {
            if (!IsValidTagName(tagName, false))
            {
                error = string.Format(StringTable.SVTags_Exception_InvalidCharacteres, tagName, "TagManager.SaveNewTag");
                return false;
            }
            if (TagsMap.ContainsKey(tagName.ToUpper()))
            {
                error = string.Format(StringTable.SVTags_Exception_AlreadyUsedTag, tagName);
                return false;
            }
            if (!TagFactory.IsValidType(tagType))
            {
                error = string.Format("{0}: {1}", StringTable.TagManager_InvalidTag, tagType);
                return false;
            }
            bool created;
            if (isDynamic)
                created = CreateDynamicTag(tagDocument, tagName, tagType);
            else if (dimension > 0)
                created = CreateArray(tagDocument, tagName, tagType, size1, dimension > 1 ? size2 : 0, dimension > 2 ? size3 : 0);
            else
                created = CreateTag(tagDocument, tagName, tagType);
            if (!created)
            {
                error = string.Format("{0}: {1}", StringTable.TagManager_InvalidTag, tagName);
                return false;
            }
            error = NormalizeName(tagDocument) + "/" + tagName;
            UpdateTagPickerFeeder(tagName, tagType, NormalizeName(tagDocument));
            return true;
        }

        private static bool AddNewTag(string docName, string tagName, string type, Func<object> create)
        {
            if (!IsValidTagName(tagName, false) || TagsMap.ContainsKey(tagName.ToUpper()) || string.IsNullOrEmpty(type))
                return false;
            TagManager manager = GetManager(docName, false, false);
            if (manager == null)
            {
                if (!Create(docName, false))
                    return false;
                manager = GetManager(docName, false, false);
            }
            object tag = create();
            if (!(tag is ITypeString))
                return false;
            manager.Add(tagName, tag);
            manager.Save(false);
            return true;
        }

        /// <summary>
        /// Removes a top-level tag from its document.
        /// </summary>
        public static bool DeleteTag(string tagName)
        {
            TagManager manager = GetManagerFromTagName(tagName);
            return manager != null && RemoveTag(manager, MainTagName(tagName, out string _));
        }

        /// <summary>
        /// Removes a tag from the document of <paramref name="file"/> (any document when empty).
        /// </summary>
        public static bool RemoveTag(string tagName, string file)
        {
            if (string.IsNullOrEmpty(file))
                return DeleteTag(tagName);
            TagManager manager = GetManager(ManagerNameFromPath(file, Paths.TagsPath), false, false);
            return manager != null && RemoveTag(manager, MainTagName(tagName, out string _));
        }

        private static bool RemoveTag(TagManager manager, string name)
        {
            if (!(manager.Get(name) is ITypeString tag))
                return false;
            var removed = new List<ITypeString>();
            CollectTypeStrings(tag, removed);
            NotifyListeners(removed, System.Collections.Specialized.NotifyCollectionChangedAction.Remove);
            manager.Remove(name);
            lock (s_lock)
            {
                s_tagsMap.Remove(name.ToUpper());
                ForgetDynamicVectors(removed);
            }
            manager.Save(false);
            OnTagRemoved(new[] { name }, ActionType.TagRemoved);
            return true;
        }

        /// <summary>
        /// Copies the member values of an instance (or an array) to another one of the same
        /// type; every property with <paramref name="copyAllProperties"/>. 0 when done, 1 source
        /// unknown, 2 target unknown, 3 types differ.
        /// </summary>
        public static int CopyDataTypes(string tagToCopy, string tagToPaste, bool copyAllProperties)
        {
            ITypeString source = GetRuntimeTagFromTagName(tagToCopy);
            if (source == null)
                return 1;
            ITypeString target = GetRuntimeTagFromTagName(tagToPaste);
            if (target == null)
                return 2;
            var sourceTags = new List<ITag>();
            var targetTags = new List<ITag>();
            GetAllITags(source, sourceTags);
            GetAllITags(target, targetTags);
            if (source.GetType() != target.GetType() || !string.Equals(source.StringType, target.StringType, StringComparison.OrdinalIgnoreCase)
                || sourceTags.Count != targetTags.Count)
                return 3;
            byte[] indexes = copyAllProperties
                ? new[] { (byte)PropArrayNames.Value, (byte)PropArrayNames.Description, (byte)PropArrayNames.RetentiveValue, (byte)PropArrayNames.InitialValue,
                    (byte)PropArrayNames.MinValue, (byte)PropArrayNames.MaxValue, (byte)PropArrayNames.EngUnits }
                : new[] { (byte)PropArrayNames.Value };
            for (int i = 0; i < sourceTags.Count; i++)
            {
                foreach (byte index in indexes)
                {
                    ITagProperty from = sourceTags[i].GetProperty(index);
                    ITagProperty to = targetTags[i].GetProperty(index);
                    if (from != null && to != null)
                        to.Value = from.Value;
                }
            }
            return 0;
        }

        #endregion

        #region Data types

        /// <summary>
        /// True when data type <paramref name="type"/> uses <paramref name="dataType"/> (a member
        /// of that type would make it contain itself).
        /// </summary>
        public static bool VerifyUDTCrossReference(string dataType, string type)
        {
            if (string.IsNullOrEmpty(dataType) || string.IsNullOrEmpty(type) || TagFactory.IsAtomic(type))
                return false;
            return UsesType(type, dataType, new HashSet<string>(StringComparer.OrdinalIgnoreCase));
        }

        /// <summary>
        /// A data type was saved: its definition is read again and every instance in the
        /// documents is rebuilt to the new members (renamed members keep their values). Returns
        /// the data types affected (the type and every type that contains it).
        /// </summary>
        public static Dictionary<string, string> OnUDTChanged(string oldType, string newType, Dictionary<string, string> renamedMembers)
        {
            var affected = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            if (string.IsNullOrEmpty(newType))
                return affected;
            string path = GetFilePath(newType, true);
            TagManager definition = LoadFromFile(path, true);
            if (definition != null)
            {
                lock (s_lock)
                {
                    if (!string.IsNullOrEmpty(oldType) && !NameComparer.Instance.Equals(oldType, newType))
                        s_udts.Remove(NormalizeName(oldType));
                    s_udts[definition.Name] = definition;
                }
            }
            affected[NormalizeName(newType).Replace('/', '\\')] = NormalizeName(newType);
            foreach (string name in UDTList)
            {
                if (VerifyUDTCrossReference(newType, name))
                    affected[name.Replace('/', '\\')] = name;
            }
            foreach (TagManager manager in ManagersSnapshot())
            {
                if (ReallocateInstances(manager, affected, renamedMembers))
                    manager.Save(false);
            }
            return affected;
        }

        /// <summary>
        /// Puts into <paramref name="tags"/> every top-level tag typed with a key of
        /// <paramref name="types"/>, by tag name.
        /// </summary>
        public static void FindTags(Dictionary<string, object> tags, Dictionary<string, string> types)
        {
            if (tags == null || types == null)
                return;
            foreach (KeyValuePair<string, object> entry in TagsMap)
            {
                string type = (entry.Value as ITypeString)?.StringType;
                if (type != null && types.Keys.Any(key => NameComparer.Instance.Equals(key, type)) && !tags.ContainsKey(entry.Key))
                    tags.Add(entry.Key, entry.Value);
            }
        }

        /// <summary>
        /// Data type files were moved: the registry and the instances follow the new names.
        /// </summary>
        public static void OnRenameUDTFolder(List<string> oldFiles, List<string> newNames)
        {
            if (oldFiles == null || newNames == null)
                return;
            for (int i = 0; i < oldFiles.Count && i < newNames.Count; i++)
            {
                string oldName = ManagerNameFromPath(oldFiles[i], Paths.UDTPath);
                RenameType(oldName, newNames[i]);
            }
        }

        /// <summary>
        /// A data type document is being deleted: allowed (and unregistered) only when no tag uses
        /// the type.
        /// </summary>
        public static bool OnDeleteUDT(string path)
        {
            string name = ManagerNameFromPath(path ?? "", Paths.UDTPath);
            if (getTagsWithDataType(name) > 0 || UDTList.Any(type => !NameComparer.Instance.Equals(type, name) && VerifyUDTCrossReference(name, type)))
            {
                Kernel.Helpers.Logger.Log(MessageSeverity.Warning, string.Format("TagManager: data type '{0}' is in use", name));
                return false;
            }
            lock (s_lock)
                s_udts.Remove(name);
            return true;
        }

        /// <summary>
        /// Instances typed <paramref name="oldName"/> take the type <paramref name="newName"/>.
        /// </summary>
        private static void RenameType(string oldName, string newName)
        {
            string newType = NormalizeName(newName).Replace('/', '\\');
            foreach (TagManager manager in ManagersSnapshot().Concat(s_udts.Values.ToList()))
            {
                bool changed = false;
                foreach (ITypeString tag in manager.FlatTypeStrings())
                {
                    if (tag is TagManager instance && NameComparer.Instance.Equals(instance._type, oldName))
                    {
                        instance._type = newType;
                        changed = true;
                    }
                }
                if (changed)
                    manager.Save(s_udts.ContainsValue(manager));
            }
        }

        private static bool ReallocateInstances(TagManager manager, Dictionary<string, string> types, Dictionary<string, string> renamedMembers)
        {
            bool changed = false;
            for (int i = 0; i < manager.m_oTags.Count; i++)
            {
                AbstractTypeString tag = manager.m_oTags[i];
                string type = (tag as ITypeString)?.StringType;
                if (type != null && TagFactory.IsUDT(type) && types.Keys.Any(key => NameComparer.Instance.Equals(key, type)))
                {
                    string name = ((ITypeString)tag).AtomicName;
                    object rebuilt = Reallocator.reallocDataTypeObject(tag, type, renamedMembers);
                    if (rebuilt is AbstractTypeString typeString)
                    {
                        typeString.SetName(manager, name);
                        manager.m_oTags[i] = typeString;
                        if (manager._parent == null && TagsMap.ContainsKey(name.ToUpper()))
                            TagsMap[name.ToUpper()] = rebuilt;
                        changed = true;
                    }
                }
                else if (tag is TagManager instance)
                {
                    changed |= ReallocateInstances(instance, types, renamedMembers);
                }
            }
            if (changed)
                manager.Changed();
            return changed;
        }

        #endregion

        #region Tags groups

        private static readonly Dictionary<string, string> s_tagsGroups = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Sets the tags groups (group id to group document name).
        /// </summary>
        public static void PopulateTagsGroupDic(Dictionary<string, string> groups)
        {
            lock (s_tagsGroups)
            {
                s_tagsGroups.Clear();
                if (groups != null)
                    foreach (KeyValuePair<string, string> group in groups)
                        s_tagsGroups[group.Key] = group.Value;
            }
        }

        public static void UpdateTagsGroupDic(string groupId, string groupName)
        {
            if (string.IsNullOrEmpty(groupId))
                return;
            lock (s_tagsGroups)
                s_tagsGroups[groupId] = groupName;
        }

        /// <summary>
        /// Names of the tags groups starting with <paramref name="groupName"/> (every group for "").
        /// </summary>
        public static List<string> GetTagsGroup(string groupName)
        {
            lock (s_tagsGroups)
            {
                return s_tagsGroups.Values
                    .Where(name => name != null && (string.IsNullOrEmpty(groupName) || name.StartsWith(groupName, StringComparison.OrdinalIgnoreCase)))
                    .Distinct().ToList();
            }
        }

        public static string GetTagsGroupId(string groupName)
        {
            lock (s_tagsGroups)
                return s_tagsGroups.FirstOrDefault(group => string.Equals(group.Value, groupName, StringComparison.OrdinalIgnoreCase)).Key ?? "";
        }

        public static string GetTagsGroupName(string groupId)
        {
            if (string.IsNullOrEmpty(groupId))
                return "";
            lock (s_tagsGroups)
                return s_tagsGroups.TryGetValue(groupId, out string name) ? name : "";
        }

        #endregion
    }
}
