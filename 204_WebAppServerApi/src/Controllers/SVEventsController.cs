/*
 * Exposes ASP.NET Core POST endpoints under the route "SVEvents". Each endpoint copies fields from
 * a JSON body bound to SendModel or EventModel into a static ZentaDex.Libs.SVEvent method and
 * returns that method's result unchanged. The controller keeps no state, so every request is
 * independent. Send, Send1 and Send2 differ only in how many fields of the same model they pass.
 */
using System;
using System.Collections.Generic;
using Microsoft.AspNetCore.Mvc;
using WebAppServerApi.Models;

namespace WebAppServerApi.Controllers
{
    /// <summary>
    /// The "[controller]" token takes the class name without its "Controller" suffix, so the
    /// actions are reached at paths such as POST SVEvents/Send.
    /// </summary>
    [ApiController]
    [Route("[controller]")]
    public class SVEventsController : ControllerBase
    {
        /// <summary>
        /// A void action returns a success response with an empty body, so the caller gets no
        /// result back from any of the three Send variants.
        /// </summary>
        [HttpPost("Send")]
        public void Send([FromBody] SendModel model)
        {
            ZentaDex.Libs.SVEvent.Send(model.Message);
        }
        [HttpPost("Send1")]
        public void Send1([FromBody] SendModel model)
        {
            ZentaDex.Libs.SVEvent.Send(model.Group, model.Message);
        }
        [HttpPost("Send2")]
        public void Send2([FromBody] SendModel model)
        {
            ZentaDex.Libs.SVEvent.Send(model.Group, model.Priority, model.Message);
        }

        /// <summary>
        /// Only SaveEvent reads the Type, ActionType, ActionValue and Parameter fields. The remove
        /// and trigger endpoints below use only DocName, plus Alias where it is passed.
        /// </summary>
        [HttpPost("SaveEvent")]
        public bool SaveEvent([FromBody] EventModel model)
        {
            return ZentaDex.Libs.SVEvent.SaveEvent(model.DocName, model.Alias, model.Type, model.ActionType, model.ActionValue, model.Parameter);
        }
        [HttpPost("RemoveEvent")]
        public bool RemoveEvent([FromBody] EventModel model)
        {
            return ZentaDex.Libs.SVEvent.RemoveEvent(model.DocName, model.Alias);
        }
        [HttpPost("GetTriggerHeader")]
        public List<string> GetTriggerHeader([FromBody] EventModel model)
        {
            return ZentaDex.Libs.SVEvent.GetTriggerHeader(model.DocName);
        }
        [HttpPost("GetTriggerInfo")]
        public List<string> GetTriggerInfo([FromBody] EventModel model)
        {
            return ZentaDex.Libs.SVEvent.GetTriggerInfo(model.DocName, model.Alias);
        }
        [HttpPost("GetTriggerStatus")]
        public bool GetTriggerStatus([FromBody] EventModel model)
        {
            return ZentaDex.Libs.SVEvent.GetTriggerStatus(model.DocName, model.Alias);
        }
        [HttpPost("CreateTrigger")]
        public bool CreateTrigger([FromBody] EventModel model)
        {
            return ZentaDex.Libs.SVEvent.CreateTrigger(model.DocName);
        }
        /// <summary>
        /// Has no [FromBody] parameter, so anything posted in the body is ignored.
        /// </summary>
        [HttpPost("GetEventProperties")]
        public List<string> GetEventProperties()
        {
            return ZentaDex.Libs.SVEvent.GetEventProperties();
        }
        /// <summary>
        /// Reads only the four storage settings from the model and ignores DocName and Alias.
        /// </summary>
        [HttpPost("SetEventProperties")]
        public bool SetEventProperties([FromBody] EventModel model)
        {
            return ZentaDex.Libs.SVEvent.SetEventProperties(model.SaveEventsToDisk, model.NeverDeleteEventsHistory, model.DaysToKeepEvents, model.DatabaseConnection);
        }
    }
}
