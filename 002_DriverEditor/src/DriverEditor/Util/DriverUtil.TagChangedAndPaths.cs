/*
 * Switches a driver document's tag-changed-on-write flag and checks path strings.
 * SetTagChangedOnWrite first normalizes the document name's separators. It then rejects every
 * server type except Driver, and rejects three driver display names. Next it loads the document
 * and changes and saves IsTagChanged only when the value differs, then raises UpdateReadWriteEvent
 * and logs. Every failure, including a thrown exception, is logged and reported as a false return.
 * IsPathValid checks either a single name or each separator-delimited entry against a syntax regex
 * and a no-leading-digit rule; the reserved-word check applies only to the whole name or the last
 * entry.
 */
using ConfigSuite;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using Kernel;
using Kernel.AppClient;
using Kernel.Helpers;
using Kernel.Helpers.Drivers;
using Kernel.Messages;
using System;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace DriverEditor.Util
{
    public abstract partial class DriverUtil
    {
        #region Document Functions
        /// <summary>
        /// Returns true only when the flag was actually changed and saved; asking for the value
        /// already stored counts as a failure and returns false.
        /// </summary>
        public static bool SetTagChangedOnWrite(string docName, string type, bool enable)
        {
            bool bRet = false;
            string strDebugInfo;
            string strUpdateReadWrite;

            try
            {
                // A null or empty name is rejected before any normalization or lookup, since both
                // need a real string.
                if (string.IsNullOrEmpty(docName))
                {
                    strDebugInfo = string.Format(StringTable.TordaLin_InvalidParameter, "DorvaRex.SetTagChangedOnWrite");
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.DriversPlugin, strDebugInfo);
                    return bRet;
                }

                // Runs before the path and document lookups, so callers may pass either '/' or '\'
                // separators.
                NormalizeSeparators(ref docName);

                var serverType = GetDriverServerType(type);

                // Only ServerType.Driver falls through; the database and OPC client types are
                // logged as not supporting TagChanged, and any other value is logged as an invalid
                // parameter.
                switch (serverType)
                {
                    case ServerType.Database:
                        strDebugInfo = string.Format(StringTable.TordaLin_SetReadWrite_InvalidProperty,
                            "DorvaRex.SetTagChangedOnWrite", "TagChanged", "Database");
                        RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.DriversPlugin, strDebugInfo);
                        return false;
                    case ServerType.OPCHDAClient:
                        strDebugInfo = string.Format(StringTable.TordaLin_SetReadWrite_InvalidProperty,
                            "DorvaRex.SetTagChangedOnWrite", "TagChanged", "OPC HDA Client");
                        RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.DriversPlugin, strDebugInfo);
                        return false;
                    case ServerType.OPCUAClient:
                        strDebugInfo = string.Format(StringTable.TordaLin_SetReadWrite_InvalidProperty,
                            "DorvaRex.SetTagChangedOnWrite", "TagChanged", "OPC UA Client");
                        RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.DriversPlugin, strDebugInfo);
                        return false;
                    case ServerType.OPCDAClient:
                        strDebugInfo = string.Format(StringTable.TordaLin_SetReadWrite_InvalidProperty,
                            "DorvaRex.SetTagChangedOnWrite", "TagChanged", "OPC DA Client");
                        RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.DriversPlugin, strDebugInfo);
                        return false;
                    case ServerType.Driver:
                        break;
                    default:
                        strDebugInfo = string.Format(StringTable.TordaLin_InvalidParameter, "DorvaRex.SetTagChangedOnWrite");
                        RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.DriversPlugin, strDebugInfo);
                        return false;
                }

                JObject jobj;
                string strClient = GetDriverDisplayName(type, out jobj);
                // An empty display name means the type could not be resolved, so there is no
                // document to look up.
                if (string.IsNullOrEmpty(strClient))
                {
                    strDebugInfo = string.Format(StringTable.TordaLin_No_Type, "DorvaRex.SetTagChangedOnWrite", type);
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.DriversPlugin, strDebugInfo);
                    return bRet;
                }

                // These drivers pass the server-type check but are still refused the TagChanged
                // property, using the same log message as the non-driver types.
                if (strClient == "WebApi" || strClient == "TxRx" || strClient == "Modbus-FC23")
                {
                    strDebugInfo = string.Format(StringTable.TordaLin_SetReadWrite_InvalidProperty,
                        "DorvaRex.SetTagChangedOnWrite", "TagChanged", strClient);
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.DriversPlugin, strDebugInfo);
                    return bRet;
                }

                // From here on the display name replaces the caller's type, so the path, the
                // document lookup and the event all use it.
                type = strClient;

                // This path is used only in log messages; the document itself comes from
                // GetDriverDocument.
                strUpdateReadWrite = GetDriverFilePath(docName, type);
                DriverDocument doc = GetDriverDocument(docName, type);

                if (doc == null)
                {
                    strDebugInfo = string.Format(StringTable.TordaLin_DocumentNotFound, "DorvaRex.SetTagChangedOnWrite", strUpdateReadWrite);
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.DriversPlugin, strDebugInfo);
                    return bRet;
                }

                var bIsTagChanged = doc.IsTagChanged;

                // Example: enable = true while doc.IsTagChanged is already true leads to an error
                // log, no save, no event and a false return.
                if (enable == bIsTagChanged)
                {
                    strDebugInfo = string.Format(StringTable.TordaLin_ValueAlreadyDefined, "DorvaRex.SetTagChangedOnWrite",
                        "TagChanged", strUpdateReadWrite);
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.DriversPlugin, strDebugInfo);
                    return bRet;
                }

                doc.IsTagChanged = enable;
                // Saving happens before the event is raised, so handlers run after the new value
                // has been saved.
                doc.Save();

                string strFileName = GetDocumentFileName(doc);

                // Copying the delegate to a local keeps the null check and the call on the same
                // instance, even if subscribers change in between.
                var handler = UpdateReadWriteEvent;

                if (handler != null)
                {
                    // The requested value goes in the fourth argument; the other flags are passed
                    // as false and the text as empty.
                    handler(strFileName, type, false, enable, false, string.Empty);
                }

                strDebugInfo = string.Format(StringTable.TordaLin_SetReadWrite_Debug, "DorvaRex.SetTagChangedOnWrite",
                    "TagChanged", strUpdateReadWrite);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Debug, RuntimeSource.DriversPlugin, strDebugInfo);

                bRet = true;
            }
            catch (Exception ex)
            {
                // Because the catch covers the Save and the event call, an exception thrown after
                // Save returns false even though the new value was already saved.
                strDebugInfo = string.Format(StringTable.TordaLin_Exception, "DorvaRex.SetTagChangedOnWrite", ex.Message);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.DriversPlugin, strDebugInfo);
            }

            return bRet;
        }
        #endregion
        #region Utils

        /// <summary>
        /// Replaces the separator that is not native. For example, on Windows "a/b" becomes "a\b",
        /// and on Unix "a\b" becomes "a/b".
        /// </summary>
        private static void NormalizeSeparators(ref string s)
        {
            char chr = System.IO.Path.DirectorySeparatorChar;

            if (chr == '\\')
                s = s.Replace('/', chr);
            else if (chr == '/')
                s = s.Replace('\\', chr);
        }

        /// <summary>
        /// The argument is cast to string at each use, so any non-string argument throws
        /// InvalidCastException.
        /// </summary>
        private static bool IsPathValid(object s)
        {
            // Windows path: c:\folder1\folder2\folder3\config.svc
            // Unix path: /opt/Project_A/Drivers/config.svc
            ReservedWords rw = new ReservedWords();
            char separator = System.IO.Path.DirectorySeparatorChar;

            // With no separator, the whole string is treated as one name and gets all three
            // checks, including the reserved-word check.
            if (!((string)s).Contains(separator))
            {
                if (!RegularExpressions.ValidPathSintax.IsMatch((string)s))
                    return false;

                if (!rw.IsValid((string)s, false))
                    return false;

                // Rejects a name whose first character parses as a digit, for example "1abc".
                if (int.TryParse(((string)s).AsSpan(0, 1), out _))
                    return false;

                return true;
            }

            // A trailing separator, as in "a\b\", would leave an empty last name, so the path is
            // rejected outright.
            if (((string)s).EndsWith(separator))
                return false;

            // A leading separator, as in a Unix absolute path, or a doubled separator would yield
            // empty entries; these are dropped so only real names are checked.
            string[] entries = ((string)s).Split(new[] { separator }, StringSplitOptions.RemoveEmptyEntries);

            // nCount always equals i + 1; comparing it with nEntries picks out the last entry, the
            // file name.
            int nEntries = entries.Length;
            int nCount = 0;

            for (int i = 0; i < entries.Length; i++)
            {
                string file = entries[i];

                nCount++;

                if (!RegularExpressions.ValidPathSintax.IsMatch(file))
                    return false;

                // Only the last entry is checked against reserved words. For example, in
                // "folder\config" only "config" is checked, while "folder" only gets the regex and
                // digit checks.
                if (nCount == nEntries && !rw.IsValid(file, false))
                    return false;

                // Every entry, including a leading drive part such as "c:", must also pass the
                // regex and must not start with a digit.
                if (int.TryParse(file.AsSpan(0, 1), out _))
                    return false;
            }

            return true;
        }

        #endregion
    }
}
