/*
 * Generates the JavaScript that a group-screen object puts into its exported HTML page.
 * HTMLHeadCode writes one script block. It holds a Sizes table with the window size of each listed
 * graphic, plus SetScreen and ClearScreen, which load a graphic into the object's iframe or hide
 * that frame. HTMLExpressions writes per-object functions: one works out the screen to show from a
 * tag expression and calls SetScreen or ClearScreen, and the others set the iframe body's tooltip.
 * Both properties read selectedScreen and the parent document's parsers. The expression functions
 * rely on SetScreen and ClearScreen from the head script.
 */
using System;
using System.Collections.Generic;
using Kernel.Helpers;
using Kernel.Logic;
using Kernel.Tag;

namespace Graphics.Objects
{
    public partial class GGroupScreen : AbstractGObjectWithoutAction, ICloneable
    {
        /// <summary>
        /// Gets the HTML code for the header.
        /// </summary>
        public override string HTMLHeadCode
        {
            get
            {
                // relativeUri is the path from the document's location to the graphics folder and
                // can start with "../" segments; it is used to build the Sizes keys.
                Uri baseUri = new Uri(Paths.GraphicsPath);
                Uri relativeUri = new Uri(ParentDocument.Path).MakeRelativeUri(baseUri);
                string retVal = "<script>\n\t\t\tvar Sizes = new Object();";

                // screenNames is filled lazily on first use, so FillGraphicsList runs only while
                // it is still null.
                if (screenNames == null)
                    FillGraphicsList();

                foreach (string graphicName in screenNames)
                {
                    // Each graphic is loaded through a new GEditor. A failure is logged and
                    // skipped so the rest of the table is still written, and a result that is not
                    // a GDocument adds no entry. Example key: relative "../Graphics/" plus name
                    // "Sub\Main" becomes "../Graphics/Sub/Main.html", then
                    // "Graphics/Sub/Main.html", then "GRAPHICS/SUB/MAIN.HTML"; at runtime it is
                    // prefixed with the upper-cased apiLocation.
                    try
                    {
                        GDocument document = new GEditor().CreateDocument(graphicName) as GDocument;
                        if (document != null)
                            retVal += string.Format("\n\t\t\tSizes[apiLocation.toUpperCase() + '{0}'] = [{1}, {2}];",
                                ((relativeUri.OriginalString + graphicName).Replace("\\", "/") + ".html")
                                .Replace("../", "").ToUpper(), document.WindowSize._Width,
                                document.WindowSize._Height);
                    }
                    catch (Exception ex)
                    {
                        Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, ex);
                    }
                }

                // finalFunc stays empty unless the selected screen has a parsed tag expression;
                // its text is placed inside SetScreen.
                string finalFunc = "";

                if (selectedScreen != null && selectedScreen.LogicalExpr != null)
                {
                    // func is the name of the tag written back on navigation. If the expression
                    // resolves to a tag, the tag's name replaces it, and a name such as
                    // "Group/Screen" is cut to "Screen". Otherwise the raw expression text is
                    // kept.
                    string func = selectedScreen.Expression;
                    ITag tag = TagManager.GetITag(func);
                    if (tag != null)
                    {
                        func = tag.Name.ValueString;
                        if (func.Contains('/'))
                            func = func.Split('/')[1];
                    }

                    // Wrapping the expression as an assignment lets the parsed output be split at
                    // its first '=' to get the JavaScript for the value.
                    string functionCode = "var a = " + selectedScreen.Expression + ";";
                    string tagExpression;
                    List<string> tags;
                    string code = ParentDocument.ParseWithScreenTagCalls(functionCode, out tagExpression, out tags, false, false, true).TrimEnd('\n');

                    if (tagExpression != "")
                    {
                        // tagValue is the parsed right-hand side with spaces and the trailing
                        // semicolon removed.
                        string tagValue = code.Substring(code.IndexOf('=') + 1).Trim().TrimEnd(';');

                        finalFunc += "\n";
                        finalFunc += "\t\t\t\t\tif (obj == '" + Name.Text + "') {\n";

                        finalFunc += "\t\t\t\t\t\tlet tagValue = " + tagValue + ";\n";

                        // When SetScreen is called for this object, the inserted block compares
                        // the tag's value with the graphic name in backslash form. If they differ,
                        // it writes the name to the tag with DirectWriteTag, so the tag follows
                        // navigation.
                        finalFunc += "\t\t\t\t\t\tlet currentGraphic = graphicName.replaceAll('/', '\\\\');\n";
                        finalFunc += "\t\t\t\t\t\tif (tagValue !== currentGraphic)\n";
                        finalFunc += "\t\t\t\t\t\t\tDirectWriteTag(\"" + func + "\", 0, currentGraphic);\n";

                        finalFunc += "\t\t\t\t\t}\n";
                    }
                }

                // SetScreen turns href separators into folderSeparator, strips ".html" and the
                // apiLocation prefix to get the graphic name, and returns early if the frame
                // already shows href. If canOpenGraphic returns false, it shows a permission
                // message and stops the frame's update timers instead of loading. Otherwise it
                // sets src, expires and then resets the initialScreenTag cookie, and on load pairs
                // screenTags element 1 (screen tags) with element 2 (tag names), both split by
                // '|', by index.
                retVal += @"
                function SetScreen(obj, href, screenTags) {
                    if (href != undefined)
						href = href.replace(/(\\\\|\/\/|\\)/g, folderSeparator);
                    let graphicName = href;
                    if (graphicName.endsWith('.html'))
                        graphicName = graphicName.slice(0, -5);
                    if (apiLocation && graphicName.startsWith(apiLocation))
                        graphicName = graphicName.slice(apiLocation.length);
                    " + finalFunc + @"
                    let screenObject = $('#' + obj + 'Frame'); 
                    if (screenObject.attr('src') === href) return;

                    let screenWindow = screenObject[0].contentWindow;
                    let screenDocument = screenWindow.document;
                    let canOpen = canOpenGraphic(graphicName, true);
                    if (canOpen !== undefined && !canOpen) {
                        screenDocument.body.innerHTML = document.getElementById('css-default').outerHTML;
                        screenDocument.body.innerHTML += '<div id=""div_without_permissions"" style=""background-color: black; color: #555555; opacity: 0.8;""><label class=""blockMessage"">The current user doesn&apos;t have permission to access this page.</label></div>';
                        screenDocument.body.style = 'justify-content: center; display: flex; align-items: center;';
                        screenObject.show();
                        screenWindow.connectionStatus = ConnectionStatus.Failed;
                        if (screenWindow.stopRuntimeUpdateTimers) screenWindow.stopRuntimeUpdateTimers();
                        return;
                    }

                    screenObject.show();
				    screenObject.attr('src', href);
					screenWindow.document.cookie = 'initialScreenTag=;expires=Thu, 01 Jan 1970 00:00:01 GMT';
					screenWindow.document.cookie = 'initialScreenTag=' + screenTags;
                    screenWindow.onload = function() {
                        var arr = screenTags.split(screenTagSeparator);
                        if (arr !== undefined && arr !== null && arr.length > 0)
                        {
                            var arrScreen = arr[1].toString().split('|');
                            var arrTags = arr[2].toString().split('|');
                            for (i = 0; i < arrTags.length; i++)
                            {
                                var screenTag = arrScreen[i];
                                var tagName = arrTags[i];
                                screenWindow['SetScreenTag'](screenTag, tagName, true, false);
                            }
                        }
                    };
                }

                function ClearScreen(obj) {
                    let screenObject = $('#' + obj +'Frame');
				    screenObject.hide();
			    }";

                // Closes the script tag opened in retVal.
                return retVal + "\n\t\t\t</script>\n";
            }
        }

