/*
 * Handles driver callbacks for completed writes and for log messages, and decides which drivers
 * may write to the runtime log. Driver_WriteFinishEvent reads an item's Status by reflection. On
 * success it marks the item's tags good and traces each written value. On failure it passes to
 * LogDriverErrors, which finds the owning external DLL, gets its error text through
 * GetDriverErrorText and marks the tags bad. IsDriverGroup, IsDocumentDriverConfigured and
 * IsDriverAvailable all check the project's configured logger sources, and a null configuration
 * lets every driver log.
 */
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using DriverEditor;
using Editors;
using Kernel;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.Tag;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace DriverEngine
{
    /// <summary>
    /// Driver manager
    /// </summary>
    public partial class DriverEngine : AbstractEngine
    {
        /// <summary>
        /// Items with no entry in tagsByItem return here, so their lastWriteTimes entry is not
        /// cleared by this call.
        /// </summary>
        public void Driver_WriteFinishEvent(object item)
        {
            if (!tagsByItem.ContainsKey(item))
            {
                return;
            }

            List<ITag> iTags = tagsByItem[item];
            // Status is read by reflection so any item type can be passed. If the item has no
            // Status property, no quality or log work happens, and only the lastWriteTimes cleanup
            // below runs.
            PropertyInfo status = item.GetType().GetProperty("Status");
            object retValue = null;
            int i = 0;

            if (status != null)
            {
                retValue = status.GetValue(item);
                // Only a status whose text is exactly "0" counts as success. Any other value,
                // including a null status, goes to the error branch.
                if (retValue != null && retValue.ToString() == "0")
                {
                    for (i = 0; i < iTags.Count; i++)
                    {
                        // 192 is set on each tag before the group check, so every tag gets this
                        // quality even when its write is not logged.
                        iTags[i].Quality.Value = 192;
                        PushTagQualityToDriver(iTags[i], 0, false);

                        // The group test uses the first tag's group for every tag in the list, so
                        // either all tags of the item are traced or none are.
                        if (!IsDriverGroup(iTags[0].CommUri.Group))
                        {
                            continue;
                        }

                        string varname1;
                        // For a name like "Dev/Var", the text after the first slash ("Var") is
                        // logged. For a name like "A/B/C", only "B" is logged.
                        if (iTags[i].Name.ValueString.Contains("/"))
                        {
                            varname1 = iTags[i].Name.ValueString.Split('/')[1];
                        }
                        else
                        {
                            varname1 = ((ITypeString)iTags[i]).AtomicName;
                        }

                        object values = null;
                        // When the item has ValuesWrited, each tag dequeues one value in tag
                        // order, and the Values list is not used. If the queue is empty, the value
                        // falls back to the tag's current value below.
                        PropertyInfo writedValuesProperty = item.GetType().GetProperty(nameof(DriverEditor.Variable.ValuesWrited));
                        if (writedValuesProperty != null)
                        {
                            Queue<object> writedValues = writedValuesProperty.GetValue(item) as Queue<object>;
                            if (writedValues != null && writedValues.Count > 0)
                            {
                                values = writedValues.Dequeue();
                            }
                        }
                        else
                        {
                            PropertyInfo valuesProperty = item.GetType().GetProperty(nameof(DriverEditor.Variable.Values));
                            if (valuesProperty != null)
                            {
                                List<object> valuesObjs = valuesProperty.GetValue(item) as List<object>;
                                // The Values list is matched to tags by position. Tag i uses
                                // valuesObjs[i] only when the list has more than i entries.
                                if (valuesObjs != null && valuesObjs.Count > i)
                                {
                                    values = valuesObjs[i];
                                }
                            }
                        }

                        if (values == null)
                        {
                            values = iTags[i].Value.Value;
                        }

                        RuntimeLogger.Log(LogLevel.MessageSeverity.Trace, RuntimeSource.EXTERNDLL,
                            string.Format(StringTable.DriverExternDll_WriteFinished, varname1, values));
                    }
                }
                else //write finished with error
                {
                    LogDriverErrors(item, retValue, iTags, false);
                }
            }

            // This runs after the status handling whether the write succeeded or failed, so the
            // pending-write record for the item is always dropped once a handled item finishes.
            lock (lastWriteTimes)
            {
                if (lastWriteTimes.ContainsKey(item))
                {
                    lastWriteTimes.Remove(item);
                }
            }
        }

        /// <summary>
        /// isWirte true selects the read-finish message and the EXTERNRCVDLL source, and false
        /// selects the write-finish message and EXTERNDLL. The flag is also passed to
        /// PushTagQualityToDriver.
        /// </summary>
        private void LogDriverErrors(object item, object status, List<ITag> iTags, bool isWirte)
        {
            if (externDlls == null)
            {
                return;
            }

            DriverExternDll driverExternDll = null;
            bool find = false;
            if (externDlls != null)
            {
                // Searches every loaded external DLL for one whose DriverItemsDic lists contain
                // this item. A DLL with a null DriverItemsDic is skipped.
                foreach (var iDriver in externDlls.Values)
                {
                    if (find)
                    {
                        break;
                    }

                    if (iDriver != null)
                    {
                        if (iDriver.DriverItemsDic != null)
                        {
                            foreach (var items in iDriver.DriverItemsDic.Values)
                            {
                                if (items.Contains(item))
                                {
                                    driverExternDll = iDriver;
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            // If no DLL claims the item, the method does nothing: no quality is pushed, no warning
            // is logged and no tag quality is set.
            if(driverExternDll != null)
            {
                // The error text is looked up once and reused for every tag of the item.
                string info = GetDriverErrorText(driverExternDll, status);
                string format;
                RuntimeSource runtimeSource;
                foreach (var iTag in iTags)
                {
                    // The raw status is converted to int; a null status becomes 0.
                    PushTagQualityToDriver(iTag, Convert.ToInt32(status), isWirte);

                    format = StringTable.DriverExternDll_WriteFinish_Error;
                    runtimeSource = RuntimeSource.EXTERNDLL;
                    if (isWirte)
                    {
                        format = StringTable.DriverExternDll_ReadFinish_Error;
                        runtimeSource = RuntimeSource.EXTERNRCVDLL;
                    }

                    // The warning is written only for tags whose group is a configured log source.
                    // SetTagQuality(iTag, 0) below still runs for every tag.
                    if (IsDriverGroup(iTag.CommUri.Group))
                    {
                        string atomicName = iTag.Name.ValueString.Contains("/") ? iTag.Name.ValueString.Split('/')[1]
                            : ((ITypeString)iTag).AtomicName;
                        RuntimeLogger.Log(LogLevel.MessageSeverity.Warn, runtimeSource,
                            string.Format(format, atomicName, info));
                    }
                    SetTagQuality(iTag, 0);
                }
            }
        }

        #region Common

        /// <summary>
        /// Expects a group of the form "protocol/group" or "protocol\group". For "Modbus/Line1",
        /// protocol "Modbus" and group "Line1" are checked. An empty name, or one with no
        /// separator, returns false unless no sources are configured at all.
        /// </summary>
        private bool IsDriverGroup(string groupName)
        {
            // A null configuration means no filter is set, so every group is treated as a log
            // source.
            if (ProjectSettingsHandler.RuntimeLoggerSourceDriversConfigured == null)
            {
                return true;
            }

            bool configured = false;
            if (!string.IsNullOrEmpty(groupName))
            {
                // Searches protocol information
                int index = groupName.IndexOfAny(new char[] { '/', '\\' });
                if (index >= 0)
                {
                    string protocol = groupName.Substring(0, index);
                    string configurationGroup = groupName.Substring(index + 1);
                    configured = IsDriverAvailable(protocol, configurationGroup);
                }
            }
            //default mode should not configured as log source
            return configured;
        }

        #endregion Common
        #region Logging
        /// <summary>
        /// Returns true when no logger sources are configured. A null document returns false.
        /// Otherwise the document's driver type and the last segment of its full name are checked.
        /// </summary>
        private bool IsDocumentDriverConfigured(DriverDocument document)
        {
            bool documentConfigured = false;

            if (ProjectSettingsHandler.RuntimeLoggerSourceDriversConfigured == null)
            {
                return true;
            }

            if (document == null)
            {
                return documentConfigured;
            }

            // Searches document
            string url = document.FullNameDocument;
            // Example: "Proj/Drivers\Line1" becomes "Drivers\Line1" and then "Line1". A separator
            // at position 0 stops the loop, so "/x" stays "/x".
            while (url.IndexOfAny(new char[] { '/', '\\' }) > 0)
            {
                // Each pass drops text up to the first slash of either kind; the loop ends once no
                // separator remains past the first character.
                url = url.Substring(url.IndexOfAny(new char[] { '/', '\\' }) + 1);
            }

            documentConfigured = IsDriverAvailable(document.DriverType, url);
            return documentConfigured;
        }

        /// <summary>
        /// Verify if the protocol is configured as log source
        /// </summary>
        /// <param name="protocolName">type of protocol</param>
        /// <param name="configurationGroup">name of configuration group  for driver type</param>
        /// <returns>True in case the protocol is configured as log source</returns>
        private bool IsDriverAvailable(string protocolName, string configurationGroup)
        {
            bool protocolConfigured = false;
            List<string> configuredDevices;

            // Linux variants share settings with their base protocol. For example, "ModbusLnx" is
            // looked up as "Modbus".
            if (protocolName != null && protocolName.EndsWith("Lnx"))
            {
                protocolName = protocolName.Substring(0, protocolName.Length - "Lnx".Length);
            }

            if (ProjectSettingsHandler.RuntimeLoggerSourceDriversConfigured == null)
            {
                return true;
            }

            // Verifies input protocol name
            if (protocolName != null)
            {
                // Verifies input deviceName content
                if (configurationGroup != null)
                {
                    // Verifies protocol content
                    if (ProjectSettingsHandler.RuntimeLoggerSourceDriversConfigured.TryGetValue(protocolName, out configuredDevices))
                    {
                        // Matching uses exact, case-sensitive string equality on the configured
                        // group names.
                        protocolConfigured = configuredDevices.IndexOf(configurationGroup) >= 0;
                    }
                }
            }

            return protocolConfigured;
        }
        #endregion
        #region SendLog

        /// <summary>
        /// Messages that arrive while the engine is not running are dropped.
        /// </summary>
        public void Driver_SendLogEvent(int severity, string message)
        {
            if (!IsRunning)
            {
                return;
            }

            LogLevel.MessageSeverity messageSeverity = LogLevel.MessageSeverity.Trace;
            // Severity integers are mapped to the matching enum values. Any value outside the five
            // listed cases is logged at Trace.
            switch (severity)
            {
                case (int)LogLevel.MessageSeverity.Trace:
                    messageSeverity = LogLevel.MessageSeverity.Trace;
                    break;
                case (int)LogLevel.MessageSeverity.Debug:
                    messageSeverity = LogLevel.MessageSeverity.Debug;
                    break;
                case (int)LogLevel.MessageSeverity.Info:
                    messageSeverity = LogLevel.MessageSeverity.Info;
                    break;

                case (int)LogLevel.MessageSeverity.Warn:
                    messageSeverity = LogLevel.MessageSeverity.Warn;
                    break;
                case (int)LogLevel.MessageSeverity.Error:
                    messageSeverity = LogLevel.MessageSeverity.Error;
                    break;
            }
            RuntimeLogger.Log(messageSeverity, RuntimeSource.DRIVER, message);
        }
        #endregion
        #region ErrorInfo

        /// <summary>
        /// Returns Error_NotSpecified when the driver or status is null, the status text is not an
        /// integer, the runtime instance has no public GetErrorInfo method, or that method returns
        /// null.
        /// </summary>
        private string GetDriverErrorText(DriverExternDll driver, object retValue)
        {
            string errorString = null;
            int retInt;
            object retObj;
            MethodInfo GetErrorInfoMethod;

            if (driver != null && retValue != null)
            {
                if (int.TryParse(retValue.ToString(), out retInt))
                {
                    GetErrorInfoMethod = driver.GetErrorInfoMethod;
                    {
                        // The GetErrorInfo lookup is cached on the driver. After the first
                        // successful lookup, later calls skip reflection. A failed lookup stores
                        // null, so the search is repeated next time.
                        if (GetErrorInfoMethod == null)
                        {
                            GetErrorInfoMethod = driver.RuntimeInstance.GetType().GetMethod("GetErrorInfo");
                            driver.GetErrorInfoMethod = GetErrorInfoMethod;
                        }
                        if (GetErrorInfoMethod != null)
                        {
                            object[] parameters = new object[] { retInt };
                            // GetErrorInfo is called with the parsed status as its only argument,
                            // and its result is converted to text with ToString.
                            retObj = GetErrorInfoMethod.Invoke(driver.RuntimeInstance, parameters);

                            if (retObj != null)
                            {
                                errorString = retObj.ToString();
                            }
                        }
                    }
                }
            }
            if(errorString == null)
            {
                errorString = StringTable.Error_NotSpecified;
            }

            return errorString;
        }

        #endregion ErrorInfo
    }
}
