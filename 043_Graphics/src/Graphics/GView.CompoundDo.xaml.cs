/*
 * Records script edits as undo steps and wraps the recording in a compound operation.
 * MementoViaLogicDlg disposes any Clock and works out an index for the edited object. Inside a
 * BeginCompoundDo/EndCompoundDo pair, it pushes one ViewScriptMemento for the script named by
 * m_sCodeName. That memento carries m_sPreviousText when set, otherwise the script's current code,
 * plus the ScriptView caret and selection. The compound pair keeps the undo history, and the
 * common-properties editor when several items are selected, in matching scopes, with
 * CanCleanTempMemento held false between them.
 */
using System;
using System.Windows.Forms;
using TextEditMementos;
using System.Windows;
namespace Graphics
{
    using Editors;
    using Memento;
    using Objects;
    using System.Windows.Controls;
    using static Graphics.Objects.GViewSelectedItems;
    using Mementos;
    /// <summary>
    /// Logique d'interaction pour GView.xaml
    /// </summary>
    public partial class GView : Grid, IView
    {
        private void MementoViaLogicDlg(object sender)
        {
            // Nothing is recorded while the history is applying an undo or redo, so replaying a
            // script change does not push another memento.
            if (m_oUndoRedoHistory.InUndoRedo)
                return;
            if (Clock != null)
            {
                Clock.Dispose();
                Clock = null;
            }
            int i;
            // With no selection the index is fixed at 1; otherwise it is sender's position in
            // m_oGraphicsArray, and a negative result makes every object-event branch below record
            // nothing.
            if (m_oSelectedObjects.Count == 0)
                i = 1;
            else
                i = m_oGraphicsArray.IndexOf(sender);
            // The scope is opened before any branch runs and closed unconditionally at the end, so
            // it stays balanced even when no memento is pushed.
            BeginCompoundDo();
            string sType = m_sCodeName;
            if (sType == "OnOpen")
            {
                // The three view-level events cast sender to GView and skip the i >= 0 test, so
                // they record even when sender's index is negative.
                m_oUndoRedoHistory.Do(new TextEditMementos.ViewScriptMemento(i, m_sCodeName, m_sPreviousText ?? ((GView)sender).m_oViewElement.OnOpen.Code, ScriptView.CaretPos, ScriptView.SelectionStart, ScriptView.SelectionLength));
            }
            else if (sType == "OnWhile")
            {
                m_oUndoRedoHistory.Do(new TextEditMementos.ViewScriptMemento(i, m_sCodeName, m_sPreviousText ?? ((GView)sender).m_oViewElement.OnWhile.Code, ScriptView.CaretPos, ScriptView.SelectionStart, ScriptView.SelectionLength));
            }
            else if (sType == "OnClose")
            {
                m_oUndoRedoHistory.Do(new TextEditMementos.ViewScriptMemento(i, m_sCodeName, m_sPreviousText ?? ((GView)sender).m_oViewElement.OnClose.Code, ScriptView.CaretPos, ScriptView.SelectionStart, ScriptView.SelectionLength));
            }
            else if (sType == "MouseUp")
            {
                // Mouse events read their code from sender as AbstractGObjectWithAction and record
                // only for a non-negative index.
                if (i >= 0)
                    m_oUndoRedoHistory.Do(new TextEditMementos.ViewScriptMemento(i, m_sCodeName, m_sPreviousText ?? ((AbstractGObjectWithAction)sender).MouseUp.Code, ScriptView.CaretPos, ScriptView.SelectionStart, ScriptView.SelectionLength));
            }
            else if (sType == "MouseDown")
            {
                if (i >= 0)
                    m_oUndoRedoHistory.Do(new TextEditMementos.ViewScriptMemento(i, m_sCodeName, m_sPreviousText ?? ((AbstractGObjectWithAction)sender).MouseDown.Code, ScriptView.CaretPos, ScriptView.SelectionStart, ScriptView.SelectionLength));
            }
            else if (sType == "MouseRightUp")
            {
                if (i >= 0)
                    m_oUndoRedoHistory.Do(new TextEditMementos.ViewScriptMemento(i, m_sCodeName, m_sPreviousText ?? ((AbstractGObjectWithAction)sender).MouseRightUp.Code, ScriptView.CaretPos, ScriptView.SelectionStart, ScriptView.SelectionLength));
            }
            else if (sType == "MouseRightDown")
            {
                if (i >= 0)
                    m_oUndoRedoHistory.Do(new TextEditMementos.ViewScriptMemento(i, m_sCodeName, m_sPreviousText ?? ((AbstractGObjectWithAction)sender).MouseRightDown.Code, ScriptView.CaretPos, ScriptView.SelectionStart, ScriptView.SelectionLength));
            }
            else if (sType == "MouseDoubleClick")
            {
                if (i >= 0)
                    m_oUndoRedoHistory.Do(new TextEditMementos.ViewScriptMemento(i, m_sCodeName, m_sPreviousText ?? ((AbstractGObjectWithAction)sender).MouseDoubleClick.Code, ScriptView.CaretPos, ScriptView.SelectionStart, ScriptView.SelectionLength));
            }
            else if (sType == "MouseWhile")
            {
                if (i >= 0)
                    m_oUndoRedoHistory.Do(new TextEditMementos.ViewScriptMemento(i, m_sCodeName, m_sPreviousText ?? ((AbstractGObjectWithAction)sender).MouseWhile.Code, ScriptView.CaretPos, ScriptView.SelectionStart, ScriptView.SelectionLength));
            }
            else if (sType == "SelectionChanged")
            {
                if (i >= 0)
                {
                    // Only GComboBox and GListBox senders are handled here; any other sender type
                    // records nothing for SelectionChanged.
                    if (sender as GComboBox!= null)
                        m_oUndoRedoHistory.Do(new TextEditMementos.ViewScriptMemento(i, m_sCodeName, m_sPreviousText ?? ((GComboBox)sender).SelectionChanged.Code, ScriptView.CaretPos, ScriptView.SelectionStart, ScriptView.SelectionLength));
                    else if (sender as GListBox != null)
                        m_oUndoRedoHistory.Do(new TextEditMementos.ViewScriptMemento(i, m_sCodeName, m_sPreviousText ?? ((GListBox)sender).SelectionChanged.Code, ScriptView.CaretPos, ScriptView.SelectionStart, ScriptView.SelectionLength));
                }
            }
            // Cleared after every call, whether or not a memento was pushed, so the next call
            // falls back to the current code unless it is set again.
            m_sPreviousText = null;
            EndCompoundDo();
        }
        public void BeginCompoundDo()
        {
            m_oUndoRedoHistory.BeginCompoundDo();
            // Common properties join the compound scope only when more than one item is selected.
            if (m_oCommonProperties.SelectedItems.Count > 1)
                m_oCommonProperties.BeginCompoundDo();
            m_oUndoRedoHistory.CanCleanTempMemento = false;
        }
        public void EndCompoundDo()
        {
            // Teardown runs in reverse of BeginCompoundDo: common properties first, then the flag,
            // then the history scope last.
            if (m_oCommonProperties.SelectedItems.Count > 1)
                m_oCommonProperties.EndCompoundDo();
            m_oUndoRedoHistory.CanCleanTempMemento = true;
            m_oUndoRedoHistory.EndCompoundDo();
        }
        public bool IsCompoundindDo
        {
            get
            {
                // Reports false when no undo history exists.
                if (m_oUndoRedoHistory != null)
                    return m_oUndoRedoHistory.IsCompoundindDo;
                return false;
            }
        }
    }
}
