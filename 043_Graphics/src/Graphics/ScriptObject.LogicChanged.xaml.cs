/*
 * Moves script text between the editor's tab text boxes and the event logic objects of the object
 * being edited. save copies each tab's text into the Code of the matching logic on an action
 * object (mouse events, plus SelectionChanged for combo and list boxes) or on a view (open, while
 * and close scripts). ValidateTabsScript finds the GLogic behind an editor through its visual
 * parents, validates it, and sets the editor's border state and the tab markers. The LogicChanged
 * handlers work in the other direction: when a logic object raises a property change other than
 * HasError, they copy its Code back into the matching text box, and the object-event handlers also
 * update the tab's error state and select that tab.
 */
using Editors;
using Editors.Controls.Validation;
using ICSharpCode.AvalonEdit;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Serialization;
using WPFHelpers;

namespace Graphics
{
    public partial class ScriptObject : UserControl, ITextEditor, INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Writes the current editor text into the logic objects; if currentObject is neither an
        /// action object nor a view, nothing is written.
        /// </summary>
        public void save()
        {
            Objects.AbstractGObject gObject = currentObject as Objects.AbstractGObject;
            if (currentObject is Objects.AbstractGObjectWithAction actionObject)
            {
                actionObject.MouseDoubleClick.Code = textBoxtabItemOBJ_MouseDoubleClick.Text;
                actionObject.MouseDown.Code = textBoxtabItemOBJ_MouseDown.Text;
                actionObject.MouseRightDown.Code = textBoxtabItemOBJ_MouseRightDown.Text;
                actionObject.MouseRightUp.Code = textBoxtabItemOBJ_MouseRightUp.Text;
                actionObject.MouseUp.Code = textBoxtabItemOBJ_MouseUp.Text;
                actionObject.MouseWhile.Code = textBoxtabItemOBJ_MouseWhile.Text;
                // Only combo boxes and list boxes receive the SelectionChanged text; for other
                // action objects that tab's text is not stored.
                if (gObject is Objects.GComboBox comboBox)
                    comboBox.SelectionChanged.Code = textBoxtabItemOBJ_SelectionChanged.Text;
                if (gObject is Objects.GListBox listBox)
                    listBox.SelectionChanged.Code = textBoxtabItemOBJ_SelectionChanged.Text;
            }
            else if (currentObject is GView view)
            {
                // View scripts live on the view's m_oViewElement rather than on the view itself.
                view.m_oViewElement.OnClose.Code = textBoxtabItemSCR_OnClose.Text;
                view.m_oViewElement.OnOpen.Code = textBoxtabItemSCR_OnOpen.Text;
                view.m_oViewElement.OnWhile.Code = textBoxtabItemSCR_OnWhile.Text;
            }
        }

        /// <summary>
        /// Returns false for a null editor or when the logic reports an error after validation, and
        /// true when the editor is empty or validation succeeds.
        /// </summary>
        public bool ValidateTabsScript(TextEditor te, bool inUndoRedo = false)
        {
            if (te != null)
            {
                Border border = GetBorderForEvent(te.Name);
                if (te.Text != "")
                {
                    // Expects the editor to sit in a Border inside a Grid inside a TabItem whose
                    // Tag holds the GLogic; any other layout makes these casts throw.
                    GLogic logic = ((TabItem)((Grid)((Border)te.Parent).Parent).Parent).Tag as GLogic;
                    if (logic != null)
                    {
                        // Validation is skipped during undo or redo, so the existing HasError is
                        // used; isFocusing is passed to one validation and then cleared so it
                        // applies only once.
                        if (!inUndoRedo)
                        {
                            logic.ValidateCode(isFocusing);
                            isFocusing = false;
                        }
                        // Markers are refreshed after validation so that they reflect the new
                        // HasError value.
                        RefreshTabMarkers();
                        if (logic.HasError)
                        {
                            TagsValidationRules.ValidateBorderScript(border, false);
                            return false;
                        }
                        TagsValidationRules.ValidateBorderScript(border, true);
                        return true;
                    }
                    TagsValidationRules.ValidateBorderScript(border, false);
                    RefreshTabMarkers();
                }
                else
                {
                    // An empty script counts as valid and clears the border's error state.
                    TagsValidationRules.ValidateBorderScript(border, true);
                    RefreshTabMarkers();
                }
                return true;
            }
            return false;
        }

