/*
 * Tracks keyboard focus between a ScriptObject's script editors and the rest of the window. It
 * keeps each tab's logic code in step with its editor and shows an editing marker on the selected
 * tab. Leaving an editor clears isInitialized, so the next time an editor gains focus,
 * OnEditorFocusChanged validates the tabs once through ValidateTabsScript. The static flags
 * TagsValidationRules.isValidating and LogicalCompiler.ValidatingApplication are shared with other
 * code and stop this work while a validation or compile is running.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Editors.Controls.Validation;
using Graphics.DockableWindows;
using ICSharpCode.AvalonEdit;
using Kernel.Logic;
using WPFHelpers;

namespace Graphics
{
    public partial class ScriptObject : System.Windows.Controls.UserControl, ITextEditor, INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Maps either a tab item name or its text box name to the same event border. Any other
        /// name returns null, so callers must check the result.
        /// </summary>
        private System.Windows.Controls.Border GetBorderForEvent(string eventName)
        {
            switch (eventName)
            {
                case "tabItemSCR_OnOpen":
                case "textBoxtabItemSCR_OnOpen":
                    return borderOnOpen;
                case "tabItemSCR_OnClose":
                case "textBoxtabItemSCR_OnClose":
                    return borderClose;
                case "tabItemSCR_OnWhile":
                case "textBoxtabItemSCR_OnWhile":
                    return borderWhile;
                case "tabItemOBJ_MouseUp":
                case "textBoxtabItemOBJ_MouseUp":
                    return borderMouseUp;
                case "tabItemOBJ_MouseDown":
                case "textBoxtabItemOBJ_MouseDown":
                    return borderMouseDown;
                case "tabItemOBJ_MouseWhile":
                case "textBoxtabItemOBJ_MouseWhile":
                    return borderMouseWhile;
                case "tabItemOBJ_MouseRightUp":
                case "textBoxtabItemOBJ_MouseRightUp":
                    return borderMouseRightUp;
                case "tabItemOBJ_MouseRightDown":
                case "textBoxtabItemOBJ_MouseRightDown":
                    return borderRightDown;
                case "tabItemOBJ_MouseDblClick":
                case "textBoxtabItemOBJ_MouseDoubleClick":
                    return borderDoubleClick;
                case "tabItemOBJ_SelectionChanged":
                case "textBoxtabItemOBJ_SelectionChanged":
                    return borderSelectionChanged;
                default:
                    return null;
            }
        }

        private void OnEditorFocusChanged(object sender, KeyboardFocusChangedEventArgs e)
        {
            ICSharpCode.AvalonEdit.TextEditor editor = (ICSharpCode.AvalonEdit.TextEditor)sender;
            // Focus moving to the completion window, a list box item or the editor's own text area
            // counts as staying inside the editor, so nothing is validated or synced.
            if (e.NewFocus == completionWindow)
            {
                return;
            }
            if (e.NewFocus is ListBoxItem)
            {
                return;
            }
            if (e.NewFocus == editor.TextArea)
            {
                return;
            }
            // Returns while a validation or application compile is already running, which keeps
            // validation from starting inside itself.
            if (TagsValidationRules.isValidating)
            {
                return;
            }
            if (LogicalCompiler.ValidatingApplication)
            {
                return;
            }

            isGraphTabEnabled = true;

            // isInitialized is false only after OnScriptMarkerFocusChanged has run, so validation
            // happens once for each time focus leaves the editor.
            if (!isInitialized)
            {
                isInitialized = true;
                // Stays set while ValidateTabsScript runs, so focus events it raises return early
                // at the isValidating check above.
                TagsValidationRules.isValidating = true;
                if (CanValidade)
                {
                    FrameworkElement focused = e.NewFocus as FrameworkElement;
                    // A null focus target still validates. Only elements named Undo or Redo skip
                    // it.
                    if (focused == null || (focused.Name != "Undo" && focused.Name != "Redo"))
                    {
                        isInitialized = ValidateTabsScript(editor, false);
                    }
                }
                // isFocusPending becomes true only when validation ran and returned false.
                isFocusPending = !isInitialized;
                TagsValidationRules.isValidating = false;
                // Forced back to true whatever the result, so the next focus change does not
                // validate again.
                isInitialized = true;
            }

            // The editor sits in a Grid whose parent TabItem holds the GLogic in its Tag. Code is
            // copied only when it differs and the logic is not compiling.
            Grid grid = WPFHelper.GetVisualParent<Grid>(editor);
            if (grid != null)
            {
                TabItem tabItem = grid.Parent as TabItem;
                if (tabItem != null)
                {
                    GLogic logic = tabItem.Tag as GLogic;
                    if (!logic.IsCompiling && logic.Code != editor.Text)
                    {
                        logic.Code = editor.Text;
                    }
                }
            }

            if (e.NewFocus is TabItem)
            {
                UpdateTabMarker(tabControl1.SelectedItem as TabItem);
            }
        }

        private void OnScriptMarkerFocusChanged(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (e.NewFocus == completionWindow)
            {
                return;
            }
            if (e.NewFocus is ListBoxItem)
            {
                return;
            }

            // Clears the flag so the next time an editor gets focus, OnEditorFocusChanged
            // validates again.
            isInitialized = false;

            // When focus goes to docked content, the graphics dock or a view during validation,
            // the selected tab shows the editing marker icon.
            if (e.NewFocus is AvalonDock.DockableContent || e.NewFocus is GraphicsDock || e.NewFocus is GView)
            {
                System.Windows.Controls.Image marker = WPFHelper.FindVisualChild<System.Windows.Controls.Image>(tabControl1.SelectedItem as Visual);
                if (TagsValidationRules.isValidating && marker != null)
                {
                    marker.Source = new BitmapImage(new Uri("Icons/ScriptEditingMarker.png", UriKind.Relative));
                    marker.Visibility = Visibility.Visible;
                }
            }

            ICSharpCode.AvalonEdit.TextEditor editor = sender as ICSharpCode.AvalonEdit.TextEditor;
            // Puts the caret at completionState with an empty selection, but only if the text is
            // longer. For example, completionState 5 with 10 characters moves the caret to 5; with
            // 5 characters it is left alone.
            if (editor != null && editor.Text != null && editor.Text.Length > completionState)
            {
                editor.Select(completionState, 0);
            }
        }

        /// <summary>
        /// Shows the same editing marker as the focus handler, then refreshes the sending editor's
        /// event label.
        /// </summary>
        private void RefreshScriptMarker(object sender, RoutedEventArgs e)
        {
            System.Windows.Controls.Image marker = WPFHelper.FindVisualChild<System.Windows.Controls.Image>(tabControl1.SelectedItem as Visual);
            if (TagsValidationRules.isValidating && marker != null)
            {
                marker.Source = new BitmapImage(new Uri("Icons/ScriptEditingMarker.png", UriKind.Relative));
                marker.Visibility = Visibility.Visible;
            }

            ICSharpCode.AvalonEdit.TextEditor editor = sender as ICSharpCode.AvalonEdit.TextEditor;
            if (editor != null)
            {
                UpdateEventLabel(editor, false);
            }
        }
    }
}
