/*
 * Generates the browser-side JavaScript for a check box bound to a tag and appends it to the
 * script text from the base class. The getter first resolves the tag name the box writes to. It
 * then emits three parts: flags that let a click be replayed as a mouse-up, a `_Checked` callback
 * that runs after the e-signature step, and a `writeCheckedTag` function that writes "1", "0" or
 * "-1" to the tag. A click handler added on document ready sends clicks through the signature
 * window when one is required. That window is handed the callback's name, and the callback ends by
 * calling `writeCheckedTag`.
 */
using Kernel;
using Kernel.Tag;
using System;
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using Graphics.Objects.Properties;
using System.Web;
using System.Linq;

namespace Graphics.Objects
{
    public partial class GCheckBox : AbstractGObjectWithActionRotatable, ICloneable, Graphics.Objects.Properties.INumberOfDecimals, Kernel.Tag.IEventHandler, Graphics.Objects.Properties.IScriptSetText
    {
        #region HTML
        /// <summary>
        /// Browsable(false) keeps this generated script text out of property grids.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public override string HTMLLogics
        {
            get
            {
                // The name is used as the HTML element id and as the prefix of every emitted
                // JavaScript identifier, so it must form valid JavaScript names for the script to
                // parse.
                var currentObjectName = Name.Text;
                // The base script comes first; this getter only appends to it.
                string retVal = base.HTMLLogics;

                // Each of these holds the formatted screen-tag name for one write site and is set
                // only when the tag name starts with '#'.
                string tagFromScreenTag = default(string);
                string tagFromScreenTag1 = default(string);
                string tagFromScreenTag2 = default(string);
                string tagFromScreenTag3 = default(string);
                string tagFromScreenTag4 = default(string);
                string tagFromScreenTag5 = default(string);
                string tagFromScreenTag6 = default(string);
                string tagFromScreenTag7 = default(string);
                string tagFromScreenTag8 = default(string);
                string tagFromScreenTag9 = default(string);

                // With no expression the tag name is empty, and that empty name is still emitted
                // into every write call.
                string tagName = expressionTag == null ? "" : expressionTag.Expression;
                // When the expression resolves to a real, non-dummy runtime tag, the tag's
                // registered name replaces the expression text; otherwise the raw expression is
                // kept as it is, including any leading '#'.
                var tag = TagManager.GetRuntimeTagFromTagName(tagName) as ITag;
                if (tag != null && !TagManager.IsDummyTag(tag))
                {
                    tagName = tag.Name.ValueString;
                    // Only the part after the last '/' is kept, so a name like a/b/c becomes c.
                    if (tagName.Contains('/'))
                        tagName = tagName.Substring(tagName.LastIndexOf('/') + 1);
                }

                // Three globals are emitted per box. `_Checked` reads and then clears the two
                // Force flags. `ForcingEvent` is true only while a replayed mouse-up is being
                // dispatched.
                retVal += $"\tvar {Name.Text}_ForcingEvent = false, {Name.Text}_ForceMouseUp = false, {Name.Text}_ForceMouseRightUp = false;\n";

                //first text for function body
                retVal += $"\tfunction {Name.Text}_Checked(esignValid)\n\t{{\n";

                //--- ESIGNATURE ---
                retVal += $"\t\tif (esignValid === false) return;\n";

                // The replay is queued with `setTimeout` 0, so it runs only after `_Checked` and
                // its tag write have returned. jQuery's trigger dispatches synchronously, so
                // `ForcingEvent` is true exactly while that event's handlers run. `which: 1` is
                // the left button.
                retVal += $"\t\tif ({Name.Text}_ForceMouseUp) {{\n";
                retVal += $"\t\t\tsetTimeout(function () {{ ";
                retVal += $"\t\t\t\t{Name.Text}_ForcingEvent = true;";
                retVal += $"\t\t\t\t$('#{Name.Text}').trigger({{ type: 'mouseup', which: 1 }});";
                retVal += $"\t\t\t\t{Name.Text}_ForcingEvent = false;";
                retVal += $"\t\t\t}}, 0);\n\t\t}}\n";
                // The same replay for the right button, which jQuery reports as `which: 3`.
                retVal += $"\t\tif ({Name.Text}_ForceMouseRightUp) {{\n";
                retVal += $"\t\t\tsetTimeout(function () {{ ";
                retVal += $"\t\t\t\t{Name.Text}_ForcingEvent = true;";
                retVal += $"\t\t\t\t$('#{Name.Text}').trigger({{ type: 'mouseup', which: 3 }});";
                retVal += $"\t\t\t\t{Name.Text}_ForcingEvent = false;";
                retVal += $"\t\t\t}}, 0);\n\t\t}}\n";
                // Both flags are cleared at once, before the queued replays run, so each request
                // is replayed a single time.
                retVal += $"\t\t{Name.Text}_ForceMouseUp = {Name.Text}_ForceMouseRightUp = false;\n";
                // The signed click was cancelled, so the two-state box is toggled here before the
                // write reads its checked state.
                if (!IsThreeState.Value && Esign.HasEsign)
                    retVal += $"\t\t$('#{currentObjectName}').prop('checked', !$('#{currentObjectName}').is(':checked'));\n";
                // It is called without an argument, so `writeCheckedTag` works out the value
                // itself. A three-state box takes the next state in its cycle; a two-state box
                // uses the element's current checked state.
                retVal += $"\t\t{currentObjectName}.writeCheckedTag();\n";
                retVal += $"\t}}\n\n";

                //define status handling methods for this objects state
                var currObjName = $"state{currentObjectName}";
                // The function is stored on the object named by the element id. Passing an
                // argument sets the state directly instead of deriving it.
                retVal += $"\t{currentObjectName}.writeCheckedTag = function(checked) {{\n";
                // This var is a local of `writeCheckedTag`, even though the emitted indentation
                // shows it one level out.
                retVal += $"\tvar {currObjName} = document.getElementById(\"{currentObjectName}\");\n";

                // Three-state boxes keep their state in a `status` string rather than in the
                // element, because a checkbox's checked flag alone cannot hold three values.
                if (IsThreeState.Value)
                {
                    retVal += $"\t\tif (checked == undefined)\n";
                    retVal += $"\t\t{{\n";
                    // With no argument, each call moves the status one step. Indeterminate goes to
                    // UnChecked and writes "0", UnChecked goes to Checked and writes "1", and
                    // Checked goes to Indeterminate and writes "-1". The branches form an
                    // if/else-if chain, so only one step runs per call.
                    retVal += $"\t\t\tif ({currentObjectName}.status == \"Indeterminate\")\n";
                    retVal += $"\t\t\t{{\n";
                    retVal += $"\t\t\t\t{currentObjectName}.status = \"UnChecked\";\n";
                    retVal += $"\t\t\t\t{currObjName}.checked = false;\n";
                    retVal += $"\t\t\t\t{currObjName}.indeterminate = false;\n";
                    retVal += $"\t\t\t\t$('#{currentObjectName}').attr('checked', false);\n";
                    // A name such as "#X" takes the screen-tag path: the '#' is dropped,
                    // FormatScreenTag formats the rest, and GetTagFromScreenTag resolves it at run
                    // time. Any other name, including an empty one, goes straight to
                    // DirectWriteTag.
                    if (tagName.StartsWith("#"))
                    {
                        tagFromScreenTag = FormatScreenTag(tagName.Substring(1));
                        retVal += $"\t\t\t\tDirectWriteScreenTag(GetTagFromScreenTag('{tagFromScreenTag}'),0,\"0\");\n";
                    }
                    else
                    {
                        retVal += $"\t\t\t\tDirectWriteTag(\"{tagName}\",0,'0');\n";
                    }
                    retVal += $"\t\t\t}}\n";

                    retVal += $"\t\t\telse if({currentObjectName}.status == \"UnChecked\")\n";
                    retVal += $"\t\t\t{{\n";
                    retVal += $"\t\t\t\t{currentObjectName}.status = \"Checked\";\n";
                    retVal += $"\t\t\t\t{currObjName}.checked = true;\n";
                    retVal += $"\t\t\t\t{currObjName}.indeterminate = false;\n";
                    retVal += $"\t\t\t\t$('#{currentObjectName}').attr('checked', true);\n";
                    if (tagName.StartsWith("#"))
                    {
                        tagFromScreenTag1 = FormatScreenTag(tagName.Substring(1));
                        retVal += $"\t\t\t\tDirectWriteScreenTag(GetTagFromScreenTag('{tagFromScreenTag1}'),0,\"1\");\n";
                    }
                    else
                    {
                        retVal += $"\t\t\t\tDirectWriteTag(\"{tagName}\", 0, '1');\n";
                    }
                    retVal += $"\t\t\t}}\n";

                    // Moving to Indeterminate clears checked and sets the DOM indeterminate flag,
                    // since a checkbox shows the dash only through that property.
                    retVal += $"\t\t\telse if({currentObjectName}.status == \"Checked\")\n";
                    retVal += $"\t\t\t{{\n";
                    retVal += $"\t\t\t\t{currentObjectName}.status = \"Indeterminate\";\n";
                    retVal += $"\t\t\t\t{currObjName}.checked = false;\n";
                    retVal += $"\t\t\t\t{currObjName}.indeterminate = true;\n";
                    retVal += $"\t\t\t\t$('#{currentObjectName}').attr('checked', false);\n";
                    // Only this transition sets the element's value, to 1.
                    retVal += $"\t\t\t\tdocument.getElementById('{currentObjectName}').value = 1;\n";
                    if (tagName.StartsWith("#"))
                    {
                        tagFromScreenTag2 = FormatScreenTag(tagName.Substring(1));
                        retVal += $"\t\t\t\tDirectWriteScreenTag(GetTagFromScreenTag('{tagFromScreenTag2}'),0,\"-1\");\n";
                    }
                    else
                    {
                        retVal += $"\t\t\t\tDirectWriteTag(\"{tagName}\",0,'-1');\n";
                    }
                    retVal += $"\t\t\t}}\n";
                    retVal += $"\t\t}}\n";

                    // With an argument, the string 'indeterminate' selects "-1", any other truthy
                    // value "1", and anything falsy "0". Only the status and the tag change here.
                    // The element's checked and indeterminate properties are left as they were.
                    retVal += $"\t\telse\n";
                    retVal += $"\t\t{{\n";
                    retVal += $"\t\t\tif (checked == 'indeterminate')\n";
                    retVal += $"\t\t\t{{\n";
                    retVal += $"\t\t\t\t{currentObjectName}.status = \"Indeterminate\";\n";
                    if (tagName.StartsWith("#"))
                    {
                        tagFromScreenTag3 = FormatScreenTag(tagName.Substring(1));
                        retVal += $"\t\t\t\tDirectWriteScreenTag(GetTagFromScreenTag('{tagFromScreenTag3}'),0,\"-1\");\n";
                    }
                    else
                    {
                        retVal += $"\t\t\t\tDirectWriteTag(\"{tagName}\",0,\"-1\");\n";
                    }
                    retVal += $"\t\t\t}}\n";
                    retVal += $"\t\t\telse if (checked)\n";
                    retVal += $"\t\t\t{{\n";
                    retVal += $"\t\t\t\t{currentObjectName}.status = \"Checked\";\n";
                    if (tagName.StartsWith("#"))
                    {
                        tagFromScreenTag4 = FormatScreenTag(tagName.Substring(1));
                        retVal += $"\t\t\t\tDirectWriteScreenTag(GetTagFromScreenTag('{tagFromScreenTag4}'),0,\"1\");\n";
                    }
                    else
                    {
                        retVal += $"\t\t\t\tDirectWriteTag(\"{tagName}\",0,\"1\");\n";
                    }
                    retVal += $"\t\t\t}}\n";
                    retVal += $"\t\t\telse\n";
                    retVal += $"\t\t\t{{\n";
                    retVal += $"\t\t\t\t{currentObjectName}.status = \"UnChecked\";\n";
                    if (tagName.StartsWith("#"))
                    {
                        tagFromScreenTag5 = FormatScreenTag(tagName.Substring(1));
                        retVal += $"\t\t\t\tDirectWriteScreenTag(GetTagFromScreenTag('{tagFromScreenTag5}'),0,\"0\");\n";
                    }
                    else
                    {
                        retVal += $"\t\t\t\tDirectWriteTag(\"{tagName}\",0,\"0\");\n";
                    }
                    retVal += $"\t\t\t}}\n";
                    retVal += $"\t\t}}\n";
                    retVal += $"\t}}\n";
                    // The initial status is set once, when the script loads, so the first call
                    // without an argument moves the box to Checked and writes "1".
                    retVal += $"\t{currentObjectName}.status = \"UnChecked\";\n";
                }
                else
                {
                    // For two-state boxes, a call without an argument reads the live checked
                    // property. The attr call copies it into the markup attribute, and then "1" or
                    // "0" is written.
                    retVal += $"\t\tif (checked == undefined)\n";
                    retVal += $"\t\t{{\n";
                    retVal += $"\t\t\tif ($('#{currentObjectName}').is(':checked'))\n";
                    retVal += $"\t\t\t{{\n";
                    retVal += $"\t\t\t\t$('#{currentObjectName}').attr('checked', true);\n";
                    if (tagName.StartsWith("#"))
                    {
                        tagFromScreenTag6 = FormatScreenTag(tagName.Substring(1));
                        retVal += $"\t\t\t\tDirectWriteScreenTag(GetTagFromScreenTag('{tagFromScreenTag6}'), 0, \"1\");\n";
                    }
                    else
                    {
                        retVal += $"\t\t\t\tDirectWriteTag(\"{tagName}\", 0, \"1\");\n";
                    }
                    retVal += $"\t\t\t}}\n";
                    retVal += $"\t\t\telse\n";
                    retVal += $"\t\t\t{{\n";
                    retVal += $"\t\t\t\t$('#{currentObjectName}').attr('checked', false);\n";
                    if (tagName.StartsWith("#"))
                    {
                        tagFromScreenTag7 = FormatScreenTag(tagName.Substring(1));
                        retVal += $"\t\t\t\tDirectWriteScreenTag(GetTagFromScreenTag('{tagFromScreenTag7}'), 0, \"0\");\n";
                    }
                    else
                    {
                        retVal += $"\t\t\t\tDirectWriteTag(\"{tagName}\", 0, \"0\");\n";
                    }
                    retVal += $"\t\t\t}}\n";
                    retVal += $"\t\t}}\n";

                    // An explicit argument decides the value by truthiness alone and leaves the
                    // element untouched. For example, `writeCheckedTag(0)` writes "0" even if the
                    // box is shown checked.
                    retVal += $"\t\telse\n";
                    retVal += $"\t\t{{\n";
                    retVal += $"\t\t\tif (checked)\n";
                    retVal += $"\t\t\t{{\n";
                    if (tagName.StartsWith("#"))
                    {
                        tagFromScreenTag8 = FormatScreenTag(tagName.Substring(1));
                        retVal += $"\t\t\t\tDirectWriteScreenTag(GetTagFromScreenTag('{tagFromScreenTag8}'), 0, \"1\");\n";
                    }
                    else
                    {
                        retVal += $"\t\t\t\tDirectWriteTag(\"{tagName}\", 0, \"1\");\n";
                    }
                    retVal += $"\t\t\t}}\n";
                    retVal += $"\t\t\telse\n";
                    retVal += $"\t\t\t{{\n";
                    if (tagName.StartsWith("#"))
                    {
                        tagFromScreenTag9 = FormatScreenTag(tagName.Substring(1));
                        retVal += $"\t\t\t\tDirectWriteScreenTag(GetTagFromScreenTag('{tagFromScreenTag9}'), 0, \"0\");\n";
                    }
                    else
                    {
                        retVal += $"\t\t\t\tDirectWriteTag(\"{tagName}\", 0, \"0\");\n";
                    }
                    retVal += $"\t\t\t}}\n";
                    retVal += $"\t\t}}\n";
                    retVal += $"\t}}\n";
                }

                //second text for jquery tag
                retVal += $"\t$(document).ready(function()\n\t{{\n";
                // Without an e-signature, the emitted handler is empty and the browser's normal
                // click toggle goes ahead.
                retVal += $"\t\t$('#{currentObjectName}').click(function(){{\n";

                //--- ESIGNATURE ---
                if (Esign.HasEsign)
                {
                    // The window receives the parent name, the element id and the name of the
                    // `_Checked` callback as a string. `_Checked` stops only on an explicit false,
                    // because `===` lets undefined through.
                    retVal += $"\t\t\tShowEsignWindow('{ParentName}','{currentObjectName}', '{currentObjectName}_Checked');\n";
                    // Returning false from a jQuery handler prevents the default action and stops
                    // propagation, so the box does not toggle on the click itself. For a two-state
                    // box, `_Checked` toggles it once the signature has been given.
                    retVal += $"\t\t\treturn false;\n";
                }

                // Closes the click handler and the document-ready callback.
                retVal += $"\t\t}});\n\t}});\n";

                // The result is the base script followed by the flags, `_Checked`,
                // `writeCheckedTag`, the initial status for three-state boxes, and the ready
                // handler, in that order.
                return retVal;
            }
        }
        #endregion
    }
}
