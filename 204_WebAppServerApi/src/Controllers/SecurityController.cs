/*
 * Exposes HTTP endpoints that web clients call to check that the server is up, register viewers,
 * send keep-alive pings and ask per-page security questions. A page GUID is mapped by WebApiServer
 * to a WebViewer. That viewer's CurrentUser profile is handed to PermissionHandler to decide
 * whether a graphic may be opened or closed and which of its objects are editable. Graphic files
 * are opened on a dedicated STA thread before their permissions are read. GetSecurityInfo calls
 * the other actions in turn and returns their answers as one JSON string. Several endpoints catch
 * exceptions and answer with a fallback such as false, -1 or an empty string.
 */
#pragma warning disable 1591

using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.AspNetCore.Mvc;
using WebAppServerApi.Models;
using WebAppServerApi.Classes;
using Kernel;
using Kernel.ProjectInfo;
using ConfigSuite.ProjectSettings;
using Kernel.Helpers;
using ConfigSuite.Security;
using Kernel.Messages;
using Graphics;
using Graphics.Objects;
using Editors;
using System.Linq;
using WebAppServerApi.Helpers;
using System.Text.Json;
using ConfigSuite.Logic;
using Logic;
using System.Threading;
using Kernel.Security;
using static System.Net.Mime.MediaTypeNames;
using ServiceCommonTypes.Tags;
using Kernel.TreeData;

namespace WebAppServerApi.Controllers
{
    /// <summary>
    /// The route is the controller name without its suffix, so every action below is reached as
    /// Security/&lt;action&gt;.
    /// </summary>
    [Route("[controller]")]
    [ApiController]
    public class SecurityController : ControllerBase
    {
        #region Actions API methods
        /// <summary>
        /// Plain liveness probe: it answers true whenever the request reaches the server at all.
        /// </summary>
        [HttpGet("CheckServer")]
        public bool CheckServer()
        {
            return true;
        }

        /// <summary>
        /// Unlike the GET overload, this answers whether the server still holds a viewer for the
        /// page, so false means the page's session is gone.
        /// </summary>
        [HttpPost("CheckServer")]
        public bool CheckServer(PageGuidModel pageGuidModel)
        {
            WebViewer wV = WebApiServer.getCurrentWebViewer(pageGuidModel.pageGuid);
            return wV != null;
        }

        /// <summary>
        /// Lets a client ask beforehand whether the request it sends would be allowed to add
        /// another viewer.
        /// </summary>
        [HttpGet("canRegisterViewer")]
        public bool CanRegisterViewer()
        {
            return WebApiServer.CanAddNewViewer(Request);
        }

        /// <summary>
        /// The permission check runs again here because the earlier canRegisterViewer answer may be
        /// out of date by the time this call arrives.
        /// </summary>
        [HttpPost("registerViewer")]
        public bool RegisterViewer([FromBody] GraphicsModel model)
        {
            var canRegister = WebApiServer.CanAddNewViewer(Request);
            if (canRegister)
            {
                // The result of TryAddViewer is not used, so the method returns true once
                // CanAddNewViewer allows it, whatever TryAddViewer did.
                WebApiServer.TryAddViewer(model.pageGuid, model.graphicName, model.screenPath);
            }
            else return false;
            return true;
        }
        #endregion

        #region Support API methods

        /// <summary>
        /// Still here for compatibility with other app versions.
        /// </summary>
        [HttpPost("browserAlive")]
        public void BrowserAliveOld()
        {
            // Refreshes the ping for this client's IP and marks it as connected, without touching
            // any per-page counters.
            var clientIp = WebApiServer.GetClientIp(Request);
            LicenseInfo.updateConnectedViewerPing(clientIp, true);
            LicenseInfo.addViewerConnected(clientIp, true);
        }

