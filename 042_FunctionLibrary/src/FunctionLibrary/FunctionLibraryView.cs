/*
 * Edits the source code of a function library document in a text editor hosted in a WPF grid, and
 * keeps the document's SourceCode and dirty flag in step with the editor on key presses, undo,
 * redo and focus loss. The Selected and Saved events store their handlers with lock-free
 * compare-exchange loops, and OnSelected raises Selected with a property container that is created
 * lazily and then cached. RefreshFunctionList finds where each library function's name first
 * appears in the text and selects, in the function combo, the one at or before the caret. A right
 * click moves the caret to the clicked point and builds a new context menu.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Editors;

using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.CodeCompletion;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Editing;
using ICSharpCode.AvalonEdit.Highlighting;

using Kernel.Messages;

using ZentaDex.Objects.Properties;

namespace FunctionLibrary
{
    public partial class FunctionLibraryView : Grid, IView
    {
        #region Events
        /// <summary>
        /// Wird ausgelöst wenn die Sicht ausgewählt wird
        /// </summary>
        public event MouseButtonEventHandler Selected
        {
            add
            {
                // Lock-free subscribe: it combines the handler with a snapshot and stores the
                // result only if the field still holds that snapshot. Otherwise it retries with
                // the value another thread wrote, so concurrent subscriptions are not lost.
                MouseButtonEventHandler current = selectedHandler;
                MouseButtonEventHandler previous;
                do
                {
                    previous = current;
                    MouseButtonEventHandler combined = (MouseButtonEventHandler)Delegate.Combine(previous, value);
                    current = Interlocked.CompareExchange(ref selectedHandler, combined, previous);
                }
                while (current != previous);
            }
            remove
            {
                MouseButtonEventHandler current = selectedHandler;
                MouseButtonEventHandler previous;
                do
                {
                    previous = current;
                    // Delegate.Remove returns the list unchanged if value was never added, so the
                    // exchange still succeeds and the loop ends.
                    MouseButtonEventHandler reduced = (MouseButtonEventHandler)Delegate.Remove(previous, value);
                    current = Interlocked.CompareExchange(ref selectedHandler, reduced, previous);
                }
                while (current != previous);
            }
        }

        public EditorReference LateHighlight
        {
            get { return lateHighlight; }
            set { lateHighlight = value; }
        }

        /// <summary>
        /// Wird ausgelöst, wenn ein Dokument erfolgreich gespeichert wurde
        /// </summary>
        public event EventHandler Saved
        {
            add
            {
                // Same compare-exchange pattern as Selected, applied to savedHandler.
                EventHandler current = savedHandler;
                EventHandler previous;
                do
                {
                    previous = current;
                    EventHandler combined = (EventHandler)Delegate.Combine(previous, value);
                    current = Interlocked.CompareExchange(ref savedHandler, combined, previous);
                }
                while (current != previous);
            }
            remove
            {
                EventHandler current = savedHandler;
                EventHandler previous;
                do
                {
                    previous = current;
                    EventHandler reduced = (EventHandler)Delegate.Remove(previous, value);
                    current = Interlocked.CompareExchange(ref savedHandler, reduced, previous);
                }
                while (current != previous);
            }
        }
        #endregion

        /// <summary>
        /// Liefert einen Dokumenteigenschaftencontainer
        /// </summary>
        /// <returns>Dokumenteigenschaften</returns>
        public IPropertyContainer getPropertyForDoc()
        {
            // The container is built once from the current document and reused on later calls.
            if (documentProperty == null)
                documentProperty = new FunctionLibDocProperty((FunctionLibraryDocument)Document);

            return documentProperty;
        }

        #region IView
        /// <summary>
        /// benachrichtigt diese Sicht, dass die Sicht ausgewählt wurde
        /// </summary>
        public void OnSelected()
        {
            // The sender is the document property container and the event args are null, so
            // handlers must not dereference e.
            if (selectedHandler != null) selectedHandler(getPropertyForDoc(), null);
        }

        /// <summary>
        /// benachrichtigt diese Sicht, dass die Sicht ausgewählt wurde
        /// </summary>
        /// <param name="e">BoolEventArgs</param>
        public void OnSelected(BoolEventArgs e) { }

        /// <summary>
        /// Liefert das Dokument der Sicht
        /// </summary>
        [Editors.HidePropertyAttribute()]
        public IDocument Document
        {
            get { return document; }
            // The cast throws InvalidCastException for any document that is not a
            // FunctionLibraryDocument.
            set { document = (FunctionLibraryDocument)value; }
        }

        /// <summary>
        /// aktualisiert die Sicht
        /// </summary>
        public void UpdateData()
        {
            // Refreshing only gives the editor keyboard focus; no data is reloaded.
            System.Windows.Input.Keyboard.Focus(textEditor);
        }

        /// <summary>
        /// Liefert das Containerobjekt der Sicht. Normalerweise a this.
        /// </summary>
        public FrameworkElement Container
        {
            get { return this; }
        }

        /// <summary>
        /// Führt ein Undo aus
        /// </summary>
        public void Undo()
        {
            this.textEditor.Undo();
            document.SourceCode = textEditor.Text;
            // An empty undo stack means the text is back to its first state, so the document is
            // marked clean again.
            if (!this.textEditor.CanUndo)
            {
                editState = false;
                Document.IsDirty = false;
            }
        }

        /// <summary>
        /// Führt für das Dokument die Redo-Operation aus.
        /// </summary>
        public void Redo()
        {
            this.textEditor.Redo();
            // This compares before copying, so redo sets the dirty flag only when it actually
            // changed the text.
            if (document.SourceCode != textEditor.Text)
            {
                editState = true;
                document.IsDirty = true;
            }
            document.SourceCode = textEditor.Text;
            if (!this.textEditor.CanRedo)
            {
                editState = true;
            }
        }
        #endregion

        #region Eventmethoden
        private void OnEditorKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Copies the editor text into the document on every key down and marks it dirty when
            // the two differ.
            if (document.SourceCode != textEditor.Text)
            {
                document.SourceCode = textEditor.Text;
                editState = true;
                document.IsDirty = true;
            }

            // Arrow keys move the caret without editing, so only the combo selection needs
            // refreshing.
            if (e.Key == System.Windows.Input.Key.Up || e.Key == System.Windows.Input.Key.Right
                || e.Key == System.Windows.Input.Key.Down || e.Key == System.Windows.Input.Key.Left)
            {
                this.RefreshFunctionList();
            }
        }

        private void OnComboMouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            RefreshFunctionList();
        }

        private void RefreshFunctionList()
        {
            // The sentinel offset of -1 lets any name found in the text replace it. Names missing
            // from the text get IndexOf -1 and never win.
            KeyValuePair<string, int> pairWhichIsAOrB = new KeyValuePair<string, int>("", -1);
            Dictionary<string, int> locations = new Dictionary<string, int>();
            foreach (FunctionLibraryElement element in (Document as FunctionLibraryDocument).FunctionLibraryElements)
            {
                // The key is the signature up to '(', e.g. "Max(a, b)" gives "Max". A signature
                // without '(' makes Substring throw. For duplicate names, only the first is kept.
                string key = element.Signature.Substring(0, element.Signature.IndexOf("("));
                if (!locations.ContainsKey(key))
                    locations.Add(key, textEditor.Text.IndexOf(element.Signature.Substring(0, element.Signature.IndexOf("("))));
            }

            int caretOffset = textEditor.CaretOffset;
            foreach (KeyValuePair<string, int> pair in locations)
            {
                // Stops at the first location past the caret and keeps the largest offset seen
                // before it. Example: Foo at 10, Bar at 50, caret at 30 picks Foo.
                if (pair.Value > caretOffset)
                {
                    break;
                }
                if (pair.Value > pairWhichIsAOrB.Value)
                {
                    pairWhichIsAOrB = pair;
                }
            }

            // If the combo already shows the chosen function, nothing changes. The combo text must
            // contain '(' or Substring throws.
            if (!string.IsNullOrEmpty(m_oFunctionCombo.Text)
                && m_oFunctionCombo.Text.Substring(0, m_oFunctionCombo.Text.IndexOf("(")) == pairWhichIsAOrB.Key)
            {
                return;
            }

            // Selects the first item whose text contains the key. When no name was found, the key
            // is "", which every item contains, so the first item is selected.
            noMatchFound = true;
            for (int j = 0; j < m_oFunctionCombo.Items.Count; j++)
            {
                if (m_oFunctionCombo.Items[j].ToString().Contains(pairWhichIsAOrB.Key))
                {
                    m_oFunctionCombo.SelectedItem = m_oFunctionCombo.Items[j];
                    return;
                }
            }
        }

        /// <summary>
        /// Übernimmt den Quelltext in das Dokument, wenn der Editor den Fokus verliert
        /// </summary>
        private void OnEditorLostFocus(object sender, RoutedEventArgs e)
        {
            // Writes back only on a real difference. The dirty flag is not touched here.
            if (document.SourceCode.CompareTo(textEditor.Text) != 0)
            {
                document.SourceCode = textEditor.Text;
            }
        }

        /// <summary>
        /// Behandelt Mausevents hier für den Kontextmenüaufruf der Texteditorfunktionen
        /// </summary>
        private void OnEditorMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // e may be null; the caret then stays where it is.
            if (e != null)
            {
                var mousePos = e.GetPosition(this.textEditor);
                var newPos = this.textEditor.GetPositionFromPoint(mousePos);
                // GetPositionFromPoint returns null for a point outside the text, and the caret is
                // left unchanged.
                if (newPos != null)
                    this.textEditor.TextArea.Caret.Position = newPos.Value;
            }

            // Create menu items
            ContextMenu = new();

            // Every right click replaces the previous menu; the three localized entries are added
            // in copy, cut, paste order.
            CreateContextMenuItem(ConfigSuite.Internationalization.StringTable.GView_ContextMenuItem_Copy);
            CreateContextMenuItem(ConfigSuite.Internationalization.StringTable.GView_ContextMenuItem_Cut);
            CreateContextMenuItem(ConfigSuite.Internationalization.StringTable.GView_ContextMenuItem_Paste);
        }
        #endregion
    }
}
