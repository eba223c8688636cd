/*
 * ASP.NET Core API through which a browser page subscribes to tag values, polls for changes and
 * drains alarm events, with each page identified by a GUID that selects its web viewer object from
 * WebApiServer. The page first posts to subscribeWithType to register tag/property pairs, then
 * polls CheckData for removed tags, changed values and reload flags, and reads checkEvents for
 * queued events. Unsubscribe and UnsubscribeProperties release the subscriptions. Every result
 * goes back as a JSON string built by JsonHelper, and the web viewer holds the state shared
 * between calls.
 */
using System;
using Microsoft.AspNetCore.Mvc;
using System.Linq;
using System.Collections.Generic;
using System.Data;
using Microsoft.Extensions.Configuration;
using Kernel.Engine;
using System.Xml.Serialization;
using Kernel;
using System.Threading;
using GrpcService.Services;
using ConfigSuite;
using System.Net.NetworkInformation;
using Newtonsoft.Json;
using Microsoft.AspNetCore.Mvc.Infrastructure;
using ServiceCommonTypes.Tags;
using Kernel.Tag;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.StaticFiles;
using WebAppServerApi.Models;
using WebAppServerApi.Helpers;
using WebAppServerApi.Classes;

namespace WebAppServerApi.Controllers
{
    [ApiController]
    [Route("[controller]")]
    public partial class TagController : ControllerBase
    {
        /// <summary>
        /// Static, so the value outlives the controller instance that ASP.NET Core creates for each
        /// request.
        /// </summary>
        private static EngineInfo engineInfo;

        /// <summary>
        /// These handlers are static as well, so every request shares one instance of each.
        /// </summary>
        private static GetAlarmHistoryHandlerItems getAlarmHistoryHandlerItems;
        private static GetOldestEventHandler getOldestEventHandler;
        private static GetEventsHandler getEventsHandler;
        private static GetTagHistoryHandler getTagHistoryHandler;
        private static GetTagsHistoryHandler getTagsHistoryHandler;

        /// <summary>
        /// The runtime name of a tag the page sends ("@Folder/Tag", "Tag"): without '@' and folder,
        /// as the history and alarm engines key their tags.
        /// </summary>
        private static string GetRealName(string tagName)
        {
            // Substring(1) drops the first character of the formatted name, so it throws if
            // FormatName returns an empty string.
            return TagManager.FormatName(tagName).Substring(1);
        }

