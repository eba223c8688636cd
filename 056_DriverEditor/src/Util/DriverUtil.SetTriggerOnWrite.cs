/*
 * Turns a driver document's trigger-on-write setting on or off and records which tag acts as the
 * trigger. The caller's type string is resolved to a server type and then to a vendor name. That
 * vendor name selects the document to load. The stored flag and tag are compared with the request,
 * and the document is updated and saved only if they differ. Subscribers to UpdateReadWriteEvent
 * are then notified. Every rejection or exception logs a warning and returns false, so true means
 * the document was changed and saved.
 */
namespace DriverEditor.Util
{
    using ConfigSuite.ProjectSettings;
    using Kernel.Helpers;
    using Kernel.Messages;
    using Newtonsoft.Json.Linq;
    using System;

    public abstract partial class DriverUtil
    {
        /// <summary>
        /// The tag argument is stored only when enable is true; when disabling, the stored tag is
        /// cleared whatever tag is passed.
        /// </summary>
        public static bool SetTriggerOnWrite(string docName, string type, bool enable, string tag)
        {
            string errorMsg;
            ServerType serverType;
            string docFilePath;
            DriverDocument driverDocument;
            bool isTriggerWrite;
            string triggerWrite;
            try
            {
                if (string.IsNullOrEmpty(docName))
                {
                    errorMsg = string.Format(ConfigSuite.Internationalization.StringTable.TordaLin_InvalidParameter, "DorvaRex.SetTriggerOnWrite");
                    Kernel.Helpers.RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.System, errorMsg);
                    return false;
                }
                // docName is passed by ref, so the normalized form is the one used for the file
                // path, document lookup and messages below.
                NormalizePathSeparators(ref docName);
                serverType = GetDriverServerType(type);
                // Only ServerType.Driver continues; the four client/database types log an
                // invalid-property warning naming their kind, and any other value logs an
                // invalid-parameter warning.
                switch (serverType)
                {
                    case ServerType.OpcDA:
                        errorMsg = string.Format(ConfigSuite.Internationalization.StringTable.TordaLin_SetReadWrite_InvalidProperty, "DorvaRex.SetTriggerOnWrite", "Trigger", "OPC DA Client");
                        Kernel.Helpers.RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.System, errorMsg);
                        return false;
                    case ServerType.OpcUA:
                        errorMsg = string.Format(ConfigSuite.Internationalization.StringTable.TordaLin_SetReadWrite_InvalidProperty, "DorvaRex.SetTriggerOnWrite", "Trigger", "OPC UA Client");
                        Kernel.Helpers.RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.System, errorMsg);
                        return false;
                    case ServerType.Database:
                        errorMsg = string.Format(ConfigSuite.Internationalization.StringTable.TordaLin_SetReadWrite_InvalidProperty, "DorvaRex.SetTriggerOnWrite", "Trigger", "Database");
                        Kernel.Helpers.RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.System, errorMsg);
                        return false;
                    case ServerType.OpcHDA:
                        errorMsg = string.Format(ConfigSuite.Internationalization.StringTable.TordaLin_SetReadWrite_InvalidProperty, "DorvaRex.SetTriggerOnWrite", "Trigger", "OPC HDA Client");
                        Kernel.Helpers.RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.System, errorMsg);
                        return false;
                    case ServerType.Driver:
                        break;
                    default:
                        errorMsg = string.Format(ConfigSuite.Internationalization.StringTable.TordaLin_InvalidParameter, "DorvaRex.SetTriggerOnWrite");
                        Kernel.Helpers.RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.System, errorMsg);
                        return false;
                }

                // An empty or null vendor name means the type string did not resolve, which is
                // reported with the caller's original type.
                string serverNameFromType = GetDriverVendor(type, out JObject driverProperty);
                if (string.IsNullOrEmpty(serverNameFromType))
                {
                    errorMsg = string.Format(ConfigSuite.Internationalization.StringTable.TordaLin_No_Type, "DorvaRex.SetTriggerOnWrite", type);
                    Kernel.Helpers.RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.System, errorMsg);
                    return false;
                }

                // These three vendors are rejected even though they passed the Driver check above.
                if ((serverNameFromType == "Modbus-FC23") || (serverNameFromType == "TxRx") || (serverNameFromType == "WebApi"))
                {
                    errorMsg = string.Format(ConfigSuite.Internationalization.StringTable.TordaLin_SetReadWrite_InvalidProperty, "DorvaRex.SetTriggerOnWrite", "Trigger", serverNameFromType);
                    Kernel.Helpers.RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.System, errorMsg);
                    return false;
                }

                // From here on the vendor name replaces the caller's type, so the file path,
                // document lookup and event all receive the vendor name.
                type = serverNameFromType;
                // The path is computed before loading so the not-found message can name the file.
                docFilePath = GetDriverFilePath(docName, type);
                driverDocument = GetDriverDocument(docName, type);
                if (driverDocument == null)
                {
                    errorMsg = string.Format(ConfigSuite.Internationalization.StringTable.TordaLin_DocumentNotFound, "DorvaRex.SetTriggerOnWrite", docFilePath);
                    Kernel.Helpers.RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.System, errorMsg);
                    return false;
                }

                // Null is treated as empty so the case-insensitive comparison below does not call
                // ToUpper on null.
                if (tag == null)
                {
                    tag = string.Empty;
                }
                isTriggerWrite = driverDocument.IsTriggerWrite;
                triggerWrite = driverDocument.TriggerWrite;
                // Example: stored enabled with trigger "Tank1", request enable=true with tag
                // "tank1" matches ignoring case, so nothing is saved and false is returned. When
                // disabling, the tag still takes part: an already-disabled document with an empty
                // trigger and tag null is rejected, but the same request with tag "X" goes on and
                // saves.
                if (enable == isTriggerWrite && !(triggerWrite.ToUpper() != tag.ToUpper()))
                {
                    errorMsg = string.Format(ConfigSuite.Internationalization.StringTable.TordaLin_ValueAlreadyDefined, "DorvaRex.SetTriggerOnWrite", "Trigger", docFilePath);
                    Kernel.Helpers.RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.System, errorMsg);
                    return false;
                }

                driverDocument.IsTriggerWrite = enable;
                if (enable)
                {
                    driverDocument.TriggerWrite = tag;
                }
                else
                {
                    // The old trigger is kept in tag before clearing, so the event reports the tag
                    // being removed rather than the caller's argument.
                    tag = triggerWrite;
                    driverDocument.TriggerWrite = string.Empty;
                    string resetMsg = string.Format(ConfigSuite.Internationalization.StringTable.TordaLin_SetReadWritePropertyToFalse, new object[] { "Trigger", "Tag", "DorvaRex.SetTriggerOnWrite", "string.Empty" });
                    Kernel.Helpers.RuntimeLogger.Log(LogLevel.MessageSeverity.Info, RuntimeSource.System, resetMsg);
                }
                // Saving happens before the event, and if it throws, the catch block logs the
                // exception and no event is raised.
                driverDocument.Save();
                string driverName = GetPathAfterFirstSegment(driverDocument);
                // Copying the delegate to a local means an unsubscribe between the null check and
                // the call cannot leave a null invocation.
                UpdateReadWrite updateReadWriteEvent = UpdateReadWriteEvent;
                if (updateReadWriteEvent != null)
                {
                    // The driver name comes from the saved document's path via
                    // GetPathAfterFirstSegment, and the tag is the new trigger or the removed one.
                    updateReadWriteEvent(driverName, type, false, enable, true, tag);
                }
                errorMsg = string.Format(ConfigSuite.Internationalization.StringTable.TordaLin_SetReadWrite_Debug, "DorvaRex.SetTriggerOnWrite", "Trigger", docFilePath);
                Kernel.Helpers.RuntimeLogger.Log(LogLevel.MessageSeverity.Debug, RuntimeSource.System, errorMsg);
                return true;
            }
            catch (Exception exception1)
            {
                // Only exceptions reach the shared warning log after this block, because every
                // path inside the try returns directly.
                errorMsg = string.Format(ConfigSuite.Internationalization.StringTable.TordaLin_Exception, "DorvaRex.SetTriggerOnWrite", exception1.Message);
            }
            Kernel.Helpers.RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.System, errorMsg);
            return false;
        }
    };
}