        /// <summary>
        /// Gets the HTML expressions code.
        /// </summary>
        public override string HTMLExpressions
        {
            get
            {
                // The base class expressions are appended after this object's own functions.
                string baseExpressions = base.HTMLExpressions;
                string retVal = "";
                string expr = "";

                if (selectedScreen != null && selectedScreen.LogicalExpr != null)
                {
                    string functionCode = "var a = " + selectedScreen.Expression + ";";
                    string tagExpression;
                    List<string> tags;

                    string code = ParentDocument.ParseWithScreenTagCalls(functionCode, out tagExpression, out tags, false, false, true).TrimEnd('\n');
                    string id = Name.Text;

                    // The screen function is emitted only when the expression refers to tags. It
                    // is registered with AddExpressionToList under "functionName$tagExpression".
                    if (tagExpression != "")
                    {
                        string functionName = "Expr_" + id + "_Text";
                        retVal += "\t\t\tfunction " + functionName + "()\n\t\t\t{\n";
                        retVal += ParentDocument.VerifyHTMLScreenTags(tags.ToArray(), "\t\t\t\t");

                        // newScreen is the parsed right-hand side of "var a = ...".
                        retVal += "\t\t\t\tvar newScreen = " + code.Substring(code.IndexOf('=') + 1).Trim().TrimEnd(';') + ";\n";
                        // An empty result hides the frame. Otherwise the page path is built, e.g.
                        // "Main" becomes WebRelativePath + "Main.html", and passed to SetScreen
                        // with an empty screenTags string.
                        retVal += "\t\t\t\tif(newScreen == '') \n";
                        retVal += "\t\t\t\t\tClearScreen('" + id + "');\n";
                        retVal += "\t\t\t\telse {\n";
                        retVal += "\t\t\t\t\tnewScreen =  '" + ParentDocument.WebRelativePath + "' + newScreen + '.html';\n";
                        retVal += "\t\t\t\t\tSetScreen('" + id + "', newScreen, '');\n";
                        retVal += "\t\t\t\t}\n";
                        retVal += "\t\t\t}\n\t\t\tAddExpressionToList('" + ParentDocument.ParseAddExpressionTags(functionName + "$" + tagExpression) + "');\n";
                    }
                }

                // Tooltip cases: with no logical expression, a fixed value from GetTooltipValue
                // goes into a function that is not registered. A tag expression gives a registered
                // function that re-evaluates the tooltip. Language text with no tag expression is
                // set once when the page is ready.
                if (Tooltip.LogicalExpr == null)
                {
                    string functionName = "Expr_" + Name.Text + "_ToolTip";
                    string tooltipValue = GetTooltipValue();
                    expr += "\n\t\t\tfunction " + functionName + "()\n\t\t\t{\n";
                    expr += "\t\t\t\tvar oWindow = $(\"#" + Name.Text + "Frame\")[0].contentWindow\n";
                    expr += "\t\t\t\tif(oWindow !== undefined)\n";
                    // tooltipValue is written between double quotes as it stands.
                    expr += "\t\t\t\t\toWindow.document.body.title = \"" + tooltipValue + "\"\n";
                    expr += "\t\t\t}\n";

                    retVal += expr;
                }
                else if (Tooltip.LogicalExpr.HasTagExpression)
                {
                    string functionName = "Expr_" + Name.Text + "_ToolTip";
                    string tagExpression;
                    // Parse returns the tooltip expression as JavaScript and fills tagExpression,
                    // which is used for the registration key.
                    string tooltipCode = ParentDocument.Parse(Tooltip.Expression, out tagExpression, false, false).TrimEnd('\n');
                    tooltipCode += ";";
                    expr += "\n\t\t\tfunction " + functionName + "()\n\t\t\t{\n";
                    expr += "\t\t\t\tvar tooltip = " + tooltipCode + ";\n";
                    expr += "\t\t\t\tvar oWindow = $(\"#" + Name.Text + "Frame\")[0].contentWindow\n";
                    expr += "\t\t\t\tif(oWindow !== undefined)\n";
                    expr += "\t\t\t\t\toWindow.document.body.title = tooltip\n";
                    expr += "\t\t\t}\n\t\t\tAddExpressionToList('" + ParentDocument.ParseAddExpressionTags(functionName + "$" + tagExpression) + "');\n";

                    retVal += expr;
                }
                else if (LanguageHelper.IsLanguageEnabled && !string.IsNullOrEmpty(Tooltip.Expression))
                {
                    // The ready-handler opener is added to retVal directly, and its body and
                    // closing "});" follow through expr.
                    retVal += "\n\t\t\t$(document).ready(function() {\n";
                    expr += "\t\t\t\tvar tooltip = " + LanguageHelper.GetHtmlLanguegeValue(Tooltip.Expression, true);
                    expr += "\t\t\t\tvar oWindow = $(\"#" + Name.Text + "Frame\")[0].contentWindow\n";
                    expr += "\t\t\t\tif(oWindow !== undefined)\n";
                    expr += "\t\t\t\t\toWindow.document.body.title = tooltip\n";
                    expr += "\t\t\t});\n";

                    retVal += expr;
                }

                // Own functions come first, then the base expressions.
                return retVal + baseExpressions;
            }
        }
    }
}
