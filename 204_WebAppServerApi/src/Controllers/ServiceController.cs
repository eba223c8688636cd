/*
 * Accepts a POST carrying a service name and passes that name to the event engine, which raises
 * its execute-service event.
 */
using Microsoft.AspNetCore.Cors;
using Microsoft.AspNetCore.Mvc;
using WebAppServerApi.Models;
using System.Text.Json;
using CommonTypes;

namespace WebAppServerApi.Controllers
{
    [ApiController]
    [Route("[controller]")]
    public class ServiceController : ControllerBase
    {
        /// <summary>
        /// The controller route token makes the full path Service/executeService.
        /// </summary>
        [HttpPost("executeService")]
        public void ExecuteService([FromBody] ServiceModel model)
        {
            EventsEngine.AbstractEventEngine.RaiseExecuteService(model.serviceName);
        }
    }
}
