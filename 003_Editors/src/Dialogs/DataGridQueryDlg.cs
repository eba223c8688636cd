/*
 * Shows a WPF dialog where the user edits a query in an AvalonEdit editor with autocomplete, and
 * exposes the edited text through Query once OK is pressed. After each typed character, and after
 * Backspace or Delete, TextEditor_TextEntered asks TextEditorAutoCompleteHelper for the tag at the
 * caret and a list of suggestions. It then stores the partial string and its offset in
 * MyCompletionData's static members and opens a CompletionWindow. The fields currentText and
 * oldText hold the document text after and before the last entry, and MyCompletionData's
 * completion event overwrites currentText. The popup closes when the caret moves, the dialog
 * moves, or certain keys are released.
 */
namespace Editors.Dialogs;

using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.CodeCompletion;
using ICSharpCode.AvalonEdit.Editing;
using Kernel.Helpers;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using WPFHelpers;

/// <summary>
/// Interaction logic for DataGridQueryDlg.xaml
/// </summary>
public partial class DataGridQueryDlg : Window, ITextEditor
{
    #region Fields

    /// <summary>
    /// Assigned only in the OK handler, so it stays null when the dialog is cancelled or closed
    /// another way.
    /// </summary>
    private string query;
    private CompletionWindow completionWindow;
    /// <summary>
    /// Caret offset at which the popup was opened; releasing a key with the caret elsewhere closes
    /// the popup, and closing resets this to 0.
    /// </summary>
    private int locationCaret;
    /// <summary>
    /// Caret offset at the moment of entry, passed by ref so GenerateCompletionList can move it,
    /// then published as MyCompletionData.CurrentStringOffset.
    /// </summary>
    private int locationEndObjectInstance;
    private string currentText = "";
    private string oldText = "";
    /// <summary>
    /// Together with ']', these are looked for in the text after the caret to decide whether
    /// oldText is synced to currentText.
    /// </summary>
    private char[] preventCharacters = new[] { ' ', '+', '-', '*', '/', '(', ')', ';', '\r', '\n', '\t', '!' };
    /// <summary>
    /// Set to true only by Backspace or Delete just before re-running the entry handler, passed to
    /// FindCompleteString, then cleared again.
    /// </summary>
    private bool canShowCompletionWindow;
    /// <summary>
    /// Set to true in the constructor and never changed here; it is forwarded to every helper call.
    /// </summary>
    private bool canUpper;
    #endregion

    #region Properties

    public string Query
    {
        get { return this.query; }
    }

    #endregion

    #region Constructors

    public DataGridQueryDlg(string query)
    {
        this.InitializeComponent();
        this.txbScript.Text = query;
        this.Loaded += this.OnLoaded;
        this.txbScript.TextArea.TextEntering += this.TextEditor_TextEntering;
        this.txbScript.TextArea.TextEntered += this.TextEditor_TextEntered;
        this.txbScript.TextArea.KeyUp += this.TextAreaKeyUp;
        this.canUpper = true;

        // The handler is static-registered, so it is removed on Closed to stop a closed dialog
        // from receiving completion text.
        MyCompletionData.RegisterOnCompleteMyCompletionDataEvent(this.MyCompletionDataOnCallOnCompleteMyCompletionDataEvent);
        this.Closed += (sender, e) => MyCompletionData.UnregisterOnCompleteMyCompletionDataEvent(this.MyCompletionDataOnCallOnCompleteMyCompletionDataEvent);
    }

    private void OnLoaded(object sender, RoutedEventArgs e)
    {
        this.txbScript.Focus();
    }

    #endregion

    #region Event Handlers

    private void OnBtnOKClick(object sender, RoutedEventArgs e)
    {
        // Only the OK path copies the editor text, so Query reflects the text at the moment OK was
        // pressed.
        this.query = this.txbScript.Text;
        this.DialogResult = true;
        this.Close();
    }

    private void OnBtnCancelClick(object sender, RoutedEventArgs e)
    {
        this.DialogResult = false;
        this.Close();
    }

    public string CurrentText
    {
        get { return this.currentText; }
        set { this.currentText = value; }
    }

    public string OldText
    {
        get { return this.oldText; }
        set { this.oldText = value; }
    }

    private void MyCompletionDataOnCallOnCompleteMyCompletionDataEvent(string text)
    {
        this.currentText = text;
    }

