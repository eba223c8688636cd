/*
 * Exposes tag operations over HTTP as POST actions under the route "SVTags". Each action binds a
 * JSON body to a model, converts fields where needed, calls a static SVTags method (a few call
 * other services), and returns the result. JsonHelper.GetValue converts incoming JSON values into
 * plain objects before they reach the tag layer. Filter results come back as JSON text, and the
 * gRPC TagsService is told about clears and removals after they happen. The controller keeps no
 * state of its own, so calls need no particular order.
 */
using Microsoft.AspNetCore.Mvc;
using ZentaDex.Libs;
using System.Collections.Generic;
using System.Linq;
using WebAppServerApi.Helpers;
using WebAppServerApi.Models;
using static Kernel.Tag;
using static ServiceCommonTypes.Tags;

namespace WebAppServerApi.Controllers
{
    /// <summary>
    /// With [ApiController], a body that is missing or fails model validation gets an automatic 400
    /// response before the action runs.
    /// </summary>
    [ApiController]
    [Route("[controller]")]
    public class SVTagsController : ControllerBase
    {

        [HttpPost("AddDynamicTag")]
        public int AddDynamicTag([FromBody] DynamicTagModel model)
        {
            // Only TagName is read here, and both flags are passed as true literals.
            return SVTags.AddDynamicTag(model.TagName, true, true);
        }

        [HttpPost("AddDynamicTag1")]
        public int AddDynamicTag1([FromBody] DynamicTagModel model)
        {
            // The raw JSON value is turned into a plain object first, so the tag layer receives a
            // value rather than a JSON element.
            object value = JsonHelper.GetValue(model.Value);

            return SVTags.AddDynamicTag(model.TagName, model.Property, value);
        }

        [HttpPost("AddDynamicTag2")]
        public int AddDynamicTag2([FromBody] DynamicTagModel model)
        {
            // PropKeys and PropValues are parallel arrays matched by index. For example, keys
            // ["A","B"] with values [1,"x"] become {A:1, B:"x"}. A PropValues array shorter than
            // PropKeys throws IndexOutOfRangeException. A repeated key makes Dictionary.Add throw
            // ArgumentException. A null PropKeys throws NullReferenceException.
            Dictionary<string, object> property = new();

            for (int i = 0; i < model.PropKeys.Length; i++)
            {
                object value = JsonHelper.GetValue(model.PropValues[i]);

                property.Add(model.PropKeys[i], value);
            }

            return SVTags.AddDynamicTag(model.TagName, property, true, true);
        }

        [HttpPost("ClearDynamicTag")]
        public void ClearDynamicTag([FromBody] DynamicTagModel model)
        {
            // The tag is cleared first and clients are notified afterwards, so anything they
            // re-read reflects the cleared state.
            SVTags.ClearDynamicTag(model.TagName);

            // The notification takes an array, so the single tag name is wrapped in a one-element
            // array.
            GrpcService.Services.TagsService.SendActionInfoToClients(new string[] { model.TagName }, ActionType.ClearTag);
        }

        [HttpPost("RemoveDynamicTag1")]
        public void RemoveDynamicTag1([FromBody] DynamicTagModel model)
        {
            // Index picks which entry of the dynamic tag to remove. Clients are then notified with
            // the same one-element array and the ClearTag action as in ClearDynamicTag.
            SVTags.RemoveDynamicTag(model.TagName, model.Index);

            GrpcService.Services.TagsService.SendActionInfoToClients(new string[] { model.TagName }, ActionType.ClearTag);
        }

        [HttpPost("DynamicLength")]
        public int DynamicLength([FromBody] DynamicTagModel model)
        {
            return SVTags.DynamicLength(model.TagName);
        }

        [HttpPost("ChangeTagProperty")]
        public void ChangeTagProperty([FromBody] DynamicTagModel model)
        {
            // The converted value is wrapped in a ScriptVar because that is the type
            // ChangeTagProperty takes. Only PropertyName and this wrapper are passed on.
            ScriptVar property = new();
            property.ScriptVarValue = JsonHelper.GetValue(model.Value);

            SVTags.ChangeTagProperty(model.PropertyName, property);
        }

        [HttpPost("CopyDataTypes")]
        public void CopyDataTypes([FromBody] SVTagCopyModel model)
        {
            SVTags.CopyDataTypes(model.TagToCopy, model.TagToPaste, model.CopyAllProperties);
        }

        [HttpPost("ChangeTagPropertyUserFunction1")]
        public void ChangeTagPropertyUserFunction1([FromBody] DynamicTagModel model)
        {
            // This builds the same index-paired key/value dictionary as AddDynamicTag2, with the
            // same exceptions for mismatched lengths, duplicate keys or null arrays.
            Dictionary<string, object> property = new();

            for (int i = 0; i < model.PropKeys.Length; i++)
            {
                object value = JsonHelper.GetValue(model.PropValues[i]);

                property.Add(model.PropKeys[i], value);
            }

            SVTags.ChangeTagPropertyUserFunction(property);
        }

