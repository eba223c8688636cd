/*
 * Checks the viewer's data-source tag and its column items, and restores state around
 * serialization. Validate first tries a runtime tag lookup, then a screen-tag lookup against a
 * dictionary that may be loaded from the named .gra file, and finally a general-tag parse that
 * reports errors; the result is kept in m_bHasError. Saving re-runs Validate when that flag is
 * set, and loading recreates the log list and, outside runtime, the tree view.
 */
using ConfigSuite.Internationalization;
using Kernel;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.Tag;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using TagsGroupEditor;
using Point = System.Windows.Point;
using Size = System.Windows.Size;


namespace Graphics.Objects.Properties
{
    public partial class GMultiTagViewer : INotifyPropertyChanged, INotifyPropertyChanging, ICloneable, IComparable, IGraphicProperty, ICommonProperty, IDragDropProperty, IDisposable, ITooltip
    {
        #region GProperty

        #region Validation

        public virtual bool Validate(string text, ref List<MessageData> errors, string propertyName = "", string objectName = "", string fileName = "", string filePath = "")
        {
            string tag;
            object member = null;
            ScreenTagEnumerator EnumScreen = null;
            ScreenTagEnumerator EnumScreenGeneral = null;
            GeneralTagEnumerator EnumGeneral = null;
            bool bRet = true;
            bool bScreenTagFound = false;
            string strochartPath;
            GDocument gCharts = null;
            string textToValidate;

            // With no data source there is nothing to look up, so the stored flag is returned and
            // no messages are added.
            if (string.IsNullOrEmpty(_dataSource))
            {
                return !m_bHasError;
            }

            // The screen tag dictionary is loaded at most once, and only when an object name is
            // given; for example fileName "Main/Pump" opens ProjectPath +
            // "Graphics\Main\Pump.gra", and the dictionary is taken only if that document holds an
            // item named objectName.
            if (m_sScreenTagDic == null && string.IsNullOrEmpty(objectName) == false)
            {
                if (string.IsNullOrEmpty(fileName) == false)
                {
                    strochartPath = Paths.ProjectPath + "Graphics\\" + fileName.Replace("/", "\\") + ".gra";
                    if (File.Exists(strochartPath))
                    {
                        gCharts = new GDocument(false).Open(strochartPath) as GDocument;

                        if (gCharts != null)
                        {
                            foreach (IGraphicObject graphicObject in gCharts.Items)
                            {
                                if (graphicObject.Name.Text == objectName)
                                {
                                    m_sScreenTagDic = gCharts.ScreenTags.Dic;
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            // A runtime tag match is tried first; the screen and general parses below run only
            // when it finds nothing.
            member = TagManager.GetRuntimeTagFromTagName(_dataSource);

            if (member == null)
            {
                tag = _dataSource;

                // Screen tags are parsed with a leading '#', so "Level" becomes "#Level"; the '#'
                // is stripped again before GetMember.
                if (!tag.StartsWith("#"))
                {
                    tag = "#" + tag;
                }

                EnumScreen = new ScreenTagEnumerator(tag);

                if (EnumScreen.MoveNext() && EnumScreen.Current.IsValid(ScreenTagDic))
                {
                    if (tag.StartsWith("#"))
                    {
                        tag = tag.Substring(1);
                    }
                    member = ScreenTagEnumerator.GetMember(tag, m_sScreenTagDic);
                }
            }

            // Success requires a member exposing an atomic name other than the invalid-tag text.
            if (member is ITypeString && ((ITypeString)member).AtomicName != StringTable.TagManager_InvalidTag)
            {
                m_bHasError = false;
            }
            else
            {
                textToValidate = _dataSource;

                EnumGeneral = null;

                // The general parser needs a leading '@', and "@#$" is collapsed to "@#", so
                // "#$Speed" becomes "@#$Speed" and then "@#Speed".
                if (!textToValidate.StartsWith("@"))
                {
                    textToValidate = "@" + textToValidate;
                }

                if (textToValidate.StartsWith("@#$"))
                {
                    textToValidate = textToValidate.Replace("@#$", "@#");
                }

                EnumGeneral = new GeneralTagEnumerator(textToValidate, m_sScreenTagDic);

                if (EnumGeneral.MoveNext())
                {
                    // A second enumerator over the same text resolves the tag found by the first
                    // and is disposed right away.
                    GeneralTagEnumerator EnumGeneralTipo = new GeneralTagEnumerator(textToValidate, m_sScreenTagDic);
                    member = EnumGeneralTipo.FindTag(EnumGeneral.Current);
                    EnumGeneralTipo.Dispose();

                    EnumScreenGeneral = new ScreenTagEnumerator(textToValidate);
                    bScreenTagFound = EnumScreenGeneral.MoveNext();
                }

                // A screen-tag error is added only when the .gra file was opened during this call;
                // if the dictionary was already cached, gCharts is null and no message is written.
                if (bScreenTagFound)
                {
                    if (gCharts != null && !EnumScreenGeneral.Current.IsValid(gCharts.ScreenTags.Dic))
                    {
                        errors.Add(new MessageData(textToValidate + StringTable.tpErrorTagScrenTag, fileName));
                    }
                }
                else
                {
                    // Otherwise the error codes from the general parse and any earlier screen
                    // parse are reported as "key - value".
                    if (EnumGeneral.Current != null)
                    {
                        errors.Add(new MessageData(string.Format(StringTable.GeneralValidation_Error, string.Format("{0} - {1}", EnumGeneral.Current.ErrorCode.Key, EnumGeneral.Current.ErrorCode.Value), objectName, propertyName), fileName));
                    }

                    if (EnumScreen != null && EnumScreen.Current != null)
                    {
                        errors.Add(new MessageData(string.Format(StringTable.GeneralValidation_Error, string.Format("{0} - {1}", EnumScreen.Current.ErrorCode.Key, EnumScreen.Current.ErrorCode.Value), objectName, propertyName), fileName));
                    }
                }

                // The flag is set in this branch even when no message was added.
                m_bHasError = true;
            }

            if (EnumScreen != null)
            {
                EnumScreen.Dispose();
                EnumScreen = null;
            }

            bRet = !m_bHasError;

            // The non-short-circuit & makes every column item validate and add its messages, even
            // after an earlier failure.
            foreach (MultiTagViewerItem item in _columnsFields)
            {
                bRet = bRet & item.Validate("", ref errors, "DataSource", objectName, fileName);
            }

            return bRet;
        }

        #endregion


        #endregion

        #region ITooltip
        public void UpdateTooltip()
        {
            // Raising a change for TooltipName makes bindings read the tooltip again.
            SetChanged("TooltipName");
        }
        #endregion

        #region Serialization
        [OnSerializing]
        void Serializing(StreamingContext context)
        {
            // Validating again before saving brings m_bHasError up to date; the messages
            // themselves are thrown away.
            if (m_bHasError)
            {
                List<MessageData> errors = new List<MessageData>();
                Validate(_dataSource, ref errors);
                errors.Clear();
            }
        }

        [OnDeserialized]
        void Deserialized(StreamingContext context)
        {
            // ToLog can be null after loading, so it is replaced with an empty list.
            if (ToLog == null)
            {
                ToLog = new List<object>();
            }

            // The tree view is only needed at design time, so it is created only when the program
            // is not in runtime mode.
            if(ConfigSuite.RuntimeConfiguration.Program.IsRuntime == false)
            {
                if (treeView1 == null)
                {
                    treeView1 = new TreeView();
                }
            }
        }
        #endregion
    }
}
