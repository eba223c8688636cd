/*
 * Exposes alarm operations as HTTP POST endpoints, each reading a JSON body into a model and
 * passing chosen fields to the static SVAlarms class. The controller keeps no state of its own, so
 * calls can come in any order and each request stands alone. Endpoints whose name ends in "1" call
 * a different overload of the same SVAlarms method, usually adding or dropping Message and
 * Priority. List queries serialize their result with JsonHelper and return it as a string, while
 * counts, flags and lists are returned as they are for the framework to serialize. The two export
 * endpoints parse optional Start and End dates and fill in defaults. The file-writing export also
 * limits the target path to the project folder.
 */
using ConfigSuite.ProjectSettings;
using Microsoft.AspNetCore.Mvc;
using ZentaDex.Libs;
using WebAppServerApi.Helpers;
using WebAppServerApi.Models;

namespace WebAppServerApi.Controllers;

/// <summary>
/// [ApiController] makes the framework bind the [FromBody] models from JSON and reject a body that
/// cannot be bound with an automatic HTTP 400, before any action runs; the route prefix is the
/// controller name, so this endpoint is POST SVAlarms/EnableBooleanTrue.
/// </summary>
[ApiController]
[Route("[controller]")]
public class SVAlarmsController : ControllerBase
{
    /// <summary>
    /// Only Tag reaches SVAlarms here, and any Message or Priority in the body is ignored; the "1"
    /// route is the one that forwards them.
    /// </summary>
    [HttpPost("EnableBooleanTrue")]
    public void EnableBooleanTrue([FromBody] AlarmModel model)
    {
        SVAlarms.EnableBooleanTrue(
            model.Tag);
    }

    /// <summary>
    /// Same alarm as EnableBooleanTrue, but uses the overload that also takes the body's Message
    /// and Priority.
    /// </summary>
    [HttpPost("EnableBooleanTrue1")]
    public void EnableBooleanTrue1([FromBody] AlarmModel model)
    {
        SVAlarms.EnableBooleanTrue(
            model.Tag,
            model.Message,
            model.Priority);
    }

    [HttpPost("EnableBooleanFalse")]
    public void EnableBooleanFalse([FromBody] AlarmModel model)
    {
        SVAlarms.EnableBooleanFalse(
            model.Tag);
    }

    [HttpPost("EnableBooleanFalse1")]
    public void EnableBooleanFalse1([FromBody] AlarmModel model)
    {
        SVAlarms.EnableBooleanFalse(
            model.Tag,
            model.Message,
            model.Priority);
    }

    [HttpPost("DisableBooleanTrue")]
    public void DisableBooleanTrue([FromBody] AlarmModel model)
    {
        SVAlarms.DisableBooleanTrue(
            model.Tag);
    }

    [HttpPost("DisableBooleanFalse")]
    public void DisableBooleanFalse([FromBody] AlarmModel model)
    {
        SVAlarms.DisableBooleanFalse(
            model.Tag);
    }

    /// <summary>
    /// Limit is passed with the tag; Message and Priority are ignored unless the EnableLoLo1 route
    /// is used.
    /// </summary>
    [HttpPost("EnableLoLo")]
    public void EnableLoLo([FromBody] AlarmModel model)
    {
        SVAlarms.EnableLoLo(
            model.Tag,
            model.Limit);
    }

    [HttpPost("EnableLoLo1")]
    public void EnableLoLo1([FromBody] AlarmModel model)
    {
        SVAlarms.EnableLoLo(
            model.Tag,
            model.Limit,
            model.Message,
            model.Priority);
    }

    [HttpPost("EnableLo")]
    public void EnableLo([FromBody] AlarmModel model)
    {
        SVAlarms.EnableLo(
            model.Tag,
            model.Limit);
    }

    [HttpPost("EnableLo1")]
    public void EnableLo1([FromBody] AlarmModel model)
    {
        SVAlarms.EnableLo(
            model.Tag,
            model.Limit,
            model.Message,
            model.Priority);
    }

    [HttpPost("EnableHiHi")]
    public void EnableHiHi([FromBody] AlarmModel model)
    {
        SVAlarms.EnableHiHi(
            model.Tag,
            model.Limit);
    }

    [HttpPost("EnableHiHi1")]
    public void EnableHiHi1([FromBody] AlarmModel model)
    {
        SVAlarms.EnableHiHi(
            model.Tag,
            model.Limit,
            model.Message,
            model.Priority);
    }

    [HttpPost("EnableHi")]
    public void EnableHi([FromBody] AlarmModel model)
    {
        SVAlarms.EnableHi(
            model.Tag,
            model.Limit);
    }

    [HttpPost("EnableHi1")]
    public void EnableHi1([FromBody] AlarmModel model)
    {
        SVAlarms.EnableHi(
            model.Tag,
            model.Limit,
            model.Message,
            model.Priority);
    }

