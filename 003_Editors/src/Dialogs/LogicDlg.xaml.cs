/*
 * A modal script editor built on AvalonEdit. It blocks the main window while open, highlights code
 * from an embedded definition, and shows the caret's line number. Each typed character goes
 * through TextArea_TextEntered, which asks TextEditorAutoCompleteHelper for the tag, library,
 * object or graphic context, opens a completion popup and passes the word and its offset to
 * MyCompletionData through static fields; MyCompletionData reports an inserted completion back
 * through UpdateCurrentText. F12 or a right-click on a tag starting with '@' goes to searchTag.
 * VerifyCode combines TagsValidationRules with the static ValidateCodeEvent, and Validate shows
 * the result.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using ConfigSuite.Internationalization;
using Editors.Controls.Validation;
using ICSharpCode.AvalonEdit.CodeCompletion;
using ICSharpCode.AvalonEdit.Editing;
using ICSharpCode.AvalonEdit.Highlighting;
using ICSharpCode.AvalonEdit.Highlighting.Xshd;
using Kernel.Helpers;
using Kernel.Tag;
using WPFHelpers;

namespace Editors.Dialogs
{
    /// <summary>
    /// Checks a script's code and returns the error text (empty when the code is valid).
    /// </summary>
    public delegate string ValidateCodeHandler(string code, string scriptName, bool isMultiTagViewerItem, bool isExpression, bool isDynamicColor, IDocument document);

    /// <summary>
    /// Raised for the editing keys (Delete, Enter, Backspace) typed in the script editor.
    /// </summary>
    public delegate void KeyPressedHandler(KeyEventArgs e);

    /// <summary>
    /// Interaction logic for LogicDlg.xaml
    /// </summary>
    public partial class LogicDlg : Window, ITextEditor, INotifyPropertyChanged
    {
        /// <summary>
        /// Backing field for ScriptName; the setter raises PropertyChanged only when the value
        /// actually changes.
        /// </summary>
        private string scriptName;
        private string scriptTitle;
        private bool showParameters;
        /// <summary>
        /// VerifyCode sets this to true whatever the outcome; only btCancel_Click sets it back to
        /// false.
        /// </summary>
        public bool m_bDialogResult;
        /// <summary>
        /// This flag, isExpr and isDynColor are passed unchanged to ValidateCodeEvent; isExpr also
        /// decides two flags given to GenerateCompletionList.
        /// </summary>
        private bool isMTVItem;
        private bool isExpr;
        private bool isDynColor;
        private string parameters;
        /// <summary>
        /// The completion popup currently open, or null when none is shown; completionWindow_Closed
        /// resets it.
        /// </summary>
        private CompletionWindow completionWindow;
        private string tagPrefix;
        private string memberSeparator;
        /// <summary>
        /// Caret offset at the moment the popup opened; TextArea_KeyUp closes the popup as soon as
        /// the caret leaves this offset.
        /// </summary>
        private int completionCaretOffset;
        /// <summary>
        /// Passed by ref to GenerateCompletionList, which may move it, and then used for the word
        /// lookup and MyCompletionData.CurrentStringOffset.
        /// </summary>
        private int currentStringOffset;
        /// <summary>
        /// currentText is the document text after the latest entry and oldText the text before it;
        /// FindCompleteString receives both to find the word being typed.
        /// </summary>
        private string currentText;
        private string oldText;
        /// <summary>
        /// Characters that end a word; if one of them, or ']', directly follows the caret,
        /// TextArea_TextEntered makes oldText equal to currentText.
        /// </summary>
        private char[] separators;
        /// <summary>
        /// Set by Backspace or Delete in TextArea_KeyUp before TextArea_TextEntered runs again;
        /// cleared at the end of every completion pass.
        /// </summary>
        private bool refreshCompletion;
        private bool useTagInitiator;
        /// <summary>
        /// Set only by the five-argument constructor. VerifyCode reports failure when the trimmed
        /// code still equals this trimmed text.
        /// </summary>
        private string originalCode;
        /// <summary>
        /// False right after Delete, Enter or Backspace is forwarded to KeyPressedEvent, true after
        /// any other key; exposed read-only through CanStartTimer.
        /// </summary>
        private bool canStartTimer;
        private DispatcherTimer validationTimer;
        public bool resultVerify;
        public string resultVerifyError;
        /// <summary>
        /// Once HideAutoComplete sets this, TextArea_TextEntered returns early for the rest of the
        /// dialog's life; nothing in this class resets it.
        /// </summary>
        private bool isAutoCompleteClosed;

        public event KeyPressedHandler KeyPressedEvent;

        /// <summary>
        /// Every constructor repeats the same default setup before Initialize, which derives the
        /// title from the name.
        /// </summary>
        public LogicDlg(string name)
        {
            parameters = "";
            tagPrefix = "";
            memberSeparator = "";
            CurrentText = "";
            OldText = "";
            separators = new[] { ' ', '+', '-', '*', '/', '(', ')', ';', '\r', '\n', '\t', '!' };
            resultVerifyError = string.Empty;

            Initialize(name);
        }

        /// <summary>
        /// The title is assigned after Initialize, so displayName replaces the default title built
        /// from the script name.
        /// </summary>
        public LogicDlg(string name, string displayName)
        {
            parameters = "";
            tagPrefix = "";
            memberSeparator = "";
            CurrentText = "";
            OldText = "";
            separators = new[] { ' ', '+', '-', '*', '/', '(', ')', ';', '\r', '\n', '\t', '!' };
            resultVerifyError = string.Empty;

            Initialize(name);
            ScriptTitle = string.Format(StringTable.LogicDlg_Title, displayName);
        }

        /// <summary>
        /// Delegates all setup to the four-argument constructor and then stores the code that
        /// VerifyCode compares against.
        /// </summary>
        public LogicDlg(string name, string parameters, bool _isMTVItem, bool isExpr, string aux) : this(name, parameters, _isMTVItem, isExpr)
        {
            originalCode = aux;
        }
      
        /// <summary>
        /// Only this constructor, and the one chained to it, sets showParameters, so only these
        /// show the parameters line.
        /// </summary>
        public LogicDlg(string name, string parameters, bool _isMTVItem, bool isExpr)
        {
            this.parameters = "";
            tagPrefix = "";
            memberSeparator = "";
            CurrentText = "";
            OldText = "";
            separators = new[] { ' ', '+', '-', '*', '/', '(', ')', ';', '\r', '\n', '\t', '!' };
            resultVerifyError = string.Empty;

            showParameters = true;
            isMTVItem = _isMTVItem;
            // The Parameters setter wraps the value in the localized LogicDlg_Parameters format,
            // so the stored value is the formatted text, not the raw list.
            Parameters = parameters;
            this.isExpr = isExpr;
            
            Initialize(name);
        }

        /// <summary>
        /// Chains to (name, name), so the title uses the script name as the display name; both
        /// flags are set after Initialize has run.
        /// </summary>
        public LogicDlg(string name, bool isDyn, bool isExpr = false, bool isDynColor = false)
            : this(name, name)
        {
            this.isDynColor = isDynColor;
            this.isExpr = isExpr;
        }

        public string CurrentText
        {
            set { currentText = value; }
            get { return currentText; }
        }
        public string OldText
        {
            set { oldText = value; }
            get { return oldText; }
        }

        public bool UseTagInitiator
        {
            set { useTagInitiator = value; }
            get { return useTagInitiator; }
        }

        /// <summary>
        /// Hit testing on the main window is turned off here and turned back on in Window_Closing,
        /// so the dialog acts as modal while it is open.
        /// </summary>
        private void Initialize(string name)
        {
            Application.Current.MainWindow.IsHitTestVisible = false;

            InitializeComponent();
            // Runs after InitializeComponent because it touches txbScript and m_oTextLine.
            LoadResource();

            ScriptName = name;
            // In the (name, displayName) constructor the title is still empty at this point, so
            // the default is set here and replaced there afterwards.
            if (string.IsNullOrEmpty(ScriptTitle))
            {
                ScriptTitle = string.Format(StringTable.LogicDlg_Title, name);
            }

            MouseRightButtonUp += Window_MouseRightButtonUp;
            PreviewMouseRightButtonUp += Window_PreviewMouseRightButtonUp;
            txbScript.PreviewKeyDown += Script_KeyDown;
            txbScript.TextArea.TextEntering += TextArea_TextEntering;
            txbScript.TextArea.TextEntered += TextArea_TextEntered;
            txbScript.TextArea.KeyUp += TextArea_KeyUp;

            // Appended to the empty strings set in the constructor, which gives "@" as the tag
            // prefix and "." as the member separator.
            tagPrefix += "@";
            memberSeparator += ".";
            useTagInitiator = true;

            ConfigurationHelper.SetWindowImage(this, "Suite");

            Loaded += Window_Loaded;

            // A chosen completion calls UpdateCurrentText through this registration;
            // Window_Closing removes it again.
            MyCompletionData.RegisterOnCompleteMyCompletionDataEvent(UpdateCurrentText);
        }

        /// <summary>
        /// Verifying on load colours the error border for the code the dialog opened with, before
        /// the user types anything.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            FocusEditor();
            VerifyCode();
        }

        /// <summary>
        /// Loading Xshd Highlighting definition from resources
        /// </summary>
        private void LoadResource()
        {
            txbScript.PreviewMouseUp += txbScript_PreviewMouseUp;
            txbScript.PreviewKeyUp += txbScript_PreviewKeyUp;

            IHighlightingDefinition value;
            using (var stream = GetType().Assembly.GetManifestResourceStream("Editors.CustomHighlighting.xshd"))
            {
                if (stream == null)
                    throw new InvalidOperationException("Could not find embedded resource");

                using (var reader = new System.Xml.XmlTextReader(stream))
                    value = HighlightingLoader.Load(reader, HighlightingManager.Instance);
            }

            txbScript.SyntaxHighlighting = value;
            HighlightingManager.Instance.RegisterHighlighting("Custom Highlighting", new string[] { ".cool" }, value);

            InitializeComponent();

            txbScript.ShowLineNumbers = true;
            // The label starts at the caret's line, which is 1 in a freshly loaded document.
            m_oTextLine.Text = Line.ToString();
        }

        private void FocusEditor()
        {
            txbScript.Focus();
            FocusManager.SetFocusedElement(this, txbScript);
        }

        /// <summary>
        /// 1-based line number of the line that holds the caret.
        /// </summary>
        public int Line
        {
            get { return txbScript.Document.GetLineByOffset(txbScript.CaretOffset).LineNumber; }
        }

        public string Parameters
        {
            get { return parameters; }
            set { parameters = string.Format(StringTable.LogicDlg_Parameters, value); }
        }

        public Visibility ParametersVisibility
        {
            get { return showParameters ? Visibility.Visible : Visibility.Collapsed; }
        }

        /// <summary>
        /// Both preview handlers refresh the line label after a key or a click may have moved the
        /// caret.
        /// </summary>
        private void txbScript_PreviewKeyUp(object a, System.Windows.Input.KeyEventArgs args)
        {
            m_oTextLine.Text = Line.ToString();
        }

        private void txbScript_PreviewMouseUp(object a, System.Windows.Input.MouseButtonEventArgs args)
        {
            m_oTextLine.Text = Line.ToString();
        }

        /// <summary>
        /// The context menu is built lazily on the first right-click; the preview event fires
        /// before MouseRightButtonUp.
        /// </summary>
        private void Window_PreviewMouseRightButtonUp(object a, MouseButtonEventArgs args)
        {
            if (ContextMenu == null)
            {
                ApplyContextMenu();
            }
        }

        private void Window_MouseRightButtonUp(object a, MouseButtonEventArgs args)
        {
            if (txbScript != null && txbScript.SelectedText.Trim() != "")
            {
                if (txbScript.SelectedText.Trim().StartsWith('@'.ToString()))
                {
                    searchTag(txbScript.SelectedText, args);
                    return;
                }
                else if (txbScript.Text[txbScript.SelectionStart > 0 ? txbScript.SelectionStart - 1 : txbScript.SelectionStart] == '@')
                {
                    searchTag(txbScript.SelectedText, args);
                    return;
                }
            }
        }

        /// <summary>
        /// Inserts the selected item when a TextBlock in the list is clicked, so a single click
        /// commits a completion.
        /// </summary>
        private void CompletionList_PreviewMouseUp(object a, MouseButtonEventArgs args)
        {
            if (completionWindow != null && args.MouseDevice.DirectlyOver is TextBlock)
            {
                completionWindow.CompletionList.RequestInsertion(args);
            }
        }

        #region ContextMenu

        /// <summary>
        /// Headers are the localized strings that ContextMenuItem_Click compares against to choose
        /// the action.
        /// </summary>
        private void ApplyContextMenu()
        {
            ContextMenu = new ContextMenu();
            AddContextMenuItem(StringTable.GView_ContextMenuItem_Cut);
            AddContextMenuItem(StringTable.GView_ContextMenuItem_Copy);
            AddContextMenuItem(StringTable.GView_ContextMenuItem_Paste);
        }
        
        /// <summary>
        /// Matches the menu item by its header text, in the order Copy, Paste, Cut.
        /// </summary>
        private void ContextMenuItem_Click(object a, RoutedEventArgs b)
        {
            MenuItem aux = a as MenuItem;

            if (aux == null)
                return;

            if (aux.Header.ToString().CompareTo(StringTable.GView_ContextMenuItem_Copy) == 0)
            {
                txbScript.Copy();
            }
            else if (aux.Header.ToString().CompareTo(StringTable.GView_ContextMenuItem_Paste) == 0)
            {
                txbScript.Paste();
            }
            else if (aux.Header.ToString().CompareTo(StringTable.GView_ContextMenuItem_Cut) == 0)
            {
                txbScript.Cut();
            }
        }

        private MenuItem AddContextMenuItem(string header)
        {
            MenuItem aux = new MenuItem();
            aux.Header = header;

            // WPF names cannot contain spaces, so they are stripped from the localized header.
            aux.Name = header.Replace(" ", "");
            aux.Click += ContextMenuItem_Click;

            ContextMenu.Items.Add(aux);

            return aux;
        }
        
        #endregion

        private void Script_KeyDown(object a, KeyEventArgs args)
        {
            if (args.Key == Key.F12)
            {
                ICSharpCode.AvalonEdit.TextEditor textBox = a as ICSharpCode.AvalonEdit.TextEditor;

                if (!string.IsNullOrEmpty(textBox.Text.Trim()))
                {
                    if (textBox.SelectedText.Trim() != "")
                    {
                        if (textBox.SelectedText.Trim().StartsWith('@'.ToString()))
                        {
                            searchTag(textBox.SelectedText, args);
                        }
                        else if (textBox.Text[textBox.SelectionStart > 0 ? textBox.SelectionStart - 1 : textBox.SelectionStart] == '@')
                        {
                            searchTag(textBox.SelectedText, args);
                        }
                    }
                    else
                    {
                        int oldStart = textBox.SelectionStart;
                        bool stop = false;
                        // Matches one character: letters, digits, '@', '_', '.', ',' and square
                        // brackets.
                        Regex tagChars = new Regex("[@_.,\\[\\]A-Za-z0-9]");

                        // Reads one character at a time by moving a one-character selection, which
                        // changes the user's selection; the selection is restored after the scan.
                        while (!stop && textBox.SelectionStart > 0)
                        {
                            textBox.SelectionStart -= 1;
                            textBox.SelectionLength = 1;

                            if (!tagChars.Match(textBox.SelectedText).Success)
                            {
                                break;
                            }

                            if (textBox.SelectedText == '@'.ToString())
                            {
                                int tagStart = textBox.SelectionStart;
                                int tagLength = 1;

                                while (textBox.SelectionStart < textBox.Text.Length - 1)
                                {
                                    textBox.SelectionStart += 1;
                                    textBox.SelectionLength = 1;

                                    if (!tagChars.Match(textBox.SelectedText).Success)
                                        break;

                                    tagLength++;
                                }

                                searchTag(textBox.Text.Substring(tagStart, tagLength), args);
                                stop = true;
                            }

                            textBox.Focus();
                        }

                        // Puts the caret back where the user left it, with no selection.
                        textBox.SelectionLength = 0;
                        textBox.SelectionStart = oldStart;
                    }
                }
            }

            // Delete, Enter and Backspace are forwarded only when someone subscribed; F12 handling
            // above still runs first.
            if (KeyPressedEvent != null && (args.Key == Key.Delete || args.Key == Key.Enter || args.Key == Key.Back))
            {
                canStartTimer = false;
                KeyPressedEvent(args);
                return;
            }

            canStartTimer = true;
        }

        public bool CanStartTimer
        {
            get { return canStartTimer; }
        }

        /// <summary>
        /// Names without a leading '@' go through TagManager.FormatName first. Only the first
        /// parsed element is checked. The event is marked handled only when the main tag is in
        /// TagsMap, has a manager, and resolves to a runtime tag that is neither a UDT nor a dummy
        /// tag. Any exception is swallowed and leaves the event unhandled.
        /// </summary>
        public void searchTag(string tagComposition, EventArgs e)
        {
            try
            {
                if (!tagComposition.StartsWith('@'.ToString()))
                {
                    tagComposition = TagManager.FormatName(tagComposition);
                }

                VectorGeneralTagEnumerator enumerator = new VectorGeneralTagEnumerator(tagComposition, null);

                if (enumerator.MoveNext())
                {
                    var errorCode = enumerator.Current.ErrorCode;

                    if (errorCode.Key == EnumTagStringErrors.NoError &&
                        TagManager.TagsMap.ContainsKey(enumerator.Current.MainTag.ToUpper()))
                    {
                        if (TagManager.GetManagerFromTagName(enumerator.Current.MainTag) == null)
                            return;

                        ITypeString runtimeTag = TagManager.GetRuntimeTagFromTagName(tagComposition);
                        if (runtimeTag != null)
                        {
                            if (TagManager.IsUDT(runtimeTag))
                                return;

                            if (TagManager.IsDummyTag(runtimeTag))
                                return;

                            // The callers pass only MouseButtonEventArgs or KeyEventArgs, which
                            // are the two cases cast here.
                            if (e is MouseButtonEventArgs)
                                ((MouseButtonEventArgs)e).Handled = true;
                            else
                                ((KeyEventArgs)e).Handled = true;
                        }
                    }
                }

                enumerator.Dispose();
                enumerator = null;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Static, so one handler serves every dialog instance; VerifyCode calls it with a null
        /// document and treats any non-empty return as an error.
        /// </summary>
        public static event ValidateCodeHandler ValidateCodeEvent;
        
        public string ScriptTitle
        {
            get
            {
                return scriptTitle;
            }
            set
            {
                if (scriptTitle != value)
                {
                    scriptTitle = value;
                    PropertyChanged(this, new PropertyChangedEventArgs("ScriptTitle"));
                }
            }
        }
        public string ScriptName
        {
            get
            {
                return scriptName;
            }

            set
            {
                if (scriptName != value)
                {
                    scriptName = value;
                    PropertyChanged(this, new PropertyChangedEventArgs("ScriptName"));
                }
            }
        }
        /// <summary>
        /// Reads and writes the editor text directly, so it is always the current content.
        /// </summary>
        public string SourceCode
        {
            get { return txbScript.Text; }
            set
            {
                txbScript.Text = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("SourceCode"));
                }
            }
        }
       
        /// <summary>
        /// Builds the status text. For example, a failure with an empty resultVerifyError gives the
        /// result label, a space, and Script_Wrong.
        /// </summary>
        public string ValidationMessage()
        {
            string result = StringTable.Script_ValidationResult + " ";

            if (resultVerify)
            {
                result += StringTable.Script_OK;
            }
            else
            {
                result += string.IsNullOrEmpty(resultVerifyError) ?
                    StringTable.Script_Wrong :
                    resultVerifyError;
            }
            return result;
        }

        /// <summary>
        /// Validates and then closes whatever the result; the outcome stays in resultVerify and
        /// m_bDialogResult for the caller.
        /// </summary>
        private void btAccept_Click(object a, RoutedEventArgs b)
        {
            Validate();
            Close();
        }

        /// <summary>
        /// Stops any earlier hide timer so it cannot clear the new message. A failure message stays
        /// visible until the next validation; only a success starts the five-second hide timer.
        /// </summary>
        private void Validate()
        {
            if (validationTimer != null)
            {
                validationTimer.Stop();
            }

            tbScriptValidation.Visibility = Visibility.Visible;
            // Static flag on TagsValidationRules, cleared before each verification.
            TagsValidationRules.ValidateScriptTag = false;
            VerifyCode();

            tbScriptValidation.Text = ValidationMessage();

            if (!resultVerify)
                return;

            validationTimer = new DispatcherTimer();
            validationTimer.Interval = new TimeSpan(0, 0, 0, 5);
            validationTimer.Start();
            validationTimer.Tick += timer_Tick;
        }

        /// <summary>
        /// Hides the status text and stops the timer that fired.
        /// </summary>
        public void timer_Tick(object sender, EventArgs e)
        {
            tbScriptValidation.Text = string.Empty;
            tbScriptValidation.Visibility = Visibility.Hidden;
            (sender as DispatcherTimer).Stop();
        }

        private void btValidate_Click(object a, RoutedEventArgs b)
        {
            Validate();
        }

        /// <summary>
        /// resultVerify from ValidateScript is assigned again on both branches below, so the
        /// outcome comes from the handler's error text and from the comparison with originalCode.
        /// </summary>
        public void VerifyCode()
        {
            TagsValidationRules tvr = new TagsValidationRules();

            resultVerify = tvr.ValidateScript(SourceCode);
            resultVerifyError = ValidateCodeEvent(SourceCode, ScriptName, isMTVItem, isExpr, isDynColor, null);

            // Fails when the handler returns an error, or when both texts are non-blank and equal
            // after trimming. For example, originalCode "a=1" and SourceCode " a=1 " fail.
            if (!string.IsNullOrEmpty(resultVerifyError) ||
                (!string.IsNullOrEmpty(SourceCode) && !string.IsNullOrEmpty(originalCode) &&
                 !string.IsNullOrEmpty(SourceCode.Trim()) && !string.IsNullOrEmpty(originalCode.Trim()) &&
                 SourceCode.Trim() == originalCode.Trim()))
            {
                // false draws the error state on bError; the success path passes true.
                TagsValidationRules.ValidateBorderScript(bError, false);
                m_bDialogResult = true;
                resultVerify = false;
                return;
            }

            TagsValidationRules.ValidateBorderScript(bError, true);
            m_bDialogResult = true;
            resultVerify = true;
        }

        private void btCancel_Click(object a, RoutedEventArgs b)
        {
            m_bDialogResult = false;
            Close();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Restores the main window's hit testing only if it still exists, and removes the
        /// completion callback registered in Initialize.
        /// </summary>
        private void Window_Closing(object a, CancelEventArgs b)
        {
            if (Application.Current.MainWindow != null)
            {
                Application.Current.MainWindow.IsHitTestVisible = true;
            }

            MyCompletionData.UnregisterOnCompleteMyCompletionDataEvent(UpdateCurrentText);
        }

        public void HideAutoComplete()
        {
            isAutoCompleteClosed = true;                
        }

        /// <summary>
        /// Called by MyCompletionData after an insertion, so the next snapshot comparison starts
        /// from the text that contains the completion.
        /// </summary>
        private void UpdateCurrentText(string text)
        {
            currentText = text;
        }

        /// <summary>
        /// TextArea_KeyUp also calls this handler with null event args. It returns early when
        /// autocompletion is off globally or has been hidden for this dialog.
        /// </summary>
        private void TextArea_TextEntered(object a, TextCompositionEventArgs b)
        {
            if (!Kernel.Helpers.Constants.CanUseAutocomplete)
                return;

            if (isAutoCompleteClosed)
                return;

            TextArea txa = a as TextArea;

            oldText = currentText;
            currentStringOffset = txa.Caret.Offset;
            currentText = txa.Document.Text;
            // On the first entry there is no previous snapshot, so both snapshots start equal.
            if (oldText == "")
            {
                oldText = currentText;
            }

            string tagString = TextEditorAutoCompleteHelper.FindTag(txa, useTagInitiator);
            string libString = TextEditorAutoCompleteHelper.FindLib(txa);
            string objectString = TextEditorAutoCompleteHelper.FindObject(txa);
            string graphicString = TextEditorAutoCompleteHelper.FindGraphic(txa);

            // When the caret is in no recognizable context, no popup opens and the refresh request
            // is dropped.
            if (string.IsNullOrEmpty(tagString) && string.IsNullOrEmpty(libString) &&
                string.IsNullOrEmpty(objectString) && string.IsNullOrEmpty(graphicString))
            {
                refreshCompletion = false;
                return;
            }

            List<ICompletionData> completionList = TextEditorAutoCompleteHelper.GenerateCompletionList(txa, useTagInitiator, ref currentStringOffset, !isExpr, !isExpr, false);

            // A single suggestion that only repeats the typed tag or library name adds nothing, so
            // no popup is shown.
            if (completionList.Count == 1)
            {
                if ((tagString != null && completionList[0].Text == tagString) ||
                    (libString != null && completionList[0].Text == libString))
                {
                    completionList = null;
                }
            }

            // Clears any selection but keeps the caret where it was.
            int caretOffset = txa.Caret.Offset;
            txbScript.Select(0, 0);
            txa.Caret.Offset = caretOffset;

            // When the caret is at the end of the text or just before a separator or ']', both
            // snapshots are made equal before the word lookup.
            if (caretOffset == currentText.Length ||
                currentText.Substring(caretOffset).IndexOfAny(separators) == 0 ||
                currentText.Substring(caretOffset).IndexOf(']') == 0)
            {
                oldText = currentText;
            }

            // A found tag is used as the word; otherwise FindCompleteString is tried with true
            // and, if that gives an empty word, again with false.
            string wordToComplete = !string.IsNullOrWhiteSpace(tagString)
                ? tagString
                : TextEditorAutoCompleteHelper.FindCompleteString(currentStringOffset, true, oldText, currentText, refreshCompletion);

            if (wordToComplete.Length == 0)
            {
                wordToComplete = TextEditorAutoCompleteHelper.FindCompleteString(currentStringOffset, false, oldText, currentText, refreshCompletion);
            }

            // Static fields read by the completion items when one is inserted.
            MyCompletionData.CurrentString = wordToComplete;
            MyCompletionData.CurrentStringOffset = currentStringOffset;
            MyCompletionData.ObjectInstance = this;

            if (completionList != null && completionList.Count > 0)
            {
                completionWindow = new CompletionWindow(txa);
                completionWindow.Width = 250;
                completionWindow.MaxWidth = 500;
                // Moving the dialog closes the popup, which otherwise would stay at its old screen
                // position.
                LocationChanged += Window_LocationChanged;

                foreach (MyCompletionData item in completionList)
                {
                    completionWindow.CompletionList.CompletionData.Add(item);
                }

                if (completionWindow.CompletionList.ListBox != null && completionWindow.CompletionList.ListBox.Items.Count > 0)
                {
                    // Preselects the first entry so Enter can insert it right away.
                    completionWindow.CompletionList.SelectedItem = completionWindow.CompletionList.ListBox.Items[0] as ICompletionData;
                }

                completionWindow.CompletionList.ListBox.PreviewMouseUp += CompletionList_PreviewMouseUp;

                completionWindow.Show();
                // completionWindow_Closed clears the field and offset when the popup closes.
                completionWindow.Closed += completionWindow_Closed;

                // Saved so that TextArea_KeyUp can close the popup when the caret moves away.
                completionCaretOffset = caretOffset;
            }

            refreshCompletion = false;
        }
        
        private void Window_LocationChanged(object sender, EventArgs e)
        {
            #region Close our AutoComplete
            if (completionWindow != null)
            {
                completionWindow.Close();
            }
            #endregion
        }

        private void TextArea_TextEntering(object a, TextCompositionEventArgs eventArgs)
        {
        }

        /// <summary>
        /// Backspace or Delete on a non-empty document re-runs completion with a refresh. Ctrl+V
        /// and Ctrl+X update the text snapshot. Caret movement, dead keys, quotes, '[' and Shift+6
        /// close the popup.
        /// </summary>
        private void TextArea_KeyUp(object a, KeyEventArgs b)
        {
            TextArea textArea = a as TextArea;

            if (b.Key == Key.Back || b.Key == Key.Delete)
            {
                if (textArea.Document.Text.Length > 0)
                {
                    refreshCompletion = true;
                    TextArea_TextEntered(a, null);  //Update autocompletebox
                }
            }

            if ((b.Key == Key.V || b.Key == Key.X) && Keyboard.Modifiers == ModifierKeys.Control)
            {
                currentText = textArea.Document.Text;
            }

            if (completionWindow != null && textArea.Caret.Offset != completionCaretOffset)
            {
                completionWindow.Close();
            }

            if (b.Key == Key.DeadCharProcessed || b.Key == Key.OemQuotes || b.Key == Key.OemOpenBrackets ||
                (b.Key == Key.D6 && Keyboard.Modifiers == ModifierKeys.Shift))
            {
                #region Close our AutoComplete
                if (completionWindow != null)
                {
                    completionWindow.Close();
                }
                #endregion
            }
        }

        private int GetLineNumber(ICSharpCode.AvalonEdit.TextEditor textEditor)
        {
            var aux = textEditor.Document.GetLineByOffset(textEditor.CaretOffset).LineNumber;

            return aux;
        }

        /// <summary>
        /// Clears the popup state so later handlers see that no popup is open.
        /// </summary>
        private void completionWindow_Closed(object sender, EventArgs e)
        {
            completionWindow = null;
            completionCaretOffset = 0;
        }
    }
}
