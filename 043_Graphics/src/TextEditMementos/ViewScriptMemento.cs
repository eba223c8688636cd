/*
 * Undo/redo record for one event script of a graphic object, named by component index and event
 * name, together with the script editor's caret and selection. Restore reads the event's current
 * code into a new memento. Its caret and selection come from the enclosing GView's ScriptView when
 * one exists; otherwise the stored ones are reused. Restore then writes the stored code back into
 * the same event. Each write is bracketed: CanCompile is switched off and InUndoRedo on before
 * Code is set, RestoreScriptSelection runs while both are in that state, and then both are reset.
 * GViewElement objects take OnOpen, OnWhile and OnClose; other action objects take the mouse
 * events, and combo and list boxes also take SelectionChanged.
 */
using System.Collections.Generic;
using System.Windows.Media;
using Graphics;
using Graphics.Mementos;
using Memento;
using Graphics.Objects;
using WPFHelpers;

namespace TextEditMementos
{
    class ViewScriptMemento : GraphicsMemento
    {
        #region Members

        /// <summary>
        /// oldScriptAction holds the code to write back and eventName the key matched by both
        /// switches in Restore; both are strings stored as object and cast back when used.
        /// </summary>
        object oldScriptAction;
        object eventName;
        int param;
        /// <summary>
        /// Editor caret and selection saved with the code; RestoreScriptSelection reapplies them,
        /// limited by the editor's current text length.
        /// </summary>
        int oldCaretPos;
        int oldSelectionStart;
        int oldSelectionLength;

        #endregion

        #region Constructor

        /// <summary>
        /// eventName must be one of the case labels in Restore for anything to be read or written.
        /// </summary>
        public ViewScriptMemento(int param, string eventName, string oldScriptAction, int oldCaretPos, int oldSelectionStart, int oldSelectionLength)
        {
            this.param = param;
            this.oldScriptAction = oldScriptAction;
            this.eventName = eventName;
            this.oldCaretPos = oldCaretPos;
            this.oldSelectionStart = oldSelectionStart;
            this.oldSelectionLength = oldSelectionLength;
        }

        #endregion

        #region GraphicsMemento Methods

