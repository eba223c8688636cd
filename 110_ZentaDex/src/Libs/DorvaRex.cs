/*
 * Exposes driver-document operations as script-callable static functions: create and delete, tag
 * add and remove, read and write triggers, refresh time, headers, tag integration and item
 * browsing. Most methods read RuntimeConfiguration.Program.IsRemote on each call. When it is set
 * they pass their arguments unchanged to DriversClientHelper; otherwise they pass them to
 * DriverUtil and return its result as is. The single-tag overloads check their tag argument first,
 * wrap it in a collection and call the collection overload. OpenTagIntegration and BrowseItem
 * instead check IsViewer and use DriverUtil only. The class holds no state, so calls can come in
 * any order.
 */
using ConfigSuite;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using DriverEditor.Util;
using Kernel.AppClient;
using Kernel.Helpers;
using Kernel.Messages;
using System.Collections.Generic;

namespace ZentaDex.Libs
{
    /// <summary>
    /// Abstract, with only static members, so it is never instantiated. Each PhiFunctionComments
    /// attribute carries a signature text and a key string.
    /// </summary>
    [PhiSystemLibrary]
    public abstract class DorvaRex
    {
        #region Methods

        /// <summary>
        /// Passes an empty string as the channel name, so Create(d, t, c) behaves exactly like
        /// Create("", d, t, c) on the overload below.
        /// </summary>
        [PhiFunctionComments("bool Create(string docName, string type, Dictionary<string, string> configurations)", "ZentaDex_RENRIVANDrivers_Create")]
        public static bool Create(string docName, string type, Dictionary<string, string> configurations)
        {
            // The flag is read on every call, so the backend can differ between calls if the
            // program's remote state changes.
            if (RuntimeConfiguration.Program.IsRemote)
                return DriversClientHelper.Create("", docName, type, configurations);
            else
                return DriverUtil.Create("", docName, type, configurations);
        }

        [PhiFunctionComments("bool Create(string channelName, string docName, string type, Dictionary<string, string> configurations)", "SVFunctionLibrary_RENRIVANDrivers_Create1")]
        public static bool Create(string channelName, string docName, string type, Dictionary<string, string> configurations)
        {
            if (RuntimeConfiguration.Program.IsRemote)
                return DriversClientHelper.Create(channelName, docName, type, configurations);
            else
                return DriverUtil.Create(channelName, docName, type, configurations);
        }

        /// <summary>
        /// Applies no argument checks of its own; null or empty names go straight to the chosen
        /// backend.
        /// </summary>
        [PhiFunctionComments("bool Delete(string docName, string type)", "ZentaDex_RENRIVANDrivers_Delete")]
        public static bool Delete(string docName, string type)
        {
            if (RuntimeConfiguration.Program.IsRemote)
                return DriversClientHelper.Delete(docName, type);
            else
                return DriverUtil.Delete(docName, type);
        }

        /// <summary>
        /// A null or empty tagName, or null configurations, logs a CriticalError naming
        /// "DorvaRex.AppendTags" and returns false without reaching either backend; docName and
        /// type are not checked.
        /// </summary>
        [PhiFunctionComments("bool AppendTags(string docName, string type, string tagName, Dictionary<string, string> configurations)", "ZentaDex_RENRIVANDrivers_AppendTags")]
        public static bool AppendTags(string docName, string type, string tagName, Dictionary<string, string> configurations)
        {
            if (string.IsNullOrEmpty(tagName) || configurations == null)
            {
                string msg = string.Format(StringTable.TordaLin_InvalidParameter, "DorvaRex.AppendTags");
                RuntimeLogger.Log(LogLevel.MessageSeverity.CriticalError, RuntimeSource.Driver, msg);
                return false;
            }

            // For example, tag "Tag1" with settings {a:1} becomes {"Tag1": {a:1}}, the same shape
            // a caller would pass to the bulk overload.
            Dictionary<string, Dictionary<string, string>> configs = new Dictionary<string, Dictionary<string, string>>(){ { tagName, configurations} };
            return AppendTags(docName, type, configs);
        }