    /// <summary>
    /// Disable endpoints forward only Tag, so one AlarmModel type serves enabling and disabling
    /// alike.
    /// </summary>
    [HttpPost("DisableLoLo")]
    public void DisableLoLo([FromBody] AlarmModel model)
    {
        SVAlarms.DisableLoLo(
            model.Tag);
    }

    [HttpPost("DisableLo")]
    public void DisableLo([FromBody] AlarmModel model)
    {
        SVAlarms.DisableLo(
            model.Tag);
    }

    [HttpPost("DisableHiHi")]
    public void DisableHiHi([FromBody] AlarmModel model)
    {
        SVAlarms.DisableHiHi(
            model.Tag);
    }

    [HttpPost("DisableHi")]
    public void DisableHi([FromBody] AlarmModel model)
    {
        SVAlarms.DisableHi(
            model.Tag);
    }

    /// <summary>
    /// The pairing is reversed here: the plain route forwards Message and Priority, and
    /// EnableDeviation1 omits them, so a client must choose by route and not by the suffix.
    /// </summary>
    [HttpPost("EnableDeviation")]
    public void EnableDeviation([FromBody] AlarmModel model)
    {
        SVAlarms.EnableDeviation(
            model.Tag,
            model.Variance,
            model.TimeToLevelUp,
            model.Message,
            model.Priority);
    }

    [HttpPost("EnableDeviation1")]
    public void EnableDeviation1([FromBody] AlarmModel model)
    {
        SVAlarms.EnableDeviation(
            model.Tag,
            model.Variance,
            model.TimeToLevelUp);
    }

    [HttpPost("DisableDeviation")]
    public void DisableDeviation([FromBody] AlarmModel model)
    {
        SVAlarms.DisableDeviation(
            model.Tag);
    }

    /// <summary>
    /// As with deviation, the plain route carries Message and Priority and the "1" route sends only
    /// Tag and Time.
    /// </summary>
    [HttpPost("EnableWatchDog")]
    public void EnableWatchDog([FromBody] AlarmModel model)
    {
        SVAlarms.EnableWatchDog(
            model.Tag,
            model.Time,
            model.Message,
            model.Priority);
    }

    [HttpPost("EnableWatchDog1")]
    public void EnableWatchDog1([FromBody] AlarmModel model)
    {
        SVAlarms.EnableWatchDog(
            model.Tag,
            model.Time);
    }

    [HttpPost("DisableWatchDog")]
    public void DisableWatchDog([FromBody] AlarmModel model)
    {
        SVAlarms.DisableWatchDog(
            model.Tag);
    }

    /// <summary>
    /// Deadband and Time both go with the tag; EnableFreeze1 is the overload without Message and
    /// Priority.
    /// </summary>
    [HttpPost("EnableFreeze")]
    public void EnableFreeze([FromBody] AlarmModel model)
    {
        SVAlarms.EnableFreeze(
            model.Tag,
            model.Deadband,
            model.Time,
            model.Message,
            model.Priority);
    }

    [HttpPost("EnableFreeze1")]
    public void EnableFreeze1([FromBody] AlarmModel model)
    {
        SVAlarms.EnableFreeze(
            model.Tag,
            model.Deadband,
            model.Time);
    }

    [HttpPost("DisableFreeze")]
    public void DisableFreeze([FromBody] AlarmModel model)
    {
        SVAlarms.DisableFreeze(
            model.Tag);
    }

    /// <summary>
    /// Takes no body even though it is a POST, and returns the tag list as JSON text produced by
    /// JsonHelper, not as a framework-serialized object.
    /// </summary>
    [HttpPost("GetAllAlarmedTags")]
    public string GetAllAlarmedTags()
    {
        var tags = SVAlarms.GetAllAlarmedTags();

        return JsonHelper.ConvertToJsonString(tags);
    }

    [HttpPost("GetAllAlarmedTags1")]
    public string GetAllAlarmedTags1([FromBody] TagAlarmModel model)
    {
        // StartDate is turned into a DateTime by Converters.ConvertToDateTime before it is used,
        // together with Types and State, to filter the tags.
        var tags = SVAlarms.GetAllAlarmedTags(
            Converters.ConvertToDateTime(model.StartDate),
            model.Types,
            model.State);
        
        return JsonHelper.ConvertToJsonString(tags);
    }

    [HttpPost("GetAllAcknowledgedTags")]
    public string GetAllAcknowledgedTags()
    {
        var tags = SVAlarms.GetAllAcknowledgedTags();

        return JsonHelper.ConvertToJsonString(tags);
    }

