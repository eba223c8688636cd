/*
 * Checks a document name and type, resolves the type to a driver protocol, and updates that driver
 * document's refresh-on-read flag and refresh time. The name passes through the partial DriverUtil
 * class's helpers in order: path normalization, server-type lookup, vendor lookup, file path, then
 * document load. UpdateReadWriteEvent is raised once before the change and once after the document
 * is saved. Every rejection and every caught exception is logged and returns false, so true means
 * the document was changed and saved.
 */
using System;
using ConfigSuite.Internationalization;
using Kernel.Helpers;
using Kernel.Messages;
using Newtonsoft.Json.Linq;
using MessageSeverity = ConfigSuite.ProjectSettings.LogLevel.MessageSeverity;

namespace DriverEditor.Util;
	public abstract partial class DriverUtil
{
    /// <summary>
    /// Setting refreshtime on read 
    /// </summary>
    public static bool SetRefreshTimeOnRead(string docName, string type, bool enable, int time)
    {
        try
        {
            string message = "";

            // Only docName is checked up front; the type is checked through the server-type and
            // vendor lookups below.
            if (string.IsNullOrEmpty(docName))
            {
                message = string.Format(StringTable.TordaLin_InvalidParameter, "DorvaRex.SetRefreshTimeOnRead");
                RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.System, message);
                return false;
            }

            // Passed by ref, so the file path, document lookup and logged path below all use the
            // normalized name.
            NormalizePathSeparators(ref docName);
            var serverType = GetDriverServerType(type);

            // Only ServerType.Driver continues past this switch; OPC DA, HDA, UA, Database and any
            // unlisted type log an error and return false.
            switch (serverType)
            {
                case ServerType.OpcDA:
                    message = string.Format(StringTable.TordaLin_SetReadWrite_InvalidProperty, "DorvaRex.SetRefreshTimeOnRead", "RefreshTime", "OPC DA Client");
                    RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.System, message);
                    return false;
                case ServerType.OpcHDA:
                    message = string.Format(StringTable.TordaLin_SetReadWrite_InvalidProperty, "DorvaRex.SetRefreshTimeOnRead", "RefreshTime", "OPC HDA Client");
                    RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.System, message);
                    return false;
                case ServerType.OpcUA:
                    message = string.Format(StringTable.TordaLin_SetReadWrite_InvalidProperty, "DorvaRex.SetRefreshTimeOnRead", "RefreshTime", "OPC UA Client");
                    RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.System, message);
                    return false;
                case ServerType.Driver:
                    JObject? serializedObj;
                    var driverProtocol = GetDriverVendor(type, out serializedObj);
                    // A null or empty protocol means the vendor lookup did not resolve this type.
                    if (string.IsNullOrEmpty(driverProtocol))
                    {
                        message = string.Format(StringTable.TordaLin_No_Type, "DorvaRex.SetRefreshTimeOnRead", type);
                        RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.System, message);
                        return false;
                    }

                    // For non-Mqtt drivers the caller's type is replaced by the protocol, so the
                    // path, document lookup and both events use the protocol; Mqtt drivers are
                    // rejected like the unsupported server types.
                    if (driverProtocol != "Mqtt")
                    {
                        type = driverProtocol;
                    }
                    else
                    {
                        message = string.Format(StringTable.TordaLin_SetReadWrite_InvalidProperty, "DorvaRex.SetRefreshTimeOnRead", "RefreshTime", "Mqtt");
                        RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.System, message);
                        return false;
                    }
                        
                    break;
                case ServerType.Database:
                    message = string.Format(StringTable.TordaLin_SetReadWrite_InvalidProperty, "DorvaRex.SetRefreshTimeOnRead", "RefreshTime", "Database");
                    RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.System, message);
                    return false;
                default:
                    message = string.Format(StringTable.TordaLin_InvalidParameter, "DorvaRex.SetRefreshTimeOnRead");
                    RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.System, message);
                    return false;
            }

            // Computed before loading so the not-found message can name the expected file.
            var path = GetDriverFilePath(docName, type);

            var doc = GetDriverDocument(docName, type);
            if (doc is null)
            {
                message = string.Format(StringTable.TordaLin_DocumentNotFound, "DorvaRex.SetRefreshTimeOnRead", path);
                RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.System, message);
                return false;
            }

            var docPath = GetPathAfterFirstSegment(doc);

            if(UpdateReadWriteEvent is not null)
            {
                // The fifth argument is false here, before any change, and true in the second call
                // after saving.
                UpdateReadWriteEvent(docPath, type, true, enable, false, time.ToString());
            }

            bool isRefreshTimeRead = doc.IsRefreshTimeRead;
            int dataTime = doc.RefreshTime;
            // Example: a stored state of true with 2000 and a call of (true, 2000) is logged as
            // already defined and returns false without saving. When disabling, time is still
            // compared, so (false, 500) against a stored (false, 1000) goes on and writes 1000
            // again.
            if (enable == isRefreshTimeRead && time == dataTime)
            {
                message = string.Format(StringTable.TordaLin_ValueAlreadyDefined, "DorvaRex.SetRefreshTimeOnRead", "RefreshTime", path);
                RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.System, message);
                return false;
            }

            doc.IsRefreshTimeRead = enable;
            // Disabling ignores the given time, stores 1000 and logs a warning about the reset.
            if (!enable)
            {
                message = string.Format(StringTable.TordaLin_SetReadWritePropertyToFalse, "RefreshTime", "Time", "DorvaRex.SetRefreshTimeOnRead", "1000");
                RuntimeLogger.Log(MessageSeverity.Warning, RuntimeSource.System, message);
                doc.RefreshTime = 1000;
            } 
            else
            {
                doc.RefreshTime = time;
            }

            // The document is saved before the second event is raised.
            doc.Save();
            if (UpdateReadWriteEvent is not null)
            {
                // This still passes the caller's time, so after (false, 500) the stored
                // RefreshTime is 1000 while the event receives "500".
                UpdateReadWriteEvent(docPath, type, true, enable, true, time.ToString());
            }

            message = string.Format(StringTable.TordaLin_SetReadWrite_Debug, "DorvaRex.SetRefreshTimeOnRead", "RefreshTime", path);
            RuntimeLogger.Log(MessageSeverity.Debug, RuntimeSource.System, message);

            return true;
        }
        catch (Exception ex)
        {
            // Exceptions from the lookups, the load or Save are logged with their message and
            // returned as false.
            var message = string.Format(StringTable.TordaLin_Exception, "DorvaRex.SetRefreshTimeOnRead", ex.Message);
            RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.System, message);
            return false;
        }
    }
}
