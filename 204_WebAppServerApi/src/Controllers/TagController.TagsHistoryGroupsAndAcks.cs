/*
 * Exposes POST endpoints on the tag controller for tag history, alarm field names, tag groups,
 * alarm enumeration types and acknowledgement commentaries. History requests turn millisecond
 * timestamps into local DateTimes, pass each tag name through runtTag2, and call the
 * getTagsHistoryHandler delegate held by the controller. The other endpoints forward straight to
 * TagManager or the static group and alarm utilities.
 */
using Kernel.Tag;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using WebAppServerApi.Classes;
using WebAppServerApi.Helpers;
using WebAppServerApi.Models;

namespace WebAppServerApi.Controllers
{
    public partial class TagController : ControllerBase
    {

        /// <summary>
        /// Signatures that history providers must match; GetTagsHistory calls a handler of the
        /// second shape.
        /// </summary>
        public delegate string[] GetTagHistoryHandler(string tagName, DateTime startDate, DateTime endDate, long interval);
        public delegate Dictionary<string, List<string>> GetTagsHistoryHandler(List<string> tagsName, DateTime startDate, DateTime endDate, long interval);


        [HttpPost("getTagsHistory")]
        public string GetTagsHistory([FromBody] TagHistoryModel model)
        {
            // The Unix epoch is shifted by the local UTC offset at the moment of the request, so
            // millisecond values become local wall-clock times; at UTC+2, a value of 0 gives
            // 1970-01-01 02:00.
            var offset = TimeZoneInfo.Local.GetUtcOffset(DateTime.UtcNow);
            DateTime unixYear0 = new DateTime(1970, 1, 1, 0, 0, 0, 0);
            unixYear0 += offset;
            Dictionary<string, List<string>>? data = null;

            // When no history handler is set, data stays null and that null is what goes to
            // JsonHelper.ConvertToJsonString.
            if (getTagsHistoryHandler != null)
            {
                DateTime startDate = unixYear0.AddMilliseconds(model.startDate);
                DateTime endDate   = unixYear0.AddMilliseconds(model.endDate);

                List<string> names = new List<string>();

                foreach (var tagName in model.tagsName)
                {
                    // Each requested name is converted before lookup, and the order of names is
                    // kept.
                    names.Add(runtTag2(tagName));
                }

                data = getTagsHistoryHandler(names, startDate, endDate, model.interval);
            }

            return JsonHelper.ConvertToJsonString(data);
        }

        [HttpPost("GetAlarmFields")]
        public List<string> GetAlarmFields([FromBody] SVTagModel model)
        {
            List<string> alarmFields = new List<string>();

            // A tag that is not found, or is neither numeric nor boolean, gets an empty list.
            if (TagManager.GetRuntimeTagFromTagName(model.TagName) is ITag tag)
            {
                if (tag is ITagNumeric)
                {
                    alarmFields.Add("LoLo");
                    alarmFields.Add("Lo");
                    alarmFields.Add("Hi");
                    alarmFields.Add("HiHi");
                    alarmFields.Add("Deviation");
                    alarmFields.Add("Freeze");
                    alarmFields.Add("WatchDog");
                }
                else if (tag is ITagBool)
                {
                    alarmFields.Add("True");
                    alarmFields.Add("False");
                }
            }

            return alarmFields;
        }

        [HttpPost("GetTagsFromGroup")]
        public List<string> GetTagsFromGroup([FromBody] TagsGroupModel model)
        {
            return TagsGroupEditor.Util.TagsGroupUtil.GetTagsFromGroup(model.GroupName, false);
        }

        [HttpPost("GetAllTagsGroup")]
        public Dictionary<string, List<string>> GetAllTagsGroup()
        {
            return TagsGroupEditor.Util.TagsGroupUtil.GetAllTagsGroup(true);
        }

        [HttpPost("GetAlarmEnumerationType")]
        public string GetAlarmEnumerationType(AlarmEnumeratorModel model)
        {
            string? type = AlarmsEditor.Util.AlarmsUtil.GetEnumerationType(model.EnumName, model.TagValue);

            // If the utility finds no type, a label built from the enumeration name is returned.
            if (type != null) return type;
            else return $"Enumeration({model.EnumName})";
        }

        [HttpPost("SetAckCommentary")]
        public void SetAckCommentary([FromBody] CommentaryModel model)
        {
            TagManager.SetCommentary(model.TagName, model.Type, model.Commentary);
        }

        [HttpPost("GetAckCommentary")]
        public string? GetAckCommentary([FromBody] CommentaryModel model)
        {
            return TagManager.GetCommentary(model.TagName, model.Type);
        }

    }
}
