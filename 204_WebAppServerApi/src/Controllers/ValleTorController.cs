/*
 * Exposes the static ValleTor history operations as HTTP POST actions under a route named after
 * the controller. Each action reads a model from the JSON body, passes its fields to one ValleTor
 * method and returns that result, either directly or as JSON text. The controller holds no fields,
 * so requests share no state here. The read actions differ mainly in how they build the time
 * range: from the tag's first stored date up to now, from epoch milliseconds, or from date strings
 * with fallback values.
 */
using Kernel.AppClient;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using ZentaDex.Libs;
using System.Text.Json;
using System.Text.Json.Nodes;
using WebAppServerApi.Helpers;
using WebAppServerApi.Models;

namespace WebAppServerApi.Controllers
{
    [Route("[controller]")]
    [ApiController]
    public class ValleTorController : ControllerBase
    {
        [HttpPost("LoadHistoryToTag")]
        public void LoadHistoryToTag([FromBody] LoadHistoryToTagModel model)
        {
            // Returns nothing, so the caller gets no report of whether the copy into the target
            // tag succeeded.
            ZentaDex.Libs.ValleTor.LoadHistoryToTag(model.startDate, model.daysCount, model.sourceTagName, model.targetTagName, model.numberOfValues);
        }

        [HttpPost("getTagHistoric")]
        public string getTagHistoric([FromBody] HistoryTagModel model)
        {
            // The range always starts at the tag's earliest stored value and ends at the server's
            // current local time, so the request model's own dates are ignored here.
            DateTime st = HistoryClientHelper.GetFirstHistoricDate(model.tagName);
            DateTime end = System.DateTime.Now;
            var result = ValleTor.getTagHistoric(model.tagName, st, end, 0);
            return JsonHelper.ConvertToJsonString(result);
        }

        // https://stackoverflow.com/questions/37016151/convert-timestamp-datetime-to-milliseconds-c-sharp
        [HttpPost("getTagHistoric1")]
        public string getTagHistoric1([FromBody] HistoryTagModel model)
        {
            // This epoch has an unspecified kind; marking the sum as UTC below is what makes
            // ToLocalTime shift it. For example, startDate 86400000 gives 1970-01-02 00:00 UTC,
            // which is then converted to the server's local zone.
            DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, 0);
            DateTime start = DateTime.SpecifyKind(epoch.AddMilliseconds(model.startDate), DateTimeKind.Utc).ToLocalTime();
            DateTime end = DateTime.SpecifyKind(epoch.AddMilliseconds(model.endDate), DateTimeKind.Utc).ToLocalTime();
            // The result is typed as object, so JsonHelper serializes whatever shape ValleTor
            // returns.
            object result = ValleTor.getTagHistoric(model.tagName, start, end, 0);
            return JsonHelper.ConvertToJsonString(result);
        }

        [HttpPost("Create")]
        public bool Create([FromBody] HistoryRTManipulationModel model)
        {
            // Passes the body's flag straight through, so the caller sees ValleTor's own success
            // value.
            return ZentaDex.Libs.ValleTor.Create(model.HistoryName, model.ConnectionItem, model.Tags);
        }

        [HttpPost("Delete")]
        public bool Delete([FromBody] HistoryRTManipulationModel model)
        {
            return ZentaDex.Libs.ValleTor.Delete(model.HistoryName);
        }

        [HttpPost("AppendTags")]
        public bool AppendTags([FromBody] HistoryRTManipulationModel model)
        {
            return ZentaDex.Libs.ValleTor.AppendTags(model.HistoryName, model.Tags);
        }

        [HttpPost("RemoveTags")]
        public bool RemoveTags([FromBody] HistoryRTManipulationModel model)
        {
            return ZentaDex.Libs.ValleTor.RemoveTags(model.HistoryName, model.Tags);
        }

        [HttpPost("UpdateTagsDeadband")]
        public bool UpdateTagsDeadband([FromBody] HistoryRTManipulationModel model)
        {
            return ZentaDex.Libs.ValleTor.UpdateTagsDeadband(model.HistoryName, model.TagsDeadbands);
        }

