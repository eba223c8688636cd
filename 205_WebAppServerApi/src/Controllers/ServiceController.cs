/*
 * Receives POSTs at Service/executeService and passes the body's service name to the event
 * engine's static execute-service raise method.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using EventsEngine;
using WebAppServerApi.Models;

namespace WebAppServerApi.Controllers
{
    [ApiController]
    [Route("[controller]")]
    public class ServiceController : ControllerBase
    {
        [HttpPost("executeService")]
        public void ExecuteService([FromBody] ServiceModel model)
        {
            // The action is void, so callers receive an empty success response.
            AbstractEventEngine.RaiseExecuteService(model.serviceName);
        }
    }
}
