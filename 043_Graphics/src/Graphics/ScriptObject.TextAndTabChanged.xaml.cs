/*
 * Copies text typed in the script editors into the matching script slot of the selected object,
 * and keeps a text snapshot in step with the selected script tab. OnEditorTextChanged reads
 * currentObject. A GView gets its OnOpen, OnWhile and OnClose scripts. Any other
 * AbstractGObjectWithAction gets its mouse scripts, or the SelectionChanged script of a GComboBox
 * or GListBox. Every write sets CanCompile to false, assigns Code and sets CanCompile back to
 * true. Both handlers write the shared currentText field, and hasSnapshot controls when the OnOpen
 * editor may overwrite it.
 */
using Graphics.Objects;
using ICSharpCode.AvalonEdit;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using Microsoft.CodeAnalysis.Emit;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using WPFHelpers;
using static Microsoft.CodeAnalysis.CSharp.SyntaxFactory;

namespace Graphics
{
    /// <summary>
    /// Логика взаимодействия для ScriptObject.xaml
    /// </summary>
    public partial class ScriptObject : UserControl, ITextEditor, INotifyPropertyChanged, IDisposable
    {
        #region methods

        private void OnEditorTextChanged(object sender, EventArgs e)
        {
            // Null when the sender is not an AvalonEdit editor.
            string sText = (sender as ICSharpCode.AvalonEdit.TextEditor)?.Text;

            // A GView is handled entirely in this branch and returns, so the action-object code
            // below only runs for objects that are not a GView.
            GView oView = currentObject as GView;
            if (oView != null)
            {
                if (sender == textBoxtabItemSCR_OnOpen)
                {
                    // The write is skipped while the script is in undo/redo and when the text is
                    // exactly "@". Unlike the action-object branches, there is no check against
                    // the current Code, so unchanged text is assigned again.
                    if (!oView.m_oViewElement.OnOpen.InUndoRedo && sText != "@")
                    {
                        // CanCompile is false during the Code assignment and is set back to true
                        // right after. Every script slot in this method uses the same sequence.
                        oView.m_oViewElement.OnOpen.CanCompile = false;
                        oView.m_oViewElement.OnOpen.Code = sText;
                        oView.m_oViewElement.OnOpen.CanCompile = true;
                    }

                    // Only the OnOpen editor records a snapshot. The first change while
                    // hasSnapshot is false stores the document text in currentText, and later
                    // changes keep it until the flag is false again.
                    if (!hasSnapshot)
                    {
                        currentText = (sender as ICSharpCode.AvalonEdit.TextEditor).Document.Text;
                        hasSnapshot = true;
                    }
                }

                if (sender == textBoxtabItemSCR_OnWhile)
                {
                    if (!oView.m_oViewElement.OnWhile.InUndoRedo && sText != "@")
                    {
                        oView.m_oViewElement.OnWhile.CanCompile = false;
                        oView.m_oViewElement.OnWhile.Code = sText;
                        oView.m_oViewElement.OnWhile.CanCompile = true;
                    }
                }

                if (sender == textBoxtabItemSCR_OnClose)
                {
                    if (!oView.m_oViewElement.OnClose.InUndoRedo && sText != "@")
                    {
                        oView.m_oViewElement.OnClose.CanCompile = false;
                        oView.m_oViewElement.OnClose.Code = sText;
                        oView.m_oViewElement.OnClose.CanCompile = true;
                    }
                }

                // Stops view handling here so a GView is never cast as an action object.
                return;
            }

            // Objects that are neither a GView nor an action object ignore editor changes.
            AbstractGObjectWithAction oGWAction = currentObject as AbstractGObjectWithAction;
            if (oGWAction == null)
                return;

            if (sender == textBoxtabItemOBJ_MouseUp)
            {
                // The extra Code != sText test skips a write when nothing changed. For example, if
                // the editor shows exactly the text already stored in MouseUp.Code, CanCompile is
                // not toggled.
                if (!oGWAction.MouseUp.InUndoRedo && sText != "@" && oGWAction.MouseUp.Code != sText)
                {
                    oGWAction.MouseUp.CanCompile = false;
                    oGWAction.MouseUp.Code = sText;
                    oGWAction.MouseUp.CanCompile = true;
                }
            }

            if (sender == textBoxtabItemOBJ_MouseDown)
            {
                if (!oGWAction.MouseDown.InUndoRedo && sText != "@" && oGWAction.MouseDown.Code != sText)
                {
                    oGWAction.MouseDown.CanCompile = false;
                    oGWAction.MouseDown.Code = sText;
                    oGWAction.MouseDown.CanCompile = true;
                }
            }

            if (sender == textBoxtabItemOBJ_MouseWhile)
            {
                if (!oGWAction.MouseWhile.InUndoRedo && sText != "@" && oGWAction.MouseWhile.Code != sText)
                {
                    oGWAction.MouseWhile.CanCompile = false;
                    oGWAction.MouseWhile.Code = sText;
                    oGWAction.MouseWhile.CanCompile = true;
                }
            }

            if (sender == textBoxtabItemOBJ_MouseRightUp)
            {
                if (!oGWAction.MouseRightUp.InUndoRedo && sText != "@" && oGWAction.MouseRightUp.Code != sText)
                {
                    oGWAction.MouseRightUp.CanCompile = false;
                    oGWAction.MouseRightUp.Code = sText;
                    oGWAction.MouseRightUp.CanCompile = true;
                }
            }

            if (sender == textBoxtabItemOBJ_MouseRightDown)
            {
                if (!oGWAction.MouseRightDown.InUndoRedo && sText != "@" && oGWAction.MouseRightDown.Code != sText)
                {
                    oGWAction.MouseRightDown.CanCompile = false;
                    oGWAction.MouseRightDown.Code = sText;
                    oGWAction.MouseRightDown.CanCompile = true;
                }
            }

            if (sender == textBoxtabItemOBJ_MouseDoubleClick)
            {
                if (!oGWAction.MouseDoubleClick.InUndoRedo && sText != "@" && oGWAction.MouseDoubleClick.Code != sText)
                {
                    oGWAction.MouseDoubleClick.CanCompile = false;
                    oGWAction.MouseDoubleClick.Code = sText;
                    oGWAction.MouseDoubleClick.CanCompile = true;
                }
            }

            // Only the SelectionChanged editor gets past this point.
            if (sender != textBoxtabItemOBJ_SelectionChanged)
                return;

            // The text goes to a GComboBox or GListBox SelectionChanged script. Other action
            // objects ignore this editor.
            if (oGWAction is GComboBox oComboBox)
            {
                if (!oComboBox.SelectionChanged.InUndoRedo && sText != "@" && oComboBox.SelectionChanged.Code != sText)
                {
                    oComboBox.SelectionChanged.CanCompile = false;
                    oComboBox.SelectionChanged.Code = sText;
                    oComboBox.SelectionChanged.CanCompile = true;
                }
            }

            if (oGWAction is GListBox oListBox)
            {
                if (!oListBox.SelectionChanged.InUndoRedo && sText != "@" && oListBox.SelectionChanged.Code != sText)
                {
                    oListBox.SelectionChanged.CanCompile = false;
                    oListBox.SelectionChanged.Code = sText;
                    oListBox.SelectionChanged.CanCompile = true;
                }
            }
        }

        /// <summary>
        /// Resets currentText to the text of the view-script editor whose tab has just been
        /// selected.
        /// </summary>
        private void OnTabSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!(sender is TabControl))
                return;

            ICSharpCode.AvalonEdit.TextEditor oEditor;

            // The selected tab's Name chooses the editor. If the selected item is not a TabItem,
            // the switch gets an empty string and falls to the default case.
            switch (((TabControl)sender).SelectedItem is TabItem ? ((TabItem)((TabControl)sender).SelectedItem).Name : "")
            {
                case "tabItemSCR_OnWhile":
                    oEditor = textBoxtabItemSCR_OnWhile;
                    break;
                case "tabItemSCR_OnOpen":
                    oEditor = textBoxtabItemSCR_OnOpen;
                    break;
                case "tabItemSCR_OnClose":
                    oEditor = textBoxtabItemSCR_OnClose;
                    break;
                default:
                    oEditor = null;
                    break;
            };

            // For any other tab, such as the object-action tabs, currentText is left unchanged.
            if (oEditor == null)
                return;

            // The snapshot is taken from the editor document, not from the script's stored Code.
            currentText = oEditor.Document.Text;
        }

        #endregion
    }
}
