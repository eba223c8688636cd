/*
 * Builds the JavaScript that the grid control puts into a generated HTML page, and checks the
 * control's properties. The script sets the tooltip, binds the data source when the page loads,
 * handles cell edits and moves through depths. Every snippet calls a client-side object named
 * after the control, and every selector targets ids made of the prefix div, tbl or control plus
 * that name. The edit and Enter-key handlers first store the edited input in currentCell. They
 * then call the generated Name_CellChange function directly, or, when an e-sign is configured,
 * pass its name to ShowEsignWindow. The reload code rebinds or refreshes the grid, and the
 * validation runs every property validator.
 */
using Graphics.Objects.Properties;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.Tag;
using System;
using System.Collections.Generic;

namespace Graphics.Objects
{
    public partial class GMatrixGrid : AbstractObjectWithItems, ICloneable, IEventHandler, INumberOfDecimals
    {

        #region  Properties

        /// <summary>
        /// Gets the HTML language code.
        /// </summary>
        /// <value>The HTML language code.</value>
        public override string HTMLLanguageCode
        {
            get
            {
                // The element id is the tooltip prefix joined to the control name, and
                // LanguageHelper turns the tooltip expression into the script value; no trailing
                // newline is added here.
                return "\t\t\t\tdocument.getElementById('" + this.HTMLToolTipPrefix + this.Name.Text + "').title = " + LanguageHelper.GetHtmlLanguegeValue(this.Tooltip.Expression, true);
            }
        }

