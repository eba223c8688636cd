using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

using ConfigSuite.Internationalization;

using Editors;

using FunctionLibrary.DockableWindows;

using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.CodeCompletion;
using ICSharpCode.AvalonEdit.Folding;

using Kernel.Messages;

using ZentaDex.Objects.Properties;

namespace FunctionLibrary
{
    /// <summary>
    /// The view's state, its construction and the IView members the other parts call: the
    /// controls InitializeComponent builds, the document it edits, the commands run off the UI
    /// thread with a cancellation source registered under the view's hash code.
    /// </summary>
    public partial class FunctionLibraryView
    {
        private bool contentLoaded;
        private bool isDisposed;

        private DockPanel m_oDockPanel;
        private TextBlock ScriptValidationResult;
        private TextBlock txtValidationResult;
        private ComboBox m_oFunctionCombo;
        private Border bValidationBorder;
        internal TextEditor textEditor;

        private FunctionLibraryDocument document;
        private FunctionLibDocProperty documentProperty;
        private FoldingManager foldingManager;
        private AbstractFoldingStrategy foldingStrategy;
        private CompletionWindow completionWindow;
        private EditorReference lateHighlight;
        private int highlightedLine = -1;
        private bool noMatchFound;
        private bool? editState;

        private MouseButtonEventHandler selectedHandler;
        private EventHandler savedHandler;
        private PropertyChangedEventHandler propertyChanged;

        private CancellationTokenSource cancellationTokenSource;

        /// <summary>
        /// True while a Save or SaveAs command is writing and compiling the library.
        /// </summary>
        public bool IsSavingUserFunction { get; private set; }

        public delegate void SelectDocPropertiesHandler();
        public event SelectDocPropertiesHandler SelectDocPropertiesEvent;

        public FunctionLibraryView(FunctionLibraryDocument document)
        {
            InitializeComponent();
            Document = document;

            textEditor.Text = document.SourceCode ?? "";
            textEditor.TextArea.TextEntered += textArea_TextEntered;
            textEditor.TextArea.TextEntering += textArea_TextEntering;
            textEditor.TextArea.PreviewKeyUp += OnEditorKeyDown;
            textEditor.TextArea.PreviewMouseUp += OnComboMouseMove;
            textEditor.LostFocus += OnEditorLostFocus;
            textEditor.MouseRightButtonDown += OnEditorMouseRightButtonDown;
            PreviewMouseDown += SelectingThis;
            document.RegisterOnPropertyChanged(Document_PropertyChanged);

            foldingStrategy = new BraceFoldingStrategy();
            foldingManager = FoldingManager.Install(textEditor.TextArea);
            foldingStrategy.UpdateFoldings(foldingManager, textEditor.Document);

            PopulateFunctionCombo(document);
            ShowErrorPanel(document.HasError);

            // The commands of this view run against this source; Dispose drops the entry.
            FunctionLibraryManager.CompiledUnits[GetHashCode()] = new FunctionLibraryLoading.LoadCancellation(cancellationTokenSource, false);
        }

        /// <summary>
        /// Runs the editor command off the UI thread; a command still running is cancelled first.
        /// </summary>
        public void MenuCommand(string cmd)
        {
            cancellationTokenSource?.Cancel();
            cancellationTokenSource = new CancellationTokenSource();
            if (FunctionLibraryManager.CompiledUnits.ContainsKey(GetHashCode()))
                FunctionLibraryManager.CompiledUnits[GetHashCode()].CancellationTokenSource = cancellationTokenSource;
            Task.Run(() => RunCommand(cmd));
        }

        public int UndoCount => textEditor.CanUndo ? 1 : 0;

        public int RedoCount => textEditor.CanRedo ? 1 : 0;

        private void textArea_TextEntered(object sender, TextCompositionEventArgs e)
        {
            foldingStrategy?.UpdateFoldings(foldingManager, textEditor.Document);
        }

        /// <summary>
        /// A click in the view activates its dock and shows the document's properties.
        /// </summary>
        private void SelectingThis(object sender, MouseButtonEventArgs e)
        {
            FunctionLibraryDock dockable = Parent is Grid parentGrid
                ? parentGrid.Parent as FunctionLibraryDock
                : Parent as FunctionLibraryDock;
            if (dockable != null)
            {
                dockable.Activate();
                SelectDocPropertiesEvent?.Invoke();
            }
        }

        /// <summary>
        /// Frames the editor in red while the library has errors.
        /// </summary>
        private void ShowErrorPanel(bool hasError)
        {
            bValidationBorder.BorderBrush = hasError ? Brushes.Red : null;
            bValidationBorder.BorderThickness = new Thickness(hasError ? 1 : 0);
        }

        /// <summary>
        /// Shows the library's text again after an import rewrote its document.
        /// </summary>
        private void ReloadFunctionLibrary()
        {
            textEditor.Text = document.SourceCode ?? "";
            PopulateFunctionCombo(document);
        }

        /// <summary>
        /// What a command ends with: the library's validation result, shown above the editor and
        /// hidden again after 5 seconds when it is OK.
        /// </summary>
        private sealed class SaveState
        {
            public FunctionLibraryView View;
            public FunctionLibraryDocument Document2;
            public bool IsValid;

            public void RunValidation()
            {
                View.Dispatcher.Invoke(() =>
                {
                    View.ShowErrorPanel(!IsValid);
                    View.txtValidationResult.Visibility = Visibility.Visible;
                    View.ScriptValidationResult.Visibility = Visibility.Visible;
                    View.ScriptValidationResult.Text = StringTable.Script_ValidationResult;
                    View.txtValidationResult.Text = IsValid ? StringTable.Script_OK : StringTable.Script_Wrong;
                    if (!IsValid)
                        return;
                    DispatcherTimer timer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(5) };
                    timer.Tick += View.timer_Tick;
                    timer.Start();
                });
            }
        }

        /// <summary>
        /// Key and element selectors of the document groupings in RunCommand.
        /// </summary>
        private sealed class DelegateCache
        {
            public static readonly DelegateCache Instance = new DelegateCache();

            public string GetFirstName(IDocument d) => d.Name;
            public IDocument GetFirstDocument(IDocument d) => d;
            public string GetSecondName(IDocument d) => d.Name;
            public IDocument GetSecondDocument(IDocument d) => d;
            public string GetThirdName(IDocument d) => d.Name;
            public IDocument GetThirdDocument(IDocument d) => d;
            public string GetFourthName(IDocument d) => d.Name;
            public IDocument GetFourthDocument(IDocument d) => d;
        }
    }
}
