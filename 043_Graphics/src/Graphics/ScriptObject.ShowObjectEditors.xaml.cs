/*
 * Shows the per-event script editors for a selected graphic object and decides which editor gets
 * keyboard focus. ShowObjectEditors restores the last used tab, makes the six mouse event tabs
 * visible with automatic width, adds the selection-change tab only for combo and list boxes, then
 * calls InitializeFocusedTextArea when asked to move focus into the script.
 * InitializeFocusedTextArea focuses the editor of whichever mouse tab is selected, or else falls
 * back to the mouse-up editor. When an editor is not yet loaded, its focus waits for the editor's
 * Loaded event. The flags CanFireSelectionChanged and CanChangeSelectedLogics are held false only
 * while these programmatic changes run.
 */
using Graphics.Objects;
using ICSharpCode.AvalonEdit;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using WPFHelpers;

namespace Graphics
{
    /// <summary>
    /// ScriptObject.xaml 的交互逻辑
    /// </summary>
    public partial class ScriptObject : UserControl, ITextEditor, INotifyPropertyChanged, IDisposable
    {
        #region 通用脚本管理

        public void InitializeFocusedTextArea()
        {
            // Stays true only when none of the five checked tabs is selected; the selection-change
            // tab is not among them, so with it selected the mouse-up editor is the fallback.
            bool focusMouseUp = true;

            if (this.tabItemOBJ_MouseDown.IsSelected)
            {
                if (this.textBoxtabItemOBJ_MouseDown.IsLoaded)
                {
                    this.textBoxtabItemOBJ_MouseDown.Focus();
                }
                else
                {
                    // An editor that is not loaded cannot take focus yet, so focusing waits for
                    // its Loaded event instead.
                    this.textBoxtabItemOBJ_MouseDown.Loaded += textBoxtabItemOBJ_MouseDown_Loaded;
                }
                focusMouseUp = false;
            }
            if (this.tabItemOBJ_MouseWhile.IsSelected)
            {
                if (this.textBoxtabItemOBJ_MouseWhile.IsLoaded)
                {
                    this.textBoxtabItemOBJ_MouseWhile.Focus();
                }
                else
                {
                    this.textBoxtabItemOBJ_MouseWhile.Loaded += textBoxtabItemOBJ_MouseWhile_Loaded;
                }
                focusMouseUp = false;
            }
            if (this.tabItemOBJ_MouseRightUp.IsSelected)
            {
                if (this.textBoxtabItemOBJ_MouseRightUp.IsLoaded)
                {
                    this.textBoxtabItemOBJ_MouseRightUp.Focus();
                }
                else
                {
                    this.textBoxtabItemOBJ_MouseRightUp.Loaded += textBoxtabItemOBJ_MouseRightUp_Loaded;
                }
                focusMouseUp = false;
            }
            if (this.tabItemOBJ_MouseRightDown.IsSelected)
            {
                if (this.textBoxtabItemOBJ_MouseRightDown.IsLoaded)
                {
                    this.textBoxtabItemOBJ_MouseRightDown.Focus();
                }
                else
                {
                    this.textBoxtabItemOBJ_MouseRightDown.Loaded += textBoxtabItemOBJ_MouseRightDown_Loaded;
                }
                focusMouseUp = false;
            }
            if (this.tabItemOBJ_MouseDblClick.IsSelected)
            {
                if (this.textBoxtabItemOBJ_MouseDoubleClick.IsLoaded)
                {
                    this.textBoxtabItemOBJ_MouseDoubleClick.Focus();
                }
                else
                {
                    this.textBoxtabItemOBJ_MouseDoubleClick.Loaded += textBoxtabItemOBJ_MouseDoubleClick_Loaded;
                }
                focusMouseUp = false;
            }

            GView gView = WPFHelper.GetVisualParent<GView>(this);
            // Any selected mouse tab other than mouse-up ends here, so the checks after this only
            // gate the mouse-up fallback, which is skipped in design mode or while highlighting is
            // active.
            if (!focusMouseUp) return;
            if (gView.IsDesignChecked()) return;
            if (isHighLighting) return;

            //加载状态不一致时，采用WPF的事件监听模式，解决获取焦点不到位的问题。
            if (this.textBoxtabItemOBJ_MouseUp.IsLoaded)
            {
                this.textBoxtabItemOBJ_MouseUp.Focus();
            }
            else
            {
                // Removing before adding keeps at most one pending handler when this runs again
                // before the editor has loaded.
                this.textBoxtabItemOBJ_MouseUp.Loaded -= textBoxtabItemOBJ_MouseUp_Loaded;
                this.textBoxtabItemOBJ_MouseUp.Loaded += textBoxtabItemOBJ_MouseUp_Loaded;
            }
        }

