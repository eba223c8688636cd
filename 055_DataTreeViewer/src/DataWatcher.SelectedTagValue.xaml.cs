/*
 * Writes a value edited in a selected tree row back into the tag the row represents, then reloads
 * the row from the tag so it shows what the tag now holds. LoadSelectedTagValue finds the row from
 * the visual that raised the edit, builds the tag's name with the recursive BuildTagFullName, and
 * resolves the tag through ViewerTagManager. While the tag is looked up and written, GetEngineInfo
 * is attached to the static TagProperty.GetEngineNameEvent and detached in a finally block. The
 * fields selNode, tagFullName and engineInfo carry state between these methods.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Threading;
using Kernel.Tag;
using Kernel.Helpers;
using System.Xml.Serialization;
using Kernel;
using Aga.Controls.Tree;
using Editors;
using WPFHelpers;
using WPFHelpers.Controls;
using WPFHelpers.Converters;
using ConfigSuite;
using ProjectSettings = ConfigSuite.ProjectSettings;
using Kernel.Engine;

namespace DataTreeViewer
{
    public partial class DataWatcher : UserControl, Kernel.Tag.IEventHandler
    {
        #region DataWatcher Variables
        /// <summary>
        /// Handles only rows that are editable and whose value is untyped, a string or an ITag; any
        /// other row returns with no effect. Exceptions raised during the write are logged, not
        /// rethrown.
        /// </summary>
        void LoadSelectedTagValue(object o)
        {
            // selNode is a field, and its visual children are searched later when a linked value
            // is shown.
            selNode = WPFHelper.GetVisualParent<TreeListItem>(o as Visual);

            if ((selNode != null) &&
                (selNode.Node != null))
            {
                RowStruct row = selNode.Node.Tag as RowStruct;
                if ((row != null) && (!row.isReadOnlyValue) && ((row.type == null) || (row.type == typeof(string)) || (row.rowType == RowStructType.ITag)))
                {
                    // BuildTagFullName accumulates into the tagFullName field, so the field is
                    // cleared first; otherwise the previous selection's name would be prepended
                    // to.
                    tagFullName = "";
                    tagFullName = BuildTagFullName(selNode.Node);
                    // A leading dot is dropped, so ".Area.Pump" becomes "Area.Pump".
                    tagFullName = tagFullName.StartsWith(".") ? tagFullName.Substring(1, tagFullName.Length - 1) : tagFullName;

                    if ((row.Tag != null) && (row.Tag.Tag != null))
                    {
                        var tagName = row.Tag.Tag.ToString();

                        // The tag's own name may carry a '@' prefix, which is removed before the
                        // lookup.
                        if (tagName.StartsWith(Convert.ToString('@')))
                        {
                            tagName = tagName.Substring(1);
                        }

                        try
                        {
                            var mgr = ViewerTagManager.GetManagerNameFromTagName(tagFullName);

                            // Tags under the SystemTags manager, matched case-insensitively, are
                            // not written; the row just shows the tag's current ValueString. The
                            // finally block still runs, and removing a handler that was never
                            // added does nothing.
                            if ((mgr != null) && (mgr.ToUpper() == "SystemTags".ToUpper()))
                            {
                                row.value = row.Tag.ValueString;
                                return;
                            }

                            // Attached only for the lookup and write below; the finally block
                            // removes it, so handlers do not pile up on the static event across
                            // edits.
                            Kernel.Tag.TagProperty.GetEngineNameEvent += GetEngineInfo;

                            ITagProperty Tag = ViewerTagManager.GetTagProperty(tagName, false);

                            if (Tag == null)
                            {
                                return;
                            }

                            // A value starting with '@' names another tag. The linked tag's script
                            // value is copied into this tag and shown in the row's second
                            // PhiTextBox, and the normal write and refresh below are skipped.
                            if (row.value.StartsWith(Convert.ToString('@')))
                            {
                                var taglink = ViewerTagManager.GetTagProperty(ViewerTagManager.GetPropertyFromName(row.value.Substring(1)), false);
                                if (taglink == null) return;

                                Tag.ValueScript = taglink.ValueScript;

                                var valoresAux = WPFHelper.FindAllVisualChild<PhiTextBox>(selNode);
                                EnumTagType tiposVarAux = taglink.Type;

                                // For a Boolean link, the numeric ValueReal is shown through the
                                // converter with bool as the target type. Other link types show
                                // the script value as text.
                                if (tiposVarAux.Equals(EnumTagType.Boolean))
                                {
                                    var cnv = new ExponentialToDoubleConverter();
                                    valoresAux[1].Valor = (cnv.Convert(taglink.ValueReal, typeof(bool), null, Thread.CurrentThread.CurrentCulture)).ToString();
                                }
                                else
                                {
                                    valoresAux[1].Valor = (string)taglink.ValueScript;
                                }

                                return;
                            }

                            // Boolean input is accepted as "true"/"false", as an integer or as a
                            // double, and any nonzero number means true: "0" gives false and "2.5"
                            // gives true. Text that matches none of these leaves the tag
                            // unchanged.
                            if (Tag.Type == EnumTagType.Boolean)
                            {
                                if (bool.TryParse(row.value.ToString(), out _))
                                {
                                    Tag.ValueScript = (ScriptVar)(row.value).ToString();
                                }
                                else if (int.TryParse(row.value.ToString(), out int valorInteiro))
                                {
                                    if (valorInteiro == 0)
                                        Tag.ValueScript = (ScriptVar)false;
                                    else
                                        Tag.ValueScript = (ScriptVar)true;
                                }
                                else if (double.TryParse(row.value.ToString(), out double valorNumerico))
                                {
                                    if (valorNumerico == 0)
                                        Tag.ValueScript = (ScriptVar)false;
                                    else
                                        Tag.ValueScript = (ScriptVar)true;
                                }
                            }
                            else
                            {
                                EnumTagType tiposVar = Tag.Type;

                                if (tiposVar.Equals(EnumTagType.Boolean))
                                {
                                    ExponentialToDoubleConverter dblToBoolConverter = new ExponentialToDoubleConverter();
                                    Tag.ValueScript = (ScriptVar)(dblToBoolConverter.ConvertBack(row.value, typeof(bool), null, Thread.CurrentThread.CurrentCulture)).ToString();
                                }
                                else if (tiposVar.Equals(EnumTagType.DateTime))
                                {
                                    // Text that parses as a date is stored as a DateTime; any
                                    // other text is passed on as a script value.
                                    if (DateTime.TryParse(row.value, out DateTime dataHora))
                                        Tag.ValueDateTime = dataHora;
                                    else
                                        Tag.ValueScript = (ScriptVar)row.value;
                                }
                                else
                                {
                                    Tag.ValueScript = (ScriptVar)row.value;
                                }
                            }

                            // Reads the tag back, so the row shows the stored value rather than
                            // the raw input; for example, "5" typed into a Boolean tag is
                            // displayed through the converter.
                            if (Tag.Type.Equals(EnumTagType.Boolean))
                            {
                                var cnv = new ExponentialToDoubleConverter();
                                row.value = (cnv.Convert(Tag.ValueReal, typeof(bool), null, Thread.CurrentThread.CurrentCulture)).ToString();
                            }
                            else
                            {
                                row.value = (string)Tag.ValueScript;
                            }
                        }
                        catch (Exception ex)
                        {
                            RuntimeLogger.Log(ProjectSettings.LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.DataWatcher, "Data Watcher Update Value changed -- ", ex);
                        }
                        finally
                        {
                            Kernel.Tag.TagProperty.GetEngineNameEvent -= GetEngineInfo;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds the EngineInfo from eventFactory on the first request and returns the same
        /// instance after that.
        /// </summary>
        EngineInfo GetEngineInfo()
        {
            if (engineInfo == null)
                engineInfo = new EngineInfo(eventFactory);

            return engineInfo;
        }

        /// <summary>
        /// Walks from the node up toward the root, prepending each RowStruct's tagName to the
        /// tagFullName field. The return values of the recursive calls are ignored, because the
        /// field holds the result. For example, rows named "A" and ".B" under a root whose Tag is
        /// null give "A.B".
        /// </summary>
        string BuildTagFullName(TreeNode o)
        {
            if (o.Parent != null)
            {

                tagFullName = ((RowStruct)o.Tag).tagName + tagFullName;
                BuildTagFullName(o.Parent);
            }
            else
            {
                // A root node that has a Tag replaces the accumulated text with its own tagName
                // instead of prepending to it.
                if (o.Tag != null)
                    tagFullName = ((RowStruct)o.Tag).tagName;
            }

            return tagFullName;
        }
        #endregion
    }
}
