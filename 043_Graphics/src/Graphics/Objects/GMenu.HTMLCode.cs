/*
 * Renders a menu as a web page fragment and runs its item logic when a hot key is pressed.
 * HTMLHeadCode emits a style block whose selectors use the menu's name as the element id.
 * HTMLBodyCode emits an absolutely positioned ul element and has the menu config render the items
 * inside it. HTMLLogics emits jQuery click handlers and, where an item has a hot key, keydown
 * handlers. Both the head code and the script output depend on shared state: maxItemWidth is
 * treated as not yet computed while it is zero.
 */
using System;
using System.Windows;
using System.Windows.Media;

using ConfigSuite.AttributeHelper;
using Kernel;
using Kernel.Security;

using ConfigSuite.Internationalization;
using Graphics.Objects.Properties;

namespace Graphics.Objects
{
    public partial class GMenu : AbstractObjectWithItems, ICloneable
    {
        /// <summary>
        /// Runs logic only for leaf items registered under the pressed key, and only on key down.
        /// For each leaf it executes every ancestor's logic from the nearest one upward, then the
        /// leaf's own logic. Any exception is swallowed by the empty catch.
        /// </summary>
        public override void ExecuteHotKey(GHotKeys hotKey, HotKeyExecuteAction action)
        {
            try
            {
                // Nothing happens unless the permission check passes and the menu's enabled
                // expression is true; key-up events are ignored.
                if (PermissionHandler.CanEditDoAction(this)==true)
                {
                    if (IsEnabled.ExpressionBool == true && action == HotKeyExecuteAction.KeyDown)
                    {
                        foreach (GTreeItem i in hotKeyItems[hotKey])
                        {
                            // Items that have children are skipped, so a hot key that is bound to
                            // a submenu header does nothing.
                            if (i.Items.Count > 0) continue;

                            GTreeItem k = i;

                            // Stops at the ancestor whose parent has a null Value. For example,
                            // with leaf C under B under A under a root whose Value is null, B
                            // runs, then A, and the loop ends before the root; C runs after the
                            // loop.
                            while (k.Parent.Value != null)
                            {
                                GTreeItem j = k.Parent;

                                if (j.Logic.LogicalUnit != null)
                                {
                                    if (j.Logic.LogicalUnit.IsSubscribed == false)
                                    {
                                        // Units are subscribed lazily on first use, before they
                                        // are executed; each unit receives itself as its only
                                        // argument.
                                        j.Logic.LogicalUnit.Subscribe(this._engine, this, this.GetLogicID(j.Logic.LogicalUnit), true);
                                    }

                                    j.Logic.LogicalUnit.Execute(new object[] { j.Logic.LogicalUnit });
                                }

                                k = j;
                            }

                            // Unlike the ancestors, the leaf's logical unit is used without a null
                            // check.
                            if (i.Logic.LogicalUnit.IsSubscribed == false)
                            {
                                i.Logic.LogicalUnit.Subscribe(this._engine, this, this.GetLogicID(i.Logic.LogicalUnit), true);
                            }
                            i.Logic.LogicalUnit.Execute(new object[] { i.Logic.LogicalUnit });
                        }
                    }
                }
            }
            catch(Exception)
            { 
            }
        }

