/*
 * Shows a document's source code read-only in an AvalonEdit editor, with brace folding and syntax
 * highlighting loaded from an embedded definition, optionally extended with the type names of an
 * external numerics assembly. Caret moves are matched against the document's function library
 * signatures and reported through the Selected event. Highlight works the other way: it finds a
 * reference's signature line and selects it, deferring until the editor has loaded if needed.
 * Mouse presses activate the enclosing dock window, and changes to the document's IsSubscribed
 * flag are forwarded as toolbar visibility changes.
 */
using System;
using System.ComponentModel;
using Editors;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Folding;
using ICSharpCode.AvalonEdit.Highlighting;
using ICSharpCode.AvalonEdit.Highlighting.Xshd;
using Kernel.Helpers;
using Kernel.Messages;
using ZentaDex.DockableWindows;
using ZentaDex.Objects.Properties;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using ConfigSuite;
using ConfigSuite.ProjectSettings;
using System.Xml;


namespace ZentaDex
{
    public partial class ZentaDexView : Grid, IView, ISelectable, IDisposable, INotifyPropertyChanged
    {
        private ZentaDexDocument m_oDocument = null;
        private FoldingManager m_foldingManager;
        private AbstractFoldingStrategy m_foldingStrategy;
        public delegate void SelectDocPropertiesHandler();
        public event SelectDocPropertiesHandler SelectDocPropertiesEvent;
        private EditorReference m_oLateHighlight = null;
        /// <summary>
        /// Zero-based line index waiting for the editor's Loaded event; -1 means nothing is
        /// pending.
        /// </summary>
        private int m_iLastHighlight = -1;
        private bool disposed = false;
        public event PropertyChangedEventHandler PropertyChanged;
        public event MouseButtonEventHandler Selected;
        /// <summary>
        /// The add and remove accessors of Loaded and Saved discard handlers, so subscribers to
        /// either event are never called.
        /// </summary>
        public event EventHandler Loaded
        {
            add { }
            remove { }
        }
        public event EventHandler Saved
        {
            add { }
            remove { }
        }
        /// <summary>
        /// Created on first request by getPropertyForDoc and reused afterwards.
        /// </summary>
        private PHIFunctionLibDocProperty m_oProperty = null;


        

      public ZentaDexView(ZentaDexDocument document)
        {   
            InitializeComponent();
            // The Document setter casts to ZentaDexDocument and fills m_oDocument, which the
            // following lines depend on.
            Document = document;
   
            m_oDocument.PropertyChanged += Document_PropertyChanged;
            PreviewMouseDown += View_PreviewMouseDown;
            textEditor.IsReadOnly = true;

            textEditor.Text = m_oDocument.SourceCode;

            textEditor.TextArea.Caret.PositionChanged += Caret_PositionChanged;

            // The strategy is assigned just above the check, so the folding manager is installed
            // and the initial folds are computed from the loaded text.
            m_foldingStrategy = new RENRIVANBraceFoldingStrategy();

            if (m_foldingStrategy != null)
            {
                if (m_foldingManager == null)
                    m_foldingManager = FoldingManager.Install(textEditor.TextArea);
                m_foldingStrategy.UpdateFoldings(m_foldingManager, textEditor.Document);
            }
            else if (m_foldingManager != null)
            {
                FoldingManager.Uninstall(m_foldingManager);
                m_foldingManager = null;
            }

            #region " AvalonEdit syntax highlighting initialization "
            // The highlighting definition is an embedded resource, and construction fails if it
            // cannot be found.
            var s = typeof(ZentaDexView).Assembly.GetManifestResourceStream("ZentaDex.CustomHighlighting.xshd");
            if (s == null) {
                throw new InvalidOperationException("Could not find embedded resource");
            }
            using (s)
            {
                IHighlightingDefinition def;
                using (XmlReader reader = new XmlTextReader(s))
                {
                    def = HighlightingLoader.Load(reader, HighlightingManager.Instance);
                }
                // and register it in the HighlightingManager
                HighlightingManager.Instance.RegisterHighlighting("Custom Highlighting", new string[]{".cool"}, def);

#region Load Numerics methods
                // When numeric support is enabled in project settings and the assembly exists on
                // disk, the type names it exposes are added as a rule in the definition's class
                // colour.
                if (ProjectSettingsHandler.UseNumericDll && File.Exists(Paths.DotNumericsPath))
                {
                    Assembly numericsDll = Assembly.LoadFile(Paths.DotNumericsPath);
                    HighlightingRule rule = new HighlightingRule();
                    rule.Color = def.GetNamedColor("class");
                    string regex = "";
                    List<string> nameSpaces = new List<string>();
                    Type[] numTypes = numericsDll.GetTypes();
                    for (int i = 0; i < numTypes.Length; i++)
                    {
                        Type ntype = numTypes[i];
                        if (!nameSpaces.Contains(ntype.Namespace))
                            nameSpaces.Add(ntype.Namespace);
                        // Each type name becomes a whole-word alternative followed by a separator
                        // bar.
                        regex += "\\b" + ntype.Name + "\\b|";
                    }
                    // The trailing bar is dropped and an end anchor appended; for types Foo and
                    // Bar the pattern becomes \bFoo\b|\bBar\b$.
                    regex = regex.Substring(0, regex.Length - 1) + "$";
                    rule.Regex = new Regex(regex);
                    def.MainRuleSet.Rules.Add(rule);
                }
#endregion

                InitializeComponent();
                // The definition, including any numerics rule, is assigned last so the editor
                // renders with the full rule set.
                textEditor.SyntaxHighlighting = def;
            }
            #endregion
        }

