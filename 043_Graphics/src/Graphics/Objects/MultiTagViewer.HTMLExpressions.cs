/*
 * Builds the client-side JavaScript for a table viewer by appending to the base class's
 * expressions. It first adds jQuery handlers that select text on focus for chosen columns,
 * highlight the focused input's cell and the right-clicked row, and close the context menu on a
 * left click. It then appends dynamic style expressions for the background, border, header, line
 * and selected-line styles. These calls collect function names in one shared list, and those
 * functions run inside a document-ready block together with the text from HTMLLanguageCode. When
 * the data source begins with '#', it also emits a reload function and registers it by name
 * through AddExpressionToList.
 */
using System;
using System.Collections.Generic;
using Graphics.Objects.Properties;
using Kernel.Tag;
using Kernel.Helpers;

namespace Graphics.Objects
{
    public partial class MultiTagViewer : AbstractObjectWithItems, ICloneable, IEventHandler, INumberOfDecimals
    {
        #region PROPERTIES

        public override string HTMLExpressions
        {
            get
            {
                string res = base.HTMLExpressions;

                // Each entry is the control name joined to a column's InternalPath. The handlers
                // below compare entries to this.offsetParent.id, so a column matches only when its
                // input's offset parent carries that exact id.
                res += "\t\t\tvar selectOnFocusList = [];\n";

                foreach (var item in Config.ColumnsFields)

                    if (item.SelectTextOnFocus)
                        res += "\t\t\tselectOnFocusList.push(\"" + Name.Text + item.InternalPath + "\");\n";

                // Two focusin handlers are bound to the same selector, and jQuery runs both. This
                // one selects the text, and the one further down moves the highlightInput class.
                res += "\t\t\t$(\"#tbl" + Name.Text + "\").on('focusin', 'tbody > tr > td > div > input', function(e){\n";
                res += "\t\t\t\tif(selectOnFocusList.length>0){\n";
                res += "\t\t\t\t\tfor (var i = 0; i < selectOnFocusList.length; i++) {\n";
                res += "\t\t\t\t\t\tif(selectOnFocusList[i] == this.offsetParent.id){\n";
                res += "\t\t\t\t\t\t\t$(this).select();\n";
                res += "\t\t\t\t\t\t}\n";
                res += "\t\t\t\t\t}\n";
                res += "\t\t\t\t}\n";
                res += "\t\t\t});\n";
                
                // Calling preventDefault on mouseup keeps the click from clearing the text
                // selection that focusin just made for the listed columns.
                res += "\t\t\t$(\"#tbl" + Name.Text + "\").on('mouseup', 'tbody > tr > td > div > input', function(e){\n";
                res += "\t\t\t\tif(selectOnFocusList.length>0){\n";
                res += "\t\t\t\t\tfor (var i = 0; i < selectOnFocusList.length; i++) {\n";
                res += "\t\t\t\t\t\tif(selectOnFocusList[i] == this.offsetParent.id){\n";
                res += "\t\t\t\t\t\t\te.preventDefault();\n";
                res += "\t\t\t\t\t\t}\n";
                res += "\t\t\t\t\t}\n";
                res += "\t\t\t\t}\n";
                res += "\t\t\t});\n";

                res += "\t\t\t$(\"#tbl" + Name.Text + "\").on('focusin', 'tbody > tr > td > div > input', function(e){\n";
                res += "\t\t\t\te.preventDefault();\n";
                res += "\t\t\t\tvar $this = $(this);\n";
                res += "\t\t\t\t$(\"#tbl" + Name.Text + " .highlightInput\").removeClass(\"highlightInput\");\n";
                res += "\t\t\t\t$this.parent().parent().addClass(\"highlightInput\");\n";
                res += "\t\t\t});\n";
                
                res += "\t\t\t$(\"#tbl" + Name.Text + "\").on('blur', 'tbody > tr > td > div > input', function(e){\n";
                res += "\t\t\t\te.preventDefault();\n";
                res += "\t\t\t\tvar $this = $(this);\n";
                res += "\t\t\t\t$(\"#tbl" + Name.Text + " .highlightInput\").removeClass(\"highlightInput\");\n";
                res += "\t\t\t});\n";
                
                // A which value of 3 is the right button, which moves the highlight class to the
                // clicked row. A value of 1 is the left button, which closes the context menu on
                // the div.
                res += "\t\t\t$(\"#tbl" + Name.Text + "\").on('mousedown', 'tbody > tr > td', function(e){\n";
                res += "\t\t\tif(e.which == 3){\n";
                res += "\t\t\t\te.preventDefault();\n";
                res += "\t\t\t\tvar $this = $(this);\n";
                res += "\t\t\t\t$(\"#tbl" + Name.Text + " .highlight\").removeClass(\"highlight\");\n";
                res += "\t\t\t\t$this.parent().addClass(\"highlight\");\n";
                res += "\t\t\t}\n";
                res += "\t\t\telse if (e.which == 1)\n";
                res += "\t\t\t\t$(\"#div" + Name.Text + "\").contextMenu(\"close\");\n";
                res += "\t\t\t});\n";

                // Tooltip code is added only when a logical expression exists and contains a tag
                // expression. A tooltip without tags is set as a plain title in HTMLLanguageCode
                // instead.
                if (Tooltip.LogicalExpr != null)

                    if (Tooltip.LogicalExpr.HasTagExpression)

                        res += HTMLToolTipCode;

                // Each GetHTMLDynamicExpressions call may add names to strList by ref, and those
                // names are called later in the ready block. All calls target the id "div" plus
                // the name and differ only in CSS property and sub-selector, such as "th", "td" or
                // "tr.erow td".
                List<string> strList = new List<string>();

                res += Background.GetHTMLDynamicExpressions(ParentDocument, "div" + Name.Text,
                    "background", ref strList, null, false, "", "", "", "");

                res += BorderColor.GetHTMLDynamicExpressions(ParentDocument, "div" + Name.Text,
                    "border-color", ref strList, null, false, "", "", "", "");

                res += HeaderBackground.GetHTMLDynamicExpressions(ParentDocument, "div" + Name.Text,
                    "background", ref strList, null, false, "", "th", "", "");

                res += HeaderForeground.GetHTMLDynamicExpressions(ParentDocument, "div" + Name.Text, "color",
                    ref strList, null, false, "", "th", "", "");

                res += LineStyle.GetHTMLDynamicExpressions(ParentDocument, "div" + Name.Text,
                    "background", ref strList, null, false, "", "td", "", "");

                res += AlternatedLineStyle.GetHTMLDynamicExpressions(ParentDocument, "div" + Name.Text,
                    "background", ref strList, null, false, "", "tr.erow td", "", "");

                // Only the selected-line style passes a callback, so its computed colour also
                // reaches the client object's setSelectionBackground.
                res += SelectedLineStyle.GetHTMLDynamicExpressions(ParentDocument, "div" + Name.Text,
                    "background", ref strList, null, false, "", "tr.highlight td", "", "(color) => { " + Name.Text 
                    + ".setSelectionBackground(color); }");

                string languageCode = HTMLLanguageCode;

                // The ready block is emitted only when it has something to run. For example, two
                // collected names and no language code give a block with two call lines.
                if (strList.Count > 0 || !string.IsNullOrEmpty(languageCode))
                {
                    res += "\n\t\t\t$(document).ready(function() {\n";

                    if (!string.IsNullOrEmpty(languageCode))

                        res += languageCode;

                    foreach (string str in strList)

                        res += "\t\t\t" + str + "();\n";

                    res += "\t\t\t});\n";
                }

                if (Config.DataSource.StartsWith('#'))
                {
                    // The leading '#' is dropped, so "#abc" becomes "abc" before FormatScreenTag
                    // is applied.
                    string ScreenTag = config.DataSource.StartsWith('#') ? config.DataSource.Substring(1) 
                        : config.DataSource;
                    // The generated function reloads the viewer from the tag that the screen tag
                    // points to, then calls idMTV. Its name, a "$" and the formatted tag are
                    // passed through ParseAddExpressionTags before registration.
                    res += "\t\t\tfunction " + "Epxr_" + Name.Text + "_ScreenTag" + "() {\n";
                    res += "\t\t\t\t" + Name.Text + ".Reload(GetTagFromScreenTag('"
                        + FormatScreenTag(ScreenTag) + "'), false);";
                    res += "\n\t\t\t\t" + Name.Text + ".idMTV();\n";
                    res += "\t\t\t}\n";
                    res += "\t\t\tAddExpressionToList('" + ParentDocument
                        .ParseAddExpressionTags("Epxr_" + Name.Text + "_ScreenTag" + "$" + FormatScreenTag(ScreenTag)) + "');\n";
                }

                return res;
            }
        }