        /// <summary>
        /// Gets the HTML logics.
        /// </summary>
        /// <value>The HTML logics.</value>
        public override string HTMLLogics
        {
            get
            {
                string str = "";

                // Logic
                str += base.HTMLLogics;

                string holder = this.Name.Text;
                // Names the generated column-update function; for a control named Grid1 this gives
                // Expr_Grid1_Text.
                string holder2 = "Expr_" + holder + "_Text";

                // Loaded function executed after full page is loaded
                str += "\t\t\t$(window).load(function(){\n";

                // A bound grid resolves its tag at runtime: every leading '#' is trimmed and one
                // '#' is appended, so "#Pump" becomes GetTagFromScreenTag('Pump#').
                if (this.hasTagBinding) // Is dynamic
                {
                    str += "\t\t\t\t" + this.Name.Text + ".ChangeDataSource(" + ("GetTagFromScreenTag('" + DataSource.Tag.TrimStart('#') + "#')") + ");\n";
                }
                else
                {
                    // An unbound grid gets the tag as a string literal with every leading '@'
                    // removed, so "@Line1" becomes 'Line1'.
                    string arg = "'" + DataSource.Tag.TrimStart('@') + "'";
                    str += "\t\t\t\t" + this.Name.Text + ".ChangeDataSource(" + arg + ");\n";
                }

                //1 - Update Depths
                str += "\t\t\t\t" + this.Name.Text + ".UpdateDivControl();\n";
                str += "\t\t\t});\n";

                //2 - Column value update
                str += "\t\t\tfunction " + holder2 + "(lineCol){\n";
                // The argument is a "line/col" string; "3/5" gives line "3" and col "5", and
                // UpdateColumnValue receives them column first.
                str += "\t\t\t\tvar splitted = lineCol.split('/');\n";
                str += "\t\t\t\tvar line = splitted[0];\n";
                str += "\t\t\t\tvar col = splitted[1];\n";
                str += "\t\t\t\t" + holder + ".UpdateColumnValue(col, line);\n";
                str += "\t\t\t}\n";

                //3 - Cell change
                str += "\t\t\t$('#div" + holder + "').on('change', '#tbl" + holder + " > tbody > tr > td > div > input', function(e)\n";
                str += "\t\t\t{\n";
                // The cell is stored on the grid object because Name_CellChange reads it instead
                // of taking it as an argument, possibly after the e-sign window has been shown.
                str += "\t\t\t\t" + holder + ".currentCell = this;\n";

                // Esign section - change
                if (this.Esign.HasEsign)
                {
                    // The callback's name is passed as a string instead of the function being
                    // called here, so the write happens only through whatever ShowEsignWindow does
                    // with it.
                    str += "\t\t\t\tShowEsignWindow('" + this.ParentName + "','" + holder + "', '" + holder + "_CellChange');\n";
                }
                else
                {
                    str += "\t\t\t\t" + holder + "_CellChange(true);\n";
                }

                str += "\t\t\t});\n";

                // With canWrite true, the input's value is written to the tag held in the td's
                // 'tag' attribute, found two levels up from the input. That attribute is split on
                // ';' into the two DirectWriteTag arguments, and SelectedValueTag, when set,
                // receives the same value. With canWrite false, the input is reset from
                // ScriptTagValues. Both paths clear currentCell.
                str += "\n\t\t\tfunction " + holder + "_CellChange(canWrite) {\n";
                str += "\t\t\t\tvar cell = " + holder + ".currentCell;\n";
                str += "\t\t\t\tvar tag = cell.parentNode.parentNode.getAttribute('tag');\n";
                str += "\t\t\t\tif(canWrite) {\n";
                str += "\t\t\t\t\t" + holder + ".set_SelectedValue($(cell).val());\n";
                str += "\t\t\t\t\tvar tagAttr = tag.split(';');\n";
                str += "\t\t\t\t\tDirectWriteTag(tagAttr[0], tagAttr[1], cell.value);\n";
                str += "\t\t\t\t\tif(" + this.Name.Text + ".SelectedValueTag != '' && " + this.Name.Text + ".SelectedValueTag != undefined) {\n";
                str += "\t\t\t\t\t\tvar selValueTagAttr = " + this.Name.Text + ".SelectedValueTag.split(';');\n";
                str += "\t\t\t\t\t\tDirectWriteTag(selValueTagAttr[0], selValueTagAttr[1], cell.value);\n";
                str += "\t\t\t\t\t}\n";
                str += "\t\t\t\t}\n";
                str += "\t\t\t\telse {\n";
                str += "\t\t\t\t\tcell.value = ScriptTagValues[GetKey(tag)];\n";
                str += "\t\t\t\t}\n";
                str += "\t\t\t\t" + holder + ".currentCell = undefined\n";
                str += "\t\t\t}\n";

                //4 - Set Events
                str += "\n\t\t\t$('#div" + this.Name.Text + "').on('keypress', '#tbl" + this.Name.Text + " > tbody > tr > td > div > input', function(e)\n";
                str += "\t\t\t{\n";
                str += "\t\t\t\tif (e.keyCode == 13) {\n";
                str += "\t\t\t\t" + holder + ".currentCell = this;\n";

                // Esign section - keypress
                if (this.Esign.HasEsign)
                {
                    str += "\t\t\t\t\tShowEsignWindow('" + this.ParentName + "','" + holder + "', '" + holder + "_CellChange');\n";
                }
                else
                {
                    str += "\t\t\t\t\t" + holder + "_CellChange(true);\n";
                }

                str += "\t\t\t\t\treturn false;\n";
                str += "\t\t\t\t}\n";
                str += "\t\t\t});\n";

                // Name_Changing is emitted with an empty body.
                str += "\t\t\tfunction " + this.Name.Text + "_Changing(canWrite) {\n";
                str += "\t\t\t\t\n";
                str += "\t\t\t}\n";

                //5 - depth change by button click
                str += "\t\t\t$('#control" + this.Name.Text + "').on('click', 'button[name=\"begin\"]', function(e)\n";
                str += "\t\t\t{\n";
                str += "\t\t\t\te.preventDefault();\n";
                str += "\t\t\t\t" + this.Name.Text + ".ChangeDepthButtons('begin');\n";
                str += "\t\t\t});\n";

                str += "\t\t\t$('#control" + this.Name.Text + "').on('click', 'button[name=\"back\"]', function(e)\n";
                str += "\t\t\t{\n";
                str += "\t\t\t\te.preventDefault();\n";
                str += "\t\t\t\t" + this.Name.Text + ".ChangeDepthButtons('back');\n";
                str += "\t\t\t});\n";

                str += "\t\t\t$('#control" + this.Name.Text + "').on('click', 'button[name=\"foward\"]', function(e)\n";
                str += "\t\t\t{\n";
                str += "\t\t\t\te.preventDefault();\n";
                str += "\t\t\t\t" + this.Name.Text + ".ChangeDepthButtons('foward');\n";
                str += "\t\t\t});\n";

                str += "\t\t\t$('#control" + this.Name.Text + "').on('click', 'button[name=\"end\"]', function(e)\n";
                str += "\t\t\t{\n";
                str += "\t\t\t\te.preventDefault();\n";
                str += "\t\t\t\t" + this.Name.Text + ".ChangeDepthButtons('end');\n";
                str += "\t\t\t});\n";

                // The depth index box passes its raw text to ChangeDepth, both on change and on
                // Enter. Enter can raise both events, so ChangeDepth may run twice.
                str += "\t\t\t$('#control" + this.Name.Text + "').on('change', 'input[name=\"index\"]', function(e)\n";
                str += "\t\t\t{\n";
                str += "\t\t\t\t" + this.Name.Text + ".ChangeDepth(this.value);\n";
                str += "\t\t\t});\n";

                str += "\t\t\t$('#control" + this.Name.Text + "').on('keypress', 'input[name=\"index\"]', function(e)\n";
                str += "\t\t\t{\n";
                str += "\t\t\t\tif (e.keyCode == 13) {\n";
                str += "\t\t\t\t\t" + this.Name.Text + ".ChangeDepth(this.value);\n";
                str += "\t\t\t\t\treturn false;\n";
                str += "\t\t\t\t}\n";
                str += "\t\t\t});\n";

                return str;
            }
        }

