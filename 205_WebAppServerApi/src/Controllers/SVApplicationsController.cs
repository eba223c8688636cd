/*
 * Exposes operations of the static SVApplications class as HTTP endpoints, with each action
 * mapping one POST route to a single library call and returning that call's result, if any, as the
 * response. The controller holds no state of its own, so requests share whatever state
 * SVApplications keeps, and no call order is enforced here. Request data arrives as small body
 * models whose fields are copied straight into the call arguments. Where the library has
 * overloads, each one gets its own route name with a numeric suffix, because one route cannot
 * choose between C# overloads.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using ZentaDex.Libs;
using System.Security.Cryptography.X509Certificates;
using WebAppServerApi.Helpers;
using WebAppServerApi.Models;

namespace WebAppServerApi.Controllers
{
    /// <summary>
    /// The [controller] token makes every route below start with SVApplications, so this action is
    /// reached at SVApplications/stopApp. Every action is POST-only, including the ones that only
    /// read a value such as appPath or GetEmailList.
    /// </summary>
    [Route("[controller]")]
    [ApiController]
    public class SVApplicationsController : ControllerBase
    {
        [HttpPost("stopApp")]
        public bool StopApp()
        {
            return SVApplications.StopApp();
        }

        [HttpPost("startEngine")]
        public bool StartEngine([FromBody] EngineModel model)
        {
            return SVApplications.StartEngine(model.engine);
        }

        [HttpPost("stopEngine")]
        public bool StopEngine([FromBody] EngineModel model)
        {
            return SVApplications.StopEngine(model.engine);
        }

        [HttpPost("restartEngine")]
        public bool RestartEngine([FromBody] EngineModel model)
        {
            return SVApplications.RestartEngine(model.engine);
        }

        [HttpPost("pauseEngines")]
        public bool PauseEngines()
        {
            return SVApplications.PauseEngines();
        }

        [HttpPost("unpauseEngines")]
        public bool UnpauseEngines()
        {
            return SVApplications.UnpauseEngines();
        }

        [HttpPost("output")]
        public void Output([FromBody] OutputModel model)
        {
            SVApplications.Output(model.message);
        }

        /// <summary>
        /// Run and Run1 reach the same library method name. Run sends only the path, while Run1
        /// also forwards the model's parameters.
        /// </summary>
        [HttpPost("run")]
        public void Run([FromBody] RunModel model)
        {
            SVApplications.Run(model.path);
        }

        [HttpPost("run1")]
        public void Run1([FromBody] RunModel model)
        {
            SVApplications.Run(model.path, model.parameters);
        }

        [HttpPost("appPath")]
        public string AppPath()
        {
            return SVApplications.AppPath();
        }

        [HttpPost("projectPath")]
        public string ProjectPath()
        {
            return SVApplications.ProjectPath();
        }

        [HttpPost("RunAndWait")]
        public void RunAndWait([FromBody] RunModel model)
        {
        }

        [HttpPost("RunAndWait1")]
        public void RunAndWait1([FromBody] RunModel model)
        {
        }

        [HttpPost("RunAndWait2")]
        public void RunAndWait2([FromBody] RunModel model)
        {
        }

        /// <summary>
        /// Clients reach this action at SVApplications/dsconnectViewer, because the route string,
        /// not the method name, sets the path.
        /// </summary>
        [HttpPost("dsconnectViewer")]
        public bool DisconnectViewer()
        {
            return SVApplications.DisconnectViewer();
        }

        [HttpPost("stopViewer")]
        public bool StopViewer()
        {
            return SVApplications.StopViewer();
        }

        [HttpPost("DisableSave")]
        public void DisableSave()
        {
        }

        [HttpPost("EnableSave")]
        public void EnableSave()
        {
        }

        /// <summary>
        /// The call is made synchronously within the action, so the HTTP response is sent only
        /// after SVApplications.Sleep returns.
        /// </summary>
        [HttpPost("Sleep")]
        public void Sleep([FromBody] SleepModel model)
        {
            SVApplications.Sleep(model.millisecondsTimeout);
        }

        /// <summary>
        /// The request body carries the full sender account, password, and SMTP host, port and
        /// domain, and the library's bool result is returned as the response.
        /// </summary>
        [HttpPost("SendEmail")]
        public bool SendEmail([FromBody] EmailModel model)
        {
            return SVApplications.SendEmail(model.senderEmail,
                                            model.senderUsername,
                                            model.senderPassword,
                                            model.senderName,
                                            model.recipientEmails,
                                            model.emailSubject,
                                            model.emailBody,
                                            model.smtpClientHost,
                                            model.smtpClientPort,
                                            model.smtpDomain,
                                            model.attachments);
        }

        /// <summary>
        /// The same EmailModel is used here, but only Alias, the recipients, subject, body and
        /// attachments are read. The sender and SMTP fields in the body are ignored on this route.
        /// </summary>
        [HttpPost("SendEmail1")]
        public bool SendEmail1([FromBody] EmailModel model)
        {
            return SVApplications.SendEmail(model.Alias,
                                            model.recipientEmails,
                                            model.emailSubject,
                                            model.emailBody,
                                            model.attachments);
        }

        /// <summary>
        /// Nothing is returned to the HTTP caller. The model's statusTag is passed to the library
        /// along with the message fields.
        /// </summary>
        [HttpPost("SendEmailAsync")]
        public void SendEmailAsync([FromBody] EmailModel model)
        {
            SVApplications.SendEmailAsync(model.senderEmail,
                                          model.senderUsername,
                                          model.senderPassword,
                                          model.senderName,
                                          model.recipientEmails,
                                          model.emailSubject,
                                          model.emailBody,
                                          model.smtpClientHost,
                                          model.smtpClientPort,
                                          model.smtpDomain,
                                          model.attachments,
                                          model.statusTag);
        }

        [HttpPost("SendEmailAsync1")]
        public void SendEmailAsync1([FromBody] EmailModel model)
        {
            SVApplications.SendEmailAsync(model.Alias,
                                          model.recipientEmails,
                                          model.emailSubject,
                                          model.emailBody,
                                          model.attachments,
                                          model.statusTag);
        }

        [HttpPost("SendWhatsApp")]
        public bool SendWhatsApp([FromBody] WhatsAppModel model)
        {
            return SVApplications.SendWhatsApp(model.Alias, model.RecipientPhoneNumber, model.Body);
        }

        /// <summary>
        /// The DecimalNumber model's iDecimal value is forwarded unchanged.
        /// </summary>
        [HttpPost("SetDecimalNumbers")]
        public void SetDecimalNumbers([FromBody] DecimalNumber model)
        {
            SVApplications.SetDecimalNumbers(model.iDecimal);
        }

        [HttpPost("GetEmailList")]
        public List<string> GetEmailList()
        {
            return SVApplications.GetEmailList();
        }

        /// <summary>
        /// The create and delete routes for email and WhatsApp entries return the library's Int32
        /// result unchanged. The delete routes read only Alias from the NotificationPropertyModel
        /// and ignore Properties.
        /// </summary>
        [HttpPost("CreateEmail")]
        public Int32 CreateEmail([FromBody] NotificationPropertyModel model)
        {
            return SVApplications.CreateEmail(model.Alias, model.Properties);
        }

        [HttpPost("DeleteEmail")]
        public Int32 DeleteEmail([FromBody] NotificationPropertyModel model)
        {
            return SVApplications.DeleteEmail(model.Alias);
        }

        /// <summary>
        /// Settings for one alias come back as a string-to-string dictionary, which the framework
        /// serializes to a JSON object.
        /// </summary>
        [HttpPost("GetEmailSettings")]
        public Dictionary<string, string> GetEmailSettings([FromBody] NotificationPropertyModel model)
        {
            return SVApplications.GetEmailSettings(model.Alias);
        }

        [HttpPost("GetWhatsAppList")]
        public List<string> GetWhatsAppList()
        {
            return SVApplications.GetWhatsAppList();
        }

        [HttpPost("CreateWhatsApp")]
        public Int32 CreateWhatsApp([FromBody] NotificationPropertyModel model)
        {
            return SVApplications.CreateWhatsApp(model.Alias, model.Properties);
        }

        [HttpPost("DeleteWhatsApp")]
        public Int32 DeleteWhatsApp([FromBody] NotificationPropertyModel model)
        {
            return SVApplications.DeleteWhatsApp(model.Alias);
        }

        [HttpPost("GetWhatsAppSettings")]
        public Dictionary<string, string> GetWhatsAppSettings([FromBody] NotificationPropertyModel model)
        {
            return SVApplications.GetWhatsAppSettings(model.Alias);
        }

        [HttpPost("openRegisteLicense")]
        public void OpenRegisteLicense()
        {
            SVApplications.OpenRegisteLicense();
        }

        /// <summary>
        /// Connected viewers can be listed here and then dropped individually by Ip or Id through
        /// the two routes below, or through dsconnectViewer and stopViewer.
        /// </summary>
        [HttpPost("GetConnectedViewers")]
        public List<string> GetConnectedViewers()
        {
            return SVApplications.GetConnectedViewers();
        }

        /// <summary>
        /// Only Ip is read from the ConnectedClientsModel here, and only Id in the next action.
        /// </summary>
        [HttpPost("DisconnectViewerByIp")]
        public void DisconnectViewerByIp([FromBody] ConnectedClientsModel model)
        {
            SVApplications.DisconnectViewerByIp(model.Ip);
        }

        [HttpPost("DisconnectViewerById")]
        public void DisconnectViewerById([FromBody] ConnectedClientsModel model)
        {
            SVApplications.DisconnectViewerById(model.Id);
        }
    }
}
