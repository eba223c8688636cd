/*
 * Builds the JavaScript that the HTML export emits for a slider. That output contains the base
 * object's expressions, the dynamic background and foreground code, and jQuery handlers for the
 * range input whose id is Name.Text. It also contains a style script that sizes the track and
 * thumb, plus per-property code for Value, StepFrequency, Minimum, Maximum and the tooltip. A
 * click on the track moves the value one step toward the pointer instead of jumping, and holding
 * the button repeats that step toward the pointer's target. The Min and Max functions call
 * Expr_<Name>_Value so the value and fill are re-applied after a bound changes, and the style
 * script always lands in at least one document-ready block.
 */
using Editors;
using Kernel;
using Kernel.Helpers;
using Kernel.Tag;
using System;
using System.Collections.Generic;
using System.Linq;
using ConfigSuite.AttributeHelper;
using ConfigSuite.ProjectSettings;

namespace Graphics.Objects
{
	/// <summary>
	/// 
	/// <default>
	/// Default Behaviour : 
	///		Horizontal Slider
	/// 
	/// Behaviour if a scripttag is set for the scripttag property named <b>Value</b> :
	///		NumericValue = scripttag
	/// 
	/// Behaviour if scripttags are set for the scripttag property named <b>Value</b>, <b>Minimum</b> and <b>Maximum</b> :
	///		GSlider NumericValue = scripttag
	///		GSlider LowerLimit = Minimum scripttag
	///		GSlider UpperLimit = Maximum scripttag
	/// </default>
	/// 
	/// <descripion>
	/// The Slider is used to change a value betwen to limits by moving the slider.
	/// </descripion>
	///
	/// 
	/// <values>
	/// <value name="Minimum">
	///		The smallest possible value for the slider.
	/// </value>
	/// <value name="Maximum">
	///		The highest possible value for the slider.
	/// </value>
	/// <value name="Value">
	///		The value containing the current value of the slider.
	///		(Read and Write access, if this scripttag changes the sliders position changes aswell))
	/// </value>
	/// <value name="StepInterval">
	///		Defines the distance this Items moves in memory to update the Sliders Position (Read and Write access,)
	///		if this scripttag changes the sliders position changes aswell
	/// </value>
	/// <value name="IsEnabled">
	///		Has wether this Item is enabled or disabled (Read and Write access,)
	///		if this scripttag changes the item looks disabled (if enabled, bool value is true)
	/// </value>
	/// </values>
	/// 
	/// <title>
	///		Groupbox Actions
	/// </title>
	/// 
	/// <content>
	/// <paragraph>
	/// The actions that are performed one the item. These actions are executed if the item is selected and when then Leftclick Event is performed. The single actions are executed in the given order.
	/// </paragraph> 
	/// </content>
	/// 
	/// <title>
	///		Leftclick Value Scripting
	/// </title>
	/// 
	/// <content>
	/// <paragraph>
	///		<list type="alpha">
	///			<item>
	///				First the ScriptTag is changed via the SetValue Method
	///			</item>
	///			<item>
	///				Executing all ValueScripting of the Value and Value2 Properties in the order they are in the GroupBox Action.
	///			</item>
	///		</list>
	/// </paragraph> 
	/// </content>
	/// 
	/// 
	/// 
	/// <title>
	///		ScripTag Properties
	/// </title>
	/// 
	/// <content>
	/// <list type="bullet">
	/// 
	///		<item>
	///			<title>
	///				Value
	///			</title>
	///			<description>
	///				Read and Write access:
	///				Setting this Property to a value the Item is representing, makes the Item move to the position of the 
	///				given value and sets the according value in the scripttag.
	///				Also reading this property the Item represents the current value of the scripttag.
	///			</description>
	///		</item>
	///		
	///		<item>
	///			<title>
	///				Minimum
	///			</title>
	///			<description>
	///				When UpperLimit is set from hmi, Slider takes the lower limit configured in the Item.
	///				LowerLimit takes the value of this ScriptTag
	///			</description>
	///		</item>
	///		
	///		<item>
	///			<title>
	///				Maximum
	///			</title>
	///			<description>
	///				When UpperLimit is set from hmi, Slider takes the upper limit configured in the Item.
	///				UpperLimit takes the value of this ScriptTag
	///			</description>
	///		</item>
	///		
	///	<item>
	///			<title>
	///				StepInterval
	///			</title>
	///			<description>
	///				Defines the distance this Items moves in memory to update the Sliders Position
	///			</description>
	///		</item>
	///	</list>
	/// </content> 
	/// 
	/// 
	/// </summary>
	public partial class GSlider : AbstractGObjectWithActionRotatable, IEventHandler
	{
		/// <summary>
		/// Recomputed on every read from the current property expressions. A read also attaches
		/// Value, StepFrequency, Minimum or Maximum to this slider as Container when their
		/// LogicalExpr is null, so reading it has side effects.
		/// </summary>
		public override string HTMLExpressions
		{
			get
			{
				// Receives, through the ref parameter, the names of functions that Background and
				// Foreground register; each name is later emitted as a call inside a
				// document-ready block.
				List<string> scriptTags = new List<string>();
				string result = base.HTMLExpressions;

				// The CSS property names passed are 'background' for the background brush and
				// 'color' for the foreground brush.
				result += Background.GetHTMLDynamicExpressions(ParentDocument, Name.Text, "background", ref scriptTags);
				result += Foreground.GetHTMLDynamicExpressions(ParentDocument, Name.Text, "color", ref scriptTags);

				// Opacity is dropped because this color goes into a CSS linear-gradient that fills
				// the track left of the thumb, with #E7EAEA to the right. In the input handler
				// below, a click moves one step toward the pointer: with oldValue 40, a click at
				// 70 and data-step '2,5', the comma becomes a dot, so step is 2.5 and the value
				// becomes clamp(42.5, min, max). Holding the button starts, after 200 ms, a 50 ms
				// interval that keeps adding the step while the pointer stays inside and the
				// target still lies in the step's direction. Mouseup clears both timers.
				string color = foregroundBrush.GetSelectedColorHexaWithoutOpacity();

				// Slider events
				result += "\r\n"
					+ "            function clamp(value, min, max) {\r\n"
					+ "                return Math.min(Math.max(value, min), max);\r\n"
					+ "            };\r\n"
					+ "\r\n"
					+ "            $(document).ready(() => {\r\n"
					+ "                let $slider = $('#" + Name.Text + "');\r\n"
					+ "            \r\n"
					+ "                $slider.ready(() => {\r\n"
					+ "                    let slider = $('#" + Name.Text + "')[0];\r\n"
					+ "                    slider.waitMinMaxLoad = true;\r\n"
					+ "                    let value = parseFloat(slider.value);\r\n"
					+ "                    if (isNaN(value)) return;\r\n"
					+ "\r\n"
					+ "                    slider.oldValue = value;\r\n"
					+ "                    let min = slider.min ? parseFloat(slider.min) : 0.0;\r\n"
					+ "                    let max = slider.max ? parseFloat(slider.max) : 100.0;\r\n"
					+ "                    \r\n"
					+ "                    value = (value - min) / (max - min) * 100;\r\n"
					+ "                    $('[id=\"style_" + Name.Text + "\"]').text('#" + Name.Text + "::-webkit-slider-runnable-track { background:linear-gradient(to right, " + color + " 0%, " + color + " ' + value + '%, #E7EAEA ' + value + '%, #E7EAEA 100%) }');\r\n"
					+ "                });\r\n"
					+ "\r\n"
					+ "                $slider.mousedown(() => { \r\n"
					+ "                    let slider = $('#" + Name.Text + "')[0];\r\n"
					+ "                    slider.hasMouseMoved = false;\r\n"
					+ "                    slider.isMouseDown = true;\r\n"
					+ "                });\r\n"
					+ "\r\n"
					+ "                $slider.mousemove(() => {\r\n"
					+ "                    let slider = $('#" + Name.Text + "')[0];\r\n"
					+ "                    slider.hasMouseMoved = true;\r\n"
					+ "                });\r\n"
					+ "\r\n"
					+ "                $slider.mouseup(() => { \r\n"
					+ "                    let slider = $('#" + Name.Text + "')[0];\r\n"
					+ "                    clearTimeout(slider.longPressTimer);\r\n"
					+ "                    slider.longPressTimer = null;\r\n"
					+ "                    clearInterval(slider.repeatPress);\r\n"
					+ "                    slider.repeatPress = null;\r\n"
					+ "\r\n"
					+ "                    slider.isMouseDown = false;\r\n"
					+ "                    slider.hasMouseMoved = false;\r\n"
					+ "                    slider.hasValueChanged = false;\r\n"
					+ "                    //slider.oldValue = parseFloat(slider.value);\r\n"
					+ "                });\r\n"
					+ "\r\n"
					+ "                $slider.mouseenter(() => {\r\n"
					+ "                    let slider = $('#" + Name.Text + "')[0];\r\n"
					+ "                    slider.isMouseInside = true;\r\n"
					+ "                });\r\n"
					+ "\r\n"
					+ "                $slider.mouseleave(() => {\r\n"
					+ "                    let slider = $('#" + Name.Text + "')[0];\r\n"
					+ "                    slider.isMouseInside = false;\r\n"
					+ "                });\r\n"
					+ "\r\n"
					+ "                $slider.on('input', (ev) => {\r\n"
					+ "                    let slider = $('#" + Name.Text + "')[0];\r\n"
					+ "\r\n"
					+ "                    // If the mouse button is not pressed don't do anything (fix for Firefox)\r\n"
					+ "                    if (!slider.isMouseDown) {\r\n"
					+ "                        slider.value = slider.oldValue;\r\n"
					+ "                        return;\r\n"
					+ "                    }\r\n"
					+ "\r\n"
					+ "                    let value = parseFloat(slider.value);\r\n"
					+ "                    if (slider.hasValueChanged) {\r\n"
					+ "                        // Set new long press target if the mouse / target has moved\r\n"
					+ "                        slider.longPressTarget = value;\r\n"
					+ "    \r\n"
					+ "                        // Stop the slider from moving and changing values when the mouse is moving\r\n"
					+ "                        slider.value = slider.oldValue;\r\n"
					+ "                        return;\r\n"
					+ "                    }\r\n"
					+ "\r\n"
					+ "                    // Don't do anything if the user is holding the thumb of the slider\r\n"
					+ "                    if (value === slider.oldValue || slider.hasMouseMoved || slider.repeatPress) return;\r\n"
					+ "                    slider.hasValueChanged = true;\r\n"
					+ "                     \r\n"
					+ "                    // Calculate min, max and step values\r\n"
					+ "                    let min = slider.min ? parseFloat(slider.min) : 0.0;\r\n"
					+ "                    if (isNaN(min)) min = 0.0;\r\n"
					+ "                    let max = slider.max ? parseFloat(slider.max) : 100.0;\r\n"
					+ "                    if (isNaN(max)) max = 100.0;\r\n"
					+ "                    let step = slider.getAttribute('data-step');\r\n"
					+ "                    step = step && step != 'any' ? parseFloat(step.replace(',', '.')) : 1.0;\r\n"
					+ "                    if (value < slider.oldValue) {\r\n"
					+ "                        step = -step;\r\n"
					+ "                    }\r\n"
					+ "\r\n"
					+ "                    // Calculate new slider value and save the previous one\r\n"
					+ "                    slider.longPressTarget = value;\r\n"
					+ "                    value = clamp(slider.oldValue + step, min, max);\r\n"
					+ "                    slider.oldValue = value;\r\n"
					+ "                    " + Name.Text + ".set_Value(value);\r\n"
					+ "\r\n"
					+ "                    // Set a timer for repeated motion if the mouse button is hold\r\n"
					+ "                    slider.longPressTimer = window.setTimeout(() => { \r\n"
					+ "                        // Repeatedly move the thumb / slider value towards the target\r\n"
					+ "                        slider.repeatPress = window.setInterval(() => { \r\n"
					+ "                                let value = parseFloat(slider.value);\r\n"
					+ "                                let willReachTarget = Math.sign(slider.longPressTarget - slider.oldValue) == Math.sign(step);\r\n"
					+ "                                if (willReachTarget && slider.isMouseInside) {\r\n"
					+ "                                    value += step;\r\n"
					+ "                                    " + Name.Text + ".set_Value(value);\r\n"
					+ "                                    slider.oldValue = value;\r\n"
					+ "                                }\r\n"
					+ "                        }, 1000.0 / 20.0);\r\n"
					+ "                    }, 200);\r\n"
					+ "                });\r\n"
					+ "\r\n"
					+ "                // Change the slider fill / track\r\n"
					+ "                $slider.on('change', () => {\r\n"
					+ "                    let slider = $('#" + Name.Text + "')[0];\r\n"
					+ "                    let value = parseFloat(slider.value); \r\n"
					+ "                    if (isNaN(value)) return;\r\n"
					+ "\r\n"
					+ "                    // It's neccessary to update the old value here in case it was changed externally\r\n"
					+ "                    slider.oldValue = value;\r\n"
					+ "            \r\n"
					+ "                    let min = slider.min ? parseFloat(slider.min) : 0.0;\r\n"
					+ "                    let max = slider.max ? parseFloat(slider.max) : 100.0;\r\n"
					+ "\r\n"
					+ "                    // If min or max is not loaded we wait for a few milliseconds\r\n"
					+ "                    if (isNaN(max) || isNaN(min)) {\r\n"
					+ "                        if (slider.waitMinMaxLoad) {\r\n"
					+ "                            // Only wait once in the case they are not valid\r\n"
					+ "                            slider.waitMinMaxLoad = false;\r\n"
					+ "                            setTimeout(() => { $slider.change(); }, 30);\r\n"
					+ "                            return;\r\n"
					+ "                        }\r\n"
					+ "\r\n"
					+ "                        // If still there is an error use the default min and max\r\n"
					+ "                        min = 0.0; max = 100.0;\r\n"
					+ "                    }\r\n"
					+ "\r\n"
					+ "                    value = (value - min) / (max - min) * 100;\r\n"
					+ "                    $('[id=\"style_" + Name.Text + "\"]').text('#" + Name.Text + "::-webkit-slider-runnable-track { background:linear-gradient(to right, " + color + " 0%, " + color + " ' + value + '%, #E7EAEA ' + value + '%, #E7EAEA 100%) }');\r\n"
					+ "                });\r\n"
					+ "            });\r\n"
					+ "\r\n";

				// Set Style
				string sliderStyle = "";
				// Creates a style element in head and gathers the static CSS in cssText. Sizes
				// derive from Size._Width and Thickness.Thickness: with a thickness of 2 the input
				// is 22 px high, the track 8 px high and the thumb 13 px wide. [SLIDERID] is
				// replaced by Name.Text once the script is complete.
				sliderStyle += "\t\t\t\tconst style = document.createElement('style');\n";
				sliderStyle += "\t\t\t\tconst head = document.head || document.getElementsByTagName('head')[0];\n";
				sliderStyle += "\t\t\t\tstyle.type = 'text/css';\n";
				sliderStyle += "\t\t\t\thead.appendChild(style);\n";
				sliderStyle += "\t\t\t\tvar cssText = \".slidecontainer { width:100%; }\";\n";
				// The input is as wide as the item, rounded to whole pixels, with a transparent
				// background so only the track and thumb rules are drawn.
				sliderStyle += "\t\t\t\tcssText += \"#[SLIDERID] { -webkit-appearance:none; width:" + Math.Round(Size._Width) + "px; height:" + (Thickness.Thickness * 4 + 14) + "px; background:transparent; border:none; outline:none; overflow:hidden; }\";\n";
				sliderStyle += "\t\t\t\tcssText += \"#[SLIDERID]::-webkit-slider-runnable-track { width:" + Math.Round(Size._Width) + "px; height:" + (Thickness.Thickness * 4) + "px; border:none; }\";\n";
				// The thumb is 14 px taller than the track, so a margin-top of -7 px centres it
				// vertically in WebKit; the Firefox rule below uses -10 px.
				sliderStyle += "\t\t\t\tcssText += \"#[SLIDERID]::-webkit-slider-thumb { -webkit-appearance:none; appearance:none; width:" + (Thickness.Thickness * 2 + 9) + "px; height:" + (Thickness.Thickness * 4 + 14) + "px; background:#D3D3D3; border:1px solid #B2B2B2; margin-top:-7px; }\";\n";
				sliderStyle += "\t\t\t\tcssText += \"#[SLIDERID]::-moz-range-thumb { width:" + (Thickness.Thickness * 2 + 9) + "px; height:" + (Thickness.Thickness * 4 + 14) + "px; background:#D3D3D3; border:1px solid #B2B2B2; margin-top:-10px; border-radius:0px; }\";\n";
				sliderStyle += "\t\t\t\tcssText += \"#[SLIDERID]::-webkit-slider-thumb:hover { }\";\n";
				sliderStyle += "\t\t\t\tcssText += \"#[SLIDERID]::-moz-range-thumb:hover { }\";\n";
				// Firefox paints the filled part with -moz-range-progress in black, while the
				// colour gradient written into style_<Name> targets only WebKit's runnable track.
				sliderStyle += "\t\t\t\tcssText += \"#[SLIDERID]::-moz-range-progress { background-color:#000000; height:" + (Thickness.Thickness * 4) + "px }\";\n";
				sliderStyle += "\t\t\t\tcssText += \"#[SLIDERID]::-moz-range-track { background-color:#E7EAEA; height:" + (Thickness.Thickness * 4) + "px; }\";\n";
				sliderStyle += "\t\t\t\tcssText += \"#[SLIDERID]::-ms-fill-upper { background-color:#E7EAEA; }\";\n";

				// create and append style
				sliderStyle += "\t\t\t\tconst style1 = document.createElement('style');\n";
				sliderStyle += "\t\t\t\tstyle1.type = 'text/css';\n";
				// style1 carries the id style_<Name> that the ready and change handlers rewrite
				// with the current fill gradient. It is appended after the first style element, so
				// on equal specificity its rule overrides the 0% default added to cssText.
				sliderStyle += "\t\t\t\tstyle1.id = 'style_[SLIDERID]';\n";
				sliderStyle += "\t\t\t\thead.appendChild(style1);\n";
				sliderStyle += "\t\t\t\tcssText += \"#[SLIDERID]::-webkit-slider-runnable-track { background:linear-gradient(to right, #000000 0%, #000000 0%, #E7EAEA 0%, #E7EAEA 100%) }\";\n";
				// Initial fill percentage is (val - min) / (max - min) * 100. Min 0, max 200 and
				// value 50 give 25, painting the colour from 0% to 25% and grey from 25% to 100%.
				// The change handler uses the same formula but retries once after 30 ms if min or
				// max does not parse, then falls back to 0 and 100.
				sliderStyle += "\t\t\t\tvar value = ($('#[SLIDERID]').val() - $('#[SLIDERID]').attr('min')) / ($('#[SLIDERID]').attr('max') - $('#[SLIDERID]').attr('min')) * 100;\n";
				sliderStyle += "\t\t\t\t$('[id=\"style_[SLIDERID]\"]').text('#[SLIDERID]::-webkit-slider-runnable-track { background:linear-gradient(to right, " + color + " 0%, " + color + " ' + value + '%, #E7EAEA ' + value + '%, #E7EAEA 100%) }');\n";
				// The static CSS is attached only here, after every cssText addition.
				sliderStyle += "\t\t\t\tstyle.appendChild(document.createTextNode(cssText));\n";

				// replace the id by the controls name
				sliderStyle = sliderStyle.Replace("[SLIDERID]", Name.Text);
				// Replaces any [SLIDERID] text already present in result from the base or dynamic
				// expressions.
				result = result.Replace("[SLIDERID]", Name.Text);

				// Any [SLIDER_LINE_COLOR] placeholder becomes a grey fill with a border when the
				// foreground brush is transparent; otherwise it becomes the foreground colour with
				// opacity.
				if (Foreground.IsTransparentBrush)
				{
					sliderStyle = sliderStyle.Replace("[SLIDER_LINE_COLOR]", "#D3D3D3; border:1px solid #B2B2B2");
				}
				else
				{
					// replace the color of the line
					sliderStyle = sliderStyle.Replace("[SLIDER_LINE_COLOR]", Foreground.GetSelectedColorHexaWithOpacity());
				}

				// Every branch that emits sliderStyle inside a document-ready block sets this, so
				// the fallbacks at the end emit the style only when none of them did.
				bool styleAdded = false;

				{
					// Wraps the Value expression as a statement for ParseWithScreenTagCalls.
					// valueTag receives the '$'-separated tag entries, and valueTagList the list
					// later handed to VerifyHTMLScreenTags.
					string expression = string.Concat("var a = ", Value.Expression, ";");
					expression = ParentDocument.ParseWithScreenTagCalls(expression, out string valueTag, out List<string> valueTagList, false, false, true).TrimEnd('\n');
					GetTagType(Value.Expression);
					// A bound Value gets a write-back function only when AssignValueToFirstTag is
					// on; otherwise the generated object gets that flag set to false.
					if (valueExpression.LogicalExpr != null)
					{
						if (Value.AssignValueToFirstTag)
						{
							// A leading '#' marks a screen tag. The name after it is formatted,
							// and writeScriptTagExpr writes the slider's Value back through
							// WriteScreenTag.
							if (Value.Expression.StartsWith("#"))
							{
								string script = FormatScreenTag(Value.Expression.Substring(1));
								result += "\n\t\t\t$(document).ready(function() {\n";
								result += sliderStyle;
								foreach (string scriptTagFunction in scriptTags)
								{
									result += "\t\t\t" + scriptTagFunction + "();\n";
								}
								result += "\t\t\t});\n";
								result += "\n\t\t\t" + Name.Text + ".writeScriptTagExpr = function() {\n";
								result += "\t\t\t\tWriteScreenTag(GetTagFromScreenTag('" + script + "'), GetScreenTagPropertyInfo('" + script + "'), '" + Name.Text + "', 'Value');\n";
								result += "\t\t\t}\n";
								styleAdded = true;
							}
							else if (valueTag != string.Empty)
							{
								// Takes the last '$'-separated entry, of the form name;type. For
								// 'Folder/Speed;3$' the type is 3, 'Folder/Speed' is the name
								// written by WriteTag, and 'Speed' is looked up in TagManager.
								// Without a ';' followed by an integer, int.Parse throws.
								string[] tagSplit = valueTag.TrimEnd('$').Split('$');
								string tagName = tagSplit.Last();
								int valueType = int.Parse(tagName.Substring(tagName.LastIndexOf(";") + 1));
								tagName = tagName.Substring(0, tagName.LastIndexOf(";"));
								ITag tag = TagManager.GetITag(tagName.Substring(tagName.LastIndexOf("/") + 1));
								// Unknown tags and screen-type tags emit nothing here and leave
								// styleAdded unchanged.
								if (tag != null && tag.Type != EnumTagType.Screen)
								{
									result += "\n\t\t\t$(document).ready(function() {\n";
									result += sliderStyle;
									foreach (string scriptTagFunction in scriptTags)
									{
										result += "\t\t\t" + scriptTagFunction + "();\n";
									}
									result += "\t\t\t});\n";
									result += "\n\t\t\t" + Name.Text + ".writeScriptTagExpr = function() {\n";
									result += "\t\t\t\tWriteTag(\"" + tagName + "\", " + valueType + ", '" + Name.Text + "', 'Value');\n";
									result += "\t\t\t}\n";
									styleAdded = true;
								}
							}
						}
						else
						{
							// All four sections set the same AssignValueToFirstTag member on the
							// generated object, so any property with the option off sets it to
							// false for the whole slider.
							result += "\n\t\t\t" + Name.Text + ".AssignValueToFirstTag = false;\n";
						}
					}

					// Without a parsed LogicalExpr, the property is attached to this slider as its
					// container.
					if (Value.LogicalExpr == null)
					{
						Value.Container = this;
					}

					// Generates Expr_<Name>_Value only for a tag-bound, parsed Value; the Min and
					// Max functions below call it by name.
					if (valueTag != string.Empty && Value.LogicalExpr != null)
					{
						string valueExpressionCode = base.HTMLExpressions;
						// Strips the 'var a =' prefix and the trailing ';' so only the parsed
						// right-hand side remains: 'var a = expr;' yields 'expr'.
						expression = expression.Substring(expression.IndexOf('=') + 1).Trim().TrimEnd(';');
						string functionName = string.Concat("Expr_", Name.Text, "_Value");
						valueExpressionCode += "\t\t\tfunction " + functionName + "()\n\t\t\t{\n";
						// The screen-tag checks from VerifyHTMLScreenTags open the function body,
						// indented four tabs.
						valueExpressionCode += ParentDocument.VerifyHTMLScreenTags(valueTagList.ToArray(), "\t\t\t\t");

						string value = expression;
						// Float tags are formatted with the project's Decimals setting and Integer
						// tags through ParseTagIntHtml; other types keep the raw expression.
						if (GetTagType(Value.Expression) == "Float")
						{
							value = ParseTagFloatHtml(value, ProjectSettingsHandler.Decimals);
						}
						else if (GetTagType(Value.Expression) == "Integer")
						{
							value = ParseTagIntHtml(value);
						}

						// Formats the text after the first character of Value.Expression. With '#'
						// removed, it forms the GetKey lookup '<tag>;0' used in the generated else
						// branch.
						string screenTag = FormatScreenTag(Value.Expression.Substring(1));
						// The generated body skips updates while a long press is repeating, so
						// incoming tag values do not overwrite the locally stepping thumb, and it
						// returns when min or max is NaN. Value is assigned before and after
						// triggering change, which redraws the fill and copies the value into
						// oldValue. A non-numeric result updates only when ScriptTagValues holds
						// false for the key.
						valueExpressionCode += "\r\n"
							+ "                    {\r\n"
							+ "                        let $slider = $('#" + Name.Text + "');\r\n"
							+ "                        let slider = $slider[0];\r\n"
							+ "                        if (!$slider || !slider) return;\r\n"
							+ "\r\n"
							+ "                        // Only update if the mouse is released to allow for fast changes in value without overwritting \r\n"
							+ "                        if (!slider.repeatPress) {\r\n"
							+ "                            if(isNaN(slider.min) || isNaN(slider.max)) \r\n"
							+ "\t\t\t\t\t\t\t\treturn;\r\n"
							+ "\r\n"
							+ "                            if (!isNaN(" + value + ")) {\r\n"
							+ "                                slider.value = " + value + ";\r\n"
							+ "                                $slider.change();\r\n"
							+ "                                slider.value = " + value + ";\r\n"
							+ "                            } else if (ScriptTagValues[GetKey(\"" + screenTag.Replace("#", "") + ";0\")] == false) {\r\n"
							+ "                                slider.value = " + value + ";\r\n"
							+ "                                $slider.change();\r\n"
							+ "                                slider.value = " + value + ";\r\n"
							+ "                            }\r\n"
							+ "                        }\r\n"
							+ "                    }\r\n";
						// Registers the function with AddExpressionToList together with its tags,
						// encoded as '<function>$<tags>' and passed through
						// ParseAddExpressionTags.
						valueExpressionCode += "\t\t\t}\n\t\t\tAddExpressionToList('" + ParentDocument.ParseAddExpressionTags(functionName + "$" + valueTag) + "');\n";
						result += valueExpressionCode;
					}
				}

				// Slider_OnChange output sits between the Value and StepFrequency code.
				result += "\n" + Slider_OnChange();

				{
					// StepFrequency follows the same sequence as Value; its write-back function is
					// writeScriptTagStepExpr and the property name passed is 'Step'.
					string expression = string.Concat("var a = ", StepFrequency.Expression, ";");
					expression = ParentDocument.ParseWithScreenTagCalls(expression, out string stepTag, out List<string> stepTagList, false, false, true).TrimEnd('\n');
					GetTagType(StepFrequency.Expression);
					if (stepFrequency.LogicalExpr != null)
					{
						if (StepFrequency.AssignValueToFirstTag)
						{
							if (StepFrequency.Expression.StartsWith("#"))
							{
								string step = FormatScreenTag(StepFrequency.Expression.Substring(1));
								result += "\n\t\t\t$(document).ready(function() {\n";
								result += sliderStyle;
								foreach (string scriptTagFunction in scriptTags)
								{
									result += "\t\t\t" + scriptTagFunction + "();\n";
								}
								result += "\t\t\t});\n";
								result += "\n\t\t\t" + Name.Text + ".writeScriptTagStepExpr = function() {\n";
								result += "\t\t\t\tWriteScreenTag(GetTagFromScreenTag('" + step + "'), GetScreenTagPropertyInfo('" + step + "'), '" + Name.Text + "', 'Step');\n";
								result += "\t\t\t}\n";
								styleAdded = true;
							}
							else if (stepTag != string.Empty)
							{
								// Same name;type decoding as for Value; the local named valueTag
								// here holds the step tag's name.
								string[] tagSplit = stepTag.TrimEnd('$').Split('$');
								string valueTag = tagSplit.Last();
								int valueType = int.Parse(valueTag.Substring(valueTag.LastIndexOf(";") + 1));
								valueTag = valueTag.Substring(0, valueTag.LastIndexOf(";"));
								ITag tag = TagManager.GetITag(valueTag.Substring(valueTag.LastIndexOf("/") + 1));
								if (tag != null && tag.Type != EnumTagType.Screen)
								{
									result += "\n\t\t\t$(document).ready(function() {\n";
									result += sliderStyle;
									foreach (string scriptTagFunction in scriptTags)
									{
										result += "\t\t\t" + scriptTagFunction + "();\n";
									}
									result += "\t\t\t});\n";
									result += "\n\t\t\t" + Name.Text + ".writeScriptTagStepExpr = function() {\n";
									result += "\t\t\t\tWriteTag(\"" + valueTag + "\", " + valueType + ", '" + Name.Text + "', 'Step');\n";
									result += "\t\t\t}\n";
									styleAdded = true;
								}
							}
						}
						else
						{
							result += "\n\t\t\t" + Name.Text + ".AssignValueToFirstTag = false;\n";
						}
					}

					if (StepFrequency.LogicalExpr == null)
					{
						StepFrequency.Container = this;
					}

					// Only this function sets data-step. Without it, the input handler uses a step
					// of 1.
					if (stepTag != string.Empty && StepFrequency.LogicalExpr != null)
					{
						string stepExpressionCode = base.HTMLExpressions;
						string indent = "";
						expression = expression.Substring(expression.IndexOf('=') + 1).Trim().TrimEnd(';');
						string functionName = string.Concat("Expr_", Name.Text, "_Step");
						stepExpressionCode += "\t\t\tfunction " + functionName + "()\n\t\t\t{\n";
						stepExpressionCode += ParentDocument.VerifyHTMLScreenTags(stepTagList.ToArray(), "\t\t\t\t");
						// The DOM writes below get one more tab when stepTagList is non-empty.
						if (stepTagList.Count > 0)
						{
							indent = "\t";
						}

						string step = expression;
						if (GetTagType(StepFrequency.Expression) == "Float")
						{
							step = ParseTagFloatHtml(step, ProjectSettingsHandler.Decimals);
						}
						else if (GetTagType(StepFrequency.Expression) == "Integer")
						{
							step = ParseTagIntHtml(step);
						}

						// Writes the DOM step property and the 'data-step' attribute, which the
						// input handler reads for the click and long-press step size.
						stepExpressionCode += indent + "\t\t\t\tdocument.getElementById('" + Name.Text + "').step = " + step + ";\n";
						stepExpressionCode += indent + "\t\t\t\tdocument.getElementById('" + Name.Text + "').setAttribute('data-step', " + step + ");\n";
						stepExpressionCode += "\t\t\t}\n\t\t\tAddExpressionToList('" + ParentDocument.ParseAddExpressionTags(functionName + "$" + stepTag) + "');\n";
						result += stepExpressionCode;
					}
				}

				{
					// Minimum follows the same sequence, with writeScriptTagMinExpr and the
					// property name 'Min'.
					string expression = string.Concat("var a = ", Minimum.Expression, ";");
					expression = ParentDocument.ParseWithScreenTagCalls(expression, out string minTag, out List<string> minTagList, false, false, true).TrimEnd('\n');
					GetTagType(Minimum.Expression);
					if (minimum.LogicalExpr != null)
					{
						if (Minimum.AssignValueToFirstTag)
						{
							if (Minimum.Expression.StartsWith("#"))
							{
								string min = FormatScreenTag(Minimum.Expression.Substring(1));
								result += "\n\t\t\t$(document).ready(function() {\n";
								result += sliderStyle;
								foreach (string scriptTagFunction in scriptTags)
								{
									result += "\t\t\t" + scriptTagFunction + "();\n";
								}
								result += "\t\t\t});\n";
								result += "\n\t\t\t" + Name.Text + ".writeScriptTagMinExpr = function() {\n";
								result += "\t\t\t\tWriteScreenTag(GetTagFromScreenTag('" + min + "'), GetScreenTagPropertyInfo('" + min + "'), '" + Name.Text + "', 'Min');\n";
								result += "\t\t\t}\n";
								styleAdded = true;
							}
							else if (minTag != string.Empty)
							{
								// Same name;type decoding as above, applied to the minimum's tag
								// entry.
								string[] tagSplit = minTag.TrimEnd('$').Split('$');
								string valueTag = tagSplit.Last();
								int valueType = int.Parse(valueTag.Substring(valueTag.LastIndexOf(";") + 1));
								valueTag = valueTag.Substring(0, valueTag.LastIndexOf(";"));
								ITag tag = TagManager.GetITag(valueTag.Substring(valueTag.LastIndexOf("/") + 1));
								if (tag != null && tag.Type != EnumTagType.Screen)
								{
									result += "\n\t\t\t$(document).ready(function() {\n";
									result += sliderStyle;
									foreach (string scriptTagFunction in scriptTags)
									{
										result += "\t\t\t" + scriptTagFunction + "();\n";
									}
									result += "\t\t\t});\n";
									result += "\n\t\t\t" + Name.Text + ".writeScriptTagMinExpr = function() {\n";
									result += "\t\t\t\tWriteTag(\"" + valueTag + "\", " + valueType + ", '" + Name.Text + "', 'Min');\n";
									result += "\t\t\t}\n";
									styleAdded = true;
								}
							}
						}
						else
						{
							result += "\n\t\t\t" + Name.Text + ".AssignValueToFirstTag = false;\n";
						}
					}

					if (Minimum.LogicalExpr == null)
					{
						Minimum.Container = this;
					}

					// Expr_<Name>_Min sets the input's min and then calls Expr_<Name>_Value, so
					// the value is re-applied and the fill recomputed against the new bound. For
					// example, with max 100 and value 75, moving min from 0 to 50 changes the fill
					// from 75% to 50%.
					if (minTag != string.Empty && Minimum.LogicalExpr != null)
					{
						string minExpressionCode = base.HTMLExpressions;
						string indent = "";
						expression = expression.Substring(expression.IndexOf('=') + 1).Trim().TrimEnd(';');
						string functionName = string.Concat("Expr_", Name.Text, "_Min");
						minExpressionCode += "\t\t\tfunction " + functionName + "()\n\t\t\t{\n";
						minExpressionCode += ParentDocument.VerifyHTMLScreenTags(minTagList.ToArray(), "\t\t\t\t");
						if (minTagList.Count > 0)
						{
							indent = "\t";
						}

						string min = expression;
						if (GetTagType(Minimum.Expression) == "Float")
						{
							min = ParseTagFloatHtml(min, ProjectSettingsHandler.Decimals);
						}
						else if (GetTagType(Minimum.Expression) == "Integer")
						{
							min = ParseTagIntHtml(min);
						}

						minExpressionCode += "\t\t\t\t{\n";
						minExpressionCode += indent + "\t\t\t\tdocument.getElementById('" + Name.Text + "').min = " + min + ";\n";
						minExpressionCode += indent + "\t\t\t\tExpr_" + Name.Text + "_Value();\n";
						minExpressionCode += "\t\t\t\t}\n";
						minExpressionCode += "\t\t\t}\n\t\t\tAddExpressionToList('" + ParentDocument.ParseAddExpressionTags(functionName + "$" + minTag) + "');\n";
						result += minExpressionCode;
					}
				}

				{
					// Maximum follows the same sequence, with writeScriptTagMaxExpr and the
					// property name 'Max'.
					string expression = string.Concat("var a = ", Maximum.Expression, ";");
					expression = ParentDocument.ParseWithScreenTagCalls(expression, out string maxTag, out List<string> maxTagList, false, false, true).TrimEnd('\n');
					GetTagType(Maximum.Expression);
					if (maximum.LogicalExpr != null)
					{
						if (Maximum.AssignValueToFirstTag)
						{
							if (Maximum.Expression.StartsWith("#"))
							{
								string max = FormatScreenTag(Maximum.Expression.Substring(1));
								result += "\n\t\t\t$(document).ready(function() {\n";
								result += sliderStyle;
								foreach (string scriptTagFunction in scriptTags)
								{
									result += "\t\t\t" + scriptTagFunction + "();\n";
								}
								result += "\t\t\t});\n";
								result += "\n\t\t\t" + Name.Text + ".writeScriptTagMaxExpr = function() {\n";
								result += "\t\t\t\tWriteScreenTag(GetTagFromScreenTag('" + max + "'), GetScreenTagPropertyInfo('" + max + "'), '" + Name.Text + "', 'Max');\n";
								result += "\t\t\t}\n";
								styleAdded = true;
							}
							else if (maxTag != string.Empty)
							{
								// Same name;type decoding as above, applied to the maximum's tag
								// entry.
								string[] tagSplit = maxTag.TrimEnd('$').Split('$');
								string valueTag = tagSplit.Last();
								int valueType = int.Parse(valueTag.Substring(valueTag.LastIndexOf(";") + 1));
								valueTag = valueTag.Substring(0, valueTag.LastIndexOf(";"));
								ITag tag = TagManager.GetITag(valueTag.Substring(valueTag.LastIndexOf("/") + 1));
								if (tag != null && tag.Type != EnumTagType.Screen)
								{
									result += "\n\t\t\t$(document).ready(function() {\n";
									result += sliderStyle;
									foreach (string scriptTagFunction in scriptTags)
									{
										result += "\t\t\t" + scriptTagFunction + "();\n";
									}
									result += "\t\t\t});\n";
									result += "\n\t\t\t" + Name.Text + ".writeScriptTagMaxExpr = function() {\n";
									result += "\t\t\t\tWriteTag(\"" + valueTag + "\", " + valueType + ", '" + Name.Text + "', 'Max');\n";
									result += "\t\t\t}\n";
									styleAdded = true;
								}
							}
						}
						else
						{
							result += "\n\t\t\t" + Name.Text + ".AssignValueToFirstTag = false;\n";
						}
					}

					if (Maximum.LogicalExpr == null)
					{
						Maximum.Container = this;
					}

					// Mirrors the Min function: it sets max, then reruns Expr_<Name>_Value. With
					// min 0 and value 50, raising max from 100 to 200 drops the fill from 50% to
					// 25%.
					if (maxTag != string.Empty && Maximum.LogicalExpr != null)
					{
						string maxExpressionCode = base.HTMLExpressions;
						string indent = "";
						expression = expression.Substring(expression.IndexOf('=') + 1).Trim().TrimEnd(';');
						string functionName = string.Concat("Expr_", Name.Text, "_Max");
						maxExpressionCode += "\t\t\tfunction " + functionName + "()\n\t\t\t{\n";
						maxExpressionCode += ParentDocument.VerifyHTMLScreenTags(maxTagList.ToArray(), "\t\t\t\t");
						if (maxTagList.Count > 0)
						{
							indent = "\t";
						}

						string max = expression;
						if (GetTagType(Maximum.Expression) == "Float")
						{
							max = ParseTagFloatHtml(max, ProjectSettingsHandler.Decimals);
						}
						else if (GetTagType(Maximum.Expression) == "Integer")
						{
							max = ParseTagIntHtml(max);
						}

						maxExpressionCode += "\t\t\t\t{\n";
						maxExpressionCode += indent + "\t\t\t\tdocument.getElementById('" + Name.Text + "').max = " + max + ";\n";
						maxExpressionCode += indent + "\t\t\t\tExpr_" + Name.Text + "_Value();\n";
						maxExpressionCode += "\t\t\t\t}\n";
						maxExpressionCode += "\t\t\t}\n\t\t\tAddExpressionToList('" + ParentDocument.ParseAddExpressionTags(functionName + "$" + maxTag) + "');\n";
						result += maxExpressionCode;
					}
				}

				//Tooltip
				if (LanguageHelper.IsLanguageEnabled && !string.IsNullOrEmpty(Tooltip.Expression))
				{
					// For a language-enabled tooltip, a missing LogicalExpr is built from the
					// expression first, so the checks below can see it.
					if (Tooltip.LogicalExpr == null)
					{
						Tooltip.UpdateLanguageExpression(Tooltip.Expression);
					}

					if (Tooltip.LogicalExpr != null)
					{
						// A tag-bound tooltip appends HTMLToolTipCode and leaves styleAdded
						// unchanged. A plain translated tooltip emits the style, the language code
						// and the script-tag calls in one ready block.
						if (Tooltip.LogicalExpr.HasTagExpression)
						{
							result += HTMLToolTipCode;
						}
						else if (!string.IsNullOrEmpty(HTMLLanguageCode))
						{
							result += "\n\t\t\t$(document).ready(function() {\n";
							result += sliderStyle;
							result += HTMLLanguageCode;
							foreach (string scriptTagFunction in scriptTags)
							{
								result += "\t\t\t" + scriptTagFunction + "();\n";
							}
							result += "\t\t\t});\n";
							styleAdded = true;
						}
					}
				}

				// Fallback when no branch emitted the style: the collected Background and
				// Foreground functions still need a ready block to run in.
				if (!styleAdded && scriptTags.Count > 0)
				{
					result += "\n\t\t\t$(document).ready(function() {\n";
					result += sliderStyle;
					foreach (string scriptTagFunction in scriptTags)
					{
						result += "\t\t\t" + scriptTagFunction + "();\n";
					}
					result += "\t\t\t});\n";
				}

				// This block does not depend on the one above, so a ready block holding only the
				// style is appended whenever no property or tooltip branch set styleAdded.
				if (!styleAdded)
				{
					result += "\n\t\t\t$(document).ready(function() {\n";
					result += sliderStyle;
					result += "});\n";
				}

				return result;
			}
		}
	}
}
