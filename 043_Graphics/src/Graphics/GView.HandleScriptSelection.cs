/*
 * Turns an edit of a named event script into an undo-history entry. The script is picked by
 * m_sCodeName, and its prior text comes from m_sPreviousText or, when that is null, from the
 * selected element's stored script. The record is wrapped in a compound step, after which
 * m_sPreviousText is cleared so the next edit starts from the stored code.
 */
namespace Graphics
{
    using System;
    using System.ComponentModel;
    using System.Windows.Controls;
    using Editors;
    using Graphics.Objects;
    using TextEditMementos;

    public partial class GView : Grid, IView, ISelectable, IDisposable, INotifyPropertyChanged
    {
        #region Entity: IView
        /// <summary>
        /// Records the edited event script of the current selection in the undo history.
        /// </summary>
        private void HandleScriptSelection()
        {
            // With exactly one selected object this is its position in m_oGraphicsArray, or -1 if
            // it is absent; with zero or several selected it is 1.
            var index = m_oSelectedObjects.Count == 1 ? m_oGraphicsArray.IndexOf(m_oSelectedObjects[0]) : 1;

            // The original code is passed as a delegate, so it is read only when m_sPreviousText
            // is null. The memento keeps that text with the caret and selection, and the view is
            // then refreshed with the same selection.
            void RecordScriptChange(Func<string> originalCode)
            {
                m_oUndoRedoHistory.Do(new ViewScriptMemento(
                    index, m_sCodeName,
                    m_sPreviousText ?? originalCode(),
                    ScriptView.CaretPos, ScriptView.SelectionStart,
                    ScriptView.SelectionLength));
                ScriptViewUpdate(ScriptView.SelectionStart, ScriptView.SelectionLength);
            }

            // Nothing is recorded when index is negative or the selection is not an
            // AbstractGObjectWithAction.
            void RecordObjectScriptChange(Func<AbstractGObjectWithAction, string> originalCode)
            {
                if (index >= 0 && ScriptView.CurrentSelection is AbstractGObjectWithAction actionObject)
                {
                    RecordScriptChange(() => originalCode(actionObject));
                }
            }

            // Begin and end both run even when no case records anything.
            BeginCompoundDo();

            switch (m_sCodeName)
            {
                case "OnOpen":
                    // The cast to GView runs only inside the delegate, so only when no previous
                    // text is held.
                    RecordScriptChange(() => ((GView)ScriptView.CurrentSelection).m_oViewElement.OnOpen.Code);
                    break;
                case "OnClose":
                    RecordScriptChange(() => ((GView)ScriptView.CurrentSelection).m_oViewElement.OnClose.Code);
                    break;
                case "OnWhile":
                    RecordScriptChange(() => ((GView)ScriptView.CurrentSelection).m_oViewElement.OnWhile.Code);
                    break;
                case "MouseUp":
                    RecordObjectScriptChange(actionObject => actionObject.MouseUp.Code);
                    break;
                case "MouseDown":
                    RecordObjectScriptChange(actionObject => actionObject.MouseDown.Code);
                    break;
                case "MouseWhile":
                    RecordObjectScriptChange(actionObject => actionObject.MouseWhile.Code);
                    break;
                case "MouseRightUp":
                    RecordObjectScriptChange(actionObject => actionObject.MouseRightUp.Code);
                    break;
                case "MouseRightDown":
                    RecordObjectScriptChange(actionObject => actionObject.MouseRightDown.Code);
                    break;
                case "MouseDoubleClick":
                    RecordObjectScriptChange(actionObject => actionObject.MouseDoubleClick.Code);
                    break;
                case "SelectionChanged":
                    // A selection that is neither a combo box nor a list box records nothing.
                    if (index >= 0)
                    {
                        if (ScriptView.CurrentSelection is GComboBox comboBox)
                        {
                            RecordScriptChange(() => comboBox.SelectionChanged.Code);
                        }

                        if (ScriptView.CurrentSelection is GListBox listBox)
                        {
                            RecordScriptChange(() => listBox.SelectionChanged.Code);
                        }
                    }
                    break;
            }

            // This is cleared for every script name, including names that match no case.
            m_sPreviousText = null;
            EndCompoundDo();
        }
        #endregion
    }
}