    [HttpPost("GetAllAcknowledgedTags1")]
    public string GetAllAcknowledgedTags1([FromBody] TagAlarmModel model)
    {
        var tags = SVAlarms.GetAllAcknowledgedTags(
            Converters.ConvertToDateTime(model.StartDate),
            model.Types,
            model.State);

        return JsonHelper.ConvertToJsonString(tags);
    }

    [HttpPost("GetAllNormalizedTags")]
    public string GetAllNormalizedTags()
    {
        var tags = SVAlarms.GetAllNormalizedTags();

        return JsonHelper.ConvertToJsonString(tags);
    }

    [HttpPost("GetAllNormalizedTags1")]
    public string GetAllNormalizedTags1([FromBody] TagAlarmModel model)
    {
        var tags = SVAlarms.GetAllNormalizedTags(
            Converters.ConvertToDateTime(model.StartDate),
            model.Types,
            model.State);

        return JsonHelper.ConvertToJsonString(tags);
    }

    /// <summary>
    /// The count is returned as a bare int, which the framework writes straight into the response.
    /// </summary>
    [HttpPost("GetAlarmedTagsNumber")]
    public int GetAlarmedTagsNumber()
    {
        return SVAlarms.GetAlarmedTagsNumber();
    }

    [HttpPost("GetAlarmedTagsNumber1")]
    public int GetAlarmedTagsNumber1([FromBody] TagAlarmModel model)
    {
        return SVAlarms.GetAlarmedTagsNumber(
            Converters.ConvertToDateTime(model.StartDate),
            model.Types,
            model.State);
    }

    [HttpPost("GetAcknowledgedTagsNumber")]
    public int GetAcknowledgedTagsNumber()
    {
        return SVAlarms.GetAcknowledgedTagsNumber();
    }

    [HttpPost("GetAcknowledgedTagsNumber1")]
    public int GetAcknowledgedTagsNumber1([FromBody] TagAlarmModel model)
    {
        return SVAlarms.GetAcknowledgedTagsNumber(
            Converters.ConvertToDateTime(model.StartDate),
            model.Types,
            model.State);
    }

    [HttpPost("GetNormalizedTagsNumber")]
    public int GetNormalizedTagsNumber()
    {
        return SVAlarms.GetNormalizedTagsNumber();
    }

    [HttpPost("GetNormalizedTagsNumber1")]
    public int GetNormalizedTagsNumber1([FromBody] TagAlarmModel model)
    {
        return SVAlarms.GetNormalizedTagsNumber(
            Converters.ConvertToDateTime(model.StartDate),
            model.Types,
            model.State);
    }

    /// <summary>
    /// Uses AlarmStatusModel, whose TagName and single Type pick one alarm on one tag; the status
    /// string from SVAlarms is returned unchanged.
    /// </summary>
    [HttpPost("GetTagAlarmStatus")]
    public string GetTagAlarmStatus([FromBody] AlarmStatusModel model)
    {
        return SVAlarms.GetTagAlarmStatus(
            model.TagName,
            model.Type);
    }

    [HttpPost("GetTagAlarmsByState")]
    public List<string> GetTagAlarmsByState([FromBody] TagAlarmModel model)
    {
        return SVAlarms.GetTagAlarmsByState(
            model.TagName,
            model.State);
    }

    /// <summary>
    /// Acknowledges the alarms of the given Types on TagName and returns nothing, so the client
    /// gets no success flag.
    /// </summary>
    [HttpPost("Ack")]
    public void Ack([FromBody] TagAlarmModel model)
    {
        SVAlarms.Ack(
            model.TagName,
            model.Types);
    }

    /// <summary>
    /// The bool from SVAlarms.Create is passed back to the client unchanged.
    /// </summary>
    [HttpPost("Create")]
    public bool Create([FromBody] AlarmsRTManipulationModel model)
    {
        return SVAlarms.Create(
            model.AlarmName,
            model.ConnectionItem);
    }

    [HttpPost("Delete")]
    public bool Delete([FromBody] AlarmsRTManipulationModel model)
    {
        return SVAlarms.Delete(
            model.AlarmName);
    }

    /// <summary>
    /// NeverDelete and DaysToKeep are forwarded with the tag list, so the client sets the retention
    /// of the updated tags in the same call.
    /// </summary>
    [HttpPost("UpdateTags")]
    public bool UpdateTags([FromBody] AlarmsRTManipulationModel model)
    {
        return SVAlarms.UpdateTags(
            model.AlarmName,
            model.TagsToUpdate,
            model.NeverDelete,
            model.DaysToKeep);
    }

    [HttpPost("RemoveTags")]
    public bool RemoveTags([FromBody] AlarmsRTManipulationModel model)
    {
        return SVAlarms.RemoveTags(
            model.AlarmName,
            model.TagsToRemove);
    }