        /// <summary>
        /// Returns statements only when language support is enabled; otherwise it returns an empty
        /// string, which lets HTMLExpressions skip the ready block.
        /// </summary>
        public override string HTMLLanguageCode
        {
            get
            {
                string res = "";

                string name = Name.Text;

                if (LanguageHelper.IsLanguageEnabled)
                {
                    foreach (MultiTagViewerItem item in Config.ColumnsFields)
                    {
                        // The header cell id is "th_", the name, "_" and the InternalPath, and its
                        // text is set to the translated header.
                        string id = "th_" + Name.Text + "_" + item.InternalPath;

                        res += "\t\t\t\tdocument.getElementById('" + id + "').textContent = "
                            + LanguageHelper.GetHtmlLanguegeValue(item.Header, true);
                    }

                    if (!string.IsNullOrEmpty(Tooltip.Expression))
                    {
                        // The logical expression is built from the expression text if it does not
                        // exist yet, so HasTagExpression can be read on the next line.
                        if (Tooltip.LogicalExpr == null)

                            Tooltip.UpdateLanguageExpression(Tooltip.Expression);

                        // Only a tooltip without tag expressions is written as the div's title.
                        // Tooltips with tags are handled by HTMLToolTipCode.
                        if (!Tooltip.LogicalExpr.HasTagExpression)

                            res += "\t\t\t\tdocument.getElementById('div" + name + "').title = " 
                                + LanguageHelper.GetHtmlLanguegeValue(Tooltip.Expression, true);
                    }
                }

                return res;
            }
        }

        #endregion
    }
}
