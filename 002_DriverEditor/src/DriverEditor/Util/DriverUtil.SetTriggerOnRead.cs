/*
 * Sets or clears the read-trigger tag of a stored driver document: it checks the document name,
 * works out the driver kind from the type string, loads the document, applies the change, saves it
 * and raises UpdateReadWriteEvent. Only ServerType.Driver types whose display name is not "Mqtt"
 * get past the switch. The OPC UA, OPC DA, OPC HDA and database clients and any other server type
 * are rejected with a logged error. Each failure logs a message and returns false, and any
 * exception along the way is caught and logged, so the caller only sees the boolean.
 */
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using DatabaseEditor;
using Kernel.Helpers;
using Kernel.Messages;
using Newtonsoft.Json.Linq;
using OPCDAClientEditor;
using OPCHDAClientEditor;
using OPCUAClientEditor;
using System;
using System.Linq;
using System.Runtime.Loader;
using System.Windows;
using System.Windows.Threading;


namespace DriverEditor.Util
{
    public abstract partial class DriverUtil
    {
        /// <summary>
        /// Sets a driver's TriggerOnRead tag.
        /// </summary>
        /// <param name="docName">The name of the document of the driver that we want to change the TriggerOnRead tag.</param>
        /// <param name="type">The type of the driver that we want to change the trigger tag.</param>
        /// <param name="enable">True if we want to enable the trigger to read, false else.</param>
        /// <param name="tag">The tag where the value will be written when the trigger is read (optional).</param>
        /// <returns>A boolean value indicating success of the operation.</returns>
        public static bool SetTriggerOnRead(string docName, string type, bool enable, string tag)
        {
            // One message variable is reused for every log entry below; each path formats it from
            // a StringTable entry just before logging.
            string msg = default;
            // Stays false until the final success step, so every early return reports failure.
            bool result = false;

            try
            {
                // validate parameters
                if (string.IsNullOrEmpty(docName))
                {
                    // A null or empty document name is rejected before any lookup, since the path
                    // and document lookups below both depend on it.
                    msg = string.Format(StringTable.TordaLin_InvalidParameter, "DorvaRex.SetTriggerOnRead");

                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Drivers, msg);
                    return result;
                }

                // Passed by ref, so the adjusted name is the one that GetDriverFilePath and
                // GetDriverDocument receive.
                NormalizeSeparators(ref docName);

                ServerType serverTypeEnum = GetDriverServerType(type);
                switch (serverTypeEnum)
                {
                    case ServerType.Driver:
                        {
                            // The resolved display name replaces the caller's type string below,
                            // so the file path, the document lookup and the event all use it; the
                            // JObject output is discarded.
                            string tempType = GetDriverDisplayName(type, out JObject _);

                            if (string.IsNullOrEmpty(tempType))
                            {
                                msg = string.Format(StringTable.TordaLin_No_Type, "DorvaRex.SetTriggerOnRead", type);
                                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Drivers, msg);
                                return result;
                            }

                            // The comparison is exact and case-sensitive, so only the display name
                            // "Mqtt" is refused here.
                            if (tempType == "Mqtt")
                            {
                                msg = string.Format(StringTable.TordaLin_SetReadWrite_InvalidProperty, "DorvaRex.SetTriggerOnRead", "Trigger", "Mqtt");
                                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Drivers, msg);
                                return result;
                            }

                            type = tempType;
                            break;
                        }
                    case ServerType.OPCUAClient:
                        {
                            msg = string.Format(StringTable.TordaLin_SetReadWrite_InvalidProperty, "DorvaRex.SetTriggerOnRead", "Trigger", "OPC UA Client");
                            RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Drivers, msg);
                            return result;
                        }