        private void OnOpenScriptLogicChanged(object sender, PropertyChangedEventArgs e)
        {
            // HasError notifications are ignored here, so error updates never rewrite the editor
            // text.
            if (e.PropertyName == "HasError")
                return;
            GLogic logic = sender as GLogic;
            // The text box is assigned only when it differs from the logic's code, so an editor
            // that already shows this code keeps its content.
            if (textBoxtabItemSCR_OnOpen.Text != logic.Code)
            {
                textBoxtabItemSCR_OnOpen.Text = logic.Code;
            }
        }

        private void OnWhileScriptLogicChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "HasError")
                return;
            GLogic logic = sender as GLogic;
            if (textBoxtabItemSCR_OnWhile.Text != logic.Code)
            {
                textBoxtabItemSCR_OnWhile.Text = logic.Code;
            }
        }

        private void OnCloseScriptLogicChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "HasError")
                return;
            GLogic logic = sender as GLogic;
            if (textBoxtabItemSCR_OnClose.Text != logic.Code)
            {
                textBoxtabItemSCR_OnClose.Text = logic.Code;
            }
        }

        private void OnMouseDownLogicChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "HasError")
                return;
            GLogic logic = sender as GLogic;
            if (textBoxtabItemOBJ_MouseDown.Text != logic.Code)
            {
                textBoxtabItemOBJ_MouseDown.Text = logic.Code;
            }
            // The tab's error marker is updated only when the logic can compile; otherwise the tab
            // keeps its previous error state.
            if (logic.CanCompile)
                SetTabErrorState(tabItemOBJ_MouseDown, logic.HasError);
            // Any change to this logic other than HasError brings its tab to the front.
            tabControl1.SelectedItem = tabItemOBJ_MouseDown;
        }

        private void OnMouseRightDownLogicChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "HasError")
                return;
            GLogic logic = sender as GLogic;
            if (textBoxtabItemOBJ_MouseRightDown.Text != logic.Code)
            {
                textBoxtabItemOBJ_MouseRightDown.Text = logic.Code;
            }
            if (logic.CanCompile)
                SetTabErrorState(tabItemOBJ_MouseRightDown, logic.HasError);
            tabControl1.SelectedItem = tabItemOBJ_MouseRightDown;
        }

        private void OnMouseRightUpLogicChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "HasError")
                return;
            GLogic logic = sender as GLogic;
            if (textBoxtabItemOBJ_MouseRightUp.Text != logic.Code)
            {
                textBoxtabItemOBJ_MouseRightUp.Text = logic.Code;
            }
            if (logic.CanCompile)
                SetTabErrorState(tabItemOBJ_MouseRightUp, logic.HasError);
            tabControl1.SelectedItem = tabItemOBJ_MouseRightUp;
        }

        private void OnMouseDoubleClickLogicChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "HasError")
                return;
            GLogic logic = sender as GLogic;
            if (textBoxtabItemOBJ_MouseDoubleClick.Text != logic.Code)
            {
                textBoxtabItemOBJ_MouseDoubleClick.Text = logic.Code;
            }
            if (logic.CanCompile)
                SetTabErrorState(tabItemOBJ_MouseDblClick, logic.HasError);
            tabControl1.SelectedItem = tabItemOBJ_MouseDblClick;
        }

        private void OnSelectionChangedLogicChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "HasError")
                return;
            GLogic logic = sender as GLogic;
            if (textBoxtabItemOBJ_SelectionChanged.Text != logic.Code)
            {
                textBoxtabItemOBJ_SelectionChanged.Text = logic.Code;
            }
            // Unlike the mouse handlers, this handler selects the tab but does not update its
            // error state.
            tabControl1.SelectedItem = tabItemOBJ_SelectionChanged;
        }
    }
}