    [HttpPost("GetAlarmHistoryTagsList")]
    public List<string> GetAlarmHistoryTagsList([FromBody] AlarmsRTManipulationModel model)
    {
        return SVAlarms.GetAlarmHistoryTagsList(
            model.AlarmName);
    }

    [HttpPost("GetAlarmHistoryHeader")]
    public List<string> GetAlarmHistoryHeader([FromBody] AlarmsRTManipulationModel model)
    {
        return SVAlarms.GetAlarmHistoryHeader(
            model.AlarmName);
    }

    [HttpPost("GetAlarmHistoryTagProperties")]
    public List<string> GetAlarmHistoryTagProperties([FromBody] AlarmsRTManipulationModel model)
    {
        return SVAlarms.GetAlarmHistoryTagProperties(
            model.AlarmName,
            model.TagName);
    }

    /// <summary>
    /// ConnectionItem from the model is reused as the second argument when setting the history
    /// header.
    /// </summary>
    [HttpPost("SetAlarmHistoryHeader")]
    public void SetAlarmHistoryHeader([FromBody] AlarmsRTManipulationModel model)
    {
        SVAlarms.SetAlarmHistoryHeader(
            model.AlarmName,
            model.ConnectionItem);
    }

    [HttpPost("ExportAlarmsToCsv")]
    public bool ExportAlarmsToCsv([FromBody] AlarmExportModel model)
    {
        DateTime start;

        // tryParseDate runs twice, once to test for null and once to take the value; when Start is
        // missing or cannot be parsed, the export starts at the Unix epoch so that no earlier
        // record is cut off.
        if (ValleTor.tryParseDate(model.Start)!= null)
        {
            start = (DateTime)ValleTor.tryParseDate(model.Start)!;
        }
        else
        {
            start = new DateTime(1970, 1, 1);
        }

        DateTime end;

        if (ValleTor.tryParseDate(model.End)!= null)
        {
            end = (DateTime)ValleTor.tryParseDate(model.End)!;
        }
        else
        {
            // A missing or unparseable End becomes the server's local time at the moment of the
            // request.
            end = DateTime.Now;
        }

        // If InFolder gives no string for FilePath under the project path, the pattern fails and
        // && short-circuits, so nothing is exported and false is returned. Otherwise the result of
        // SVAlarms.ExportAlarmsToCsv is returned, with false passed as its last argument.
        return PathHelper.InFolder(Kernel.Helpers.Paths.ProjectPath, model.FilePath) is string path && SVAlarms.ExportAlarmsToCsv(
            path,
            model.Tags,
            model.Groups,
            model.AlarmTypes,
            model.Priorities,
            start,
            end,
            false);
    }

    [HttpPost("GetAlarmsToCsv")]
    public string GetAlarmsToCsv([FromBody] AlarmExportModel model)
    {
        // Start and End follow the same defaults as in ExportAlarmsToCsv: the Unix epoch start and
        // the current local time.
        DateTime start;
        DateTime end;

        if (ValleTor.tryParseDate(model.Start)!= null)
        {
            start = (DateTime)ValleTor.tryParseDate(model.Start)!;
        }
        else
        {
            start = new DateTime(1970, 1, 1);
        }

        if (ValleTor.tryParseDate(model.End)!= null)
        {
            end = (DateTime)ValleTor.tryParseDate(model.End)!;
        }
        else
        {
            end = DateTime.Now;
        }

        // FilePath is passed straight to SVAlarms here without the InFolder step, and the alarms
        // come back as an array, not as a file result.
        var heatedAlarms = SVAlarms.GetAlarmsToCsv(
            model.FilePath,
            model.Tags,
            model.Groups,
            model.AlarmTypes,
            model.Priorities,
            start,
            end);

        // With no alarms, the response is an empty string and not an array holding only the header
        // line, so clients must handle both shapes.
        if (heatedAlarms is null || heatedAlarms.Length == 0)
        {
            return "";
        }

        // The project's export separator joins both the header names and each alarm's fields, so
        // all lines in the output split the same way.
        var separator = ProjectSettingsHandler.ExportSeparator;

        var headers = string.Join(separator, Kernel.Helpers.Constants.CsvAlarmsHeaders);

        // The result is a JSON array of strings: the header line first, then one line per alarm;
        // two alarms give three elements.
        var jsonArray = new System.Text.Json.Nodes.JsonArray();

        jsonArray.Add(headers);

        for (var i = 0; i < heatedAlarms.Length; i++)
        {
            var heatedAlarm = heatedAlarms[i];

            // Each alarm turns itself into CSV fields; null is passed as the argument this method
            // takes.
            var fields = heatedAlarm.ConvertToCsvLineFields(null);

            jsonArray.Add(string.Join(separator, fields));
        }

        // JsonArray.ToString writes the array out as JSON text, and that text is the response
        // body.
        return jsonArray.ToString();
    }
}