        private void ShowObjectEditors(IGraphicObject graphicObject, bool isSelect)
        {
            // The flag is false only across the programmatic tab switches below, then set back to
            // true.
            CanFireSelectionChanged = false;
            if (this.tabControl1.SelectedItem != LastObjTabItem)
            {
                this.tabControl1.SelectedItem = LastObjTabItem;
            }
            // Tests the currentObject field, not the graphicObject argument: a restored
            // selection-change tab falls back to the mouse-up tab unless that object is a combo or
            // list box.
            if (this.tabControl1.SelectedItem == this.tabItemOBJ_SelectionChanged
                && !(currentObject is GComboBox) && !(currentObject is GListBox))
            {
                this.tabControl1.SelectedItem = this.tabItemOBJ_MouseUp;
            }
            CanFireSelectionChanged = true;

            this.textBoxtabItemOBJ_MouseDoubleClick.Visibility = Visibility.Visible;
            this.tabItemOBJ_MouseDblClick.Visibility = Visibility.Visible;
            // A NaN width sizes the tab automatically; the same visible-and-auto reset repeats for
            // each mouse event tab and its editor.
            this.tabItemOBJ_MouseDblClick.Width = double.NaN;
            this.textBoxtabItemOBJ_MouseDown.Visibility = Visibility.Visible;
            this.tabItemOBJ_MouseDown.Visibility = Visibility.Visible;
            this.tabItemOBJ_MouseDown.Width = double.NaN;
            this.textBoxtabItemOBJ_MouseRightDown.Visibility = Visibility.Visible;
            this.tabItemOBJ_MouseRightDown.Visibility = Visibility.Visible;
            this.tabItemOBJ_MouseRightDown.Width = double.NaN;
            this.textBoxtabItemOBJ_MouseRightUp.Visibility = Visibility.Visible;
            this.tabItemOBJ_MouseRightUp.Visibility = Visibility.Visible;
            this.tabItemOBJ_MouseRightUp.Width = double.NaN;
            this.textBoxtabItemOBJ_MouseUp.Visibility = Visibility.Visible;
            this.tabItemOBJ_MouseUp.Visibility = Visibility.Visible;
            this.tabItemOBJ_MouseUp.Width = double.NaN;
            this.textBoxtabItemOBJ_MouseWhile.Visibility = Visibility.Visible;
            this.tabItemOBJ_MouseWhile.Visibility = Visibility.Visible;
            this.tabItemOBJ_MouseWhile.Width = double.NaN;

            //只有下拉列表对象才显示选择代码。
            if (graphicObject is GComboBox || graphicObject is GListBox)
            {
                this.textBoxtabItemOBJ_SelectionChanged.Visibility = Visibility.Visible;
                this.tabItemOBJ_SelectionChanged.Visibility = Visibility.Visible;
                this.tabItemOBJ_SelectionChanged.Width = double.NaN;
                this.textBoxtabItemOBJ_SelectionChanged.BorderBrush = Brushes.Green;
            }

            // Focus is moved only when the object is being selected and ChangeFocusToScript is
            // set; CanChangeSelectedLogics stays false just around that call.
            CanChangeSelectedLogics = false;
            if (isSelect && ChangeFocusToScript)
            {
                InitializeFocusedTextArea();
            }
            CanChangeSelectedLogics = true;

            UpdateEventLabel(this.textBoxtabItemOBJ_MouseUp, true);

            // PreviewLostKeyboardFocus is raised before focus leaves, so OnEditorFocusChanged runs
            // for each of the seven editors while it still holds focus.
            this.textBoxtabItemOBJ_MouseUp.PreviewLostKeyboardFocus += OnEditorFocusChanged;
            this.textBoxtabItemOBJ_MouseDown.PreviewLostKeyboardFocus += OnEditorFocusChanged;
            this.textBoxtabItemOBJ_MouseRightDown.PreviewLostKeyboardFocus += OnEditorFocusChanged;
            this.textBoxtabItemOBJ_MouseRightUp.PreviewLostKeyboardFocus += OnEditorFocusChanged;
            this.textBoxtabItemOBJ_MouseWhile.PreviewLostKeyboardFocus += OnEditorFocusChanged;
            this.textBoxtabItemOBJ_MouseDoubleClick.PreviewLostKeyboardFocus += OnEditorFocusChanged;
            this.textBoxtabItemOBJ_SelectionChanged.PreviewLostKeyboardFocus += OnEditorFocusChanged;
        }

        #endregion
    }
}