        private void Caret_PositionChanged(object sender, EventArgs e)
        {
            // Caret lines are 1-based while the Lines collection is 0-based, hence the
            // subtraction.
            var oLine = textEditor.Document.Lines[textEditor.TextArea.Caret.Line - 1];
            if (oLine != null)
            {
                var line = textEditor.Document.GetText(oLine);
                // Whitespace is trimmed on both sides, so an indented signature line still
                // matches; the first matching element is passed as the sender of Selected with
                // null event arguments.
                var oElement = m_oDocument.FunctionLibraryElements.FirstOrDefault(element => element.Signature.Trim().Equals(line.Trim()));
                if (oElement != null && Selected != null)
                {
                    Selected(oElement, null);        
                }
            }
        }



        private void View_PreviewMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            DockableWindows.ZentaDexDock dockable;
            // The view may sit directly in a ZentaDexDock or inside a Grid within one; any other
            // parent leaves dockable null and the press does nothing.
            dockable = Parent is Grid parentGrid
                    ? parentGrid.Parent as DockableWindows.ZentaDexDock
                    : Parent as DockableWindows.ZentaDexDock;
            if (dockable != null)
            {
                dockable.Activate();
                dockable.Manager.SelectDocument(dockable);

                if (SelectDocPropertiesEvent != null)
                    SelectDocPropertiesEvent();
            }
        }

        /// <summary>
        /// Has an event-handler signature so it can be wired to editor events; re-runs the strategy
        /// over the current document.
        /// </summary>
        private void UpdateFoldings(object sender, EventArgs e)
        {
            if (m_foldingStrategy != null)
                m_foldingStrategy.UpdateFoldings(m_foldingManager, textEditor.Document);
        }

        [HidePropertyAttribute]
        public bool IsSubscribed => m_oDocument.IsSubscribed;
        [HidePropertyAttribute]
        public Visibility IsToolbarVisible
        {
            // The toolbar is hidden while the document is subscribed; the setter ignores values
            // because visibility is derived.
            get => IsSubscribed ? Visibility.Collapsed : Visibility.Visible;
            set { }
        }

