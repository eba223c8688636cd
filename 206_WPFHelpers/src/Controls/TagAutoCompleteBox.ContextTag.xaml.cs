/*
 * Works out, from the text before the caret, what auto-completion should be based on: a tag
 * fragment and where it starts, a dotted library-function prefix, or the tag container a name
 * resolves to. GetCompletionTag records the fragment start in _fragmentStart. GetContextTag
 * resolves one name per call and moves the TagManager reference one level deeper each time it
 * succeeds.
 */
using Kernel.Helpers;

using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using Kernel.Tag;
using System;
using ConfigSuite.Configuration;
using ICSharpCode.AvalonEdit;

namespace WPFHelpers.Controls
{
    /// <summary>
    /// Interaction logic for TagAutoCompleteBox.xaml
    /// </summary>
    public partial class TagAutoCompleteBox : UserControl
    {
        private string GetCompletionTag()
        {
            // Reset first so that every early return leaves the start marked as not found.
            _fragmentStart = -1;
            if (TextBox == null)
                return "";

            string tagToSelectStart = Text.Substring(0, TextBox.CaretIndex);
            if (string.IsNullOrEmpty(tagToSelectStart))
                return "";

            string tag = TextEditorAutoCompleteHelper.FindTag(tagToSelectStart, useTagInitiator, -1);
            if (string.IsNullOrEmpty(tag))
                return "";

            // Last occurrence of the tag in the text before the caret; stays -1 when nothing is
            // found.
            _fragmentStart = tagToSelectStart.LastIndexOf(tag);
            return tag;
        }

        public string FindLib()
        {
            if (TextBox == null)
                return "";

            string a = Text.Substring(0, TextBox.CaretIndex);
            string text = "";
            Regex regex = new Regex("^([A-Za-z0-9_.#])$");

            // Scan backward from the caret, collecting the run of letters, digits, '_', '.' and
            // '#' that ends there; for "x = Math.Ab" this yields "Math.Ab".
            for (int position = a.Length - 1; position >= 0; position--)
            {
                if (!regex.IsMatch(a[position].ToString()))
                    break;
                text = text.Insert(0, a[position].ToString());
            }

            // Built-in library names are checked before user functions; a match means the run is a
            // prefix of a key or already contains a key followed by a dot.
            foreach (string func in PHIFunctionLibraryHelper.PHIFunctionLibraryDictionary.Keys)
            {
                if (func.StartsWith(text) || text.Contains(func + "."))
                    return text;
            }

            foreach (string func in ConfigHelper.AutoCompleteUserFunctions.Keys)
            {
                if (func.StartsWith(text) || text.Contains(func + "."))
                    return text;
            }

            return "";
        }

        private bool GetContextTag(string text, int s, int e, ref TagManager vector)
        {
            // Strips a leading '@' and any index suffix, so "@Motor[2]" becomes "Motor"; the index
            // is not used, and a vector's Current element is taken instead.
            string name = text.Substring(s, e - s);
            if (name.StartsWith("@"))
                name = name.Substring(1);
            if (name.Contains('['))
                name = name.Substring(0, name.IndexOf('['));

            // With no context yet, the name is looked up at top level in uppercase; a vector entry
            // resolves to its Current element when that element is a TagManager.
            if (vector == null && TagManager.TagsMap.ContainsKey(name.ToUpper()))
            {
                ITypeString typestring = TagManager.TagsMap[name.ToUpper()] as ITypeString;
                if (typestring is TagManager)
                {
                    vector = typestring as TagManager;
                    return true;
                }

                if (!(typestring is AbstractVector) || !((typestring as AbstractVector).Current is TagManager))
                    return false;

                vector = (typestring as AbstractVector).Current as TagManager;
                return true;
            }

            if (vector == null)
                return false;

            // With a context, the name is resolved inside it; when this returns false, the ref
            // value is left unchanged.
            object obj = vector.Get(name);
            if (obj is TagManager)
            {
                vector = obj as TagManager;
                return true;
            }

            if (obj is AbstractVector && (obj as AbstractVector).Current is TagManager)
            {
                vector = (obj as AbstractVector).Current as TagManager;
                return true;
            }

            return false;
        }
    }
}
