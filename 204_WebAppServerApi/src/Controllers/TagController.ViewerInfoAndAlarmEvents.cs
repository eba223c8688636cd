/*
 * Serves POST endpoints on the partial TagController that return the caller's address or short
 * host name, list tag names, and return numeric tag limits as JSON strings. It also holds static
 * register and unregister helpers for the alarm-history, events and oldest-event handler events.
 * The address endpoints use the runtime "MachineIP" tag value in place of a localhost client
 * address. Each register helper calls its matching unregister helper before subscribing.
 */
using GrpcService.Services;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Primitives;
using System.Collections.Generic;
using System.Net;
using System.Text.Json;
using WebAppServerApi.Models;
using Kernel.Tag;
using System.Linq;
using System.Text.Json.Nodes;
using ServiceCommonTypes.Tag;
using Kernel.Diagnostic.Alarms;
using WebAppServerApi.Helper;
using SELLEREX.ServerApp;

namespace WebAppServerApi.Controllers
{
    public partial class TagController : ControllerBase
    {
        [HttpPost("GetViewerIP")]
        public string GetViewerIP()
        {
            string? strIP = WebApiServer.GetClientIp(Request);

            // A localhost client address is replaced by the "MachineIP" tag value when that tag
            // exists; otherwise the address from the request is returned as is.
            if (strIP.ToLower().Contains("localhost"))
            {
                ITag MachIP = TagManager.GetRuntimeTagFromTagName("MachineIP") as ITag;
                if (MachIP != null)
                    strIP = MachIP.Value.ValueString;
            }

            return strIP;
        }

        [HttpPost("GetHostName")]
        public string GetHostName()
        {
            string? strIP = WebApiServer.GetClientIp(Request);

            // Same localhost substitution as GetViewerIP, so the DNS lookup below runs on the
            // machine address rather than on a loopback name.
            if (strIP.ToLower().Contains("localhost"))
            {
                ITag MachIP = TagManager.GetRuntimeTagFromTagName("MachineIP") as ITag;
                if (MachIP != null)
                    strIP = MachIP.Value.ValueString;
            }

            IPHostEntry hostEntry;
            // Resolves the address to a name through DNS; an address without a name gives the
            // empty string.
            try
            {
                hostEntry = Dns.GetHostEntry(strIP.ToString());
            }
            catch (System.Net.Sockets.SocketException)
            {
                return "";
            }
            if (hostEntry != null)
            {
                // Keeps only the first label of a dotted name, so "pc01.corp.local" becomes
                // "pc01".
                if (hostEntry.HostName.Contains("."))
                    hostEntry.HostName = hostEntry.HostName.Substring(0, hostEntry.HostName.IndexOf("."));
                return hostEntry.HostName;
            }

            return "";
        }

        [HttpPost("GetITagsNames")]
        public List<string> GetITagsNames(TagModel model)
        {
            // Passes the model's tagName straight to TagManager and returns its list unchanged.
            return TagManager.GetITagsNames(model.tagName);
        }

        [HttpPost("GetTagsMinMax")]
        public List<string> GetTagsMinMax(TagModel model)
        {
            List<string> result = new List<string>();

            foreach (string tagName in model.tagsName)
            {
                // Tags that are missing or not numeric are skipped without notice, so the result
                // can be shorter than the input list.
                if (TagManager.GetRuntimeTagFromTagName(tagName) is ITagNumeric titag)
                {
                    // Each tag yields its own JSON string, such as
                    // {"name":"T1","min":"0","max":"100"}, not one combined array.
                    var plainObject = new JsonObject
                    {
                        { "name", tagName},
                        { "min", titag.MinValue.ValueString.Replace(",",".")},
                        { "max", titag.MaxValue.ValueString.Replace(",",".")},
                    };
                    result.Add(plainObject.ToJsonString());
                }
            }

            return result;
        }

        #region الارم های جدید

        /// <summary>
        /// register on Get history alarm
        /// </summary>
        /// <param name="handler">event handler</param>
        public static void RegisterOnGetAlarmHistoryEventItems(GetAlarmHistoryHandlerItems handler)
        {
            // The handler is unsubscribed before it is added again, so registering the same
            // handler twice leaves one subscription rather than two.
            if (OnGetAlarmHistoryEventItems is not null)
                UnregisterOnGetAlarmHistoryEventItems(handler);
            OnGetAlarmHistoryEventItems += handler;
        }

        /// <summary>
        /// unregister event
        /// </summary>
        /// <param name="handler">event handler</param>
        public static void UnregisterOnGetAlarmHistoryEventItems(GetAlarmHistoryHandlerItems handler)
        {
            // The invocation list is copied before the loop, so removing handlers inside the loop
            // does not change the array being walked. Each entry with the same method and target
            // triggers one `-=`, which clears every duplicate.
            var list = OnGetAlarmHistoryEventItems?.GetInvocationList();
            if (list == null) return;
            for (int i = 0; i < list.Length; i++)
            {
                var d = list[i];
                if (d.Method != handler.Method) continue;
                if (d.Target != handler.Target) continue;
                OnGetAlarmHistoryEventItems -= handler;
            }
        }

        #endregion

        #region  آلارم سیستمی و کاربری

        /// <summary>
        /// register on Get history system alarm
        /// </summary>
        /// <param name="handler">event handler</param>
        public static void RegisterOnGetEvents(GetEventsHandler handler)
        {
            if (OnGetEvents is not null)
                UnregisterOnGetEvents(handler);
            OnGetEvents += handler;
        }

        #endregion

        #region آخرین آلارم روی صفحه سیستم آلارم یا کاربر

        /// <summary>
        /// register on Get OldestEvent history system alarm
        /// </summary>
        /// <param name="handler">event handler</param>
        public static void RegisterOnGetOldestEvent(GetOldestEventHandler handler)
        {
            if (OnGetOldestEvent is not null)
                UnregisterOnGetOldestEvent(handler);
            OnGetOldestEvent += handler;
        }

        /// <summary>
        /// unregister event
        /// </summary>
        /// <param name="handler">event handler</param>
        public static void UnregisterOnGetOldestEvent(GetOldestEventHandler handler)
        {
            // With no subscribers there is nothing to remove. Otherwise each matching entry in the
            // copied list triggers one removal, as in the alarm-history helper.
            if (OnGetOldestEvent == null) return;
            var list = OnGetOldestEvent.GetInvocationList();
            for (int i = 0; i < list.Length; i++)
            {
                var d = list[i];
                if (d.Method != handler.Method) continue;
                if (d.Target != handler.Target) continue;
                OnGetOldestEvent -= handler;
            }
        }

        #endregion
    }
}
