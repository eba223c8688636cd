/*
 * Builds, as one string, the client-side JavaScript for a jQuery UI tab control. The script sets
 * up the tabs, adds a selection handler that loads the chosen tab's page into its span, and loads
 * the first tab at start. It can also add hot keys and a polling routine that sets scrollbar
 * overflow inside the loaded tab frames, and it appends functions that re-evaluate per-tab visible
 * and enabled expressions. The getter rebuilds documentNames and adds entries to UsedItems, which
 * maps a span id to "index.controlName" for the first tab that claims it. Entries written under
 * another control's name decide how the first tab is loaded. SpanIds is indexed in step with
 * TabConfig.ColumnsFields, so it needs at least as many entries as there are tab items.
 */
using Graphics.Objects.Properties;
using System;
using System.Collections.Generic;

namespace Graphics.Objects
{
    public partial class GTab : AbstractGObjectWithoutAction, ICloneable
    {
        public override string HTMLLogics
        {
            get
            {
                // Prefix put before each tab item's Path when building the URL of the page loaded
                // into a tab.
                string path = ParentDocument.WebRelativePath;
                string content = "";
                // Rebuilt on every read of the property and filled with each tab item's Path in
                // the hot-key loop further down.
                documentNames = new List<string>();
                string name = Name.Text;

                // These CSS overflow values are used only by the generated HideTabScroll function.
                string sHorizontalScroll = HorizontalScroll.Value ? "auto" : "hidden";
                string sVerticalScroll = VerticalScroll.Value ? "auto" : "hidden";

                int i = 0;
                string expressions = "";

                foreach (GTabItem tabItem in TabConfig.ColumnsFields)
                {
                    // An enabled script is generated only when the expression contains '@'. The
                    // literal "false" is handled instead by the tabs create callback.
                    bool hasEnabledTags = tabItem.IsEnabled.Expression != null && tabItem.IsEnabled.Expression.Contains("@");
                    // Names are unique per control and span: with name "T1" and SpanIds[0] "A"
                    // this gives Expr_T1A_Enabled.
                    string enabledFunc = "Expr_" + name + SpanIds[i] + "_Enabled";

                    if (tabItem.IsVisible.Expression != null)
                    {
                        string visibleScript = "";
                        string visibleTags;
                        string visibleAddTags = "";
                        // Parse returns the JavaScript form of the expression and outputs the tags
                        // it depends on. The trailing newline is trimmed so the result can sit
                        // inside an if condition.
                        string visibleExpr = ParentDocument.Parse(tabItem.IsVisible.Expression, out visibleTags, false, false).TrimEnd('\n');

                        // With no tags, visibleScript stays empty and nothing is added for this
                        // item.
                        if (visibleTags != "")
                        {
                            string visibleFunc = "Expr_" + name + SpanIds[i] + "_Visible";
                            string visibleFirstTime = "firstTime" + name + SpanIds[i] + "_Visible";

                            // The firstTime flag is passed to SetVisibilityTag; it is true on the
                            // first call only and is cleared at the end of the function.
                            visibleScript += "\t\t\tvar " + visibleFirstTime + " = true;\n";
                            visibleScript += "\t\t\tfunction " + visibleFunc + "()\n\t\t\t{\n";
                            // The "function$tags" string is turned by ParseAddExpressionTags into
                            // the argument registered with AddExpressionToList.
                            visibleAddTags += visibleFunc + "$" + visibleTags;
                            // The result is stringified and uppercased, so false, "False" and 0
                            // all hide the tab and any other value shows it. For example, false
                            // becomes "FALSE" and leads to SetVisibilityTag(i,false,...).
                            visibleExpr = "(" + visibleExpr + ").toString().toUpperCase()";
                            visibleScript += "\t\t\t\tif(" + visibleExpr + " == 'FALSE' || " + visibleExpr + " == '0'){\n";
                            visibleScript += "\t\t\t\t\t" + name + ".SetVisibilityTag(" + i + ",false," + visibleFirstTime + ");\n";
                            visibleScript += "\t\t\t\t}else{\n";
                            visibleScript += "\t\t\t\t\t" + name + ".SetVisibilityTag(" + i + ",true," + visibleFirstTime + ");\n";
                            visibleScript += "\t\t\t\t}\n";
                            visibleScript += "\t\t\t\t" + visibleFirstTime + " = false;\n";
                            visibleScript += "\t\t\t}\n\t\t\tAddExpressionToList('" + ParentDocument.ParseAddExpressionTags(visibleAddTags) + "');\n";
                        }

                        expressions += visibleScript;
                    }

                    if (hasEnabledTags)
                    {
                        string enabledScript = "";
                        string enabledTags;
                        string enabledFirstTime = "firstTime" + name + SpanIds[i] + "_Enabled";

                        enabledScript += "\t\t\tvar " + enabledFirstTime + " = true;\n";
                        enabledScript += "\t\t\tfunction " + enabledFunc + "()\n\t\t\t{\n";
                        // The var and function header are written before the tags are known. If
                        // enabledTags comes back empty, the whole enabledScript is dropped.
                        string enabledExpr = ParentDocument.Parse(tabItem.IsEnabled.Expression, out enabledTags, false, false).TrimEnd('\n');

                        if (enabledTags != "")
                        {
                            string enabledAddTags = enabledFunc + "$" + enabledTags;
                            enabledExpr = "(" + enabledExpr + ").toString().toUpperCase()";
                            enabledScript += "\t\t\t\tif(" + enabledExpr + " == 'FALSE' || " + enabledExpr + " == '0'){\n";
                            enabledScript += "\t\t\t\t\t" + name + ".SetIsEnabledTag(" + i + ",false," + enabledFirstTime + ");\n";
                            enabledScript += "\t\t\t\t}else{\n";
                            enabledScript += "\t\t\t\t\t" + name + ".SetIsEnabledTag(" + i + ",true," + enabledFirstTime + ");\n";
                            enabledScript += "\t\t\t\t}\n";
                            enabledScript += "\t\t\t\t" + enabledFirstTime + " = false;\n";
                            enabledScript += "\t\t\t}\n\t\t\tAddExpressionToList('" + ParentDocument.ParseAddExpressionTags(enabledAddTags) + "');\n";
                            expressions += enabledScript;
                        }
                    }

                    // i keeps the tab index aligned with SpanIds for the names and SetXxxTag
                    // calls.
                    i++;
                }

                // Before a tab activates, the handler forwards the new tab's index to the
                // generated SelectionChange function.
                content = "\n\t\t$(\"#" + name + "\").on(\"tabsbeforeactivate\", function( event, ui ) {\n";
                content += "\t\tvar index = ui.newTab.index();\n";
                content += "\t\t" + name + "SelectionChange(event, index );\n\t\t});\n";

                string offsetName = name + "ItemOffset";
                // Starts at 10 and becomes the first tab link's offsetHeight plus offsetTop plus 2
                // when that link exists. For example, height 24 and top 3 give 29.
                content += "\t\tvar " + offsetName + " = 10;\n";

                if (TabConfig.ColumnsFields.Count > 0)
                {
                    content += "\t\tvar defaultTabItem = $('#link" + name + SpanIds[0] + "')\n";
                    content += "\t\tif(defaultTabItem.length > 0)\n";
                    content += "\t\t\t" + offsetName + " = defaultTabItem[0].offsetHeight + defaultTabItem[0].offsetTop + 2;\n";
                }

                content += "\t\tfunction " + name + "SelectionChange(event, index ) {\n";
                content += "\t\t\t" + name + "SelectedIndex = index;\n";

                i = 0;
                bool first = true;

                // Every span is emptied first, so only the newly selected tab holds loaded
                // content.
                for (int y = 0; y < SpanIds.Count; y++)
                {
                    content += "\t\t\t\t$('#" + name + SpanIds[y] + "').html(\"\");\n";
                }

                // Generates an if/else-if chain on index. Backslashes in Path become slashes and
                // "__tab__.html" is appended, so "a\b" loads path + "a/b__tab__.html".
                foreach (GTabItem tabItem in TabConfig.ColumnsFields)
                {
                    content += "\t\t\t";
                    // "else " is written only after some earlier item has newly added its span to
                    // UsedItems.
                    content += !first ? "else " : "";
                    content += "if (index === " + i + ") {\n";
                    content += "\t\t\t\t$('#" + name + SpanIds[i] + "').load(\"" + path + tabItem.Path.Replace("\\", "/") + "__tab__.html\");\n";
                    content += "\t\t\t\t$('#" + name + SpanIds[i] + "')[0].style.cssText = \"position:absolute; margin:4px; z-index:-6;\";\n";
                    content += "\t\t\t}\n";

                    // The first claim on a span id wins. For example, the value "2.T1" records tab
                    // index 2 of control T1.
                    if (!UsedItems.ContainsKey(SpanIds[i]))
                    {
                        UsedItems.Add(SpanIds[i], $"{i}.{name}");
                        first = false;
                    }

                    i++;
                }

                content += "\t\t}\n";

                content += "\t\t$(\"#" + name + "\").on(\"tabscreate\", function( event, ui ) {});\n";
                content += "\t\t$(\"#" + name + "\").tabs({\n";
                content += "\t\t\tcreate: function(event, ui)\n\t\t\t{";

                // In the create callback, a tab whose enabled expression is exactly "false" is
                // disabled, and one whose visible expression is exactly "false" has both its link
                // and its panel hidden.
                int m = 0;
                foreach (GTabItem tabItem in TabConfig.ColumnsFields)
                {
                    if (tabItem.IsEnabled.Expression == "false")
                    {
                        content += "$(\"#" + name + "\").tabs(\"disable\"," + m + ");\n";
                    }

                    if (tabItem.IsVisible.Expression == "false")
                    {
                        content += "\t\t\t\t$(\"#link" + name + SpanIds[m] + "\").hide();\n";
                        content += "\t\t\t\t$(\"#" + name + SpanIds[m] + "\").hide();\n";
                    }

                    m++;
                }

                content += "event.preventDefault();}\n\t\t});\n";

                // Reapplies the tabs options, with active and disabled taken from the JavaScript
                // object named after the control.
                content += "\t\tvar options" + name + " = $('#" + name + "').tabs( 'option' );\n";
                content += "\t\toptions" + name + ".active = " + name + ".active;\n";
                content += "\t\toptions" + name + ".disabled = " + name + ".disabledTabs;\n";
                content += "\t\t$(\"#" + name + "\").tabs(options" + name + ");\n";

                Dictionary<int, GHotKeys> dictHotKeys = new Dictionary<int, GHotKeys>();
                bool firstItem = true;
                i = 0;

                foreach (GTabItem tabItem in TabConfig.ColumnsFields)
                {
                    // Only items with a non-empty HKKey get a hot key, keyed by their tab index.
                    if (tabItem.HotKey is not null && !string.IsNullOrEmpty(tabItem.HotKey.HKKey))
                    {
                        dictHotKeys.Add(i, tabItem.HotKey);
                    }

                    documentNames.Add(tabItem.Path);

                    // Only the first tab item gets the initial-load logic.
                    if (firstItem)
                    {
                        bool handled = false;

                        // Looks for the UsedItems entry for the first tab's span. Entries recorded
                        // under this control's own name are skipped.
                        foreach (string s in UsedItems.Keys)
                        {
                            if (!s.Equals(SpanIds[i]))
                                continue;

                            string sOld;
                            UsedItems.TryGetValue(s, out sOld);
                            // Splits "index.name" at the first dot: "1.Outer" gives activeIndex 1
                            // and sOld "Outer".
                            int activeIndex = int.Parse(sOld.Substring(0, sOld.IndexOf(".")));
                            sOld = sOld.Substring(sOld.IndexOf(".") + 1);

                            if (sOld == name)
                                continue;

                            // If the other control is showing the tab at the recorded index,
                            // SelectionChange(0) runs after 20 ms. Otherwise the first tab's page
                            // is loaded right away.
                            content += "\t\tvar active = $('#" + sOld + "').tabs('option', 'active');\n";
                            content += "\t\tif (active == " + activeIndex + ") {\n";
                            content += "\t\t\tsetTimeout(function() {\n\t\t\t\t" + name + "SelectionChange(\"\", 0);\n\t\t\t}, 20);\n";
                            content += "\t\t} else {\n";
                            content += "\t\t\t$('#" + name + SpanIds[i] + "').load(\"" + path + tabItem.Path.Replace("\\", "/") + "__tab__.html\");\n";
                            content += "\t\t\t$('#" + name + SpanIds[i] + "')[0].style.cssText = \"position:absolute; margin:4px; z-index:-6;\";\n\t\t}\n";
                            handled = true;
                            break;
                        }

                        // With no entry from another control, the first tab's page is loaded
                        // immediately.
                        if (!handled)
                        {
                            content += "\t\t$('#" + name + SpanIds[i] + "').load(\"" + path + tabItem.Path.Replace("\\", "/") + "__tab__.html\");\n";
                            content += "\t\t$('#" + name + SpanIds[i] + "')[0].style.cssText = \"position:absolute; margin:4px; z-index:-6;\";\n";
                        }

                        firstItem = false;
                    }

                    i++;
                }

                // After 10 ms, ChangeSelectedTab selects tab 0 of this control.
                content += "\n\t\tsetTimeout(function() {\n";
                content += "\t\t\tChangeSelectedTab(" + name + ", 0);\n";
                content += "\t\t}, 10);\n";

                if (dictHotKeys.Count > 0)
                {
                    content += "\t\t$(document).ready(function()\n";
                    content += "\t\t{\n";
                    content += "\t\t\t$(document).keydown(function(e)\n";
                    content += "\t\t\t{\n";
                    // The key is compared as the uppercase character of keyCode, which is why
                    // HKKey is uppercased. Only the modifiers that are set are tested, so a plain
                    // X hot key also fires on Ctrl+X.
                    content += "\t\t\t\tvar k = String.fromCharCode(e.keyCode);\n";

                    foreach (KeyValuePair<int, GHotKeys> pair in dictHotKeys)
                    {
                        string s1, s2, s3;

                        if (pair.Value.HasCtrlMod)
                            s1 = "e.ctrlKey == true && ";
                        else
                            s1 = "";

                        if (pair.Value.HasShiftMod)
                            s2 = "e.shiftKey == true && ";
                        else
                            s2 = "";

                        if (pair.Value.HasAltMod)
                            s3 = "e.altKey == true && ";
                        else
                            s3 = "";

                        content += "\t\t\t\tif(" + s1 + s2 + s3 + "k == '" + pair.Value.HKKey.ToUpper() + "')\n";
                        content += "\t\t\t\t\tChangeSelectedTab(" + name + ", " + pair.Key + ");\n";
                    }

                    content += "\t\t\t});\n";
                    content += "\t\t});\n";
                }

                // Scroll handling is emitted only when at least one scroll direction is turned
                // off.
                if (!HorizontalScroll.Value || !VerticalScroll.Value)
                {
                    // The retry runs every 50 ms until HideTabScroll returns true. As generated,
                    // HideTabScroll ends with return false, so it keeps reapplying overflow to the
                    // active tab frame.
                    content += "\t\tsetTimeout(" + name + "TryHideTabScroll, 50);\n";
                    content += "\t\tfunction " + name + "TryHideTabScroll(){\n";
                    content += "\t\t\tvar canFinalize = " + name + "HideTabScroll();\n";
                    content += "\t\t\tif(!canFinalize){\n";
                    content += "\t\t\t\tsetTimeout(" + name + "TryHideTabScroll, 50);\n";
                    content += "\t\t\t}\n";
                    content += "\t\t}\n";

                    content += "\t\tfunction " + name + "HideTabScroll(){\n";
                    content += "\t\t\tvar selectedTab = $('#" + name + "').tabs('option', 'active');\n";

                    // Only spans whose UsedItems entry belongs to this control get a branch. Each
                    // branch targets the body of the frame with id "tab" plus the span id.
                    for (int y = 0; y < TabConfig.ColumnsFields.Count; y++)
                    {
                        string sOldb = "";
                        UsedItems.TryGetValue(SpanIds[y], out sOldb);

                        // sOldb is null when the span id has no UsedItems entry, and such spans
                        // are skipped.
                        if (sOldb != null && sOldb.Substring(sOldb.IndexOf(".") + 1) == name)
                        {
                            content += "\t\t\tif (selectedTab == " + y + " && $('#tab" + SpanIds[y] + "') != undefined  && $('#tab" + SpanIds[y] + "').length > 0 && $('#tab" + SpanIds[y] + "')[0].contentDocument.body != null) {\n";
                            content += "\t\t\t\t$('#tab" + SpanIds[y] + "')[0].contentDocument.body.style.overflowX = '" + sHorizontalScroll + "';\n";
                            content += "\t\t\t\t$('#tab" + SpanIds[y] + "')[0].contentDocument.body.style.overflowY = '" + sVerticalScroll + "';\n";
                            content += "\t\t\t}\n";
                        }
                    }

                    content += "\t\t\treturn false;\n";
                    content += "\t\t}\n";
                }

                // The visibility and enabled expression functions collected in the first loop go
                // at the end of the script.
                content += expressions;
                return content;
            }
        }
    }
}
