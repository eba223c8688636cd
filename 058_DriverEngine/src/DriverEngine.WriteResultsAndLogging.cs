/*
 * Reports the outcome of driver read and write requests. A successful result marks the tag Good
 * and logs the value. A failure notifies each affected item, logs an error text from the loaded
 * driver DLL and marks tags Bad. Logging is filtered by a per-driver-type allow list in the
 * project settings, and a null list lets every driver and group through. Values and error texts
 * are read from driver objects by reflection, through the ValuesWrited or Values property and a
 * GetErrorInfo method looked up by name.
 */
using ConfigSuite;
using Kernel.Engine;
using Kernel.Messages;
using ConfigSuite.ProjectSettings;
using System;
using System.Collections.Generic;
using System.IO;
using DriverEditor;
using DriverEngine;
using MessageSeverity = ConfigSuite.ProjectSettings.LogLevel.MessageSeverity;
using System.Reflection;
using ConfigSuite.Internationalization;
using Editors;
using Kernel.Tag;
using System.Linq;
using Kernel.Helpers;
using System.Collections;

namespace DriverEngine
{
    public partial class DriverEngine : AbstractEngine
    {
        #region methods


        /// <summary>
        /// Marks the tag Good and, if its group passes the logging filter, logs the value for the
        /// i-th item. A null tag or null result object returns early, so neither quality nor the
        /// log changes.
        /// </summary>
        private void WriteTagValues(ITag newTag, object values, int i, bool read)
        {
            object newValue = null;
            if (newTag == null || values == null)
            {
                return;
            }
            newTag.Quality.Value = (int)QualityCode.Good;
            // On a read, the tag is also notified with error code 0 before logging.
            if (read)
            {
                NotifyDriverTag(newTag, 0, false);
            }
            // Quality is already Good at this point; only the log message depends on the
            // configured-driver filter.
            if (!IsDriverGroupPath(newTag.CommUri.Group))
            {
                return;
            }
            // Uses the second slash segment of the name when there is one, e.g. "Drv/Motor1/Speed"
            // gives "Motor1"; otherwise the atomic name.
            string targetNode = newTag.Name.ValueString.Contains("/") ? newTag.Name.ValueString.Split('/')[1] : newTag.AtomicName;
            // The result object's type is not fixed, so its value collection is found by property
            // name, and ValuesWrited takes precedence over Values.
            PropertyInfo prop = values.GetType().GetProperty("ValuesWrited");
            if (prop != null)
            {
                Queue<object> toWrite = prop.GetValue(values) as Queue<object>;
                // When the queue holds more than i entries, its head is dequeued and consumed;
                // with i = 2 and three queued values, the first one is taken.
                if (toWrite != null && toWrite.Count > i)
                {
                    newValue = toWrite.Dequeue();
                }
            }
            else
            {
                PropertyInfo prop2 = values.GetType().GetProperty("Values");
                if (prop2 != null)
                {
                    List<object> rawValues = prop2.GetValue(values) as List<object>;
                    if (rawValues != null)
                    {
                        // Nested lists are flattened so that i indexes leaf values in order across
                        // sublists.
                        List<object> theseValues = FlattenList(rawValues);
                        if (theseValues.Count > i)
                        {
                            newValue = theseValues[i];
                        }
                    }
                }
            }
            // With no value found, the log shows the tag's current value instead.
            if (newValue == null)
            {
                newValue = newTag.Value.Value;
            }
            RuntimeLogger.Log(MessageSeverity.Info, RuntimeSource.Driver, string.Format(StringTable.DriverExternDll_WriteFinished, targetNode, newValue));
        }
        /// <summary>
        /// Recursively expands nested List&lt;object&gt; items depth-first, e.g. [1, [2, [3]], 4]
        /// becomes [1, 2, 3, 4]; any other item, including null, is kept as a single entry.
        /// </summary>
        public static List<object> FlattenList(List<object> input)
        {
            var result = new List<object>();
            foreach (var item in input)
            {
                if (item is List<object> subList)
                {
                    result.AddRange(FlattenList(subList));
                }
                else
                {
                    result.Add(item);
                }
            }
            return result;
        }
        /// <summary>
        /// Handles a failed request. It finds a loaded driver DLL whose item lists contain the
        /// request object, then for each driver item sends the error code, logs a read or write
        /// error with the DLL's error text and sets Bad quality. Nothing happens if no DLL holds
        /// the request.
        /// </summary>
        private void ReportDriverResults(object toRW, object data, List<ITagComm> driverItems, bool read)
        {
            if (externDlls == null)
                return;
            //ugly, misterious, we need to retrieve de actual instance first
            DriverExternDll driverExternDll = null;
            bool break1 = false;
            if (externDlls != null)
            {
                // Scans every DLL's item lists; the inner break only leaves the list loop for the
                // current DLL.
                foreach (var dlld in externDlls.Values)
                {
                    if (break1) break;
                    if (dlld != null && dlld.DriverItemsDic != null)
                    {
                        foreach (var lO in dlld.DriverItemsDic.Values)
                        {
                            if (lO.Contains(toRW))
                            {
                                driverExternDll = dlld;
                                break;
                            }
                        }
                    }
                }
            }

            if (driverExternDll != null)
            {
                // The error text is resolved once and shared by the messages of all items.
                string ErrorInfo = GetDriverErrorInfo(driverExternDll, data); ;

                foreach (ITagComm itm in driverItems)
                {
                    // The raw error code is converted to int; a null code becomes 0.
                    NotifyDriverTag(itm, Convert.ToInt32(data), read);
                    string message = StringTable.DriverExternDll_WriteFinish_Error; ;
                    RuntimeSource source = RuntimeSource.Driver;
                    if (read)
                    {
                        message = StringTable.DriverExternDll_ReadFinish_Error;
                        source = RuntimeSource.DriverRead;
                    }
                    //log error for configured driver tags
                    if (IsDriverGroupPath(itm.CommUri.Group))
                    {
                        string tagName = null;
                        //try get dtg tag and use Name att
                        var itmTag = itm as ITag;
                        if (itmTag != null)
                            tagName = itmTag.Name.ValueString.Contains("/") ? itmTag.Name.ValueString.Split('/')[1] : itmTag.AtomicName;
                        else
                        {
                            //or parental TagManager
                            var itmTagManager = itm as TagManager;
                            if (itmTagManager != null)
                                tagName = Kernel.Helpers.Paths.GetParcialPath(itmTagManager.Name);
                        }
                        // An item with no usable name is skipped entirely, so it is not marked Bad
                        // below either.
                        if (string.IsNullOrEmpty(tagName))
                            continue;
                        RuntimeLogger.Log(MessageSeverity.Error, source, string.Format(message, tagName, ErrorInfo));
                    }

                    // A single tag is marked Bad directly; a TagManager marks every non-null tag
                    // in its flat tag list.
                    ITag tag = itm as ITag;
                    if (tag != null)
                    {
                        SetTagQuality(tag, (int)QualityCode.Bad);
                    }
                    else
                    {
                        TagManager parentTagM = itm as TagManager;
                        if (parentTagM != null)
                        {
                            foreach (ITag tagX in parentTagM.FlatTags)
                            {
                                if (tagX != null)
                                {
                                    ITag dt = tagX;
                                    SetTagQuality(dt, (int)QualityCode.Bad);
                                }
                            }
                        }
                    }

                }
            }
        }
        /// <summary>
        /// Decides whether a driver document passes the configured-driver filter, using its type
        /// and its name without the first path segment; a null document gives false.
        /// </summary>
        private bool IsDocumentDriverLoadable(DriverDocument d)
        {
            bool toReturn = false;
            //directly from configuration tree
            if (ProjectSettingsHandler.RuntimeLoggerSourceDriversConfigured == null)
                return true;
            if (d != null)
            {
                string fullDrvDocName = d.FullNameDocument;
                // IndexOfAny > 0 needs a separator after the first character, and the cut is made
                // at the first separator of either kind.
                if (fullDrvDocName.IndexOfAny(new char[] { '/', '\\' }) > 0)
                {
                    //remove the first path segment
                    fullDrvDocName = fullDrvDocName.Substring(fullDrvDocName.IndexOfAny(new char[] { '/', '\\' }) + 1);
                }
                // E.g. "Project/Line1" is checked as "Line1"; a name whose first character is a
                // separator is left whole.
                toReturn = IsDriverConfigured(d.DriverType, fullDrvDocName);
            }
            return toReturn;
        }