        /// <summary>
        /// Refreshes the ping for the client's IP before the body is read, so the ping is updated
        /// even when the body has no usable page data.
        /// </summary>
        [HttpPost("IsBrowserAlive")]
        public void BrowserAlive([FromBody] object requestData)
        {
            var clientIp = WebApiServer.GetClientIp(Request);
            LicenseInfo.updateConnectedViewerPing(clientIp, true);

            // An object parameter bound by System.Text.Json arrives as a JsonElement, so other
            // body shapes skip the counter updates.
            if (requestData is JsonElement jsonElement)
            {
                // check if the above object exists
                if (jsonElement.TryGetProperty("pageGuid", out JsonElement pageGuid))
                {
                    var viewer = WebApiServer.GetWebViewer(pageGuid.GetString());
                    if (viewer != null)
                    {
                        // The viewer-wide count is incremented whenever the page is known; the
                        // per-document count below is incremented only when docNameId is also
                        // sent.
                        viewer.IncrementCount();

                        if (jsonElement.TryGetProperty("docNameId", out JsonElement docNameId))
                        {
                            viewer.IncrementCount(docNameId.GetString());
                        }
                    }
                }
            }

            LicenseInfo.addViewerConnected(clientIp, true);
        }

        /// <summary>
        /// Returns false when the name is empty, when the viewer has no user, when permission is
        /// denied or when an exception occurs, and returns true when the viewer is unknown.
        /// </summary>
        [HttpPost("canCloseGraphic")]
        public bool CanCloseGraphic([FromBody] GraphicsModel model)
        {
            try
            {
                var canClose = false;
                if (!string.IsNullOrEmpty(model.graphicName))
                {
                    // The document comes from GEditor.CreateDocument by name, not from the file
                    // path that CanOpenGraphic opens.
                    var graphicsEditor = new Graphics.GEditor();
                    var doc = graphicsEditor.CreateDocument(model.graphicName);

                    // An unknown page GUID short-circuits to true further down, so the server side
                    // can also close a graphic whose browser window is already gone.
                    var webViewer = WebApiServer.getCurrentWebViewer(model.pageGuid);
                    if (webViewer != null)
                    {
                        if (webViewer.CurrentUser != null)
                        {
                            canClose = PermissionHandler.CanCloseGraphics(doc as IGraphicSecurity, webViewer.CurrentUser.UserProfile);
                            if (!canClose)//if user is not enabled to close this graphics, information in log file
                            {
                                string msg = string.Format(ConfigSuite.Internationalization.StringTable.Security_CantCloseGraphic,
                                    webViewer.CurrentUser.Name, model.graphicName);
                                RuntimeLogger.Log(LogLevel.MessageSeverity.MAJOR, RuntimeSource.GRAPHICS_SERVER, msg);
                            }
                        }
                        else
                            canClose = false;
                    }
                    else//if webViewer local windows is close also close server webViewer
                        return true;
                }
                else
                    canClose = false;
                // Reached only when the viewer exists or the name is empty; the unknown-viewer
                // case has already returned true.
                return canClose;
            }
            catch (Exception ex)
            {
                // Any failure, including in document creation, is logged as critical and treated
                // as "cannot close".
                bool canClose = false;
                RuntimeLogger.Log(LogLevel.MessageSeverity.CRITICAL, RuntimeSource.GRAPHICS_SERVER, ex.Message);
                return canClose;
            };
        }

        /// <summary>
        /// Sent to the client as its integer value: -1 means the request could not be evaluated, 0
        /// means denied and 1 means allowed.
        /// </summary>
        public enum CanOpenGraphicResponse
        {
            Invalid = -1,
            False = 0,
            True = 1,
        }

