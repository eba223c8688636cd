/*
 * Exposes POST endpoints under the route "TordaLin" that forward driver operations to static
 * ZentaDex.Libs.DorvaRex methods. Every call is keyed by the DocName and Type fields. Create,
 * delete, tag and header requests bind to TordaLinModel.DriverModel, while the read and write
 * settings bind to DriverReadWriteModel. Most results pass through unchanged. The two list queries
 * are flattened into a single "||"-separated string, and BrowseItem always supplies an empty third
 * argument.
 */
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;
using WebAppServerApi.Models;

namespace WebAppServerApi.Controllers
{
    [ApiController]
    [Route("[controller]")]
    public class TordaLinController : ControllerBase
    {

        /// <summary>
        /// Create is the only call that passes ChannelName. Configurations is also sent by
        /// SetDriverHeaders.
        /// </summary>
        [HttpPost("Create")]
        public bool Create([FromBody]TordaLinModel.DriverModel model)
        {
            return ZentaDex.Libs.DorvaRex.Create(model.ChannelName, model.DocName, model.Type, model.Configurations);
        }
        [HttpPost("Delete")]
        public bool Delete([FromBody] TordaLinModel.DriverModel model)
        {
            return ZentaDex.Libs.DorvaRex.Delete(model.DocName, model.Type);
        }

        /// <summary>
        /// AppendTags sends the ConfigurationsTags field, whereas RemoveTags sends the separate
        /// Tags field. A client must fill the field that matches the endpoint it calls.
        /// </summary>
        [HttpPost("AppendTags")]
        public bool AppendTags([FromBody] TordaLinModel.DriverModel model)
        {
            return ZentaDex.Libs.DorvaRex.AppendTags(model.DocName, model.Type, model.ConfigurationsTags);
        }
        [HttpPost("RemoveTags")]
        public bool RemoveTags([FromBody] TordaLinModel.DriverModel model)
        {
            return ZentaDex.Libs.DorvaRex.RemoveTags(model.DocName, model.Type, model.Tags);
        }

        /// <summary>
        /// The four settings endpoints all pass Enable. It is paired with Tag for the two trigger
        /// settings, with Time for the refresh setting, and with nothing for SetTagChangedOnWrite.
        /// </summary>
        [HttpPost("SetTriggerOnRead")]
        public bool SetTriggerOnRead([FromBody] TordaLinModel.DriverReadWriteModel model)
        {
            return ZentaDex.Libs.DorvaRex.SetTriggerOnRead(model.DocName, model.Type, model.Enable, model.Tag);
        }
        [HttpPost("SetRefreshTimeOnRead")]
        public bool SetRefreshTimeOnRead([FromBody] TordaLinModel.DriverReadWriteModel model)
        {
            return ZentaDex.Libs.DorvaRex.SetRefreshTimeOnRead(model.DocName, model.Type, model.Enable, model.Time);
        }
        [HttpPost("SetTriggerOnWrite")]
        public bool SetTriggerOnWrite([FromBody] TordaLinModel.DriverReadWriteModel model)
        {
            return ZentaDex.Libs.DorvaRex.SetTriggerOnWrite(model.DocName, model.Type, model.Enable, model.Tag);
        }
        [HttpPost("SetTagChangedOnWrite")]
        public bool SetTagChangedOnWrite([FromBody] TordaLinModel.DriverReadWriteModel model)
        {
            return ZentaDex.Libs.DorvaRex.SetTagChangedOnWrite(model.DocName, model.Type, model.Enable);
        }

        [HttpPost("GetDriverHeader")]
        public string GetDriverHeader([FromBody] TordaLinModel.DriverModel model)
        {
            // Each entry is appended with a trailing "||". For example, entries "A" and "B" build
            // "A||B||", and dropping the last two characters gives "A||B".
            string joined = "";
            foreach (string entry in ZentaDex.Libs.DorvaRex.GetDriverHeader(model.DocName, model.Type))
                joined = joined + entry + "||";
            // The length check keeps an empty list returning "". Calling Remove(-2) on an empty
            // string would throw ArgumentOutOfRangeException.
            if (joined.Length > 0)
                return joined.Remove(joined.Length - 2);
            return joined;
        }

        [HttpPost("GetDriverTagsList")]
        public string GetDriverTagsList([FromBody] TordaLinModel.DriverModel model)
        {
            // Uses the same join-and-trim approach as GetDriverHeader, so an empty tag list also
            // returns "".
            string joined = "";
            foreach (string entry in ZentaDex.Libs.DorvaRex.GetDriverTagsList(model.DocName, model.Type))
                joined = joined + entry + "||";
            if (joined.Length > 0)
                return joined.Remove(joined.Length - 2);
            return joined;
        }
        /// <summary>
        /// The int from the library is returned as-is, and nothing here interprets it.
        /// </summary>
        [HttpPost("SetDriverHeaders")]
        public int SetDriverHeaders([FromBody] TordaLinModel.DriverModel model)
        {
            return ZentaDex.Libs.DorvaRex.SetDriverHeaders(model.DocName, model.Type, model.Configurations);
        }

        [HttpPost("OpenTagIntegration")]
        public int OpenTagIntegration([FromBody] TordaLinModel.DriverModel model)
        {
            return ZentaDex.Libs.DorvaRex.OpenTagIntegration(model.DocName, model.Type);
        }
        /// <summary>
        /// The third argument is always the empty string, and no field of the request body can
        /// change it.
        /// </summary>
        [HttpPost("BrowseItem")]
        public int BrowseItem([FromBody] TordaLinModel.DriverModel model)
        {
            return ZentaDex.Libs.DorvaRex.BrowseItem(model.DocName, model.Type, "");
        }

    }
}
