/*
 * Lays out the editor view and wires its events: a dock panel stacks two validation text blocks
 * and a function combo above a bordered text editor. The combo is filled with cleaned function
 * signatures from the document, and picking one moves the caret to where that function's name
 * first appears in the text. Context menu items act on the editor by matching their header against
 * localized strings. Disposal unhooks the handlers, disposes the document and removes this view's
 * entry from FunctionLibraryManager.CompiledUnits, which is keyed by GetHashCode.
 */
using ICSharpCode.AvalonEdit;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Editors;
using ICSharpCode.AvalonEdit.CodeCompletion;
using ConfigSuite.Internationalization;
using System.ComponentModel;
using ICSharpCode.AvalonEdit.Folding;
using System.Windows.Threading;
using Kernel.Exceptions;

namespace FunctionLibrary
{
    /// <summary>
    /// Vista para editar una biblioteca de funciones.
    /// </summary>
    public partial class FunctionLibraryView : Grid, IView, ISelectable, IDisposable, INotifyPropertyChanged
    {
        /// <summary>
        /// Construye los controles de la vista.
        /// </summary>
        public void InitializeComponent()
        {
            if (contentLoaded)
                return;

            contentLoaded = true;

            m_oDockPanel = new DockPanel();
            Children.Add(m_oDockPanel);

            ScriptValidationResult = new TextBlock();
            DockPanel.SetDock(ScriptValidationResult, Dock.Top);
            m_oDockPanel.Children.Add(ScriptValidationResult);

            txtValidationResult = new TextBlock();
            DockPanel.SetDock(txtValidationResult, Dock.Top);
            m_oDockPanel.Children.Add(txtValidationResult);

            m_oFunctionCombo = new ComboBox();
            DockPanel.SetDock(m_oFunctionCombo, Dock.Top);
            m_oFunctionCombo.SelectionChanged += OnFunctionSelectionChanged;
            m_oDockPanel.Children.Add(m_oFunctionCombo);

            bValidationBorder = new Border();
            m_oDockPanel.Children.Add(bValidationBorder);

            textEditor = new TextEditor();
            bValidationBorder.Child = textEditor;
        }

        #region Dispose methods
#pragma warning disable CI0031 // When property getter only generates complex one liners - can't find way to make it readable

        /// <summary>
        /// Se llama cuando se destruye esté contro. Desregistra los handlers del documento 
        /// incondicionalmente y libera los recursos del documento.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
            Dispose(true);
        }

        #endregion

        /// <summary>
        /// The isDisposed guard makes repeated calls do nothing; with disposing false only the flag
        /// is set.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (isDisposed) return;

            if (disposing)
            {
                // The handlers are detached here, before textEditor is set to null below, because
                // after that the editor can no longer be reached to unhook them.
                textEditor.TextArea.TextEntered -= textArea_TextEntered;
                textEditor.TextArea.TextEntering -= textArea_TextEntering;
                textEditor.TextArea.PreviewKeyUp -= OnEditorKeyDown;
                textEditor.TextArea.PreviewMouseUp -= OnComboMouseMove;
                PreviewMouseDown -= SelectingThis;
                m_oFunctionCombo.SelectionChanged -= OnFunctionSelectionChanged;

                if (document != null)
                {
                    document.UnregisterOnPropertyChanged(Document_PropertyChanged);
                    document.Dispose();
                    document = null;
                }

                foldingManager = null;
                foldingStrategy = null;
                textEditor = null;

                // The key is this view's GetHashCode, the same key ReloadEditorState looks up.
                if (FunctionLibraryManager.CompiledUnits.ContainsKey(GetHashCode()))
                {
                    FunctionLibraryManager.CompiledUnits.Remove(GetHashCode());
                }
            }

            isDisposed = true;
        }