        /// <summary>
        /// Returns False for an empty name or denied permission, Invalid when there is no viewer or
        /// user, when neither file exists or on an exception, and True otherwise.
        /// </summary>
        [HttpPost("canOpenGraphic")]
        public int CanOpenGraphic([FromBody] GraphicPageGuidModel model)
        {
            try
            {
                var g = model.graphicName;
                if (string.IsNullOrEmpty(g))
                    return (int)CanOpenGraphicResponse.False;

                // The marker is turned into a path separator, so for example "area*SV_SV*pump"
                // becomes "area/pump" and resolves to GraphicsPath/area/pump.gra.
                if (g.Contains("*SV_SV*"))
                {
                    g = g.Replace("*SV_SV*", "/");
                }

                var viewer = WebApiServer.getCurrentWebViewer(model.pageGuid);
                if (viewer != null && viewer.CurrentUser != null)
                {
                    // Both candidate paths are built with forward slashes so the two File.Exists
                    // checks compare the same form of path.
                    var gPathRelative = Paths.FormPath(Paths.GraphicsPath, g + ".gra").Replace(Path.DirectorySeparatorChar.ToString(), "/");
                    var tPathRelative = Paths.FormPath(Paths.TemplatesPath, g + ".tplt").Replace(Path.DirectorySeparatorChar.ToString(), "/");
                    // A graphic file takes precedence; the template path is used only when no .gra
                    // file exists, and Invalid is returned if the template is missing too.
                    var isTemplate = !File.Exists(gPathRelative);
                    var path = isTemplate ? tPathRelative : gPathRelative;
                    if (!File.Exists(path))
                        return (int)CanOpenGraphicResponse.Invalid;

                    var canOpen = false;
                    // A null document leaves canOpen false, so a file that fails to load is
                    // reported as denied and logged, not as Invalid.
                    var doc = OpenGraphicDocument(isTemplate, path);
                    if (doc != null)
                        canOpen = PermissionHandler.CanOpenGraphics(doc as IGraphicSecurity, viewer.CurrentUser.UserProfile);
                    if (!canOpen)
                    {
                        var msg = string.Format(ConfigSuite.Internationalization.StringTable.Security_CantOpenGraphic,
                            viewer.CurrentUser.Name, g);
                        RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.MAJOR,
                            RuntimeSource.GRAPHICS_SERVER, msg);
                        return (int)CanOpenGraphicResponse.False;
                    }

                    return (int)CanOpenGraphicResponse.True;
                }
                // A missing viewer or a viewer with no logged-in user cannot be judged either way,
                // hence Invalid rather than False.
                return (int)CanOpenGraphicResponse.Invalid;
            }
            catch (Exception ex)
            {
                RuntimeLogger.Log(RuntimeSource.GRAPHICS_SERVER, ex.Message);
            }
            return (int)CanOpenGraphicResponse.Invalid;
        }

        /// <summary>
        /// Opens a graphic or template file and returns it as a GDocument, or null when Open
        /// returns something else.
        /// </summary>
        private GDocument OpenGraphicDocument(bool isTemplate, string path)
        {
            IDocument doc = null;

            // The document is opened on a new thread set to single-threaded apartment state, which
            // the request thread is not, before being returned to it.
            var t1 = new Thread(OpenDocument);
            t1.SetApartmentState(ApartmentState.STA);

            t1.Start();
            // Join blocks the request until the open finishes, so doc has been assigned by the
            // time it is cast and returned.
            t1.Join();

            return doc as GDocument;

            // A local function so it can write the captured doc variable that the outer method
            // reads after Join.
            void OpenDocument()
            {
                doc = new GDocument(isTemplate).Open(path);
            }
        }

