/*
 * Records undo history for script edits made in the script view, and can restore focus and a text
 * selection there. StartTimer arms a one-shot timer stored in the shared Clock field; when it
 * fires, TimerProc posts HandleScriptSelection to the UI thread. A keystroke cancels that pending
 * timer, then records a ViewScriptMemento inside a BeginCompoundDo/EndCompoundDo pair. The memento
 * holds the script's earlier text, caret and selection, chosen by script name and the selected
 * object's type.
 */
using Editors;
using Graphics.Objects;
using System;
using System.Threading;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using TextEditMementos;
using WPFHelpers;

namespace Graphics
{
    /// <summary>
    /// Interaction logic for Gview.xaml
    /// </summary>
    public partial class GView : Grid, IView
    {
        public void StartTimer(int dueTime)
        {
            // A Timer built with only a callback stays idle until Change is called, and it is kept
            // in Clock so the key handler can cancel it.
            Clock = new System.Threading.Timer(new TimerCallback(TimerProc));
            // A period of 0 makes the timer fire once; for example, dueTime 500 gives a single
            // TimerProc call after half a second.
            Clock.Change(dueTime, 0);
        }

        public void ScriptViewUpdate(int SelectionStart, int SelectionLength)
        {

            if (ScriptView is not null)
            {
                // CanValidade stays false while focus and selection change and is set back to true
                // afterwards.
                ScriptView.CanValidade = false;
                Focus();
                ScriptView.FocusScript();

                // With no selected text editor, only the focus moves and no range is selected.
                if (ScriptView.SelectedTextEditor is not null)
                {
                    ScriptView.SelectedTextEditor.Select(SelectionStart, SelectionLength);
                }
                ScriptView.CanValidade = true;
            }


        }

        /// <summary>
        /// This runs on a thread-pool thread, so the selection work is posted to the Dispatcher
        /// rather than run here. Clearing Clock tells the key handler that no timer is pending.
        /// </summary>
        private void TimerProc(object state)
        {
            // The state object is the Timer object.
            Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(HandleScriptSelection));
            Clock = null;

        }