        [HttpPost("subscribeWithType")]
        public string SubscribeWithType([FromBody] SubscribeModel model)
        {
            var tags = JsonHelper.ConvertToStringArray(model.tags);
            var properties = JsonHelper.ConvertToIntArray(model.properties);
            ChangedItemWithType[]? changedItems = null;

            var threadSubscribing = false;
            // A string literal is interned, so every call locks the same object and subscriptions
            // from all pages run one at a time.
            var SUBSCRIBING_LOCK = "SUBSCRIBING_LOCK";

            try
            {
                // The ref flag records whether the lock was really taken, so the finally block
                // releases it only in that case.
                Monitor.Enter(SUBSCRIBING_LOCK, ref threadSubscribing);

                var webViewer = WebApiServer.GetWebViewer(model.pageGuid, true);

                if (webViewer != null)
                {
                    // An empty tag list, or tag and property lists of different lengths, skips
                    // subscribing, and the response is the JSON of a null result.
                    if (tags.Length >= 1)
                    {
                        if (tags.Length == properties.Length)
                        {
                            // The viewer is passed by ref, so the per-document bookkeeping below
                            // uses whatever viewer the helper leaves in the variable.
                            changedItems = TagHelper.SubscribeTags(tags, properties, model.pageGuid, ref webViewer);

                            if (!string.IsNullOrEmpty(model.DocumentName))
                            {
                                for (int i = 0; i < tags.Length; i++)
                                {
                                    var tag = tags[i];
                                    var property = properties[i];
                                    // Each item key is "tag;property" with any folder path removed
                                    // and the text upper-cased, e.g. "@Folder/Motor1" with
                                    // property 2 becomes "MOTOR1;2".
                                    var itemName = tag + ";" + property.ToString();

                                    if (itemName.Contains('/'))
                                        itemName = itemName.Substring(itemName.LastIndexOf('/') + 1);

                                    itemName = itemName.ToUpper();

                                    // Item keys are grouped by document name, and the set keeps
                                    // each key only once per document.
                                    if (!webViewer.ItemsSubscribeByDoc.ContainsKey(model.DocumentName))
                                    {
                                        var items = new HashSet<string> { itemName };

                                        webViewer.ItemsSubscribeByDoc.Add(model.DocumentName, items);
                                    }
                                    else
                                    {
                                        if (!webViewer.ItemsSubscribeByDoc[model.DocumentName].Contains(itemName))
                                            webViewer.ItemsSubscribeByDoc[model.DocumentName].Add(itemName);
                                    }
                                }
                            }
                        }
                    }

                }
            }
            finally
            {
                if (threadSubscribing)
                    Monitor.Exit(SUBSCRIBING_LOCK);
            }


            return JsonHelper.ConvertToJsonString(changedItems);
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

        [HttpGet("CheckData")]
        public string CheckDataController(string pageGuid, string graphicName)
        {
            // A GET carries no screen path, so the root path "/" is used.
            return CheckDataController(pageGuid, graphicName, "/");
        }

        [HttpPost("CheckData")]
        public string CheckDataController([FromBody] SubscribeModel model)
        {
            return CheckDataController(model.pageGuid, model.DocumentName, model.screenPath);
        }

        private string CheckDataController(string pageGuid, string grapicName, string screenPath = "/")
        {
            // If no viewer matches the GUID, the response is an empty CheckDataWebItem rather than
            // an error.
            var ChecDataWebItem = new CheckDataWebItem();
            var webViewer = WebApiServer.GetWebViewer(pageGuid, false);

            if (webViewer != null)
            {
                ChecDataWebItem.RemovedTags = TagHelper.CheckRemovedTags(webViewer);
                ChecDataWebItem.ChangedItems = TagHelper.CheckDataWithType(webViewer, grapicName, screenPath);
                ChecDataWebItem.NeedsReload = TagHelper.CheckNeedsReload(webViewer, grapicName);
            }

            return JsonHelper.ConvertToJsonString(ChecDataWebItem);
        }

        [HttpGet("checkEvents/{pageGuid}")]
        public string CheckEvents(string pageGuid)
        {
            List<AlarmEventHistItem> events = null;
            bool lockTaken = false;

            try
            {
                var webViewer = WebApiServer.GetWebViewer(pageGuid, false);

                if (webViewer != null)
                {
                    // The count is read before the lock is taken, so an empty queue returns
                    // without locking.
                    if (webViewer.EventItems.Count > 0)
                    {
                        var eventList = webViewer.EventItems;

                        try
                        {
                            // Locking the list keeps anyone else who locks it out while it is
                            // copied and cleared, so an event added in between is not lost.
                            Monitor.Enter(eventList, ref lockTaken);

                            // ordena por data
                            events = eventList.Cast<AlarmEventHistItem>().OrderByDescending(it => it.OrderTime).ToList<AlarmEventHistItem>();

                            // Clearing drains the queue, so each event reaches the page only once
                            // and a second poll returns just newer events.
                            eventList.Clear();
                        }
                        finally
                        {
                            if (lockTaken)
                                Monitor.Exit(eventList);
                        }
                    }
                }
            }
            catch
            {
            }

            if (events == null)
                events = new List<AlarmEventHistItem>();

            return JsonHelper.ConvertToJsonString(events);
        }

        [HttpGet("getTagType/{tagName}")]
        public string GetTagType(string tagName)
        {
            return TagManager.GetTagType(tagName, true);
        }
    }
}
