/*
 * Builds, as one string, the browser-side JavaScript for a multi-column tag viewer table. First
 * comes a row-click handler that highlights the clicked row and stores its index, writing it back
 * to a tag when the selected-index expression names one. Then come per-column visibility functions
 * and each column's own script from its graphic object. After those comes a selected-index
 * function, then a window-load block that sets the table model, reloads data and applies the
 * selection. Context-menu handlers come last. The rows list is created on first use, and every
 * later step that reads rows relies on that.
 */
using App.RowModels;
using Graphics.Objects.Properties;
using Kernel.Helpers;
using Kernel.Tag;
using System;

namespace Graphics.Objects
{
    public partial class MultiTagViewer :
        AbstractObjectWithItems, ICloneable, IEventHandler, INumberOfDecimals
    {
        public override string HTMLLogics
        {
            get
            {
                // Lazy creation means rows is never null past this point, so later code can read
                // rows[0] and rows.Count without checking.
                if (rows == null)
                {
                    rows = new MultiTagViewerBindingList(config.ColumnsFields);
                    RefreshTagBindings();
                }

                string returnHTML = "";
                string visibilityScripts = "";

                // Delegated handler on any body cell. The row's name attribute is read as
                // "Line<n>", so "Line3" becomes 3 after the replace and Number. The same value
                // goes into both selectedArrayIndex and selectedGridIndex.
                returnHTML += ("\t\t\t$(\"#tbl" + Name.Text + "\").on('mousedown', 'tbody > tr > td', function(e){\n");
                returnHTML += "\t\t\t\tvar $this = $(this);\n";
                returnHTML += ("\t\t\t\t$(\"#tbl" + Name.Text + " .highlight\").removeClass(\"highlight\");\n");
                returnHTML += "\t\t\t\t$this.parent().addClass(\"highlight\");\n";
                returnHTML += ("\t\t\t\t" + Name.Text + ".selectedArrayIndex = Number(this.parentNode.getAttribute('name').replace('Line',''));\n");
                returnHTML += ("\t\t\t\t" + Name.Text + ".selectedGridIndex = Number(this.parentNode.getAttribute('name').replace('Line',''));\n");

                // Write-back happens only when the selected-index expression refers to a tag. The
                // parsed target has its trailing newlines trimmed so the assignment continues the
                // same statement.
                if (SelectedIndex.LogicalExpr != null && SelectedIndex.LogicalExpr.HasTagExpression)
                {
                    string temp = ParentDocument.Parse(SelectedIndex.Expression, out string _, false, false);
                    string updateCode = temp.TrimEnd('\n') + " = " + Name.Text + ".selectedArrayIndex;\n";

                    // Only the first ScriptTagValues[GetKey(...)] lookup is cut out, from its
                    // start through the next ")]", which is why 2 is added. In
                    // "ScriptTagValues[GetKey('A')] = x", the guard becomes
                    // "ScriptTagValues[GetKey('A')]".
                    if (updateCode.Contains("ScriptTagValues[GetKey("))
                    {
                        int start = updateCode.IndexOf("ScriptTagValues[GetKey(", 0);
                        int end = updateCode.IndexOf(")]", start) + 2;
                        returnHTML += ("\t\t\t\tif(" + updateCode.Substring(start, end - start) + " != undefined)\n");
                    }

                    // The returned code follows the unbraced if, so the guard applies to its first
                    // statement only.
                    returnHTML += ("\t" + ParentDocument.InjectUpdateTagCode(updateCode, "\t\t\t\t") + "\n");
                }
                returnHTML += ("\t\t\t});\n");

                #region Set columns visibility and reference
                // Each column is numbered by its position in config.ColumnsFields. Column 2 of
                // viewer "V" gives "V_Column2" and a function "Expr_V_Column2_Visible".
                foreach (MultiTagViewerItem item in Config.ColumnsFields)
                {
                    string columnIndex = config.ColumnsFields.IndexOf(item).ToString();
                    string itemRef = string.Concat(Name.Text, "_", "Column" + columnIndex);

                    // Columns whose visibility has no tag expression get no function at all.
                    if (item.IsVisible.LogicalExpr == null || !item.IsVisible.LogicalExpr.HasTagExpression)
                        continue;

                    string functionName = string.Concat("Expr_", itemRef, "_Visible");
                    string temp = ParentDocument.Parse(item.IsVisible.Expression, out string visibleTags, false, false);
                    string visibleExpression = temp.TrimEnd('\n');
                    // The ID joins the function name and the tags it depends on with "$". After
                    // ParseAddExpressionTags it is registered through AddExpressionToList.
                    string expressionID = string.Concat(functionName, "$", visibleTags);

                    visibilityScripts += ("\t\tfunction " + functionName + "()\n\t\t{\n");
                    // The value is converted to an upper-case string, so false, "false", 0 and "0"
                    // all hide the column, and any other value shows it. The expression is
                    // evaluated twice in the test.
                    visibleExpression = "(" + visibleExpression + ").toString().toUpperCase()";
                    visibilityScripts += ("\t\t\tif(" + visibleExpression + " == 'FALSE' || " + visibleExpression + " == '0')\n");
                    visibilityScripts += ("\t\t\t\t" + Name.Text + ".HideColumn(" + columnIndex + ");\n");
                    visibilityScripts += "\t\t\telse\n";
                    visibilityScripts += ("\t\t\t\t" + Name.Text + ".ShowColumn(" + columnIndex + ");\n");
                    visibilityScripts += ("\t\t}\n\t\tAddExpressionToList('" + ParentDocument.ParseAddExpressionTags(expressionID) + "');\n");
                }
                #endregion

                // These functions are appended after the click handler closes, so they are
                // top-level rather than part of the handler.
                returnHTML += visibilityScripts;

                foreach (MultiTagViewerItem col in config.ColumnsFields)
                {
                    bool inputEnabled = col.InputEnabled;
                    string columnIndex = config.ColumnsFields.IndexOf(col).ToString();
                    // The tag is taken from the first row only. It stays null when there are no
                    // rows, and GetHTMLLogics receives it that way.
                    ITagProperty itemTag = null;
                    if (rows != null && rows.Count > 0)
                        itemTag = rows[0][col.ItemID].Prop;

                    returnHTML += col.GraphicObject.GetHTMLLogics(columnIndex, itemTag, inputEnabled, col.Background, Name.Text);
                }

                string selectedIndexFunction = string.Empty;
                // An empty expression produces no function, and the load block then skips the
                // call.
                if (SelectedIndex.Expression != string.Empty)
                {
                    if (SelectedIndex.LogicalExpr != null && SelectedIndex.LogicalExpr.HasTagExpression)
                    {
                        selectedIndexFunction = $"Expr_{Name.Text}_SelectedIndex";
                        string temp = ParentDocument.Parse(SelectedIndex.Expression, out string selectedIndexTags, false, false);
                        string selectedIndexExpression = temp.TrimEnd('\n');
                        string expressionID = selectedIndexFunction + "$" + selectedIndexTags;

                        returnHTML += $"\t\tfunction {selectedIndexFunction}()\n\t\t{{\n";
                        if (selectedIndexExpression.Contains("ScriptTagValues[GetKey("))
                        {
                            int start = selectedIndexExpression.IndexOf("ScriptTagValues[GetKey(", 0);
                            int end = selectedIndexExpression.IndexOf(")]", start) + 2;
                            returnHTML += ("\t\t\tif(" + selectedIndexExpression.Substring(start, end - start) + " != undefined)\n");
                        }
                        returnHTML += $"\t\t\t{Name.Text}.selectedArrayIndex = Number((" +
                            $"{selectedIndexExpression}" +
                            $").toString());\n\n";
                        returnHTML += $"\t\t\t{Name.Text}.selectedGridIndex = Number((" +
                            $"{selectedIndexExpression}" +
                            $").toString());\n\n";

                        returnHTML += ("\t\t\t$('#tbl" + Name.Text + " > tbody').find('tr').each(function () {\n");
                        returnHTML += ("\t\t\t\tvar line = $(this);\n");
                        // An index below 0 or at rowCount or above only clears the highlight. The
                        // bare return inside each skips to the next row instead of stopping the
                        // loop.
                        returnHTML += ("\t\t\t\tif(" + Name.Text + ".selectedArrayIndex < 0 || " + Name.Text + ".selectedArrayIndex >= " + Name.Text + ".rowCount) {\n");
                        returnHTML += ("\t\t\t\t\t$(\"#tbl" + Name.Text + " .highlight\").removeClass(\"highlight\")\n");
                        returnHTML += ("\t\t\t\t\treturn;\n\t\t\t\t}\n");
                        returnHTML += ("\t\t\t\telse {\n");
                        returnHTML += ("\t\t\t\t\tvar rowIndex = line.index();\n");
                        // With a positive cellspacing the row position is mapped as (index - 1) /
                        // 2, so tr index 5 gives 2. A result such as 1.5 matches no selection.
                        returnHTML += ("\t\t\t\t\tif(" + Name.Text + ".cellspacing != undefined && !isNaN(Number(" + Name.Text + ".cellspacing)) && Number(" + Name.Text + ".cellspacing) > 0) {\n");
                        returnHTML += ("\t\t\t\t\t\trowIndex--;\n");
                        returnHTML += ("\t\t\t\t\t\trowIndex/=2;\n");
                        returnHTML += ("\t\t\t\t\t}\n");
                        // The loose == compares the string with the number by value, so "2"
                        // matches 2.
                        returnHTML += ("\t\t\t\t\tif(rowIndex.toString() == " + Name.Text + ".selectedArrayIndex) {\n");
                        returnHTML += ("\t\t\t\t\t\t$(\"#tbl" + Name.Text + " .highlight\").removeClass(\"highlight\")\n");
                        returnHTML += ("\t\t\t\t\t\tline.addClass(\"highlight\");\n");
                        returnHTML += ("\t\t\t\t\t\t" + Name.Text + ".scrollToLine(line);\n\n");
                        returnHTML += ("\t\t\t\t\t\treturn;\n");
                        returnHTML += ("\t\t\t\t\t}\n\t\t\t\t}\n \t\t\t});\n");
                        returnHTML += ("\t\t}\n\t\tAddExpressionToList('" + ParentDocument.ParseAddExpressionTags(expressionID) + "');\n");
                    }
                    else
                    {
                        // For a constant expression the text is embedded as a quoted literal and
                        // passed through Number. Here no range check or cellspacing mapping is
                        // done, and the function is not registered with AddExpressionToList, so it
                        // runs only from the load block.
                        selectedIndexFunction = $"Expr_{Name.Text}_SelectedIndex";

                        returnHTML += $"\t\tfunction {selectedIndexFunction}()\n\t\t{{\n";
                        returnHTML += $"\t\t\t{Name.Text}.selectedArrayIndex = Number(\"{SelectedIndex.Expression}\");\n\n";
                        returnHTML += $"\t\t\t{Name.Text}.selectedGridIndex = Number(\"{SelectedIndex.Expression}\");\n\n";

                        returnHTML += ("\t\t\t$('#tbl" + Name.Text + " > tbody').find('tr').each(function () {\n");
                        returnHTML += ("\t\t\t\tvar line = $(this);\n");
                        returnHTML += ("\t\t\t\tif(line.index().toString() == " + Name.Text + ".selectedArrayIndex) {\n");
                        returnHTML += ("\t\t\t\t\t$(\"#tbl" + Name.Text + " .highlight\").removeClass(\"highlight\")\n");
                        returnHTML += ("\t\t\t\t\tline.addClass(\"highlight\");\n");
                        returnHTML += ("\t\t\t\t\t" + Name.Text + ".scrollToLine(line);\n\n");
                        returnHTML += ("\t\t\t\t\treturn;\n");
                        returnHTML += ("\t\t\t\t}\n \t\t\t});\n \t\t}\n");
                    }
                }

                // Everything that needs the rendered table runs once the window has loaded.
                returnHTML += ("\t\t$(window).load(function(){\n");

                if (LanguageHelper.IsLanguageEnabled)
                {
                    // The counter advances for every column, including those with no language
                    // text, so mtvColItem<n> always matches column position n.
                    int columnNumber = 0;
                    foreach (MultiTagViewerItem col in Config.ColumnsFields)
                    {
                        string columnLanguage = col.GraphicObject.GetMtvItemLanguage();
                        if (!string.IsNullOrEmpty(columnLanguage))
                            returnHTML += ("\t\t\tvar mtvColItem" + columnNumber.ToString() + " = " + LanguageHelper.GetHtmlLanguegeValue(columnLanguage, true));
                        columnNumber++;
                    }
                }

                // The table markup is placed inside a single-quoted JavaScript literal with
                // carriage returns removed.
                returnHTML += (string.Concat("\t\t\t", Name.Text, ".model = '", BuildTableHtml().Replace("\r", ""), "';\n"));

                string screenTag;
                // A leading "#" is dropped, so "#Recipe" and "Recipe" give the same screen tag.
                if (config.DataSource.StartsWith("#"))
                    screenTag = config.DataSource.Substring(1);
                else
                    screenTag = config.DataSource;

                // With dynamic reload, Reload gets the tag resolved from the screen tag plus true.
                // Otherwise it is called without arguments only when rows exist, and with no rows
                // and no dynamic reload nothing reloads.
                string reloadSource = isDynamicReload
                    ? string.Concat("GetTagFromScreenTag('", FormatScreenTag(screenTag), "')")
                    : "";

                if (!string.IsNullOrEmpty(reloadSource))
                    returnHTML += ("\t\t\t" + Name.Text + ".Reload(" + reloadSource + ", true);\n");
                else if (rows.Count > 0)
                    returnHTML += ("\t\t\t" + Name.Text + ".Reload();\n");

                returnHTML += ("\t\t\t" + Name.Text + ".idMTV();\n");

                // After the reload, the first child of the wrapping div is hidden, if the div has
                // any children.
                returnHTML += ("\t\t\tif ($('#div" + Name.Text + "')[0].children != undefined && $('#div" + Name.Text + "')[0].children != null && $('#div" + Name.Text + "')[0].children.length > 0)\n");
                returnHTML += ("\t\t\t\t$('#div" + Name.Text + "')[0].children[0].style.display = 'none';\n");

                string scriptTags = "";
                // The selected-index function is called last, after the model is set and the
                // reload has run, so the highlight is applied to the freshly built rows.
                if (SelectedIndex.Expression != string.Empty)
                    scriptTags = $"\t\t\t{selectedIndexFunction}();\n";

                returnHTML += scriptTags;
                returnHTML += ("\t\t});\n");

                returnHTML += ("\n\t\t$(document).ready(function() {");
                // The context menu is bound once the document is ready, using the menu built by
                // the viewer's contextmenu().
                returnHTML += ("\n\t\t\t$(\"#div" + Name.Text + "\").contextMenu('menu', " + Name.Text + ".contextmenu(), { mouseClick:'right',  triggerOn: 'click'});");
                returnHTML += ("\n\t\t});\n");

                returnHTML += ("\n\t\t$(document).on(\"mousedown\",function(e){");
                // A right-button mousedown anywhere in the document (which equals 3) closes the
                // viewer's context menu.
                returnHTML += ("\n\t\t\tif(e.which == 3)\n");
                returnHTML += ("\t\t\t\t\t$(\"#div" + Name.Text + "\").contextMenu(\"close\");");
                returnHTML += ("\n\t\t});\n");

                return returnHTML;
            }
        }
    }
}
