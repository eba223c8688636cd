using GrpcService.Services;
using Kernel.Tag;
using Microsoft.AspNetCore.Mvc;
using ZentaDex.Libs;
using System.Collections.Generic;
using System.Linq;
using WebAppServerApi.Helpers;
using WebAppServerApi.Models;

namespace WebAppServerApi.Controllers
{
    /// <summary>
    /// Class to handle the REST requests made to the SCADA VEE Tags
    /// </summary>
    [ApiController]
    [Route("[controller]")]
    public class SVTagsController : ControllerBase
    {
        /// <summary>
        /// Method to add a new dynamic tag.
        /// </summary>
        /// <param name="model">An instance to a <c>DynamicTagModel</c></param>
        /// <returns>Returns an instance to a <c>int</c>, representing the 
        /// result of the action.
        /// ====================================================================
        /// Possible return values:
        /// ServiceCommonTypes.ErrorType:
        ///    Success = 0
        ///    NameAlreadyExist = 1
        ///    UnknownError = 2
        ///    InvalidDataType = 3
        ///    OutOfMemory = 4
        ///    ConnectionWithDatabaseFailed = 5
        ///    InexistentAssociatedDoc = 6
        ///    UnauthorizedOperation = 7
        ///    ConnectionDenied = 8
        ///    PermissionDenied = 1100
        /// </returns>
        [HttpPost("AddDynamicTag")]
        public int AddDynamicTag([FromBody] DynamicTagModel model)
        {
            // Only TagName is read from the model; every other DynamicTagModel field is ignored
            // here, and both flags are always true.
            return SVTags.AddDynamicTag(model.TagName, true, true);
        }

        /// <summary>
        /// This variant creates the tag with a single property, pairing Property with the converted
        /// Value.
        /// </summary>
        [HttpPost("AddDynamicTag1")]
        public int AddDynamicTag1([FromBody] DynamicTagModel model)
        {
            // The body value is converted by JsonHelper.GetValue before it reaches SVTags, so
            // SVTags receives the converted object rather than the raw model field.
            var value = JsonHelper.GetValue(model.Value);
            return SVTags.AddDynamicTag(model.TagName, model.Property, value);
        }

        [HttpPost("AddDynamicTag2")]
        public int AddDynamicTag2([FromBody] DynamicTagModel model)
        {
            var properties = new Dictionary<string, object>();

            // Keys and values arrive as two parallel arrays paired by index. PropValues must hold
            // at least as many entries as PropKeys, and any extra values are ignored.
            for (int i = 0; i < model.PropKeys.Length; i++)
            {
                var value = JsonHelper.GetValue(model.PropValues[i]);
                // Dictionary.Add throws on a repeated or null key, so such a request fails before
                // SVTags.AddDynamicTag is ever called.
                properties.Add(model.PropKeys[i], value);
            }

            // The two flags are always true, as in AddDynamicTag.
            return SVTags.AddDynamicTag(model.TagName, properties, true, true);
        }

        /// <summary>
        /// Method clears all documents related to a dynamic tag.
        /// </summary>
        [HttpPost("ClearDynamicTag")]
        public void ClearDynamicTag([FromBody] DynamicTagModel model)
        {
            // Clients receive TagChanged before the clear runs, and the notice is sent even if
            // ClearDynamicTag then fails. Keep this order in step with RemoveDynamicTag1.
            TagsService.SendActionInfoToClients(new string[] { model.TagName }, ServiceCommonTypes.Tags.ActionType.TagChanged);
            SVTags.ClearDynamicTag(model.TagName);
        }

        [HttpPost("RemoveDynamicTag1")]
        public void RemoveDynamicTag1([FromBody] DynamicTagModel model)
        {
            // As in ClearDynamicTag, the TagChanged notice goes out before the element at Index is
            // removed.
            TagsService.SendActionInfoToClients(new string[] { model.TagName }, ServiceCommonTypes.Tags.ActionType.TagChanged);
            SVTags.RemoveDynamicTag(model.TagName, model.Index);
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
            // SVTags.ChangeTagProperty takes.
            ScriptVar sv = new ScriptVar();
            var value = JsonHelper.GetValue(model.Value);
            sv.ScriptVarValue = value;
            // No tag name is passed, so PropertyName alone identifies what is changed; TagName in
            // the model is not read.
            SVTags.ChangeTagProperty(model.PropertyName, sv);
        }