    private void TextEditor_TextEntered(object sender, TextCompositionEventArgs e)
    {
        if (!Constants.CanUseAutocomplete)
        {
            return;
        }

        var textArea = sender as TextArea;

        // Shifts the snapshots: the previous text becomes oldText and the live document becomes
        // currentText.
        this.oldText = this.currentText;
        this.locationEndObjectInstance = textArea.Caret.Offset;
        this.currentText = textArea.Document.Text;

        // On the first entry there is no earlier snapshot, so both snapshots start equal.
        if (this.oldText == "")
        {
            this.oldText = this.currentText;
        }

        // An empty tag means nothing at the caret can be completed, so no popup is shown.
        var text = TextEditorAutoCompleteHelper.FindTag(textArea, this.canUpper);
        if (string.IsNullOrEmpty(text))
        {
            this.canShowCompletionWindow = false;
            return;
        }

        // Generate completion list
        var data = TextEditorAutoCompleteHelper.GenerateCompletionList(textArea, this.canUpper, ref this.locationEndObjectInstance, false, false, false);

        // Just one tip equal to the tag? No need to show it then
        if ((data.Count == 1) && (data[0].Text == text))
        {
            data = null;
        }

        var offset = textArea.Caret.Offset;
        // Clearing the selection can move the caret, so the saved offset is written back
        // afterwards.
        this.txbScript.Select(0, 0);
        textArea.Caret.Offset = offset;

        if ((offset == this.currentText.Length)
            || (this.currentText.Substring(offset).IndexOfAny(this.preventCharacters) == offset)
            || (this.currentText.Substring(offset).IndexOf(']') == offset))
        {
            this.oldText = this.currentText;
        }

        string missingString;
        // Text is non-empty here, so this branch runs only for whitespace; if that lookup yields
        // an empty string, it is retried with the second flag set to false.
        if (string.IsNullOrWhiteSpace(text))
        {
            missingString = TextEditorAutoCompleteHelper.FindCompleteString(this.locationEndObjectInstance, true, this.oldText, this.currentText, this.canShowCompletionWindow);
        }
        else
        {
            missingString = text;
        }

        if (missingString.Length == 0)
        {
            missingString = TextEditorAutoCompleteHelper.FindCompleteString(this.locationEndObjectInstance, false, this.oldText, this.currentText, this.canShowCompletionWindow);
        }

        // Add the last added complete string to the current instance because it is cut
        MyCompletionData.CurrentString = missingString;

        // These static values are published even when no popup follows, so a later completion
        // still knows what to replace and where.
        MyCompletionData.CurrentStringOffset = this.locationEndObjectInstance;
        MyCompletionData.ObjectInstance = this;

        if ((data == null) || (data.Count == 0))
        {
            this.canShowCompletionWindow = false;
            return;
        }

        // Show the window
        this.completionWindow = new CompletionWindow(textArea);
        this.completionWindow.Width = 250.0;
        this.completionWindow.MaxWidth = 500;

        // Moving the dialog would leave the popup stranded, so it is closed instead.
        this.LocationChanged += this.OnLocationChanged;

        foreach (var myCompletionData in data)
        {
            this.completionWindow.CompletionList.CompletionData.Add(myCompletionData);
        }

        // Request the insertion if the user click the selected item
        if (this.completionWindow.CompletionList.ListBox != null)
        {
            // Lets a click on an item insert it, not just select it.
            this.completionWindow.CompletionList.ListBox.PreviewMouseUp += this.ListBoxOnPreviewMouseUp;
        }

        // Select the first matching item
        if (this.completionWindow.CompletionList.ListBox.Items.Count > 0)
        {
            this.completionWindow.CompletionList.SelectedItem =
                (ICompletionData)this.completionWindow.CompletionList.ListBox.Items[0];
        }

        this.completionWindow.Show();
        this.completionWindow.Closed += this.OtherWindowOnClosed;

        // Remembered so TextAreaKeyUp can close the popup once the caret leaves this spot.
        this.locationCaret = offset;
        this.canShowCompletionWindow = false;
    }

    private void OnLocationChanged(object sender, EventArgs e)
    {
        if (this.completionWindow == null)
        {
            return;
        }

        this.completionWindow.Close();
    }

    private void ListBoxOnPreviewMouseUp(object sender, MouseButtonEventArgs e)
    {
        if (this.completionWindow == null)
        {
            return;
        }

        // Only clicks landing on an item's text insert it; clicks on scroll bars or padding are
        // ignored.
        if (e.MouseDevice.DirectlyOver is not TextBlock)
        {
            return;
        }
        
        this.completionWindow.CompletionList.RequestInsertion(e);
    }

    private void TextEditor_TextEntering(object sender, TextCompositionEventArgs e)
    {
    }

    private void TextAreaKeyUp(object sender, KeyEventArgs e)
    {
        if ((e.Key == Key.Back) || (e.Key == Key.Delete))
        {
            if ((sender as TextArea).Document.Text.Length > 0)
            {
                this.canShowCompletionWindow = true;
                // The entry handler never reads its event arguments, so passing null is enough to
                // recompute suggestions after a deletion.
                this.TextEditor_TextEntered(sender, null);
            }
        }

        if (((e.Key == Key.V) || (e.Key == Key.X)) && (Keyboard.Modifiers == ModifierKeys.Control))
        {
            // Paste and cut change the text without TextEntered, so the snapshot is refreshed
            // here.
            this.currentText = (sender as TextArea).Document.Text;
        }

        if ((this.completionWindow != null) && ((sender as TextArea).Caret.Offset != this.locationCaret))
        {
            this.completionWindow.Close();
        }

        // Dead keys, quotes, opening brackets and Shift+6 start a new token, so any open popup is
        // dismissed.
        if ((e.Key == Key.DeadCharProcessed) || (e.Key == Key.OemQuotes) || (e.Key == Key.OemOpenBrackets)
            || ((e.Key == Key.D6) && (Keyboard.Modifiers == ModifierKeys.Shift)))
        {
            if (this.completionWindow != null)
            {
                this.completionWindow.Close();
            }
        }
    }

    /// <summary>
    /// Clearing the reference makes the other handlers treat the popup as gone.
    /// </summary>
    private void OtherWindowOnClosed(object sender, EventArgs e)
    {
        this.locationCaret = 0;
        this.completionWindow = null;
    }

    #endregion

    #region Private methods
    /// <summary>
    /// AvalonEdit line numbers start at 1, so the caret on the first line gives 1.
    /// </summary>
    private int FindLine(TextEditor textEditor)
    {
        return textEditor.Document.GetLineByOffset(textEditor.CaretOffset).LineNumber;
    }
    #endregion
}
