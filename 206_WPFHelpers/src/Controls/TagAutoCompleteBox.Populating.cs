using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Kernel.Tag;

namespace WPFHelpers.Controls
{
    /// <summary>
    /// The state the other parts of TagAutoCompleteBox share under their short names, and the
    /// filling of the suggestion list.
    /// </summary>
    public partial class TagAutoCompleteBox
    {
        // Names the other parts use for members that exist under another name.
        private bool F0bQUH0bAtQ => useTagInitiator;
        private bool bQFQUUmJI3P => shouldHighlightError;
        private string Y5gQUe3j418 => initiator_valid_chars_regex;
        private string xJGQUmZAMD6 => zerotag_valid_chars_regex;
        private ref bool mCxQU5HgKMM => ref isSelectingInAutocomplete;
        private System.Windows.Controls.TextBox HDXQUSgoWQs { get => tbTag; set => tbTag = value; }
        private RoutedEventHandler B6xQUX5pemd => SelectionChanged;
        private string rrbQUICFK0U(string text) => ChopFinalTag(text);
        private bool SAXQU05l9ey(string text, int s, int e, ref TagManager vector) => GetContextTag(text, s, e, ref vector);
        private void t6tQUZIxNhS(object sender, RoutedEventArgs e) => acTextBox_TextChanged(sender, e);

        /// <summary>InitializeComponent has run.</summary>
        private bool baNQUB9UHYo;
        /// <summary>The last key press deleted text.</summary>
        private bool IE6QU2qGcNO;
        /// <summary>Position in the text where the fragment being completed starts.</summary>
        private int GRrQUqeXqLu = -1;
        /// <summary>The fragment being completed (replaced by the chosen suggestion).</summary>
        private string F0tQUEPiKf4 = "";
        /// <summary>The text as it was when the suggestions were made.</summary>
        private string zP9QUYd3XcC = "";
        /// <summary>The text with the suggestion shown in the list.</summary>
        private string R0VQUiGMwvU = "";
        /// <summary>The suggestions are tags: a chosen one is inserted with its "." or "[".</summary>
        private bool T9rQUuZcW7L;

        /// <summary>
        /// Fills the suggestion list from the fragment before the caret: the tags (their members
        /// after a "."), the tags of the group, the "#" keywords of a notification, or the
        /// functions of the libraries. Called by the inner box as the user types, and by Populate
        /// (Ctrl+Space) with no event arguments.
        /// </summary>
        private void acTextBox_Populating(object sender, PopulatingEventArgs e)
        {
            if (e != null)
                e.Cancel = true;
            if (acTextBox == null || mCxQU5HgKMM)
                return;

            if (Text != acTextBox.Text)
                Text = acTextBox.Text ?? "";
            if (IsReadOnly || TextBox == null)
                return;

            string text = Text ?? "";
            List<AutoCompleteItem> candidates = new List<AutoCompleteItem>();
            T9rQUuZcW7L = false;

            string tag = GetCompletionTag();
            if (IsAlarmNotification && tag.Length == 0)
            {
                string beforeCaret = text.Substring(0, Math.Min(TextBox.CaretIndex, text.Length));
                int hash = beforeCaret.LastIndexOf('#');
                if (hash >= 0)
                {
                    tag = beforeCaret.Substring(hash);
                    GRrQUqeXqLu = hash;
                    candidates = IntitalCandidatesByType(tag);
                }
            }
            else if (tag.Length > 0)
            {
                T9rQUuZcW7L = true;
                string name = tag.TrimStart('@');
                string[] members = name.Split('.');
                if (IsTagGroup && members.Length > 1)
                    candidates = GetTagsGroupCandidates(members[0]);
                else if (members.Length == 1)
                    candidates = GetCandidatesByTypeDictionary(name, name, UseTagInitiator, Filter);
                else
                {
                    string initialTagText = name.Substring(0, name.LastIndexOf('.'));
                    string baseName = members[0].Contains('[') ? members[0].Substring(0, members[0].IndexOf('[')) : members[0];
                    candidates = IntitalCandidatesByTypeDictionary(baseName, initialTagText, name, members, members, Filter, HasRbsFacts);
                }
            }
            else if (AcceptsLib)
            {
                string lib = FindLib();
                if (lib.Length > 0)
                {
                    string beforeCaret = text.Substring(0, Math.Min(TextBox.CaretIndex, text.Length));
                    tag = lib;
                    GRrQUqeXqLu = beforeCaret.Length - lib.Length;
                    candidates = GetFunctionLibraryDictionary(lib);
                }
            }

            zP9QUYd3XcC = text;
            F0tQUEPiKf4 = tag;
            R0VQUiGMwvU = candidates.Count > 0 && GRrQUqeXqLu >= 0
                ? text.Remove(GRrQUqeXqLu, Math.Min(tag.Length, text.Length - GRrQUqeXqLu)).Insert(GRrQUqeXqLu, candidates[0].Name)
                : text;

            acTextBox.ItemsSource = candidates;
            acTextBox.PopulateComplete(ShowPopup && candidates.Count > 0);
        }
    }
}
