/*
 * Builds the browser-side JavaScript for a button as one string, starting from the base object's
 * script and appending to it. A toggle button gets hover handlers on its label element "lbl"+Name.
 * A plain button gets over, down, up and out handlers on the element itself, and these can write
 * tags and drive a momentary tag. After the handlers come the text expression, the toggle click
 * and tag sync, the tooltip, the dynamic colors and the e-signature hook. A final document-ready
 * block binds the handlers to the element, so every function it names must already be emitted
 * above it.
 */
using ConfigSuite.Internationalization;
using Graphics.Objects.Properties;
using Kernel.Helpers;
using Kernel.Logic;
using Kernel.Tag;
using System;
using System.Collections.Generic;

namespace Graphics.Objects
{
    public partial class GButton : AbstractGObjectWithActionRotatable, INumberOfDecimals, Kernel.Tag.IEventHandler, IExpandProperty, IScriptSetText
    {
        #region HTMLExpressions
        /// <summary>
        /// The function generates the JS expressions to be used in HTML.
        /// This expression is used to change the property / state of the object 
        /// based on the expression.
        /// </summary>
        public override string HTMLExpressions
        {
            // Each read rebuilds the whole script from the current property values, and nothing is
            // cached between reads.
            get
            {
                // button name
                var name = Name.Text;

                // The expression is wrapped as a JavaScript statement so the parser sees valid
                // code. The "var a =" prefix and the trailing ';' are stripped again before the
                // text function is built further down.
                string textExpression = "var a = " + expression.Expression + ";";
                string expressionTags;
                List<string> screenTagList;
                // The parser also returns expressionTags, a '$'-separated list of "tag;index"
                // entries, and the screen tags used. Both are reused later for the write-back
                // function and the text function.
                textExpression = ParentDocument.ParseWithScreenTagCalls(textExpression, out expressionTags, out screenTagList, false, false, true).TrimEnd('\n');

                // The base script comes first, so the shared object expressions are declared
                // before anything this button adds.
                string exprScript = base.HTMLExpressions;

                string mouseOverBrushColor;
                // A WPF SolidColorBrush prints as "#AARRGGBB", so text containing "#00" or ending
                // with ", 0)" is treated as an invisible hover brush. In that case the normal
                // background color is used for hover instead.
                if (!MouseOverBrush.SelectedBrush.ToString().Contains("#00") && !MouseOverBrush.SelectedBrush.ToString().EndsWith(", 0)"))
                    mouseOverBrushColor = MouseOverBrush.GetSelectedColorHexaWithOpacity(null, null, null);
                else
                    mouseOverBrushColor = Background.GetSelectedColorHexaWithOpacity(null, null, null);

                // This global JavaScript variable holds the hover color. The MouseOverBrush
                // dynamic expression further down writes its changes into this same variable name.
                exprScript += "\n\t\t\tvar " + Name.Text + "CurrentMouseOverBackground = \"" + mouseOverBrushColor + "\";";

                string indent = "\t\t\t\t";
                // Assigning style.background replaces the whole CSS shorthand, which resets size,
                // repeat and position. These three are read first and put back by
                // restoreBackgroundLayout, but only when the new background is an image url.
                string saveBackgroundLayout = "\n" + indent + "var size = document.getElementById(\"" + Name.Text + "\").style.backgroundSize;\n";
                saveBackgroundLayout += indent + "var repeat = document.getElementById(\"" + Name.Text + "\").style.backgroundRepeat;\n";
                saveBackgroundLayout += indent + "var position = document.getElementById(\"" + Name.Text + "\").style.backgroundPosition;\n";
                string restoreBackgroundLayout = indent + "if (document.getElementById(\"" + Name.Text + "\").style.background.startsWith(\"url(\")) { document.getElementById(\"" + Name.Text
                    + "\").style.backgroundSize = size; document.getElementById(\"" + Name.Text
                    + "\").style.backgroundRepeat = repeat; document.getElementById(\"" + Name.Text
                    + "\").style.backgroundPosition = position; }";

                // This stays empty unless a momentary tag is configured, and it decides together
                // with other values whether the final ready block is emitted.
                string momentaryInit = "";

                // In toggle mode the visible state lives on the label "lbl"+Name, and its checked
                // state comes from the element's checked property.
                if (buttonToggleButton.ToggleButton.Value)
                {
                    // Toggle button: the label shows the state
                    var mouseOverSolidBrush = MouseOverBrush.SelectedBrush as System.Windows.Media.SolidColorBrush;
                    // Only a solid brush with zero alpha counts as having no hover color. A
                    // gradient or other brush type is always treated as having one.
                    bool hasMouseOverColor = !(mouseOverSolidBrush != null && mouseOverSolidBrush.Color.A == 0);
                    // This holds a JavaScript expression naming a variable, not a color value, so
                    // the label follows later dynamic color changes.
                    string mouseOverColor = hasMouseOverColor ? Name.Text + "CurrentMouseOverBackground" : Name.Text + ".CurrentBackground";

                    // InMouseOver is also read by the generated click handlers, which skip
                    // resetting the label background while the pointer is over it.
                    string mouseOverFunction = "\n\t\t\tvar " + Name.Text + "InMouseOver = false;";
                    mouseOverFunction += "\n\t\t\tfunction " + Name.Text + "MouseOver(e) {\n";
                    if (hasMouseOverColor)
                    {
                        // The emitted MouseOver takes the event as "e", so only a call with an
                        // event sets InMouseOver.
                        mouseOverFunction += "\t\t\t\tif(e != undefined) \n\t\t\t\t\t" + Name.Text + "InMouseOver = true; " + saveBackgroundLayout + "\n";
                        // The label background is set between the layout save and the layout
                        // restore, so an image background keeps its sizing.
                        mouseOverFunction += indent + "document.getElementById(\"lbl" + Name.Text + "\").style.background = " + mouseOverColor + ";\n" + restoreBackgroundLayout;
                    }
                    // Without a hover color the emitted MouseOver and MouseOut are empty shells,
                    // but they still exist because the final binding always references them.
                    mouseOverFunction += "\n" + indent + "}";

                    string mouseOutFunction = "\n\t\t\tfunction " + Name.Text + "MouseOut(e) { ";
                    if (hasMouseOverColor)
                    {
                        // On mouse out the label goes back to the pressed background when the
                        // element is checked, and to the normal background otherwise.
                        mouseOutFunction += saveBackgroundLayout + "\n\t\t\t\tif (document.getElementById(\"" + Name.Text + "\").checked)";
                        mouseOutFunction += "\n\t" + indent + "document.getElementById(\"lbl" + Name.Text + "\").style.background = " + Name.Text + ".CurrentPressedBackground;\n";
                        mouseOutFunction += indent + "else\n\t" + indent + "document.getElementById(\"lbl" + Name.Text + "\").style.background = " + Name.Text + ".CurrentBackground;\n" + restoreBackgroundLayout + "\n";
                        // The flag is cleared only inside this branch, so without a hover color it
                        // is never set or cleared here.
                        mouseOutFunction += indent + Name.Text + "InMouseOver = false;";
                    }
                    mouseOutFunction += "\n" + indent + "}";

                    exprScript += mouseOverFunction + mouseOutFunction;
                }
                else
                {
                    // Only "#00" is tested here, not the ", 0)" form used above. Each choice names
                    // a JavaScript variable that the brushes' dynamic expressions keep current.
                    string mouseOverBackground = !MouseOverBrush.SelectedBrush.ToString().Contains("#00") ? Name.Text + "CurrentMouseOverBackground" : Name.Text + ".CurrentBackground";
                    string pressedBackground = !PressedBrush.SelectedBrush.ToString().Contains("#00") ? Name.Text + ".CurrentPressedBackground" : Name.Text + ".CurrentBackground";
                    // These defaults are used when there is no momentary tag: no write on mouse
                    // down, and an isMomentaryPressed that is always false, which the mouse-out
                    // code still reads.
                    string mouseDownWrite = "";
                    string momentaryCheck = "var isMomentaryPressed = false;";

                    // Momentary button
                    if (buttonMomentaryButton.MomentaryButton.Value)
                    {
                        // A tag starting with '#' becomes a runtime GetTagFromScreenTag call. A
                        // tag starting with '@' becomes a quoted literal name, so "@PUMP" becomes
                        // 'PUMP'.
                        string momentaryTag = buttonMomentaryButton.Tag.Expr;

                        if (!string.IsNullOrEmpty(momentaryTag))
                        {
                            if (momentaryTag.StartsWith('#'))
                                momentaryTag = "GetTagFromScreenTag('" + FormatScreenTag(buttonMomentaryButton.Tag.Expression.Substring(1)) + "')";
                            else if (momentaryTag.StartsWith('@'))
                                momentaryTag = "'" + momentaryTag.Substring(1) + "'";

                            // The separator of the current thread culture decides whether plain
                            // numbers are rewritten: with ',' the value "1,5" becomes the
                            // JavaScript literal "1.5".
                            string decimalSeparator = System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator;

                            // An '@' value refers to another tag, so the emitted code reads that
                            // tag's current value when it runs instead of using a constant.
                            string pressedValue = buttonMomentaryButton.Pressed.Expression;
                            if (pressedValue.StartsWith('@'))
                                pressedValue = "ScriptTagValues[GetKey('" + pressedValue.Substring(1) + "')]";
                            else if (decimalSeparator == ",")
                                pressedValue = pressedValue.Replace(decimalSeparator, ".");

                            // The not-pressed value gets the same '@' and decimal-separator
                            // rewriting as the pressed value.
                            string notPressedValue = buttonMomentaryButton.NotPressed.Expression;
                            if (notPressedValue.StartsWith('@'))
                                notPressedValue = "ScriptTagValues[GetKey('" + notPressedValue.Substring(1) + "')]";
                            else if (decimalSeparator == ",")
                                notPressedValue = notPressedValue.Replace(decimalSeparator, ".");

                            // A write happens only for the primary mouse button of a real
                            // event. A right-click or a call without an event therefore never
                            // presses the momentary tag.
                            if (!string.IsNullOrEmpty(pressedValue))
                                mouseDownWrite = "\n\t\t\t\tif(e != undefined && e.button == 0) WriteScriptTag(" + momentaryTag + " + ';0'," + pressedValue + ");";

                            // The release write is guarded by InMouseDown, so it fires only after
                            // a real mouse down on this button. A call without an event, such as
                            // MouseOut(), still releases because e is undefined.
                            if (!string.IsNullOrEmpty(notPressedValue))
                            {
                                // This check is placed at the start of both MouseUp and MouseOut,
                                // so leaving the button while it is held also writes the
                                // not-pressed value.
                                momentaryCheck = "\n\t\t\t\tif(" + Name.Text + "InMouseDown &&  (e == undefined || e.button == 0)) { \n";
                                momentaryCheck += "\t\t\t\t\tWriteScriptTag(" + momentaryTag + " + ';0'," + notPressedValue + ");" + Name.Text + "InMouseDown = false;\n\t\t\t\t}\n";
                                // With an empty pressedValue the button never counts as pressed.
                                if (!string.IsNullOrEmpty(pressedValue))
                                {
                                    // Comparing as strings lets 1 and "1" match. When the tag is 1
                                    // and the pressed value is 1, isMomentaryPressed becomes true
                                    // and MouseOut keeps the pressed look.
                                    momentaryCheck += "\t\t\t\tvar tagPressed = " + pressedValue + ";\n";
                                    momentaryCheck += "\t\t\t\tvar isMomentaryPressed = ScriptTagValues[GetKey(" + momentaryTag + ")].toString() == tagPressed.toString();\n\t\t\t\t";
                                }
                                else
                                    momentaryCheck += "\t\t\t\tvar isMomentaryPressed = false;\n\t\t\t\t";
                            }

                            // The Expr_ wrapper is the callback registered for tag changes and
                            // passes loading=false. The init call further down passes
                            // loading=true, which skips the not-pressed branch while the page
                            // loads.
                            string momentaryScript = "\n\t\t\tfunction Expr_" + Name.Text + "_MomentaryTagChanged() {\n";
                            momentaryScript += "\t\t\t\t" + Name.Text + "_MomentaryTagChanged(false);\n";
                            momentaryScript += "\t\t\t}\n";
                            momentaryScript += "\t\t\tfunction " + Name.Text + "_MomentaryTagChanged(loading) {\n";

                            if (!string.IsNullOrEmpty(pressedValue))
                            {
                                // Only the pressed branch runs on load, so a tag that is already
                                // pressed shows the pressed state at once.
                                momentaryScript += "\t\t\t\tvar tagPressed = " + pressedValue + ";\n";
                                // This returns early until the tag has a value, which avoids
                                // calling toString on undefined.
                                momentaryScript += "\t\t\t\tif(ScriptTagValues[GetKey(" + momentaryTag + ")] == undefined)\n";
                                momentaryScript += "\t\t\t\t\treturn;\n";
                                momentaryScript += "\t\t\t\tif(ScriptTagValues[GetKey(" + momentaryTag + ")].toString() == tagPressed.toString()) {\n";

                                // The interval is cleared before it is created again, so repeated
                                // pressed notifications leave only one 300 ms timer running the
                                // while-script.
                                if (MouseWhile.HasCode && ButtonAction.ButtonType.SelectedValue == "Script")
                                {
                                    string whileScript = MouseWhile.HasError
                                        ? "console.log(\"" + StringTable.HtmlScriptError + "\");\n"
                                        : ParentDocument.GetJsCodeByFunctionName(GenerateCsToJsFunctionName(MouseWhile.FunctionName), false, null);

                                    momentaryScript += "\t\t\t\t\tif (timeout" + Name.Text + " != undefined) {\n";
                                    momentaryScript += "\t\t\t\t\t\tclearInterval(timeout" + Name.Text + ");\n";
                                    momentaryScript += "\t\t\t\t\t\ttimeout" + Name.Text + "= undefined;\n";
                                    momentaryScript += "\t\t\t\t\t}\n";
                                    momentaryScript += "\t\t\t\t\tif (timeout" + Name.Text + " == undefined) {\n";
                                    momentaryScript += "\t\t\t\t\t\ttimeout" + Name.Text + " = setInterval(function() {\n";
                                    momentaryScript += ParentDocument.MakeLeftIdentation(whileScript.TrimStart(), "\t\t\t\t\t\t\t");
                                    momentaryScript += "\t\t\t\t\t\t}, 300);\n";
                                    momentaryScript += "\t\t\t\t\t}\n";
                                }

                                // These calls pass no real event, so MouseDown only changes the
                                // visuals. Its tag writes and the InMouseDown flag are all guarded
                                // by e != undefined.
                                if (MouseDown.HasCode && ButtonAction.ButtonType.SelectedValue == "Script")
                                    momentaryScript += "\t\t\t\t\t" + Name.Text + "_MouseDown(true);\n";

                                // Calling MouseDown() with no argument leaves its e undefined, so
                                // only the pressed background and border are applied.
                                momentaryScript += "\t\t\t\t\t" + Name.Text + "MouseDown();\n";
                                momentaryScript += "\t\t\t\t}\n";
                            }

                            // The not-pressed value is matched only after load, and only when a
                            // not-pressed value is set.
                            if (!string.IsNullOrEmpty(notPressedValue))
                            {
                                // After load, a change to the not-pressed value stops the while
                                // timer, runs the MouseUp script inline and calls MouseOut() to
                                // restore the normal look.
                                momentaryScript += "\t\t\t\tif(!loading) {\n";
                                momentaryScript += "\t\t\t\t\tvar tagNotPressed = " + notPressedValue + ";\n";
                                momentaryScript += "\t\t\t\t\tif(ScriptTagValues[GetKey(" + momentaryTag + ")].toString() == tagNotPressed.toString()) {\n";

                                if (MouseWhile.HasCode && ButtonAction.ButtonType.SelectedValue == "Script")
                                {
                                    momentaryScript += "\t\t\t\t\t\tif (timeout" + Name.Text + " != undefined) {\n";
                                    momentaryScript += "\t\t\t\t\t\t\tclearInterval(timeout" + Name.Text + ");\n";
                                    momentaryScript += "\t\t\t\t\t\t\ttimeout" + Name.Text + "= undefined;\n";
                                    momentaryScript += "\t\t\t\t\t\t}\n";
                                }

                                if (MouseUp.HasCode && ButtonAction.ButtonType.SelectedValue == "Script")
                                {
                                    string upScript = MouseUp.HasError
                                        ? "console.log(\"" + StringTable.HtmlScriptError + "\");\n"
                                        : ParentDocument.GetJsCodeByFunctionName(GenerateCsToJsFunctionName(MouseUp.FunctionName), false, null);

                                    // The script is inserted with a fixed indent, so it runs
                                    // inside the not-pressed branch instead of as a separate
                                    // function.
                                    momentaryScript += ParentDocument.MakeLeftIdentation(upScript.TrimStart(), "\t\t\t\t\t\t");
                                }

                                momentaryScript += "\t\t\t\t\t\t" + Name.Text + "MouseOut();\n";
                                momentaryScript += "\t\t\t\t\t}\n";
                                momentaryScript += "\t\t\t\t}\n";
                            }

                            momentaryScript += "\t\t\t}\n";

                            // For a screen tag the key uses the raw name after '#', and not the
                            // GetTagFromScreenTag call built above.
                            bool isScreenTag = false;
                            if (buttonMomentaryButton.Tag.Expr.StartsWith('#'))
                            {
                                momentaryTag = buttonMomentaryButton.Tag.Expression.Substring(1);
                                isScreenTag = true;
                            }

                            // Quotes left by the '@' form are stripped. For button Btn and tag
                            // 'PUMP' the registration key becomes
                            // "Expr_Btn_MomentaryTagChanged$PUMP;0", while a screen tag gets a "#"
                            // suffix instead of ";0".
                            string momentaryKey = momentaryTag;
                            if (momentaryKey.StartsWith("'"))
                                momentaryKey = momentaryKey.Substring(1);
                            if (momentaryKey.EndsWith("'"))
                                momentaryKey = momentaryKey.Substring(0, momentaryKey.Length - 1);

                            momentaryScript += "\t\t\tAddExpressionToList('Expr_" + Name.Text + "_MomentaryTagChanged$" + momentaryKey + (isScreenTag ? "#" : ";0") + "', true);\n";

                            exprScript += momentaryScript;
                            // The loading call is deferred to the final document-ready block,
                            // after the handler functions it calls have been defined.
                            momentaryInit = "\t\t\t" + Name.Text + "_MomentaryTagChanged(true);\n";
                        }
                    }

                    // Mouse over handler
                    string mouseOverCode = "\n\t\t\tvar " + Name.Text + "InMouseDown = false;\n";
                    mouseOverCode += "\t\t\tvar " + Name.Text + "InMouseOver = false;\n";
                    mouseOverCode += "\t\t\tfunction " + Name.Text + "MouseOver() {\n";
                    mouseOverCode += indent + Name.Text + "InMouseOver = true;";
                    mouseOverCode += saveBackgroundLayout + "\n" + indent + "document.getElementById(\"" + Name.Text + "\").style.background = " + mouseOverBackground + "; " + restoreBackgroundLayout;
                    mouseOverCode += "\n\t\t\t}\n";

                    // Mouse down handler - writes the tags to set
                    string mouseDownCode = "\n\t\t\tfunction " + Name.Text + "MouseDown(e) {\n"
                        + indent + "if(e != undefined) " + Name.Text + "InMouseDown = true;" + saveBackgroundLayout + "\n"
                        + indent + "document.getElementById(\"" + Name.Text + "\").style.background = " + pressedBackground + "; " + restoreBackgroundLayout
                        + "\n\t\t\t\t\t\t\t\t\t\t\t";
                    // The border widths are read from properties on the button's JavaScript
                    // object, so pressed and normal thicknesses can differ.
                    mouseDownCode += "\n" + indent + "document.getElementById(\"" + Name.Text + "\").style.borderWidth = " + Name.Text + ".BorderThicknessPressed;";

                    // Entries with an empty tag are skipped. Each write is guarded by e !=
                    // undefined, so internal calls never set tags. Keys drop spaces and '@' and
                    // are upper-cased, so "@my tag" becomes "MYTAG;0".
                    foreach (TagToSet pt in setTags.TagsAndValues)
                    {
                        if (string.IsNullOrEmpty(pt.Tag))
                            continue;

                        var value = pt.GetCodeValue();
                        if (value.StartsWith("@"))
                            value = string.Format("ScriptTagValues[GetKey(\"{0};0\")]", value.Trim().Replace(" ", "").Replace("@", "").ToUpper());

                        var tagKey = pt.Tag.Replace(" ", "").Replace("@", "").ToUpper();
                        mouseDownCode += "\n\t\t\t\t\t\t\t\t\t\t\tif(e != undefined) { ScriptTagValues[GetKey(\"" + tagKey + ";0\")] = " + value + "; UpdateTagsInServer(GetKey(\"" + tagKey + ";0\")); }";
                    }

                    // The momentary press write comes after the fixed tag writes, and then the
                    // function is closed.
                    mouseDownCode += mouseDownWrite + "\n" + indent + "}\n";

                    // Mouse up handler
                    string mouseUpCode = "\n\t\t\tfunction " + Name.Text + "MouseUp(e) { " + momentaryCheck + saveBackgroundLayout + "\n"
                        + indent + "document.getElementById(\"" + Name.Text + "\").style.background = " + mouseOverBackground + ";" + restoreBackgroundLayout
                        + "\n\t\t\t\t\t\t\t\t\t\t\t";
                    // Mouse up restores the hover background and the normal border, because the
                    // pointer is still over the button.
                    mouseUpCode += "\n" + indent + "document.getElementById(\"" + Name.Text + "\").style.borderWidth = " + Name.Text + ".BorderThickness;";
                    mouseUpCode += "\n\t\t\t}\n";

                    // Mouse out handler
                    string mouseOutCode = "\n\t\t\tfunction " + Name.Text + "MouseOut(e) { " + momentaryCheck + saveBackgroundLayout + "\n";
                    // Background priority is pressed momentary tag, then a call without an event
                    // while hovered, then normal. "e == null" is also true when e is undefined.
                    mouseOutCode += indent + "if(isMomentaryPressed)\n";
                    mouseOutCode += indent + "\tdocument.getElementById(\"" + Name.Text + "\").style.background = " + Name.Text + ".CurrentPressedBackground;\n";
                    mouseOutCode += indent + "else if(e == null && " + Name.Text + "InMouseOver)\n";
                    mouseOutCode += indent + "\tdocument.getElementById(\"" + Name.Text + "\").style.background = " + Name.Text + "CurrentMouseOverBackground;\n";
                    mouseOutCode += indent + "else\n";
                    mouseOutCode += indent + "\tdocument.getElementById(\"" + Name.Text + "\").style.background = " + Name.Text + ".CurrentBackground;\n";
                    mouseOutCode += indent + restoreBackgroundLayout + "\n";
                    // The border follows the same momentary state as the background, so a held
                    // momentary tag keeps the pressed thickness after the pointer leaves.
                    mouseOutCode += indent + "if(isMomentaryPressed)\n";
                    mouseOutCode += indent + "\tdocument.getElementById(\"" + Name.Text + "\").style.borderWidth = " + Name.Text + ".BorderThicknessPressed;\n";
                    mouseOutCode += indent + "else\n";
                    mouseOutCode += indent + "\tdocument.getElementById(\"" + Name.Text + "\").style.borderWidth = " + Name.Text + ".BorderThickness;\n";
                    // The flag is cleared last, because the branch above reads it to decide
                    // whether the hover color stays.
                    mouseOutCode += indent + Name.Text + "InMouseOver = false;\n";
                    mouseOutCode += indent + "}";

                    exprScript += mouseOverCode + mouseDownCode + mouseUpCode + mouseOutCode;
                }

                //     Expression
                if (expression.LogicalExpr != null && (Expression.Expression.Contains('#') || Expression.Expression.Contains('@')))
                {
                    // Three cases are handled here. With AssignValueToFirstTag off, only a flag is
                    // set on the JavaScript object. A '#' expression writes back to a screen tag.
                    // Any other expression writes back to the last tag the parser found.
                    if (!Expression.AssignValueToFirstTag)
                    {
                        exprScript += "\n\t\t\t" + name + ".AssignValueToFirstTag = false;\n";
                    }
                    else if (Expression.Expression.StartsWith("#"))
                    {
                        string screenTagName = FormatScreenTag(Expression.Expression.Substring(1));

                        exprScript += "\n\t\t\t" + Name.Text + ".writeScriptTagExpr = function() {\n";
                        exprScript += "\t\t\t\tWriteScreenTag(GetTagFromScreenTag('" + screenTagName + "'), GetScreenTagPropertyInfo('" + screenTagName + "'), '" + Name.Text + "', 'Value');\n";
                        exprScript += "\t\t\t}\n";
                    }
                    else
                    {
                        // find tag to write
                        string[] tagNames = expressionTags.TrimEnd('$').Split('$');
                        // The last entry decides the write. For "A;0$Folder/B;2$" the entry is
                        // "Folder/B;2", giving index 2 and name "Folder/B". int.Parse throws if
                        // the text after the last ';' is not a number.
                        string tagName = tagNames[tagNames.Length - 1];
                        int tagIndex = int.Parse(tagName.Substring(tagName.LastIndexOf(";") + 1));
                        tagName = tagName.Substring(0, tagName.LastIndexOf(";"));

                        // The lookup uses only the part after the last '/', so "Folder/B" is
                        // looked up as "B".
                        ITag tag = TagManager.GetITag(tagName.Substring(tagName.LastIndexOf("/") + 1));
                        // An unknown tag or an unsigned 32-bit DWORD tag gets no
                        // writeScriptTagExpr function at all.
                        if (tag != null && tag.Type != EnumTagType.DWORD_32_BITS_UNSIGNED)
                        {
                            exprScript += "\n\t\t\t" + name + ".writeScriptTagExpr = function() {\n";
                            exprScript += "\t\t\t\tWriteTag(\"" + tagName + "\", " + tagIndex.ToString() + ", \"" + name + "\", \"Value\");\n";
                            exprScript += "\t\t\t}\n";
                        }
                    }
                }

                // Text
                if (expressionTags != "")
                {
                    string textIndent = "";

                    // Everything up to the first '=' is dropped, which removes the "var a"
                    // wrapper. The result is passed to ValueWithLowQuality together with the tag
                    // list.
                    textExpression = textExpression.Substring(textExpression.IndexOf('=') + 1).Trim().TrimEnd(';');
                    textExpression = $"ValueWithLowQuality({textExpression}, '{expressionTags}')";

                    string textFunctionName = "Expr_" + name + "_Text";
                    exprScript += "\t\t\tfunction " + textFunctionName + "()\n\t\t\t{\n";
                    // When screen tags are present, the verification code is emitted first and the
                    // text assignment is indented one extra tab.
                    exprScript += ParentDocument.VerifyHTMLScreenTags(screenTagList.ToArray(), "\t\t\t\t");

                    if (screenTagList.Count > 0)
                        textIndent = "\t";

                    string textValue = textExpression;

                    // The tag type chooses the formatting. A float is limited to NumberOfDecimals,
                    // and an integer goes through the integer parser.
                    if (GetTagType(Expression.Expression) == "Float")
                        textValue = ParseTagFloatHtml(textValue, NumberOfDecimals.Value);
                    else if (GetTagType(Expression.Expression) == "Integer")
                        textValue = ParseTagIntHtml(textValue);

                    // The toggle button shows its text on the label element, and a plain button
                    // shows it on the element itself.
                    exprScript += textIndent + "\t\t\t\tdocument.getElementById(\"" + (buttonToggleButton.ToggleButton.Value ? "lbl" + name : name) + "\").textContent = (" + textValue + ").toString();";
                    // Registering the function with its tag list links it to those tags, using the
                    // same list that was parsed above.
                    exprScript += "\n\t\t\t}\n\t\t\tAddExpressionToList('" + ParentDocument.ParseAddExpressionTags(textFunctionName + "$" + expressionTags) + "');\n";
                }

                // Toggle button
                if (buttonToggleButton.ToggleButton.Value)
                {
                    // This calls .button() on the element once the DOM is ready, before any click
                    // handlers are attached.
                    exprScript += "\n\t\t\t$(function() { $(\"#" + name + "\").button(); });\n";

                    string toggleTag = buttonToggleButton.Tag != null ? buttonToggleButton.Tag.Expression : "";

                    // A '#' tag is written through the screen tag helpers, and any other tag is
                    // written by its runtime name.
                    if (toggleTag.StartsWith("#"))
                    {
                        string toggleScreenTag = FormatScreenTag(toggleTag.Substring(1));

                        exprScript += "\t\t\t$(document).ready(function()\n\t\t\t{\n";
                        exprScript += "\t\t\t\t$(\"#" + name + "\").click(function()\n";
                        exprScript += "\t\t\t\t{\n\t\t\t\t\tif (document.getElementById(\"" + name + "\").checked)\n\t\t\t\t\t{\n";
                        exprScript += "\t\t\t\t\t\t" + Name.Text + ".set_IsChecked(document.getElementById(\"" + Name.Text + "\").checked);";
                        exprScript += "\n\t\t\t\t\t\tDirectWriteScreenTag(GetTagFromScreenTag('" + toggleScreenTag + "'),0,\"1\");\n";
                        exprScript += "\t\t\t\t\t}\n";
                        exprScript += "\t\t\t\t\telse\n";
                        exprScript += "\t\t\t\t\t{\n";
                        exprScript += "\t\t\t\t\t\t" + Name.Text + ".set_IsChecked(document.getElementById(\"" + Name.Text + "\").checked);\n";
                        exprScript += "\t\t\t\t\t\tDirectWriteScreenTag(GetTagFromScreenTag('" + toggleScreenTag + "'),0,\"0\");";
                        // In this branch only the background reset is skipped while hovered. The
                        // border color line after it always runs on every click.
                        exprScript += "\n\t\t\t\t\t}\n\t\t\t\t\tif(!" + Name.Text + "InMouseOver)";
                        exprScript += "\t\t\t\t\t\t\tdocument.getElementById(\"lbl" + name + "\").style.background =\"" + Background.GetSelectedColorHexaWithOpacity(null, null, null) + "\";\n";
                        exprScript += "\t\t\t\t\t\tdocument.getElementById(\"lbl" + Name.Text + "\").style.borderColor = \"" + BorderBrush.GetSelectedColorHexaWithoutOpacity() + "\";\n\t\t\t\t});";
                        exprScript += "\n\t\t\t});\n\n";
                    }
                    else
                    {
                        // A runtime tag is written by its name without the folder part. Only the
                        // segment after the last '/' is kept, so "Folder/Tag" becomes "Tag".
                        ITag runtimeTag = TagManager.GetRuntimeTagFromTagName(toggleTag) as ITag;
                        // When no runtime tag matches, the expression text is written unchanged as
                        // the tag name.
                        if (runtimeTag != null)
                        {
                            toggleTag = runtimeTag.Name.ValueString;
                            if (toggleTag.Contains('/'))
                                toggleTag = toggleTag.Substring(toggleTag.LastIndexOf('/') + 1);
                        }

                        exprScript += "\t\t\t$(document).ready(function()\n\t\t\t{\n";
                        exprScript += "\t\t\t\t$(\"#" + name + "\").click(function()\n";
                        exprScript += "\t\t\t\t{\n\t\t\t\t\tif (document.getElementById(\"" + name + "\").checked)\n\t\t\t\t\t{\n";
                        exprScript += "\t\t\t\t\t\t" + Name.Text + ".set_IsChecked(document.getElementById(\"" + Name.Text + "\").checked);";
                        exprScript += "\n\t\t\t\t\t\tDirectWriteTag(\"" + toggleTag + "\",0,\"1\");\n";
                        exprScript += "\t\t\t\t\t}\n\t\t\t\t\telse\t\t\t\t\t\n\t\t\t\t\t{\n";
                        // Here the background reset happens only when unchecked and not hovered,
                        // and the border color is not touched.
                        exprScript += "\t\t\t\t\t\tif(!" + Name.Text + "InMouseOver)\n";
                        exprScript += "\t\t\t\t\t\t\tdocument.getElementById(\"lbl" + name + "\").style.background =\"" + Background.GetSelectedColorHexaWithOpacity(null, null, null) + "\";\n";
                        exprScript += "\t\t\t\t\t\t" + Name.Text + ".set_IsChecked(document.getElementById(\"" + Name.Text + "\").checked);\n";
                        exprScript += "\n\t\t\t\t\t\tDirectWriteTag(\"" + toggleTag + "\",0,\"0\");\n\t\t\t\t\t}\n\t\t\t\t});";
                        exprScript += "\n\t\t\t});\n\n";
                    }

                    // This keeps the checkbox in sync when the tag changes elsewhere. In
                    // JavaScript "new Boolean(v) == true" compares v's truthiness, so a tag value
                    // of 0 unchecks and 5 checks.
                    if (ButtonToggleButton.Tag != null)
                    {
                        string toggleTagExpr;
                        ParentDocument.Parse(ButtonToggleButton.Tag.Expression, out toggleTagExpr, false, false);

                        // An empty parse result means no tag was found, and then no sync function
                        // is emitted.
                        if (toggleTagExpr != "")
                        {
                            string toggleFunctionName = "Expr_" + name + "_Tag";
                            exprScript += "\t\t\tfunction " + toggleFunctionName + "()\n\t\t\t{";
                            exprScript += "\n\t\t\t\tlet checked = new Boolean(ScriptTagValues[GetKey(\"" + toggleTagExpr.TrimEnd('$') + "\")]) == true;";
                            exprScript += "\n\t\t\t\t" + name + ".set_IsChecked(checked);";
                            exprScript += "\n\t\t\t}\n\t\t\tAddExpressionToList('" + ParentDocument.ParseAddExpressionTags(toggleFunctionName + "$" + toggleTagExpr) + "');\n";
                        }
                    }
                }

                // Tooltip
                if (Tooltip.LogicalExpr != null && Tooltip.LogicalExpr.HasTagExpression)
                    exprScript += HTMLToolTipCode;

                // Colors
                List<string> lstExpr = new List<string>();
                // The background dynamic expression updates the CurrentBackground variable on the
                // object. lstExpr collects the names of the expression functions to call once the
                // page is ready.
                string backgroundExpr = Background.GetHTMLDynamicExpressions(ParentDocument, Name.Text, "background", ref lstExpr, null, false, "", "", Name.Text + ".CurrentBackground", "");

                // The label is painted as well by duplicating the exact css statement text. If the
                // generated statement differs from this text, Replace changes nothing.
                if (ButtonToggleButton.ToggleButton.Value && Background.IsDynamic)
                {
                    string backgroundCss = "$('#" + Name.Text + "').css(\"background\", c[i] );";
                    string labelBackgroundCss = "$('#lbl" + Name.Text + "').css(\"background\", c[i] );";
                    backgroundExpr = backgroundExpr.Replace(backgroundCss, backgroundCss + "\n\t\t\t\t\t\t\t\t" + labelBackgroundCss);
                }

                exprScript += "\n" + backgroundExpr;
                exprScript += Foreground.GetHTMLDynamicExpressions(ParentDocument, Name.Text, "color", ref lstExpr, null, false, "", "", "", "");
                exprScript += BorderBrush.GetHTMLDynamicExpressions(ParentDocument, Name.Text, "border-color", ref lstExpr, null, false, "", "", "", "");
                // These two brushes feed the same variable names that the mouse handlers above
                // read, so hover and pressed colors follow the tag-driven changes.
                exprScript += MouseOverBrush.GetHTMLDynamicExpressions(ParentDocument, Name.Text, "mouseOverBackground", ref lstExpr, null, false, "", "", Name.Text + "CurrentMouseOverBackground", "");
                exprScript += PressedBrush.GetHTMLDynamicExpressions(ParentDocument, Name.Text, "PressedBackground", ref lstExpr, null, false, "", "", Name.Text + ".CurrentPressedBackground", "");

                string languageCode = HTMLLanguageCode;

                // A single ready block is emitted only if it has work to do. The momentary init
                // runs first, then the language code, then each collected expression function in
                // the order it was added.
                if (lstExpr.Count > 0 || !string.IsNullOrEmpty(languageCode) || !string.IsNullOrEmpty(momentaryInit))
                {
                    exprScript += "\n\t\t\t$(document).ready(function() {\n";

                    if (!string.IsNullOrEmpty(momentaryInit))
                        exprScript += momentaryInit;

                    if (!string.IsNullOrEmpty(languageCode))
                        exprScript += languageCode;

                    foreach (string exprName in lstExpr)
                        exprScript += "\t\t\t" + exprName + "();\n";

                    exprScript += "\t\t\t});\n";
                }

                // Electronic signature
                if (Esign.HasEsign)
                {
                    // With an electronic signature, each click opens the signature window and
                    // passes the parent name, the button name and "<name>_Click".
                    exprScript += "\t\t\t$(document).ready(function() {\n";
                    exprScript += "\t\t\t\t$('#" + name + "').click(function() {\n";
                    exprScript += "\t\t\t\t\tShowEsignWindow('" + ParentName + "','" + name + "', '" + name + "_Click');\n";
                    exprScript += "\t\t\t\t});\n";
                    exprScript += "\t\t\t});\n";
                }

                // A toggle button binds only hover handlers on its label. A plain button also
                // binds mouseup and mousedown on the element. jQuery passes an event object, so e
                // is defined only in these bound calls.
                bool isToggle = ButtonToggleButton.ToggleButton.Value;
                string mouseUpDownHandlers = "\n\t\t\t\t\t.mouseup(" + name + "MouseUp)\n\t\t\t\t\t.mousedown(" + name + "MouseDown)";

                exprScript += "\n"
                    + $"\r\n            $(document).ready(() => {{\r\n                $('#{(isToggle ? "lbl" + name : name)}') {(isToggle ? "" : mouseUpDownHandlers)}\r\n                    .mouseover({name}MouseOver)\r\n                    .mouseout({name}MouseOut);\r\n            }});"
                    + "\n";

                // The returned string is built again from scratch on every read and holds the base
                // script followed by all the parts added above.
                return exprScript;
            }
        }

        #endregion
    }
}
