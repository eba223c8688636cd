/*
 * Serves HTTP endpoints through which a web page, identified by a page GUID, subscribes to tag
 * properties, polls for changed values and removed tags, drains its queued alarm and event items,
 * and looks up a tag's type. Each request finds the page's viewer with WebApiServer.GetWebViewer.
 * Subscribing passes true, while the polling calls pass false and return empty results when no
 * viewer is found. Subscribing also records per-document item keys on the viewer, and CheckData
 * later reads from that same viewer.
 */
using Kernel;
using Kernel.Engine;
using Microsoft.AspNetCore.Mvc;
using ServiceCommonTypes;
using ServiceCommonTypes.Tags;
using System;
using System.Collections.Generic;
using System.Linq;
using WebAppServerApi.Classes;
using WebAppServerApi.Helpers;
using WebAppServerApi.Models;
using Kernel.Tag;
using GrpcService.Services;

namespace WebAppServerApi.Controllers
{
    [ApiController]
    [Route("[controller]")]
    public partial class TagController : ControllerBase
    {
        private static EngineInfo engineInfo;
        private static GetAlarmHistoryHandlerItems getAlarmHistoryHandlerItems;
        private static GetOldestEventHandler getOldestEventHandler;
        private static GetEventsHandler getEventsHandler;
        private static GetTagHistoryHandler getTagHistoryHandler;
        private static GetTagsHistoryHandler getTagsHistoryHandler;

        #region Subscribe/Unsubscribe
        [HttpPost("subscribeWithType")]
        public string SubscribeWithType([FromBody] SubscribeModel model)
        {
            // Tags and properties are paired by index, so the two arrays must have the same
            // length.
            var tags = JsonHelper.ConvertToStringArray(model.tags);
            var properties = JsonHelper.ConvertToIntArray(model.properties);
            ChangedItemWithType[] values = null;
            // String literals are interned, so every call locks the same object and subscriptions
            // from all pages run one at a time.
            var locker = "SUBSCRIBING_LOCK";
            lock (locker)
            {
                var web = WebApiServer.GetWebViewer(model.pageGuid, true);
                if (web != null)
                {
                    // At least one tag is needed. A length mismatch returns null instead of JSON,
                    // and nothing is subscribed.
                    if (tags.Length >= 1 && (tags.Length == properties.Length))
                    {
                        values = TagHelper.SubscribeTags(tags, properties, model.pageGuid, ref web);

                        if (!string.IsNullOrEmpty(model.DocumentName))
                        {
                            for (int i = 0; i < tags.Length; i++)
                            {
                                var tagName = tags[i];
                                var prop = properties[i];

                                // The key keeps only the text after the last slash and is
                                // uppercased. For example, tag "Area/Pump1" with property 3 gives
                                // "Area/Pump1;3", then "Pump1;3", then "PUMP1;3".
                                var item = $"{tagName};{prop}";

                                if (item.Contains('/'))
                                    item = item.Substring(item.LastIndexOf('/') + 1);

                                item = item.ToUpper();

                                // Each document name maps to its own set of keys. A key already
                                // recorded for that document is not added again.
                                if (web.ItemsSubscribeByDoc.ContainsKey(model.DocumentName))
                                {
                                    if (!web.ItemsSubscribeByDoc[model.DocumentName].Contains(item))
                                    {
                                        web.ItemsSubscribeByDoc[model.DocumentName].Add(item);
                                    }
                                }
                                else
                                {
                                    var hs = new HashSet<string> { item };
                                    web.ItemsSubscribeByDoc.Add(model.DocumentName, hs);
                                }
                            }
                        }
                    }
                    else
                    {
                        return null;
                    }
                }

                // When no viewer is found, values is still null, so the serialized null is
                // returned.
                return JsonHelper.ConvertToJsonString(values);
            }
        }
        
        [HttpPost("unsubscribe")]
        public void Unsubscribe([FromBody] SubscribeModel model)
        {
            WebApiServer.Unsubscribe(model.pageGuid);
        }

        [HttpPost("UnsubscribeProperties")]
        public void UnsubscribeProperties([FromBody] SubscribeModel model)
        {
            var tags = JsonHelper.ConvertToStringArray(model.tags);
            WebApiServer.UnsubscribeProperties(model.pageGuid, tags);
        }
        #endregion

        #region Check Data
        [HttpGet("CheckData")]
        public string CheckDataController(string pageGuid, string graphicName)
        {
            return CheckDataExecutor(pageGuid, graphicName);
        }

        /// <summary>
        /// The POST form passes the screen path. The GET form above relies on the default path "/".
        /// </summary>
        [HttpPost("CheckData")]
        public string CheckDataController([FromBody] SubscribeModel model)
        {
            return CheckDataExecutor(model.pageGuid, model.DocumentName, model.screenPath);
        }

        private string CheckDataExecutor(string pageGuid, string graphicName, string path = "/")
        {
            var item = new CheckDataWebItem();
            // With no viewer, the empty CheckDataWebItem is serialized as it is.
            var web = WebApiServer.GetWebViewer(pageGuid, false);
            if (web != null)
            {
                item.RemovedTags = TagHelper.CheckRemovedTags(web);
                item.ChangedItems = TagHelper.CheckDataWithType(web, graphicName, path);
                item.NeedsReload = TagHelper.CheckNeedsReload(web, graphicName);
            }

            return JsonHelper.ConvertToJsonString(item);
        }
#endregion

#region Check Events
        [HttpGet("checkEvents/{pageGuid}")]
        public string CheckEvents(string pageGuid)
        {
            var res = new List<AlarmEventHistItem>();
            try
            {
                var web = WebApiServer.GetWebViewer(pageGuid, false);
                if (web != null)
                {
                    // The count check skips taking the lock when nothing is queued.
                    if (web.EventItems.Count > 0)
                    {
                        var events_q = web.EventItems;
                        // Sorting, copying and clearing all happen under one lock on the queue, so
                        // the returned list holds exactly the items that are removed.
                        lock (events_q)
                        {
                            // Newest first by OrderTime. Any exception in this block, including a
                            // failed cast, is swallowed, and the response is then an empty JSON
                            // list.
                            var list = web.EventItems.Cast<AlarmEventHistItem>().OrderByDescending(alarm => alarm.OrderTime);
                            res = list.ToList();
                            web.EventItems.Clear();
                        }
                    }
                }
            }
            catch
            {
            }

            return JsonHelper.ConvertToJsonString(res);
        }

#endregion

#region HelpMethods
        [HttpGet("getTagType/{tagName}")]
        public string GetTagType(string tagName) => TagManager.GetTagType(tagName, true);
        #endregion
    }
}