        private void ScriptView_KeyPressedEvent(string name, KeyEventArgs e)
        {
            // Keystrokes replayed by an undo or redo are not recorded again, so the history is not
            // changed while it is being walked.
            if (!m_oUndoRedoHistory.InUndoRedo)
            {
                // A timer that has not fired yet is disposed, so the delayed selection handling
                // does not start once typing has begun.
                if (Clock != null)
                {
                    Clock.Dispose();
                    Clock = null;
                }

                // The bracket is opened for every key, and EndCompoundDo at the end closes it even
                // when no memento was recorded.
                BeginCompoundDo();

                bool editKey;

                // Space, Enter, Delete and Backspace change the text, so they count as edit keys.
                if (e.Key == Key.Space ||
                    e.Key == Key.Enter ||
                    e.Key == Key.Delete ||
                    e.Key == Key.Back)
                {
                    editKey = true;
                }
                else if (Keyboard.Modifiers == ModifierKeys.Control)
                {
                    // Modifiers is compared with ==, so Ctrl+X and Ctrl+V count only with Control
                    // alone; Ctrl+Shift+V does not.
                    editKey = e.Key == Key.X || e.Key == Key.V;
                }
                else
                {
                    editKey = false;
                }


                // A single ungrouped object gives its index in m_oGraphicsArray. For example, an
                // object at index 3 gives level 3. A grouped object or any other selection count
                // gives 1.
                int level = m_oSelectedObjects.Count == 1
                    ? (m_oSelectedObjects[0].ParentGroup != null ? 1 : m_oGraphicsArray.IndexOf(m_oSelectedObjects[0]))
                    : 1;

                // The view's own scripts are matched by name suffix. They are recorded on an edit
                // key, or on a key whose character is not a space while the script is still empty,
                // so the first typed character of a new script can be undone.
                if (name.EndsWith("OnOpen") &&
                    (editKey ||
                     (string.IsNullOrEmpty(((GView)ScriptView.CurrentSelection).m_oViewElement.OnOpen.Code) &&
                      WPFHelper.GetCharFromKey(e.Key) != ' ')))
                {
                    // The saved text is m_sPreviousText when set, otherwise the script's current
                    // code, together with the caret position and selection to restore.
                    m_oUndoRedoHistory.Do(new ViewScriptMemento(level, "OnOpen", m_sPreviousText == null ? ((GView)ScriptView.CurrentSelection).m_oViewElement.OnOpen.Code : m_sPreviousText,
                        ScriptView.CaretPos, ScriptView.SelectionStart, ScriptView.SelectionLength));
                }
                else if (name.EndsWith("OnWhile") &&
                         (editKey ||
                          (string.IsNullOrEmpty(((GView)ScriptView.CurrentSelection).m_oViewElement.OnWhile.Code) &&
                           WPFHelper.GetCharFromKey(e.Key) != ' ')))
                {
                    m_oUndoRedoHistory.Do(new ViewScriptMemento(level, "OnWhile", m_sPreviousText == null ? ((GView)ScriptView.CurrentSelection).m_oViewElement.OnWhile.Code : m_sPreviousText,
                        ScriptView.CaretPos, ScriptView.SelectionStart, ScriptView.SelectionLength));
                }
                else if (name.EndsWith("OnClose") &&
                         (editKey ||
                          (string.IsNullOrEmpty(((GView)ScriptView.CurrentSelection).m_oViewElement.OnClose.Code) &&
                           WPFHelper.GetCharFromKey(e.Key) != ' ')))
                {
                    m_oUndoRedoHistory.Do(new ViewScriptMemento(level, "OnClose", m_sPreviousText == null ? ((GView)ScriptView.CurrentSelection).m_oViewElement.OnClose.Code : m_sPreviousText,
                        ScriptView.CaretPos, ScriptView.SelectionStart, ScriptView.SelectionLength));
                }
                else if (editKey)
                {
                    // Object scripts are recorded only on edit keys; ordinary characters typed
                    // into them add no memento.
                    if (ScriptView.CurrentSelection is AbstractGObjectWithAction)
                    {
                        if (name.EndsWith("MouseUp"))
                        {
                            m_oUndoRedoHistory.Do(new ViewScriptMemento(level, "MouseUp", m_sPreviousText == null ? ((AbstractGObjectWithAction)ScriptView.CurrentSelection).MouseUp.Code : m_sPreviousText,
                                ScriptView.CaretPos, ScriptView.SelectionStart, ScriptView.SelectionLength));
                        }
                        else if (name.EndsWith("MouseDown"))
                        {
                            m_oUndoRedoHistory.Do(new ViewScriptMemento(level, "MouseDown", m_sPreviousText == null ? ((AbstractGObjectWithAction)ScriptView.CurrentSelection).MouseDown.Code : m_sPreviousText,
                                ScriptView.CaretPos, ScriptView.SelectionStart, ScriptView.SelectionLength));
                        }
                        else if (name.EndsWith("MouseWhile"))
                        {
                            m_oUndoRedoHistory.Do(new ViewScriptMemento(level, "MouseWhile", m_sPreviousText == null ? ((AbstractGObjectWithAction)ScriptView.CurrentSelection).MouseWhile.Code : m_sPreviousText,
                                ScriptView.CaretPos, ScriptView.SelectionStart, ScriptView.SelectionLength));
                        }
                        else if (name.EndsWith("MouseRightUp"))
                        {
                            m_oUndoRedoHistory.Do(new ViewScriptMemento(level, "MouseRightUp", m_sPreviousText == null ? ((AbstractGObjectWithAction)ScriptView.CurrentSelection).MouseRightUp.Code : m_sPreviousText,
                                ScriptView.CaretPos, ScriptView.SelectionStart, ScriptView.SelectionLength));
                        }
                        else if (name.EndsWith("MouseRightDown"))
                        {
                            m_oUndoRedoHistory.Do(new ViewScriptMemento(level, "MouseRightDown", m_sPreviousText == null ? ((AbstractGObjectWithAction)ScriptView.CurrentSelection).MouseRightDown.Code : m_sPreviousText,
                                ScriptView.CaretPos, ScriptView.SelectionStart, ScriptView.SelectionLength));
                        }
                        else if (name.EndsWith("MouseDoubleClick"))
                        {
                            m_oUndoRedoHistory.Do(new ViewScriptMemento(level, "MouseDoubleClick", m_sPreviousText == null ? ((AbstractGObjectWithAction)ScriptView.CurrentSelection).MouseDoubleClick.Code : m_sPreviousText,
                                ScriptView.CaretPos, ScriptView.SelectionStart, ScriptView.SelectionLength));
                        }
                    }
                    else if (name.EndsWith("SelectionChanged") &&
                             ScriptView.CurrentSelection is GComboBox)
                    {
                        // The combo box and list box cases store the same script name but read the
                        // code from different types, so the type test chooses the cast.
                        m_oUndoRedoHistory.Do(new ViewScriptMemento(level, "SelectionChanged", m_sPreviousText == null ? ((GComboBox)ScriptView.CurrentSelection).SelectionChanged.Code : m_sPreviousText,
                            ScriptView.CaretPos, ScriptView.SelectionStart, ScriptView.SelectionLength));

                    }
                    else if (name.EndsWith("SelectionChanged") &&
                             ScriptView.CurrentSelection is GListBox)
                    {
                        m_oUndoRedoHistory.Do(new ViewScriptMemento(level, "SelectionChanged", m_sPreviousText == null ? ((GListBox)ScriptView.CurrentSelection).SelectionChanged.Code : m_sPreviousText,
                            ScriptView.CaretPos, ScriptView.SelectionStart, ScriptView.SelectionLength));
                    }
                }
                // This closes the compound step opened above, so any memento from this key forms
                // one undo unit.
                EndCompoundDo();
            }
        }
    }
}
