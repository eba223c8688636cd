/*
 * Serves the HTTP endpoints that a browser viewer calls to register, send keep-alive pings and ask
 * what its current user may do on a graphic page. Most actions find the viewer from the page GUID
 * the client sends, through WebApiServer, then read or change its current user, activated time or
 * login block. Pings and GetSecurityInfo first record the client IP with LicenseInfo. A
 * disconnected IP is added back; any other IP just has its ping refreshed. GetSecurityInfo then
 * calls the other actions of this controller directly and returns their answers as one JSON
 * string. Permission checks turn the graphic name into a .gra file path, or a .tplt template path
 * when that file is missing.
 */
using Microsoft.AspNetCore.Mvc;
using System;
using WebAppServerApi.Models;
using WebAppServerApi.Classes;
using Kernel.Messages;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ServiceCommonTypes.Tags;
using ConfigSuite.ProjectSettings;
using ConfigSuite.Internationalization;
using Microsoft.AspNetCore.Http;
using System.Globalization;
using System.Text.Json;
using WebAppServerApi.Helpers;
using ConfigSuite.Security;
using Kernel.Security;
using Kernel.ProjectInfo;
using Kernel.Helpers;

namespace WebAppServerApi.Controllers
{
    [Route("[controller]")]
    [ApiController]
    public class SecurityController : ControllerBase
    {
        internal static SecurityController? Instance;

        /// <summary>
        /// Answer codes for CanOpenGraphic, sent as plain integers. -1 means the viewer, user or
        /// file could not be resolved, or an exception occurred. 0 means permission was refused and
        /// 1 means it was granted.
        /// </summary>
        public enum CanOpenGraphicResponse
        {
            Invalid = -1,
            False,
            True
        }

        /// <summary>
        /// Returns true on every GET, so a client can tell only whether the server answers at all.
        /// </summary>
        [HttpGet("CheckServer")]
        public bool CheckServer()
        {
            return true;
        }

        [HttpPost("CheckServer")]
        public bool CheckServer(PageGuidModel pageGuidModel)
        {
            // A null viewer means the page GUID is not registered, so the POST form tells the
            // client whether its own page session still exists.
            WebViewer viewer = WebApiServer.getCurrentWebViewer(pageGuidModel.pageGuid);
            return viewer != null;
        }

        [HttpGet("canRegisterViewer")]
        public bool CanRegisterViewer()
        {
            return WebApiServer.CanAddNewViewer(Request);
        }

        [HttpPost("registerViewer")]
        public bool RegisterViewer([FromBody] GraphicsModel model)
        {
            // The admission check runs again here because a client can post registerViewer without
            // calling canRegisterViewer first.
            if (!WebApiServer.CanAddNewViewer(Request))
                return false;

            string ip = WebApiServer.GetClientIp(Request);
            // The IP is taken off LicenseInfo's disconnected record before the viewer is added.
            // The result of TryAddViewer is not passed back: true only means admission passed.
            LicenseInfo.RemoveDisconnectedIpAtWeb(ip);

            WebApiServer.TryAddViewer(model.pageGuid, model.graphicName, model.screenPath);

            return true;
        }


        [HttpPost("browserAlive")]
        public void BrowserAliveOld()
        {
            // Does the same IP bookkeeping as IsBrowserAlive but reads no body, so no viewer
            // counter is advanced.
            string ip = WebApiServer.GetClientIp(Request);
            if (LicenseInfo.CheckDisconnectedIpAtWeb(ip))
            {
                LicenseInfo.AddViewerConnected(ip, true, "");
            }
            else
            {
                LicenseInfo.UpdateConnectedViewerPing(ip, true, "");
            }
        }

        [HttpPost("IsBrowserAlive")]
        public void BrowserAlive([FromBody] object requestData)
        {
            string ip = WebApiServer.GetClientIp(Request);
            // A disconnected IP is added back as connected and nothing else happens. Only the
            // refresh branch goes on to advance the page's counter.
            if (LicenseInfo.CheckDisconnectedIpAtWeb(ip))
            {
                LicenseInfo.AddViewerConnected(ip, true, "");
            }
            else
            {
                LicenseInfo.UpdateConnectedViewerPing(ip, true, "");
                // The body binds as object, so System.Text.Json hands it over as a JsonElement. A
                // body without pageGuid, or a GUID with no viewer, changes only the ping.
                if (requestData is JsonElement)
                {
                    JsonElement jsonData = (JsonElement)requestData;
                    if (jsonData.TryGetProperty("pageGuid", out JsonElement pageGuidElement))
                    {
                        WebViewer? viewer = WebApiServer.GetWebViewer(pageGuidElement.GetString(), false);
                        if (viewer != null)
                        {
                            // When docNameId is present, the overload taking it is used and the
                            // method returns. The parameterless IncrementCount therefore runs only
                            // when docNameId is absent.
                            if (jsonData.TryGetProperty("docNameId", out JsonElement docNameIdElement))
                            {
                                viewer.IncrementCount(docNameIdElement.GetString());
                                return;
                            }
                            viewer.IncrementCount();
                        }
                    }
                }
            }
        }