        /// <summary>
        /// Gets the HTML reload code.
        /// </summary>
        /// <value>The HTML reload code.</value>
        public override string HTMLReloadCode
        {
            get
            {
                string str = "";
                // Only the base reload code is returned when the grid is neither bound nor dirty.
                str += base.HTMLReloadCode;

                if (this.hasTagBinding)
                {
                    // A bound grid is rebound with the same runtime tag lookup used at page load.
                    str += "\t\t\t\t" + this.Name.Text + ".ChangeDataSource(" + ("GetTagFromScreenTag('" + DataSource.Tag.TrimStart('#') + "#')") + ");\n";
                }
                else if (isDirty)
                {
                    // An unbound grid reloads only when isDirty is set.
                    str += "\t\t\t\t" + this.Name.Text + ".ReloadDynamic();\n";
                }

                return str;
            }
        }

        #endregion

        #region  Methods

        /// <summary>
        /// Validates list tag with the specified errors.
        /// </summary>
        /// <param name="errors">The errors.</param>
        /// <param name="fileName">The filename.</param>
        /// <param name="filePath">The file path.</param>
        /// <returns>bool.</returns>
        public override bool Validate(ref List<MessageData> errors, string fileName = "", string filePath = "")
        {
            // The non-short-circuit & runs every validator, so errors from all properties are
            // collected even after one fails. The result is true only if all of them return true.
            // The colour properties pass an empty expression.
            return (base.Validate(ref errors, fileName, filePath) &
                this.dataSource.Validate(dataSource.Expression, ref errors, "DataSource", this.Name.Text, fileName) &
                this.columnIndex.Validate(columnIndex.Expression, ref errors, "ColumnIndex", this.Name.Text, fileName) &
                this.rowIndex.Validate(rowIndex.Expression, ref errors, "RowIndex", this.Name.Text, fileName) &
                this.depthIndex.Validate(depthIndex.Expression, ref errors, "DepthIndex", this.Name.Text, fileName) &
                this.selectedValue.Validate(selectedValue.Expression, ref errors, "SelectedValue", this.Name.Text, fileName) &
                this.columnHeaderBackground.Validate("", ref errors, "ColumnHeaderBackground", this.Name.Text, fileName) &
                this.columnHeaderFgd.Validate("", ref errors, "ColumnHeaderForeground", this.Name.Text, fileName) &
                this.rowHeaderBackground.Validate("", ref errors, "RowHeaderBackground", this.Name.Text, fileName) &
                this._rowFgd.Validate("", ref errors, "RowHeaderForeground", this.Name.Text, fileName) &
                this.background.Validate("", ref errors, "Background", this.Name.Text, fileName) &
                this.foreground.Validate("", ref errors, "Foreground", this.Name.Text, fileName) &
                this.lineColor.Validate("", ref errors, "LineColor", this.Name.Text, fileName) &
                this.alternatedLineColor.Validate("", ref errors, "AltLineColor", this.Name.Text, fileName) &
                this.selectedLine.Validate("", ref errors, "SelectedLineColor", this.Name.Text, fileName));
        }

        /// <summary>
        /// Determines whether this instance has esign.
        /// </summary>
        /// <returns>bool.</returns>
        public bool HasEsign()
        {
            // Without an e-sign configuration, the grid reports that it has no e-sign.
            if (this.esignConfig != null)
            {
                return esignConfig.HasEsign;
            }
            return false;
        }

        /// <summary>
        /// Gets the audit message.
        /// </summary>
        /// <returns>System.String.</returns>
        public override string GetAuditMessage()
        {
            // Without an e-sign configuration, the audit message is an empty string.
            if (this.esignConfig != null)
            {
                return esignConfig.GetMessage();
            }
            return "";
        }
        #endregion
    }
}
