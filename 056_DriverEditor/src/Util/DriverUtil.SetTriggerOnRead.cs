/*
 * Sets or clears the read-trigger tag of a driver document and reports whether anything changed.
 * The type string is mapped to a server type. OPC HDA, DA and UA clients, Database, Mqtt and
 * unknown types are rejected with a log entry. For a driver type, the vendor name replaces the
 * type string for the later lookups. When the enable flag or the tag differs from what is stored,
 * the document is saved and subscribers to UpdateReadWriteEvent are notified.
 */
using ConfigSuite;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using Kernel;
using Kernel.Helpers;
using Kernel.Messages;
using Newtonsoft.Json.Linq;
using System;

namespace DriverEditor.Util
{
    /// <summary>Base class that provides all members required by a driver</summary>
    public abstract partial class DriverUtil
    {
        #region //////////    Methods     //////////

        /// <summary>To set Trigger on read for datapoints</summary>
        /// <param name="docName">Document name</param>
        /// <param name="type">Type of the document</param>
        /// <param name="enable">Enable/Disable flag</param>
        /// <param name="tag">Current Tag</param>
        /// <returns>Value, whether Trigger is enabled.</returns>
        public static bool SetTriggerOnRead(string docName, string type, bool enable, string tag)
        {
            // One message buffer, reused by every branch to build its log text.
            string strDebug;

            // Exceptions from the lookups, the save or an event subscriber are caught and logged,
            // and the method then returns false at its end.
            try
            {
                // A null or empty document name skips all work and logs an invalid-parameter
                // message.
                if (!string.IsNullOrEmpty(docName))
                {
                    // Passed by reference, so the path and document lookups below both use the
                    // normalized name.
                    NormalizePathSeparators(ref docName);

                    // Only the server type derived from the type string decides whether a trigger
                    // is allowed at all.
                    ServerType serverType = GetDriverServerType(type);

                    string driverVendor;
                    JObject jsonDict;
                    switch (serverType)
                    {
                        // Each rejected client type logs an invalid-property message and returns
                        // false without loading or touching any document.
                        case ServerType.OpcHDA:
                            strDebug = string.Format(StringTable.TordaLin_SetReadWrite_InvalidProperty,
                                "DorvaRex.SetTriggerOnRead", "Trigger", "OPC HDA Client");
                            RuntimeLogger.Log(RuntimeLogger.TARGET_LOG_FILE, RuntimeSource.Driver, strDebug);
                            return false;

                        case ServerType.OpcDA:
                            strDebug = string.Format(StringTable.TordaLin_SetReadWrite_InvalidProperty,
                                "DorvaRex.SetTriggerOnRead", "Trigger", "OPC DA Client");
                            RuntimeLogger.Log(RuntimeLogger.TARGET_LOG_FILE, RuntimeSource.Driver, strDebug);
                            return false;

                        case ServerType.OpcUA:
                            strDebug = string.Format(StringTable.TordaLin_SetReadWrite_InvalidProperty,
                                "DorvaRex.SetTriggerOnRead", "Trigger", "OPC UA Client");
                            RuntimeLogger.Log(RuntimeLogger.TARGET_LOG_FILE, RuntimeSource.Driver, strDebug);
                            return false;

                        case ServerType.Database:
                            strDebug = string.Format(StringTable.TordaLin_SetReadWrite_InvalidProperty,
                                "DorvaRex.SetTriggerOnRead", "Trigger", "Database");
                            RuntimeLogger.Log(RuntimeLogger.TARGET_LOG_FILE, RuntimeSource.Driver, strDebug);
                            return false;

                        case ServerType.Driver:
                            // Only this branch continues past the switch; the JSON object returned
                            // through the out parameter is not used further here.
                            driverVendor = GetDriverVendor(type, out jsonDict);

                            // An empty vendor means the type string could not be resolved to a
                            // driver.
                            if (string.IsNullOrEmpty(driverVendor))
                            {
                                strDebug = string.Format(StringTable.TordaLin_No_Type,
                                    "DorvaRex.SetTriggerOnRead", type);
                                RuntimeLogger.Log(RuntimeLogger.TARGET_LOG_FILE, RuntimeSource.Driver, strDebug);
                                return false;
                            }

                            //Mqtt drivers do not support a trigger
                            if (driverVendor == "Mqtt")
                            {
                                strDebug = string.Format(StringTable.TordaLin_SetReadWrite_InvalidProperty,
                                    "DorvaRex.SetTriggerOnRead", "Trigger", "Mqtt");
                                RuntimeLogger.Log(RuntimeLogger.TARGET_LOG_FILE, RuntimeSource.Driver, strDebug);
                                return false;
                            }

                            // From here on, the vendor name replaces the type for the file path,
                            // the document lookup and the event argument.
                            type = driverVendor;
                            break;

                        // Any other server type value is treated as an invalid parameter.
                        default:
                            strDebug = string.Format(StringTable.TordaLin_InvalidParameter,
                                "DorvaRex.SetTriggerOnRead");
                            RuntimeLogger.Log(RuntimeLogger.TARGET_LOG_FILE, RuntimeSource.Driver, strDebug);
                            return false;
                    }

                    //get file path
                    string strDocPath = GetDriverFilePath(docName, type);

                    //get drivers document
                    DriverDocument drivers = GetDriverDocument(docName, type);
                    // A missing document logs not-found and falls through to the final return
                    // false.
                    if (drivers != null)
                    {
                        // A null tag becomes empty so that the case-insensitive comparison below
                        // can upper-case it.
                        if (tag == null)
                            tag = string.Empty;

                        //get trigger old value
                        bool triggerOldValue = drivers.IsTriggerRead;
                        // The old address is kept so that disabling can still report which tag
                        // lost its trigger.
                        string triggerOldAddr = drivers.TriggerRead;

                        //if old value or old address is not equal to the new one
                        //then we set the new value to trigger of tag
                        if (enable != triggerOldValue || triggerOldAddr.ToUpper() != tag.ToUpper())
                        {
                            // Addresses are compared after upper-casing. For example, if the
                            // trigger is stored as enabled on "Tag1" and this call enables "TAG1",
                            // nothing changes and the method returns false.
                            drivers.IsTriggerRead = enable;
                            if (enable)
                            {
                                // The new tag is stored with its original casing.
                                drivers.TriggerRead = tag;
                            }
                            else
                            {
                                // On disable, the event reports the previously stored address, not
                                // the caller's tag. If the trigger is already disabled with an
                                // empty address and the call passes "X", the addresses differ, so
                                // the document is still saved and the event fires with an empty
                                // tag.
                                tag = triggerOldAddr;
                                drivers.TriggerRead = string.Empty;

                                string strTrigAddr = string.Format(StringTable.TordaLin_SetReadWritePropertyToFalse,
                                    "Trigger",
                                    "Tag",
                                    "DorvaRex.SetTriggerOnRead",
                                    "string.Empty");
                                // This message goes out at Info severity rather than to the
                                // log-file target used by the error paths.
                                RuntimeLogger.Log(LogLevel.MessageSeverity.Info, RuntimeSource.Driver, strTrigAddr);
                            }

                            //save document
                            drivers.Save();

                            //update trigger of all tagnames
                            string strDocName = GetPathAfterFirstSegment(drivers);
                            // The delegate is copied to a local before the null check, so a
                            // subscriber that detaches in between cannot cause a null invocation.
                            // Subscribers receive the document path without its first segment, the
                            // vendor type, the enable flag and the affected tag.
                            UpdateReadWrite update = UpdateReadWriteEvent;
                            if (update != null)
                                update(strDocName, type, true, enable, true, tag);

                            // The success message is logged at Debug severity and names the
                            // document's file path.
                            strDebug = string.Format(StringTable.TordaLin_SetReadWrite_Debug,
                                "DorvaRex.SetTriggerOnRead", "Trigger", strDocPath);
                            RuntimeLogger.Log(LogLevel.MessageSeverity.Debug, RuntimeSource.Driver, strDebug);

                            // This is the only path that returns true.
                            return true;
                        }

                        // When nothing differs, nothing is saved and no event is raised; a
                        // value-already-defined message is logged instead.
                        strDebug = string.Format(StringTable.TordaLin_ValueAlreadyDefined,
                            "DorvaRex.SetTriggerOnRead", "Trigger", strDocPath);
                        RuntimeLogger.Log(RuntimeLogger.TARGET_LOG_FILE, RuntimeSource.Driver, strDebug);
                        return false;
                    }
                    else
                    {
                        // The not-found message names the file path computed from the document
                        // name and vendor.
                        strDebug = string.Format(StringTable.TordaLin_DocumentNotFound,
                            "DorvaRex.SetTriggerOnRead", strDocPath);
                        RuntimeLogger.Log(RuntimeLogger.TARGET_LOG_FILE, RuntimeSource.Driver, strDebug);
                    }
                }
                else
                {
                    strDebug = string.Format(StringTable.TordaLin_InvalidParameter,
                        "DorvaRex.SetTriggerOnRead");
                    RuntimeLogger.Log(RuntimeLogger.TARGET_LOG_FILE, RuntimeSource.Driver, strDebug);
                }
            }
            catch (Exception ex)
            {
                // Only the exception message is logged.
                strDebug = string.Format(StringTable.TordaLin_Exception,
                    "DorvaRex.SetTriggerOnRead", ex.Message);
                RuntimeLogger.Log(RuntimeLogger.TARGET_LOG_FILE, RuntimeSource.Driver, strDebug);
            }

            // Reached after an empty document name, a missing document or a caught exception.
            return false;
        }

        #endregion //////////    Methods     //////////
    }
}
