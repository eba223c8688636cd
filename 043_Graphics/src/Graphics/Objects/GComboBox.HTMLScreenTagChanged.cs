/*
 * Generates the browser-side JavaScript a combo box needs to follow screen tag changes. It also
 * exposes its configuration properties to the property grid. HTMLScreenTagChanged and
 * HTMLScreenTagExpressions walk CBItems in the same order, so both use the same item position c:
 * the first sets optIndex to it, and the second names each Expr_opt function with it. The snippets
 * also rely on script helpers defined elsewhere on the page, such as GetITagsNames,
 * ScriptTagValues, GetKey and AddExpressionToList.
 */
using ConfigSuite.AttributeHelper;
using Graphics.Objects.Properties;
using Kernel.Tag;
using System;


namespace Graphics.Objects
{
    public partial class GComboBox : AbstractGObjectWithActionRotatable, ICloneable, IEventHandler, INumberOfDecimals
    {
        public override string HTMLScreenTagChanged
        {
            get
            {
                // res accumulates the script, c is the position of the current item, and d records
                // whether any '#' branch has been emitted so far. b is passed by reference to
                // BuildOptionScript and is also advanced for '#' items and plain items.
                string res = "";
                int b = 0;
                int c = 0;
                bool d = false;

                res += "\t\t\tvar comboName;\n";
                res += "\t\t\tvar optIndex;\n";
                foreach (var CBItem in CBItems)
                {
                    var s = comboItems[c].Text.Expression;
                    if (s.StartsWith('@'))
                    {
                        BuildOptionScript(s, Name.Text, ref b, false);
                    }
                    else if (s.StartsWith('#'))
                    {
                        var tagName = s.Substring(1);
                        // The first '#' item opens with "if" and later ones with "else if". For a
                        // combo named cb with items "A", "#T1", "#T2", this emits if(screenTag ==
                        // 'T1') {comboName='cb'; optIndex='1';} else if(screenTag == 'T2') {…
                        // optIndex='2';}.
                        res += $"\t\t\t{(d ? "else " : "")}if(screenTag == '{tagName}') {{\n";
                        res += $"\t\t\t\tcomboName = '{Name.Text}';\n";
                        res += $"\t\t\t\toptIndex = '{c}';\n";
                        res += "\t\t\t}\n";
                        d = true;
                        b++;
                    }
                    else
                    {
                        b++;
                    }
                    c++;
                }

                // With no '#' item there is no branch to set comboName or optIndex, so the shared
                // tail is left out and the property yields an empty string.
                if (!d)
                    return "";

                // The item whose option id is 'opt' + optIndex + comboName acts as an anchor, and
                // new options are inserted right after it. If that element is absent, index is -1
                // and insertion starts at position 0.
                res += "\t\t\tvar optCombo = document.getElementById('opt' + optIndex + comboName);\t\n";
                res += "\t\t\tvar combo = document.getElementById(comboName);\n";
                res += "\t\t\tvar index = optCombo !== undefined && optCombo !== null ? optCombo.index : -1;\n";
                // A tag wrapped in single quotes, such as 'abc' (length above 1), is treated as
                // literal text. The script adds one option reading abc after the anchor.
                res += "\t\t\tvar isConstant = tag.length > 1 && tag[0] == \"'\" &&  tag[tag.length-1] == \"'\";\n";
                res += "\t\t\tif(isConstant) {\n";
                res += "\t\t\t\tvar newOption = document.createElement('option');\n";
                res += "\t\t\t\tnewOption.text = tag.substring(1, tag.length - 1);\n";
                res += "\t\t\t\tcombo.add(newOption, index + 1);\n";
                res += "\t\t\t} else {\n";
                res += "\t\t\t\tvar tagName = tag.toUpperCase();\n";
                res += "\t\t\t\tvar tags = GetITagsNames(tagName);\n";
                res += "\t\t\t\tvar selIndex = combo.selectedIndex;\n";
                res += "\t\t\t\tvar needSelect = false;\n";
                // Previously inserted options for this anchor share the id prefix 'opt' + optIndex
                // + comboName + '_'. Walking backwards means removing one does not shift the
                // options still to be visited. needSelect remembers whether the selected option
                // was among those removed.
                res += "\t\t\t\tfor(var i=combo.options.length-1;i>=0;i--) {\n";
                res += "\t\t\t\t\tvar opt = combo.options[i];\n";
                res += "\t\t\t\t\tif(opt.id.startsWith('opt' + optIndex + comboName + '_')) {\n";
                res += "\t\t\t\t\t\tcombo.remove(i);\n";
                res += "\t\t\t\t\t\tRemoveExpressionToList('Expr_opt' + optIndex + comboName + '_items');\n";
                res += "\t\t\t\t\t\tif(selIndex == i)\n";
                res += "\t\t\t\t\t\t\tneedSelect = true;\n";
                res += "\t\t\t\t\t}\n";
                res += "\t\t\t\t}\n";
                // Each tag name returned by GetITagsNames becomes one option, and index increments
                // after each so the options keep the returned order after the anchor. The option's
                // tag field stores the name, which the Expr_opt refresh function reads later. The
                // selection is restored only at position selIndex, and only if the removal step
                // cleared it.
                res += "\t\t\t\tfor (var i=0;i<tags.length;i++) {\n";
                res += "\t\t\t\t\tvar tagValue = ScriptTagValues[GetKey(tags[i].toUpperCase() + ';0')]\n";
                res += "\t\t\t\t\tvar newOption = document.createElement('option');\n";
                res += "\t\t\t\t\tnewOption.id = 'opt' + optIndex + comboName + '_' + index;\n";
                res += "\t\t\t\t\tnewOption.tag = tags[i];\n";
                res += "\t\t\t\t\tnewOption.text = tagValue;\n";
                res += "\t\t\t\t\tcombo.add(newOption, index + 1);\n";
                res += "\t\t\t\t\tAddExpressionToList('Expr_opt' + + optIndex + comboName + '_items' + tagValueSeparator + newOption.id + '$' + tags[i], true);\n";
                res += "\t\t\t\t\tif(needSelect && selIndex == index+1)\n";
                res += "\t\t\t\t\t\tcombo.selectedIndex = index+1;\n";
                res += "\t\t\t\t\tindex++;\n";
                res += "\t\t\t\t}\n";
                res += "\t\t\t}\n";

                return res;
            }
        }