        [HttpPost("CopyDataTypes")]
        public void CopyDataTypes([FromBody] SVTagCopyModel model)
        {
            SVTags.CopyDataTypes(model.TagToCopy, model.TagToPaste, model.CopyAllProperties);
        }

        [HttpPost("ChangeTagPropertyUserFunction1")]
        public void ChangeTagPropertyUserFunction1([FromBody] DynamicTagModel model)
        {
            Dictionary<string, object> properties = new Dictionary<string, object>();
            // The same parallel-array rule as AddDynamicTag2 applies: PropValues must be at least
            // as long as PropKeys, and a duplicate or null key throws.
            for (int i = 0; i < model.PropKeys.Length; i++)
            {
                var value = JsonHelper.GetValue(model.PropValues[i]);
                properties.Add(model.PropKeys[i], value);
            }
            // Only the property map is passed. No tag name from the model takes part in this call.
            SVTags.ChangeTagPropertyUserFunction(properties);
        }


        /// <summary>
        /// Returns the value of a tag.
        /// </summary>
        /// <param name="model">An instance to a <c>SVTagModel</c></param>
        /// <returns><see cref="dynamic"/>Returns the value of a tag.</returns>
        [HttpPost("GetValue")]
        public string GetValue([FromBody] SVTagModel model)
        {
            // The value is returned as its ToString text, so clients get a string whatever the
            // tag's type. A null result from SVTags.GetValue throws here instead of producing an
            // empty body.
            return SVTags.GetValue(model.TagName).ToString();
        }

        /// <summary>
        /// Returns any tags which have the specified values of
        /// specified properties, plus any tags which satify the
        /// specified expression. For example,
        ///
        /// Filter(prop/{ "NodeID", { "node1","node2","node3" }/,
        /// (resolution>5000)&&(alarmstate=NORMAL) )
        ///
        /// returns a list of tags with resolution greater than 5000
        /// and alarm state = NORMAL and use node ID node1, node2 and
        /// node3.
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        [HttpPost("Filter")]
        public string Filter([FromBody] SVTagModel model)
        {
            // Each request supports one property key: PropKey maps to a copy of PropValues. A null
            // PropKey or a null PropValues throws before SVTags.Filter runs.
            Dictionary<string, List<string>> properties = new Dictionary<string, List<string>>();
            properties.Add(model.PropKey, new List<string>(model.PropValues));
            // The result is copied to an array and returned as the text produced by
            // JsonHelper.ConvertToJsonString, not as a typed list.
            string[] result = SVTags.Filter(properties, model.Satisfies).ToArray();
            return JsonHelper.ConvertToJsonString(result);
        }

        /// <summary>
        /// This variant adds TagName as the leading argument to SVTags.Filter. The numbers in the
        /// route names do not follow the order or count of the arguments.
        /// </summary>
        [HttpPost("Filter1")]
        public string Filter1([FromBody] SVTagModel model)
        {
            Dictionary<string, List<string>> properties = new Dictionary<string, List<string>>();
            properties.Add(model.PropKey, new List<string>(model.PropValues));
            string[] result = SVTags.Filter(model.TagName, properties, model.Satisfies).ToArray();
            return JsonHelper.ConvertToJsonString(result);
        }

        /// <summary>
        /// This variant adds ExcludeMembers after the expression but passes no TagName.
        /// </summary>
        [HttpPost("Filter3")]
        public string Filter3([FromBody] SVTagModel model)
        {
            Dictionary<string, List<string>> properties = new Dictionary<string, List<string>>();
            properties.Add(model.PropKey, new List<string>(model.PropValues));
            string[] result = SVTags.Filter(properties, model.Satisfies, model.ExcludeMembers).ToArray();
            return JsonHelper.ConvertToJsonString(result);
        }

        /// <summary>
        /// This variant passes both TagName and ExcludeMembers, so it is the most restrictive of
        /// the four Filter routes.
        /// </summary>
        [HttpPost("Filter2")]
        public string Filter2([FromBody] SVTagModel model)
        {
            Dictionary<string, List<string>> properties = new Dictionary<string, List<string>>();
            properties.Add(model.PropKey, new List<string>(model.PropValues));
            string[] result = SVTags.Filter(model.TagName, properties, model.Satisfies, model.ExcludeMembers).ToArray();
            return JsonHelper.ConvertToJsonString(result);
        }