        /// <summary>
        /// Sorts the graphic's items into disabled and enabled names; the result always holds both
        /// keys when the name is non-empty, with empty arrays when the document, viewer or user is
        /// missing.
        /// </summary>
        [HttpPost("objectsIsEnabled")]
        public Dictionary<string, string[]> ObjectsIsEnabled([FromBody] GraphicPageGuidModel model)
        {
            var graphicName = model.graphicName;
            var pageGuid = model.pageGuid;
            if (string.IsNullOrEmpty(graphicName))
                return new Dictionary<string, string[]>();

            if (graphicName.Contains("*SV_SV*"))
            {
                graphicName = graphicName.Replace("*SV_SV*", "/");
            }

            var ret = new Dictionary<string, string[]>();
            var disabledObjects = new List<string>();
            var enabledObjects = new List<string>();
            // The two editors are used only for their file extensions; the second is built with
            // true and supplies the template extension.
            var se = new Graphics.GEditor();
            var te = new Graphics.GEditor(true);
            var gPathRelative = Paths.FormPath(Paths.GraphicsPath, graphicName + "." + se.Extention).Replace("\\", "/");
            var tPathRelative = Paths.FormPath(Paths.TemplatesPath, graphicName + "." + te.Extention).Replace("\\", "/");
            // Same precedence as CanOpenGraphic: the graphic file when it exists, otherwise the
            // template path, opened as a template.
            var doc = OpenGraphicDocument(!File.Exists(gPathRelative), File.Exists(gPathRelative) ? gPathRelative : tPathRelative);

            var currentWebViewer = WebApiServer.getCurrentWebViewer(pageGuid);
            if (doc != null && currentWebViewer != null && currentWebViewer.CurrentUser != null)
            {
                foreach (var item in doc.Items)
                {
                    // GViewElement items are left out of both lists.
                    if (item is GViewElement)
                        continue;

                    //Check if user has right to modify element
                    if (!PermissionHandler.CanEditDoAction((IObjectSecurity)item, currentWebViewer.CurrentUser.UserProfile))
                        disabledObjects.Add(item.Name.Text);
                    else
                    {
                        var obj = item as AbstractGObject;
                        if (obj != null)
                        {
                            // Objects whose IsEnabled is driven by a tag expression appear in
                            // neither list, because their state depends on live tag values;
                            // permitted items that are not AbstractGObject are also left out.
                            var isSV = obj.IsEnabled.LogicalExpr != null && obj.IsEnabled.LogicalExpr.HasTagExpression;
                            if (!isSV)
                            {
                                //Check if object IsEnabled is not set to false initially
                                var isEnabled = obj.IsEnabled.ExpressionBool;
                                // Without a tag expression the initial boolean is final, so for
                                // example an object set to false at design time is listed as
                                // disabled.
                                if (isEnabled)
                                    enabledObjects.Add(item.Name.Text);
                                else
                                    disabledObjects.Add(item.Name.Text);
                            }
                        }
                    }
                }
            }

            // The key names are what the client reads, so they must stay exactly as written.
            ret["DisabledObjects"] = disabledObjects.ToArray();
            ret["EnabledObjects"] = enabledObjects.ToArray();
            return ret;
        }
        #endregion

        #region Security API methods
        /// <summary>
        /// Formats with the project's date-time format and invariant culture, and returns an empty
        /// string when the page is unknown or formatting fails.
        /// </summary>
        [HttpPost("getActivatedTime")]
        public string getActivatedTime([FromBody] PageGuidModel model)
        {
            try
            {
                var webViewer = WebApiServer.getCurrentWebViewer(model.pageGuid);
                if(webViewer != null)
                {
                    // InvariantCulture keeps the output independent of the server's regional
                    // settings.
                    return webViewer.ActivatedTime.ToString(ProjectSettingsHandler.DateTimeFormatWithSeparator,
                        System.Globalization.CultureInfo.InvariantCulture);
                }
            }
            catch (Exception ex)
            {
                //ignore
            }

            return "";
        }

        /// <summary>
        /// Returns the seconds left in the login block, or -1 when the viewer is unknown, not
        /// blocked or an exception occurs.
        /// </summary>
        [HttpPost("getLoginBlockTime")]
        public int getLoginBlockTime([FromBody] PageGuidModel model)
        {
            try
            {
                var webViewer = WebApiServer.getCurrentWebViewer(model.pageGuid);
                if (webViewer != null)
                {
                    if (webViewer.IsLoginBlocked)
                    {
                        return webViewer.LoginBlockSecondsLeft;
                    }
                }
            }
            catch (Exception ex)
            {
                //ignore
            }

            return -1;
        }

