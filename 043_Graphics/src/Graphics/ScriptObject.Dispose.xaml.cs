/*
 * Tears down the script editor control by detaching its event handlers from the script editors and
 * the tab control, then dropping its references to them. Dispose(bool) is the only member here. It
 * visits ten editor fields in turn, and each gets the same steps: remove the handlers on the
 * editor itself, remove the handlers on its TextArea and TextView when a TextArea exists, then set
 * the field to null. The control's own PreviewGotKeyboardFocus handler and the first seven editors
 * are handled only when disposing is true. The last three editors and tabControl1 are handled on
 * every call that passes the guard. The isEventsEnabled flag is read at entry and set to true at
 * exit, so it is the state that makes later calls return at once.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using WPFHelpers;
using System.Dynamic;
using System.CodeDom.Compiler;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using System.Windows.Threading;

namespace Graphics
{
    /// <summary>
    /// Логика взаимодействия для ScriptObject.xaml
    /// </summary>
    public partial class ScriptObject : UserControl, ITextEditor, INotifyPropertyChanged, IDisposable
    {

        /// <summary>
        /// Does nothing once a previous call has run to the end, because the flag tested at the
        /// start is set only on the last line. Each editor block checks its field for null first,
        /// so fields that were never assigned or were already cleared are skipped instead of
        /// throwing NullReferenceException.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // This method sets isEventsEnabled to true as its final step. After one full pass, a
            // second call such as Dispose(true) returns here before touching any field.
            if (isEventsEnabled)
                return;

            // When disposing is false, this whole block is skipped. The control's own focus
            // handler and the first seven editors stay wired, and execution continues with the
            // MouseUp editor below.
            if (disposing)
            {
                // PreviewGotKeyboardFocus is the UserControl's own inherited event. Removing the
                // handler stops RebuildAutoCompleteScreenTags from running when focus later moves
                // into this control.
                PreviewGotKeyboardFocus -= RebuildAutoCompleteScreenTags;

                // Removing a delegate that is not attached has no effect. This block therefore
                // works for an editor that was only partly wired, as long as the field itself is
                // non-null.
                if (textBoxtabItemSCR_OnOpen != null)
                {
                    // The same handler methods are shared by all editors. Each removal detaches
                    // them from this one instance only, and they stay attached to any editor not
                    // yet processed.
                    textBoxtabItemSCR_OnOpen.LostKeyboardFocus -= OnScriptMarkerFocusChanged;
                    textBoxtabItemSCR_OnOpen.PreviewLostKeyboardFocus -= OnEditorFocusChanged;
                    textBoxtabItemSCR_OnOpen.GotFocus -= RefreshScriptMarker;
                    textBoxtabItemSCR_OnOpen.KeyUp -= OnTabKeyDown;
                    textBoxtabItemSCR_OnOpen.PreviewKeyDown -= HandleEditorKeyDown2;
                    textBoxtabItemSCR_OnOpen.TextChanged -= OnEditorTextChanged;
                    textBoxtabItemSCR_OnOpen.MouseRightButtonUp -= OnPreviewMouseButton;
                    textBoxtabItemSCR_OnOpen.PreviewMouseUp -= HandleEditorPreviewMouseUp;
                    textBoxtabItemSCR_OnOpen.PreviewKeyUp -= HandleEditorPreviewKeyUp;
                    // Unlike the shared handlers above, the Loaded handler is specific to this
                    // editor, so each block removes its own *_Loaded method.
                    textBoxtabItemSCR_OnOpen.Loaded -= textBoxtabItemSCR_OnOpen_Loaded;

                    // TextArea may be null, so its handlers are removed only when it exists.
                    // TextView is reached through TextArea without a separate check, so it is
                    // expected to be present whenever TextArea is.
                    if (textBoxtabItemSCR_OnOpen.TextArea != null)
                    {
                        // The text input, completion and drop handlers are attached to the inner
                        // TextArea and its TextView, not to the outer editor. They must be removed
                        // here separately, or the TextArea would still hold OnPreviewTextInput,
                        // OnTextEntered and the
                        // RegisterCompletionHandler/UnregisterCompletionHandler pair.
                        textBoxtabItemSCR_OnOpen.TextArea.TextEntering -= OnPreviewTextInput;
                        textBoxtabItemSCR_OnOpen.TextArea.TextEntered -= OnTextEntered;
                        textBoxtabItemSCR_OnOpen.TextArea.KeyUp -= HandleEditorKeyDown;
                        textBoxtabItemSCR_OnOpen.TextArea.TextView.Drop -= OnDragActivated;
                        textBoxtabItemSCR_OnOpen.TextArea.GotFocus -= RegisterCompletionHandler;
                        textBoxtabItemSCR_OnOpen.TextArea.LostFocus -= UnregisterCompletionHandler;
                    }
                    // The field is cleared only after both handler groups are gone, because the
                    // TextArea is reached through this reference. Clearing it also makes the null
                    // check above skip this editor on any later call.
                    textBoxtabItemSCR_OnOpen = null;
                }

                // Same three steps as the editor above: outer handlers, then TextArea handlers,
                // then null.
                if (textBoxtabItemSCR_OnWhile != null)
                {
                    textBoxtabItemSCR_OnWhile.PreviewLostKeyboardFocus -= OnEditorFocusChanged;
                    textBoxtabItemSCR_OnWhile.LostKeyboardFocus -= OnScriptMarkerFocusChanged;
                    textBoxtabItemSCR_OnWhile.GotFocus -= RefreshScriptMarker;
                    textBoxtabItemSCR_OnWhile.KeyUp -= OnTabKeyDown;
                    textBoxtabItemSCR_OnWhile.PreviewKeyDown -= HandleEditorKeyDown2;
                    textBoxtabItemSCR_OnWhile.TextChanged -= OnEditorTextChanged;
                    textBoxtabItemSCR_OnWhile.MouseRightButtonUp -= OnPreviewMouseButton;
                    textBoxtabItemSCR_OnWhile.PreviewMouseUp -= HandleEditorPreviewMouseUp;
                    textBoxtabItemSCR_OnWhile.PreviewKeyUp -= HandleEditorPreviewKeyUp;
                    textBoxtabItemSCR_OnWhile.Loaded -= textBoxtabItemSCR_OnWhile_Loaded;

                    if (textBoxtabItemSCR_OnWhile.TextArea != null)
                    {
                        textBoxtabItemSCR_OnWhile.TextArea.TextEntering -= OnPreviewTextInput;
                        textBoxtabItemSCR_OnWhile.TextArea.TextEntered -= OnTextEntered;
                        textBoxtabItemSCR_OnWhile.TextArea.KeyUp -= HandleEditorKeyDown;
                        textBoxtabItemSCR_OnWhile.TextArea.TextView.Drop -= OnDragActivated;
                        textBoxtabItemSCR_OnWhile.TextArea.GotFocus -= RegisterCompletionHandler;
                        textBoxtabItemSCR_OnWhile.TextArea.LostFocus -= UnregisterCompletionHandler;
                    }
                    textBoxtabItemSCR_OnWhile = null;
                }

                // Removals are grouped per editor. A new editor field needs one new block of this
                // shape, and a handler newly attached to all editors needs a matching line in
                // every block, including the three outside the disposing branch.
                if (textBoxtabItemSCR_OnClose != null)
                {
                    textBoxtabItemSCR_OnClose.PreviewLostKeyboardFocus -= OnEditorFocusChanged;
                    textBoxtabItemSCR_OnClose.LostKeyboardFocus -= OnScriptMarkerFocusChanged;
                    textBoxtabItemSCR_OnClose.GotFocus -= RefreshScriptMarker;
                    textBoxtabItemSCR_OnClose.KeyUp -= OnTabKeyDown;
                    textBoxtabItemSCR_OnClose.PreviewKeyDown -= HandleEditorKeyDown2;
                    textBoxtabItemSCR_OnClose.TextChanged -= OnEditorTextChanged;
                    textBoxtabItemSCR_OnClose.MouseRightButtonUp -= OnPreviewMouseButton;
                    textBoxtabItemSCR_OnClose.PreviewMouseUp -= HandleEditorPreviewMouseUp;
                    textBoxtabItemSCR_OnClose.PreviewKeyUp -= HandleEditorPreviewKeyUp;
                    textBoxtabItemSCR_OnClose.Loaded -= textBoxtabItemSCR_OnClose_Loaded;

                    if (textBoxtabItemSCR_OnClose.TextArea != null)
                    {
                        textBoxtabItemSCR_OnClose.TextArea.TextEntering -= OnPreviewTextInput;
                        textBoxtabItemSCR_OnClose.TextArea.TextEntered -= OnTextEntered;
                        textBoxtabItemSCR_OnClose.TextArea.KeyUp -= HandleEditorKeyDown;
                        textBoxtabItemSCR_OnClose.TextArea.TextView.Drop -= OnDragActivated;
                        textBoxtabItemSCR_OnClose.TextArea.GotFocus -= RegisterCompletionHandler;
                        textBoxtabItemSCR_OnClose.TextArea.LostFocus -= UnregisterCompletionHandler;
                    }
                    textBoxtabItemSCR_OnClose = null;
                }

                // HandleEditorKeyDown2 is removed from the outer editor's PreviewKeyDown, while
                // HandleEditorKeyDown is removed from the TextArea's KeyUp. Both names have to be
                // detached for each editor.
                if (textBoxtabItemOBJ_MouseDoubleClick != null)
                {
                    textBoxtabItemOBJ_MouseDoubleClick.PreviewLostKeyboardFocus -= OnEditorFocusChanged;
                    textBoxtabItemOBJ_MouseDoubleClick.LostKeyboardFocus -= OnScriptMarkerFocusChanged;
                    textBoxtabItemOBJ_MouseDoubleClick.GotFocus -= RefreshScriptMarker;
                    textBoxtabItemOBJ_MouseDoubleClick.KeyUp -= OnTabKeyDown;
                    textBoxtabItemOBJ_MouseDoubleClick.PreviewKeyDown -= HandleEditorKeyDown2;
                    textBoxtabItemOBJ_MouseDoubleClick.TextChanged -= OnEditorTextChanged;
                    textBoxtabItemOBJ_MouseDoubleClick.MouseRightButtonUp -= OnPreviewMouseButton;
                    textBoxtabItemOBJ_MouseDoubleClick.PreviewMouseUp -= HandleEditorPreviewMouseUp;
                    textBoxtabItemOBJ_MouseDoubleClick.Loaded -= textBoxtabItemOBJ_MouseDoubleClick_Loaded;

                    if (textBoxtabItemOBJ_MouseDoubleClick.TextArea != null)
                    {
                        textBoxtabItemOBJ_MouseDoubleClick.TextArea.TextEntering -= OnPreviewTextInput;
                        textBoxtabItemOBJ_MouseDoubleClick.TextArea.TextEntered -= OnTextEntered;
                        textBoxtabItemOBJ_MouseDoubleClick.TextArea.KeyUp -= HandleEditorKeyDown;
                        textBoxtabItemOBJ_MouseDoubleClick.TextArea.TextView.Drop -= OnDragActivated;
                        textBoxtabItemOBJ_MouseDoubleClick.TextArea.GotFocus -= RegisterCompletionHandler;
                        textBoxtabItemOBJ_MouseDoubleClick.TextArea.LostFocus -= UnregisterCompletionHandler;
                    }
                    textBoxtabItemOBJ_MouseDoubleClick = null;
                }

                // The focus handlers (PreviewLostKeyboardFocus, LostKeyboardFocus, GotFocus) are
                // removed before the field is dropped. Any focus change caused later, for example
                // while the tab control is cleared, then no longer calls OnEditorFocusChanged,
                // OnScriptMarkerFocusChanged or RefreshScriptMarker for this editor.
                if (textBoxtabItemOBJ_MouseDown != null)
                {
                    textBoxtabItemOBJ_MouseDown.PreviewLostKeyboardFocus -= OnEditorFocusChanged;
                    textBoxtabItemOBJ_MouseDown.LostKeyboardFocus -= OnScriptMarkerFocusChanged;
                    textBoxtabItemOBJ_MouseDown.GotFocus -= RefreshScriptMarker;
                    textBoxtabItemOBJ_MouseDown.KeyUp -= OnTabKeyDown;
                    textBoxtabItemOBJ_MouseDown.PreviewKeyDown -= HandleEditorKeyDown2;
                    textBoxtabItemOBJ_MouseDown.TextChanged -= OnEditorTextChanged;
                    textBoxtabItemOBJ_MouseDown.MouseRightButtonUp -= OnPreviewMouseButton;
                    textBoxtabItemOBJ_MouseDown.PreviewMouseUp -= HandleEditorPreviewMouseUp;
                    textBoxtabItemOBJ_MouseDown.PreviewKeyUp -= HandleEditorPreviewKeyUp;
                    textBoxtabItemOBJ_MouseDown.Loaded -= textBoxtabItemOBJ_MouseDown_Loaded;

                    if (textBoxtabItemOBJ_MouseDown.TextArea != null)
                    {
                        textBoxtabItemOBJ_MouseDown.TextArea.TextEntering -= OnPreviewTextInput;
                        textBoxtabItemOBJ_MouseDown.TextArea.TextEntered -= OnTextEntered;
                        textBoxtabItemOBJ_MouseDown.TextArea.KeyUp -= HandleEditorKeyDown;
                        textBoxtabItemOBJ_MouseDown.TextArea.TextView.Drop -= OnDragActivated;
                        textBoxtabItemOBJ_MouseDown.TextArea.GotFocus -= RegisterCompletionHandler;
                        textBoxtabItemOBJ_MouseDown.TextArea.LostFocus -= UnregisterCompletionHandler;
                    }
                    textBoxtabItemOBJ_MouseDown = null;
                }

                // OnPreviewMouseButton is bound to MouseRightButtonUp on every editor in this
                // method, not only on the right-button editors, so it is removed here like
                // everywhere else.
                if (textBoxtabItemOBJ_MouseRightDown != null)
                {
                    textBoxtabItemOBJ_MouseRightDown.PreviewLostKeyboardFocus -= OnEditorFocusChanged;
                    textBoxtabItemOBJ_MouseRightDown.LostKeyboardFocus -= OnScriptMarkerFocusChanged;
                    textBoxtabItemOBJ_MouseRightDown.GotFocus -= RefreshScriptMarker;
                    textBoxtabItemOBJ_MouseRightDown.KeyUp -= OnTabKeyDown;
                    textBoxtabItemOBJ_MouseRightDown.PreviewKeyDown -= HandleEditorKeyDown2;
                    textBoxtabItemOBJ_MouseRightDown.TextChanged -= OnEditorTextChanged;
                    textBoxtabItemOBJ_MouseRightDown.MouseRightButtonUp -= OnPreviewMouseButton;
                    textBoxtabItemOBJ_MouseRightDown.PreviewMouseUp -= HandleEditorPreviewMouseUp;
                    textBoxtabItemOBJ_MouseRightDown.PreviewKeyUp -= HandleEditorPreviewKeyUp;
                    textBoxtabItemOBJ_MouseRightDown.Loaded -= textBoxtabItemOBJ_MouseRightDown_Loaded;

                    if (textBoxtabItemOBJ_MouseRightDown.TextArea != null)
                    {
                        textBoxtabItemOBJ_MouseRightDown.TextArea.TextEntering -= OnPreviewTextInput;
                        textBoxtabItemOBJ_MouseRightDown.TextArea.TextEntered -= OnTextEntered;
                        textBoxtabItemOBJ_MouseRightDown.TextArea.KeyUp -= HandleEditorKeyDown;
                        textBoxtabItemOBJ_MouseRightDown.TextArea.TextView.Drop -= OnDragActivated;
                        textBoxtabItemOBJ_MouseRightDown.TextArea.GotFocus -= RegisterCompletionHandler;
                        textBoxtabItemOBJ_MouseRightDown.TextArea.LostFocus -= UnregisterCompletionHandler;
                    }
                    textBoxtabItemOBJ_MouseRightDown = null;
                }

                // Last editor inside the disposing branch. After it, all seven editors handled
                // only on the disposing path have been released and their fields are null.
                if (textBoxtabItemOBJ_MouseRightUp != null)
                {
                    textBoxtabItemOBJ_MouseRightUp.PreviewLostKeyboardFocus -= OnEditorFocusChanged;
                    textBoxtabItemOBJ_MouseRightUp.LostKeyboardFocus -= OnScriptMarkerFocusChanged;
                    textBoxtabItemOBJ_MouseRightUp.GotFocus -= RefreshScriptMarker;
                    textBoxtabItemOBJ_MouseRightUp.KeyUp -= OnTabKeyDown;
                    textBoxtabItemOBJ_MouseRightUp.PreviewKeyDown -= HandleEditorKeyDown2;
                    textBoxtabItemOBJ_MouseRightUp.TextChanged -= OnEditorTextChanged;
                    textBoxtabItemOBJ_MouseRightUp.MouseRightButtonUp -= OnPreviewMouseButton;
                    textBoxtabItemOBJ_MouseRightUp.PreviewMouseUp -= HandleEditorPreviewMouseUp;
                    textBoxtabItemOBJ_MouseRightUp.PreviewKeyUp -= HandleEditorPreviewKeyUp;
                    textBoxtabItemOBJ_MouseRightUp.Loaded -= textBoxtabItemOBJ_MouseRightUp_Loaded;

                    if (textBoxtabItemOBJ_MouseRightUp.TextArea != null)
                    {
                        textBoxtabItemOBJ_MouseRightUp.TextArea.TextEntering -= OnPreviewTextInput;
                        textBoxtabItemOBJ_MouseRightUp.TextArea.TextEntered -= OnTextEntered;
                        textBoxtabItemOBJ_MouseRightUp.TextArea.KeyUp -= HandleEditorKeyDown;
                        textBoxtabItemOBJ_MouseRightUp.TextArea.TextView.Drop -= OnDragActivated;
                        textBoxtabItemOBJ_MouseRightUp.TextArea.GotFocus -= RegisterCompletionHandler;
                        textBoxtabItemOBJ_MouseRightUp.TextArea.LostFocus -= UnregisterCompletionHandler;
                    }
                    textBoxtabItemOBJ_MouseRightUp = null;
                }
            }

            // From here on the code runs whether disposing is true or false, as long as the guard
            // at the top did not return. For example, Dispose(false) on a fresh object still
            // detaches the MouseUp, MouseWhile and SelectionChanged editors and tabControl1.
            if (textBoxtabItemOBJ_MouseUp != null)
            {
                textBoxtabItemOBJ_MouseUp.PreviewLostKeyboardFocus -= OnEditorFocusChanged;
                textBoxtabItemOBJ_MouseUp.LostKeyboardFocus -= OnScriptMarkerFocusChanged;
                textBoxtabItemOBJ_MouseUp.GotFocus -= RefreshScriptMarker;
                textBoxtabItemOBJ_MouseUp.KeyUp -= OnTabKeyDown;
                textBoxtabItemOBJ_MouseUp.PreviewKeyDown -= HandleEditorKeyDown2;
                textBoxtabItemOBJ_MouseUp.TextChanged -= OnEditorTextChanged;
                textBoxtabItemOBJ_MouseUp.MouseRightButtonUp -= OnPreviewMouseButton;
                textBoxtabItemOBJ_MouseUp.PreviewMouseUp -= HandleEditorPreviewMouseUp;
                textBoxtabItemOBJ_MouseUp.PreviewKeyUp -= HandleEditorPreviewKeyUp;
                textBoxtabItemOBJ_MouseUp.Loaded -= textBoxtabItemOBJ_MouseUp_Loaded;

                if (textBoxtabItemOBJ_MouseUp.TextArea != null)
                {
                    textBoxtabItemOBJ_MouseUp.TextArea.TextEntering -= OnPreviewTextInput;
                    textBoxtabItemOBJ_MouseUp.TextArea.TextEntered -= OnTextEntered;
                    textBoxtabItemOBJ_MouseUp.TextArea.KeyUp -= HandleEditorKeyDown;
                    textBoxtabItemOBJ_MouseUp.TextArea.TextView.Drop -= OnDragActivated;
                    textBoxtabItemOBJ_MouseUp.TextArea.GotFocus -= RegisterCompletionHandler;
                    textBoxtabItemOBJ_MouseUp.TextArea.LostFocus -= UnregisterCompletionHandler;
                }
                textBoxtabItemOBJ_MouseUp = null;
            }

            // The MouseWhile editor goes through the same outer-handler, TextArea-handler, null
            // sequence as the blocks above.
            if (textBoxtabItemOBJ_MouseWhile != null)
            {
                textBoxtabItemOBJ_MouseWhile.PreviewLostKeyboardFocus -= OnEditorFocusChanged;
                textBoxtabItemOBJ_MouseWhile.LostKeyboardFocus -= OnScriptMarkerFocusChanged;
                textBoxtabItemOBJ_MouseWhile.GotFocus -= RefreshScriptMarker;
                textBoxtabItemOBJ_MouseWhile.KeyUp -= OnTabKeyDown;
                textBoxtabItemOBJ_MouseWhile.PreviewKeyDown -= HandleEditorKeyDown2;
                textBoxtabItemOBJ_MouseWhile.TextChanged -= OnEditorTextChanged;
                textBoxtabItemOBJ_MouseWhile.MouseRightButtonUp -= OnPreviewMouseButton;
                textBoxtabItemOBJ_MouseWhile.PreviewMouseUp -= HandleEditorPreviewMouseUp;
                textBoxtabItemOBJ_MouseWhile.PreviewKeyUp -= HandleEditorPreviewKeyUp;
                textBoxtabItemOBJ_MouseWhile.MouseRightButtonUp -= OnPreviewMouseButton;
                textBoxtabItemOBJ_MouseWhile.PreviewMouseUp -= HandleEditorPreviewMouseUp;
                textBoxtabItemOBJ_MouseWhile.PreviewKeyUp -= HandleEditorPreviewKeyUp;
                textBoxtabItemOBJ_MouseWhile.Loaded -= textBoxtabItemOBJ_MouseWhile_Loaded;

                if (textBoxtabItemOBJ_MouseWhile.TextArea != null)
                {
                    textBoxtabItemOBJ_MouseWhile.TextArea.TextEntering -= OnPreviewTextInput;
                    textBoxtabItemOBJ_MouseWhile.TextArea.TextEntered -= OnTextEntered;
                    textBoxtabItemOBJ_MouseWhile.TextArea.KeyUp -= HandleEditorKeyDown;
                    textBoxtabItemOBJ_MouseWhile.TextArea.TextView.Drop -= OnDragActivated;
                    textBoxtabItemOBJ_MouseWhile.TextArea.GotFocus -= RegisterCompletionHandler;
                    textBoxtabItemOBJ_MouseWhile.TextArea.LostFocus -= UnregisterCompletionHandler;
                }
                textBoxtabItemOBJ_MouseWhile = null;
            }

            // Last editor before the tab control. After this block, all three editors handled
            // outside the disposing branch have been released.
            if (textBoxtabItemOBJ_SelectionChanged != null)
            {
                textBoxtabItemOBJ_SelectionChanged.PreviewLostKeyboardFocus -= OnEditorFocusChanged;
                textBoxtabItemOBJ_SelectionChanged.LostKeyboardFocus -= OnScriptMarkerFocusChanged;
                textBoxtabItemOBJ_SelectionChanged.GotFocus -= RefreshScriptMarker;
                textBoxtabItemOBJ_SelectionChanged.KeyUp -= OnTabKeyDown;
                textBoxtabItemOBJ_SelectionChanged.PreviewKeyDown -= HandleEditorKeyDown2;
                textBoxtabItemOBJ_SelectionChanged.TextChanged -= OnEditorTextChanged;
                textBoxtabItemOBJ_SelectionChanged.MouseRightButtonUp -= OnPreviewMouseButton;
                textBoxtabItemOBJ_SelectionChanged.PreviewMouseUp -= HandleEditorPreviewMouseUp;
                textBoxtabItemOBJ_SelectionChanged.PreviewKeyUp -= HandleEditorPreviewKeyUp;

                if (textBoxtabItemOBJ_SelectionChanged.TextArea != null)
                {
                    textBoxtabItemOBJ_SelectionChanged.TextArea.TextEntering -= OnPreviewTextInput;
                    textBoxtabItemOBJ_SelectionChanged.TextArea.TextEntered -= OnTextEntered;
                    textBoxtabItemOBJ_SelectionChanged.TextArea.KeyUp -= HandleEditorKeyDown;
                    textBoxtabItemOBJ_SelectionChanged.TextArea.TextView.Drop -= OnDragActivated;
                    textBoxtabItemOBJ_SelectionChanged.TextArea.GotFocus -= RegisterCompletionHandler;
                    textBoxtabItemOBJ_SelectionChanged.TextArea.LostFocus -= UnregisterCompletionHandler;
                }
                textBoxtabItemOBJ_SelectionChanged = null;
            }

            // The tab control is torn down last, after every editor field reachable on this path
            // has been detached.
            if (tabControl1 != null)
            {
                // Both handlers are removed before Items.Clear. Any SelectionChanged raised when
                // the selected tab is removed therefore no longer reaches OnTabSelectionChanged,
                // and a key press during teardown no longer reaches HandleModifiedKey.
                tabControl1.SelectionChanged -= OnTabSelectionChanged;
                tabControl1.PreviewKeyDown -= HandleModifiedKey;
                // Items.Clear removes every tab item. It throws InvalidOperationException if the
                // TabControl is populated through ItemsSource, so this step expects the tabs to
                // have been added to Items directly.
                tabControl1.Items.Clear();
                // Empties the resource dictionary declared on the tab control itself, dropping any
                // resources defined locally on it.
                tabControl1.Resources.Clear();

                // Nulling the field makes the null check above skip the tab control on a later
                // call and leaves this object holding no reference to it.
                tabControl1 = null;
            }

            // Set last, so the guard at the top trips only after the whole teardown has run. If an
            // exception is thrown partway, the flag stays unchanged and a later call runs again,
            // skipping every field already set to null.
            isEventsEnabled = true;
        }
    }
}