        /// <summary>
        /// Starts the tag simulation
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        [HttpPost("StartTagSimulation")]
        public void StartTagSimulation([FromBody] SVTagModel model)
        {
            SVTags.StartTagSimulation(model.TagName);
        }

        /// <summary>
        /// If the tag has bound to simulation script,
        /// calling this method will shutdown the tag simulation.
        /// </summary>
        /// <param name="model"><see cref="SVTagModel"/></param>
        /// <returns></returns>
        [HttpPost("StopTagSimulation")]
        public void StopTagSimulation([FromBody] SVTagModel model)
        {
            SVTags.StopTagSimulation(model.TagName);
        }

        /// <summary>
        /// If the tag has set communication driver, calling
        /// this method will remove the tag communication setting.
        /// </summary>
        /// <param name="model"> An instance to <see cref="SVTagModel"/></param>
        /// <returns></returns>
        [HttpPost("RemoveTagCommunication")]
        public void RemoveTagCommunication([FromBody] SVTagModel model)
        {
            SVTags.RemoveTagCommunication(model.TagName);
        }

        /// <summary>
        /// Method to create a new document.
        /// </summary>
        /// <param name="model">An instance to <see cref="ManipulateRuntimeModel"/></param>
        /// <returns>
        /// Return <c>true</c> if result of the action is <c>success</c>,
        ///  <c>false</c> otherwise.
        /// </returns>
        [HttpPost("Create")]
        public bool Create([FromBody] ManipulateRuntimeModel model)
        {
            // The bool only reports what SVTags.Create returned. No error detail reaches the
            // client.
            return SVTags.Create(model.DocName);
        }

        /// <summary>
        /// Method to create a new tag into the specified document.
        /// </summary>
        /// <param name="model">An instance to <see cref="ManipulateRuntimeModel"/></param>
        /// <returns>
        /// Return <c>true</c> if result of the action is <c>success</c>,
        ///  <c>false</c> otherwise.
        /// </returns>
        [HttpPost("CreateTag")]
        public bool CreateTag([FromBody] ManipulateRuntimeModel model)
        {
            return SVTags.CreateTag(model.DocName, model.TagName, model.Type);
        }

        /// <summary>
        /// Method to create a new dynamic tag into the specified document.
        /// </summary>
        /// <param name="model">An instance to <see cref="ManipulateRuntimeModel"/></param>
        /// <returns>
        /// Return <c>true</c> if result of the action is <c>success</c>,
        ///  <c>false</c> otherwise.
        /// </returns>
        [HttpPost("CreateDynamicTag")]
        public bool CreateDynamicTag([FromBody] ManipulateRuntimeModel model)
        {
            return SVTags.CreateDynamicTag(model.DocName, model.TagName, model.Type);
        }

        /// <summary>
        /// Method to create a new array of given dimension.
        /// </summary>
        /// <param name="model">An instance to <see cref="ManipulateRuntimeModel"/></param>
        /// <returns>
        /// Return <c>true</c> if result of the action is <c>success</c>,
        ///  <c>false</c> otherwise.
        /// </returns>
        [HttpPost("CreateArray")]
        public bool CreateArray([FromBody] ManipulateRuntimeModel model)
        {
            // All three dimensions are always forwarded, so the model's values for unused
            // dimensions also reach SVTags.CreateArray.
            return SVTags.CreateArray(model.DocName, model.TagName, model.Type, model.Dim1, model.Dim2, model.Dim3);
        }

        /// <summary>
        /// Method to delete a  tag. This will remove the runtime,  log, and  
        /// license for the tag.To delete the tag definition from the  VEE m  
        /// odel document, use the  Model object  methods.
        /// </summary>
        [HttpPost("DeleteTag")]
        public bool DeleteTag([FromBody] ManipulateRuntimeModel model)
        {
            return SVTags.DeleteTag(model.TagName);
        }

        /// <summary>
        /// Method to return a  list of properties for the communication  
        /// setting of the specified tag.
        /// </summary>
        /// <param name="model">An instance to <see cref="SVTagModel"/></param>
        /// <returns>
        /// Return a  list of properties for the communication  setting of the
        /// specified tag,empty <c>List</c> if there is an error.
        /// </returns>
        [HttpPost("GetCommunicationInfo")]
        public List<string> GetCommunicationInfo([FromBody] SVTagModel model)
        {
            return SVTags.GetCommunicationInfo(model.TagName);
        }

