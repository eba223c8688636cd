using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Kernel.Tag;

namespace WPFHelpers.Controls
{
    /// <summary>
    /// The state the other parts of TagAutoCompleteBox share, and the filling of the
    /// suggestion list.
    /// </summary>
    public partial class TagAutoCompleteBox
    {
        /// <summary>InitializeComponent has run.</summary>
        private bool _contentLoaded;
        /// <summary>The last key press deleted text.</summary>
        private bool _lastKeyDeleted;
        /// <summary>Position in the text where the fragment being completed starts.</summary>
        private int _fragmentStart = -1;
        /// <summary>The fragment being completed (replaced by the chosen suggestion).</summary>
        private string _fragment = "";
        /// <summary>The text as it was when the suggestions were made.</summary>
        private string _textAtSuggestion = "";
        /// <summary>The text with the suggestion shown in the list.</summary>
        private string _textWithSuggestion = "";
        /// <summary>The suggestions are tags: a chosen one is inserted with its "." or "[".</summary>
        private bool _suggestionsAreTags;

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
            if (acTextBox == null || isSelectingInAutocomplete)
                return;

            if (Text != acTextBox.Text)
                Text = acTextBox.Text ?? "";
            if (IsReadOnly || TextBox == null)
                return;

            string text = Text ?? "";
            List<AutoCompleteItem> candidates = new List<AutoCompleteItem>();
            _suggestionsAreTags = false;

            string tag = GetCompletionTag();
            if (IsAlarmNotification && tag.Length == 0)
            {
                string beforeCaret = text.Substring(0, Math.Min(TextBox.CaretIndex, text.Length));
                int hash = beforeCaret.LastIndexOf('#');
                if (hash >= 0)
                {
                    tag = beforeCaret.Substring(hash);
                    _fragmentStart = hash;
                    candidates = IntitalCandidatesByType(tag);
                }
            }
            else if (tag.Length > 0)
            {
                _suggestionsAreTags = true;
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
                    _fragmentStart = beforeCaret.Length - lib.Length;
                    candidates = GetFunctionLibraryDictionary(lib);
                }
            }

            _textAtSuggestion = text;
            _fragment = tag;
            _textWithSuggestion = candidates.Count > 0 && _fragmentStart >= 0
                ? text.Remove(_fragmentStart, Math.Min(tag.Length, text.Length - _fragmentStart)).Insert(_fragmentStart, candidates[0].Name)
                : text;

            acTextBox.ItemsSource = candidates;
            acTextBox.PopulateComplete(ShowPopup && candidates.Count > 0);
        }
    }
}
