/*
 * Turns fixed-refresh-time reading on or off for one driver document and saves the change. Only
 * MQTT-type drivers whose display name is not "Mqtt" get through; OPC HDA, DA, UA, database and
 * unrecognised server types are refused with an error log. The method normalises the document
 * name, swaps the type for its display name, loads the document with both and raises
 * UpdateReadWriteEvent around the edit. It returns true only after a save; every other path logs
 * and returns false.
 */
using ConfigSuite;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using Kernel.Helpers;
using Kernel.Messages;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Xml.Schema;

namespace DriverEditor.Util
{
    /// <summary>
    /// Defines the <see cref="DriverUtil" />
    /// </summary>
    public abstract partial class DriverUtil
    {
        /// <summary>
        /// When enable is false the time argument is not stored; the refresh time is reset to 1000
        /// instead.
        /// </summary>
        public static bool SetRefreshTimeOnRead(string docName, string type, bool enable, int time)
        {
            string log = "";
            // Holds the result and stays false on every path except the successful save.
            bool ErrorState = false;
            
            try
            {
                if (string.IsNullOrEmpty(docName))
                {
                    log = String.Format(StringTable.TordaLin_InvalidParameter, "DorvaRex.SetRefreshTimeOnRead");
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.EditorGeneral, log);
                    return ErrorState;
                }

                // docName is passed by ref, so the path and document lookups below use the
                // normalised value.
                NormalizeSeparators(ref docName);

                var server = GetDriverServerType(type);
                switch (server)
                {
                    case Kernel.Helpers.ServerType.OpcHdaClient:
                        log = String.Format(StringTable.TordaLin_SetReadWrite_InvalidProperty, "DorvaRex.SetRefreshTimeOnRead", "RefreshTime", "OPC HDA Client");
                        RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.EditorGeneral, log);
                        return ErrorState;

                    case Kernel.Helpers.ServerType.OpcDaClient:
                        log = String.Format(StringTable.TordaLin_SetReadWrite_InvalidProperty, "DorvaRex.SetRefreshTimeOnRead", "RefreshTime", "OPC DA Client");
                        RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.EditorGeneral, log);
                        return ErrorState;

                    case Kernel.Helpers.ServerType.OpcUaClient:
                        log = String.Format(StringTable.TordaLin_SetReadWrite_InvalidProperty, "DorvaRex.SetRefreshTimeOnRead", "RefreshTime", "OPC UA Client");
                        RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.EditorGeneral, log);
                        return ErrorState;

                    case Kernel.Helpers.ServerType.MQTT:
                        // An empty display name means the MQTT type could not be resolved to a
                        // driver.
                        var driverType = GetDriverDisplayName(type, out JObject JSONMqtt);

                        if (string.IsNullOrEmpty(driverType))
                        {
                            log = String.Format(StringTable.TordaLin_No_Type, "DorvaRex.SetRefreshTimeOnRead", type);
                            RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.EditorGeneral, log);
                            return ErrorState;
                        }

                        // The plain "Mqtt" driver is refused like the OPC and database servers;
                        // only other MQTT-based driver names continue.
                        if (driverType == "Mqtt")
                        {
                            log = String.Format(StringTable.TordaLin_SetReadWrite_InvalidProperty, "DorvaRex.SetRefreshTimeOnRead", "RefreshTime", "Mqtt");
                            RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.EditorGeneral, log);
                            return ErrorState;
                        }

                        // From here on, the display name replaces the caller's type in the path,
                        // the lookup and both events.
                        type = driverType;
                        break;

                    case Kernel.Helpers.ServerType.OpcDatabaseClient:
                        log = String.Format(StringTable.TordaLin_SetReadWrite_InvalidProperty, "DorvaRex.SetRefreshTimeOnRead", "RefreshTime", "Database");
                        RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.EditorGeneral, log);
                        return ErrorState;

                    default:
                        log = String.Format(StringTable.TordaLin_InvalidParameter, "DorvaRex.SetRefreshTimeOnRead");
                        RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.EditorGeneral, log);
                        return ErrorState;
                }


                // The path is built before the null check so that the not-found and
                // already-defined messages can name it.
                var driverPath = GetDriverFilePath(docName, type);
                var driver = GetDriverDocument(docName, type);
                if (null != driver)
                {
                    var nameDriver = GetDocumentFileName(driver);
                    // Raised with false before the edit and again with true after saving; both
                    // calls pass the requested time, even when 1000 is what gets stored.
                    UpdateReadWriteEvent?.Invoke(nameDriver, type, true, enable, false, time.ToString());

                    var refrTmvalue = driver.RefreshTime;
                    var isValueRead = driver.IsRefreshTimeRead;

                    // For example, if the stored values are 500 with reading on, a call with
                    // (true, 500) logs and returns false without saving, while (true, 750)
                    // continues. The check compares the raw argument, so (false, 500) against a
                    // stored (false, 1000) also continues and saves the same values again.
                    if (refrTmvalue == time && isValueRead == enable)
                    {
                        log = String.Format(StringTable.TordaLin_ValueAlreadyDefined, "DorvaRex.SetRefreshTimeOnRead", "RefreshTime", driverPath);
                        RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.EditorGeneral, log);
                        return ErrorState;
                    }

                    driver.IsRefreshTimeRead = enable;
                    // Disabling writes the default 1000 whatever time was given and logs a warning
                    // naming that value.
                    if (!enable)
                    {
                        driver.RefreshTime = 1000;
                        log = String.Format(StringTable.TordaLin_SetReadWritePropertyToFalse, "RefreshTime", "Time", "DorvaRex.SetRefreshTimeOnRead", "1000");
                        RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.EditorGeneral, log);
                    }
                    else
                    {
                        driver.RefreshTime = time;
                    }
                    // Saving happens before the second event and the debug log, so handlers see
                    // the change already persisted.
                    driver.Save();

                    UpdateReadWriteEvent?.Invoke(nameDriver, type, true, enable, true, time.ToString());

                    log = String.Format(StringTable.TordaLin_SetReadWrite_Debug, "DorvaRex.SetRefreshTimeOnRead", "RefreshTime", driverPath);
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Debug, RuntimeSource.EditorGeneral, log);

                    ErrorState = true;
                    return ErrorState;
                }
                else
                {
                    log = string.Format(StringTable.TordaLin_DocumentNotFound, "DorvaRex.SetRefreshTimeOnRead", driverPath);
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.EditorGeneral, log);
                    return ErrorState;
                }
            }
            catch (Exception ex)
            {
                // Failures in the lookup, the save or the event handlers end up here; they are
                // logged and the method falls through to return false.
                log = String.Format(StringTable.TordaLin_Exception, "DorvaRex.SetRefreshTimeOnRead", ex.Message);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.EditorGeneral, log);
            }

            return ErrorState;
        }
    }
}