        /// <summary>
        /// Method to return a  list of properties for the simulation setting 
        /// of the specified tag.
        /// </summary>
        /// <param name="model">An instance to <see cref="SVTagModel"/></param>
        /// <returns>
        /// Return a  list of properties for the simulation setting of the
        /// specified tag,empty <c>List</c> if there is an error.
        /// </returns>
        [HttpPost("GetSimulationInfo")]
        public List<string> GetSimulationInfo([FromBody] SVTagModel model)
        {
            return SVTags.GetSimulationInfo(model.TagName);
        }

        /// <summary>
        /// Method to return a list of properties for the alarm setting of the
        /// specified tag.
        /// </summary>
        /// <param name="model">An instance to <see cref="SVTagModel"/></param>
        /// <returns>
        /// Return  a list of string containing a list of properties for the alarm setting of the
        ///  specified tag.
        /// </returns>
        [HttpPost("GetAlarmInfo")]
        public List<string> GetAlarmInfo([FromBody] SVTagModel model)
        {
            return SVTags.GetAlarmInfo(model.TagName);
        }

        /// <summary>
        /// Method to return a list of properties for the history setting of 
        /// the specified tag.
        /// </summary>
        /// <param name="model">An instance to <see cref="SVTagDocumentModel"/></param>
        /// <returns> 
        /// Return  a list of string containing a list of properties 
        /// for the history setting of  the specified tag.
        /// </returns>
        [HttpPost("GetHistoryInfo")]
        public List<string> GetHistoryInfo([FromBody] SVTagDocumentModel model)
        {
            return SVTags.GetHistoryInfo(model.TagName);
        }

        /// <summary>
        /// Method to return a list of properties for the triggers setting of
        /// the specified tag.
        /// </summary>
        /// <param name="model">An instance to <see cref="SVTagDocumentModel"/></param>
        /// <returns> 
        /// Return  a list of string containing a list of properties 
        /// for the triggers setting of  the specified tag.
        /// </returns>
        [HttpPost("GetTriggersInfo")]
        public List<string> GetTriggersInfo([FromBody] SVTagDocumentModel model)
        {
            return SVTags.GetTriggersInfo(model.TagName);
        }
        /// <summary>
        /// Method to return a list of properties for the alarm 
        /// history setting of the specified tag.
        /// </summary>
        /// <param name="model">An instance to <see cref="SVTagDocumentModel"/></param>
        /// <returns> 
        /// Return  a list of string containing a list of properties 
        /// for the alarm history setting of  the specified tag.
        /// </returns>
        [HttpPost("GetAlarmHistoryInfo")]
        public List<string> GetAlarmHistoryInfo([FromBody] SVTagDocumentModel model)
        {
            return SVTags.GetAlarmHistoryInfo(model.TagName);
        }

        /// <summary>
        /// Method to return a list of  all tag names started by the given 
        /// omc document.
        /// </summary>
        /// <param name="model">An instance to <see cref="ManipulateRuntimeModel"/></param>
        /// <returns> 
        /// Return a list of string containing a of  all tag names started by 
        /// the given omc document.
        /// </returns>
        [HttpPost("GetListOfTags")]
        public List<string> GetListOfTags([FromBody] ManipulateRuntimeModel model)
        {
            return SVTags.GetListOfTags(model.DocName);
        }

        /// <summary>
        /// Method to create a new tags group.
        /// </summary>
        /// <param name="model">An instance to <see cref="TagsGroupModel"/></param>
        /// <returns>Returns the result of the action.</returns>
        [HttpPost("CreateTagsGroup")]
        public bool CreateTagsGroup([FromBody] TagsGroupModel model)
        {
            return SVTags.CreateTagsGroup(model.GroupName);
        }

        /// <summary>
        /// Method deletes a tags group.
        /// </summary>
        /// <param name="model">An instance to <see cref="TagsGroupModel"/></param>
        /// <returns>Returns the result of the action.</returns>
        [HttpPost("DeleteTagsGroup")]
        public bool DeleteTagsGroup([FromBody] TagsGroupModel model)
        {
            return SVTags.DeleteTagsGroup(model.GroupName);
        }

        /// <summary>
        /// Method to add one or more tags to a group.
        /// </summary>
        /// <param name="model">An instance to <see cref="TagsGroupModel"/></param>
        /// <returns>Returns the result of the action.</returns>
        [HttpPost("AddTagsToGroup")]
        public bool AddTagsToGroup([FromBody] TagsGroupModel model)
        {
            // ToList throws on a null TagsName, so the array must be present, even if it is empty.
            return SVTags.AddTagsToGroup(model.GroupName, model.TagsName.ToList());
        }

