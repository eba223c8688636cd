/*
 * Turns a driver document's write trigger on or off for one tag. The request is checked first: an
 * empty document name, the OPC HDA, DA and UA client types, the database type, unknown driver
 * types and three driver display names each end with a logged message and false. For an accepted
 * driver, the document is loaded using the document name and the display name, compared with its
 * current setting, changed and saved. UpdateReadWriteEvent is raised only after that save. Any
 * exception is logged and also becomes false, so callers only ever get a boolean.
 */
using System;
using Newtonsoft.Json.Linq;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using Kernel.Helpers;

namespace DriverEditor.Util
{
    public abstract partial class DriverUtil
    {
        /// <summary>
        /// Habilita ou desabilita o disparo de gravação (propriedades "TriggerWrite" e "IsTriggerWrite") no documento do driver.
        /// </summary>
        /// <param name="docName">Nome do documento do driver.</param>
        /// <param name="type">Tipo do driver.</param>
        /// <param name="enable">True: habilitar a gravação, caso contrário false para desabilitar.</param>
        /// <param name="tag">Nome da tag que dispara a gravação.</param>
        /// <returns>True se o documento do driver for atualizado com sucesso, caso contrário false.</returns>
        public static bool SetTriggerOnWrite(string docName, string type, bool enable, string tag)
        {
            string message;
            ServerType serverType;
            string path;
            DriverDocument document;
            bool isTriggerWrite;
            string triggerWrite;
            string objType;
            string fileName;
            JObject obj;
            // Starts false and is set true only for the display names listed below; when true, the
            // trigger is refused for that driver.
            bool isWrite = false;

            try
            {
                // A null or empty name is rejected before any lookup, so nothing further runs on a
                // missing name.
                if (string.IsNullOrEmpty(docName))
                {
                    message = string.Format(StringTable.TordaLin_InvalidParameter, "DorvaRex.SetTriggerOnWrite");
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Normal, Kernel.Messages.RuntimeSource.DriverUtilities, message);
                    return false;
                }

                // The name is passed by ref, so every later lookup and the saved document use the
                // normalized name.
                NormalizeSeparators(ref docName);
                serverType = GetDriverServerType(type);

                // Only ServerType.Driver continues past this switch; every other server type,
                // including ones not listed here, logs and returns false.
                switch (serverType)
                {
                    case ServerType.OpcHdaClient:
                        message = string.Format(StringTable.TordaLin_SetReadWrite_InvalidProperty, "DorvaRex.SetTriggerOnWrite", "Trigger", "OPC HDA Client");
                        RuntimeLogger.Log(LogLevel.MessageSeverity.Normal, Kernel.Messages.RuntimeSource.DriverUtilities, message);
                        return false;
                    case ServerType.OpcDaClient:
                        message = string.Format(StringTable.TordaLin_SetReadWrite_InvalidProperty, "DorvaRex.SetTriggerOnWrite", "Trigger", "OPC DA Client");
                        RuntimeLogger.Log(LogLevel.MessageSeverity.Normal, Kernel.Messages.RuntimeSource.DriverUtilities, message);
                        return false;
                    case ServerType.OpcUaClient:
                        message = string.Format(StringTable.TordaLin_SetReadWrite_InvalidProperty, "DorvaRex.SetTriggerOnWrite", "Trigger", "OPC UA Client");
                        RuntimeLogger.Log(LogLevel.MessageSeverity.Normal, Kernel.Messages.RuntimeSource.DriverUtilities, message);
                        return false;
                    case ServerType.Database:
                        message = string.Format(StringTable.TordaLin_SetReadWrite_InvalidProperty, "DorvaRex.SetTriggerOnWrite", "Trigger", "Database");
                        RuntimeLogger.Log(LogLevel.MessageSeverity.Normal, Kernel.Messages.RuntimeSource.DriverUtilities, message);
                        return false;
                    case ServerType.Driver:
                        // Resolves the raw type to a display name and fills obj. An empty result
                        // means the type is unknown.
                        objType = GetDriverDisplayName(type, out obj);

                        if (string.IsNullOrEmpty(objType))
                        {
                            message = string.Format(StringTable.TordaLin_No_Type, "DorvaRex.SetTriggerOnWrite", type);
                            RuntimeLogger.Log(LogLevel.MessageSeverity.Normal, Kernel.Messages.RuntimeSource.DriverUtilities, message);
                            return false;
                        }

                        // The comparison is exact and case-sensitive, so a name such as
                        // "modbus-fc23" would not be refused here.
                        if (objType == "Modbus-FC23")
                            isWrite = true;
                        else if (objType == "TxRx")
                            isWrite = true;
                        else if (objType == "WebApi")
                            isWrite = true;

                        if (isWrite)
                        {
                            message = string.Format(StringTable.TordaLin_SetReadWrite_InvalidProperty, "DorvaRex.SetTriggerOnWrite", "Trigger", objType);
                            RuntimeLogger.Log(LogLevel.MessageSeverity.Normal, Kernel.Messages.RuntimeSource.DriverUtilities, message);
                            return false;
                        }

                        // From here on the display name replaces the caller's type. The path
                        // lookup, the document lookup and the event all receive it.
                        type = objType;
                        break;
                    default:
                        message = string.Format(StringTable.TordaLin_InvalidParameter, "DorvaRex.SetTriggerOnWrite");
                        RuntimeLogger.Log(LogLevel.MessageSeverity.Normal, Kernel.Messages.RuntimeSource.DriverUtilities, message);
                        return false;
                }

                // The path is used only in the log messages below.
                path = GetDriverFilePath(docName, type);
                document = GetDriverDocument(docName, type);

                if (document == null)
                {
                    message = string.Format(StringTable.TordaLin_DocumentNotFound, "DorvaRex.SetTriggerOnWrite", path);
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Normal, Kernel.Messages.RuntimeSource.DriverUtilities, message);
                    return false;
                }

