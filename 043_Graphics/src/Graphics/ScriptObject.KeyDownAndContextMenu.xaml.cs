/*
 * Keyboard, mouse and context-menu handling for the ScriptObject script editors, which sit in
 * several tabs. SelectedTextEditor is the hub: it returns the first loaded editor among ten, and
 * every handler here works on that editor. The key-down handler keeps the undo/redo, paste and
 * completion-window state consistent. The mouse handlers move the caret to the click point and
 * insert completion items. The context menu is built lazily on the first mouse button press, and
 * the selection is saved when the menu starts opening and reapplied once it has opened.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using ICSharpCode.AvalonEdit;

namespace Graphics
{
    #region Content

    /// <summary>
    /// Logique d'interaction pour ScriptObject.xaml
    /// </summary>
    public partial class ScriptObject : UserControl, WPFHelpers.ITextEditor, System.ComponentModel.INotifyPropertyChanged, IDisposable
    {
        #region Methods - KeyDown actions

        /// <summary>
        /// KeyDown actions.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event arguments.</param>
        private void HandleEditorKeyDown(object sender, KeyEventArgs e)
        {
            {
                // Resolved once per key press. The Undo and Redo branches below both rely on this
                // same editor instance.
                TextEditor selectedTextEditor = this.SelectedTextEditor;

                // Only Back and Delete on a non-empty document count as edits. The handler sets
                // isEditing and calls OnTextEntered with null event arguments, so that method must
                // accept null here.
                if (((e.Key == System.Windows.Input.Key.Back) || (e.Key == System.Windows.Input.Key.Delete)) && ((sender as ICSharpCode.AvalonEdit.Editing.TextArea).Document.Text.Length > 0))
                {
                    this.isEditing = true;
                    this.OnTextEntered(sender, null);
                }

                // The modifier test is an exact match, so Ctrl+Shift+V is ignored. Because KeyDown
                // runs before the paste or cut is applied, currentText holds the document text
                // from before the change.
                if (((e.Key == System.Windows.Input.Key.V) || (e.Key == System.Windows.Input.Key.X)) && (System.Windows.Input.Keyboard.Modifiers == ModifierKeys.Control))
                {
                    this.currentText = (sender as ICSharpCode.AvalonEdit.Editing.TextArea).Document.Text;
                }

                // Undo runs with CanValidade cleared, and the earlier value is put back
                // afterwards. Select(0, 0) then leaves an empty selection at offset 0, replacing
                // whatever range the undo would have selected.
                if ((e.Key == System.Windows.Input.Key.Z) && (System.Windows.Input.Keyboard.Modifiers == System.Windows.Input.ModifierKeys.Control))
                {
                    if (selectedTextEditor != null)
                    {
                        bool canTest = this.CanValidade;
                        this.CanValidade = false;

                        selectedTextEditor.Undo();

                        selectedTextEditor.Select(0, 0);
                        this.CanValidade = canTest;
                    }

                    // An open completion window is closed after Ctrl+Z even when no editor is
                    // loaded, since its entries may no longer match the text.
                    if (this.completionWindow != null)
                    {
                        this.completionWindow.Close();
                    }
                }

                // Redo mirrors the Undo branch: CanValidade is suspended and then restored, and
                // the selection is reset to offset 0.
                if ((e.Key == System.Windows.Input.Key.Y) && (System.Windows.Input.Keyboard.Modifiers == System.Windows.Input.ModifierKeys.Control) && (selectedTextEditor != null))
                {
                    bool canTest = this.CanValidade;
                    this.CanValidade = false;

                    selectedTextEditor.Redo();

                    selectedTextEditor.Select(0, 0);
                    this.CanValidade = canTest;
                }

                // completionState holds a caret offset. On every key press the window closes as
                // soon as the caret is at any other offset. Example: if completionState is 12 and
                // the caret sits at 13, the window closes.
                if (this.completionWindow != null)
                {
                    if ((sender as ICSharpCode.AvalonEdit.Editing.TextArea).Caret.Offset != this.completionState)
                    {
                        this.completionWindow.Close();
                    }
                }

                // The completion window also closes on the dead-character key state, on OemQuotes
                // and OemOpenBrackets, and on Shift+6.
                if ((e.Key == System.Windows.Input.Key.DeadCharProcessed) || (e.Key == System.Windows.Input.Key.OemQuotes) || (e.Key == System.Windows.Input.Key.OemOpenBrackets) || ((e.Key == System.Windows.Input.Key.D6) && (System.Windows.Input.Keyboard.Modifiers == ModifierKeys.Shift)))
                {
                    if (this.completionWindow != null)
                    {
                        this.completionWindow.Close();
                    }
                }
            }
        }

        #endregion

        #region Methods - MoveCaretToMouse

        /// <summary>
        /// Moves the caret to the mouse position.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event arguments.</param>
        private void MoveCaretToMouse(object sender, MouseButtonEventArgs e)
        {
            {
                // The context menu is created the first time a mouse button goes down. This null
                // check keeps BuildContextMenu from running twice and adding its event handlers
                // twice.
                if (this.ContextMenu == null)
                {
                    this.BuildContextMenu();
                }

                if (this.SelectedTextEditor != null)
                {
                    // The mouse point is taken relative to the editor itself. GetPositionFromPoint
                    // returns null when that point maps to no text position, and in that case the
                    // caret stays where it was.
                    TextViewPosition? mousePositon = this.SelectedTextEditor.GetPositionFromPoint(e.GetPosition(this.SelectedTextEditor));

                    if (mousePositon != null)
                    {
                        this.SelectedTextEditor.TextArea.Caret.Position = mousePositon.Value;
                    }
                }
            }
        }

        #endregion

        #region Methods - HandleCompletionMouseUp

        /// <summary>
        /// Inserts the completion item under the mouse.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event arguments.</param>
        private void HandleCompletionMouseUp(object sender, MouseButtonEventArgs e)
        {
            // Insertion happens only when the element directly under the mouse is a TextBlock, or
            // a Decorator whose child ContentPresenter shows a MyCompletionData. Releasing the
            // button over any other part of the window inserts nothing.
            if (this.completionWindow != null)
            {
                if ((e.MouseDevice.DirectlyOver as System.Windows.Controls.TextBlock) is System.Windows.Controls.TextBlock)
                {
                    // RequestInsertion hands the mouse event to the completion list, which inserts
                    // the item that is currently selected in it.
                    this.completionWindow.CompletionList.RequestInsertion(e);
                }
                else if ((e.MouseDevice.DirectlyOver as System.Windows.Controls.Decorator) is System.Windows.Controls.Decorator)
                {
                    if (((e.MouseDevice.DirectlyOver as System.Windows.Controls.Decorator).Child as System.Windows.Controls.ContentPresenter) is System.Windows.Controls.ContentPresenter)
                    {
                        if ((((e.MouseDevice.DirectlyOver as System.Windows.Controls.Decorator).Child as System.Windows.Controls.ContentPresenter).Content as WPFHelpers.MyCompletionData) is WPFHelpers.MyCompletionData)
                        {
                            this.completionWindow.CompletionList.RequestInsertion(e);
                        }
                    }
                }
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the assigned TextBox.
        /// </summary>
        public TextEditor SelectedTextEditor
        {
            // The ten editors are checked in a fixed order, and the first whose IsLoaded is true
            // is returned. If several are loaded, the earliest in this order wins. If none is
            // loaded, the result is null, and every caller here checks for that.
            get
            {
                if (this.textBoxtabItemSCR_OnOpen.IsLoaded)
                {
                    return this.textBoxtabItemSCR_OnOpen;
                }
                else
                    if (this.textBoxtabItemSCR_OnClose.IsLoaded)
                    {
                        return this.textBoxtabItemSCR_OnClose;
                    }
                    else
                        if (this.textBoxtabItemSCR_OnWhile.IsLoaded)
                        {
                            return this.textBoxtabItemSCR_OnWhile;
                        }
                        else
                            if (this.textBoxtabItemOBJ_MouseDown.IsLoaded)
                            {
                                return this.textBoxtabItemOBJ_MouseDown;
                            }
                            else
                                if (this.textBoxtabItemOBJ_MouseDoubleClick.IsLoaded)
                                {
                                    return this.textBoxtabItemOBJ_MouseDoubleClick;
                                }
                                else
                                    if (this.textBoxtabItemOBJ_MouseRightDown.IsLoaded)
                                    {
                                        return this.textBoxtabItemOBJ_MouseRightDown;
                                    }
                                    else
                                        if (this.textBoxtabItemOBJ_MouseRightUp.IsLoaded)
                                        {
                                            return this.textBoxtabItemOBJ_MouseRightUp;
                                        }
                                        else
                                            if (this.textBoxtabItemOBJ_MouseUp.IsLoaded)
                                            {
                                                return this.textBoxtabItemOBJ_MouseUp;
                                            }
                                            else
                                                if (this.textBoxtabItemOBJ_MouseWhile.IsLoaded)
                                                {
                                                    return this.textBoxtabItemOBJ_MouseWhile;
                                                }
                                                else
                                                    if (this.textBoxtabItemOBJ_SelectionChanged.IsLoaded)
                                                    {
                                                        return this.textBoxtabItemOBJ_SelectionChanged;
                                                    }
                                                    else
                                                    {
                                                        return null;
                                                    }
            }
        }

        #endregion

        #region Methods - BuildContextMenu

        /// <summary>
        /// BuildContextMenu.
        /// </summary>
        private void BuildContextMenu()
        {
            // The menu is assigned to the control itself, not to an individual editor. It
            // therefore opens over all tabs, and each command acts on whatever SelectedTextEditor
            // resolves to at click time.
            this.ContextMenu = new ContextMenu();

            // The three entries appear in the order Cut, Copy, Paste, and their headers come from
            // the localized string table.
            this.AddMenuItem(this.ContextMenu, ConfigSuite.Internationalization.StringTable.GView_ContextMenuItem_Cut, new RoutedEventHandler(this.OnCutClick));
            this.AddMenuItem(this.ContextMenu, ConfigSuite.Internationalization.StringTable.GView_ContextMenuItem_Copy, new RoutedEventHandler(this.OnCopyClick));
            this.AddMenuItem(this.ContextMenu, ConfigSuite.Internationalization.StringTable.GView_ContextMenuItem_Paste, new RoutedEventHandler(this.OnPasteClick));

            // ContextMenuOpening fires before the menu is shown and Opened fires after it. The
            // pair stores the selection and then reapplies it, so the menu commands act on the
            // range that was selected at the right-click.
            this.ContextMenuOpening += new ContextMenuEventHandler(this.SaveSelectionOnContextMenu);

            {
                this.ContextMenu.Opened += new RoutedEventHandler(this.RestoreSelectionOnMenuOpened);
            }
        }

        #endregion

        #region Methods - RestoreSelectionOnMenuOpened

        /// <summary>
        /// RestoreSelectionOnMenuOpened.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event arguments.</param>
        private void RestoreSelectionOnMenuOpened(object sender, RoutedEventArgs e)
        {
            if (this.SelectedTextEditor == null)
            {
                return;
            }

            // lastCaretPos holds the saved selection start and lastSelectionStart holds the saved
            // length. Example: a saved start of 4 and length of 6 reselects offsets 4 to 10.
            this.SelectedTextEditor.SelectionStart = this.lastCaretPos;
            this.SelectedTextEditor.SelectionLength = this.lastSelectionStart;
        }

        #endregion

        #region Methods - SaveSelectionOnContextMenu

        /// <summary>
        /// SaveSelectionOnContextMenu.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event arguments.</param>
        private void SaveSelectionOnContextMenu(object sender, ContextMenuEventArgs e)
        {
            // When no editor is loaded, nothing is saved, and the fields keep their previous
            // values.
            if (this.SelectedTextEditor == null)
            {
                return;
            }

            // These assignments must stay paired with those in RestoreSelectionOnMenuOpened: the
            // start goes into lastCaretPos and the length into lastSelectionStart.
            this.lastCaretPos = this.SelectedTextEditor.SelectionStart;
            this.lastSelectionStart = this.SelectedTextEditor.SelectionLength;
        }

        #endregion

        #region Methods - AddMenuItem

        /// <summary>
        /// AddMenuItem.
        /// </summary>
        /// <returns>The method result.</returns>
        private MenuItem AddMenuItem(ContextMenu editorContextMenu, string itemHeader, System.Windows.RoutedEventHandler clickFunction)
        {
            MenuItem menuItem = new MenuItem();

            // Spaces are removed because a WPF element Name must be a valid identifier, and the
            // Name setter rejects other strings. A header such as "Copy all" becomes "Copyall";
            // headers containing punctuation would be rejected.
            menuItem.Name = itemHeader.Replace(" ", "");

            menuItem.Header = itemHeader;

            menuItem.Click += clickFunction;

            editorContextMenu.Items.Add(menuItem);

            // The item is returned so a caller can configure it further. BuildContextMenu ignores
            // the return value.
            return menuItem;
        }

        #endregion

        #region Methods - OnCopyClick

        /// <summary>
        /// OnCopyClick.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event arguments.</param>
        private void OnCopyClick(object sender, RoutedEventArgs e)
        {
            // Copy works on the current selection of the resolved editor. Because of the selection
            // restore above, that is the range selected when the menu was opened.
            if (this.SelectedTextEditor != null)
            {
                this.SelectedTextEditor.Copy();
            }
        }

        #endregion

        #region Methods - OnCutClick

        /// <summary>
        /// OnCutClick.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event arguments.</param>
        private void OnCutClick(object sender, RoutedEventArgs e)
        {
            // Cut removes the selection and places it on the clipboard. It does nothing when no
            // editor is loaded.
            if (this.SelectedTextEditor != null)
            {
                this.SelectedTextEditor.Cut();
            }
        }

        #endregion

        #region Methods - OnPasteClick

        /// <summary>
        /// OnPasteClick.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event arguments.</param>
        private void OnPasteClick(object sender, RoutedEventArgs e)
        {
            // Paste inserts clipboard text at the caret of the resolved editor. Going through the
            // menu does not update currentText, which is refreshed only for Ctrl+V.
            if (this.SelectedTextEditor != null)
            {
                this.SelectedTextEditor.Paste();
            }
        }

        #endregion
    }

    #endregion
}
