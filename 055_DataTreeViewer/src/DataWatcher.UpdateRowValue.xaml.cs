/*
 * Refreshes what one data-watcher tree row shows, using values from the viewer tag manager.
 * UpdateRowValue reads the row data from the node's Tag. It clears viewer system tags, rebuilds
 * the tag's full name from the node, then branches on the row type. Plain tags read one field
 * picked by property index, and dynamic vectors show their size and type and can refresh their
 * child rows. Properties first rewrite the name into a property path, and expressions swap in
 * referenced tag values before DataTable.Compute evaluates the text. Each branch logs its own
 * failures, and the outer empty catch keeps any other exception from reaching the caller.
 */
using System;
using System.Data;
using System.Text.RegularExpressions;
using System.Threading;
using Aga.Controls.Tree;
using Kernel.Helpers;
using Kernel.Tag;
using ServiceCommonTypes.Tags;
using WPFHelpers.Converters;
using Kernel.Messages;
using MessageSeverity = ConfigSuite.ProjectSettings.LogLevel.MessageSeverity;

namespace DataTreeViewer
{
    public partial class DataWatcher
    {
        /// <summary>
        /// property is used only by the ITag branch, where 0 reads the value, 3 the timestamp and 4
        /// the quality, and any other number changes nothing; refreshChildren is used only by the
        /// DynamicVector branch.
        /// </summary>
        private void UpdateRowValue(TreeNode node, int property = 0, bool refreshChildren = true)
        {
            try
            {
                var row = (RowStruct)node.Tag;
                if (row.tagName != null)
                {
                    // The match ignores case and every '@' in the row's tag name, so a row named
                    // "@Foo" matches a system tag "FOO"; such rows get an empty value and no
                    // lookup is made.
                    foreach (var systemTag in TagManager.ViewerSystemTags)
                    {
                        if (systemTag.ToLower().Equals(row.tagName.Replace("@", "").ToLower()))
                        {
                            row.value = "";
                            return;
                        }
                    }
                }

                // The shared tagFullName field is cleared before the name is rebuilt from this
                // node.
                tagFullName = "";
                var fullName = BuildTagFullName(node);
                // expression keeps the full text, leading '@' included, for the Expression branch,
                // while fullName loses one leading '@' before it is formatted for lookups.
                var expression = fullName;
                if (fullName.StartsWith("@"))
                    fullName = fullName.Substring(1);
                var tagName = TagKey.FormatTagName(fullName);

                if (row.rowType == RowStructType.ITag)
                {
                    switch (property)
                    {
                        case 0:
                            try
                            {
                                var tagProperty = ViewerTagManager.GetTagProperty(tagName, 0, false);
                                var tagType = tagProperty.Type;
                                // Float tags are shown through ExponentialToDoubleConverter in the
                                // current thread's culture; every other type shows ValueString as
                                // it is.
                                if (tagType.Equals(EnumTagType.Float))
                                    row.value = new ExponentialToDoubleConverter().Convert(tagProperty.ValueReal, typeof(double), null, Thread.CurrentThread.CurrentCulture).ToString();
                                else
                                    row.value = tagProperty.ValueString;
                            }
                            catch (Exception exception)
                            {
                                RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.System, "Data Watcher (TextBox) Update Value (0)-- ", exception);
                            }
                            break;

                        case 3:
                            try
                            {
                                var tagProperty = ViewerTagManager.GetTagProperty(tagName, 3, false);
                                row.timeStamp = tagProperty.ValueString;
                            }
                            catch (Exception exception)
                            {
                                RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.System, "Data Watcher (TextBox) Update Value (3)-- ", exception);
                            }
                            break;

                        case 4:
                            try
                            {
                                var tagProperty = ViewerTagManager.GetTagProperty(tagName, 4, false);
                                row.quality = tagProperty.ValueString;
                            }
                            catch (Exception exception)
                            {
                                RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.System, "Data Watcher (TextBox) Update Value (4)-- ", exception);
                            }
                            break;
                    }
                }
                else if (row.rowType == RowStructType.DynamicVector)
                {
                    // When no size comes back, the value is left as it was, but child rows are
                    // still refreshed if refreshChildren is set.
                    var vectorSize = ViewerTagManager.GetDynamicVectorSize(tagName);
                    if (vectorSize is not null)
                    {
                        var tagType = ViewerTagManager.GetTagType(fullName);
                        // A size of "5" and a type text T give "{ [5], T }".
                        row.value = "{ [" + vectorSize.ValueString + "], " + tagType + " }";
                    }

                    if (refreshChildren)
                        RefreshChildRows(node);
                }
                else if (row.rowType == RowStructType.Property)
                {
                    // A name with no ';' is mapped to its property form first; a name that already
                    // has one is used as it stands.
                    if (!tagName.Contains(";"))
                        tagName = ViewerTagManager.GetPropertyFromName(tagName);

                    // For a dotted name whose base (the text before the first ';') does not map
                    // back to itself, the last dotted segment is removed and the ';' suffix is put
                    // back, so "A.B;X" becomes "A;X".
                    if (tagName.Contains('.'))
                    {
                        var baseName = tagName.Split(";", StringSplitOptions.None)[0];
                        if (ViewerTagManager.GetPropertyFromName(baseName).Split(";", StringSplitOptions.None)[0] != baseName)
                        {
                            var propertySuffix = tagName.Substring(tagName.LastIndexOf(';'));
                            tagName = tagName.Substring(0, tagName.LastIndexOf('.'));
                            tagName += propertySuffix;
                        }
                    }

                    try
                    {
                        // A null result leaves the value unchanged; non-float types are shown
                        // through ValueScript.
                        var tagProperty = ViewerTagManager.GetTagProperty(tagName, false);
                        if (tagProperty != null)
                        {
                            var tagType = tagProperty.Type;
                            if (tagType.Equals(EnumTagType.Float))
                                row.value = new ExponentialToDoubleConverter().Convert(tagProperty.ValueReal, typeof(double), null, Thread.CurrentThread.CurrentCulture).ToString();
                            else
                                row.value = (string)tagProperty.ValueScript;
                        }
                    }
                    catch (Exception exception)
                    {
                        RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.System, "Data Watcher (TextBox) Update Value Property-- ", exception);
                    }
                }
                else if (row.rowType == RowStructType.Expression)
                {
                    try
                    {
                        // The expression is evaluated only if it holds at least one tag reference
                        // matched by ScriptTagSintax; otherwise the row keeps its old value.
                        if (Kernel.Helpers.RegularExpressions.ScriptTagSintax.IsMatch(expression))
                        {
                            var resolved = expression;
                            foreach (Match match in Kernel.Helpers.RegularExpressions.ScriptTagSintax.Matches(expression))
                            {
                                var reference = match.Value;
                                try
                                {
                                    // The first character of the reference is dropped and the rest
                                    // upper-cased for the lookup, and every copy of the reference
                                    // text is replaced. If one lookup fails, it is logged and that
                                    // reference text stays as it was.
                                    var referenceValue = ViewerTagManager.GetTagProperty(reference.Substring(1).ToUpper(), false).ValueString;
                                    resolved = resolved.Replace(reference, referenceValue);
                                }
                                catch (Exception exception)
                                {
                                    RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.System, "Data Watcher (TextBox) Update Value Expression-- ", exception);
                                }
                            }

                            // The resolved text is evaluated as a DataTable expression with an
                            // empty filter, so if the only reference resolves to 3 and the rest
                            // reads " * 2", the row shows 6.
                            var result = new DataTable().Compute(resolved, "");
                            if (result != null)
                                row.value = result.ToString();
                        }
                    }
                    catch (Exception exception)
                    {
                        RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.System, "Data Watcher (TextBox) Update Value Expression Final-- ", exception);
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