        [HttpPost("ChangeType")]
        public bool ChangeType([FromBody] HistoryRTManipulationModel model)
        {
            return ZentaDex.Libs.ValleTor.ChangeType(model.HistoryName, model.IsProperty, model.ConnectionItem);
        }

        [HttpPost("ChangeSettings")]
        public bool ChangeSettings([FromBody] HistoryRTManipulationModel model)
        {
            return ZentaDex.Libs.ValleTor.ChangeSettings(model.HistoryName, model.NeverDelete, model.DaysToKeep);
        }

        [HttpPost("AddSaveMode")]
        public bool AddSaveMode([FromBody] HistoryRTManipulationModel model)
        {
            return ZentaDex.Libs.ValleTor.AddSaveMode(model.HistoryName, model.Type, model.Param);
        }

        [HttpPost("RemoveSaveMode")]
        public bool RemoveSaveMode([FromBody] HistoryRTManipulationModel model)
        {
            return ZentaDex.Libs.ValleTor.RemoveSaveMode(model.HistoryName, model.Type);
        }

        /// <summary>
        /// GetHistoryHeader and GetHistoryTagsList return the lists as ValleTor builds them, and
        /// ASP.NET serializes them to a JSON array.
        /// </summary>
        [HttpPost("GetHistoryHeader")]
        public List<string> GetHistoryHeader([FromBody] HistoryRTManipulationModel model)
        {
            return ZentaDex.Libs.ValleTor.GetHistoryHeader(model.HistoryName);
        }

        [HttpPost("GetHistoryTagsList")]
        public List<string> GetHistoryTagsList([FromBody] HistoryRTManipulationModel model)
        {
            return ZentaDex.Libs.ValleTor.GetHistoryTagsList(model.HistoryName);
        }

        [HttpPost("GetTagsByTimestamp")]
        public string getTagsByTimestamp([FromBody] HistoryTagModelByTimestamp model)
        {
            // tryParseDate yields null for a missing or unparsable string, and the lines below
            // replace null with fixed bounds.
            DateTime? startValue = ValleTor.tryParseDate(model.startDate);
            DateTime? endValue = ValleTor.tryParseDate(model.endDate);

            // Without a start, the range opens at 1970-01-01 with unspecified kind; without an
            // end, it closes at the current local time.
            DateTime start = startValue ?? new DateTime(1970, 1, 1, 0, 0, 0, 0);
            DateTime end = endValue ?? DateTime.Now;

            List<string> lines = ValleTor.GetTagsByTimestamp(model.headers, model.tags,
                start, end, model.filterTag, model.filterValue, model.tsOffset);

            // Both a null and an empty result give an empty string rather than "[]", so callers
            // must handle a non-JSON empty reply.
            if (lines == null)
                return "";

            if (lines.Count == 0)
                return "";

            var jsonArray = new JsonArray();

            // Each line is added as a JSON string element, so a line that is itself JSON text ends
            // up escaped inside the array.
            lines.ForEach(line => {
                jsonArray.Add(line);
            });

            return jsonArray.ToString();
        }

        [HttpPost("ExportTagsByTimestamp")]
        public bool ExportTagsByTimestamp([FromBody] HistoryTagModelByTimestamp model)
        {
            DateTime? sTime = ValleTor.tryParseDate(model.startDate);
            DateTime? eTime = ValleTor.tryParseDate(model.endDate);
            DateTime start = (sTime.HasValue ? sTime.Value : new DateTime(1970, 1, 1, 0, 0, 0, 0));
            DateTime end = (eTime.HasValue ? eTime.Value : DateTime.Now);

            // The export runs only when InFolder returns a string path resolved against the
            // project folder. In every case, the action still returns true.
            if (PathHelper.InFolder(Kernel.Helpers.Paths.ProjectPath, model.filePath) is string path)
                ValleTor.ExportTagsByTimestamp(path, model.headers, model.tags,
                    start, end, model.filterTag, model.filterValue, model.tsOffset);

            return true;
        }

        [HttpPost("ChangeTableType")]
        public bool ChangeTableType([FromBody] ChangeTableTypeModel model)
        {
            // The model property is spelled StoreQUality, and it is passed as given.
            return ZentaDex.Libs.ValleTor.ChangeTableType(model.DocName, model.TableType, model.TableName, model.StoreQUality);
        }
    }
}
