/*
 * Edits a notification's subject and body, with autocompletion in the body editor that is started
 * by a '#' before the caret. Typed text, and Backspace or Delete through the KeyUp handler, run
 * textEnteredEventHandler, which takes the text from the last '#' up to the caret, asks
 * TextEditorAutoCompleteHelper for candidates and opens a CompletionWindow. The current token, its
 * offset and this dialog are handed to MyCompletionData through static members, and a completed
 * item reports back through its static event into CurrentText. The OK button copies both editors
 * into Subject and Body before closing.
 */
namespace TagsGroupEditor.Dialogs
{
    using ICSharpCode.AvalonEdit.CodeCompletion;
    using ICSharpCode.AvalonEdit.Editing;
    using Kernel.Helpers;
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using WPFHelpers;

    public partial class MessageDlg : Window, ITextEditor
    {
        /// <summary>
        /// Subject and Body are assigned only in btnOK_Click, so they hold edited values only after
        /// the dialog returns true.
        /// </summary>
        public string Subject;
        public string Body;
        private CompletionWindow completionWindow;
        /// <summary>
        /// Caret offset at which the completion window was opened, or 0 when none is open; KeyUp
        /// closes the window once the caret leaves it.
        /// </summary>
        private int _oldOffset;
        /// <summary>
        /// Offset of the '#' that starts the token being completed.
        /// </summary>
        private int _startOffset;

        public MessageDlg(AlarmNotificationItem item)
        {
            InitializeComponent();
            ConfigurationHelper.SetWindowImage(this, "TagsGroupEditor");
            this.tbSubject.Valor = item.Subject;
            this.tbBody.Text = item.Body;
            this.tbBody.TextArea.TextEntered += new TextCompositionEventHandler(textEnteredEventHandler);
            this.tbBody.TextArea.KeyUp += new KeyEventHandler(this.TextArea_KeyUp);
            // The handler is registered through a static member of MyCompletionData, so it is
            // removed when the dialog closes.
            MyCompletionData.RegisterOnCompleteMyCompletionDataEvent(new MyCompletionData.CompleteMyCompletionDataHandler(this.completeMyCompletionDataEventHandler));
            this.Closed += (sender, e) => MyCompletionData.UnregisterOnCompleteMyCompletionDataEvent(this.completeMyCompletionDataEventHandler);
        }

        private void completeMyCompletionDataEventHandler(string e)
        {
            this.CurrentText = e;
        }

        private void textEnteredEventHandler(object sender, TextCompositionEventArgs e)
        {
            if (!Constants.CanUseAutocomplete)
            {
                return;
            }
            TextArea textArea = sender as TextArea;
            this._startOffset = textArea.Caret.Offset;
            this.CurrentText = textArea.Document.Text;
            // Only text before the caret is searched: for "Hi #Ta" with the caret at 6, the last
            // '#' is at 3, so _startOffset becomes 3 and CurrentText "#Ta".
            string mySubStr = this.CurrentText.Substring(0, this._startOffset);
            int index = mySubStr.LastIndexOf('#');
            if (index >= 0)
            {
                this._startOffset = index;
                this.CurrentText = mySubStr.Substring(index);
                var candidates = TextEditorAutoCompleteHelper.getCandidatesAlarmNotification(this.CurrentText);
                int offset = textArea.Caret.Offset;
                // Clearing the selection may move the caret, so its offset is saved first and
                // restored on the next line.
                this.tbBody.Select(0, 0);
                textArea.Caret.Offset = offset;
                MyCompletionData.CurrentString = this.CurrentText;
                MyCompletionData.CurrentStringOffset = this._startOffset;
                MyCompletionData.ObjectInstance = this;
                if ((candidates != null) && (candidates.Count > 0))
                {
                    this.completionWindow = new CompletionWindow(textArea)
                    {
                        Width = 250.0,
                        MaxWidth = 500.0,
                    };
                    // Moving the dialog closes the open completion window.
                    this.LocationChanged += delegate
                    {
                        if (this.completionWindow != null)
                        {
                            this.completionWindow.Close();
                        }
                    };
                    foreach (MyCompletionData dataObject in candidates)
                    {
                        this.completionWindow.CompletionList.CompletionData.Add(dataObject);
                    }

                    // Preselecting the first candidate means an insertion request made without
                    // navigating the list uses that item.
                    if ((this.completionWindow.CompletionList.ListBox != null) && (this.completionWindow.CompletionList.ListBox.Items.Count > 0))
                    {
                        this.completionWindow.CompletionList.SelectedItem = this.completionWindow.CompletionList.ListBox.Items[0] as ICompletionData;
                    }
                    // A mouse-up directly over a TextBlock of the list inserts the item under it.
                    this.completionWindow.CompletionList.ListBox.PreviewMouseUp += new System.Windows.Input.MouseButtonEventHandler(this.CompletionWindow_PreviewMouseUp);
                    this.completionWindow.Show();
                    // Resetting both fields on close lets later handlers see that no window is
                    // open.
                    this.completionWindow.Closed += delegate
                    {
                        this.completionWindow = null;
                        this._oldOffset = 0;
                    };
                    this._oldOffset = offset;
                }
            }
        }

        private void CompletionWindow_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            if ((this.completionWindow != null) && (e.MouseDevice.DirectlyOver is TextBlock))
            {
                this.completionWindow.CompletionList.RequestInsertion(e);
            }
        }

        private void TextArea_KeyUp(object sender, KeyEventArgs e)
        {
            TextArea textArea = sender as TextArea;
            // Deletions do not raise TextEntered, so the lookup is rerun here to refresh the
            // candidates; e is passed as null, which the handler does not read.
            if (((e.Key == Key.Back) || (e.Key == Key.Delete)) && (textArea.Document.Text.Length > 0))
            {
                this.textEnteredEventHandler(sender, null);
            }
            if (((e.Key == Key.V) || (e.Key == Key.X)) && (Keyboard.Modifiers == ModifierKeys.Control))
            {
                // After a Ctrl+V paste or Ctrl+X cut, CurrentText holds the whole document text.
                this.CurrentText = textArea.Document.Text;
            }
            // Any caret movement away from where the window opened closes it.
            if ((this.completionWindow != null) && (textArea.Caret.Offset != this._oldOffset))
            {
                this.completionWindow.Close();
            }
            // Dead-key processing, Oem7, Oem4 and Shift+6 also close the completion window.
            if ((e.Key == Key.DeadCharProcessed) || (e.Key == Key.Oem7) || (e.Key == Key.Oem4) || ((e.Key == Key.D6) && (Keyboard.Modifiers == ModifierKeys.Shift)))
            {
                if (this.completionWindow != null)
                {
                    this.completionWindow.Close();
                }
            }
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            this.Body = this.tbBody.Text;
            this.Subject = this.tbSubject.Valor;
            // Setting DialogResult closes the dialog and makes ShowDialog return this value.
            base.DialogResult = true;
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            base.DialogResult = false;
        }

        public string CurrentText { get; set; } = "";

        public string OldText { get; set; } = "";
    }
}
