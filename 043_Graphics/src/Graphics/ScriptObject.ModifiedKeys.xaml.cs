/*
 * Handles keyboard input for the script editors in this user control. On F12 it finds an
 * @-prefixed tag name, taken from the selection or from the token around the caret, and passes it
 * to searchTag. searchTag runs the name through tag parsing and TagManager lookups and marks the
 * event handled only when the name resolves to a usable runtime tag. Ctrl+PageUp and Ctrl+PageDown
 * cycle the tab control and refocus the editor in the new tab. Other keys go to keyPressedHandler,
 * and the dragActive flag set along the way is what CanStartTimer reports.
 */
using Kernel.Tag;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Graphics
{
    public partial class ScriptObject : UserControl, WPFHelpers.ITextEditor, INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// True after F12 or when no keyPressedHandler is set, and false after any other key has
        /// been forwarded to the handler.
        /// </summary>
        public bool CanStartTimer
        {
            get { return dragActive; }
        }

        private void HandleEditorKeyDown2(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.F12)
            {
                ICSharpCode.AvalonEdit.TextEditor textBox = sender as ICSharpCode.AvalonEdit.TextEditor;

                if (!string.IsNullOrEmpty(textBox.Text.Trim()))
                {
                    if (textBox.SelectedText.Trim() != "")
                    {
                        // A selection counts as a tag if it starts with '@' or directly follows
                        // one. At SelectionStart 0 the index check reads the selection's own first
                        // character instead.
                        if (textBox.SelectedText.Trim().StartsWith("@") ||
                            textBox.Text[textBox.SelectionStart > 0 ? textBox.SelectionStart - 1 : textBox.SelectionStart] == '@')
                        {
                            searchTag(textBox.SelectedText, e);
                        }
                    }
                    else
                    {
                        // With no selection, the caret is saved because the scan below moves a
                        // one-character selection around the text, and the caret is restored at
                        // the end.
                        int caret = textBox.SelectionStart;
                        bool stop = false;
                        // Characters that may appear in a tag reference: '@', letters, digits,
                        // underscore, dot, comma and square brackets.
                        Regex regex = new Regex("[@_.,\\[\\]A-Za-z0-9]");

                        // Walks left until it reaches a character outside the set or the start of
                        // the text. An '@' found on the way starts the forward scan and ends the
                        // walk.
                        while (!stop && textBox.SelectionStart > 0)
                        {
                            textBox.SelectionStart -= 1;
                            textBox.SelectionLength = 1;

                            if (regex.Match(textBox.SelectedText).Success == false)
                            {
                                stop = true;
                                continue;
                            }

                            if (textBox.SelectedText == "@")
                            {
                                int start = textBox.SelectionStart;
                                int length = 1;

                                // Counts the '@' plus each tag character after it. For 'a =
                                // @Tag1.Val + 2' with the caret inside 'Tag1', the backward walk
                                // stops on '@' at index 4 and the forward walk stops at the space,
                                // giving length 9 and the name '@Tag1.Val'.
                                while (!stop && textBox.SelectionStart < textBox.Text.Length - 1)
                                {
                                    textBox.SelectionStart += 1;
                                    textBox.SelectionLength = 1;

                                    if (regex.Match(textBox.SelectedText).Success)
                                        length++;
                                    else
                                        stop = true;
                                }

                                searchTag(textBox.Text.Substring(start, length), e);
                                stop = true;
                            }

                            textBox.Focus();
                        }

                        textBox.SelectionLength = 0;
                        textBox.SelectionStart = caret;
                    }
                }
            }
            else if (Keyboard.Modifiers == ModifierKeys.Control && e.Key == Key.PageUp)
            {
                // Steps one index back, and from the first filtered tab it wraps to the last one.
                if (tabControl1.SelectedIndex > tabControl1.Items.IndexOf(filteredTabItems.First()))
                    tabControl1.SelectedIndex = tabControl1.SelectedIndex - 1;
                else
                    tabControl1.SelectedIndex = tabControl1.Items.IndexOf(filteredTabItems.Last());

                FocusActiveEditor();
                e.Handled = true;
            }
            else if (Keyboard.Modifiers == ModifierKeys.Control && e.Key == Key.PageDown)
            {
                // Steps one index forward, and from the last filtered tab it wraps to the first
                // one.
                if (tabControl1.SelectedIndex < tabControl1.Items.IndexOf(filteredTabItems.Last()))
                    tabControl1.SelectedIndex = tabControl1.SelectedIndex + 1;
                else
                    tabControl1.SelectedIndex = tabControl1.Items.IndexOf(filteredTabItems.First());

                FocusActiveEditor();
                e.Handled = true;
            }

            // F12 is never forwarded to keyPressedHandler.
            if (keyPressedHandler != null && e.Key != Key.F12)
            {
                dragActive = false;
                keyPressedHandler?.Invoke((sender as ICSharpCode.AvalonEdit.TextEditor).Name, e);
            }
            else
            {
                dragActive = true;
            }

            // Enter clears isGraphTabEnabled regardless of the branches above.
            if (e.Key == Key.Enter)
            {
                isGraphTabEnabled = false;
            }
        }

        private void FocusActiveEditor()
        {
            // Finds the first AvalonEdit editor inside the selected tab's content. A tab without
            // one is left unfocused.
            ICSharpCode.AvalonEdit.TextEditor textBox = WPFHelpers.WPFHelper.FindVisualChild<ICSharpCode.AvalonEdit.TextEditor>(((TabItem)tabControl1.SelectedItem).Content as System.Windows.Media.Visual);
            if (textBox == null) return;
            // Layout is updated so that the newly selected tab is laid out before its text area
            // takes focus.
            this.tabControl1.UpdateLayout();
            textBox.TextArea.Focus();
        }

        private void HandleModifiedKey(object sender, KeyEventArgs e)
        {
            // Only Ctrl+Tab is swallowed here by marking it handled. Every other key passes
            // through untouched.
            if (Keyboard.Modifiers != ModifierKeys.Control) return;

            if (e.Key == Key.Tab)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Runs the name through a chain of checks and returns at the first one that fails. The
        /// name must parse to a first element without error, its main tag must be in TagsMap
        /// (upper-cased key) and have a manager, the full name must resolve to a runtime tag, and
        /// that tag must be neither a UDT nor a dummy. Only then is the event marked handled.
        /// </summary>
        public void searchTag(string tagComposition, EventArgs e)
        {
            try
            {
                TagEnumerator tEnum;
                if (tagComposition.StartsWith("@"))
                {
                    tEnum = new VectorGeneralTagEnumerator(tagComposition, null);
                }
                else
                {
                    // Names without '@' are passed through TagManager.FormatName before parsing,
                    // and the formatted name is also the one used for the runtime lookup below.
                    tagComposition = TagManager.FormatName(tagComposition);
                    tEnum = new VectorGeneralTagEnumerator(tagComposition, null);
                }

                if (!tEnum.MoveNext())
                {
                    tEnum.Dispose();
                    return;
                }

                KeyValuePair<EnumTagStringErrors, string> errRes = tEnum.Current.ErrorCode;
                if (errRes.Key != EnumTagStringErrors.NoError)
                {
                    tEnum.Dispose();
                    return;
                }

                if (!TagManager.TagsMap.ContainsKey(tEnum.Current.MainTag.ToUpper()))
                {
                    tEnum.Dispose();
                    return;
                }

                if (TagManager.GetManagerFromTagName(tEnum.Current.MainTag) == null)
                {
                    return;
                }

                ITypeString tager = TagManager.GetRuntimeTagFromTagName(tagComposition);
                if (tager == null)
                {
                    tEnum.Dispose();
                    return;
                }

                if (TagManager.IsUDT(tager))
                    return;
                if (TagManager.IsDummyTag(tager))
                    return;

                // e is expected to be mouse or key event args. Any other type fails the cast and
                // is caught below, so nothing is marked handled.
                if (e is MouseButtonEventArgs)
                    ((MouseButtonEventArgs)e).Handled = true;
                else
                    ((KeyEventArgs)e).Handled = true;

                tEnum.Dispose();
            }
            catch (Exception)
            {
                // Any exception from parsing or lookup ends the search silently and leaves the
                // event unhandled.
                return;
            }
        }
    }
}