        [HttpPost("canCloseGraphic")]
        public bool CanCloseGraphic([FromBody] GraphicsModel model)
        {
            try
            {
                // An empty graphic name, an unknown page GUID or any exception all yield false.
                if (!string.IsNullOrEmpty(model.graphicName))
                {
                    string file = Paths.FormPath(Paths.GraphicsPath, model.graphicName + ".gra");
                    WebViewer? viewer = WebApiServer.getCurrentWebViewer(model.pageGuid);
                    if (viewer is not null)
                    {
                        // A viewer with no logged-in user may not close graphics. The refusal is
                        // still logged, with a null name in the message.
                        bool ret = viewer.CurrentUser is null ? false : Kernel.Security.PermissionHandler.CanCloseGraphics(file, viewer.CurrentUser.UserProfile);
                        if (!ret)
                        {
                            string msg = string.Format(StringTable.Security_CantCloseGraphic, viewer.CurrentUser?.Name, model.graphicName);
                            Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Warning, RuntimeSource.Service, msg);
                        }
                        return ret;
                    }
                }
                return false;
            }
            catch (Exception exc)
            {
                Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, RuntimeSource.Web, exc.Message);
                return false;
            }
        }

        [HttpPost("canOpenGraphic")]
        public int CanOpenGraphic([FromBody] GraphicPageGuidModel model)
        {
            try
            {
                string graphicName = model.graphicName;
                string pageGuid = model.pageGuid;
                if (string.IsNullOrEmpty(graphicName))
                    return (int)CanOpenGraphicResponse.False;

                // The token *SV_SV* stands for a slash in the name, so 'Plant*SV_SV*Pump1' becomes
                // 'Plant/Pump1' before the path is built.
                if (graphicName.Contains("*SV_SV*"))
                    graphicName = graphicName.Replace("*SV_SV*", "/");

                WebViewer? viewer = WebApiServer.getCurrentWebViewer(pageGuid);
                if (viewer == null || viewer.CurrentUser is null)
                    return (int)CanOpenGraphicResponse.Invalid;

                // Both paths are normalised to forward slashes. The .gra file takes precedence
                // over the .tplt template, and Invalid is returned only when neither exists on
                // disk.
                string file = Paths.FormPath(Paths.GraphicsPath, graphicName + ".gra").Replace(Path.DirectorySeparatorChar.ToString(), "/");
                string template = Paths.FormPath(Paths.TemplatesPath, graphicName + ".tplt").Replace(Path.DirectorySeparatorChar.ToString(), "/");
                bool fileExists = System.IO.File.Exists(file);
                string path = fileExists ? file : template;
                if (!fileExists && !System.IO.File.Exists(template))
                    return (int)CanOpenGraphicResponse.Invalid;

                // Permission is checked against whichever of the two files was found, so a
                // template-only graphic is judged by the template's settings.
                bool ret = Kernel.Security.PermissionHandler.CanOpenGraphics(path, viewer.CurrentUser.UserProfile);
                if (!ret)
                {
                    string msg = string.Format(StringTable.Security_CantOpenGraphic, viewer.CurrentUser.Name, graphicName);
                    Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Warning, RuntimeSource.Service, msg);
                    return (int)CanOpenGraphicResponse.False;
                }

                return (int)CanOpenGraphicResponse.True;
            }
            catch (Exception)
            {
                // Any exception reports Invalid rather than False, which keeps an error apart from
                // a refusal.
                return (int)CanOpenGraphicResponse.Invalid;
            }
        }

        /// <summary>
        /// Sorts the objects that have a CanEditDoActionPermissions entry into DisabledObjects and
        /// EnabledObjects for the current user. An empty name returns an empty dictionary.
        /// Otherwise both keys are present, with empty arrays when the viewer, the user or the
        /// config is missing.
        /// </summary>
        [HttpPost("objectsIsEnabled")]
        public Dictionary<string, string[]> ObjectsIsEnabled([FromBody] GraphicPageGuidModel model)
        {
            string graphicName = model.graphicName;
            string pageGuid = model.pageGuid;
            if (string.IsNullOrEmpty(graphicName))
                return new Dictionary<string, string[]>();

            if (graphicName.Contains("*SV_SV*"))
                graphicName = graphicName.Replace("*SV_SV*", "/");

            Dictionary<string, string[]> keyValuePairs = new Dictionary<string, string[]>();
            List<string> lsDisabled = new List<string>();
            List<string> lsEnabled = new List<string>();

            string file = Paths.FormPath(Paths.GraphicsPath, graphicName + ".gra").Replace(Path.DirectorySeparatorChar.ToString(), "/");
            string template = Paths.FormPath(Paths.TemplatesPath, graphicName + ".tplt").Replace(Path.DirectorySeparatorChar.ToString(), "/");

            WebViewer? viewer = WebApiServer.getCurrentWebViewer(pageGuid);
            if (viewer is not null && viewer.CurrentUser is not null)
            {
                // Reads the per-object settings from the .gra file when it exists, else from the
                // template path.
                Dictionary<string, Dictionary<long?, bool?>>? lSec = Kernel.Security.PermissionHandler.ReadObjectsSecurityConfig(System.IO.File.Exists(file)?file: template, "CanEditDoActionPermissions");
                if(lSec is not null)
                {
                    foreach (KeyValuePair<string, Dictionary<long?, bool?>> item in lSec)
                    {
                        string key = item.Key;
                        Dictionary<long?, bool?> perms = item.Value;
                        // Entries with a null id or a null flag are dropped when each object's
                        // config is built. An object whose entries are all null is then checked
                        // against an empty permission set.
                        LocalSecurityConfig sec = new LocalSecurityConfig();
                        foreach (KeyValuePair<long?, bool?> permission in perms)
                        {
                            long? guid = permission.Key;
                            bool? canEdit = permission.Value;
                            if (guid.HasValue && canEdit.HasValue)
                                sec.Permissions.Add(guid.Value, canEdit.Value);
                        }
                        if (!Kernel.Security.PermissionHandler.CanEditDoAction(sec, viewer.CurrentUser.UserProfile))
                        {
                            lsDisabled.Add(key);
                        }
                        else
                            lsEnabled.Add(key);
                    }
                }
            }

            keyValuePairs["DisabledObjects"] = lsDisabled.ToArray();
            keyValuePairs["EnabledObjects"] = lsEnabled.ToArray();

            return keyValuePairs;
        }

        [HttpPost("getActivatedTime")]
        public string getActivatedTime([FromBody] PageGuidModel model)
        {
            WebViewer? viewer = WebApiServer.getCurrentWebViewer(model.pageGuid);
            if (viewer is null)
                return "";

            DateTime dateTime = viewer.ActivatedTime;
            // Invariant culture keeps the text the same whatever the server's locale is.
            return dateTime.ToString(ProjectSettingsHandler.DateTimeFormatWithSeparator, CultureInfo.InvariantCulture);
        }

        [HttpPost("getLoginBlockTime")]
        public int getLoginBlockTime([FromBody] PageGuidModel model)
        {
            WebViewer? viewer = WebApiServer.getCurrentWebViewer(model.pageGuid);
            // -1 covers both an unknown page and a login that is not blocked. Only a blocked login
            // returns its remaining seconds.
            if (viewer is null)
                return -1;
            if (!viewer.IsLoginBlocked)
                return -1;

            return viewer.LoginBlockSecondsLeft;
        }

        [HttpPost("setActivatedTime")]
        public void setActivatedTime([FromBody] GraphicsModel model)
        {
            DateTime dt;
            try
            {
                WebViewer? viewer = WebApiServer.getCurrentWebViewer(model.pageGuid);
                // newTime is parsed with the project's date format and time format joined by one
                // space, in en-US culture. The parse runs before the viewer is checked. A parse
                // failure, or any other exception, is swallowed and leaves the activated time
                // unchanged.
                IFormatProvider provider = new CultureInfo("en-US", true);
                Console.WriteLine(model.newTime);
                Console.WriteLine(ProjectSettingsHandler.DateFormat + " " + ProjectSettingsHandler.TimeFormat);
                dt = DateTime.ParseExact(model.newTime, ProjectSettingsHandler.DateFormat + " " + ProjectSettingsHandler.TimeFormat, provider);

                if (viewer != null)
                {
                    viewer.ActivatedTime = dt;
                }
            }
            catch { }
        }

        [HttpPost("getCurrentUser")]
        public string getCurrentUser([FromBody] PageGuidModel model)
        {
            // Returns an empty string when the page or the user is unknown. GetSecurityInfo
            // compares this value with the initial user to decide CanLogoff.
            WebViewer? viewer = WebApiServer.getCurrentWebViewer(model.pageGuid);
            if (viewer != null)
                if (viewer.CurrentUser != null)
                    return viewer.CurrentUser.Name;
            return "";
        }

        [HttpPost("getCurrentUser2")]
        public object? getCurrentUser2([FromBody] PageGuidModel model)
        {
            WebViewer? viewer = WebApiServer.getCurrentWebViewer(model.pageGuid);
            if (viewer is null)
                return null;

            // Only the two profile flags are exposed. Null covers both an unknown page and a page
            // with no logged-in user.
            if (viewer.CurrentUser != null)
                return new
                {
                    CanCloseGraphics = viewer.CurrentUser.UserProfile.CanCloseGraphics,
                    CanSwitchTask = viewer.CurrentUser.UserProfile.CanSwitchTask
                };
            return null;
        }

        [HttpPost("setCurrentUser")]
        public void setCurrentUser([FromBody] GraphicsModel model)
        {
            WebViewer? viewer = WebApiServer.getCurrentWebViewer(model.pageGuid);
            if (viewer is null)
                return;

            // A name that TryGetUser cannot resolve leaves the current user as it was.
            User? user = Kernel.Security.SecurityHandler.TryGetUser(model.newUser);
            if (user == null)
                return;
            viewer.CurrentUser = user;
        }

        [HttpPost("GetSecurityInfo")]
        public string GetSecurityInfo([FromBody] SecurityInfoModel model)
        {
            string ip = WebApiServer.GetClientIp(Request);
            if (LicenseInfo.CheckDisconnectedIpAtWeb(ip))
            {
                LicenseInfo.AddViewerConnected(ip, true, "");
            }
            else
            {
                LicenseInfo.UpdateConnectedViewerPing(ip, true, "");
            }

            CheckSecurityWeb? disconnclass;
            // The disconnected state is checked again after the update above. If the IP is still
            // on that record, only IsDisconnected = true is returned, with no permission data.
            if (!LicenseInfo.CheckDisconnectedIpAtWeb(ip))
            {
                disconnclass = new CheckSecurityWeb();
                // The other actions are called in-process, so each runs its own lookup of the page
                // GUID. CheckProject runs only when VerifyAll is set; otherwise that field keeps
                // its default.
                disconnclass.CurrentUser = getCurrentUser(new Models.PageGuidModel { pageGuid = model.pageGuid });
                disconnclass.ObjectsIsEnabled = this.ObjectsIsEnabled(new GraphicPageGuidModel { graphicName = model.graphicName, pageGuid = model.pageGuid });
                disconnclass.CanOpenGraphic = this.CanOpenGraphic(new GraphicPageGuidModel { graphicName = model.graphicName, pageGuid = model.pageGuid });
                if (model.VerifyAll)
                    disconnclass.CheckProject = this.CheckProject(new ProjectModel { project = model.project, lastModified = model.lastModified });
                disconnclass.ActivatedTime = this.getActivatedTime(new Models.PageGuidModel { pageGuid = model.pageGuid });

                // Logoff is offered unless the current name equals the project's initial user. An
                // empty name from an unknown page is compared the same way.
                disconnclass.CanLogoff = disconnclass.CurrentUser != ProjectSettingsHandler.InitialUser;
                disconnclass.IsDisconnected = false;
                return JsonHelper.ConvertToJsonString(disconnclass);
            }

            disconnclass = new CheckSecurityWeb() { IsDisconnected = true };
            return JsonHelper.ConvertToJsonString(disconnclass);
        }

        [HttpPost("checkProject")]
        public bool CheckProject([FromBody] ProjectModel model)
        {
            return IsProjectValid(model.project, model.lastModified);
        }

        /// <summary>
        /// Decrypts the token and splits it on '&amp;'. The token is valid only when there are at
        /// least two parts and the first equals the project GUID. For example, '&lt;guid&gt;&amp;x'
        /// passes, but the GUID alone with no '&amp;' fails. Decryption errors yield false.
        /// </summary>
        private bool IsProjectValid(string encryptedProject, string lastModified)
        {
            try
            {
                string[] parts = new ConfigSuite.Security.Crypt().Decrypt(encryptedProject).Split('&');
                if (parts.Length > 1)
                {
                    string projectGuid = parts[0];
                    return projectGuid.Equals(ConfigSuite.ProjectSettings.ProjectSettingsHandler.Guid);
                }                
            }
            catch (Exception)
            {
            }
            return false;
        }

        [HttpPost("isSecurityEnabled")]
        public bool IsSecurityEnabled()
        {            
            // Decrypts the stored SecurityOff value and returns true only when the result is
            // exactly the text False. Any other text returns false.
            string securityOff = ConfigSuite.Security.PermissionConfig._crypt.Decrypt(ProjectSettingsHandler.SecurityOff.ToString());
            return securityOff == "False";
        }
    }   
}