        public override IMemento<List<object>> Restore(List<object> comps)
        {
            // param indexes comps; the entry must implement IGraphicObject or the cast throws.
            IGraphicObject comp = (IGraphicObject)comps[param];
            // Starts empty, so a name with no matching case yields a memento with empty code. For
            // example, "OnOpen" on an object that is not a GViewElement reaches the action-object
            // switch, matches nothing, and leaves "".
            var changedEventData = "";
            // GViewElement is tested first and the branch is else-if, so a GViewElement never
            // takes the mouse-event cases.
            if (comp is GViewElement)
            {
                switch (eventName as string)
                {
                    case "OnOpen":
                        changedEventData = ((GViewElement)comp).OnOpen.Code;
                        break;
                    case "OnWhile":
                        changedEventData = ((GViewElement)comp).OnWhile.Code;
                        break;
                    case "OnClose":
                        changedEventData = ((GViewElement)comp).OnClose.Code;
                        break;
                }
            }
            else if (comp is AbstractGObjectWithAction)
            {
                switch (eventName as string)
                {
                    case "MouseUp":
                        changedEventData = ((AbstractGObjectWithAction)comp).MouseUp.Code;
                        break;
                    case "MouseDown":
                        changedEventData = ((AbstractGObjectWithAction)comp).MouseDown.Code;
                        break;
                    case "MouseWhile":
                        changedEventData = ((AbstractGObjectWithAction)comp).MouseWhile.Code;
                        break;
                    case "MouseRightUp":
                        changedEventData = ((AbstractGObjectWithAction)comp).MouseRightUp.Code;
                        break;
                    case "MouseRightDown":
                        changedEventData = ((AbstractGObjectWithAction)comp).MouseRightDown.Code;
                        break;
                    case "MouseDoubleClick":
                        changedEventData = ((AbstractGObjectWithAction)comp).MouseDoubleClick.Code;
                        break;
                    // Only GComboBox and GListBox supply SelectionChanged code; any other action
                    // object leaves the value empty.
                    case "SelectionChanged":
                        if (comp is GComboBox)
                            changedEventData = ((GComboBox)comp).SelectionChanged.Code;
                        if (comp is GListBox)
                            changedEventData = ((GListBox)comp).SelectionChanged.Code;
                        break;
                }
            }
            IMemento<List<object>> memento;
            // The enclosing GView is looked up from the object's visual component. When one is
            // found, the new memento records the editor's live caret and selection, so undoing
            // this restore returns the cursor to where it is now.
            var gView = WPFHelper.GetVisualParent<GView>(comp.Component);
            // Without a view, the stored caret and selection are carried into the new memento
            // unchanged.
            if (gView != null)
                memento = new ViewScriptMemento(param, (string)eventName, changedEventData, gView.ScriptView.CaretPos, gView.ScriptView.SelectionStart, gView.ScriptView.SelectionLength);
            else
                memento = new ViewScriptMemento(param, (string)eventName, changedEventData, oldCaretPos, oldSelectionStart, oldSelectionLength);
            // This switch mirrors the reading switch, so the code written back goes to the same
            // event whose current code was just captured.
            if (comp is GViewElement)
            {
                switch (eventName as string)
                {
                    // For each event, compilation is off and InUndoRedo is on while Code changes.
                    // The selection is restored after the write, and the flags are reset in
                    // reverse order.
                    case "OnOpen":
                        ((GViewElement)comp).OnOpen.CanCompile = false;
                        ((GViewElement)comp).OnOpen.InUndoRedo = true;
                        ((GViewElement)comp).OnOpen.Code = (string)oldScriptAction;
                        // Runs after Code is written and before InUndoRedo and CanCompile are
                        // reset.
                        RestoreScriptSelection(comp);
                        ((GViewElement)comp).OnOpen.InUndoRedo = false;
                        ((GViewElement)comp).OnOpen.CanCompile = true;
                        break;
                    case "OnWhile":
                        ((GViewElement)comp).OnWhile.CanCompile = false;
                        ((GViewElement)comp).OnWhile.InUndoRedo = true;
                        ((GViewElement)comp).OnWhile.Code = (string)oldScriptAction;
                        RestoreScriptSelection(comp);
                        ((GViewElement)comp).OnWhile.InUndoRedo = false;
                        ((GViewElement)comp).OnWhile.CanCompile = true;
                        break;
                    case "OnClose":
                        ((GViewElement)comp).OnClose.CanCompile = false;
                        ((GViewElement)comp).OnClose.InUndoRedo = true;
                        ((GViewElement)comp).OnClose.Code = (string)oldScriptAction;
                        RestoreScriptSelection(comp);
                        ((GViewElement)comp).OnClose.InUndoRedo = false;
                        ((GViewElement)comp).OnClose.CanCompile = true;
                        break;
                }
            }
            else if (comp is AbstractGObjectWithAction)
            {
                // The mouse events and SelectionChanged follow the same bracketed sequence as the
                // view events above.
                switch (eventName as string)
                {
                    case "MouseUp":
                        ((AbstractGObjectWithAction)comp).MouseUp.CanCompile = false;
                        ((AbstractGObjectWithAction)comp).MouseUp.InUndoRedo = true;
                        ((AbstractGObjectWithAction)comp).MouseUp.Code = (string)oldScriptAction;
                        RestoreScriptSelection(comp);
                        ((AbstractGObjectWithAction)comp).MouseUp.InUndoRedo = false;
                        ((AbstractGObjectWithAction)comp).MouseUp.CanCompile = true;
                        break;
                    case "MouseDown":
                        ((AbstractGObjectWithAction)comp).MouseDown.CanCompile = false;
                        ((AbstractGObjectWithAction)comp).MouseDown.InUndoRedo = true;
                        ((AbstractGObjectWithAction)comp).MouseDown.Code = (string)oldScriptAction;
                        RestoreScriptSelection(comp);
                        ((AbstractGObjectWithAction)comp).MouseDown.InUndoRedo = false;
                        ((AbstractGObjectWithAction)comp).MouseDown.CanCompile = true;
                        break;
                    case "MouseWhile":
                        ((AbstractGObjectWithAction)comp).MouseWhile.CanCompile = false;
                        ((AbstractGObjectWithAction)comp).MouseWhile.InUndoRedo = true;
                        ((AbstractGObjectWithAction)comp).MouseWhile.Code = (string)oldScriptAction;
                        RestoreScriptSelection(comp);
                        ((AbstractGObjectWithAction)comp).MouseWhile.InUndoRedo = false;
                        ((AbstractGObjectWithAction)comp).MouseWhile.CanCompile = true;
                        break;
                    case "MouseRightUp":
                        ((AbstractGObjectWithAction)comp).MouseRightUp.CanCompile = false;
                        ((AbstractGObjectWithAction)comp).MouseRightUp.InUndoRedo = true;
                        ((AbstractGObjectWithAction)comp).MouseRightUp.Code = (string)oldScriptAction;
                        RestoreScriptSelection(comp);
                        ((AbstractGObjectWithAction)comp).MouseRightUp.InUndoRedo = false;
                        ((AbstractGObjectWithAction)comp).MouseRightUp.CanCompile = true;
                        break;
                    case "MouseRightDown":
                        ((AbstractGObjectWithAction)comp).MouseRightDown.CanCompile = false;
                        ((AbstractGObjectWithAction)comp).MouseRightDown.InUndoRedo = true;
                        ((AbstractGObjectWithAction)comp).MouseRightDown.Code = (string)oldScriptAction;
                        RestoreScriptSelection(comp);
                        ((AbstractGObjectWithAction)comp).MouseRightDown.InUndoRedo = false;
                        ((AbstractGObjectWithAction)comp).MouseRightDown.CanCompile = true;
                        break;
                    case "MouseDoubleClick":
                        ((AbstractGObjectWithAction)comp).MouseDoubleClick.CanCompile = false;
                        ((AbstractGObjectWithAction)comp).MouseDoubleClick.InUndoRedo = true;
                        ((AbstractGObjectWithAction)comp).MouseDoubleClick.Code = (string)oldScriptAction;
                        RestoreScriptSelection(comp);
                        ((AbstractGObjectWithAction)comp).MouseDoubleClick.InUndoRedo = false;
                        ((AbstractGObjectWithAction)comp).MouseDoubleClick.CanCompile = true;
                        break;
                    case "SelectionChanged":
                        // Two separate type tests; an action object that is neither a combo box
                        // nor a list box has nothing written for SelectionChanged.
                        if (comp is GComboBox)
                        {
                            ((GComboBox)comp).SelectionChanged.CanCompile = false;
                            ((GComboBox)comp).SelectionChanged.InUndoRedo = true;
                            ((GComboBox)comp).SelectionChanged.Code = (string)oldScriptAction;
                            RestoreScriptSelection(comp);
                            ((GComboBox)comp).SelectionChanged.InUndoRedo = false;
                            ((GComboBox)comp).SelectionChanged.CanCompile = true;
                        }
                        if (comp is GListBox)
                        {
                            ((GListBox)comp).SelectionChanged.CanCompile = false;
                            ((GListBox)comp).SelectionChanged.InUndoRedo = true;
                            ((GListBox)comp).SelectionChanged.Code = (string)oldScriptAction;
                            RestoreScriptSelection(comp);
                            ((GListBox)comp).SelectionChanged.InUndoRedo = false;
                            ((GListBox)comp).SelectionChanged.CanCompile = true;
                        }
                        break;
                }
            }
            return memento;
        }