        /// <summary>
        /// The selectors combine the id with the menu class (for example "#name.menu li"), so they
        /// match the ul that HTMLBodyCode writes with class "menu clearfix".
        /// </summary>
        public override string HTMLHeadCode
        {
            get
            {
                string sBackground = Background.GetHTML("background", Size._Width, Size._Height, ParentDocument?.WebRelativePath);
                string color = foregroundBrush.GetSelectedColorHexaWithOpacity();

                string sReturn = "";
                sReturn += "\t\t<style>\n";
                sReturn += "\t\t\t#" + Name.Text + " { padding:0; margin:0; list-style:none; position:relative; z-index:500; list-style:none; " + sBackground + "; }\n";
                sReturn += "\t\t\t#" + Name.Text + ".clearfix:after{ content:'.'; display:block; clear:both; height:0; line-height:0; font-size:0; visibility:hidden; overflow:hidden; }\n";

                sReturn += "\t\t\t#" + Name.Text + ".menu a { text-decoration:none; display:block; padding:6px; color:" + color + "; " + fontFormat.CSSFontCode + " }\n";

                // A horizontal menu floats its top-level items side by side. A vertical menu
                // instead gives every li the fixed width maxItemWidth.
                if(Orientation.SelectedValue == StringTable.GMenuOrientation_Horizontal)
                {
                    sReturn += "\t\t\t#" + Name.Text + ".menu li { position:relative; }\n";
                    sReturn += "\t\t\t#" + Name.Text + ".menu > li { float:left; }\n";
                }
                else
                {
                    // A zero maxItemWidth means the widths have not been computed, so FromGTree is
                    // run over the tree items before the value is written into the CSS.
                    if (maxItemWidth == 0)
                    {
                        FromGTree(menuConfig.TreeViewItems);
                    }

                    sReturn += "\t\t\t#" + Name.Text + ".menu li { position:relative; width:" + maxItemWidth + "px; }\n";
                }

                // Renames the background-color property in the pressed brush's output to
                // background for the hover rule.
                sReturn += "\t\t\t#" + Name.Text + ".menu > li:hover { " + PressedBrush.GetHTML("background", Size._Width, Size._Height, ParentDocument?.WebRelativePath).Replace("background-color", "background") + "; }\n";

                // Submenus stay hidden until their parent li is hovered.
                sReturn += "\t\t\t#" + Name.Text + ".menu li:hover > .sub-menu { display:block; }\n";

                if(Orientation.SelectedValue == StringTable.GMenuOrientation_Horizontal)
                {
                    if (maxItemWidth == 0)
                    {
                        FromGTree(menuConfig.TreeViewItems);
                    }

                    // In a horizontal menu, first-level submenus drop below their item at the
                    // measured width. In a vertical menu they open to the right at 99%, so they
                    // slightly overlap the item.
                    sReturn += "\t\t\t#" + Name.Text + " .sub-menu { display: none; position: absolute; width: " + maxItemWidth + "px; " + Background.GetHTML("background", maxItemWidth, maxItemHeight, ParentDocument?.WebRelativePath) + "; }\n";
                }
                else
                {
                    sReturn += "\t\t\t#" + Name.Text + " .sub-menu { display: none; position: absolute; top:0; left:99%; " + Background.GetHTML("background", maxItemWidth, maxItemHeight, ParentDocument?.WebRelativePath) + "; }\n";
                }

                sReturn += "\t\t\t#" + Name.Text + " .sub-menu li:hover { " + PressedBrush.GetHTML("background", Size._Width, Size._Height, ParentDocument?.WebRelativePath).Replace("background-color", "background") + "; }\n";
                // Nested submenus always open to the right, whatever the orientation.
                sReturn += "\t\t\t#" + Name.Text + " .sub-menu .sub-menu { top:0; left:99%; }\n";

                sReturn += "\t\t</style>\n\n";

                return sReturn;
            }
        }

        public override string HTMLBodyCode
        {
            get
            {
                // Only the tooltip is HTML-encoded before it is placed in the title attribute.
                string sTooltip = System.Net.WebUtility.HtmlEncode(GetTooltipValue());

                string sReturn = "";
                // Position is truncated to whole pixels. Size goes through Math.Round on a
                // decimal, which uses banker's rounding, so a height of 10.5 becomes 10 and 11.5
                // becomes 12.
                sReturn = "\t\t\t\t" + "<ul class=\"menu clearfix\" id=\"" + Name.Text + "\" name=\"" + Name.Text + "\" title=\"" + sTooltip + "\"  style=\"position:absolute; top:" + ((int)Location._Top).ToString() + "px; left:" + ((int)Location._Left).ToString() + "px; height:" + ((int)Math.Round((decimal)Size._Height, 0)).ToString() + "px; width:" + ((int)Math.Round((decimal)Size._Width, 0)).ToString() + "px;z-index: " + ZIndex.ToString() + "\">\n";

                string sFont = Format.Family;
                double sSize = Format.Size;
                // The font is built from the format's family and point size by way of a string
                // round-trip; it is handed to GetHTMLMenuCode and disposed afterwards.
                System.Drawing.Font myFont = new System.Drawing.Font(sFont, float.Parse(sSize.ToString()), System.Drawing.GraphicsUnit.Point);
                sReturn += this.MenuConfig.GetHTMLMenuCode("\t\t\t\t",
                    Name.Text, this.ParentDocument.WebRelativePath, myFont, Orientation.SelectedValue == StringTable.GMenuOrientation_Horizontal);
                myFont.Dispose();

                sReturn += "\t\t\t\t</ul>\n\n";

                return sReturn;
            }
        }