        [HttpPost("GetValue")]
        public string GetValue([FromBody] SVTagModel model)
        {
            // The tag value is returned as its ToString text. A null value from GetValue would
            // throw NullReferenceException here.
            return SVTags.GetValue(model.TagName).ToString();
        }

        [HttpPost("Filter")]
        public string Filter([FromBody] SVTagModel model)
        {
            // The filter always holds exactly one property key, mapped to a copy of PropValues. A
            // null PropKey throws ArgumentNullException from the dictionary. A null PropValues
            // throws ArgumentNullException from the List constructor.
            Dictionary<string, List<string>> filter = new()
            {
                { model.PropKey, new List<string>(model.PropValues) }
            };

            // ToArray forces the filter sequence to be fully evaluated before serialization. The
            // JSON is then returned as a string body, not as a serialized list.
            string[] result = SVTags.Filter(filter, model.Satisfies).ToArray();

            return JsonHelper.ConvertToJsonString(result);
        }

        [HttpPost("Filter1")]
        public string Filter1([FromBody] SVTagModel model)
        {
            Dictionary<string, List<string>> filter = new()
            {
                { model.PropKey, new List<string>(model.PropValues) }
            };

            // Same one-key filter as Filter, but this overload also passes TagName.
            string[] result = SVTags.Filter(model.TagName, filter, model.Satisfies).ToArray();

            return JsonHelper.ConvertToJsonString(result);
        }

        [HttpPost("Filter3")]
        public string Filter3([FromBody] SVTagModel model)
        {
            Dictionary<string, List<string>> filter = new()
            {
                { model.PropKey, new List<string>(model.PropValues) }
            };

            // This overload adds ExcludeMembers to the filter and Satisfies arguments.
            string[] result = SVTags.Filter(filter, model.Satisfies, model.ExcludeMembers).ToArray();

            return JsonHelper.ConvertToJsonString(result);
        }

        [HttpPost("Filter2")]
        public string Filter2([FromBody] SVTagModel model)
        {
            Dictionary<string, List<string>> filter = new()
            {
                { model.PropKey, new List<string>(model.PropValues) }
            };

            // This overload takes every input: TagName, the one-key filter, Satisfies and
            // ExcludeMembers. The route names do not follow the argument count, since Filter2 is
            // the four-argument form and Filter3 the three-argument one.
            string[] result = SVTags.Filter(model.TagName, filter, model.Satisfies, model.ExcludeMembers).ToArray();

            return JsonHelper.ConvertToJsonString(result);
        }

        [HttpPost("StartTagSimulation")]
        public void StartTagSimulation([FromBody] SVTagModel model)
        {
            SVTags.StartTagSimulation(model.TagName);
        }

        [HttpPost("StopTagSimulation")]
        public void StopTagSimulation([FromBody] SVTagModel model)
        {
            SVTags.StopTagSimulation(model.TagName);
        }

        [HttpPost("RemoveTagCommunication")]
        public void RemoveTagCommunication([FromBody] SVTagModel model)
        {
            SVTags.RemoveTagCommunication(model.TagName);
        }

        [HttpPost("Create")]
        public bool Create([FromBody] ManipulateRuntimeModel model)
        {
            // Create, CreateTag, CreateDynamicTag, CreateArray and DeleteTag each return the tag
            // layer's boolean result unchanged.
            return SVTags.Create(model.DocName);
        }

        [HttpPost("CreateTag")]
        public bool CreateTag([FromBody] ManipulateRuntimeModel model)
        {
            return SVTags.CreateTag(model.DocName, model.TagName, model.Type);
        }

        [HttpPost("CreateDynamicTag")]
        public bool CreateDynamicTag([FromBody] ManipulateRuntimeModel model)
        {
            return SVTags.CreateDynamicTag(model.DocName, model.TagName, model.Type);
        }

        [HttpPost("CreateArray")]
        public bool CreateArray([FromBody] ManipulateRuntimeModel model)
        {
            // The three dimension values are passed through as they are. Their meaning and valid
            // range are decided inside SVTags.CreateArray.
            return SVTags.CreateArray(model.DocName, model.TagName, model.Type, model.Dim1, model.Dim2, model.Dim3);
        }

        [HttpPost("DeleteTag")]
        public bool DeleteTag([FromBody] ManipulateRuntimeModel model)
        {
            return SVTags.DeleteTag(model.TagName);
        }

        [HttpPost("GetCommunicationInfo")]
        public List<string> GetCommunicationInfo([FromBody] SVTagModel model)
        {
            // List results are serialized by the framework as JSON arrays, unlike the Filter
            // actions, which build their JSON string themselves.
            return SVTags.GetCommunicationInfo(model.TagName);
        }

        [HttpPost("GetSimulationInfo")]
        public List<string> GetSimulationInfo([FromBody] SVTagModel model)
        {
            return SVTags.GetSimulationInfo(model.TagName);
        }

        [HttpPost("GetAlarmInfo")]
        public List<string> GetAlarmInfo([FromBody] SVTagModel model)
        {
            return SVTags.GetAlarmInfo(model.TagName);
        }

