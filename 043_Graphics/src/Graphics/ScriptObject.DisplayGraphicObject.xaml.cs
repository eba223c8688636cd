/*
 * Shows a selected graphic object's event scripts in the editor's object tabs and keeps them in
 * sync with that object. DisplayGraphicObject hides whichever tab set is open and records the
 * object as currentObject. It stops early for objects without actions, item containers and view
 * elements. Otherwise it copies each mouse event's code into its text box, tags each tab with that
 * event's logic object, resets the borders, registers change handlers and refreshes the tab
 * markers. Combo and list boxes also fill a selection-changed tab. UpdateSave reloads the scripts
 * of the current selection and updates the marker of the selected tab.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Markup;
using Graphics.Objects;
using ICSharpCode.AvalonEdit;
using Kernel;
using System.Linq;
using WPFHelpers;

namespace Graphics
{
	/// <summary>
	/// Editor for script
	/// </summary>
	public partial class ScriptObject : UserControl, ITextEditor
	{
        /// <summary>
        /// Display script and enable editing
        /// </summary>
        /// <param name="oGraphicObject">Object from which scripts will be displayed</param>
        public void DisplayGraphicObject(IGraphicObject oGraphicObject, bool setFocus=true)
        {
            AbstractGObjectWithAction oGraphicObjectWithAction = null;

            // The flag holds setFocus only while this call runs; it is set back to true at the end
            // of the method.
            focusRequested = setFocus;

			AbstractGObject ao = oGraphicObject as AbstractGObject;
            // Showing the same object again does nothing unless isCaretMoving is set. In that case
            // the tabs are refilled and the MouseUp tab is selected.
            if (!isCaretMoving && currentObject == oGraphicObject)
                return;

			// If the OnOpen script tab is visible, the script tabs are hidden; otherwise the
			// object tabs are hidden.
			if (tabItemSCR_OnOpen.Visibility == Visibility.Visible)
				HideScriptTabs();
			else
				HideObjectTabs();

            // currentObject is set before the early returns below, so a later call with the same
            // object stops at the check above.
            currentObject = oGraphicObject;

            // These returns skip the flag reset at the end of the method, so isCaretMoving and
            // focusRequested keep their current values.
            if (currentObject is AbstractGObjectWithoutAction ||
                currentObject is AbstractObjectWithItems)
            {
                ResetTabMarkers();
                return;
            }

            if (oGraphicObject is GViewElement)
                return;

            oGraphicObjectWithAction = ao as AbstractGObjectWithAction;

            if (oGraphicObjectWithAction != null)
            {
				GButton button = oGraphicObjectWithAction as GButton;
				// A button whose ButtonType selection is not index 0 gets no script editors, and
				// its object tabs stay hidden.
				if (button != null && button.ButtonAction != null &&
					button.ButtonAction.ButtonType.SelectedIndex != 0)
				{
					HideObjectTabs();
				}
				else
				{
                ShowObjectEditors(oGraphicObjectWithAction, setFocus);

                // Text is assigned only when it differs, so a script that has not changed leaves
                // the editor's text untouched.
                if (textBoxtabItemOBJ_MouseDoubleClick.Text != oGraphicObjectWithAction.MouseDoubleClick.Code)
                    textBoxtabItemOBJ_MouseDoubleClick.Text = oGraphicObjectWithAction.MouseDoubleClick.Code;
                // The tab's Tag carries the logic object whose code its text box shows.
                this.tabItemOBJ_MouseDblClick.Tag = oGraphicObjectWithAction.MouseDoubleClick;

                if (textBoxtabItemOBJ_MouseDown.Text != oGraphicObjectWithAction.MouseDown.Code)
                    textBoxtabItemOBJ_MouseDown.Text = oGraphicObjectWithAction.MouseDown.Code;
                this.tabItemOBJ_MouseDown.Tag = oGraphicObjectWithAction.MouseDown;

                if (textBoxtabItemOBJ_MouseRightDown.Text != oGraphicObjectWithAction.MouseRightDown.Code)
                    textBoxtabItemOBJ_MouseRightDown.Text = oGraphicObjectWithAction.MouseRightDown.Code;
                this.tabItemOBJ_MouseRightDown.Tag = oGraphicObjectWithAction.MouseRightDown;

                if (textBoxtabItemOBJ_MouseRightUp.Text != oGraphicObjectWithAction.MouseRightUp.Code)
                    textBoxtabItemOBJ_MouseRightUp.Text = oGraphicObjectWithAction.MouseRightUp.Code;
                this.tabItemOBJ_MouseRightUp.Tag = oGraphicObjectWithAction.MouseRightUp;

                if (textBoxtabItemOBJ_MouseUp.Text != oGraphicObjectWithAction.MouseUp.Code)
                    textBoxtabItemOBJ_MouseUp.Text = oGraphicObjectWithAction.MouseUp.Code;
                this.tabItemOBJ_MouseUp.Tag = oGraphicObjectWithAction.MouseUp;

                if (textBoxtabItemOBJ_MouseWhile.Text != oGraphicObjectWithAction.MouseWhile.Code)
                    textBoxtabItemOBJ_MouseWhile.Text = oGraphicObjectWithAction.MouseWhile.Code;
                this.tabItemOBJ_MouseWhile.Tag = oGraphicObjectWithAction.MouseWhile;

                GComboBox comboBox = oGraphicObjectWithAction as GComboBox;
                if (comboBox != null)
                {
                    // Unlike the mouse events, this text is assigned without comparing it first. A
                    // control that is neither a combo box nor a list box leaves this tab's text
                    // and Tag unchanged.
                    textBoxtabItemOBJ_SelectionChanged.Text = comboBox.SelectionChanged.Code;
                    this.tabItemOBJ_SelectionChanged.Tag = comboBox.SelectionChanged;
                }

                GListBox listBox = oGraphicObjectWithAction as GListBox;
                if (listBox != null)
                {
                    textBoxtabItemOBJ_SelectionChanged.Text = listBox.SelectionChanged.Code;
                    this.tabItemOBJ_SelectionChanged.Tag = listBox.SelectionChanged;
                }

                // Every border is reset to the "ScriptOkStyle" brush. If that resource is missing,
                // TryFindResource returns null and the cast gives a null brush.
                textBoxtabItemOBJ_MouseWhile.BorderBrush = (Brush)Application.Current.TryFindResource("ScriptOkStyle");
                textBoxtabItemOBJ_MouseWhile.BorderThickness = new Thickness(1d);

                textBoxtabItemOBJ_MouseUp.BorderBrush = (Brush)Application.Current.TryFindResource("ScriptOkStyle");
                textBoxtabItemOBJ_MouseUp.BorderThickness = new Thickness(1d);

                textBoxtabItemOBJ_MouseRightUp.BorderBrush = (Brush)Application.Current.TryFindResource("ScriptOkStyle");
                textBoxtabItemOBJ_MouseRightUp.BorderThickness = new Thickness(1d);

                textBoxtabItemOBJ_MouseRightDown.BorderBrush = (Brush)Application.Current.TryFindResource("ScriptOkStyle");
                textBoxtabItemOBJ_MouseRightDown.BorderThickness = new Thickness(1d);

                textBoxtabItemOBJ_MouseDown.BorderBrush = (Brush)Application.Current.TryFindResource("ScriptOkStyle");
                textBoxtabItemOBJ_MouseDown.BorderThickness = new Thickness(1d);

                textBoxtabItemOBJ_MouseDoubleClick.BorderBrush = (Brush)Application.Current.TryFindResource("ScriptOkStyle");
                textBoxtabItemOBJ_MouseDoubleClick.BorderThickness = new Thickness(1d);

                // Only combo and list boxes have a SelectionChanged script, so only that tab's
                // border is reset for them.
                if (oGraphicObjectWithAction is GComboBox || oGraphicObjectWithAction is GListBox)
                {
                    textBoxtabItemOBJ_SelectionChanged.BorderBrush = (Brush)Application.Current.TryFindResource("ScriptOkStyle");
                    textBoxtabItemOBJ_SelectionChanged.BorderThickness = new Thickness(1d);
                }

                // Each handler is tied to one event's logic, so a change to that logic is routed
                // to the handler for its own tab.
                oGraphicObjectWithAction.MouseDoubleClick.RegisterOnPropertyChanged(new PropertyChangedEventHandler(OnMouseDoubleClickLogicChanged));
                oGraphicObjectWithAction.MouseDown.RegisterOnPropertyChanged(new PropertyChangedEventHandler(OnMouseDownLogicChanged));
                oGraphicObjectWithAction.MouseRightDown.RegisterOnPropertyChanged(new PropertyChangedEventHandler(OnMouseRightDownLogicChanged));
                oGraphicObjectWithAction.MouseRightUp.RegisterOnPropertyChanged(new PropertyChangedEventHandler(OnMouseRightUpLogicChanged));
                oGraphicObjectWithAction.MouseUp.RegisterOnPropertyChanged(new PropertyChangedEventHandler(MouseUp_PropertyChanged));
                oGraphicObjectWithAction.MouseWhile.RegisterOnPropertyChanged(new PropertyChangedEventHandler(MouseWhile_PropertyChanged));

                if (oGraphicObjectWithAction is GComboBox)
                    ((GComboBox)oGraphicObjectWithAction).SelectionChanged.RegisterOnPropertyChanged(new PropertyChangedEventHandler(OnSelectionChangedLogicChanged));
                if (oGraphicObjectWithAction is GListBox)
                    ((GListBox)oGraphicObjectWithAction).SelectionChanged.RegisterOnPropertyChanged(new PropertyChangedEventHandler(OnSelectionChangedLogicChanged));

                RefreshTabMarkers();

                // When the display was triggered by caret movement, the MouseUp tab is brought to
                // the front.
                if (isCaretMoving)
                    tabItemOBJ_MouseUp.IsSelected = true;
				}
            }

            focusRequested = true;
            isCaretMoving = false;
		}

        private void OnPreviewMouseButton(object sender, MouseButtonEventArgs e)
        {
        }

        private void OnDragActivated(object sender, DragEventArgs e)
        {
            // Records that a drag has entered the control.
            dragActive = true;
        }

        ///<summary>
        /// Reload the scripts of the current selection and update the marker of the selected tab
        /// </summary>
        public void UpdateSave(object sender)
        {
                // IGraphicObject is tested before GView. A selection that is neither leaves the
                // scripts as they are.
                if (CurrentSelection is IGraphicObject)
                    ReloadScripts((IGraphicObject)CurrentSelection, null);
                else if (CurrentSelection is GView)
                    ReloadScripts(null, (GView)CurrentSelection);
                // The cast gives null when the selected item is not a TabItem, and that null is
                // passed on to UpdateTabMarker.
                if (CurrentSelection is AbstractGObjectWithAction)
                    UpdateTabMarker(tabControl1.SelectedItem as TabItem);
        }
	}
}