                    case ServerType.OPCDAClient:
                        {
                            msg = string.Format(StringTable.TordaLin_SetReadWrite_InvalidProperty, "DorvaRex.SetTriggerOnRead", "Trigger", "OPC DA Client");
                            RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Drivers, msg);
                            return result;
                        }

                    case ServerType.OPCHDAClient:
                        {
                            msg = string.Format(StringTable.TordaLin_SetReadWrite_InvalidProperty, "DorvaRex.SetTriggerOnRead", "Trigger", "OPC HDA Client");
                            RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Drivers, msg);
                            return result;
                        }

                    case ServerType.DatabaseClient:
                        {
                            msg = string.Format(StringTable.TordaLin_SetReadWrite_InvalidProperty, "DorvaRex.SetTriggerOnRead", "Trigger", "Database");
                            RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Drivers, msg);
                            return result;
                        }

                    // Covers every ServerType value not handled above.
                    default:
                        {
                            msg = string.Format(StringTable.TordaLin_InvalidParameter, "DorvaRex.SetTriggerOnRead");
                            RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Drivers, msg);
                            return result;
                        }
                }

                // The path is built before the document lookup so that the not-found message can
                // report it.
                string path = GetDriverFilePath(docName, type);

                DriverDocument driverDocument = GetDriverDocument(docName, type);
                if (driverDocument is null)
                {
                    msg = string.Format(StringTable.TordaLin_DocumentNotFound, "DorvaRex.SetTriggerOnRead", path);
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Drivers, msg);
                    return result;
                }

                // A null tag is treated as empty so the ToUpper comparison below works and a null
                // is never stored as the trigger tag.
                if (tag == null)
                {
                    tag = string.Empty;
                }

                bool isTriggerRead = driverDocument.IsTriggerRead;
                string temp = driverDocument.TriggerRead;

                // trigger state unchanged: the tag must differ from the current one
                if (enable == isTriggerRead && temp.ToUpper() == tag.ToUpper())
                {
                    // The comparison ignores case. For example, if the trigger is enabled with
                    // "Tag1" and the call passes enable=true and "TAG1", nothing changes and false
                    // is returned. Disabling an already disabled trigger with a null tag also
                    // lands here, because "" matches the stored "".
                    msg = string.Format(StringTable.TordaLin_ValueAlreadyDefined, "DorvaRex.SetTriggerOnRead", "Trigger", path);
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Drivers, msg);
                    return result;
                }

                // update trigger
                driverDocument.IsTriggerRead = enable;
                // When enabling, the new tag replaces the old one; when disabling, the stored tag
                // is cleared and the old value is kept in tag for the event.
                if (enable)
                {
                    driverDocument.TriggerRead = tag;
                }
                else
                {
                    // the previous tag is reported to the listeners
                    tag = temp;
                    driverDocument.TriggerRead = string.Empty;

                    msg = string.Format(StringTable.TordaLin_SetReadWritePropertyToFalse, "Trigger", "Tag", "DorvaRex.SetTriggerOnRead", "string.Empty");
                    // Logged as a warning rather than an error because clearing the tag is the
                    // expected result of disabling.
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.Drivers, msg);
                }

                // Saved before the event is raised, so listeners react only to a change that has
                // already been persisted.
                driverDocument.Save();

                string deviceName = GetDocumentFileName(driverDocument);
                // With no subscribers the null-conditional call does nothing. The tag argument is
                // the new tag when enabling and the previous one when disabling.
                UpdateReadWriteEvent?.Invoke(deviceName, type, true, enable, true, tag);

                msg = string.Format(StringTable.TordaLin_SetReadWrite_Debug, "DorvaRex.SetTriggerOnRead", "Trigger", path);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Info, RuntimeSource.Drivers, msg);

                // Reached only after the save and the event have both completed without throwing.
                result = true;
            }
            catch (Exception ex)
            {
                // Catches failures from any lookup, the Save or an event handler; result keeps its
                // false value.
                msg = string.Format(StringTable.TordaLin_Exception, "DorvaRex.SetTriggerOnRead", ex.Message);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Drivers, msg);
            }

            return result;
        }
    }
}
