/*
 * Supplies the rows of a tag tree view, with each row a RowStruct built from names that
 * ViewerTagManager resolves. GetChildren expands a row in one of two ways: a tag row lists its
 * properties that carry a ShowOnDataWatcher attribute, and any other row lists the members
 * ViewerTagManager returns. Both paths rebuild a relative child name into a full name by
 * prepending the names of its ancestors. CreateRow turns a name and a row kind into a row with
 * value, quality, timestamp and visibility columns, plus a CLR type that HasChildren uses to
 * decide whether the row can expand. Two pieces of state are shared: the Rows list, and the
 * buildingChildRows flag that AddTagRows sets so that CreateRow gives member rows short names
 * relative to their parent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using Aga.Controls.Tree;
using ConfigSuite.AttributeHelper;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using DataTreeViewer;
using Kernel.Tag;
using ServiceCommonTypes.Tags;
using WPFHelpers.Controls;
using WPFHelpers.Converters;

namespace TagViewerModels
{
    /// <summary>
    /// Serves as the ITreeModel behind the viewer. Its methods take either a RowStruct or a
    /// TreeNode whose Tag holds one, and the rows they hand out are RowStruct objects.
    /// </summary>
    [Serializable]
    internal class TagTreeModel : ITreeModel
    {
        /// <summary>
        /// Row-kind value meaning "not resolved". AddTagRows drops members whose kind comes back as
        /// this, and GetNodeWithVectorError forces it so that CreateRow takes its fallback branch.
        /// </summary>
        private const int UnknownRowType = -1;

        /// <summary>
        /// Child rows of the node being expanded. The list is replaced when each GetChildren
        /// enumeration starts, and AddTagRows reads it back to reuse the kind of its first entry.
        /// </summary>
        public List<RowStruct> Rows;

        /// <summary>
        /// True only while AddTagRows is building members. While it is set, GetDisplayName returns
        /// the short name relative to the parent, and CreateRow lets vector elements inherit the
        /// parent's element type.
        /// </summary>
        private bool buildingChildRows;

        /// <summary>
        /// Builds a fresh top-level row from the tag name stored on a tree node, resolving the row
        /// kind from that name.
        /// </summary>
        public object GetNode(object o)
        {
            string tagName = ((RowStruct)((TreeNode)o).Tag).tagName;
            // Replace removes every '.', not just the leading one, so ".Speed" becomes "Speed" but
            // ".A.B" becomes "AB".
            if (tagName.StartsWith('.'.ToString()))
            {
                tagName = tagName.Replace('.'.ToString(), "");
            }
            int rowStructTypeFromTagName = ViewerTagManager.GetRowStructTypeFromTagName(tagName);
            // With isMember false and isZeroLevel true, the row is built as a top-level entry: it
            // keeps its full name and is checked against the system-tag manager.
            return CreateRow(tagName, (RowStructType)rowStructTypeFromTagName, (RowStruct)((TreeNode)o).Tag, false, true);
        }

        /// <summary>
        /// Works like GetNode, except the row kind is forced to unknown. CreateRow then shows the
        /// parsed integer for a numeric name and "Error" for any other name.
        /// </summary>
        public object GetNodeWithVectorError(object o)
        {
            string tagName = ((RowStruct)((TreeNode)o).Tag).tagName;
            if (tagName.StartsWith('.'.ToString()))
            {
                tagName = tagName.Replace('.'.ToString(), "");
            }
            int rowStructTypeFromTagName = UnknownRowType;
            return CreateRow(tagName, (RowStructType)rowStructTypeFromTagName, (RowStruct)((TreeNode)o).Tag, false, true);
        }

        /// <summary>
        /// This is an iterator, so nothing below runs until the caller starts enumerating, and Rows
        /// is rebuilt at that point. A null parent yields nothing, a tag row lists its properties,
        /// and any other row lists its members.
        /// </summary>
        public IEnumerable GetChildren(object o)
        {
            Rows = new List<RowStruct>();
            if (o != null)
            {
                if (((RowStruct)o).rowType == RowStructType.ITag)
                {
                    AddPropertyRows(o);
                }
                else
                {
                    AddTagRows(o);
                }
            }
            foreach (RowStruct row in Rows)
            {
                yield return row;
            }
        }

        /// <summary>
        /// Adds one leaf row for each public instance property of the parent row's CLR type that
        /// has a ShowOnDataWatcher attribute with Show set and that the tag type knows by name.
        /// </summary>
        public void AddPropertyRows(object o)
        {
            RowStruct parentRow = (RowStruct)o;
            PropertyInfo[] properties = parentRow.type.GetProperties(BindingFlags.Instance | BindingFlags.Public);
            for (int i = 0; i < properties.Length; i++)
            {
                PropertyInfo property = properties[i];
                ShowOnDataWatcherAttribute attribute = AttibuteHelpers.GetCustomAttribute<ShowOnDataWatcherAttribute>(parentRow.type, property, true);
                if (attribute == null || !attribute.Show)
                {
                    continue;
                }

                // Only the part before ';' is the tag name, and a leading '@' script prefix is
                // dropped before lookup.
                string tagName = parentRow.tagName.Split(';')[0];
                if (tagName.StartsWith("@"))
                {
                    tagName = tagName.Substring(1);
                }
                // A name starting with '.' or '[' is relative, so ancestor names are prepended
                // until a row with no parent or an empty name is reached; for example ".Speed"
                // under "Motor" becomes "Motor.Speed". The direct parent is dereferenced without a
                // null check, so a relative name needs one.
                if (tagName.StartsWith(".") || tagName.StartsWith("["))
                {
                    RowStruct ancestor = parentRow.parent;
                    tagName = ancestor.tagName + tagName;
                    ancestor = ancestor.parent;
                    while (ancestor != null && !string.IsNullOrEmpty(ancestor.tagName))
                    {
                        tagName = ancestor.tagName + tagName;
                        ancestor = ancestor.parent;
                    }
                }

                // The property index comes from a fake tag of the resolved type, matched on the
                // upper-cased property name. Properties the tag type doesn't know are skipped.
                int propertyIndex = ((ITag)ViewerTagManager.GetFakeTag(ViewerTagManager.GetTagType(tagName))).GetPropertyIndex(property.Name.ToUpper());
                if (propertyIndex == -1)
                {
                    continue;
                }

                string value = "";
                // Properties are addressed as "name;index", e.g. "Motor.Speed;2".
                ITagProperty tagProperty = ViewerTagManager.GetTagProperty(string.Format("{0};{1}", tagName, propertyIndex), false);
                if (tagProperty != null)
                {
                    value = (string)tagProperty.ValueScript;
                }
                // Float values go through the exponential-to-double converter with the current
                // thread's culture.
                if (parentRow.rowType == RowStructType.ITag && tagProperty != null && tagProperty.Type == EnumTagType.Float)
                {
                    ExponentialToDoubleConverter converter = new ExponentialToDoubleConverter();
                    value = converter.Convert(value, typeof(double), null, Thread.CurrentThread.CurrentCulture).ToString();
                }

                // Property rows are typed as string, which makes HasChildren treat them as leaves.
                // The "Type" property row is disabled and flagged as a type row.
                Rows.Add(new RowStruct
                {
                    parent = parentRow,
                    Tag = tagProperty,
                    tagName = "." + property.Name,
                    rowType = RowStructType.Property,
                    value = value,
                    type = typeof(string),
                    isEnabled = property.Name != "Type",
                    isITag = visibility.Hidden.ToString(),
                    isProp = true,
                    IsTypeOrSystemTag = property.Name == "Type",
                    IsZeroLevel = false,
                    isDeleted = visibility.Hidden.ToString()
                });
            }
        }

        /// <summary>
        /// Adds one row per member that ViewerTagManager lists for the parent's full tag name.
        /// These rows get short display names because buildingChildRows stays set for the duration.
        /// </summary>
        public void AddTagRows(object o)
        {
            RowStruct parentRow = (RowStruct)o;
            buildingChildRows = true;

            // Uses the same relative-name resolution as AddPropertyRows, but on the whole name
            // without cutting at ';'.
            string tagName = parentRow.tagName;
            if (tagName.StartsWith("@"))
            {
                tagName = tagName.Substring(1);
            }
            if (tagName.StartsWith(".") || tagName.StartsWith("["))
            {
                RowStruct ancestor = parentRow.parent;
                tagName = ancestor.tagName + tagName;
                ancestor = ancestor.parent;
                while (ancestor != null && !string.IsNullOrEmpty(ancestor.tagName))
                {
                    tagName = ancestor.tagName + tagName;
                    ancestor = ancestor.parent;
                }
            }

            string[] members = ViewerTagManager.GetTagMembers(tagName);
            if (members != null)
            {
                foreach (string member in members)
                {
                    int memberRowType;
                    // Members of a data type can be of mixed kinds, so each one is resolved by
                    // name. For other parents, the kind of the first added row is reused for every
                    // following member and is looked up only while no row has been added yet. A
                    // member that resolves to unknown is skipped, and the next member is looked up
                    // again.
                    if (parentRow.rowType == RowStructType.DataType)
                    {
                        memberRowType = ViewerTagManager.GetRowStructTypeFromTagName(member);
                    }
                    else if (Rows.Count > 0)
                    {
                        memberRowType = (int)Rows[0].rowType;
                    }
                    else
                    {
                        memberRowType = ViewerTagManager.GetRowStructTypeFromTagName(member);
                    }

                    if (memberRowType != UnknownRowType)
                    {
                        Rows.Add(CreateRow(member, (RowStructType)memberRowType, parentRow, true, false));
                    }
                }
            }

            // Cleared so that later GetNode calls build top-level rows with full names.
            buildingChildRows = false;
        }

        /// <summary>
        /// Returns the full name unless child rows are being built. In that case an indexed name
        /// gives "[" plus the last piece: "Vec[3]" splits into "Vec" and "3]" and shows "[3]". Any
        /// other name shows its last dotted segment, with a '.' prefix for members, so
        /// "Motor.Speed" shows ".Speed". The split pieces are returned so that CreateRow can read
        /// the root name from parts[0].
        /// </summary>
        private string GetDisplayName(string tagName, bool isMember, out string[] parts)
        {
            if (tagName.Contains('[') && tagName.EndsWith("]"))
            {
                parts = tagName.Split('[', '.');
                return buildingChildRows ? "[" + parts[parts.Length - 1] : tagName;
            }
            parts = tagName.Split('.');
            return buildingChildRows ? (isMember ? "." : "") + parts[parts.Length - 1] : tagName;
        }

        /// <summary>
        /// Builds one RowStruct for a name and row kind. Every branch fills a five-slot array
        /// (display name, value, quality, timestamp, tag-column visibility), which is copied onto
        /// the row at the end.
        /// </summary>
        private RowStruct CreateRow(string tagName, RowStructType rowType, RowStruct parent, bool isMember, bool isZeroLevel = true)
        {
            string originalName = tagName;
            string typeName;
            // Elements built under a vector parent take the parent's stored type name instead of a
            // fresh lookup.
            if (parent != null && buildingChildRows
                && (parent.rowType == RowStructType.DynamicVector || parent.rowType == RowStructType.Vector1Dim || parent.rowType == RowStructType.Vector2Dim || parent.rowType == RowStructType.Vector3Dim)
                && !string.IsNullOrEmpty(parent.rowStringType))
            {
                typeName = parent.rowStringType;
            }
            else
            {
                typeName = ViewerTagManager.GetTagType(tagName);
            }

            string[] values;
            bool hasScriptPrefix = false;
            bool isSystemTag = false;
            ITagProperty valueProperty = null;
            ITagProperty qualityProperty = null;
            ITagProperty timeStampProperty = null;
            List<string> expressionTags = null;

            // The '@' prefix is stripped for all lookups and put back on the row's name at the
            // end.
            if (!string.IsNullOrEmpty(tagName) && tagName.StartsWith("@"))
            {
                hasScriptPrefix = true;
                tagName = tagName.Substring(1);
            }

            if (rowType == RowStructType.DataType)
            {
                string displayName = GetDisplayName(tagName, isMember, out _);
                // A data type row shows its type name in braces as the value, has "0" in the
                // timestamp slot, and hides the tag columns.
                values = new string[] { displayName, "{ " + typeName + " }", "", "0", visibility.Hidden.ToString() };
            }
            else if (rowType == RowStructType.ITag)
            {
                string[] parts;
                string displayName = GetDisplayName(tagName, isMember, out parts);
                // Requests property indices 0, 3 and 4, which the switch below maps to value,
                // timestamp and quality.
                Dictionary<int, ITagProperty> properties = ViewerTagManager.GetTagProperties(TagKey.FormatTagName(tagName), new List<byte> { 0, 3, 4 });
                if (properties.Count > 0)
                {
                    foreach (KeyValuePair<int, ITagProperty> property in properties)
                    {
                        switch (property.Key)
                        {
                            case 0:
                                valueProperty = property.Value;
                                break;
                            case 3:
                                timeStampProperty = property.Value;
                                break;
                            case 4:
                                qualityProperty = property.Value;
                                break;
                        }
                    }

                    // An indexed name with no value property shows the invalid-index text instead
                    // of a value.
                    if (tagName.Contains('[') && tagName.EndsWith("]") && valueProperty == null)
                    {
                        values = new string[] { tagName, StringTable.InvalidIndex, "", "", "" };
                    }
                    else
                    {
                        string timeStamp = timeStampProperty == null
                            ? string.Empty
                            : timeStampProperty.ValueDateTime.ToString(ProjectSettingsHandler.DateTimeFormatWithSeparator);
                        values = new string[]
                        {
                            displayName,
                            valueProperty != null ? (string)valueProperty.ValueScript : "",
                            qualityProperty != null ? (string)qualityProperty.ValueScript : "",
                            timeStamp,
                            visibility.Visible.ToString()
                        };

                        // Only top-level rows look up the owning manager. The root is the first
                        // dotted piece with any index removed, so "Pumps[2].Flow" gives "Pumps";
                        // an empty first piece, from a name starting with '.', falls back to the
                        // whole name.
                        if (isZeroLevel)
                        {
                            string managerName;
                            if (!string.IsNullOrEmpty(parts[0]))
                            {
                                managerName = parts[0].Contains('[')
                                    ? ViewerTagManager.GetManagerNameFromTagName(parts[0].Split('[')[0])
                                    : ViewerTagManager.GetManagerNameFromTagName(parts[0]);
                            }
                            else
                            {
                                managerName = ViewerTagManager.GetManagerNameFromTagName(tagName);
                            }
                            // Both sides are upper-cased, so the match ignores case.
                            isSystemTag = managerName != null && managerName.ToUpper() == "SystemTags".ToUpper();
                        }
                    }
                }
                else
                {
                    // No properties came back for the name, so the row shows "Error" as its value.
                    values = new string[] { displayName, "Error", "", "", "" };
                }
            }
            else if (rowType == RowStructType.Vector1Dim || rowType == RowStructType.Vector2Dim || rowType == RowStructType.Vector3Dim || rowType == RowStructType.DynamicVector)
            {
                string displayName = GetDisplayName(tagName, isMember, out _);
                // Builds the size text from each dimension's size; a 2-dim vector of 3 by 4 Float
                // elements shows "{ [3, 4], Float }".
                string size = "[";
                if (rowType == RowStructType.DynamicVector || rowType == RowStructType.Vector1Dim)
                {
                    size = size + ViewerTagManager.GetTagSize(tagName, 0).ToString() + "], " + typeName;
                }
                else if (rowType == RowStructType.Vector2Dim)
                {
                    size = size + ViewerTagManager.GetTagSize(tagName, 0).ToString() + ", "
                        + ViewerTagManager.GetTagSize(tagName, 1).ToString() + "], " + typeName;
                }
                else
                {
                    size = size + ViewerTagManager.GetTagSize(tagName, 0).ToString() + ", "
                        + ViewerTagManager.GetTagSize(tagName, 1).ToString() + ", "
                        + ViewerTagManager.GetTagSize(tagName, 2).ToString() + "], " + typeName;
                }
                if (rowType == RowStructType.DynamicVector)
                {
                    // For a dynamic vector, the row's Tag becomes the size property rather than a
                    // value property.
                    valueProperty = ViewerTagManager.GetDynamicVectorSize(TagKey.FormatTagName(tagName));
                }
                values = new string[] { displayName, "{ " + size + " }", "", "0", visibility.Hidden.ToString() };
            }
            else if (rowType == RowStructType.Property)
            {
                string propertyValue = "";
                // ViewerTagManager turns the name into a property key. A missing property leaves
                // the value empty and Tag null.
                ITagProperty property = ViewerTagManager.GetTagProperty(ViewerTagManager.GetPropertyFromName(tagName), false);
                if (property != null)
                {
                    propertyValue = (string)property.ValueScript;
                }
                valueProperty = property;
                values = new string[] { tagName, propertyValue, "", "", visibility.Hidden.ToString() };
            }
            else if (rowType == RowStructType.Expression)
            {
                string result = "";
                try
                {
                    // A name without '@' is evaluated as a plain DataTable expression, so "2+3"
                    // gives "5". With '@', each script-tag match is replaced by the referenced
                    // tag's current value (looked up without its first character, upper-cased)
                    // before evaluation, and the matches are kept in expressionTags. A name that
                    // has '@' but no match leaves the result empty.
                    if (!originalName.Contains('@'))
                    {
                        object computed = new DataTable().Compute(tagName, "");
                        if (computed != null)
                        {
                            result = computed.ToString();
                        }
                    }
                    else if (Kernel.Helpers.RegularExpressions.ScriptTagSintax.IsMatch(originalName))
                    {
                        expressionTags = new List<string>();
                        string expression = originalName;
                        foreach (Match match in Kernel.Helpers.RegularExpressions.ScriptTagSintax.Matches(originalName))
                        {
                            string tagReference = match.Value;
                            string tagValue = ViewerTagManager.GetTagProperty(tagReference.Substring(1).ToUpper(), false).ValueString;
                            expression = expression.Replace(tagReference, tagValue);
                            expressionTags.Add(tagReference);
                        }
                        object computed = new DataTable().Compute(expression, "");
                        if (computed != null)
                        {
                            result = computed.ToString();
                        }
                    }
                }
                catch (Exception)
                {
                    // Any exception, from a missing tag or an invalid expression, shows "Error".
                    result = "Error";
                }
                values = new string[] { tagName, result, "", "", "" };
            }
            else
            {
                int index;
                // Fallback for other or unknown kinds: a numeric name shows its parsed integer
                // ("007" shows "7"), and anything else shows "Error".
                if (int.TryParse(tagName, out index))
                {
                    values = new string[] { tagName, index.ToString(), "", "", "" };
                }
                else
                {
                    values = new string[] { tagName, "Error", "", "", "" };
                }
            }

            // Float tag values get the same converter treatment as float properties.
            if (rowType == RowStructType.ITag && !string.IsNullOrEmpty(typeName) && typeName.Equals(EnumTagType.Float.ToString()))
            {
                ExponentialToDoubleConverter converter = new ExponentialToDoubleConverter();
                values[1] = converter.Convert(values[1], typeof(double), null, Thread.CurrentThread.CurrentCulture).ToString();
            }

            // The checks run in order and the first match wins, so a known tag type name takes
            // precedence over the vector and data type cases. A row left with a null type has no
            // children.
            Type rowClrType = null;
            if (rowType == RowStructType.Property)
            {
                rowClrType = typeof(string);
            }
            else if (!string.IsNullOrEmpty(typeName) && Enum.IsDefined(typeof(EnumTagType), typeName))
            {
                rowClrType = ViewerTagManager.GetFakeTag(typeName).GetType();
            }
            else if (rowType == RowStructType.DynamicVector)
            {
                rowClrType = typeof(DynamicVector);
            }
            else if (rowType == RowStructType.Vector1Dim || rowType == RowStructType.Vector2Dim || rowType == RowStructType.Vector3Dim)
            {
                rowClrType = typeof(AbstractVector);
            }
            else if (rowType == RowStructType.DataType)
            {
                rowClrType = typeof(TagManager);
            }

            RowStruct row = new RowStruct
            {
                parent = parent,
                Tag = valueProperty,
                rowType = rowType,
                rowStringType = typeName
            };
            // Non-short-circuit OR of two flags: a display name ending in ".Type", or a system-tag
            // row.
            row.IsTypeOrSystemTag = values[0].EndsWith(".Type") | isSystemTag;
            row.tagName = hasScriptPrefix ? "@" + values[0] : values[0];
            row.value = values[1];
            row.quality = values[2];
            row.timeStamp = values[3];
            row.type = rowClrType;
            row.isProp = rowType == RowStructType.Property;
            row.isITag = values[4];
            row.IsZeroLevel = isZeroLevel;
            // Top-level rows show this column, and member rows hide it.
            row.isDeleted = isZeroLevel ? visibility.Visible.ToString() : visibility.Hidden.ToString();
            row.expressionTags = expressionTags;
            return row;
        }

        /// <summary>
        /// A row can expand only if it is non-null and its CLR type is set and is not string. This
        /// excludes property rows and rows that CreateRow could not type.
        /// </summary>
        public bool HasChildren(object o)
        {
            if (o == null)
            {
                return false;
            }
            if (((RowStruct)o).type == typeof(string))
            {
                return false;
            }
            return ((RowStruct)o).type != null;
        }

        /// <summary>
        /// Blank placeholder row with an empty name, an unknown kind and no type, so it has no
        /// children and IsEmpty reports it as empty.
        /// </summary>
        public object NewNode()
        {
            return new RowStruct
            {
                tagName = "", 
                timeStamp = "", 
                isEnabled = true, 
                Tag = null, 
                rowType = (RowStructType)UnknownRowType, 
                IsZeroLevel = true
            };
        }

        /// <summary>
        /// Tag is set only if the given object is an ITagProperty; anything else leaves it null.
        /// </summary>
        public object NewNode(object fakeTag, string tagName, bool isEnabled, string timeStamp, Type fakeTagType)
        {
            return new RowStruct
            {
                tagName = tagName, 
                timeStamp = timeStamp, 
                isEnabled = isEnabled, 
                Tag = fakeTag as ITagProperty, 
                type = fakeTagType
            };
        }

        /// <summary>
        /// Anything other than a TreeNode carrying a RowStruct with a non-blank name counts as
        /// empty.
        /// </summary>
        public bool IsEmpty(object o)
        {
            TreeNode treeNode = o as TreeNode;
            if (treeNode != null)
            {
                RowStruct rowStruct = treeNode.Tag as RowStruct;
                if (rowStruct != null)
                {
                    return string.IsNullOrWhiteSpace(rowStruct.tagName);
                }
            }
            return true;
        }
    }
}
