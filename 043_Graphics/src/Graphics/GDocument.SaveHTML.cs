/*
 * Builds a standalone HTML page for one graphic document and writes it, along with an optional tab
 * frame page, net control scripts and shared web resources, under a web folder. SaveHTML first
 * puts the view element at the front of graphicObjects and drops objects that are not in
 * RuntimeViewObjectsOrder. It then visits each remaining object once and branches on its type,
 * adding to separate strings for head code, body markup, load-time scripts, logic, expressions,
 * reload code and language code; shared head code for each object kind is added once. Template
 * user objects cause a recursive SaveHTML call on their template document with isTemplate set.
 * After the page is assembled, tab pages rewrite jQuery "$" calls to "J", a parent tab gets an
 * iframe wrapper page, the files are written and the per-run structures are disposed.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using System.Windows.Media;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using ConfigSuite.Security;
using Editors;
using Graphics.Dialogs.Controls;
using Graphics.Objects;
using Graphics.Objects.ChartObjects;
using Graphics.Objects.Properties;
using Graphics.Objects.ScriptObjects;
using Kernel.Helpers;
using Kernel.Logic;
using Kernel.Messages;
using Kernel.Tag;
using WPFHelpers;
using WPFHelpers.Controls;
using Kernel.Exceptions;
using ScottPlot;
using System.Windows.Forms;

namespace Graphics
{
    /// <summary>
    /// Function/Graphic document.
    /// </summary>
    public partial class GDocument : AbstractDocument, IGDocumentWrapper, IGraphicSecurity, IEventHandler
    {
        /// <summary>
        /// webPath may be null, in which case the project default folder is used. parentTab, when
        /// given, adds a second "__tab__.html" wrapper page. templateDocFrameName replaces the
        /// page's docNameId. isTemplate places the page under "/Templates" and, if
        /// IncludeBackground is off, shrinks the page to its items. tokenSource is checked between
        /// stages through ThrowIfTokenCancelled.
        /// </summary>
        public void SaveHTML(string webPath, GTab parentTab = null, string templateDocFrameName = null, GUserObject templateObj = null, CancellationTokenSource tokenSource = null, bool isTemplate = false)
        {
            // A null webPath falls back to the project's default web folder, so callers can omit
            // it for a normal project export.
            if (webPath == null)
            {
                webPath = ProjectSettingsHandler.DefaultWebFolder;
            }

            // This first cancellation checkpoint runs before GEditor.IsGeneratingHTML is set and
            // before any file is touched.
            ThrowIfTokenCancelled(tokenSource);
            // The flag stays set while the page is built and is set back to false on the method's
            // last line.
            GEditor.IsGeneratingHTML = true;
            SetCurrentObjectName("");
            // Prepares script names and the C#-to-JS structure before any object produces its
            // HTML; csToJsItems is disposed near the end of the method.
            LoadScriptNames();
            UpdateCsToJsStructure();

            // NET CONTROLS
            List<IGraphicObject> netControls = new List<IGraphicObject>();
            // Net controls are collected first and their sources are registered with the logical
            // compiler before any markup is built. The cast throws InvalidCastException if
            // logicalCompiler is not a LogicalCompilerScript.
            foreach (var item in Items)
            {
                if (item is GNetControl)
                    netControls.Add(item);
            }

            // Each collected net control is passed to addSourceNetControl in Items order.
            foreach (var netControl in netControls)
                addSourceNetControl(netControl, (LogicalCompilerScript)logicalCompiler);

            // Writes the project's web info JSON into the target folder.
            ProjectSettingsHandler.GenerateWebInfoJson(webPath);

            // Directory.CreateDirectory also creates any missing parent folders of webPath.
            if (!Directory.Exists(webPath))
                Directory.CreateDirectory(webPath);

            ThrowIfTokenCancelled(tokenSource);
            // Copies the installed web server files into webPath so the generated page can
            // reference them by relative path.
            CopyWebServerFiles(Paths.InstallPath + "\\QUAMELINValroVoWebServer", webPath);

            // Document name relative to the editor folder, using forward slashes for URLs. For
            // example, "Screens\Main" becomes "Screens/Main". The same name is used as docName in
            // the page script.
            string frameDocName = Paths.GetDocumentFullNameFromPath(Path, base.Editor.Path, base.Editor.Extention).Replace("\\", "/");
            string htmlFilePath = webPath.Replace("\\", "/");
            // For example, webPath "C:\Web", isTemplate true and frameDocName "Screens/Main" give
            // "C:/Web/Templates/Screens/Main"; ".html" is added when the file is written.
            htmlFilePath = htmlFilePath + (isTemplate ? "/Templates" : "") + "/" + frameDocName;
            // Prefix for every asset URL in the page, such as fonts, API scripts and Images/
            // backgrounds.
            string webRelativePath = WebRelativePath;

            string txt_html = "<!DOCTYPE html>\n<html>\n";
            string tabHtml = "";
            string headString = "";
            string headCode = "";
            string dynamicHeadCode = "";
            string reloadCode = "";
            string scriptIncludes = "";
            string reloadMethodName = "ReloadGraphicObjects";

            ThrowIfTokenCancelled(tokenSource);

            // These instance fields are reset on every call, so one page's markup, load calls and
            // constructors do not carry over into the next document saved by this instance.
            bodyFormString = "";
            headObjectsToLoad = "";
            headObjectsConstructors = "";
            string penaPopups = "";
            string logicsScript = "\n\t\t<script>\n";
            string expressionsScript = "\n";

            //####################################################################################
            //###################################### HEAD ########################################
            //####################################################################################

            headString += "\t<head>\n";
            // headString holds only the charset, font, icon, default stylesheet and SVConfig.js.
            // It is emitted before the title, while the library includes in scriptIncludes are
            // placed after the body markup.
            headString += "\t\t<meta charset=\"UTF-8\"/>\n";
            headString += "\t\t<link rel=\"stylesheet\" href=\"" + webRelativePath + "fonts/Segoe UI/segoeui.css\"/>\n";
            headString += "\t\t<link rel=\"shortcut icon\" href=\"" + webRelativePath + "favicon.ico\"/>\n";
            headString += "\t\t<link id=\"css-default\" rel=\"stylesheet\" href=\"" + webRelativePath + "API/default.css\"/>\n";
            headString += "\t\t<script src=\"" + webRelativePath + "SVConfig.js\"></script>\n";

            // Include order matters: jquery.min.js is loaded before jQuery UI and the jQuery
            // plugins, and the project scripts are loaded before the inline script that calls
            // Init().
            scriptIncludes += "\t\t<link rel='stylesheet' type='text/css' href='" + webRelativePath + "API/DynaTree/skin/ui.dynatree.css'>\n";
            scriptIncludes += "\t\t<link rel=\"stylesheet\" href=\"" + webRelativePath + Paths.WebApiJqueryUIPath + "/themes/smoothness/jquery-ui-1.10.3.custom.min.css\"/>\n";
            scriptIncludes += "\t\t<link rel=\"stylesheet\" href=\"" + webRelativePath + "API/flexigrid.pack.css\"/>\n";
            scriptIncludes += "\t\t<link rel='stylesheet' type='text/css' media='screen' href='" + webRelativePath + "API/contextMenu.css'>\n";
            scriptIncludes += "\t\t<script language=\"javascript\" type=\"text/javascript\" src=\"" + webRelativePath + "API/jquery.min.js\"></script>\n";
            scriptIncludes += "\t\t<script src=\"" + webRelativePath + Paths.WebApiJqueryUIPath + "/jquery-ui.min.js\"></script>\n";
            scriptIncludes += "\t\t<script src='" + webRelativePath + "API/jquery.cookie.js' type='text/javascript'></script>\n";
            scriptIncludes += "\t\t<script src='" + webRelativePath + "API/DynaTree/jquery.dynatree.min.js' type='text/javascript'></script>\n";
            scriptIncludes += "\t\t<script src=\"" + webRelativePath + "API/date.js\"></script>\n";
            scriptIncludes += "\t\t<script src=\"" + webRelativePath + "API/flexigrid.js\"></script>\n";
            scriptIncludes += "\t\t<script src=\"" + webRelativePath + "API/moment.min.js\"></script>\n";
            scriptIncludes += "\t\t<script src=\"" + webRelativePath + "API/regular-table/regular-table.js\"></script>\n";
            scriptIncludes += "\t\t<link rel=\"stylesheet\" type='text/css' href=\"" + webRelativePath + "API/regular-table/material.css\"></link>\n";
            scriptIncludes += "\t\t<script src=\"" + webRelativePath + "API/jquery.scoped.js\"></script>\n";
            scriptIncludes += "\t\t<script language=\"javascript\" type=\"text/javascript\" src=\"" + webRelativePath + "API/jqueryrotate.min.js\"></script>\n";
            scriptIncludes += "\t\t<script src=\"" + webRelativePath + "OperationInvoke.js\"></script>\n";
            scriptIncludes += "\t\t<script src=\"" + webRelativePath + "FunctionLibrary.js\"></script>\n";
            scriptIncludes += "\t\t<script src=\"" + webRelativePath + "GraphicObjects.js\"></script>\n";
            scriptIncludes += "\t\t<script src=\"" + webRelativePath + "Language.js\"></script>\n";

            // A per-document net control script is included when any graphic object is a
            // GNetControl. Its name joins "NetControl" with FullNameDocument, with backslashes
            // replaced by underscores. For example, "Screens\Main" gives
            // "NetControlScreens_Main.js".
            if (graphicObjects != null && graphicObjects.FirstOrDefault(x => x is GNetControl) != null)
                scriptIncludes += "\t\t<script src=\"" + webRelativePath + "NetControl" + FullNameDocument.Replace("\\", "_") + ".js\"></script>\n";

            // Project Guid, "&", then the current local time in a 12-hour format with an AM/PM
            // designator. The same value is also passed to WriteHTMLFile for every page written
            // here.
            string projectId = ProjectSettingsHandler.Guid + "&" + DateTime.Now.ToString("MM/dd/yyyy hh:mm:ss tt");

            // This inline script sets page globals and then calls Init(). It has to come after the
            // includes of OperationInvoke.js, FunctionLibrary.js, GraphicObjects.js and
            // Language.js.
            scriptIncludes += "\t\t<script>\n\t\t\tthis.projectId = '" + projectId + "';\n";
            scriptIncludes += "\t\t\tthis.docName = '" + frameDocName + "';\n";
            scriptIncludes += "\t\t\tthis.docNameId = '" + (templateDocFrameName ?? frameDocName) + "';\n";
            // bool.ToString gives "True" or "False", and ToLower turns these into JavaScript
            // literals.
            scriptIncludes += "\t\t\tthis.isTemplate = " + isTemplate.ToString().ToLower() + ";\n";
            scriptIncludes += "\t\t\tshowVirtualKeyboard = " + ProjectSettingsHandler.KioskMode.ToString().ToLower() + ";\n";
            scriptIncludes += "\t\t\trefreshRate = " + ProjectSettingsHandler.RefreshRateWeb.ToString() + ";\n";
            scriptIncludes += "\t\t\tapiLocation = '" + webRelativePath + "';\n\t\tInit();\n\t\t</script>\n";
            scriptIncludes += "\t\t<script>InitFunctionLib();</script>\n";
            scriptIncludes += "\t\t<script>IsRunningWeb = true;</script>\n";
            scriptIncludes += "\t\t<script type=\"text/javascript\" src=\"" + webRelativePath + "API/contextMenu.js\"></script>\n";
            scriptIncludes += "\t\t<script src=\"" + webRelativePath + "API/html2canvas.js\"></script>\n";
            scriptIncludes += "\t\t<script type=\"text/javascript\" src=\"" + webRelativePath + "API/jquery.shortcuts.js\"></script>\n";
            scriptIncludes += "\t\t<style> .ui-dialog > .ui-widget-header { font-size: 12px; Color: black; background: transparent; border-color: transparent; padding-bottom: 0px; } </style>\n";
            scriptIncludes += "\t\t<style> .ui-dialog > .ui-dialog-content { padding-bottom: 0px } </style>\n";
            scriptIncludes += "\t\t<style> .ui-dialog > .ui-dialog-buttonpane { padding: 0px 7px 5px 7px; border: none; font-size: 13px; } </style>\n";
            scriptIncludes += "\t\t<style> .action-object { cursor: pointer; } </style>\n";
            scriptIncludes += "\t\t<link rel='stylesheet' type='text/css' href='" + webRelativePath + "SV.css'>\n";

            // A fresh dictionary is created for each generation run.
            htmlObjectScripts = new Dictionary<string, string>();

            ThrowIfTokenCancelled(tokenSource);

            // The view element goes first.
            if (!(graphicObjects[0] is GViewElement))
            {
                // If index 0 is not already a view element, the first GViewElement found is moved
                // to index 0; the list is left unchanged when there is none. Later steps rely on
                // index 0 holding the view element: objectsWithoutTab moves graphicObjects[0] to
                // the end.
                for (int index = 1; index < graphicObjects.Count; index++)
                {
                    GViewElement viewElementObject = graphicObjects[index] as GViewElement;
                    if (viewElementObject != null)
                    {
                        graphicObjects.RemoveAt(index);
                        graphicObjects.Insert(0, viewElementObject);
                        break;
                    }
                }
            }

            // Walks backwards so that RemoveAt does not shift elements that are still to be
            // visited. View elements are always kept, and other objects are kept only if their
            // PGName is in RuntimeViewObjectsOrder. This changes the document's own list.
            for (int index = graphicObjects.Count - 1; index >= 0; index--)
            {
                IGraphicObject graphicObject = graphicObjects[index];
                if (!(graphicObject is GViewElement) && !RuntimeViewObjectsOrder.Contains(graphicObject.PGName))
                    graphicObjects.RemoveAt(index);
            }

            foreach (var graphicObject in graphicObjects)
            {
                headObjectsConstructors = headObjectsConstructors + BuildObjectScript(graphicObject);
                ThrowIfTokenCancelled(tokenSource);
            }

            string loadScript = "\t\t<script type='text/javascript'>\n";

            if (IsUserObject)
            {
                loadScript += "\t\t\tvar templateLoaded = false;\n";

                if (screenTags.Dic.Count != 0)
                {
                    // The screen tag dictionary is copied and serialized as a JSON object literal
                    // into the ScreenTagType variable; it is skipped when the dictionary is empty.
                    Dictionary<string, string> jsScriptTagChange = screenTags.Dic.ToDictionary(x => x.Key, x => x.Value);
                    loadScript += "\t\t\tvar ScreenTagType = " + JsonConvert.SerializeObject(jsScriptTagChange) + ";\n";
                }
            }

            // Calls placed at the start of the window load handler, before any object's load
            // script.
            loadScript += "\t\t\t$(window).load(function(){\n";
            loadScript += "\t\t\t\tGetViewerIP();\n";
            loadScript += "\t\t\t\tupdateDisabledObjects();\n";
            loadScript += "\t\t\t\tOPCDaBrowser_Create();\n";

            // HTML NAME
            string txttitle = "\n\t\t<title>" + Name + "</title>\n";

            bodyFormString = bodyFormString + "\n\t\t<form>\n";

            // Each flag ensures that a shared head block for one object kind is added once per
            // page. chartLibraryIncluded is shared by graphs, GTrend and GTrendScottPlot, so
            // whichever of them comes first supplies the chart library.
            bool chartLibraryIncluded = false;
            bool tabHeadIncluded = false;
            bool groupScreenHeadIncluded = false;
            bool hasReloadCode = false;
            bool penaPopupAdded = false;
            bool groupboxHeadIncluded = false;
            bool textBoxHeadIncluded = false;
            bool hasAlarmCommentary = false;
            // Holds the GTab objects so that their HeadObjectsToLoadFromDocs can be added after
            // the main loop.
            List<object> tabs = new List<object>();

            ThrowIfTokenCancelled(tokenSource);

            // BACKGROUND
            string bodyStyleString = "";

            // Background CSS is chosen in order: user object, image brush, any non-gradient brush,
            // and finally linear or radial gradient.
            if (IsUserObject)
            {
                bodyStyleString = "transparent;";
            }
            else if (Background is ImageBrush)
            {
                // If the background picture file does not exist on disk, the page background falls
                // back to transparent instead of pointing at a missing image.
                if (!File.Exists(PathBackgroundPicture))
                {
                    bodyStyleString = "background-color:transparent;";
                }
                else
                {
                    // Every character except letters, digits, '.', '_', space, '(', ')' and '-' is
                    // removed from the picture URI. For example, "my#pic.png" becomes "mypic.png".
                    // The image is stretched to the window size and is not repeated.
                    Regex invalidCharacters = new Regex("[^a-zA-Z0-9._ ()-]");
                    bodyStyleString = string.Format("background:url('" + webRelativePath + "Images/{0}'); background-size: {1}px {2}px;background-repeat: no-repeat;", invalidCharacters.Replace(BackgroundPictureUri, ""), WindowSize._Width, WindowSize._Height);
                }
            }
            else if (!(Background is GradientBrush))
            {
                // A WPF colour brush's ToString gives "#AARRGGBB". For example, "#FF336699"
                // becomes "336699" after Substring(3), so the alpha channel is dropped from the
                // CSS colour.
                bodyStyleString = string.Format("background-color:#{0};", Background.ToString().Substring(3));
            }
            else
            {
                // Only the first two gradient stops are used. Any gradient that is not linear is
                // cast to RadialGradientBrush.
                System.Windows.Media.Color startColor = Background is LinearGradientBrush
                    ? ((LinearGradientBrush)Background).GradientStops[0].Color
                    : ((RadialGradientBrush)Background).GradientStops[0].Color;
                // The factor is 1/255, so the alpha byte becomes a CSS opacity between 0 and 1
                // rounded to 4 decimals. For example, A=255 gives 1 and A=128 gives 0.502. The
                // comma is replaced for cultures that use a decimal comma.
                double startAlpha = Math.Round(0.00392156862745098 * startColor.A, 4);
                string startRgba = "rgba(" + startColor.R.ToString() + ", " + startColor.G.ToString() + ", " + startColor.B.ToString() + ", " + startAlpha.ToString().Replace(",", ".") + ")";

                System.Windows.Media.Color endColor = Background is LinearGradientBrush
                    ? ((LinearGradientBrush)Background).GradientStops[1].Color
                    : ((RadialGradientBrush)Background).GradientStops[1].Color;
                double endAlpha = Math.Round(0.00392156862745098 * endColor.A, 4);
                string endRgba = "rgba(" + endColor.R.ToString() + ", " + endColor.G.ToString() + ", " + endColor.B.ToString() + ", " + endAlpha.ToString().Replace(",", ".") + ")";

                if (Background is LinearGradientBrush)
                {
                    // The direction is "to bottom" when the truncated EndPoint.X is 0 and
                    // EndPoint.Y is exactly 1; otherwise it is "to right". For example, (0,1) and
                    // (0.5,1) give "to bottom", while (1,1) and (1,0) give "to right".
                    string direction = "to right";
                    var endPoint = ((LinearGradientBrush)Background).EndPoint;
                    if ((int)endPoint.X == 0 && endPoint.Y == 1d)
                        direction = "to bottom";

                    bodyStyleString = string.Format("background:linear-gradient({0}, {1}, {2}); background-attachment: fixed;", direction, startRgba, endRgba);
                }
                else
                {
                    // The radial gradient uses only the two colours; the brush's centre and radius
                    // are not carried over.
                    bodyStyleString = string.Format("background:radial-gradient({0}, {1}); background-attachment: fixed;", startRgba, endRgba);
                }
            }

            string txt_body = "";
            // The parent tab's tooltip becomes the body title, HTML-encoded.
            if (parentTab != null && !string.IsNullOrEmpty(parentTab.GetTooltipValue()))
                txt_body = "title='" + System.Net.WebUtility.HtmlEncode(parentTab.GetTooltipValue()) + "' ";

            // Page scrollbars are hidden on each axis whose scroll setting is off. Right-click is
            // suppressed for the whole page.
            string bodyString = "\t</head>\n\t<body " + txt_body + "style=\"" + bodyStyleString + (HorizontalScroll ? "" : " overflow-x:hidden;") + (VerticalScroll ? "" : " overflow-y:hidden;") + "\" oncontextmenu=\"return false;\">";

            // A template without background has its items shifted so that their bounding box
            // starts at 0,0, and the window is resized to that box. For example, a minimum of
            // (100,50) and a maximum of (400,250) give a 300×200 window. The loop skips Items[0]
            // and every view element.
            if (isTemplate && !IncludeBackground)
            {
                var (minX, minY, maxX, maxY) = GUserObject.GetItemsSizeLocationsOffsets(Items);

                for (int index = 1; index < Items.Count; index++)
                {
                    IGraphicObject item = Items[index];
                    if (!(item is GViewElement))
                        GUserObject.UpdateObjectLocation(item, minX, minY);
                }

                WindowSize._Width = maxX - minX;
                WindowSize._Height = maxY - minY;
            }

            // The invariant culture with "F2" keeps a decimal point in the CSS regardless of
            // machine culture. For example, 300 becomes "300.00".
            string windowWidth = WindowSize._Width.ToString("F2", System.Globalization.CultureInfo.InvariantCulture);
            string windowHeight = WindowSize._Height.ToString("F2", System.Globalization.CultureInfo.InvariantCulture);
            bodyFormString = bodyFormString + "\t\t\t<div id='Main_Window' style=\"position:absolute; top:0px; left:0px; width:" + windowWidth + "px; height:" + windowHeight + "px; z-index:-999;display: none;\">\n";

            // One dictionary is passed through every tab in turn and read back after each one, so
            // later tabs see the items recorded by earlier tabs.
            Dictionary<string, string> usedItems = new Dictionary<string, string>();
            bool titleProcessed = false;
            // Keeps track of template documents by FullName, so each template page is saved once
            // per call even when several user objects share it.
            List<string> savedTemplates = new List<string>();

            // Processing order is every object after index 0, then the view element last, so the
            // view element's markup and expressions come after all other objects.
            List<IGraphicObject> objectsWithoutTab = graphicObjects.Skip(1).ToList();
            objectsWithoutTab.Add(graphicObjects[0]);

            string languageCode = "";
            string jsScripts = "";
            string screenTagExpressions = "";
            Dictionary<string, string> jsScriptNetControlsHTMLScript = new Dictionary<string, string>();

            // Each object is handled inside a try block. Any failure is logged with the object's
            // name and rethrown, which stops the whole generation.
            foreach (var item in objectsWithoutTab)
            {
                IGraphicObject graphicObject = item;
                ThrowIfTokenCancelled(tokenSource);

                try
                {
                    // TEMPLATES
                    GUserObject userObject = graphicObject as GUserObject;
                    if (userObject != null)
                    {
                        GDocument templateDocument = userObject.TemplateDocument;
                        if (userObject.TemplateDocument != null)
                        {
                            // A template document without an editor gets one created with its own
                            // user-object setting before it is relocated and saved.
                            if (userObject.TemplateDocument.Editor == null)
                                userObject.TemplateDocument.Editor = new GEditor(userObject.TemplateDocument.IsUserObject);

                            // The instance's offsets are read, and every non-view item of the
                            // template is moved into the user object's position and size before
                            // the template page is generated.
                            double? offsetLeft = null;
                            double? offsetTop = null;
                            double offsetWidth = 0d;
                            double offsetHeight = 0d;
                            userObject.GetSizeLocationOffsets(ref offsetLeft, ref offsetTop, ref offsetWidth, ref offsetHeight);

                            foreach (var templateItem in userObject.TemplateDocument.Items)
                            {
                                if (!(templateItem is GViewElement))
                                    userObject.UpdateLocation(templateItem, offsetLeft, offsetTop, offsetWidth, offsetHeight);
                            }

                            userObject.UpdateChildrenFontSizeInHTML();

                            // Only the first user object of a given template triggers the
                            // recursive save. It writes the page under "/Templates" because
                            // isTemplate is true.
                            if (!savedTemplates.Contains(userObject.TemplateDocument.FullName))
                            {
                                // For example, template "Templates\Pump" used by user object
                                // "Pump1" gives "Templates/Pump_Pump1Frame". Name is used when the
                                // template has no FullNameDocument.
                                string templateFrameName = templateDocument.FullNameDocument != null
                                    ? templateDocument.FullNameDocument.Replace("\\", "/")
                                    : templateDocument.Name;
                                templateFrameName = templateFrameName + "_" + userObject.Name.Text + "Frame";

                                templateDocument.SaveHTML(webPath, null, templateFrameName, userObject, tokenSource, true);
                                savedTemplates.Add(userObject.TemplateDocument.FullName);
                            }
                        }
                    }

                    // Records which object is being processed before its HTML properties are read
                    // below.
                    SetCurrentObjectName(graphicObject.Name.Text);

                    // Graphs add their load script straight into the load handler, in loop order.
                    // Other kinds add theirs to headObjectsToLoad, which is appended later, after
                    // the InitIntervals timer call.
                    if (graphicObject is GAbstractGraph)
                    {
                        if (!chartLibraryIncluded)
                        {
                            headCode += graphicObject.HTMLHeadCode;
                            chartLibraryIncluded = true;
                        }

                        loadScript += graphicObject.HTMLHeadScript;
                        bodyFormString = bodyFormString + graphicObject.HTMLBodyCode;
                        // Every object's logic has "@@" collapsed to "@" before it is added to the
                        // page script.
                        logicsScript += graphicObject.HTMLLogics.Replace("@@", "@") + "\n\t\t\t";
                        expressionsScript += (graphicObject as AbstractGObject).HTMLExpressions;
                    }
                    else if (graphicObject is GTab)
                    {
                        ((GTab)graphicObject).UsedItems = usedItems;
                        tabs.Add(graphicObject);
                        containsTabs = true;

                        if (!tabHeadIncluded)
                        {
                            headCode += graphicObject.HTMLHeadCode;
                            tabHeadIncluded = true;
                        }

                        headObjectsToLoad = headObjectsToLoad + graphicObject.HTMLHeadScript;
                        bodyFormString = bodyFormString + graphicObject.HTMLBodyCode;
                        logicsScript += graphicObject.HTMLLogics.Replace("@@", "@");
                        expressionsScript += (graphicObject as AbstractGObject).HTMLExpressions;
                        (graphicObject as GTab).GenHeadScript(webPath);
                        usedItems = ((GTab)graphicObject).UsedItems;
                    }
                    else if (graphicObject is GGroupScreen)
                    {
                        // Group screens add their shared head code once and their markup, load
                        // script, logic and expressions for each instance.
                        if (!groupScreenHeadIncluded)
                        {
                            headCode += graphicObject.HTMLHeadCode;
                            groupScreenHeadIncluded = true;
                        }

                        headObjectsToLoad = headObjectsToLoad + graphicObject.HTMLHeadScript;
                        bodyFormString = bodyFormString + graphicObject.HTMLBodyCode;
                        logicsScript += graphicObject.HTMLLogics.Replace("@@", "@");
                        expressionsScript += (graphicObject as AbstractGObject).HTMLExpressions;
                    }
                    else if (graphicObject is GTrend)
                    {
                        // A GTrend adds the chart library only if no chart object came first. Its
                        // own head code is added for every trend. penaPopupAdded is shared with
                        // GTrendScottPlot, so only the first trend of either kind supplies the
                        // popup markup.
                        GTrend trend = graphicObject as GTrend;

                        if (!chartLibraryIncluded)
                        {
                            headCode += trend.HTMLChartLib;
                            chartLibraryIncluded = true;
                        }

                        headCode += trend.HTMLHeadCode;
                        headObjectsToLoad = headObjectsToLoad + trend.HTMLHeadScript;
                        bodyFormString = bodyFormString + trend.HTMLBodyCode;

                        if (!penaPopupAdded)
                            penaPopups += trend.HTMLAddPenaPopUp;

                        logicsScript += trend.HTMLLogics.Replace("@@", "@");
                        expressionsScript += trend.HTMLExpressions;
                        penaPopupAdded = true;
                    }
                    else if (graphicObject is GTrendScottPlot)
                    {
                        // A ScottPlot trend is handled exactly like GTrend and shares the same
                        // chart-library and popup flags.
                        GTrendScottPlot scottPlotTrend = graphicObject as GTrendScottPlot;

                        if (!chartLibraryIncluded)
                        {
                            headCode += scottPlotTrend.HTMLChartLib;
                            chartLibraryIncluded = true;
                        }

                        headCode += scottPlotTrend.HTMLHeadCode;
                        headObjectsToLoad = headObjectsToLoad + scottPlotTrend.HTMLHeadScript;
                        bodyFormString = bodyFormString + scottPlotTrend.HTMLBodyCode;

                        if (!penaPopupAdded)
                            penaPopups += scottPlotTrend.HTMLAddPenaPopUp;

                        logicsScript += scottPlotTrend.HTMLLogics.Replace("@@", "@");
                        expressionsScript += scottPlotTrend.HTMLExpressions;
                        penaPopupAdded = true;
                    }
                    else if (graphicObject is MultiTagViewer)
                    {
                        // Each MultiTagViewer adds its full head code, and its reload code is
                        // added to the common reload function.
                        MultiTagViewer multiTagViewer = graphicObject as MultiTagViewer;

                        headObjectsToLoad = headObjectsToLoad + multiTagViewer.HTMLHeadScript;
                        bodyFormString = bodyFormString + multiTagViewer.HTMLBodyCode;
                        logicsScript += multiTagViewer.HTMLLogics.Replace("@@", "@");
                        expressionsScript += multiTagViewer.HTMLExpressions;
                        headCode += multiTagViewer.HTMLHeadCode;

                        if (!string.IsNullOrEmpty(multiTagViewer.HTMLReloadCode))
                        {
                            hasReloadCode = true;
                            reloadCode += multiTagViewer.HTMLReloadCode;
                        }
                    }
                    else if (graphicObject is GMatrixGrid)
                    {
                        // CheckHTMLTag runs before any of the grid's HTML properties are read.
                        GMatrixGrid matrixGrid = graphicObject as GMatrixGrid;

                        matrixGrid.CheckHTMLTag();
                        headObjectsToLoad = headObjectsToLoad + matrixGrid.HTMLHeadScript;
                        bodyFormString = bodyFormString + matrixGrid.HTMLBodyCode;
                        logicsScript += matrixGrid.HTMLLogics.Replace("@@", "@");
                        expressionsScript += matrixGrid.HTMLExpressions;
                        headCode += matrixGrid.HTMLHeadCode;

                        if (!string.IsNullOrEmpty(matrixGrid.HTMLReloadCode))
                        {
                            hasReloadCode = true;
                            reloadCode += matrixGrid.HTMLReloadCode;
                        }
                    }
                    else if (graphicObject is GGroupbox)
                    {
                        // Group boxes add their dynamic head code for every instance but their
                        // static head code once.
                        dynamicHeadCode += graphicObject.HTMLHeadDyn;
                        headObjectsToLoad = headObjectsToLoad + graphicObject.HTMLHeadScript;

                        if (!groupboxHeadIncluded)
                        {
                            headCode += graphicObject.HTMLHeadCode;
                            groupboxHeadIncluded = true;
                        }

                        bodyFormString = bodyFormString + graphicObject.HTMLBodyCode;
                        logicsScript += graphicObject.HTMLLogics.Replace("@@", "@");
                        expressionsScript += graphicObject.HTMLExpressions;
                    }
                    else
                    {
                        // All remaining kinds, including the view element and user objects, use
                        // this path. Symbols and video players build their HTML from webPath.
                        GSymbol symbol = graphicObject as GSymbol;

                        if (symbol != null)
                            dynamicHeadCode += symbol.GetHTMLDyn(webPath);
                        else
                            dynamicHeadCode += graphicObject.HTMLHeadDyn;

                        headObjectsToLoad = headObjectsToLoad + graphicObject.HTMLHeadScript;

                        // A user object's head code is skipped once headCode already contains
                        // "InitTemplate". Text boxes add their head code once per page.
                        if (!(graphicObject is GUserObject) || !headCode.Contains("InitTemplate"))
                        {
                            bool includeHeadCode = true;

                            if (graphicObject is GTextBox)
                            {
                                if (textBoxHeadIncluded)
                                    includeHeadCode = false;
                                else
                                    textBoxHeadIncluded = true;
                            }

                            if (includeHeadCode)
                                headCode += graphicObject.HTMLHeadCode;
                        }

                        if (symbol != null)
                        {
                            bodyFormString = bodyFormString + symbol.GetHTMLBodyCode(webPath);
                        }
                        else
                        {
                            GVideoPlayer videoPlayer = graphicObject as GVideoPlayer;
                            if (videoPlayer != null)
                                bodyFormString = bodyFormString + videoPlayer.GetHTMLBodyCode(webPath);
                            else
                                bodyFormString = bodyFormString + graphicObject.HTMLBodyCode;
                        }

                        // A failure in one object's logic is logged as an error and generation
                        // goes on, unlike the outer catch, which rethrows. The view element's
                        // logic goes into the expressions script; every other object's logic goes
                        // into the main logic script.
                        try
                        {
                            if (graphicObject is GViewElement)
                                expressionsScript += graphicObject.HTMLLogics.Replace("@@", "@");
                            else
                                logicsScript += graphicObject.HTMLLogics.Replace("@@", "@");
                        }
                        catch (Exception ex)
                        {
                            string errorMessage = string.Format(ConfigSuite.Internationalization.StringTable.HTMLFileObjectError, FullNameDocument, ex.Message, graphicObject.Name.Text);
                            EditorReference editorReference = GetEditorReference();
                            (editorReference as GraphicEditorReference).GraphicObjectName = graphicObject.Name.Text;
                            Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, new MessageData(errorMessage, FullNameDocument, null, Path, ex, editorReference));
                        }

                        // DOCUMENT TITLE
                        string titleScript = "";

                        // The document title is handled once, by the first object that reaches
                        // this point. The expression is wrapped as "var a = <expr>;" so that it
                        // can be parsed. No title function is made when the parse finds no tag.
                        if (!titleProcessed)
                        {
                            string titleExpression = "var a = " + Title.Expression + ";";
                            titleExpression = ParseWithScreenTagCalls(titleExpression, out string titleTag, out List<string> titleScreenTags, false, false, true).TrimEnd('\n');

                            if (titleTag != string.Empty)
                            {
                                string indent = "";

                                // If the title has no logical expression yet, it is attached to
                                // the view element.
                                if (Title.LogicalExpr == null)
                                    Title.Container = viewElement;

                                if (Title.HasError)
                                {
                                    AbstractPropertyContainer.GenerateLogMessageOnSaveHTML(new ExprNotExecutedExpection(string.Format(ConfigSuite.Internationalization.StringTable.HTMLSave_ExprException, Name, Title.PropertyName, Title.Error)), this);
                                    HasError = true;
                                }
                                else if (Title.LogicalExpr != null)
                                {
                                    // For example, a document named "Main" gets "Expr_Main_Text",
                                    // which sets document.title from ScriptTagValues. It is
                                    // registered with AddExpressionToList under
                                    // "Expr_Main_Text$<tag>". The assignment is indented one more
                                    // level when screen tag checks wrap it.
                                    string titleFunctionName = "Expr_" + Name + "_Text";
                                    string titleFunction = "\tfunction " + titleFunctionName + "()\n\t{\n";
                                    titleFunction += VerifyHTMLScreenTags(titleScreenTags.ToArray(), "\t\t");

                                    if (titleScreenTags.Count > 0)
                                        indent = "\t";

                                    titleFunction = titleFunction + indent + "\t\tdocument.title = (ScriptTagValues[GetKey(\"" + ParseAddExpressionTags(titleTag).ToUpper() + "\")]);\n";

                                    string titleExpressionTag = titleFunctionName + "$" + titleTag;
                                    titleFunction += "\t}\n\tAddExpressionToList('" + ParseAddExpressionTags(titleExpressionTag) + "');\n";
                                    titleScript += titleFunction;
                                }
                            }

                            titleProcessed = true;
                        }

                        logicsScript += titleScript;

                        if (symbol != null)
                            expressionsScript += symbol.GetHTMLExpressions(webPath);
                        else
                            expressionsScript += graphicObject.HTMLExpressions;

                        if (!string.IsNullOrEmpty(graphicObject.HTMLReloadCode))
                        {
                            hasReloadCode = true;
                            reloadCode += graphicObject.HTMLReloadCode;
                        }

                        // One alarm with commentary enabled is enough to add the alarm-commentary
                        // dialog to the page.
                        GAlarm alarm = graphicObject as GAlarm;
                        if (alarm != null && alarm.AlarmConfiguration != null && alarm.AlarmConfiguration.EnableCommentary != null && alarm.AlarmConfiguration.EnableCommentary.Value)
                            hasAlarmCommentary = true;

                        // Net control scripts are keyed by control type, for example
                        // "NetControl_MyControl". The first control of each type supplies the
                        // script, and WriteNetControlScripts writes them at the end.
                        GNetControl netControl = graphicObject as GNetControl;
                        if (netControl != null && netControl.ControlType != null)
                        {
                            string netControlKey = "NetControl_" + netControl.ControlType.Name;
                            if (!jsScriptNetControlsHTMLScript.ContainsKey(netControlKey))
                                jsScriptNetControlsHTMLScript.Add(netControlKey, netControl.HTMLScript);
                        }
                    }

                    // GRADIENTS ARE NOT SUPPORTED ON WEB
                    bool hasGradient = false;
                    // Every object, whatever its kind, is checked for gradients on its browsable
                    // GBrushes properties, including dynamic colours. The first gradient found
                    // logs one warning and stops the check for that object. The page is still
                    // generated.
                    var brushProperties = TypeDescriptor.GetProperties(graphicObject.GetType(), new Attribute[] { BrowsableAttribute.Yes })
                        .Cast<PropertyDescriptor>()
                        .Where(property => property.GetValue(graphicObject) is GBrushes);

                    foreach (var property in brushProperties)
                    {
                        foreach (var brush in (property.GetValue(graphicObject) as GBrushes).Brushes.Values)
                        {
                            if (brush.SelectedBrush is GradientBrush)
                            {
                                hasGradient = true;
                                break;
                            }

                            if (brush.IsDynamic)
                            {
                                foreach (var dynamicColor in brush.DynamicColors)
                                {
                                    if (dynamicColor.Color is GradientBrush)
                                        hasGradient = true;
                                }
                            }

                            if (hasGradient)
                                break;
                        }

                        if (hasGradient)
                        {
                            EditorReference editorReference = GetEditorReference();
                            (editorReference as GraphicEditorReference).GraphicObjectName = graphicObject.Name.Text;
                            Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Warning, new MessageData(string.Format(ConfigSuite.Internationalization.StringTable.SaveHTML_GradientWarning, graphicObject.Name.Text), FullNameDocument, null, Path, editorReference));
                            break;
                        }
                    }

                    // Language, screen-tag-changed and screen tag expression code are collected
                    // from every object, including chart and tab objects.
                    languageCode += graphicObject.HTMLLanguageCode;
                    jsScripts += graphicObject.HTMLScreenTagChanged;
                    screenTagExpressions += graphicObject.HTMLScreenTagExpressions;
                }
                catch (Exception ex)
                {
                    // Logs the failing object's name with the error, then rethrows so the caller
                    // sees the original exception.
                    string errorMessage = string.Format(ConfigSuite.Internationalization.StringTable.HTMLFileObjectError, FullNameDocument, ex.Message, graphicObject.Name.Text);
                    EditorReference editorReference = GetEditorReference();
                    (editorReference as GraphicEditorReference).GraphicObjectName = graphicObject.Name.Text;
                    Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, new MessageData(errorMessage, FullNameDocument, null, Path, ex, editorReference));
                    throw;
                }
            }

            if (HasError)
            {
                logicsScript += "\n\t\t\t$(document).ready(function() {\n";
                logicsScript += "\t\t\t\tLogPageError();\n";
                logicsScript += "\t\t\t});\n";
                HasError = false;
            }

            ThrowIfTokenCancelled(tokenSource);

            // Viewer tag references are replaced once, after all objects have contributed, in
            // logic, expressions and reload code.
            logicsScript = ReplaceViewerTagsReferences(logicsScript);
            expressionsScript = ReplaceViewerTagsReferences(expressionsScript);
            reloadCode = ReplaceViewerTagsReferences(reloadCode);

            // Document head loads collected by tabs run after the load scripts of all other
            // objects.
            if (tabHeadIncluded)
            {
                foreach (var tab in tabs)
                {
                    if (tab is GTab)
                    {
                        ThrowIfTokenCancelled(tokenSource);
                        headObjectsToLoad = headObjectsToLoad + (tab as GTab).HeadObjectsToLoadFromDocs;
                    }
                }
            }

            // InitIntervals runs 1000 ms after load. changingAngleByTag is true only while the
            // object load scripts run.
            loadScript += "\t\t\t\tsetTimeout(InitIntervals, 1000);\n";
            loadScript += "\t\t\t\tchangingAngleByTag = true;\n";
            loadScript += headObjectsToLoad + "\n\t\t\t\tchangingAngleByTag = false;\n";

            if (IsUserObject)
                loadScript += "\t\t\t\ttemplateLoaded = true;\n";

            loadScript += "\t\t\t});\n";
            // Constructor scripts follow the load handler inside the same script block.
            loadScript += headObjectsConstructors + "\n\t\t</script>";

            logicsScript += "\n\t\t$.Shortcuts.start();\n";

            // ScreenTagChanged(screenTag, tag) is generated only when some object supplied a
            // handler body; the screen tag expressions follow it.
            if (!string.IsNullOrEmpty(jsScripts))
            {
                logicsScript += "\n\t\tfunction ScreenTagChanged(screenTag, tag) {\n";
                logicsScript += jsScripts;
                logicsScript += "\t\t}\n";
                logicsScript += screenTagExpressions + "\n";
            }

            // LANGUAGE
            if (LanguageHelper.IsLanguageEnabled && !string.IsNullOrEmpty(languageCode))
            {
                logicsScript += "\t\t\tfunction " + Name + "_LanguageChanged() {\n";
                logicsScript += languageCode;
                logicsScript += "\t\t\t}\n";
            }

            // For example, the collected statements become "function ReloadGraphicObjects() {...}"
            // followed by reloadMethodName = 'ReloadGraphicObjects'.
            if (hasReloadCode)
                reloadCode = "\t\t\tfunction " + reloadMethodName + "() {\n" + reloadCode + "\t\t\t}\n\t\t\treloadMethodName = '" + reloadMethodName + "';";

            logicsScript += reloadCode;

            // User object pages call each screen tag's OnTagChanged function on window load. Both
            // loops use the same test on OnChangeScript and LogicalUnit, so every call has a
            // matching function.
            if (IsUserObject)
            {
                string initCalls = string.Empty;

                logicsScript += "\t$(window).load(function() {\n";

                foreach (var screenTag in ScreenTags.Items)
                {
                    if (screenTag.OnChangeScript != null && screenTag.OnChangeScript.LogicalUnit != null)
                        logicsScript += "\t\tExpr_" + Name + "_" + screenTag.Name + "_OnTagChanged();\n";
                }

                logicsScript += "\t});\n";

                foreach (var screenTag in ScreenTags.Items)
                {
                    if (screenTag.OnChangeScript == null || screenTag.OnChangeScript.LogicalUnit == null)
                        continue;

                    string indent = "\t\t";
                    // The tag's C# change script is translated to JavaScript and, while the view
                    // element is alive, adjusted for polymorphic functions and object calls.
                    string jsCode = GetJsCodeByFunctionName(GenerateCsToJsFunctionName(screenTag.OnChangeScript.FunctionName), false, null);

                    if (viewElement != null && !viewElement.Disposed)
                    {
                        jsCode = viewElement.RemovePHIFunctionPolymorphism(jsCode);
                        jsCode = viewElement.FixObjectCalls(jsCode, RegexObjects);
                    }

                    string functionName = "Expr_" + Name + "_" + screenTag.Name + "_OnTagChanged";
                    // For example, document "Pump" and tag "Speed" give
                    // "Expr_Pump_Speed_OnTagChanged". It is registered under that name, "$", and
                    // the parsed "#Speed".
                    string expressionTag = functionName + "$" + ParseExpression("#" + screenTag.Name);

                    logicsScript += indent + "function " + functionName + "() {\n";
                    // The generated function returns early until the template has loaded and the
                    // screen tags have loaded.
                    logicsScript += indent + "\tif (!templateLoaded || this.screenTagsLoaded == undefined || this.screenTagsLoaded == null || !this.screenTagsLoaded) {\n";
                    logicsScript += indent + "\t\treturn;\n";
                    logicsScript += indent + "\t}\n";
                    logicsScript += indent + "\t" + jsCode + "\n";
                    logicsScript += indent + "}\n";
                    logicsScript += indent + "AddExpressionToList('" + ParseAddExpressionTags(expressionTag) + "', true);\n";
                    initCalls += indent + functionName + "();\n";
                }

                // RunInitOnTagChanged calls every generated OnTagChanged function; it is not
                // emitted when no screen tag has a change script.
                if (!string.IsNullOrEmpty(initCalls))
                {
                    string initIndent = "\t\t\t";
                    string initFunction = initIndent + "function RunInitOnTagChanged() { \n";
                    initFunction += initCalls;
                    initFunction += initIndent + "}\n";
                    logicsScript += initFunction;
                }
            }

            expressionsScript += "\t\t</script>\n";

            // Declares J as the jQuery alias that the "$" rewrite below depends on.
            if (containsTabs)
                scriptIncludes += "\n\t\t<script>\n\t\t\tvar J = jQuery;\n\t\t</script>\n";

            ThrowIfTokenCancelled(tokenSource);

            // LOGIN AND CHANGE PASSWORD DIALOGS
            string loginForms = string.Empty;
            string allScripts = logicsScript + expressionsScript;

            if (allScripts.Contains("$(\"#login-form\").dialog(\"open\")") || allScripts.Contains("ShowEsignWindow"))
            {
                loginForms += "\t\t<style> .ui-dialog-titlebar .ui-button-icon-only { display: none; }</style>\n";
                loginForms += "\t\t<div id=\"login-form\" title=\"" + ConfigSuite.Internationalization.StringTable.LoginDialog_Title + "\" style=\"overflow:visible; display:none; border-radius:0px;\">\n";
                loginForms += "\t\t\t<input id=\"domainUser\" type=\"hidden\" value=\"\"/>\n";
                loginForms += "\t\t\t<input id=\"domainPassword\" type=\"hidden\" value=\"\"/>\n";
                loginForms += "\t\t\t<input id=\"esignParams\" type=\"hidden\" value=\"\"/>\n";
                loginForms += "\t\t\t<input id=\"numberOfTries\" type=\"hidden\" value=\"\"/>\n";
                loginForms += "\t\t\t<input id=\"esignCallback\" type=\"hidden\" value=\"\"/>\n";
                loginForms += "\t\t\t<table border=\"0\" cellspacing=\"4\">\n";
                loginForms += "\t\t\t\t<tr>\n";
                loginForms += "\t\t\t\t\t<td align=\"left\"><label for=\"login\" style=\"font-size:12px;\">" + ConfigSuite.Internationalization.StringTable.LoginDialog_Login + "</label></td>\n";
                loginForms += "\t\t\t\t\t<td align=\"right\"><input id=\"login\" [CLASS] type=\"text\" name=\"login\" onchange=\"LoginVisibility()\"" + (ProjectSettingsHandler.KioskMode ? " onmousedown=\"VirtualKeyboardToPopups(login)\"" : "") + " style=\"text-indent:4px; width:206px; height:25px; font-size:12px; background-color:#FFFFFF; border-color:darkgray; outline:none; overflow:hidden;\"/></td>\n";
                loginForms += "\t\t\t\t</tr>\n";
                loginForms += "\t\t\t\t<tr>\n";
                loginForms += "\t\t\t\t\t<td align=\"left\"><label for=\"password\" style=\"font-size:12px;\">" + ConfigSuite.Internationalization.StringTable.Password + ":</label></td>\n";
                loginForms += "\t\t\t\t\t<td align=\"right\"><input id=\"password\" [CLASS] type=\"password\" name=\"password\" id=\"password\"" + (ProjectSettingsHandler.KioskMode ? " onmousedown=\"VirtualKeyboardToPopups(password)\"" : "") + " style=\"width:200px; height:21px; font-size:12px; background-color:#FFFFFF; border-width:1px; border-color:darkgray; outline:none; overflow:hidden;\"/></td>\n";
                loginForms += "\t\t\t\t</tr>\n";
                loginForms += "\t\t\t\t<tr id=\"trComment\">\n";
                loginForms += "\t\t\t\t\t<td align=\"left\"><label for=\"comment\" style=\"font-size:12px;\">" + ConfigSuite.Internationalization.StringTable.LoginDialog_Comment + "</label></td>\n";
                loginForms += "\t\t\t\t\t<td align=\"right\"><input id=\"comment\" [CLASS] type=\"text\" name=\"comment\"" + (ProjectSettingsHandler.KioskMode ? " onmousedown=\"VirtualKeyboardToPopups(comment)\"" : "") + " style=\"text-indent:4px; width:206px; height:25px; font-size:12px; background-color:#FFFFFF; border-color:darkgray; outline:none; overflow:hidden;\"/></td>\n";
                loginForms += "\t\t\t\t</tr>\n";
                loginForms += "\t\t\t\t<tr id=\"domainRow\">\n";
                loginForms += "\t\t\t\t\t<td align=\"left\" colspan=\"2\"><input id=\"isDomain\" type=\"checkbox\" onclick=\"UserDomainVisibility()\" style=\"top:5px; margin-bottom:-5px; margin-left:0px;\"></input><label style=\"font-size:12px; margin-right:10px; margin-bottom:10px;\">" + ConfigSuite.Internationalization.StringTable.LoginDialog_Domain + "  </label>\n";
                // The domain list has one option, the project's users domain, and starts disabled.
                loginForms += "\t\t\t\t\t<select id=\"domain\" align=\"right\" disabled style=\"width:175px; height:25px; outline:none; align-items:Center; Text-align-last:Left; font-size:12px; border-radius:0px; border-color:darkgray;\"><option value=\"" + ProjectSettingsHandler.UsersDomain + "\">" + ProjectSettingsHandler.UsersDomain + "<option/></select></td>\n";
                loginForms += "\t\t\t\t</tr>\n";
                loginForms += "\t\t\t</table>\n\t\t</div>\n";
                loginForms += "\t\t<div id=\"change-password-form\" title=\"" + ConfigSuite.Internationalization.StringTable.Expired_Password + "\" style=\"overflow:visible; display:none; border-radius:0px; white-space:nowrap\">\n";
                loginForms += "\t\t\t<input id=\"changePasswordUser\" type=\"hidden\" value=\"\"/>\n";
                loginForms += "\t\t\t<table border=\"0\" cellspacing=\"8\" style=\"margin-bottom:15px\">\n";
                loginForms += "\t\t\t\t<tr>\n";
                loginForms += "\t\t\t\t\t<td align=\"left\"><label for=\"password1\" style=\"font-size:12px;\">" + ConfigSuite.Internationalization.StringTable.ChangePassword_NewPassword + "</label></td>\n";
                loginForms += "\t\t\t\t\t<td align=\"right\"><input id=\"password1\" [CLASS] type=\"password\" name=\"password\" id=\"password\"" + (ProjectSettingsHandler.KioskMode ? " onmousedown=\"VirtualKeyboardToPopups(password1)\"" : "") + " style=\"width:203px; height:21px; font-size:12px; background-color:#FFFFFF; border-width:1px; border-color:darkgray; outline:none; overflow:hidden;\"/></td>\n";
                loginForms += "\t\t\t\t</tr>\n";
                loginForms += "\t\t\t\t<tr>\n";
                loginForms += "\t\t\t\t\t<td align=\"left\"><label for=\"password2\" style=\"font-size:12px;\">" + ConfigSuite.Internationalization.StringTable.ConfirmPasswordLabel + "</label></td>\n";
                loginForms += "\t\t\t\t\t<td align=\"right\"><input id=\"password2\" [CLASS] type=\"password\" name=\"password\" id=\"password\"" + (ProjectSettingsHandler.KioskMode ? " onmousedown=\"VirtualKeyboardToPopups(password2)\"" : "") + " style=\"width:203px; height:21px; font-size:12px; background-color:#FFFFFF; border-width:1px; border-color:darkgray; outline:none; overflow:hidden;\"/></td>\n";
                loginForms += "\t\t\t\t</tr>\n";
                loginForms += "\t\t\t</table>\n\t\t</div>\n";
                loginForms = loginForms.Replace("[CLASS]", "");
            }

            // ALARM COMMENTARY DIALOG
            string commentaryForm = string.Empty;

            // The titlebar close-button style is added here only when the login forms have not
            // already added it.
            if (hasAlarmCommentary)
            {
                if (string.IsNullOrEmpty(loginForms))
                    commentaryForm += "\t\t<style> .ui-dialog-titlebar .ui-button-icon-only { display: none; }</style>\n";

                commentaryForm += "\t\t<div id=\"alarm-commentary-dialog\" title=\"" + ConfigSuite.Internationalization.StringTable.DisplayName_IAlarm_Commentary + "\" style=\"overflow:visible; display:none; border-radius:0px;\">\n";
                commentaryForm += "\t\t\t<input id=\"acCallback\" type=\"hidden\" value=\"\"/>\n";
                commentaryForm += "\t\t\t<table border=\"0\" cellspacing=\"4\">\n";
                commentaryForm += "\t\t\t\t<tr>\n";
                commentaryForm += "\t\t\t\t\t<td align=\"left\" valign=\"top\"><label for=\"commentary\" style=\"font-size:12px;\">" + ConfigSuite.Internationalization.StringTable.DisplayName_IAlarm_Commentary + ":</label></td>\n";
                commentaryForm += "\t\t\t\t\t<td align=\"right\"><textarea id=\"commentary\" [CLASS] type=\"text\" name=\"commentary\"" + (ProjectSettingsHandler.KioskMode ? " onmousedown=\"VirtualKeyboardToPopups(commentary)\"" : "") + " style =\"text-indent:4px; width:250px; height:42px; font-size:12px; word-wrap:break-word; background-color:#FFFFFF; border-color:darkgray; outline:none; overflow:hidden; resize:none;\"></textarea></td>\n";
                commentaryForm += "\t\t\t\t</tr>\n";
                commentaryForm += "\t\t\t</table>\n\t\t</div>\n";
            }

            // Closes Main_Window and the form, then adds the dialogs, the trend popups and the
            // permission overlay, which shows "Loading...".
            bodyFormString = bodyFormString + "\n\t\t\t</div>\n";
            bodyFormString = bodyFormString + "\t\t</form>\n" + loginForms + commentaryForm + penaPopups;
            bodyFormString = bodyFormString + "\t\t\t<div id='div_without_permissions' style='background-color: Black; filter: alpha(opacity=60); opacity: 0.6; -moz-opacity: 0.8;'>\n";
            bodyFormString = bodyFormString + "\t\t\t\t<label id='lblPermission' class='blockMessage'>Loading...</label>\n";
            bodyFormString = bodyFormString + "\t\t\t</div>";

            bodyString += bodyFormString;

            // A full-screen dim layer, hidden by default.
            var txt_popupBackground = "\n\t\t<div id=\"divBackgroundPopupOpened\" style=\"position: fixed; z-index: 999; height: 100%; width: 100%; top: 0; left:0; background-color: Black; filter: alpha(opacity=60); opacity: 0.6; -moz-opacity: 0.8;display:none\" />";

            // The length of everything before scriptIncludes; the "$" search below starts here, so
            // "$" in the markup is not touched.
            int scriptsStart = (txt_html + headString + txttitle + bodyString + txt_popupBackground).Length;

            // Final page order: head, title, body markup, library includes, head code, dynamic
            // head code, load script, logic, then expressions.
            txt_html = txt_html + headString + txttitle + bodyString + txt_popupBackground + scriptIncludes + headCode + dynamicHeadCode + loadScript + logicsScript + expressionsScript;
            txt_html += "\n\t</body>\n</html>";

            // Replace the jQuery "$" alias outside of string literals.
            if (tabHeadIncluded)
            {
                // With a tab present, every "$" that begins a jQuery call outside a quoted
                // string is rewritten to "J", the alias declared when containsTabs is set. The
                // search starts from the first "$" after the page markup, where the scripts begin.
                int dollarIndex = txt_html.IndexOf("$", scriptsStart);

                // IndexOf returns -1 when no "$" remains, which ends the loop. The statement runs
                // from the last newline before "$" up to the next ';'.
                while (dollarIndex > 0 && dollarIndex < txt_html.Length)
                {
                    int lineStart = txt_html.Substring(0, dollarIndex).LastIndexOf("\n");
                    int statementEnd = txt_html.IndexOf(";", dollarIndex);

                    // A "$" with no ';' after it is never rewritten.
                    if (statementEnd >= 0)
                    {
                        string statement = txt_html.Substring(lineStart, statementEnd - lineStart);

                        // Statements containing "rgb.match" or "AddExpressionToList" are left as
                        // they are.
                        if (!statement.Contains("rgb.match") && !statement.Contains("AddExpressionToList"))
                        {
                            bool outsideQuotes = false;
                            // Only the text up to and including the first "$" of the statement is
                            // scanned. An even count of double and of single quotes before it means
                            // that "$" is outside a string. For example, `$("#a")` has zero quotes before "$",
                            // so it is rewritten to `J("#a")`.
                            char[] prefix = statement.ToCharArray(0, statement.IndexOf("$") + 1);
                            int quotes = 0;
                            int singleQuotes = 0;

                            for (int index = 0; index < prefix.Length; index++)
                            {
                                char current = prefix[index];

                                // A double quote counts only outside single-quoted text, and the
                                // reverse. For example, in x = "$a"; the prefix x = "$ has one
                                // double quote, so that "$" stays.
                                if (current == '"' && singleQuotes % 2 == 0)
                                    quotes++;
                                else if (current == '\'' && quotes % 2 == 0)
                                    singleQuotes++;
                                else if (current == '$' && quotes % 2 == 0 && singleQuotes % 2 == 0)
                                    outsideQuotes = true;
                            }

                            if (outsideQuotes)
                            {
                                // A single character is replaced, so the length is unchanged and
                                // later indexes stay valid. The next search starts one character
                                // after this position.
                                System.Text.StringBuilder builder = new System.Text.StringBuilder(txt_html);
                                builder[dollarIndex] = 'J';
                                txt_html = builder.ToString();
                            }
                        }
                    }

                    dollarIndex = txt_html.IndexOf("$", dollarIndex + 1);
                }
            }

            // TAB FRAME
            if (parentTab != null)
            {
                // Tab labels come from the parent tab's column paths, with backslashes turned into
                // hyphens. Duplicates get "1" appended until unique; for example, "A", "A", "A"
                // become "A", "A1", "A11".
                List<string> tabNames = new List<string>();

                foreach (var tabItem in parentTab.TabConfig.ColumnsFields)
                {
                    string tabName = tabItem.Path.Replace("\\", "-");

                    while (tabNames.Contains(tabName))
                        tabName += "1";

                    tabNames.Add(tabName);
                }

                double tabsWidth = 0d;
                double tabsHeight = 0d;

                if (parentTab.Format != null)
                {
                    // Each label is measured in the tab's font on a 1×1 bitmap. Padding is added
                    // to the largest values; for example, a widest label of 57.4 gives tabsWidth
                    // 67. Without a Format, both sizes stay 0.
                    System.Drawing.Font font = new System.Drawing.Font(parentTab.Format.Family, (float)parentTab.Format.Size, System.Drawing.GraphicsUnit.Point);
                    System.Drawing.Graphics measureGraphics = System.Drawing.Graphics.FromImage(new System.Drawing.Bitmap(1, 1));

                    foreach (string tabName in tabNames)
                    {
                        System.Drawing.SizeF textSize = measureGraphics.MeasureString(tabName, font);

                        if (textSize.Width > tabsWidth)
                            tabsWidth = textSize.Width;

                        if (textSize.Height > tabsHeight)
                            tabsHeight = textSize.Height;
                    }

                    tabsWidth = Math.Round(tabsWidth) + 10d;
                    tabsHeight = Math.Round(tabsHeight) + 6d;
                }

                // With orientation index 0, the tab height is subtracted from the frame height;
                // otherwise, the tab width is subtracted from the frame width. For example,
                // 800×600 with tabsHeight 26 at index 0 gives 800×574.
                double frameWidth = parentTab.Orientation.SelectedIndex == 0 ? parentTab.Size._Width : parentTab.Size._Width - tabsWidth;
                double frameHeight = parentTab.Orientation.SelectedIndex != 0 ? parentTab.Size._Height : parentTab.Size._Height - tabsHeight;

                double iframeHeight;
                // With scrolling on, the iframe takes the full page size on that axis; otherwise,
                // it takes the smaller of the page size and the frame size.
                if (parentTab.VerticalScroll.Value)
                    iframeHeight = windowSize._Height;
                else
                    iframeHeight = windowSize._Height > frameHeight ? frameHeight : windowSize._Height;

                double iframeWidth;
                if (parentTab.HorizontalScroll.Value)
                    iframeWidth = windowSize._Width;
                else
                    iframeWidth = windowSize._Width > frameWidth ? frameWidth : windowSize._Width;

                // The iframe is centred in the frame. For example, an 800×574 frame and a 600×400
                // page give top 87 and left 100. Negative offsets become 0, sizes are at least 1,
                // and values are floored.
                double iframeTop = frameHeight / 2d - iframeHeight / 2d;
                double iframeLeft = frameWidth / 2d - iframeWidth / 2d;

                string tabDocName = Paths.GetDocumentFullNameFromPath(Path, base.Editor.Path, base.Editor.Extention).Replace("\\", "/");

                tabHtml = "<html>\n";
                tabHtml += "\t<head>\n";
                tabHtml += "\t\t<script>\n";
                // The iframe id is "tab" plus the document name without slashes, for example
                // "tabScreensMain". Its src is set by script from apiLocation.
                tabHtml += "\t\t\tfunc('#tab" + tabDocName.Replace("/", "") + "').attr('src', apiLocation + '" + tabDocName + ".html');\n";
                tabHtml += "\t\t</script>\n";
                tabHtml += "\t</head>\n";
                tabHtml += "\t<body>\n";
                tabHtml += "\t\t<iframe id='tab" + tabDocName.Replace("/", "") + "' src='' onclose='' style='position:absolute; top:"
                    + Math.Floor(iframeTop < 0d ? 0d : iframeTop).ToString()
                    + "px; left:" + Math.Floor(iframeLeft < 0d ? 0d : iframeLeft).ToString()
                    + "px; width:" + Math.Floor(iframeWidth < 1d ? 1d : iframeWidth).ToString()
                    + "px; height:" + Math.Floor(iframeHeight < 1d ? 1d : iframeHeight).ToString()
                    + "px;' seamless='seamless' frameBorder='0'></iframe>\n";
                tabHtml += "\t</body>\n";
                tabHtml += "</html>";
            }

            ThrowIfTokenCancelled(tokenSource);

            // The page is written as "<htmlFilePath>.html". A parent tab also gets
            // "<htmlFilePath>__tab__.html".
            WriteHTMLFile(txt_html, htmlFilePath + ".html", projectId, webPath);

            if (!string.IsNullOrEmpty(tabHtml))
                WriteHTMLFile(tabHtml, htmlFilePath + "__tab__.html", projectId, webPath);

            ThrowIfTokenCancelled(tokenSource);

            // The per-run C#-to-JS and multi-tag-viewer structures are disposed and cleared once
            // the page has been written.
            if (csToJsItems != null)
            {
                csToJsItems.Dispose();
                csToJsItems = null;
            }

            if (mtvItemStructure != null)
            {
                mtvItemStructure.Dispose();
                mtvItemStructure = null;
            }

            // Web resources, net control scripts keyed by control type, and the config script are
            // written after the pages.
            GenerateWebResources(webPath);
            WriteNetControlScripts(webPath, jsScriptNetControlsHTMLScript);
            ProjectSettingsHandler.SaveConfigJs(webPath);

            // Generation is finished, so the editor flag is cleared.
            GEditor.IsGeneratingHTML = false;
        }
    }
}