        /// <summary>
        /// Splits a tag group at the first separator into driver name and element name, e.g.
        /// "Modbus/Line1/Tag" into "Modbus" and "Line1/Tag". A null, empty or separator-free group
        /// fails the filter, unless no filter is configured.
        /// </summary>
        private bool IsDriverGroupPath(string tagGroup)
        {
            bool toReturn = false;
            //directly from configuration tree
            if (ProjectSettingsHandler.RuntimeLoggerSourceDriversConfigured == null)
                return true;
            if (!string.IsNullOrEmpty(tagGroup))
            {
                int separatorIndex = tagGroup.IndexOfAny(new char[] { '/', '\\' });
                if (separatorIndex >= 0)
                {
                    //[0] must be the driver name and the rest the element name
                    var driverName = tagGroup.Substring(0, separatorIndex);
                    var driverTagName = tagGroup.Substring(separatorIndex + 1);
                    toReturn = IsDriverConfigured(driverName, driverTagName);
                }
            }
            return toReturn;
        }
        /// <summary>
        /// Removes a trailing "Lnx" from the type name, looks that type up in the allow list, then
        /// requires an exact match of the driver name in that type's list; e.g. "ModbusLnx" is
        /// looked up as "Modbus".
        /// </summary>
        private bool IsDriverConfigured(string curDriverTypeName, string curDriverName)
        {
            var toReturn = false;
            //driver types may be written with the "Lnx" suffix
            if (curDriverTypeName.EndsWith("Lnx"))
                curDriverTypeName = curDriverTypeName.Substring(0, curDriverTypeName.Length - 3);
            //if there are no configured ones, everything is logged
            if (ProjectSettingsHandler.RuntimeLoggerSourceDriversConfigured == null)
                return true;
            if (curDriverTypeName != null && curDriverName != null)
            {
                List<string> confDrvicesList;
                //if the driver type was not allowed, do not retrieve in the dictionary
                if (ProjectSettingsHandler.RuntimeLoggerSourceDriversConfigured.TryGetValue(curDriverTypeName, out confDrvicesList))
                {
                    //the driver name must contains
                    toReturn = confDrvicesList.IndexOf(curDriverName) >= 0;
                }
            }
            return toReturn;
        }
        /// <summary>
        /// Receives log events from a driver and maps its severity code: 1 is Error, 2 Warning, 3
        /// Debug, and 0, 4 or any other value Info.
        /// </summary>
        public void Driver_SendLogEvent(int severity, string message)
        {
            MessageSeverity sev;
            switch (severity)
            {
                case 0:
                    sev = MessageSeverity.Info;
                    break;
                case 1:
                    sev = MessageSeverity.Error;
                    break;
                case 2:
                    sev = MessageSeverity.Warning;
                    break;
                case 3:
                    sev = MessageSeverity.Debug;
                    break;
                case 4:
                    sev = MessageSeverity.Info;
                    break;
                default:
                    sev = MessageSeverity.Info;
                    break;
            }
            // Messages arriving while the engine is not running are dropped.
            if (base.IsRunning)
                RuntimeLogger.Log(sev, RuntimeSource.Driver, message);
        }
        /// <summary>
        /// Asks the driver instance for a readable text for an error code. The code must parse as
        /// an int from its string form; otherwise, or when no text comes back, the generic
        /// not-specified text is returned.
        /// </summary>
        private string GetDriverErrorInfo(DriverExternDll driverExternDll, object errorCode)
        {
            string InfoError = null;
            MethodInfo methodGetInfo = null;
            int ErrCode;
            if (driverExternDll != null && errorCode != null && int.TryParse(errorCode.ToString(), out ErrCode))
            {
                // GetErrorInfo is found by reflection once per DLL and cached on it, so later
                // errors skip the lookup.
                methodGetInfo = driverExternDll.GetErrorInfoMethod;
                if (methodGetInfo == null)
                {
                    methodGetInfo = driverExternDll.RuntimeInstance.GetType().GetMethod("GetErrorInfo");
                    driverExternDll.GetErrorInfoMethod = methodGetInfo;
                }

                if (methodGetInfo != null)
                {
                    object[] parameters = new object[] { ErrCode };
                    // Invoked with the parsed int as its single argument; a null result keeps the
                    // fallback text.
                    var invokeRes = methodGetInfo.Invoke(driverExternDll.RuntimeInstance, parameters);
                    if (invokeRes != null)
                        InfoError = invokeRes.ToString();
                }
            }

            if (InfoError == null)
                InfoError = StringTable.Error_NotSpecified;

            return InfoError;
        }
        /// <summary>
        /// Returns the document that owns the type string, searching type-string lists first and
        /// tag-manager lists second, and stopping at the first list that contains it. Returns null
        /// if none does or if ts is null.
        /// </summary>
        private DriverDocument FindDocumentOfTypeString(ITypeString ts)
        {
            DriverDocument driverDoc = null;
            if (ts == null)
                return driverDoc;
            if (typeStringsByDocument != null)
            {
                foreach (KeyValuePair<DriverDocument, List<ITypeString>> dtsDic in typeStringsByDocument)
                {
                    if (dtsDic.Value.Contains(ts))
                    {
                        driverDoc = dtsDic.Key;
                        break;
                    }
                }
            }

            if (driverDoc == null && tagManagersByDocument != null)
            {
                foreach (KeyValuePair<DriverDocument, List<TagManager>> dtmDic in tagManagersByDocument)
                {
                    // LINQ Contains with the default equality comparer, so a TagManager matches
                    // only when it equals ts.
                    if (dtmDic.Value.Contains<ITypeString>(ts))
                    {
                        driverDoc = dtmDic.Key;
                        break;
                    }
                }
            }
            return driverDoc;
        }
        #endregion methods
    }
}