        public override string HTMLScreenTagExpressions
        {
            get
            {
                string str = "";

                // c advances for every item, not only '#' items, so each generated function name
                // uses the same index that HTMLScreenTagChanged assigns to optIndex.
                int c = 0;
                foreach (var item in CBItems)
                {
                    var s = item.Text.Expr;
                    if (s.StartsWith('#'))
                    {
                        // Each generated function takes an option element id, looks up the
                        // option's stored tag in ScriptTagValues and rewrites the option's text
                        // with the current value.
                        str += $"\t\tfunction Expr_opt{c}{Name.Text}_items(id){{\n";
                        str += $"\t\t\tvar opt = document.getElementById(id);\n";
                        str += $"\t\t\tif(opt !== undefined && opt.tag !== undefined) {{\n";
                        str += $"\t\t\t\tvar tagValue = ScriptTagValues[GetKey(opt.tag)];\n";
                        str += $"\t\t\t\topt.text = tagValue;\n";
                        str += $"\t\t\t}}\n";
                        str += $"\t\t}}\n";
                    }

                    c++;
                }

                // The ready handler is emitted only when at least one function was generated. On
                // page load it replays every entry of InitialScreenTagDic through
                // ScreenTagChanged, so dynamic items are filled before any live change arrives.
                if (!string.IsNullOrEmpty(str))
                {
                    str += $"\t\t$(document).ready(function() {{\n";
                    str += $"\t\t\tif(InitialScreenTagDic !== undefined)\n";
                    str += $"\t\t\t\tfor (const [key, value] of Object.entries(InitialScreenTagDic))\n";
                    str += $"\t\t\t\t\tScreenTagChanged(key, value);\n";
                    str += $"\t\t}});\n";
                }

                return str;
            }
        }

        public override string HTMLReloadCode
        {
            get
            {
                var txt = base.HTMLReloadCode;
                // When emitWindowLoad is set, the reload call is bracketed in a fixed order. The
                // script sets isReloading, calls toggleOption(true) on each dynamic name, runs
                // ReloadDynamic, then calls toggleOption(false) on each name and finally clears
                // isReloading.
                if (emitWindowLoad)
                {
                    txt += $"\t\t\t\t{Name.Text}.isReloading = true;\n";
                    foreach (var s in dynamicNames)
                        txt += $"\t\t\t\tjQuery({s}).toggleOption(true);\n";
                    txt += $"\t\t\t\t{Name.Text}.ReloadDynamic(\"{Name.Text}\");\n";
                    foreach (var s in dynamicNames)
                        txt += $"\t\t\t\tjQuery({s}).toggleOption(false);\n";
                    txt += $"\t\t\t\t{Name.Text}.isReloading = false;\n";
                }

                return txt;
            }
        }

        /// <summary>
        /// The Attribute* entries supply the display name, category, description and tooltip
        /// resource keys. OrderCategory places ItemsList first among the properties in its
        /// category, followed by SelectedIndex, SelectedText and InputEnabled.
        /// </summary>
        [AttributeDisplayName("DisplayName_ItemList"), AttributeCategory("Category_Configuration"), AttributeDescription("Description_ItemList"), OrderCategory(1)]
        [AttributeTooltip("PropertyGrid_Config_Items")]
        public GItemList ItemsList
        {
            get { return itemsList; }
            set
            {
                itemsList = value;
            }
        }

        [AttributeTooltip("PropertyGrid_Config_SelectedIndex"), OrderCategory(2), AttributeDisplayName("DisplayName_SelectedIndex"), AttributeDescription("Description_SelectedIndex"), AttributeCategory("Category_Configuration")]
        public GExpr SelectedIndex
        {
            get { return selectedIndex; }
            set
            {
                selectedIndex = value;
            }
        }

        [AttributeTooltip("PropertyGrid_Config_SelectedText"), AttributeDisplayName("DisplayName_SelectedText"), AttributeDescription("Description_SelectedText"), AttributeCategory("Category_Configuration"), OrderCategory(3)]
        public GExpr SelectedText
        {
            get { return selectedText; }
            set
            {
                selectedText = value;
            }
        }

        [AttributeDisplayName("DisplayName_InputEnabled"), OrderCategory(4), AttributeDescription("Description_InputEnabled"), AttributeCategory("Category_Configuration"), AttributeTooltip("PropertyGrid_Config_InputEnabled")]
        public GBool InputEnabled
        {
            get { return inputEnabled; }
            set
            {
                inputEnabled = value;
            }
        }
    }
}
