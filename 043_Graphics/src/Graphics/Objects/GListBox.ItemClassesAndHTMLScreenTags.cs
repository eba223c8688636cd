/*
 * Gives a list box two nested item types with case-insensitive value equality, and builds the
 * JavaScript that a generated HTML screen runs for the list box. Items whose text expression
 * starts with '#' are bound to screen tags. One property emits a per-item function that copies a
 * tag value into an option's text, plus a page-ready step that replays the initial tag values.
 * Another property emits the body that rebuilds those options when a tag changes, naming the
 * functions by item position and list box name in the same format. The reload property adds script
 * only for dynamic-tag list boxes.
 */
using System;
using System.Linq;
using Kernel;
using Kernel.Tag;
using Graphics.Objects.Properties;

namespace Graphics.Objects
{
    partial class GListBox :
        AbstractGObjectWithActionRotatable,
        ICloneable,
        IEventHandler,
        INumberOfDecimals
    {
        /// <summary>
        /// Identifies one tag binding by tag name, member name, property and two indexes. Two items
        /// are equal when all three names match, ignoring case under the current culture, and both
        /// indexes are identical.
        /// </summary>
        public class GListBoxTagItem : IEquatable<GListBoxTagItem>, IDisposable
        {
            private bool disposed = false;

            /// <summary>
            /// Declared as object but cast to string by GetHashCode and Equals, so each of the
            /// three names must hold a string, otherwise those casts throw InvalidCastException.
            /// </summary>
            public object TagName;
            public object MemberName;
            public object Property;
            public int Index;
            public int TagIndex;

            public override int GetHashCode()
            {
                // Sums the case-insensitive hashes of the three names plus both indexes, matching
                // Equals. Throws when any name is null, which includes after Dispose.
                return StringComparer.CurrentCultureIgnoreCase.GetHashCode((string)TagName) + StringComparer.CurrentCultureIgnoreCase.GetHashCode((string)MemberName) + StringComparer.CurrentCultureIgnoreCase.GetHashCode((string)Property) + Index + TagIndex;
            }

            /// <summary>
            /// Compares the three names in turn with current-culture case-insensitive rules and
            /// stops at the first difference. other must not be null, and this item's names must
            /// not be null either, because Equals is called on them.
            /// </summary>
            public bool Equals(GListBoxTagItem other)
            {
                if (!((string)TagName).Equals((string)other.TagName, StringComparison.CurrentCultureIgnoreCase) ||
                    !((string)MemberName).Equals((string)other.MemberName, StringComparison.CurrentCultureIgnoreCase) ||
                    !((string)Property).Equals((string)other.Property, StringComparison.CurrentCultureIgnoreCase) ||
                    !Index.Equals(other.Index)) return false;

                return TagIndex.Equals(other.TagIndex);
            }

            /// <summary>
            /// Releases the names through Dispose(true) and suppresses finalization; afterwards
            /// GetHashCode and Equals throw because the names are null.
            /// </summary>
            public virtual void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            /// <summary>
            /// Clears the three names only when disposing is true; a call with false leaves them as
            /// they are.
            /// </summary>
            protected void Dispose(bool disposing)
            {
                if (!disposed && disposing)
                {
                    TagName = null;
                    MemberName = null;
                    Property = null;
                }
            }
        }

        public partial class GListBoxRuntimeItem : IEquatable<GListBoxRuntimeItem>, IDisposable
        {
            private bool disposed = false;

            /// <summary>
            /// Cast to string when hashing, so it must hold a string.
            /// </summary>
            public object TagName;
            public int Index;

            /// <summary>
            /// Adds Index to the case-insensitive hash of TagName, so names differing only in case
            /// with the same index hash alike.
            /// </summary>
            public override int GetHashCode()
            {
                return StringComparer.CurrentCultureIgnoreCase.GetHashCode((string)TagName) + Index;
            }
        }

        private void HandleSelectedIndexChanged()
        {
            ProcessSelectedIndexChanged();
        }
        private void HandleSelectedTextChanged()
        {
            ProcessSelectedTextChanged();
        }

        #region HTML code
        /// <summary>
        /// The js code that constant expressions will be added to dictionary
        /// </summary>
        public override string HTMLScreenTagExpressions
        {
            // For each item whose Expr starts with '#', emits a function named from the item's
            // position and the list box name, e.g. item 3 of LB1 gives Expr_opt3LB1_items.
            // HTMLScreenTagChanged registers and removes functions under that same name, so the
            // two formats must stay in step.
            get
            {
                string sScreenTagExpressionCode = "\n";

                for (int i = 0; i < LBItems.Count; i++)
                {
                    if (LBItems[i].Text.Expr.StartsWith('#'))
                    {
                        sScreenTagExpressionCode += $"\t\tfunction Expr_opt{i}{Name.Text}_items(id) {{\n";
                        sScreenTagExpressionCode += $"\t\t\tlet option = document.getElementById(id);\n";
                        sScreenTagExpressionCode += $"\t\t\tif (option !== undefined && option.tag !== undefined) {{\n";
                        // The generated function reads the option's tag property, which the
                        // tag-changed script sets, and shows the current value for that tag from
                        // ScriptTagValues.
                        sScreenTagExpressionCode += $"\t\t\t\tlet tagValue = ScriptTagValues[GetKey(option.tag)];\n";
                        sScreenTagExpressionCode += $"\t\t\t\toption.text = tagValue;\n";
                        sScreenTagExpressionCode += $"\t\t\t}}\n";
                        sScreenTagExpressionCode += $"\t\t}}\n\n";
                    }
                }

                if (string.IsNullOrEmpty(sScreenTagExpressionCode)) return string.Empty;

                // The ready handler passes every entry of InitialScreenTagDic through
                // ScreenTagChanged, so options bound to tags are built once when the page loads.
                sScreenTagExpressionCode += $"\t\t$(document).ready(function() {{\n";
                sScreenTagExpressionCode += $"\t\t\tif (InitialScreenTagDic !== undefined) {{\n";
                sScreenTagExpressionCode += $"\t\t\t\tfor (const [key, value] of Object.entries(InitialScreenTagDic)) {{\n";
                sScreenTagExpressionCode += $"\t\t\t\t\tScreenTagChanged(key, value);\n";
                sScreenTagExpressionCode += $"\t\t\t\t}}\n";
                sScreenTagExpressionCode += $"\t\t\t}}\n";
                sScreenTagExpressionCode += $"\t\t}});";

                return sScreenTagExpressionCode;
            }
        }

        /// <summary>
        /// The js code that the tag/member value will be updated
        /// </summary>
        public override string HTMLScreenTagChanged
        {
            get
            {
                // Nothing is emitted when no item's expression starts with '#', so list boxes
                // without tag-bound items add no script.
                var lst = LBItems.Where(item => item.Text.Expression.StartsWith('#'.ToString()));
                if(!lst.Any())
                {
                    return string.Empty;
                }

                // Maps each bound expression, without its leading '#', to the item's position:
                // item 2 with expression #Speed yields 'Speed': 2.
                string sListBoxScreenTagChangedCode = $"\t\t\tconst screenTagIndex = {{\n";

                for (int i = 0; i < LBItems.Count; i++)
                {
                    GText gText = LBItems[i];
                    if (!gText.Text.Expression.StartsWith('#'.ToString())) continue;
                    sListBoxScreenTagChangedCode += $"\t\t\t\t'{gText.Text.Expression.Substring(1)}': {i},\n";
                }
                sListBoxScreenTagChangedCode += $"\t\t\t}};\n";

                // screenTag and tag are not declared here; the generated body reads them from the
                // script it is placed into, and it exits when the changed screen tag belongs to no
                // item of this list box.
                sListBoxScreenTagChangedCode += $"\t\t\tlet optionIndex = screenTagIndex[screenTag];\n";
                sListBoxScreenTagChangedCode += $"\t\t\tif (optionIndex === undefined) return;\n";
                sListBoxScreenTagChangedCode += $"\t\t\t\n";
                sListBoxScreenTagChangedCode += $"\t\t\tlet listBox = document.getElementById({Name.Text}.id);\n";
                sListBoxScreenTagChangedCode += $"\t\t\tif (!listBox) return;\n";
                sListBoxScreenTagChangedCode += $"\t\t\t\n";
                sListBoxScreenTagChangedCode += $"\t\t\tlet optionId = 'opt' + optionIndex + '{Name.Text}';\n";
                // Matches the single id (opt2LB1) exactly and the suffixed ids of multi-tag entries
                // (opt2LB1_0, opt2LB1_1) by prefix, so both are removed together and options of
                // another list box such as LB10 are left alone.
                sListBoxScreenTagChangedCode += $"\t\t\tlet options = document.querySelectorAll('[id=\"' + optionId + '\"], [id^=\"' + optionId + '_\"]');\n";
                // Remembers the option just before the first removed one so that new options go
                // back to the same place. If that sibling is not an option, new options are
                // appended at the end instead.
                sListBoxScreenTagChangedCode += $"\t\t\tlet previousSibling = null;\n";
                sListBoxScreenTagChangedCode += $"\t\t\tif (options.length !== 0) {{\n";
                sListBoxScreenTagChangedCode += $"\t\t\t\tpreviousSibling = options[0].previousSibling;\n";
                sListBoxScreenTagChangedCode += $"\t\t\t\tif (previousSibling && previousSibling.nodeName !== 'OPTION') previousSibling = null;\n";
                sListBoxScreenTagChangedCode += $"\t\t\t\toptions.forEach(option => {{option.parentElement.removeChild(option);}});\n";
                sListBoxScreenTagChangedCode += $"\t\t\t}}\n";
                // Drops the registration for this item before the new options register again, so a
                // removed option is no longer refreshed.
                sListBoxScreenTagChangedCode += $"\t\t\tRemoveExpressionToList('Expr_opt' + optionIndex + '{Name.Text}_items');\n";
                sListBoxScreenTagChangedCode += $"\t\t\t\n";
                // Resolves the new value to its tag names. An empty result is treated as a
                // constant and shown as one option, with its first and last characters removed
                // when it is longer than one character, so a five-character value shows its middle
                // three.
                sListBoxScreenTagChangedCode += $"\t\t\tlet itags = GetITagsNames(tag.toUpperCase());\n";
                sListBoxScreenTagChangedCode += $"\t\t\tif (itags.length === 0) {{; // It's a constant value\n";
                sListBoxScreenTagChangedCode += $"\t\t\t\tlet option = document.createElement('option');\n";
                sListBoxScreenTagChangedCode += $"\t\t\t\toption.id = optionId;\n";
                sListBoxScreenTagChangedCode += $"\t\t\t\toption.text = tag.length > 1 ? tag.substring(1, tag.length - 1) : tag;\n";
                sListBoxScreenTagChangedCode += $"\t\t\t\tif (previousSibling) listBox.insertBefore(option, previousSibling.nextSibling);\n";
                sListBoxScreenTagChangedCode += $"\t\t\t\telse listBox.appendChild(option);\n";
                sListBoxScreenTagChangedCode += $"\t\t\t\treturn;\n";
                sListBoxScreenTagChangedCode += $"\t\t\t}}\n";
                sListBoxScreenTagChangedCode += $"\t\t\t\n";
                sListBoxScreenTagChangedCode += $"\t\t\tif (itags.length == 0) return;\n";
                // Creates one option per tag. A single tag keeps the plain id, while several get
                // suffixes, so three tags for item 2 of LB1 give opt2LB1_0 to opt2LB1_2. Advancing
                // previousSibling after each insert keeps the options in tag order.
                sListBoxScreenTagChangedCode += $"\t\t\tfor (let i = 0; i < itags.length; ++i) {{\n";
                sListBoxScreenTagChangedCode += $"\t\t\t\tlet itag = itags[i];\n";
                sListBoxScreenTagChangedCode += $"\t\t\t\tlet option = document.createElement('option');\n";
                sListBoxScreenTagChangedCode += $"\t\t\t\tlet tagValue = ScriptTagValues[GetKey(itag)];\n";
                sListBoxScreenTagChangedCode += $"\t\t\t\toption.id = itags.length == 1 ? optionId : optionId + '_' + i;\n";
                sListBoxScreenTagChangedCode += $"\t\t\t\toption.text = tagValue;\n";
                sListBoxScreenTagChangedCode += $"\t\t\t\toption.tag = itag;\n";
                sListBoxScreenTagChangedCode += $"\t\t\t\tif (previousSibling) {{ listBox.insertBefore(option, previousSibling.nextSibling); previousSibling = option; }}\n";
                sListBoxScreenTagChangedCode += $"\t\t\t\telse listBox.appendChild(option);\n";
                // Registers the per-item function together with the option id and tag, joined by
                // tagValueSeparator and '$', and passes true as a second argument.
                sListBoxScreenTagChangedCode += $"\t\t\t\tAddExpressionToList('Expr_opt' + optionIndex + '{Name.Text}_items' + tagValueSeparator + option.id + '$' + itag, true);\n";
                sListBoxScreenTagChangedCode += $"\t\t\t}}\n";
                sListBoxScreenTagChangedCode += $"\t\t\t\n";

                return sListBoxScreenTagChangedCode;
            }
        }

        /// <summary>
        /// Reload dynamic
        /// </summary>
        public override string HTMLReloadCode
        {
            get
            {
                // Extends the base reload script; extra lines are added only when m_bIsDynamicTag
                // is set.
                string sResult = base.HTMLReloadCode;

                if (m_bIsDynamicTag)
                {
                    // The generated order is: set isReloading, call toggleOption(true) for each
                    // entry of listDynOpt, call ReloadDynamic with the list box name, call
                    // toggleOption(false) for the same entries, then clear isReloading. Each entry
                    // is inserted as the jQuery argument exactly as stored.
                    sResult +=
                        $"\t\t\t\t{Name.Text}.isReloading = true;\n";

                    foreach (var s1 in from s in listDynOpt
                                       select $"\t\t\t\tjQuery({s}).toggleOption(true);\n")
                    {
                        sResult += s1;
                    }

                    sResult +=
                        $"\t\t\t\t{Name.Text}.ReloadDynamic(\"{Name.Text}\");\n";

                    foreach(var s1 in from s in listDynOpt
                                      select $"\t\t\t\tjQuery({s}).toggleOption(false);\n")
                    {
                        sResult += s1;
                    }

                    sResult += $"\t\t\t\t{Name.Text}.isReloading = false;\n";
                }
                return sResult;
            }
        }
        #endregion
    }
}