        /// <summary>
        /// Both branches pass the same fixed false as the last argument, so script callers have no
        /// way to set it.
        /// </summary>
        [PhiFunctionComments("bool AppendTags(string docName, string type, Dictionary<string, Dictionary<string, string>> configurations)", "ZentaDex_RENRIVANDrivers_AppendTags1")]
        public static bool AppendTags(string docName, string type, Dictionary<string, Dictionary<string, string>> configurations)
        {
            if (RuntimeConfiguration.Program.IsRemote)
                return DriversClientHelper.AppendTags(docName, type, configurations, false);
            else
                return DriverUtil.AppendTags(docName, type, configurations, false);
        }

        /// <summary>
        /// Only tagName is validated. An empty name logs and returns false, matching AppendTags.
        /// </summary>
        [PhiFunctionComments("bool RemoveTags(string docName, string type, string tagName)", "ZentaDex_RENRIVANDrivers_RemoveTags")]
        public static bool RemoveTags(string docName, string type, string tagName)
        {
            if (string.IsNullOrEmpty(tagName))
            {
                string msg = string.Format(StringTable.TordaLin_InvalidParameter, "DorvaRex.RemoveTags");
                RuntimeLogger.Log(LogLevel.MessageSeverity.CriticalError, RuntimeSource.Driver, msg);
                return false;
            }

            List<string> tags = new List<string>() { tagName };
            return RemoveTags(docName, type, tags);
        }

        /// <summary>
        /// Unlike the single-tag overload, this one does no checks, so a null or empty list goes
        /// straight to the backend.
        /// </summary>
        [PhiFunctionComments("bool RemoveTags(string docName, string type, List<string> tags)", "ZentaDex_RENRIVANDrivers_RemoveTags1")]
        public static bool RemoveTags(string docName, string type, List<string> tags)
        {
            if (RuntimeConfiguration.Program.IsRemote)
                return DriversClientHelper.RemoveTags(docName, type, tags);
            else
                return DriverUtil.RemoveTags(docName, type, tags);
        }

        [PhiFunctionComments("bool SetTriggerOnRead(string docName, string type, bool enable, string tag)", "ZentaDex_RENRIVANDrivers_SetTriggerOnRead")]
        public static bool SetTriggerOnRead(string docName, string type, bool enable, string tag)
        {
            if (RuntimeConfiguration.Program.IsRemote)
                return DriversClientHelper.SetTriggerOnRead(docName, type, enable, tag);
            else
                return DriverUtil.SetTriggerOnRead(docName, type, enable, tag);
        }

        /// <summary>
        /// The time value is forwarded with no range or sign check here.
        /// </summary>
        [PhiFunctionComments("bool SetRefreshTimeOnRead(string docName, string type, bool enable, int time)", "ZentaDex_RENRIVANDrivers_SetRefreshTimeOnRead")]
        public static bool SetRefreshTimeOnRead(string docName, string type, bool enable, int time)
        {
            if (RuntimeConfiguration.Program.IsRemote)
                return DriversClientHelper.SetRefreshTimeOnRead(docName, type, enable, time);
            else
                return DriverUtil.SetRefreshTimeOnRead(docName, type, enable, time);
        }

        [PhiFunctionComments("bool SetTriggerOnWrite(string docName, string type, bool enable, string tag)", "ZentaDex_RENRIVANDrivers_SetTriggerOnWrite")]
        public static bool SetTriggerOnWrite(string docName, string type, bool enable, string tag)
        {
            if (RuntimeConfiguration.Program.IsRemote)
                return DriversClientHelper.SetTriggerOnWrite(docName, type, enable, tag);
            else
                return DriverUtil.SetTriggerOnWrite(docName, type, enable, tag);
        }

        [PhiFunctionComments("bool SetTagChangedOnWrite(string docName, string type, bool enable)", "ZentaDex_RENRIVANDrivers_SetTagChangedOnWrite")]
        public static bool SetTagChangedOnWrite(string docName, string type, bool enable)
        {
            if (RuntimeConfiguration.Program.IsRemote)
                return DriversClientHelper.SetTagChangedOnWrite(docName, type, enable);
            else
                return DriverUtil.SetTagChangedOnWrite(docName, type, enable);
        }