#pragma warning restore CI0031 // When property getter only generates complex one liners - can't find way to make it readable
        #region Event Handlers

        #region FUNCTION CONTEXT MENU

        private MenuItem CreateContextMenuItem(string headerText)
        {
            MenuItem toReturn = new MenuItem();

            // Spaces are stripped so the header can serve as an element name, e.g. "Select All"
            // gives "SelectAll".
            toReturn.Name = headerText.Replace(" ", "");
            toReturn.Header = headerText;
            toReturn.Click += OnContextMenuItemClick;

            // The context menu is created on the first item added and reused for later ones.
            if (ContextMenu == null)
                ContextMenu = new ContextMenu();

            ContextMenu.Items.Add(toReturn);
            return toReturn;
        }

        private void OnContextMenuItemClick(object sender, RoutedEventArgs e)
        {
            MenuItem clickedMenuItem = sender as MenuItem;

            if (clickedMenuItem == null)
                return;

            // Dispatch is by header text, so a header matching none of the three strings does
            // nothing; Copy does not change the text, so only Cut and Paste mark the document
            // dirty.
            if (clickedMenuItem.Header.ToString().CompareTo(StringTable.GView_ContextMenuItem_Copy) == 0)
                textEditor.Copy();
            else if (clickedMenuItem.Header.ToString().CompareTo(StringTable.GView_ContextMenuItem_Cut) == 0)
            {
                textEditor.Cut();
                document.IsDirty = true;
            }
            else if (clickedMenuItem.Header.ToString().CompareTo(StringTable.GView_ContextMenuItem_Paste) == 0)
            {
                textEditor.Paste();
                document.IsDirty = true;
            }
        }

        #endregion FUNCTION CONTEXT MENU

        /// <summary>
        /// Carga las funciones de la biblioteca en el combo de funciones
        /// </summary>
        /// <param name="doc"></param>
        private void PopulateFunctionCombo(FunctionLibraryDocument doc)
        {
            try
            {
                // A parse failure here is thrown before the handler is detached, so the catch
                // leaves the combo with its earlier items and handler intact.
                doc.LoadFunctionLibraryElements();
                int curScript = m_oFunctionCombo.SelectedIndex;

                // Detaching while clearing and refilling keeps the rebuild from firing
                // OnFunctionSelectionChanged and moving the caret; the previous index is then
                // restored.
                m_oFunctionCombo.SelectionChanged -= OnFunctionSelectionChanged;

                m_oFunctionCombo.Items.Clear();
                foreach (FunctionLibraryElement e in doc.FunctionLibraryElements)
                    m_oFunctionCombo.Items.Add(prepareSignature(e.Signature, false));

                m_oFunctionCombo.SelectedIndex = curScript;
                m_oFunctionCombo.SelectionChanged += OnFunctionSelectionChanged;
            }
            catch (UserFunctionParseException)
            {
            }
        }

        /// <summary>
        /// Strips modifiers anywhere in the text, e.g. "public static extern int Foo(int a)"
        /// becomes "int Foo(int a)"; with removeReturnType, Remove(0, 3) leaves " Foo(int a)" with
        /// its leading space.
        /// </summary>
        protected static string prepareSignature(string signature, bool removeReturnType = false)
        {
            if (String.IsNullOrEmpty(signature))
                return "";

            string toReturn = signature;

            toReturn = toReturn.Replace("public ", "");
            toReturn = toReturn.Replace("static ", "");
            toReturn = toReturn.Replace("extern ", "");

            if (removeReturnType)
                toReturn = toReturn.Remove(0, toReturn.IndexOf(" "));

            return toReturn;
        }

        private void OnFunctionSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The flag swallows exactly one selection change and resets itself.
            if (noMatchFound)
            {
                noMatchFound = false;
                return;
            }

            string toFind = m_oFunctionCombo.SelectedValue as string;

            if (toFind == null)
                return;

            textEditor.Focus();
            // Text before '(' is searched, so "int Foo(int a)" looks for "int Foo"; no match
            // leaves the caret where it was.
            int index = textEditor.Text.IndexOf(toFind.Split('(')[0]);

            if (index >= 0)
            {
                textEditor.CaretOffset = index;
                textEditor.TextArea.Caret.BringCaretToView();
            }
        }

        /// <summary>
        /// Actualiza los datos y vacía el historial de deshacer si la vista está activa
        /// </summary>
        private void ReloadEditorState()
        {
            // The undo history is cleared only when this view has a compiled unit entry and that
            // unit is active.
            this.UpdateData();

            if (FunctionLibraryManager.CompiledUnits.ContainsKey(GetHashCode()))
            {
                if (FunctionLibraryManager.CompiledUnits[GetHashCode()].IsActive)
                    textEditor.Document.UndoStack.ClearAll();
            }
        }

        /// <summary>
        /// Muestra la ventana para seleccionar el archivo en el que guardar el actual.
        /// </summary>
        private void SaveDocumentAs()
        {
            // The dialog and the writing are handled by the document's SaveAs.
            Document.SaveAs();
        }

        ///<summary>Guarda el documento</summary>
        private void SaveDocument()
        {
            Document.Save();
        }

        /// <summary>
        /// Stopping the timer makes each start produce a single tick; both message blocks are
        /// hidden, but only txtValidationResult has its text cleared.
        /// </summary>
        public void timer_Tick(object sender, EventArgs e)
        {
            //Stop the message timer that was triggered to start this tick event
            (sender as DispatcherTimer).Stop();
            //Clear the message field and hide it
            txtValidationResult.Visibility = Visibility.Hidden;
            txtValidationResult.Text = "";
            ScriptValidationResult.Visibility = Visibility.Hidden;
        }

        #endregion Event Handlers
    }
}