        /// <summary>
        /// Method to remove one or more tags from a group.
        /// </summary>
        /// <param name="model">An instance to <see cref="TagsGroupModel"/></param>
        /// <returns>Returns the result of the action.</returns>
        [HttpPost("RemoveTagsFromGroup")]
        public bool RemoveTagsFromGroup([FromBody] TagsGroupModel model)
        {
            // The same rule applies here: TagsName must be present, even if it is empty.
            return SVTags.RemoveTagsFromGroup(model.GroupName, model.TagsName.ToList());
        }

        /// <summary>
        /// Method to get list of tags associated with the given tags 
        /// group name. 
        /// </summary>
        /// <param name="model">An instance to <see cref="TagsGroupModel"/></param>
        /// <returns>Returns a list of tags associated with the given
        /// tags group name.</returns>
        [HttpPost("GetTagsFromGroup")]
        public List<string> GetTagsFromGroup([FromBody] TagsGroupModel model)
        {
            // This route is served by TagsGroupUtil rather than SVTags, with the flag always set
            // to true.
            return TagsGroupEditor.Util.TagsGroupUtil.GetTagsFromGroup(model.GroupName, true);
        }

        /// <summary>
        /// Method to get the model's alarm configuration.
        /// </summary>
        /// <param name="model">An instance to <see cref="AlarmDocModel"/></param>
        /// <returns>Returns the result of the action.</returns>
        [HttpPost("GetAlarmConfig")]
        public List<string> GetAlarmConfig([FromBody] AlarmDocModel model)
        {
            return SVTags.GetAlarmConfig(model.DocName);
        }

        /// <summary>
        /// Method to set the model's alarm configuration.
        /// </summary>
        /// <param name="model">An instance to <see cref="AlarmDocModel"/></param>
        /// <returns>Returns the result of the action.</returns>
        [HttpPost("SetAlarmConfig")]
        public bool SetAlarmConfig([FromBody] AlarmDocModel model)
        {
            // ConnItem and SaveType are passed through unchanged. Any check on them happens in
            // SVTags.SetAlarmConfig.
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
            // DaysToKeep is forwarded as received, so any range check on it is left to
            // SVTags.SetSaveHist.
            return SVTags.SetSaveHist(model.TagName, model.SaveAlarmHist, model.DaysToKeep);
        }

        [HttpPost("GetNotificationInfo")]
        public Dictionary<string, string> GetNotificationInfo([FromBody] TagGroupNotificationModel model)
        {
            // With an alias, a single dictionary is returned for that one notification in
            // TagGroup.
            return SVTags.GetNotificationInfo(model.TagGroup, model.NotificationAlias);
        }

        [HttpPost("GetNotificationsInfo")]
        public List<Dictionary<string, string>> GetNotificationsInfo([FromBody] TagGroupNotificationModel model)
        {
            // This shares the model with GetNotificationInfo, but NotificationAlias is not read.
            // The result is a list of dictionaries for the whole TagGroup.
            return SVTags.GetNotificationInfo(model.TagGroup);
        }

        [HttpPost("CreateNotification")]
        public int CreateNotification([FromBody] TagGroupNotificationPropertyModel model)
        {
            // The int result from SVTags.CreateNotification is returned as is.
            return SVTags.CreateNotification(model.TagGroup, model.NotificationAlias, model.Properties);
        }

        [HttpPost("DeleteNotification")]
        public int DeleteNotification([FromBody] TagGroupNotificationPropertyModel model)
        {
            // Only TagGroup and NotificationAlias are used. Properties in the model is ignored
            // when deleting.
            return SVTags.DeleteNotification(model.TagGroup, model.NotificationAlias);
        }

        [HttpPost("GetBit")]
        public bool GetBit([FromBody] ManipulateBitsModel model)
        {
            // GetBit takes Operand and then BitPosition.
            return SVTags.GetBit(model.Operand, model.BitPosition);
        }

        [HttpPost("SetBit")]
        public int SetBit([FromBody] ManipulateBitsModel model)
        {
            // SetBit takes the bit value before the position, unlike GetBit, where the position
            // follows Operand directly. Keep this argument order when changing either call.
            return SVTags.SetBit(model.Operand, model.BitValue, model.BitPosition);
        }
    }
}
