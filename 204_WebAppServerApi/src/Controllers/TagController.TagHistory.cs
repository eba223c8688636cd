/*
 * Serves tag and alarm history for the web API by handing requests to static delegates that other
 * code registers at runtime. The getTagHistory endpoint turns millisecond offsets into local times
 * and calls the registered tag-history handler. Alarm history and event records are merged and
 * sorted newest first by OrderTime. Each static handler field is reached only through a private
 * event whose Register method first removes matching entries, so registering the same delegate
 * again replaces it.
 */
using Kernel.Alarm;
using Kernel.Tag;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Primitives;
using ServiceCommonTypes.Enumerations;
using SVFunctionLibrary;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection.Emit;
using Newtonsoft.Json.Linq;
using ServiceCommonTypes;
using System.Globalization;
using ConfigSuite.ProjectSettings;
using GrpcService.ModelsDescription;
using GrpcService.Services;
using WebAppServerApi.Classes;
using WebAppServerApi.Helpers;

namespace WebAppServerApi.Controllers
{
    public partial class TagController: ControllerBase
    {

        private AlarmEventHistItem[] GetEvents(DateTime startDate, DateTime endDate)
        {
            try
            {
                List<EventItem> result = new List<EventItem>();

                // With no registered events handler the list stays empty, so the method returns an
                // empty array.
                if (getEventsHandler != null)
                {
                    result.AddRange(getEventsHandler(startDate, endDate));
                }
                
                List<AlarmEventHistItem> EventsList = new List<AlarmEventHistItem>();
                // Each EventItem becomes an AlarmEventHistItem tagged "EventItem", so the merged
                // list can tell events apart from alarm entries.
                for (int i11 = 0; i11 < result.Count; i11++)
                {

                    EventsList.Add(new AlarmEventHistItem());
                    EventsList[i11].ObjectType = "EventItem";
                    EventsList[i11].Message = (result[i11]).MessageString;
                    EventsList[i11].Priority = (result[i11]).PriorityInt;
                    EventsList[i11].Group = (result[i11]).GroupString;

                    // The time is wrapped in literal double quotes around the project's date
                    // format, making the value a ready-made JSON string literal.
                    EventsList[i11].EventTime = "\"" + result[i11].EventTime.ToString(ProjectSettingsHandler.DateTimeFormatWithSeparator, CultureInfo.InvariantCulture) + "\"";

                }

                return EventsList
                    .Cast<AlarmEventHistItem>()
                    .OrderByDescending(alarm => alarm.OrderTime)
                    .ToList()
                    .ToArray();
            }
            catch
            {
                // Any exception from the handler or the conversion gives an empty array, so the
                // merged history still returns the alarm part.
                return new AlarmEventHistItem[0];
            }
            
            
        }


        private AlarmEventHistItem[] GetTagHistory(List<string> tagIDList, List<List<string>> logicList, List<string> orderList,
            string cyclicAlmHistory, string commonAlmHistory, bool reportByInterval, bool orderByStartup,
            bool cyclicAlmHistory24H, string cyclicAlmDateFrom, string cyclicAlmDateTo)
        {
            DateTime[] dates = getTimeFromTimeHist(cyclicAlmHistory, commonAlmHistory, reportByInterval, orderByStartup,
                cyclicAlmHistory24H, cyclicAlmDateFrom, cyclicAlmDateTo);
            // Missing entries in the returned range fall back to the current time: an empty array
            // gives Now for both ends, and one entry keeps only the start.
            DateTime startDate = dates.Length!= 0?dates[0]:DateTime.Now;
            DateTime endDate = dates.Length > 1 ? dates[1] : DateTime.Now;

            List<AlarmEventHistItem> result = new List<AlarmEventHistItem>();

            result.AddRange(GetAlarmHistory(tagIDList, logicList, orderList, cyclicAlmHistory, commonAlmHistory, reportByInterval, orderByStartup, cyclicAlmHistory24H, cyclicAlmDateFrom, cyclicAlmDateTo));
            result.AddRange(GetEvents(startDate, endDate));


            // Alarms and events are sorted together, so they interleave by OrderTime instead of
            // alarms coming first.
            result = result.Cast<AlarmEventHistItem>()
                .OrderByDescending(alarm => alarm.OrderTime)
                .ToList();

            return result.ToArray();
        }

        

