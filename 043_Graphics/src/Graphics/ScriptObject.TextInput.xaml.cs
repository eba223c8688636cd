/*
 * Reacts to typed text in an AvalonEdit text area of the script editor control and decides whether
 * to show an autocomplete popup. Each entry stores the previous text, the current text and the
 * caret offset in shared fields. It stops early when the caret position is rejected or when no
 * tag, lib, object or graphic context is found. Otherwise it builds a completion list through
 * TextEditorAutoCompleteHelper and publishes the string being completed, with its offset, through
 * static MyCompletionData members. It then opens a CompletionWindow, which is closed again
 * whenever the main window moves.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Kernel.Helpers;

using WPFHelpers;

namespace Graphics

{
    /// <summary>
    /// Логика взаимодействия для ScriptObject.xaml
    /// </summary>
    public partial class ScriptObject : UserControl, ITextEditor, INotifyPropertyChanged, IDisposable

    {
        private void OnTextEntered(object sender, TextCompositionEventArgs e)
        {
            if (!Constants.CanUseAutocomplete)
            {
                return;
            }
            try
            {
                var textArea = sender as ICSharpCode.AvalonEdit.Editing.TextArea;

                // oldTextValue holds the text from the previous call; on the first call it is
                // empty, so it is set to the current text and the two compare equal.
                oldTextValue = currentText;
                completionOffset = textArea.Caret.Offset;
                currentText = textArea.Document.Text;
                if (oldTextValue == "")
                {
                    oldTextValue = currentText;
                }

                int caretLine = textArea.Caret.Line;
                ICSharpCode.AvalonEdit.Document.DocumentLine documentLine = textArea.Document.Lines[caretLine - 1];
                string lineText = currentText.Substring(documentLine.Offset, documentLine.Length);
                // The caret position relative to the start of its line, e.g. a line starting at
                // offset 100 with the caret at 105 gives 5.
                int offsetInLine = completionOffset - documentLine.Offset;
                // When the helper reports true for this line and caret position, no popup is
                // offered and the editing flag is cleared.
                if (IsNotTrailingSpace(lineText, offsetInLine))
                {
                    isEditing = false;
                    return;
                }

                string tag = TextEditorAutoCompleteHelper.FindTag(textArea, isTabSwitching);
                string lib = TextEditorAutoCompleteHelper.FindLib(textArea);
                string obj = TextEditorAutoCompleteHelper.FindObject(textArea);
                string graphic = TextEditorAutoCompleteHelper.FindGraphic(textArea);
                // With none of the four contexts found there is nothing to complete.
                if (string.IsNullOrEmpty(tag) && string.IsNullOrEmpty(lib) && string.IsNullOrEmpty(obj) && string.IsNullOrEmpty(graphic))
                {
                    isEditing = false;
                    return;
                }

                // completionOffset is passed by ref so the helper can move it; the adjusted value
                // is what gets published as CurrentStringOffset.
                List<ICSharpCode.AvalonEdit.CodeCompletion.ICompletionData> completionList = TextEditorAutoCompleteHelper.GenerateCompletionList(textArea, isTabSwitching, ref completionOffset, true, true, false);
                // A single suggestion equal to the found tag or lib means the word is already
                // complete, so the list is dropped; the completion string is still published
                // before the early return.
                if (completionList.Count == 1
                    && ((tag != null && completionList[0].Text == tag) || (lib != null && completionList[0].Text == lib)))
                {
                    completionList = null;
                }

                // The caret is saved and restored around clearing the selection so it stays where
                // typing left it.
                int caretOffset = textArea.Caret.Offset;
                if (SelectedTextEditor != null)
                {
                    SelectedTextEditor.Select(0, 0);
                }
                textArea.Caret.Offset = caretOffset;
                // IndexOfAny and IndexOf search the suffix starting at the caret, so a delimiter or
                // ']' right at the caret is found at 0.
                if (caretOffset == currentText.Length
                    || currentText.Substring(caretOffset).IndexOfAny(delimiters) == 0
                    || currentText.Substring(caretOffset).IndexOf(']') == 0
                    || oldTextValue.Length != currentText.Length)
                {
                    oldTextValue = currentText;
                }

                // A non-blank tag is used directly; otherwise the helper is asked with true, then
                // with false if that gives an empty string.
                string value = string.IsNullOrWhiteSpace(tag)
                    ? TextEditorAutoCompleteHelper.FindCompleteString(completionOffset, true, oldTextValue, currentText, isEditing)
                    : tag;
                if (value.Length == 0)
                {
                    value = TextEditorAutoCompleteHelper.FindCompleteString(completionOffset, false, oldTextValue, currentText, isEditing);
                }
                // These members are static, so they are shared by every instance; ObjectInstance
                // records which control opened the popup.
                MyCompletionData.CurrentString = value;
                MyCompletionData.CurrentStringOffset = completionOffset;
                MyCompletionData.ObjectInstance = this;

                if (completionList == null || completionList.Count <= 0)
                {
                    isEditing = false;
                    return;
                }

                if (Application.Current != null && Application.Current.MainWindow != null)
                {
                    Application.Current.MainWindow.LocationChanged += this.OnMainWindowLocationChanged;
                }
                completionWindow = new ICSharpCode.AvalonEdit.CodeCompletion.CompletionWindow(textArea);
                completionWindow.Width = 250.0;
                completionWindow.MaxWidth = 500.0;
                foreach (MyCompletionData completionData in completionList)
                {
                    completionWindow.CompletionList.CompletionData.Add(completionData);
                }
                if (completionWindow.CompletionList.ListBox != null && completionWindow.CompletionList.ListBox.Items.Count > 0)
                {
                    // The first entry is preselected.
                    completionWindow.CompletionList.SelectedItem = (completionWindow.CompletionList.ListBox.Items[0] as ICSharpCode.AvalonEdit.CodeCompletion.ICompletionData);
                }
                completionWindow.CompletionList.ListBox.PreviewMouseUp += this.HandleCompletionMouseUp;
                completionWindow.Show();
                completionWindow.Closed += OnCompletionWindowClosed;
                // Remembers the caret offset at which the popup was opened.
                completionState = caretOffset;
                isEditing = false;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Closes the popup, if one is open, whenever the main window is moved.
        /// </summary>
        private void OnMainWindowLocationChanged(object sender, EventArgs e)
        {
            if (completionWindow != null)
            {
                completionWindow.Close();
            }
        }

        /// <summary>
        /// Takes no action; completion is handled in OnTextEntered.
        /// </summary>
        private void OnPreviewTextInput(object sender, TextCompositionEventArgs e)
        {
        }
    }
}