        /// <summary>
        /// Parsing happens before the viewer lookup, so a malformed time string throws, is
        /// swallowed, and the activated time stays unchanged.
        /// </summary>
        [HttpPost("setActivatedTime")]
        public void setActivatedTime([FromBody] GraphicsModel model)
        {
            try
            {
                var webViewer = WebApiServer.getCurrentWebViewer(model.pageGuid);

                var culture = new System.Globalization.CultureInfo("en-US", true);
                // The expected text is the project DateFormat and TimeFormat joined by one space,
                // parsed with the en-US culture.
                var dateTime = DateTime.ParseExact(model.newTime, ProjectSettingsHandler.DateFormat + " " +
                                    ProjectSettingsHandler.TimeFormat, culture);
                if (webViewer != null)
                {
                    webViewer.ActivatedTime = dateTime;
                }
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// An empty string stands for both an unknown page and a page with no logged-in user.
        /// </summary>
        [HttpPost("getCurrentUser")]
        public string getCurrentUser([FromBody] PageGuidModel model)
        {
            var webViewer = WebApiServer.getCurrentWebViewer(model.pageGuid);
            if (webViewer != null)
            {
                return webViewer.CurrentUser == null ? "" : webViewer.CurrentUser.Name;
            }
            return "";
        }

        /// <summary>
        /// Nothing changes when the user name is not found or the page is unknown; the call gives
        /// the client no result either way.
        /// </summary>
        [HttpPost("setCurrentUser")]
        public void setCurrentUser([FromBody] GraphicsModel model)
        {
            var user = SecurityHandler.TryGetUser(model.newUser);
            if (user != null)
            {
                var webViewer = WebApiServer.getCurrentWebViewer(model.pageGuid);
                if (webViewer != null)
                {
                    webViewer.CurrentUser = user;
                }
            }
        }

        /// <summary>
        /// Also marks the client IP as connected, then fills each field by calling this
        /// controller's own actions directly instead of over HTTP.
        /// </summary>
        [HttpPost("GetSecurityInfo")]
        public string GetSecurityInfo([FromBody] SecurityInfoModel model)
        {
            var clientIp = WebApiServer.GetClientIp(Request);
            LicenseInfo.addViewerConnected(clientIp, true);

            var securityInfo = new CheckSecurityWeb();
            // The project check runs only when VerifyAll is set; otherwise CheckProject keeps
            // whatever value the new object holds.
            securityInfo.CurrentUser = getCurrentUser(new PageGuidModel() { pageGuid = model.pageGuid });

            if (model.VerifyAll)
                securityInfo.CheckProject = CheckProject(model.project, model.lastModified);

            securityInfo.CanOpenGraphic = CanOpenGraphic(new GraphicPageGuidModel() { graphicName = model.graphicName, pageGuid = model.pageGuid });

            securityInfo.ObjectsIsEnabled = ObjectsIsEnabled(new GraphicPageGuidModel() { graphicName = model.graphicName, pageGuid = model.pageGuid });

            // The activation time is filled only when the project check result is true.
            if (securityInfo.CheckProject) securityInfo.ActivatedTime = getActivatedTime(new PageGuidModel() { pageGuid = model.pageGuid });

            // An empty current user (unknown page or nobody logged in) also differs from
            // InitialUser, so CanLogoff is true in that case unless InitialUser is itself empty.
            securityInfo.CanLogoff = securityInfo.CurrentUser != ProjectSettingsHandler.InitialUser;

            return JsonHelper.ConvertToJsonString(securityInfo);
        }

        /// <summary>
        /// Public wrapper that unpacks the model for the private overload.
        /// </summary>
        [HttpPost("checkProject")]
        public Boolean CheckProject([FromBody] ProjectModel model)
        {
            return CheckProject(model.project, model.lastModified);
        }

        /// <summary>
        /// Decrypts the project token and accepts it when the text before the first '&amp;' equals
        /// the project's Guid.
        /// </summary>
        private bool CheckProject(string project, string lastModified)
        {
            try
            {
                Crypt crpt = new Crypt();
                var s = crpt.Decrypt(project);
                // At least two '&'-separated parts are required; a token with no '&' is rejected
                // even if its text equals the Guid.
                string[] parts = s.Split('&');

                if (parts.Length > 1)
                {
                    string guid = parts[0];
                    // A matching Guid is enough on its own.
                    if (guid.Equals(ProjectSettingsHandler.Guid))
                    {
                        return true;// - не используем системное время для проверки не менялся ли требуемый файл с шаблонами project.cfg, т.к. правки могли быть выполнены напрямую в В97
                    }
                }
            }
            catch (Exception ex)
            {
                //ignore
            }
            return false;
        }

        /// <summary>
        /// Returns true only when the decrypted SecurityOff setting is exactly "False"; any other
        /// value or a decryption failure means false.
        /// </summary>
        [HttpPost("isSecurityEnabled")]
        public Boolean IsSecurityEnabled()
        {
            try
            {
                var securityOff = ConfigSuite.Security.PermissionConfig._crypt.Decrypt(ProjectSettingsHandler.SecurityOff.ToString());
                return securityOff == "False";
            }
            catch//Security_Off exception may have appeares every time project wasn't reinitialized after changing this param in cfg file
            {
                //ignore
            }
            return false;
        }
        #endregion

    }
}
#pragma warning restore 1591