        [HttpPost("ConvertAlarmMessage")]
        public string ConvertAlarmMessage([FromBody] Models.AlarmHistoryModel model)
        {
            string result;
            result = model.Message;

            // A '#' is shorthand for the model's own tag. With tagName "Tank1", the message
            // "#Level high" becomes "@Tank1.Level high" before tag references are resolved.
            if (result.Contains('#'))
            {
                result = result.Replace("#", '@' + model.tagName + ".");
            }
            // Only messages with an '@' reference go to TagManager, which replaces tag names with
            // their current values.
            if (result.Contains('@'))
            {
                result = Kernel.Tag.TagManager.ChangeTagsNameToValue(result);
            }
            return result;
        }

        private static event GetTagHistoryHandler GetTagHistoryEvent
        {
            add { getTagHistoryHandler += value; }
            remove { getTagHistoryHandler -= value; }
        }

        public static void RegisterOnGetTagHistoryEvent(GetTagHistoryHandler handler)
        {
            // When a handler is already present, matching entries are removed first, so adding the
            // same delegate again does not invoke it twice.
            if (getTagHistoryHandler == null) { GetTagHistoryEvent += handler; }
            else
            {
                UnregisterOnGetTagHistoryEvent(handler);
                GetTagHistoryEvent += handler;


            }
        }

        public static void UnregisterOnGetTagHistoryEvent(GetTagHistoryHandler handler)
        {
            if (getTagHistoryHandler != null)
            {

                Delegate[] invocationList = getTagHistoryHandler.GetInvocationList();

                for (int i = 0; i < invocationList.Length; i++)
                {
                    Delegate check = invocationList[i];

                    // Entries are compared by target method only, but the removal below takes out
                    // the passed delegate itself, once per match.
                    if (check.Method == handler.Method)
                    {
                        GetTagHistoryEvent -= handler;
                    }
                }

            }
        }

        [HttpPost("getTagHistory")]
        public string GetTagHistory([FromBody] Models.TagHistoryModel model)
        {

            string[] result;

            result = new string[0];

            // The offset is read for the current instant and applied to every requested time.
            TimeSpan ts = TimeZoneInfo.Local.GetUtcOffset(DateTime.UtcNow);

            // The epoch plus the local offset makes the millisecond inputs come out as local
            // times: with a +2 hour offset, startDate 0 gives 1970-01-01 02:00.
            DateTime tsNew = new DateTime(1970, 1, 1, 0, 0, 0, 0);
            tsNew += ts;

            if (getTagHistoryHandler != null)
            {

                DateTime startTime = tsNew.AddMilliseconds(model.startDate);
                DateTime endTime = tsNew.AddMilliseconds(model.endDate);


                // The tag name passes through ChangeTagsValueToName before the handler receives
                // it, along with the local start and end times and the requested interval.
                result = getTagHistoryHandler(TagManager.ChangeTagsValueToName(model.tagName), startTime, endTime, model.interval);

            }

            // Without a registered handler the response is the JSON of an empty array.
            return JsonHelper.ConvertToJsonString(result);
        }

        private static event GetTagsHistoryHandler GetTagsHistoryEvent
        {
            add { getTagsHistoryHandler += value; }
            remove { getTagsHistoryHandler -= value; }
        }

        public static void RegisterOnGetTagsHistoryEvent(GetTagsHistoryHandler handler)
        {
            

            // Same replace-on-register rule as for the single-tag handler, applied to the
            // multi-tag history delegate.
            if (getTagsHistoryHandler == null) { GetTagsHistoryEvent += handler; }
            else
            {
                UnregisterOnGetTagsHistoryEvent(handler);
                GetTagsHistoryEvent += handler;

            }
        }

        public static void UnregisterOnGetTagsHistoryEvent(GetTagsHistoryHandler handler)
        {

           
            if (getTagsHistoryHandler != null)
            {

                Delegate[] invocationList = getTagsHistoryHandler.GetInvocationList();

                for (int i = 0; i < invocationList.Length; i++)
                {
                    Delegate check = invocationList[i];

                    // Removes the passed delegate once for each entry with the same method.
                    if (check.Method == handler.Method)
                    {
                        GetTagsHistoryEvent -= handler;
                    }


                }

            }

        }



    }

}