        /// <summary>
        /// Any null or empty list comes from the backend; nothing is filtered or copied here.
        /// </summary>
        [PhiFunctionComments("List<string> GetDriverHeader(string docName, string type)", "ZentaDex_RENRIVANDrivers_GetDriverHeader")]
        public static List<string> GetDriverHeader(string docName, string type)
        {
            if (RuntimeConfiguration.Program.IsRemote)
                return DriversClientHelper.GetDriverHeader(docName, type);
            else
                return DriverUtil.GetDriverHeader(docName, type);
        }

        [PhiFunctionComments("List<string> GetDriverTagsList(string docName, string type)", "ZentaDex_RENRIVANDrivers_GetDriverTagsList")]
        public static List<string> GetDriverTagsList(string docName, string type)
        {
            if (RuntimeConfiguration.Program.IsRemote)
                return DriversClientHelper.GetDriverTagsList(docName, type);
            else
                return DriverUtil.GetDriverTagsList(docName, type);
        }

        /// <summary>
        /// Set driver's header.
        /// </summary>
        [PhiFunctionComments("int SetDriverHeaders(string document, string type, Dictionary<string, string> dic)", "ZentaDex_RENRIVANDrivers_SetDriverHeaders")]
        public static int SetDriverHeaders(string document, string type, Dictionary<string, string> dic)
        {
            // The local call adds a true argument that the remote helper call lacks, so the two
            // paths take different argument lists for the same script call.
            if (RuntimeConfiguration.Program.IsRemote)
                return DriversClientHelper.SetDriverHeaders(document, type, dic);
            else
                return DriverUtil.SetDriverHeaders(document, type, dic, true);
        }

        /// <summary>
        /// The attribute's signature names the first parameter documentPath, while the method names
        /// it docName; the argument is positional, so calls are unaffected.
        /// </summary>
        [PhiFunctionComments("int OpenTagIntegration(string documentPath, string type)", "ZentaDex_DorvaRex_OpenTagIntegration")]
		public static int OpenTagIntegration(string docName, string type)
        {
            // Only the viewer branch returns DriverUtil's result directly; every other program
            // type falls through to the fixed return below.
            if (RuntimeConfiguration.Program.IsViewer)
            {
                return DriverUtil.OpenTagIntegration(docName, type);
            }
            else
            {
                // Logs the ViewerOnly message and does not return here; control continues to the
                // return 4 that follows.
                RuntimeLogger.Log(LogLevel.MessageSeverity.CriticalError, RuntimeSource.Driver, StringTable.OpenTagIntegration_ViewerOnly);
            }

            // Reached only from the non-viewer branch. The value matches BrowseItem's non-viewer
            // result, so script callers can test both functions the same way.
            return 4;
        }

        /// <summary>
        /// Opens the driver document's item browser on item. Like OpenTagIntegration it works only
        /// in the viewer (elsewhere it logs and returns 4); 3 when the document is not found, 0
        /// once browsed, -1 on an exception.
        /// </summary>
        [PhiFunctionComments("int BrowseItem(string docName, string type, string item)", "ZentaDex_RENRIVANDrivers_BrowseItem")]
        public static int BrowseItem(string docName, string type, string item)
        {
            if (!RuntimeConfiguration.Program.IsViewer)
            {
                RuntimeLogger.Log(LogLevel.MessageSeverity.CriticalError, RuntimeSource.Driver, StringTable.OpenTagIntegration_ViewerOnly);
                return 4;
            }
            try
            {
                // Both the lookup and the browse call sit inside the try, so an exception from
                // either becomes -1.
                var doc = DriverUtil.GetDriverDocument(docName, type);
                if (doc == null)
                    return 3;
                // Passes null as the first argument.
                doc.BrowseItem(null, item);
                return 0;
            }
            catch (System.Exception ex)
            {
                // Logged at Error rather than CriticalError, unlike the viewer-only and
                // invalid-parameter paths.
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Driver, ex);
                return -1;
            }
        }
		
        #endregion

    }

}
