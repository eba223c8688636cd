/*
 * Part of the report view: given a caret in the rich text box, it scans the paragraph text before
 * the caret from right to left for '@', brackets or tag matches to find where the token being
 * typed begins, and returns a pointer there or null. A separate helper measures a paragraph's
 * leading list marker as a negative character count. The connector stores each element handed in
 * by id in its control field.
 */
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text.RegularExpressions;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Markup;
using ConfigSuite;
using Editors;
using Memento;

namespace ReportEditor
{
    /// <summary>
    /// Interaction logic for View.xaml
    /// </summary>
    public partial class ReportView : ScrollViewer, INotifyPropertyChanged, IView, ISelectable, IDisposable, IComponentConnector
    {
        private TextPointer FindTokenStart(TextPointer position)
        {
            // RightToLeft makes Matches yield the match nearest the caret first and then move back
            // toward the paragraph start, so the loop meets closing brackets before their openers.
            Regex regEx = new Regex(@"[@\[\]]|" + TagPattern, RegexOptions.RightToLeft);
            // Holds ']' seen minus '[' seen; positive means the scan is inside a pair that closes
            // before the caret, negative means a '[' is still open at the caret.
            int rightBrackets = 0;

            // Without a paragraph there is no text to scan, so there is no token start.
            if (position.Paragraph == null)
            {
                return null;
            }

            string text = new TextRange(position.Paragraph.ContentStart, position).Text;
            MatchCollection matches = regEx.Matches(text);
            // Offset of the latest '[' that closed a pair; as the scan moves left this ends as the
            // leftmost such opener, and it stays 0 if none was seen.
            int tempPosition = 0;

            if (matches.Count == 0)
            {
                return null;
            }

            foreach (Match match in matches)
            {
                // Example: for "[a [b] c" the scan meets ']' at 5 (count 1), then '[' at 3 (count
                // 0, recorded), then '[' at 0 (count -1); nothing precedes index 0, so
                // LastIndexOfAny gives -1, which equals 0 - 1, and offset 0 is returned.
                if (match.Value == "[")
                {
                    rightBrackets--;
                    if (rightBrackets >= 0)
                    {
                        tempPosition = match.Index;
                    }
                    else if (text.Substring(0, match.Index).LastIndexOfAny(DelimiterChars) == match.Index-1)
                    {
                        // Reached when this '[' has no ']' after it before the caret and the
                        // character before it is a delimiter or absent; otherwise the loop keeps
                        // going left.
                        return GetPointerAtOffset(match.Index, position.Paragraph.ContentStart);
                    }
                }
                else if (match.Value == "]")
                {
                    rightBrackets++;
                }
                else
                {
                    // An '@' or tag inside a pair that closes before the caret is skipped.
                    if (rightBrackets == 0)
                    {
                        // An "@" or tag outside any closed pair resolves to that match, under the
                        // same delimiter rule.
                        if (text.Substring(0, match.Index).LastIndexOfAny(DelimiterChars) == match.Index - 1)
                        {
                            return GetPointerAtOffset(match.Index, position.Paragraph.ContentStart);
                        }
                        else
                        {
                            // The first unbracketed '@' or tag from the right decides the result,
                            // so one that does not follow a delimiter ends the search with null.
                            return null;
                        }
                    }
                }
            }

            // A ']' still unmatched at the paragraph start falls back to the recorded opener
            // offset, under the same delimiter rule.
            if (rightBrackets > 0)
            {
                if (text.Substring(0, tempPosition).LastIndexOfAny(DelimiterChars) == tempPosition-1)
                {
                    return GetPointerAtOffset(tempPosition, position.Paragraph.ContentStart);
                }
            }

            return null;
            
        }

        /// <summary>
        /// Returns zero or a negative number whose size counts marker characters at the start of
        /// the text: digits before the first '.', then a tab right after it and a space after that
        /// tab.
        /// </summary>
        private int GetListNestingLevel(string paragraph)
        {
            int offsetCount = 0;
            int position = paragraph.IndexOf(".");

            if (position > 0)
            {
                // Reading past the string end throws and is swallowed, returning what was counted
                // so far; for "1." that is -1.
                try
                {
                    // Example: "12.\t x" has its '.' at 2; the two digits give -2, the tab at 3
                    // gives -3 and the space at 4 gives -4. Letters before the '.' add nothing.
                    for (int i = 0; i < position; i++)
                    {
                        char temp = paragraph[i];
                        if (int.TryParse(temp.ToString(), out int outValue) || temp.ToString() == ".")
                        {
                            offsetCount--;
                        }
                    }
                    if (paragraph[position + 1] == '\t')
                    {
                        offsetCount--;
                        if (paragraph[position + 2] == ' ')
                        {
                            offsetCount--;
                        }
                    }
                }
                catch { }
                return offsetCount;
            }
            else if (paragraph.Contains('\t'))
            {
                // A first character with code 8226 followed by a tab counts as two, and a space
                // after the tab as a third; strings shorter than three characters count 0.
                if (paragraph[0] == 8226)
                {
                    if (paragraph.Length > 2)
                    {
                        if (paragraph[1] == '\t')
                        {
                            offsetCount -= 2;
                            if (paragraph[2] == ' ')
                            {
                                offsetCount--;
                            }
                        }
                    }
                }
                else if (paragraph.Length > position + 2)
                {
                    // Here position is -1 (no '.') or 0 ('.' first), so a leading tab, or a tab
                    // right after a leading '.', counts one and a space after it counts another.
                    if (paragraph[position + 1] == '\t')
                    {
                        offsetCount--;
                        if (paragraph[position + 2] == ' ')
                        {
                            offsetCount--;
                        }
                    }
                }
                return offsetCount;
            }

            // Text with no '.' after its first character and no tab, including an empty string,
            // counts 0.
            return 0;
        }

        /// <summary>
        /// The view builds its controls in code (InitializeComponent), so no markup connects
        /// them; an element handed in by id is stored in its named field, in declaration order.
        /// </summary>
        void IComponentConnector.Connect(int connectionId, object target)
        {
            // Ids outside 1 to 10 are ignored; a target of the wrong type makes its cast throw
            // InvalidCastException.
            switch (connectionId)
            {
                case 1: Grid = (Grid)target; break;
                case 2: m_oTagPickerTrigger = (Editors.Controls.TagPicker)target; break;
                case 3: m_oComboBoxOutput = (ComboBox)target; break;
                case 4: m_oPhiTextBoxFilePath = (WPFHelpers.Controls.PhiTextBox)target; break;
                case 5: m_oButtonBrowser = (Button)target; break;
                case 6: m_oRelative = (CheckBox)target; break;
                case 7: m_oComboBoxPageSize = (ComboBox)target; break;
                case 8: m_oComboBoxOrientation = (ComboBox)target; break;
                case 9: BControl = (Editors.Controls.BoolControl)target; break;
                case 10: rtbReport = (RichTextBox)target; break;
            }
        }
    }
}