                // A null tag is treated as empty, so the comparison and assignment below never see
                // null from the caller.
                if (tag == null)
                    tag = string.Empty;

                isTriggerWrite = document.IsTriggerWrite;
                triggerWrite = document.TriggerWrite;

                // A repeat request is refused without saving, and the case of the tag is ignored.
                // Example: if the trigger is enabled on "Pump1", enabling it again with "PUMP1"
                // logs "already defined" and returns false. If document.TriggerWrite is null,
                // ToUpper throws and the catch returns false.
                if (enable == isTriggerWrite && triggerWrite.ToUpper() == tag.ToUpper())
                {
                    message = string.Format(StringTable.TordaLin_ValueAlreadyDefined, "DorvaRex.SetTriggerOnWrite", "Trigger", path);
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Normal, Kernel.Messages.RuntimeSource.DriverUtilities, message);
                    return false;
                }

                // The flag is set before the tag so that both branches share one assignment.
                document.IsTriggerWrite = enable;

                if (enable)
                {
                    document.TriggerWrite = tag;
                }
                else
                {
                    // When the trigger is disabled, the event reports the tag that was removed
                    // rather than the caller's argument.
                    tag = triggerWrite;
                    document.TriggerWrite = string.Empty;
                    message = string.Format(StringTable.TordaLin_SetReadWritePropertyToFalse, "Trigger", "Tag", "DorvaRex.SetTriggerOnWrite", "string.Empty");
                    RuntimeLogger.Log(LogLevel.MessageSeverity.MemoryError, Kernel.Messages.RuntimeSource.DriverUtilities, message);
                }

                // Saving comes before the event, so subscribers see the document already
                // persisted. If Save throws, no event is raised.
                document.Save();

                fileName = GetDocumentFileName(document);
                // The null-conditional call makes having no subscribers harmless. The file name
                // comes from the saved document, not from docName.
                UpdateReadWriteEvent?.Invoke(fileName, type, false, enable, true, tag);

                message = string.Format(StringTable.TordaLin_SetReadWrite_Debug, "DorvaRex.SetTriggerOnWrite", "Trigger", path);
                RuntimeLogger.Log(LogLevel.MessageSeverity.SystemMessages, Kernel.Messages.RuntimeSource.DriverUtilities, message);

                return true;
            }
            catch (Exception error)
            {
                // All failures, including ones from lookups and Save, are logged here and turned
                // into false instead of propagating.
                message = string.Format(StringTable.TordaLin_Exception, "DorvaRex.SetTriggerOnWrite", error.Message);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Normal, Kernel.Messages.RuntimeSource.DriverUtilities, message);
                return false;
            }
        }
    }
}
