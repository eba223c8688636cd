/*
 * Works out how far a tag expression reaches from a given start position in an auto-complete text
 * box, and colours that box according to whether the typed text names a known tag. FindLib scans
 * either the text with the suggestion applied or the text as it was when the suggestion appeared.
 * It tracks bracket depth and dot-separated segments, then maps the end offset it finds back onto
 * the pre-suggestion text. ApplyToTextBox counts bracket balance, looks up the chopped tag and
 * either resets the foreground or flags an error. Both methods read control state that other
 * members keep up to date.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.ComponentModel;
using System.Text.RegularExpressions;
using Kernel.Helpers;
using Kernel.Tag;
using Logger = Kernel.Helpers.Logger;

namespace WPFHelpers.Controls
{
    /// <summary>
    /// Interaction logic for TagAutoCompleteBox.xaml
    /// </summary>
    public partial class TagAutoCompleteBox : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Returns the part of _textAtSuggestion that starts at start and runs to the end of the
        /// expression; index is an offset into hold.Substring(start), so Substring(start, index +
        /// 1) includes the character at index.
        /// </summary>
        string FindLib(int start, bool fromSuggestion, bool extra)
        {
            int index = -1;
            string hold = fromSuggestion ? _textWithSuggestion : _textAtSuggestion;
            Match matched;

            // When extra is set, the zerotag character set ends the scan instead of the initiator
            // set; a bracket ends it in both cases.
            if (extra)
            {
                matched = new Regex(@"[\[\]]|" + zerotag_valid_chars_regex).Match(hold.Substring(start));
            }
            else
            {
                matched = new Regex(@"[\[\]]|" + initiator_valid_chars_regex).Match(hold.Substring(start));
            }

            if (!matched.Success)
            {
                // With no bracket or valid character found, the expression runs to the last
                // character of the remaining text.
                index = hold.Substring(start).Length - 1;
            }
            else if (matched.Groups[0].Value == "[")
            {
                // counter is the bracket depth, closed means the outer group has just been
                // balanced, and segment_start is the offset, relative to start, of the current
                // dot-separated segment; manager is passed by ref so each GetContextTag call sees
                // what earlier calls set.
                int counter = 0;
                bool closed = false;
                bool use_rest = false;
                int segment_start = 0;
                TagManager manager = null;

                MatchCollection mc = new Regex(@"[\[\]\.]|" + initiator_valid_chars_regex).Matches(hold.Substring(start));

                foreach (Group matched2 in mc)
                {
                    if (matched2.Value == "[")
                    {
                        // Once a group has closed, a new "[" ends the expression, with index set
                        // to that bracket's offset.
                        if (closed)
                        {
                            index = matched2.Index;
                            break;
                        }

                        counter++;
                    }
                    else if (matched2.Value == "]")
                    {
                        if (closed)
                        {
                            index = matched2.Index - 1;
                            break;
                        }

                        counter--;

                        if (counter == 0)
                        {
                            closed = true;
                        }
                    }
                    else if (matched2.Value == ".")
                    {
                        // Dots inside brackets belong to the bracketed content and do not split
                        // segments.
                        if (counter != 0)
                            continue;

                        // If the segment before this dot resolves through GetContextTag, scanning
                        // continues with a new segment just after the dot.
                        if (GetContextTag(hold, start + segment_start, start + matched2.Index, ref manager))
                        {
                            closed = false;
                            segment_start = matched2.Index + 1;
                            continue;
                        }

                        // The prefix is cut from start, since matched2.Index is relative to start.
                        string prefix = ChopFinalTag(hold.Substring(start, matched2.Index));

                        // If the text before the dot is not a known tag, the scan stops and the
                        // expression takes the rest of the text.
                        if (IsViewer)
                        {
                            if (ViewerTagManager.GetTagProperty(prefix, false) == null)
                            {
                                use_rest = true;
                                break;
                            }
                        }
                        else
                        {
                            if (TagManager.GetITag(prefix) == null)
                            {
                                use_rest = true;
                                break;
                            }
                        }
                    }
                    else
                    {
                        if (counter != 0)
                            continue;

                        // A character from the initiator set at depth 0 ends the expression just
                        // before it, unless hold is two characters or shorter.
                        if (hold.Length > 2)
                        {
                            index = matched2.Index - 1;
                        }
                        else
                        {
                            use_rest = true;
                        }
                        break;
                    }
                }

                // If no ending was found, for example because the brackets never balanced, the
                // expression covers all of the remaining text.
                if (use_rest || index == -1)
                {
                    index = hold.Substring(start).Length - 1;
                }
            }
            else if (matched.Groups[0].Value == "]")
            {
                index = matched.Groups[0].Index - 1;
            }
            else if (hold.Length > 1)
            {
                // When hold has one character or fewer, index stays -1, so the result below is
                // empty and the fallback is used.
                index = matched.Index - 1;
            }

            string result;
            // Offsets found in the suggested text are shifted by the length difference. For
            // example, if hold has 12 characters, _textAtSuggestion has 10 and index is 8, the
            // result is 8 - 2 + 1 = 7 characters long.
            if (hold == _textAtSuggestion)
            {
                result = _textAtSuggestion.Substring(start, index + 1);
            }
            else if (_lastKeyDeleted)
            {
                result = _textAtSuggestion.Substring(start, index - (hold.Length - _textAtSuggestion.Length) + 1);
            }
            else
            {
                result = _textAtSuggestion.Substring(start, index + (_textAtSuggestion.Length - hold.Length) + 1);
            }

            // An empty span falls back to the parameterless FindLib overload.
            if (string.IsNullOrEmpty(result))
            {
                result = FindLib();
            }

            return result ?? "";
        }

        /// <summary>
        /// Returns early when extra is empty or extra_caret is -1, so the colour is left unchanged.
        /// </summary>
        void ApplyToTextBox(int start, bool count_brackets, string extra, int extra_caret)
        {
            if (extra == "")
            {
                return;
            }

            if (extra_caret == -1)
            {
                return;
            }

            int temp1 = 0;
            // temp1 ends positive when extra has more "[" than "]", meaning a bracket is still
            // open.
            if (count_brackets)
            {
                foreach (Group grp in new Regex(@"[\[\]]").Matches(extra))
                {
                    if (grp.Value == "[")
                    {
                        temp1++;
                    }
                    else if (grp.Value == "]")
                    {
                        temp1--;
                    }
                }
            }

            bool extra_flag = false;
            // The tag lookup and the EndsWith("]") test use the chopped text, while temp1 was
            // counted on the full text.
            extra = ChopFinalTag(extra);
            if (TagManager.GetITag(extra) != null)
            {
                extra_flag = true;
            }

            // Text is shown in black when it names a known tag, starts past position 0, or has an
            // open bracket or a balanced one ending in "]".
            if (extra_flag || start > 0 || (count_brackets && (temp1 > 0 || (temp1 == 0 && extra.EndsWith("]")))))
            {
                TextBox.Foreground = new SolidColorBrush(Colors.Black);
                return;
            }

            if (shouldHighlightError)
            {
                TextBox.Foreground = new SolidColorBrush(Colors.Red);

                // A box named "pacGExpr" still turns red and takes focus, but it logs no warning.
                if (this.Name != "pacGExpr")
                {
                    Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Warning, string.Format(ConfigSuite.Internationalization.StringTable.TagAutoCompleteBoxInvalidTag, extra));
                }
                TextBox.Focus();
            }
        }
    }
}
