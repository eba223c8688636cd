using System;
using System.Collections;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DescriptionMementos;
using DocumentTagUndo;
using DocumentTextMementos;
using Editors;
using ExpressionMementos;
using ExpressionUndo;
using IntervalMementos;
using Kernel.Messages;
using Memento;
using ScriptEditor.DockableWindows;
using ScriptEditor.Objects.Properties;
using TypeSettingsMementos;

namespace ScriptEditor
{
    /// <summary>
    /// Tells who listens that the view of a service got the focus.
    /// </summary>
    public delegate void GotFocusHandler(SView view);

    /// <summary>
    /// The view of a service: its settings (description, enable expression, condition or trigger,
    /// interval) and its script, each change undoable.
    /// </summary>
    public partial class SView : UserControl, IDisposable
    {
        public delegate void SelectDocPropertiesHandler();
        public event SelectDocPropertiesHandler SelectDocPropertiesEvent;

        private SDocument document;

        /// <summary>The undo steps find the view at index 0 of this list.</summary>
        private ArrayList views;

        private UndoRedoHistory<ArrayList> undoHistory;

        /// <summary>The enable expression before its last change (its undo step puts it back).</summary>
        private string enable;

        private SDocProperty docProperty;

        private bool disposed;

        public SView(SDocument doc)
        {
            InitializeComponent();

            document = doc;
            DataContext = document;
            custScriptBox.Script = document.Logic ?? "";
            enable = document.Enable;

            views = new ArrayList();
            views.Add(this);
            undoHistory = new UndoRedoHistory<ArrayList>(views);

            document.RegisterOnPropertyChanging(OnDocumentPropertyChanging);
            document.RegisterOnPropertyChanged(OnDocumentPropertyChanged);
            custScriptBox.TextChanged += OnScriptChanged;
            PreviewMouseDown += OnViewMouseDown;
        }

        public FrameworkElement Container
        {
            get { return this; }
        }

        public IDocument Document
        {
            get { return document; }
            set { document = value as SDocument; }
        }

        public EditorReference LateHighlight { get; set; }

        /// <summary>True when the service's script failed its last compile check.</summary>
        public bool HasErrorMsg
        {
            get { return document.ValidationResult == false; }
        }

        public int UndoCount
        {
            get { return undoHistory.UndoCount; }
        }

        public int RedoCount
        {
            get { return undoHistory.RedoCount; }
        }

        public void UpdateData()
        {
            Keyboard.Focus(this);
        }

        public void MenuCommand(string cmd)
        {
            switch (cmd)
            {
                case "Undo":
                    Undo();
                    break;
                case "Redo":
                    Redo();
                    break;
                case "Save":
                case "SaveAll":
                    UpdateData();
                    document.Save();
                    break;
                case "SaveAs":
                    UpdateData();
                    document.SaveAs();
                    break;
            }
        }

        public void Undo()
        {
            if (undoHistory.CanUndo)
            {
                undoHistory.Undo();
                document.IsDirty = true;
                undoHistory.ClearIsDirty(document);
            }
        }

        public void Redo()
        {
            if (undoHistory.CanRedo)
            {
                undoHistory.Redo();
                document.IsDirty = true;
            }
        }

        /// <summary>
        /// A reference to a line of the script selects that line.
        /// </summary>
        public void Highlight(EditorReference reference)
        {
            ScriptEditorReference scriptReference = reference as ScriptEditorReference;
            if (scriptReference == null || scriptReference.Line < 1 || scriptReference.Line > custScriptBox.Document.LineCount)
                return;
            var line = custScriptBox.Document.GetLineByNumber(scriptReference.Line);
            custScriptBox.Focus();
            custScriptBox.ScrollToLine(line.LineNumber);
            custScriptBox.Select(line.Offset, line.Length);
        }

        public IPropertyContainer getPropertyForDoc()
        {
            if (docProperty == null)
                docProperty = new SDocProperty(document);
            return docProperty;
        }

        private void OnScriptChanged(object sender, EventArgs e)
        {
            document.Logic = custScriptBox.Script;
        }

        /// <summary>
        /// Records the undo step of a setting or of the script before it changes.
        /// </summary>
        private void OnDocumentPropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "Logic":
                    undoHistory.Do(new DocumentTextMemento(0, document.Logic, custScriptBox.CaretPos, custScriptBox.SelectionStart, custScriptBox.SelectionLength));
                    break;
                case "STypeIndex":
                    undoHistory.Do(new TypeSettingsMemento(0, document.STypeIndex, document.Tag, document.Expression, document.Interval));
                    break;
                case "Tag":
                    undoHistory.Do(new TagUndoCommand(0, document.Tag));
                    break;
                case "Expression":
                    undoHistory.Do(new ExpressionMemento(0, document.Expression));
                    break;
                case "Interval":
                    undoHistory.Do(new IntervalMemento(0, document.Interval));
                    break;
                case "Description":
                    undoHistory.Do(new DescriptionMemento(0, document.Description));
                    break;
            }
        }

        private void OnDocumentPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // An undone or redone script is shown in the box.
            if (e.PropertyName == "Logic" && custScriptBox.Script != document.Logic)
                custScriptBox.Script = document.Logic ?? "";
            // The enable expression reports no change beforehand: its old value is kept here.
            else if (e.PropertyName == "Enable")
            {
                undoHistory.Do(new ExpressionUndoCommand(0, enable));
                enable = document.Enable;
            }
        }

        private void OnViewMouseDown(object sender, MouseButtonEventArgs e)
        {
            ScriptDock dock = Parent is Grid grid ? grid.Parent as ScriptDock : Parent as ScriptDock;
            if (dock == null)
                return;
            dock.Activate();
            dock.Manager.SelectDocument(dock);
            if (SelectDocPropertiesEvent != null)
                SelectDocPropertiesEvent();
        }

        public void Dispose()
        {
            if (disposed)
                return;
            document.UnregisterOnPropertyChanging(OnDocumentPropertyChanging);
            document.UnregisterOnPropertyChanged(OnDocumentPropertyChanged);
            custScriptBox.TextChanged -= OnScriptChanged;
            PreviewMouseDown -= OnViewMouseDown;
            undoHistory.Clear();
            disposed = true;
        }
    }
}
