/*
 * Builds the client-side JavaScript for an alarm control's HTML page as one string. The HTMLLogics
 * getter reads alarmConfiguration, Esign, SelectedGridIndex and Name and appends script in a fixed
 * order: a commentary-column flag, then acknowledge handlers or an event-setting script chosen by
 * the alarm type index, then change handlers for '#'-prefixed tags, then a selected-row handler.
 * Tag expressions go through ParentDocument's Parse and ParseAddExpressionTags, and the keys these
 * return are written into AddExpressionToList calls in the script.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Graphics.Objects.Properties;
using Kernel.Logic;
using Kernel.Tag;

namespace Graphics.Objects
{
    public partial class GAlarm : AbstractGObjectWithoutAction, ICloneable, IEventHandler
    {
        #region HTMLLogics

        public override string HTMLLogics
        {
            get
            {
                var statement = "";
                var fieldName = "";
                var exprName = "";
                var exprStr = "";
                var exprNr = "";

                // Type index 2 never sets the flag; for other types, any column with a commentary
                // or a timestamp sets it.
                if (alarmConfiguration.AlarmType.SelectedIndex != 2)
                {
                    if (alarmConfiguration.GridConfig.ColumnsFields.FirstOrDefault(fl => fl.HasCommentary || fl.HasTimestamp) != null)
                    {
                        statement += "\t" + Name.Text + ".HasColumnCommentary = true;\n";
                    }
                }

                if (alarmConfiguration.AlarmType.SelectedIndex == 0)
                {
                    // The generated handler turns an undefined or null commentary into an empty
                    // string and acknowledges only when canWrite is truthy.
                    statement += "\tfunction " + Name.Text + "_Ack(canWrite, commentary, forced) {\n";
                    statement += "\t\tif (commentary == undefined || commentary == null)\n";
                    statement += "\t\t\tcommentary = '';\n";
                    statement += "\t\tif (canWrite) {\n";
                    statement += "\t\t\t" + Name.Text + ".Ack(commentary, forced);\n";
                    statement += "\t\t}\n\t}\n";

                    // An acknowledge-all handler is added only when an e-signature or commentary
                    // is enabled.
                    if (Esign.HasEsign || alarmConfiguration.EnableCommentary.Value)
                    {
                        statement += "\tfunction " + Name.Text + "_AckAll(canWrite, commentary, forced) {\n";
                        statement += "\t\tif (commentary == undefined || commentary == null)\n";
                        statement += "\t\t\tcommentary = '';\n";
                        statement += "\t\tif (canWrite) {\n";
                        statement += "\t\t\t" + Name.Text + ".AckAll(commentary, forced);\n";
                        statement += "\t\t}\n\t}\n";
                    }
                }
                else if (alarmConfiguration.AlarmType.SelectedIndex == 3)
                {
                    // Types 3 and 2 emit the same event script, and type 1 gets no handler in this
                    // chain.
                    statement += BuildSetAlarmEventScript();
                }
                else if (alarmConfiguration.AlarmType.SelectedIndex == 2)
                {
                    statement += BuildSetAlarmEventScript();
                }

                if (alarmConfiguration.TagConfig.Items.Count > 0 &&
                    alarmConfiguration.TagConfig.Items.FirstOrDefault(it => it.TagName.StartsWith("#")) != null)
                {
                    // Tags are collapsed to their part before the first dot, so "#Motor.Speed" and
                    // "#Motor.State" both give "Motor" and produce one handler. Tags without a dot
                    // are added whole, and the HashSet ignores repeats either way.
                    var addedFields = new HashSet<string>();
                    foreach (GAlarmItem item in alarmConfiguration.TagConfig.Items)
                    {
                        if (!item.TagName.StartsWith("#")) continue;

                        var fieldNameCandidate = item.TagName.Substring(1);
                        if (fieldNameCandidate.Contains('.'))
                        {
                            fieldNameCandidate = fieldNameCandidate.Split('.', 2)[0];
                            if (addedFields.Contains(fieldNameCandidate)) continue;
                        }

                        addedFields.Add(fieldNameCandidate);
                    }

                    foreach (var @field in addedFields)
                    {
                        fieldName = $"Expr_{Name.Text}_{@field}_ScreenTagChanged";

                        statement += $"\t\tfunction {fieldName}() {{\n";
                        statement += $"\t\t\t{Name.Text}.UpdateScreenTag('{@field}#');\n";
                        statement += "\t\t}\n";
                        // For control Alarm1 and field Motor, the key source is
                        // "Expr_Alarm1_Motor_ScreenTagChanged$Motor#". The function name before
                        // '$' matches the function emitted just above.
                        var listKey = ParentDocument.ParseAddExpressionTags(fieldName + "$" + @field + "#");
                        statement += $"\t\tAddExpressionToList('{listKey}');\n";
                    }
                }

                if (SelectedGridIndex.Expression != string.Empty)
                {
                    exprName = string.Empty;

                    if (SelectedGridIndex.LogicalExpr != null &&
                        SelectedGridIndex.LogicalExpr.HasTagExpression)
                    {
                        exprName = "Expr_" + Name.Text + "_SelectedIndex";

                        // Parse also returns the expression number through exprNr. Trailing
                        // newlines are trimmed so the result fits inside the set_SelectedLine(...)
                        // call.
                        exprStr = ParentDocument.Parse(SelectedGridIndex.Expression, out exprNr, false, false).TrimEnd('\n');

                        var ts = exprName + "$" + exprNr;

                        statement += "\t\tfunction " + exprName + "()\n\t\t{\n";
                        // Only the first ScriptTagValues[GetKey(...)] reference is guarded. The +2
                        // keeps the closing ")]" in the substring, so the generated code skips
                        // set_SelectedLine while that tag value is undefined.
                        if (exprStr.Contains("ScriptTagValues[GetKey("))
                        {
                            var firstIndex = exprStr.IndexOf("ScriptTagValues[GetKey(", 0);
                            var secondIndex = exprStr.IndexOf(")]", firstIndex) + 2;
                            var subst = exprStr.Substring(firstIndex, secondIndex - firstIndex);

                            statement += "\t\t\tif (" + subst + " != undefined)\n";
                        }

                        statement += "\t\t\t" + Name.Text + ".set_SelectedLine(" + exprStr + ");\n\n";
                        statement += "\t\t}\n\t\tAddExpressionToList('" + ParentDocument.ParseAddExpressionTags(ts) + "');\n";
                    }
                    else
                    {
                        // With no tag expression, the text is embedded as a string literal and
                        // converted with Number. The handler then highlights the table row whose
                        // index matches and scrolls to it, clearing any earlier highlight. The
                        // match uses loose equality between index().toString() and the number.
                        exprName = "Expr_" + Name.Text + "_SelectedIndex";

                        statement += "\t\tfunction " + exprName + "()\n\t\t{\n";
                        statement += "\t\t\t" + Name.Text + ".selectedArrayIndex = Number(\"" + SelectedGridIndex.Expression + "\");\n\n";
                        statement += "\t\t\t$('#tbl" + Name.Text + " > tbody').find('tr').each(function () {\n";
                        statement += "\t\t\t\tvar line = $(this);\n";
                        statement += "\t\t\t\tif (line.index().toString() == " + Name.Text + ".selectedArrayIndex) {\n";
                        statement += "\t\t\t\t\t$(\"#tbl" + Name.Text + " .highlight\").removeClass(\"highlight\")\n";
                        statement += "\t\t\t\t\tline.addClass(\"highlight\");\n";
                        statement += "\t\t\t\t\t" + Name.Text + ".scrollToLine(line);\n\n";
                        statement += "\t\t\t\t\treturn;\n";
                        statement += "\t\t\t\t}\n \t\t\t});\n \t\t}\n";
                    }
                }

                // When none of the conditions apply, the result is the empty string.
                return statement;
            }
        }

        #endregion
    }
}
