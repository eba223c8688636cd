/*
 * Builds the JavaScript that wires one graphic object's mouse, hot-key and double-click behaviour
 * into the generated HTML page. The getter assembles up to three pieces in order: a mousedown
 * handler with its MouseDown and MouseRightDown functions, a mouseup handler, and a
 * MouseDoubleClick function. The event bodies come from ParentDocument.GetJsCodeByFunctionName,
 * and the mousedown and mouseup pieces share one per-object interval variable. The joined text
 * then passes through two base-class rewrites before it is returned.
 */
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;

namespace Graphics.Objects
{
    public abstract partial class AbstractGObjectWithAction : AbstractGObject
    {
        public override string HTMLLogics
        {
            get
            {
                // Names the page-level interval variable for this object, e.g. Name "btn1" gives
                // "timeoutbtn1"; mousedown starts an interval in it and mouseup clears it.
                string timeoutName = string.Format("timeout{0}", Name.Text);
                string mouseDownCode = "";
                string mouseUpCode = "";
                string doubleClickCode = "";
                // Makes the right-button test an "else if": it is incremented to 1 before the
                // first section emits e.which == 3, but stays 0 in the e-sign-only branch, so two
                // separate ifs are emitted there.
                int whichCount = 0;

                GButton button = this as GButton;
                // When true, every user script body below becomes an empty string, so only the
                // generated scaffolding and any button action code are emitted.
                bool isActionButton = button != null && button.ButtonAction.ButtonType.SelectedValue == "Action";

                // Check boxes always get this section because their checked state must be captured
                // on mousedown; text boxes get it only in kiosk mode.
                if (ProjectSettingsHandler.EventFallThroughObjects || MouseDown.HasCode || MouseRightDown.HasCode ||
                    MouseWhile.HasCode || MouseDoubleClick.HasCode || this is GCheckBox ||
                    (ProjectSettingsHandler.KioskMode && this is GTextBox))
                {
                    // Picks the mouse-while body: empty for action buttons, a console.log of the
                    // localized error text when the script has errors, otherwise the translated
                    // JavaScript. The same three-way choice is repeated for every event below.
                    string mouseWhilefunctionCode;
                    if (isActionButton)
                    {
                        mouseWhilefunctionCode = "";
                    }
                    else if (MouseWhile.HasError)
                    {
                        mouseWhilefunctionCode = "console.log(\"" + StringTable.HtmlScriptError + "\");\n";
                    }
                    else
                    {
                        mouseWhilefunctionCode = ParentDocument.GetJsCodeByFunctionName(GenerateCsToJsFunctionName(MouseWhile.FunctionName), false, null);
                    }

                    string mouseDownLogic = "\t\t\t{\n";

                    GCheckBox checkBox = this as GCheckBox;
                    if (checkBox != null)
                    {
                        string indentation = "\t\t\t\t\t";
                        string checkedCode = indentation + "var isCkd = document.getElementById('" + Name.Text + "').checked;\n";
                        // For a three-state box, an indeterminate state overrides the checked flag
                        // and is stored as null, so eventChecked can be true, false or null.
                        if (checkBox.IsThreeState.Value)
                        {
                            checkedCode += indentation + "var isIdt = document.getElementById('" + Name.Text + "').indeterminate;\n";
                            checkedCode += indentation + "isCkd = isIdt ? null : isCkd;\n";
                        }
                        checkedCode += indentation + Name.Text + ".eventChecked = isCkd;\n";
                        mouseDownLogic += checkedCode;
                    }

                    string hotKeyDownCode = "";

                    // Starts a new interval only when none is running, so repeated mousedowns
                    // without a mouseup do not stack intervals; the mouseup handler clears it and
                    // resets it to undefined.
                    mouseDownLogic += "\t\t\t\t\tif (" + timeoutName + " == undefined)\n\t\t\t\t\t{\n";
                    mouseDownLogic += "\t\t\t\t\t\t// " + Name.Text + " MouseWhile Logic\n";
                    mouseDownLogic += "\t\t\t\t\t\t" + timeoutName + " = setInterval(function()\n\t\t\t\t\t\t{\n" +
                        ParentDocument.MakeLeftIdentation(mouseWhilefunctionCode.TrimStart(), "\t\t\t\t\t\t\t") +
                        "\t\t\t\t\t\t}, 300);\n";
                    mouseDownLogic += "\t\t\t\t\t}\n";

                    // The mask lists modifiers in a fixed order, e.g. Alt and Ctrl with key F2
                    // give 'Alt+Ctrl+F2'; this 'hold' shortcut runs the mouse-while body.
                    if (!string.IsNullOrEmpty(HotKey.HKKey))
                    {
                        hotKeyDownCode += "\n\t\t\t$.Shortcuts.add({\n";
                        hotKeyDownCode += "\t\t\t\ttype: 'hold',\n";
                        hotKeyDownCode += "\t\t\t\tmask: '" + (HotKey.HasAltMod ? "Alt+" : "") + (HotKey.HasCtrlMod ? "Ctrl+" : "") + (HotKey.HasShiftMod ? "Shift+" : "") + HotKey.HKKey + "',\n";
                        hotKeyDownCode += "\t\t\t\tenableInInput: true,\n";
                        hotKeyDownCode += "\t\t\t\thandler: function() {\n";
                        hotKeyDownCode += ParentDocument.MakeLeftIdentation(mouseWhilefunctionCode.TrimStart(), "\t\t\t\t\t");
                        hotKeyDownCode += "\t\t\t\t}\n";
                        hotKeyDownCode += "\t\t\t});";
                    }

                    string mouseDownfunctionCode;
                    if (isActionButton)
                    {
                        mouseDownfunctionCode = "";
                    }
                    else if (MouseDown.HasError)
                    {
                        mouseDownfunctionCode = "console.log(\"" + StringTable.HtmlScriptError + "\");\n";
                    }
                    else
                    {
                        mouseDownfunctionCode = ParentDocument.GetJsCodeByFunctionName(GenerateCsToJsFunctionName(MouseDown.FunctionName), false, null);
                    }

                    mouseDownLogic += "\t\t\t\t\t// " + Name.Text + " MouseDown Logic\n";
                    mouseDownLogic += ParentDocument.MakeLeftIdentation(mouseDownfunctionCode.TrimStart(), "\t\t\t\t\t") + "\n";

                    // Appends a second 'down' shortcut with the same mask to the same string, so a
                    // hot key registers both the hold and the down handlers.
                    if (!string.IsNullOrEmpty(HotKey.HKKey))
                    {
                        hotKeyDownCode += "\n\t\t\t$.Shortcuts.add({\n";
                        hotKeyDownCode += "\t\t\t\ttype: 'down',\n";
                        hotKeyDownCode += "\t\t\t\tmask: '" + (HotKey.HasAltMod ? "Alt+" : "") + (HotKey.HasCtrlMod ? "Ctrl+" : "") + (HotKey.HasShiftMod ? "Shift+" : "") + HotKey.HKKey + "',\n";
                        hotKeyDownCode += "\t\t\t\tenableInInput: true,\n";
                        hotKeyDownCode += "\t\t\t\thandler: function() {\n";
                        hotKeyDownCode += ParentDocument.MakeLeftIdentation(mouseDownfunctionCode.TrimStart(), "\t\t\t\t\t");
                        hotKeyDownCode += "\t\t\t\t}\n";
                        hotKeyDownCode += "\t\t\t});";
                    }

                    mouseDownLogic += "\t\t\t\t}\n";

                    string mouseRightDownfunctionCode;
                    if (isActionButton)
                    {
                        mouseRightDownfunctionCode = "";
                    }
                    else if (MouseRightDown.HasError)
                    {
                        mouseRightDownfunctionCode = "console.log(\"" + StringTable.HtmlScriptError + "\");\n";
                    }
                    else
                    {
                        mouseRightDownfunctionCode = ParentDocument.GetJsCodeByFunctionName(GenerateCsToJsFunctionName(MouseRightDown.FunctionName), false, null);
                    }

                    // Right-button logic gets its own block and is not wrapped by the mouse-while
                    // interval.
                    string mouseRightDownLogic = "\t\t\t\t{\n\t\t\t\t\t// " + Name.Text + " MouseRightDown Logic\n";
                    mouseRightDownLogic += ParentDocument.MakeLeftIdentation(mouseRightDownfunctionCode.TrimStart(), "\t\t\t\t\t") + "\t\t\t\t}\n";

                    // The click counter is emitted only when a double-click script exists and is
                    // declared at script level so it persists between mousedowns.
                    if (MouseDoubleClick.HasCode)
                    {
                        mouseDownCode += "\t\t\tlet " + Name.Text + "_ClickCount = 0;\n";
                    }
                    mouseDownCode += "\t\t\tvar " + timeoutName + ";\n";

                    // Check boxes and radio buttons bind to both the input and its label; polygons
                    // and toggle buttons bind to prefixed element ids.
                    if (this is GCheckBox || this is GRadioButton)
                    {
                        mouseDownCode += "\t\t\t$('#" + Name.Text + ", #lbl" + Name.Text + "').on('mousedown',function(e)\n\t\t\t{\n";
                    }
                    else if (this is GPolygon)
                    {
                        mouseDownCode += "\t\t\t$('#polygon" + Name.Text + "').on('mousedown',function(e)\n\t\t\t{\n";
                    }
                    else if (button != null && button.ButtonToggleButton.ToggleButton.Value)
                    {
                        mouseDownCode += "\t\t\t$('#lbl" + Name.Text + "').on('mousedown',function(e)\n\t\t\t{\n";
                    }
                    else
                    {
                        mouseDownCode += "\t\t\t$('#" + Name.Text + "').on('mousedown',function(e)\n\t\t\t{\n";
                    }

                    // A blocked or disabled object cancels the event before anything runs,
                    // including the click counter.
                    mouseDownCode += "\t\t\t\tif (!CanExecuteLogic(" + Name.Text + ", e) || !" + Name.Text + ".enabled)\n";
                    mouseDownCode += "\t\t\t\t{\n\t\t\t\t\tevent.preventDefault();\n\t\t\t\t\tevent.stopPropagation();\n\t\t\t\t\treturn;\n\t\t\t\t}\n\n";

                    if (MouseDoubleClick.HasCode)
                    {
                        // The counter rises on any mouse button that passes the guard, so a left
                        // then a right press also reaches 2.
                        mouseDownCode += "\t\t\t" + Name.Text + "_ClickCount++;\n";
                    }

                    mouseDownCode += "\t\t\t\tif(e.which == 1)\n";

                    // With an e-sign, both buttons open ShowEsignWindow with the parent name,
                    // object name and handler name instead of calling the handler directly.
                    bool esign = button != null && button.Esign.HasEsign;
                    if (esign)
                    {
                        mouseDownCode += "\t\t\t\t\tShowEsignWindow('" + ParentName + "','" + Name.Text + "', '" + Name.Text + "_MouseDown');\n";
                    }
                    else
                    {
                        // Passing true satisfies the canWrite test inside the generated function.
                        mouseDownCode += "\t\t\t\t\t" + Name.Text + "_MouseDown(true);\n";
                    }
                    whichCount++;

                    mouseDownCode += "\t\t\t\t" + (whichCount > 0 ? "else " : "") + "if(e.which == 3)\n";
                    if (esign)
                    {
                        mouseDownCode += "\t\t\t\t\tShowEsignWindow('" + ParentName + "','" + Name.Text + "', '" + Name.Text + "_MouseRightDown');\n";
                    }
                    else
                    {
                        mouseDownCode += "\t\t\t\t\t" + Name.Text + "_MouseRightDown(true);\n";
                    }

                    // On every second counted mousedown the counter resets to 0 and the
                    // double-click function runs.
                    if (MouseDoubleClick.HasCode)
                    {
                        mouseDownCode += "\t\t\t\tif(" + Name.Text + "_ClickCount === 2)\n";
                        mouseDownCode += "\t\t\t\t{\n";
                        mouseDownCode += "\t\t\t\t\t" + Name.Text + "_ClickCount = 0;\n";
                        mouseDownCode += "\t\t\t\t\t" + Name.Text + "_MouseDoubleClick(e);\n";
                        mouseDownCode += "\t\t\t\t}\n";
                    }

                    // Hot-key registrations are emitted right after the handler, followed by the
                    // two event functions that the handler calls when the event fires.
                    mouseDownCode += "\t\t\t\tExecuteEventsFallThrough(e);\n\t\t\t});\n\n" + hotKeyDownCode + "\n\n";

                    // Wraps the mousedown logic so that a false canWrite skips it entirely.
                    mouseDownCode += "\t\t\tfunction " + Name.Text + "_MouseDown(canWrite) { \n";
                    mouseDownCode += "\t\t\t\tif(canWrite) {\n";
                    mouseDownCode += mouseDownLogic;
                    mouseDownCode += "\t\t\t\t}\n\t\t\t}\n";

                    mouseDownCode += "\t\t\tfunction " + Name.Text + "_MouseRightDown(canWrite) { \n";
                    mouseDownCode += "\t\t\t\tif(canWrite) {\n";
                    mouseDownCode += mouseRightDownLogic;
                    mouseDownCode += "\t\t\t\t}\n\t\t\t}\n";
                }
                else if (button != null && button.Esign.HasEsign)
                {
                    mouseDownCode += "\t\t\t$('#" + Name.Text + "').on('mousedown',function(e)\n\t\t\t{\n";
                    mouseDownCode += "\t\t\t\tif(e.which == 1)\n";
                    mouseDownCode += "\t\t\t\t\tShowEsignWindow('" + ParentName + "','" + Name.Text + "', '" + Name.Text + "_MouseDown');\n";
                    mouseDownCode += "\t\t\t\t" + (whichCount > 0 ? "else " : "") + "if(e.which == 3)\n";
                    mouseDownCode += "\t\t\t\t\tShowEsignWindow('" + ParentName + "','" + Name.Text + "', '" + Name.Text + "_MouseRightDown');\n";
                    mouseDownCode += "\n\t\t\t});\n";
                }

                // A button whose type index is not 0 needs a mouseup handler for its action code,
                // as does a label with a URL expression.
                bool generateMouseUpCode = ProjectSettingsHandler.EventFallThroughObjects || MouseUp.HasCode || MouseRightUp.HasCode ||
                    MouseWhile.HasCode ||
                    (button != null && button.ButtonAction.ButtonType.SelectedIndex != 0) ||
                    (this is GLabel && !string.IsNullOrEmpty(((GLabel)this).Url.Expression)) ||
                    this is GCheckBox;

                // E-sign buttons never get a mouseup handler.
                if (generateMouseUpCode && !(button != null && button.Esign.HasEsign))
                {
                    string mouseUpfunctionCode;
                    if (isActionButton)
                    {
                        mouseUpfunctionCode = "";
                    }
                    else if (MouseUp.HasError)
                    {
                        mouseUpfunctionCode = "console.log(\"" + StringTable.HtmlScriptError + "\");\n";
                    }
                    else
                    {
                        mouseUpfunctionCode = ParentDocument.GetJsCodeByFunctionName(GenerateCsToJsFunctionName(MouseUp.FunctionName), false, null);
                    }

                    int braIdx = mouseUpfunctionCode.IndexOf(".get_Children().get_Item$$Int32(");
                    while (braIdx >= 0)
                    {
                        int conIdx = mouseUpfunctionCode.IndexOf(")", braIdx + 20);
                        if (conIdx >= 0)
                        {
                            mouseUpfunctionCode = mouseUpfunctionCode.Remove(conIdx, 1);
                            mouseUpfunctionCode = mouseUpfunctionCode.Insert(conIdx, "]");
                        }

                        // Continues the search past the current match, so an occurrence with no
                        // closing parenthesis is left for the final Replace.
                        braIdx = mouseUpfunctionCode.IndexOf(".get_Children().get_Item$$Int32(", braIdx + 2);
                    }

                    mouseUpfunctionCode = mouseUpfunctionCode.Replace(".get_Children().get_Item$$Int32(", ".get_Children()[");

                    string mouseUpLogic = "\t\t\t{\n";
                    string hotKeyUpCode = "";

                    mouseUpLogic += "\t\t\t\t\t// " + Name.Text + " MouseUp Logic\n";
                    // For check boxes the left-button logic runs only while the _ForcingEvent flag
                    // is set; otherwise it sets _ForceMouseUp and returns.
                    if (this is GCheckBox)
                    {
                        mouseUpLogic += "\t\t\t\t\tif (!" + Name.Text + "_ForcingEvent) {\n";
                        mouseUpLogic += "\t\t\t\t\t\t" + Name.Text + "_ForceMouseUp = true;\n";
                        mouseUpLogic += "\t\t\t\t\t\treturn;\n\t\t\t\t\t}\n";
                    }

                    if (button != null && button.ButtonAction.ButtonType.SelectedIndex != 0)
                    {
                        // Button action code is placed before the user's mouseup script, with CRLF
                        // pairs stripped so it fits the generated indentation.
                        mouseUpLogic += GenerateButtonActionCode("\n\t\t\t\t\t").Replace("\r\n", "");
                    }

                    mouseUpLogic += ParentDocument.MakeLeftIdentation(mouseUpfunctionCode.TrimStart(), "\t\t\t\t\t") + "\n";

                    if (this is GLabel && !string.IsNullOrEmpty(((GLabel)this).Url.Expression))
                    {
                        string localUrl = ((GLabel)this).Url.Expression.Trim();
                        // A URL starting with @ or # is read at run time from ScriptTagValues
                        // under the upper-cased name with those signs removed plus ";0"; any other
                        // text is emitted as a string literal.
                        if (localUrl.StartsWith("@") || localUrl.StartsWith("#"))
                        {
                            mouseUpLogic += "\t\t\t\t\tvar " + Name.Text + "url = ScriptTagValues[GetKey(\"" + ((GLabel)this).Url.Expression.Trim().ToUpper().Replace("@", "").Replace("#", "") + ";0\")];\n";
                        }
                        else
                        {
                            mouseUpLogic += "\t\t\t\t\tvar " + Name.Text + "url = \"" + ((GLabel)this).Url.Expression.Trim() + "\";\n";
                        }

                        mouseUpLogic += "\t\t\t\t\tif (!" + Name.Text + "url.startsWith(\"http\"))\n";
                        mouseUpLogic += "\t\t\t\t\t{\n";
                        mouseUpLogic += "\t\t\t\t\t\t" + Name.Text + "url = " + Name.Text + "url.startsWith(\"www.\") ? " + Name.Text + "url : \"www.\" + " + Name.Text + "url;\n";
                        mouseUpLogic += "\t\t\t\t\t\tif (isValidUrl(\"http://\" + " + Name.Text + "url))\n";
                        mouseUpLogic += "\t\t\t\t\t\t\twindow.open(\"http://\" + " + Name.Text + "url);\n";
                        mouseUpLogic += "\t\t\t\t\t\telse if (isValidUrl(\"https://\" + " + Name.Text + "url))\n";
                        mouseUpLogic += "\t\t\t\t\t\t\twindow.open(\"https://\" + " + Name.Text + "url);\n";
                        mouseUpLogic += "\t\t\t\t\t}\n";
                        mouseUpLogic += "\t\t\t\t\telse\n";
                        mouseUpLogic += "\t\t\t\t\t\twindow.open(" + Name.Text + "url);\n";
                    }

                    // The 'up' shortcut runs only the mouseup script, not the button action or URL
                    // code.
                    if (!string.IsNullOrEmpty(HotKey.HKKey))
                    {
                        hotKeyUpCode += "\n\t\t\t$.Shortcuts.add({\n";
                        hotKeyUpCode += "\t\t\t\ttype: 'up',\n";
                        hotKeyUpCode += "\t\t\t\tmask: '" + (HotKey.HasAltMod ? "Alt+" : "") + (HotKey.HasCtrlMod ? "Ctrl+" : "") + (HotKey.HasShiftMod ? "Shift+" : "") + HotKey.HKKey + "',\n";
                        hotKeyUpCode += "\t\t\t\tenableInInput: true,\n";
                        hotKeyUpCode += "\t\t\t\thandler: function() {\n";
                        hotKeyUpCode += ParentDocument.MakeLeftIdentation(mouseUpfunctionCode.TrimStart(), "\t\t\t\t\t");
                        hotKeyUpCode += "\t\t\t\t}\n";
                        hotKeyUpCode += "\t\t\t});";
                    }

                    mouseUpLogic += "\t\t\t\t}\n";

                    string mouseRightUpfunctionCode;
                    if (isActionButton)
                    {
                        mouseRightUpfunctionCode = "";
                    }
                    else if (MouseRightUp.HasError)
                    {
                        mouseRightUpfunctionCode = "console.log(\"" + StringTable.HtmlScriptError + "\");\n";
                    }
                    else
                    {
                        mouseRightUpfunctionCode = ParentDocument.GetJsCodeByFunctionName(GenerateCsToJsFunctionName(MouseRightUp.FunctionName), false, null);
                    }

                    string mouseRightUpLogic = "\t\t\t\t{\n\t\t\t\t\t// " + Name.Text + " MouseRightUp Logic\n";
                    // Check boxes defer right-button mouseup the same way, through
                    // _ForceMouseRightUp.
                    if (this is GCheckBox)
                    {
                        mouseRightUpLogic += "\t\t\t\t\tif (!" + Name.Text + "_ForcingEvent) {\n";
                        mouseRightUpLogic += "\t\t\t\t\t\t" + Name.Text + "_ForceMouseRightUp = true;\n";
                        mouseRightUpLogic += "\t\t\t\t\t\treturn;\n\t\t\t\t\t}\n";
                    }
                    mouseRightUpLogic += ParentDocument.MakeLeftIdentation(mouseRightUpfunctionCode.TrimStart(), "\t\t\t\t\t") + "\t\t\t\t}\n";

                    // Declares the interval variable again so the clearInterval below works even
                    // when no mousedown section was emitted.
                    mouseUpCode += "\t\t\tvar " + timeoutName + ";\n";
                    // Reset and then incremented, so the right-button test is always an "else if".
                    whichCount = 0;

                    if (this is GCheckBox || this is GRadioButton)
                    {
                        mouseUpCode += "\t\t\t$('#" + Name.Text + ", #lbl" + Name.Text + "').on('mouseup',function(e)\n\t\t\t{\n";
                    }
                    else if (this is GPolygon)
                    {
                        mouseUpCode += "\t\t\t$('#polygon" + Name.Text + "').on('mouseup',function(e)\n\t\t\t{\n";
                    }
                    else if (button != null && button.ButtonToggleButton.ToggleButton.Value)
                    {
                        mouseUpCode += "\t\t\t$('#lbl" + Name.Text + "').on('mouseup',function(e)\n\t\t\t{\n";
                    }
                    else
                    {
                        mouseUpCode += "\t\t\t$('#" + Name.Text + "').on('mouseup',function(e)\n\t\t\t{\n";
                    }

                    mouseUpCode += "\t\t\t\tif (!CanExecuteLogic(" + Name.Text + ", e) || !" + Name.Text + ".enabled)\n";
                    mouseUpCode += "\t\t\t\t{\n\t\t\t\t\tevent.preventDefault();\n\t\t\t\t\tevent.stopPropagation();\n\t\t\t\t\treturn;\n\t\t\t\t}\n\n";

                    // For text boxes set to select all, the whole text is selected on every
                    // mouseup that passes the guard.
                    if (this is GTextBox && ((GTextBox)this).SelectAllText.Value)
                    {
                        mouseUpCode += "\t\t\t\tthis.select();\n";
                    }

                    // The extra tab indents the block that mouseUpLogic opens under the if.
                    mouseUpCode += "\t\t\t\tif(e.which == 1)\n\t" + mouseUpLogic;
                    whichCount++;
                    mouseUpCode += "\t\t\t\t" + (whichCount > 0 ? "else " : "") + "if(e.which == 3)\n" + mouseRightUpLogic;
                    // Stops the mouse-while interval on any button release and resets it so the
                    // next mousedown can start a fresh one.
                    mouseUpCode += "\n\t\t\t\tif (" + timeoutName + " != undefined)\n\t\t\t\t{\n\t\t\t\t\tclearInterval(" + timeoutName + ");\n\t\t\t\t\t" + timeoutName + " = undefined;\n\t\t\t\t}\n";
                    // Unlike the mousedown handler, this one stops propagation after the
                    // fall-through call.
                    mouseUpCode += "\t\t\t\tExecuteEventsFallThrough(e);\n\t\t\t\te.stopPropagation();\n\t\t\t});\n" + hotKeyUpCode + "\n";
                }

                // The double-click function is also emitted when fall-through is on, so the
                // mousedown handler's call always has a target.
                if (ProjectSettingsHandler.EventFallThroughObjects || MouseDoubleClick.HasCode)
                {
                    string mouseDoubleClickfunctionCode;
                    if (isActionButton)
                    {
                        mouseDoubleClickfunctionCode = "";
                    }
                    else if (MouseDoubleClick.HasError)
                    {
                        mouseDoubleClickfunctionCode = "console.log(\"" + StringTable.HtmlScriptError + "\");\n";
                    }
                    else
                    {
                        mouseDoubleClickfunctionCode = ParentDocument.GetJsCodeByFunctionName(GenerateCsToJsFunctionName(MouseDoubleClick.FunctionName), false, null);
                    }

                    string doubleClickLogic = ParentDocument.MakeLeftIdentation(mouseDoubleClickfunctionCode.TrimStart(), "\t\t\t");

                    // Applies the same enabled and CanExecuteLogic guard as the mouse handlers,
                    // then runs the script and the fall-through.
                    doubleClickCode += "\t\t\tfunction " + Name.Text + "_MouseDoubleClick(e)\n";
                    doubleClickCode += "\t\t\t{\n\t\t\t\tif (!CanExecuteLogic(" + Name.Text + ", e) || !" + Name.Text + ".enabled)\n";
                    doubleClickCode += "\t\t\t\t{\n\t\t\t\t\tevent.preventDefault();\n\t\t\t\t\tevent.stopPropagation();\n\t\t\t\t\treturn;\n\t\t\t\t}\n\n" + doubleClickLogic + "\n";
                    doubleClickCode += "\t\t\t\tExecuteEventsFallThrough(e);\n";
                    doubleClickCode += "\t\t\t}\n";
                }

                // Sections are joined as mousedown, mouseup, double-click; any of them may be
                // empty, so the result can be just a newline.
                string code = "\n" + mouseDownCode + mouseUpCode + doubleClickCode;
                // Both base rewrites run on the whole joined script, with FixObjectCalls using the
                // document's object patterns.
                code = base.RemovePHIFunctionPolymorphism(code);
                code = base.FixObjectCalls(code, ParentDocument.RegexObjects);
                return code;
            }
        }
    }
}
