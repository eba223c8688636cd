/*
 * Sets or clears the TagChanged flag on a stored driver document, and checks whether a
 * separator-delimited document path is well formed. SetTagChangedOnWrite normalizes the document
 * name and resolves the server type. It turns away non-driver server types and three vendors,
 * loads the document and saves it only when the requested state differs. It then raises
 * UpdateReadWriteEvent. Each failure is logged as an error through RuntimeLogger and returned as
 * false instead of being thrown. IsValidDocumentPath applies a regex, a reserved-word check and a
 * no-leading-digit rule to each segment of a path.
 */
using System;
using System.IO;
using System.Linq;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using Kernel.Helpers;
using Kernel.Messages;
using Newtonsoft.Json.Linq;

namespace DriverEditor.Util
{
    public abstract partial class DriverUtil
    {
        public static bool SetTagChangedOnWrite(string docName, string type, bool enable)
        {
            string message;

            if (String.IsNullOrEmpty(docName))
            {
                message = string.Format(StringTable.TordaLin_InvalidParameter, "DorvaRex.SetTagChangedOnWrite");
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, message);

                return false;
            }

            try
            {
                // Normalizing here lets callers pass either '/' or '\\'. Because docName is not
                // passed by ref into this method, the caller's own string stays unchanged.
                NormalizePathSeparators(ref docName);

                string vendor;
                JObject jsonServer;
                ServerType serverType = GetDriverServerType(type);

                switch (serverType)
                {
                    case ServerType.OpcHDA:
                        message = string.Format(StringTable.TordaLin_SetReadWrite_InvalidProperty, "DorvaRex.SetTagChangedOnWrite", "TagChanged", "OPC HDA Client");
                        RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, message);
                        return false;
                    case ServerType.OpcDA:
                        message = string.Format(StringTable.TordaLin_SetReadWrite_InvalidProperty, "DorvaRex.SetTagChangedOnWrite", "TagChanged", "OPC DA Client");
                        RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, message);
                        return false;
                    case ServerType.OpcUA:
                        message = string.Format(StringTable.TordaLin_SetReadWrite_InvalidProperty, "DorvaRex.SetTagChangedOnWrite", "TagChanged", "OPC UA Client");
                        RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, message);
                        return false;
                    case ServerType.Database:
                        message = string.Format(StringTable.TordaLin_SetReadWrite_InvalidProperty, "DorvaRex.SetTagChangedOnWrite", "TagChanged", "Database");
                        RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, message);
                        return false;
                    case ServerType.Driver:
                        vendor = GetDriverVendor(type, out jsonServer);

                        if (string.IsNullOrEmpty(vendor))
                        {
                            message = string.Format(StringTable.TordaLin_No_Type, "DorvaRex.SetTagChangedOnWrite", type);
                            RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, message);
                            return false;
                        }

                        // These three vendors are refused with the same invalid-property message
                        // used for the non-driver server types above.
                        if (vendor == "Modbus-FC23" || vendor == "TxRx" || vendor == "WebApi")
                        {
                            message = string.Format(StringTable.TordaLin_SetReadWrite_InvalidProperty, "DorvaRex.SetTagChangedOnWrite", "TagChanged", vendor);
                            RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, message);
                            return false;
                        }

                        // From here on, the vendor name stands in for the original type string in
                        // the file path, the document lookup and the event.
                        type = vendor;
                        break;
                    default:
                        message = string.Format(StringTable.TordaLin_InvalidParameter, "DorvaRex.SetTagChangedOnWrite");
                        RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, message);
                        return false;
                }

                // The path is built before the lookup so that it can appear in the not-found
                // message.
                string driverFilePath = GetDriverFilePath(docName, type);
                DriverDocument doc = GetDriverDocument(docName, type);

                if (doc == null)
                {
                    message = string.Format(StringTable.TordaLin_DocumentNotFound, "DorvaRex.SetTagChangedOnWrite", driverFilePath);
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, message);

                    return false;
                }

                // Only a real change is saved. Asking for the state the document already has logs
                // ValueAlreadyDefined and returns false, with no save and no event. For example,
                // enabling twice returns true and then false.
                bool oldState = doc.IsTagChanged;

                if (oldState && !enable)
                {
                    doc.IsTagChanged = enable;
                    doc.Save();
                }
                else if (enable && !oldState)
                {
                    doc.IsTagChanged = enable;
                    doc.Save();
                }
                else
                {
                    message = string.Format(StringTable.TordaLin_ValueAlreadyDefined, "DorvaRex.SetTagChangedOnWrite", "TagChanged", driverFilePath);
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, message);

                    return false;
                }

                // This runs only after a successful save, so listeners hear about persisted
                // changes only. The null-conditional invoke means an event with no subscribers is
                // skipped.
                string documentPath = GetPathAfterFirstSegment(doc);

                UpdateReadWriteEvent?.Invoke(documentPath, type, false, enable, false, "");

                message = string.Format(StringTable.TordaLin_SetReadWrite_Debug, "DorvaRex.SetTagChangedOnWrite", "TagChanged", driverFilePath);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Debug, RuntimeSource.System, message);

                return true;
            }
            catch (Exception ex)
            {
                // Any exception from the lookups, Save or the event handlers is logged with its
                // message and becomes a false result.
                message = string.Format(StringTable.TordaLin_Exception, "DorvaRex.SetTagChangedOnWrite", ex.Message);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, message);
                return false;
            }
        }

        /// <summary>
        /// Only the separator that is foreign to the platform is rewritten. For example, "Area/Doc"
        /// becomes "Area\\Doc" on Windows and "Area\\Doc" becomes "Area/Doc" where the separator is
        /// '/'.
        /// </summary>
        private static void NormalizePathSeparators(ref string d)
        {
            char opsis = Path.DirectorySeparatorChar;

            if (opsis == '/')
            {
                d = d.Replace('\\', opsis);
            }
            else if (opsis == '\\')
            {
                d = d.Replace('/', opsis);
            }
        }

        /// <summary>
        /// The argument is cast to string at each use, so a non-string object throws
        /// InvalidCastException, and null throws when Contains is called.
        /// </summary>
        private static bool IsValidDocumentPath(object d)
        {
            ReservedWords reservedWords = new ReservedWords();
            char sep = Path.DirectorySeparatorChar;
            int i;

            if (((string)d).Contains(sep))
            {
                // A trailing separator means an empty final name, so a path such as "Area/" fails
                // here.
                if (((string)d).EndsWith(sep))
                    return false;

                string[] dirs = ((string)d).Split(sep);
                int dlen = dirs.Length;

                for (i = 0; i < dlen; i++)
                {
                    string dir = dirs[i];

                    if (!RegularExpressions.ValidPathSintax.IsMatch(dir))
                        return false;

                    // The reserved-word check runs only on the last segment, the document name.
                    // Folder segments face only the regex and the digit rule. For "Plant/Doc",
                    // "Plant" gets two checks and "Doc" gets all three.
                    if (i == dlen - 1 && !reservedWords.IsValid(dir, false))
                        return false;

                    // The first character alone is parsed as an integer, so a segment such as
                    // "1Pump" is rejected while "Pump1" passes.
                    if (int.TryParse(dir.AsSpan()[..1], out int _))
                        return false;
                }

                return true;
            }

            // With no separator present, the whole string is treated as a single name and given
            // the same three checks.
            if (!RegularExpressions.ValidPathSintax.IsMatch((string)d))
                return false;

            if (!reservedWords.IsValid((string)d, false))
                return false;

            if (int.TryParse(((string)d).AsSpan()[..1], out int _))
                return false;

            return true;
        }
    }
}