        private void Document_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Raising IsToolbarVisible here makes bindings re-read the derived visibility when the
            // underlying flag changes.
            if (e.PropertyName == "IsSubscribed")
            {
                FirePropertyChanged("IsToolbarVisible");
            }
        }


        public EditorReference LateHighlight { get => m_oLateHighlight; set => m_oLateHighlight = value; }



        #region Reference handling
        /// <summary>
        /// Only library references with a non-empty signature are handled; any other reference
        /// returns without change, and any exception during lookup is swallowed.
        /// </summary>
        public void Highlight(EditorReference reference)
        {
            try
            {
                TextDocument oTextDocument = textEditor.Document;
                switch (reference)
                {
                    case PHILibraryEditorReference oRENRIVANLibReference when oRENRIVANLibReference.m_sSignature !=String.Empty:
                        // A substring check skips the line split when the signature appears
                        // nowhere in the text.
                        if (oTextDocument.Text.IndexOf(oRENRIVANLibReference.m_sSignature) < 0)
                            break;
                        // Splitting on CRLF, CR and LF keeps indices aligned with the editor's
                        // lines, and trimming drops indentation before the exact comparisons.
                        List<string> lines = Regex.Split(oTextDocument.Text, "\r\n|\r|\n").Select(item => item.Trim()).ToList();
                        int iLine = Array.IndexOf(lines.ToArray(), oRENRIVANLibReference.m_sSignature);
                        // Falls back to the signature prefixed by public, then by public static;
                        // for signature int Add(int a), a line reading public static int Add(int
                        // a) is found on the third try.
                        if (iLine < 0)
                            iLine = Array.IndexOf(lines.ToArray(), "public " + oRENRIVANLibReference.m_sSignature);
                        if (iLine < 0)
                            iLine = Array.IndexOf(lines.ToArray(), "public static " + oRENRIVANLibReference.m_sSignature);
                        if (iLine >= 0 && iLine < oTextDocument.Lines.Count)
                        {
                            // Before the editor has loaded, the index is stored and applied by
                            // TextEditor_Loaded instead of being selected now.
                            if (!textEditor.IsLoaded)
                            {
                                textEditor.Loaded += TextEditor_Loaded;
                                m_iLastHighlight = iLine;
                            }
                            else
                            {
                                HighlightLine(iLine);
                            }
                        }
                        break;
                    default:
                        return;
                }
            }
            catch (Exception)
            {
            }
        }

        private void TextEditor_Loaded(object sender, RoutedEventArgs e)
        {
            // Applies the stored line, then resets the field to -1 so the pending value is used
            // once.
            HighlightLine(m_iLastHighlight);
            m_iLastHighlight = -1;
        }

        private void HighlightLine(int iLine)
        {
            if (iLine <= -1) return;
            DocumentLine oDocLine = textEditor.Document.Lines[iLine];
            if (oDocLine == null) return;
            // Moving the caret raises Caret_PositionChanged, so selecting a signature line can
            // also fire Selected for its element.
            textEditor.CaretOffset = oDocLine.Offset;
            // ScrollToLine takes the 1-based LineNumber, not the 0-based index.
            textEditor.ScrollToLine(oDocLine.LineNumber);
            textEditor.Select(oDocLine.Offset, oDocLine.Length);
        }
        #endregion


        private void FirePropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        #region "Selectable implementation"
        public IPropertyContainer getPropertyForDoc()
        {
            // The container is built on the first call and the same instance is returned
            // afterwards.
            return m_oProperty ?? (m_oProperty = new PHIFunctionLibDocProperty((ZentaDexDocument) Document));
        }

        public void OnSelected()
        {
            // Selected is raised with the document's property container as sender, whereas caret
            // selection sends a library element.
            Selected?.Invoke(getPropertyForDoc(), null);
        }

        public void OnSelected(BoolEventArgs e)
        {
        
        }

        [HidePropertyAttribute]
        public Editors.IDocument Document { get => m_oDocument; set => m_oDocument = (ZentaDexDocument)value; }

        public void UpdateData()
        {
            // Gives this view keyboard focus.
            Keyboard.Focus(this);
        }

        public void MenuCommand(string cmd)
        {}

        #endregion
        
        public FrameworkElement Container => this;

        public void Undo()
        {}
        public void Redo()
        {}
        public int UndoCount => -1;

        public int RedoCount => -1;

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
        protected virtual void Dispose(bool disposing)
        {
            // The disposed flag turns later calls into no-ops, so Dispose can be called more than
            // once.
            if (disposed)
                return;

            if (disposing)
            {
                // Detaches the three handlers attached in the constructor, then disposes the
                // document the view holds; m_oDocument is null afterwards, so members that read it
                // must not be used after disposal.
                m_oDocument.PropertyChanged -= Document_PropertyChanged;
                PreviewMouseDown -= View_PreviewMouseDown;
                textEditor.TextArea.Caret.PositionChanged -= Caret_PositionChanged;

                m_oDocument.Dispose();

                m_foldingStrategy = null;
                m_oDocument = null;
            }

            disposed = true;

        }
    }

}
