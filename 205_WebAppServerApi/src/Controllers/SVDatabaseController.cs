/*
 * Turns JSON requests into calls on the static SVDatabase class, covering command strings run
 * against a connection, database and table-query setup, tag lists, and tick-to-date conversion.
 * Select, Insert, Delete and Update share one dispatch rule: an empty or missing provider string
 * selects the library overload that takes only the connection and command strings. List results
 * are returned as JSON text through JsonHelper, and a null result becomes an empty string. The
 * controller keeps no state between requests.
 */
using Microsoft.AspNetCore.Mvc;
using ZentaDex.Libs;
using System.Data;
using WebAppServerApi.Helpers;
using WebAppServerApi.Models;

namespace WebAppServerApi.Controllers
{
    [ApiController]
    [Route("[controller]")]
    public class SVDatabaseController : ControllerBase
    {
        [HttpPost("Select")]
        public string Select([FromBody] SVDatabaseModel model)
        {
            // For example, a ProvString of null or "" calls Select(ConnString, CmdString), while
            // any other value is added as the first argument to the three-argument overload.
            List<List<string>> lines = null;
            if (string.IsNullOrEmpty(model.ProvString))
                lines = SVDatabase.Select(model.ConnString, model.CmdString);
            else
                lines = SVDatabase.Select(model.ProvString, model.ConnString, model.CmdString);

            // A null result yields an empty string rather than JSON text, so callers must handle
            // both an empty response and JSON.
            if (lines == null)
                return "";

            return JsonHelper.ConvertToJsonString(lines);
        }

        [HttpPost("Insert")]
        public Int32 Insert([FromBody] SVDatabaseModel model)
        {
            // The dispatch works the same way as in Select, and the Int32 from the library is
            // returned as is.
            if (string.IsNullOrEmpty(model.ProvString))
            {
                return SVDatabase.Insert(model.ConnString, model.CmdString);
            }
            else
            {
                return SVDatabase.Insert(model.ProvString, model.ConnString, model.CmdString);
            }      
        }

        [HttpPost("Delete")]
        public Int32 Delete([FromBody] SVDatabaseModel model)
        {
            if (string.IsNullOrEmpty(model.ProvString))
            {
                return SVDatabase.Delete(model.ConnString, model.CmdString);
            }
            else
            {
                return SVDatabase.Delete(model.ProvString, model.ConnString, model.CmdString);
            }
        }

        [HttpPost("Update")]
        public Int32 Update([FromBody] SVDatabaseModel model)
        {
            if (string.IsNullOrEmpty(model.ProvString))
            {
                return SVDatabase.Update(model.ConnString, model.CmdString);
            }
            else
            {
                return SVDatabase.Update(model.ProvString, model.ConnString, model.CmdString);
            }
        }

        [HttpPost("CreateDatabase")]
        public bool CreateDatabase([FromBody] CreateDatabaseModel model)
        {
            return SVDatabase.CreateDatabase(model.ChannelName, model.DocName, model.ConnectionItem, model.Action, model.RetryInterval, model.Timeout);
        }

        [HttpPost("CreateTableQuery")]
        public bool CreateTableQuery([FromBody] CreateTableQueryModel model)
        {
            return SVDatabase.CreateTableQuery(model.DocName, model.QueryName, model.TableName, model.Key, model.Value, model.Ts, model.Quality);
        }

        [HttpPost("ConvertTicksToDateTime")]
        public string ConvertTicksToDateTime([FromBody] ConvertTicksToDateTimeModel model)
        {
            // The converted value is returned as text from its ToString, so the client receives a
            // formatted string rather than a structured date.
            return SVDatabase.ConvertTicksToDateTime(model.Ticks).ToString();
        }

        [HttpPost("ConvertTicksToDateTime2")]
        public string ConvertTicksToDateTime2([FromBody] ConvertTicksToDateTimeModel model)
        {
            // This route also forwards IsUTC, which selects the overload that takes it.
            return SVDatabase.ConvertTicksToDateTime(model.Ticks, model.IsUTC).ToString();
        }

        [HttpPost("AppendTagsToDatabase")]
        public void AppendTagsToDatabase([FromBody] AppendTagsDatabaseModel model)
        {
            SVDatabase.AppendTagsToDatabase(model.DocName, model.Tags);
        }

        [HttpPost("AppendTagsToDatabase1")]
        public bool AppendTagsToDatabase1([FromBody] AppendTagsDatabaseModel model)
        {
            bool res = false;
            // res starts as false, but as an out argument it is overwritten by whatever
            // AppendTagsToDatabase assigns, and that value becomes the response.
            SVDatabase.AppendTagsToDatabase(model.DocName, model.Tags, out res);
            return res;
        }

        [HttpPost("RemoveTagsFromDatabase")]
        public void RemoveTagsFromDatabase([FromBody] RemoveTagsFromDatabaseModel model)
        {
            SVDatabase.RemoveTagsFromDatabase(model.DocName, model.Tags);
        }

        [HttpPost("RemoveTagsFromDatabase1")]
        public bool RemoveTagsFromDatabase1([FromBody] RemoveTagsFromDatabaseModel model)
        {
            bool res = false;
            // This follows the same out-parameter pattern as AppendTagsToDatabase1.
            SVDatabase.RemoveTagsFromDatabase(model.DocName, model.Tags, out res);
            return res;
        }

        [HttpPost("GetDBConnections")]
        public string GetDBConnections()
        {
            var lines = SVDatabase.GetDBConnections();

            // A null list of connections yields an empty string, matching Select.
            if (lines == null)
                return "";

            return JsonHelper.ConvertToJsonString(lines);
        }
    }
}