        [HttpPost("GetHistoryInfo")]
        public List<string> GetHistoryInfo([FromBody] SVTagDocumentModel model)
        {
            // The history, trigger and alarm-history queries bind SVTagDocumentModel but read only
            // TagName from it.
            return SVTags.GetHistoryInfo(model.TagName);
        }

        [HttpPost("GetTriggersInfo")]
        public List<string> GetTriggersInfo([FromBody] SVTagDocumentModel model)
        {
            return SVTags.GetTriggersInfo(model.TagName);
        }

        [HttpPost("GetAlarmHistoryInfo")]
        public List<string> GetAlarmHistoryInfo([FromBody] SVTagDocumentModel model)
        {
            return SVTags.GetAlarmHistoryInfo(model.TagName);
        }

        [HttpPost("GetListOfTags")]
        public List<string> GetListOfTags([FromBody] ManipulateRuntimeModel model)
        {
            return SVTags.GetListOfTags(model.DocName);
        }

        [HttpPost("CreateTagsGroup")]
        public bool CreateTagsGroup([FromBody] TagsGroupModel model)
        {
            return SVTags.CreateTagsGroup(model.GroupName);
        }

        [HttpPost("DeleteTagsGroup")]
        public bool DeleteTagsGroup([FromBody] TagsGroupModel model)
        {
            return SVTags.DeleteTagsGroup(model.GroupName);
        }

        [HttpPost("AddTagsToGroup")]
        public bool AddTagsToGroup([FromBody] TagsGroupModel model)
        {
            // ToList copies the name array into the List that the group methods take. A null
            // TagsName throws ArgumentNullException.
            return SVTags.AddTagsToGroup(model.GroupName, model.TagsName.ToList());
        }

        [HttpPost("RemoveTagsFromGroup")]
        public bool RemoveTagsFromGroup([FromBody] TagsGroupModel model)
        {
            return SVTags.RemoveTagsFromGroup(model.GroupName, model.TagsName.ToList());
        }

        [HttpPost("GetTagsFromGroup")]
        public List<string> GetTagsFromGroup([FromBody] TagsGroupModel model)
        {
            // Unlike the other group actions, this one calls TagsGroupUtil directly and passes the
            // literal true as its second argument.
            return TagsGroupEditor.Util.TagsGroupUtil.GetTagsFromGroup(model.GroupName, true);
        }

        [HttpPost("GetAlarmConfig")]
        public List<string> GetAlarmConfig([FromBody] AlarmDocModel model)
        {
            return SVTags.GetAlarmConfig(model.DocName);
        }

        [HttpPost("SetAlarmConfig")]
        public bool SetAlarmConfig([FromBody] AlarmDocModel model)
        {
            // SaveType and ConnItem are forwarded untouched with the document name.
            return SVTags.SetAlarmConfig(model.DocName, model.SaveType, model.ConnItem);
        }

        [HttpPost("GetSaveHist")]
        public List<string> GetSaveHist([FromBody] SaveHistModel model)
        {
            return SVTags.GetSaveHist(model.TagName);
        }

        [HttpPost("SetSaveHist")]
        public bool SetSaveHist([FromBody] SaveHistModel model)
        {
            // DaysToKeep goes through without range checks here.
            return SVTags.SetSaveHist(model.TagName, model.SaveAlarmHist, model.DaysToKeep);
        }

        [HttpPost("GetNotificationInfo")]
        public Dictionary<string, string> GetNotificationInfo([FromBody] TagGroupNotificationModel model)
        {
            // With NotificationAlias, the call returns one notification as a key/value dictionary.
            return SVTags.GetNotificationInfo(model.TagGroup, model.NotificationAlias);
        }

        [HttpPost("GetNotificationsInfo")]
        public List<Dictionary<string, string>> GetNotificationsInfo([FromBody] TagGroupNotificationModel model)
        {
            // Without an alias, the same SVTags method name is called as an overload that returns
            // a list of dictionaries, one per notification of the tag group.
            return SVTags.GetNotificationInfo(model.TagGroup);
        }

        [HttpPost("CreateNotification")]
        public int CreateNotification([FromBody] TagGroupNotificationPropertyModel model)
        {
            // The integer result from SVTags is returned as it is, for both creating and deleting
            // notifications.
            return SVTags.CreateNotification(model.TagGroup, model.NotificationAlias, model.Properties);
        }

        [HttpPost("DeleteNotification")]
        public int DeleteNotification([FromBody] TagGroupNotificationPropertyModel model)
        {
            return SVTags.DeleteNotification(model.TagGroup, model.NotificationAlias);
        }

        [HttpPost("GetBit")]
        public bool GetBit([FromBody] ManipulateBitsModel model)
        {
            // Operand and BitPosition go straight to SVTags.GetBit, which reads the selected bit
            // and returns it as a bool.
            return SVTags.GetBit(model.Operand, model.BitPosition);
        }

        [HttpPost("SetBit")]
        public int SetBit([FromBody] ManipulateBitsModel model)
        {
            // BitValue and BitPosition are forwarded to SVTags.SetBit, and its integer result is
            // returned.
            return SVTags.SetBit(model.Operand, model.BitValue, model.BitPosition);
        }
    }
}