        public override string HTMLLogics
        {
            get
            {
                string sReturn2 = "\t\t\t";
                string sReturn = "";

                foreach (GTreeItem i in menuConfig.AllGTreeItems)
                {
                    // Items with children are never emitted. A leaf is emitted if either it or its
                    // parent has logic code.
                    if (string.IsNullOrEmpty(i.Logic.Code) == true || i.Items.Count > 0)
                    {
                        if (string.IsNullOrEmpty(i.Parent.Logic.Code) == true || i.Items.Count > 0) continue;
                    }

                    // The click handler targets the element whose id is an underscore followed by
                    // the item's hash code, for example "#_12345".
                    sReturn += "\n" + sReturn2 + "$('#_" + i.GetHashCode() + "').click(function(e)\n";
                    sReturn += sReturn2 + "{\n";

                    string sHotkey = "";

                    bool bHasHotkey = string.IsNullOrEmpty(i.HotKey.HKKey) == false;

                    if (bHasHotkey == true)
                    {
                        sHotkey += "\n" + sReturn2 + "$(document).ready(function()\n";
                        sHotkey += sReturn2 + "{\n";
                        sHotkey += sReturn2 + "\t$(document).keydown(function(e)\n";
                        sHotkey += sReturn2 + "\t{\n";

                        // The key code is turned into a character and compared with the
                        // upper-cased hot key. For example, HKKey "s" with Ctrl gives the
                        // condition e.ctrlKey == true && k == "S".
                        sHotkey += sReturn2 + "\t\tvar k = String.fromCharCode(e.keyCode);\n";

                        string ctrlKey = "";
                        if (i.HotKey.HasCtrlMod == true)
                        {
                            ctrlKey = "e.ctrlKey == true && ";
                        }

                        string shiftKey = "";
                        if (i.HotKey.HasShiftMod == true)
                        {
                            shiftKey = "e.shiftKey == true && ";
                        }

                        string altKey = "";
                        if (i.HotKey.HasAltMod == true)
                        {
                            altKey = "e.altKey == true && ";
                        }

                        sHotkey += sReturn2 + "\t\tif (" + ctrlKey + shiftKey + altKey + "k == \"" + i.HotKey.HKKey.ToUpper() + "\")\n";

                        sHotkey += sReturn2 + "\t\t{\n";
                    }

                    GTreeItem j = i;

                    // Walks from the item itself up through every parent until null, so the item's
                    // script comes first and the ancestors' scripts follow, nearest first.
                    while (j != null)
                    {
                        // Looks up the script by the generated function name, then rewrites it
                        // with RemovePHIFunctionPolymorphism and FixObjectCalls.
                        string sJs = this.ParentDocument.GetJsCodeByFunctionName(GenerateCsToJsFunctionName(j.Logic.FunctionName), false);
                        sJs = this.RemovePHIFunctionPolymorphism(sJs);
                        sJs = this.FixObjectCalls(sJs, this.ParentDocument.RegexObjects);

                        // Levels with no script add nothing to either handler.
                        if (sJs != string.Empty)
                        {
                            sReturn += this.ParentDocument.MakeLeftIdentation(sJs.TrimStart(), sReturn2 + "\t");

                            if (bHasHotkey == true)
                            {
                                sHotkey += this.ParentDocument.MakeLeftIdentation(sJs.TrimStart(), sReturn2 + "\t\t\t");
                            }
                        }

                        j = j.Parent;
                    }

                    // Closes the click handler. Any hot-key block is appended after it, so each
                    // item with a hot key gets its own document-ready keydown handler.
                    sReturn += sReturn2 + "})\n";

                    if (bHasHotkey == true)
                    {
                        sHotkey += sReturn2 + "\t\t}\n";
                        sHotkey += sReturn2 + "\t})\n";
                        sHotkey += sReturn2 + "})\n";

                        sReturn += sHotkey;
                    }
                }

                return sReturn;
            }
        }
    }

}