        /// <summary>
        /// Focuses the script editor, then sets caret, selection start and selection length from
        /// the stored values, each limited by the length of the editor's current text, and finally
        /// revalidates the selected tab. Does nothing when the object is not inside a GView.
        /// </summary>
        public void RestoreScriptSelection(IGraphicObject comp)
        {
            var view = WPFHelper.GetVisualParent<GView>(comp.Component);
            if (view == null)
                return;
            view.ScriptView.FocusScript();
            // The stored caret is used only when it is strictly less than the text length;
            // otherwise the caret goes to the end. With text length 10, a stored 4 gives 4 and a
            // stored 12 gives 10.
            if (view.ScriptView.CurrentText.Length > oldCaretPos)
                view.ScriptView.CaretPos = oldCaretPos;
            else
                view.ScriptView.CaretPos = view.ScriptView.CurrentText.Length;
            // A stored start below the text length is used as is. Otherwise the start goes to the
            // end when the current start is 0 or already at or past the end, and to 0 in any other
            // case. With length 10 and stored 15, a current start of 0 gives 10 and a current
            // start of 3 gives 0.
            if (view.ScriptView.CurrentText.Length > oldSelectionStart)
                view.ScriptView.SelectionStart = oldSelectionStart;
            else if (view.ScriptView.SelectionStart == 0 || view.ScriptView.SelectionStart >= view.ScriptView.CurrentText.Length)
                view.ScriptView.SelectionStart = view.ScriptView.CurrentText.Length;
            else
                view.ScriptView.SelectionStart = 0;
            // The length check uses the caret set just above. The stored length is kept only if it
            // does not exceed the text length and the caret is not at the end. With length 10, a
            // caret of 10 forces length 0.
            if (view.ScriptView.CurrentText.Length >= oldSelectionLength && view.ScriptView.CurrentText.Length != view.ScriptView.CaretPos)
                view.ScriptView.SelectionLength = oldSelectionLength;
            else
                view.ScriptView.SelectionLength = 0;
            // Revalidation runs on the selected editor only after caret and selection are final.
            view.ScriptView.ValidateTabsScript(view.ScriptView.SelectedTextEditor, true);
        }

        #endregion
    }
}
