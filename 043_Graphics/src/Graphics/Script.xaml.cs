/*
 * Switches a script-editing control between a view's open, run and close script editors and the
 * editors for an object's mouse and selection events, by showing or collapsing pairs of tab item
 * and text editor. DisplayViewObject first collapses the object tabs if they are showing, then
 * shows or hides the view-script tabs and loads the view's three scripts. Each hide method saves
 * the selected tab before collapsing its tabs, and UpdateScriptTabs later reads the saved
 * LastGrapTabItem back. Visible editors carry OnEditorFocusChanged on PreviewLostKeyboardFocus,
 * and each hide removes it.
 */
using ICSharpCode.AvalonEdit;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using WPFHelpers;
namespace Graphics
{
    /// <summary>
    /// Interaction logic for Script.xaml
    /// </summary>
    public partial class ScriptObject : System.Windows.Controls.UserControl, System.ComponentModel.INotifyPropertyChanged, ITextEditor
    {
        #region normal Script
        /// <summary>
        /// Shows the open, run and close scripts of the picked view, stores each script object in
        /// its tab's Tag and subscribes to that script's changes. A null view clears currentObject
        /// and returns before any script is shown.
        /// </summary>
        public void DisplayViewObject(GView oView)
        {
            // Picking the view already shown does nothing, so editor text, borders and
            // subscriptions stay as they are; a repeated null also returns here.
            if (currentObject == oView)
            {
                return;
            }
            currentObject = oView;

            // The MouseUp object tab stands for the whole set: if it is visible, all seven object
            // editors are collapsed.
            if (tabItemOBJ_MouseUp.Visibility == Visibility.Visible)
            {
                HideObjectTabs();
            }
            // A view whose document is a user object gets the three view-script tabs collapsed;
            // any other view, including null, gets them shown.
            if (oView != null && oView.Document != null && ((GDocument)oView.Document).IsUserObject)
            {
                HideScriptTabs();
            }
            else
            {
                UpdateScriptTabs();
            }

            // A null view still has the script tabs shown by UpdateScriptTabs, but no scripts are
            // loaded into them.
            if (oView == null)
            {
                return;
            }

            // Each tab's Tag holds the script object itself, not only its text, so the script
            // behind an editor can be found from its tab.
            textBoxtabItemSCR_OnClose.Text = oView.m_oViewElement.OnClose.Code;
            tabItemSCR_OnClose.Tag = oView.m_oViewElement.OnClose;
            textBoxtabItemSCR_OnOpen.Text = oView.m_oViewElement.OnOpen.Code;
            tabItemSCR_OnOpen.Tag = oView.m_oViewElement.OnOpen;
            textBoxtabItemSCR_OnWhile.Text = oView.m_oViewElement.OnWhile.Code;
            tabItemSCR_OnWhile.Tag = oView.m_oViewElement.OnWhile;

            // Each editor starts with a 1-pixel border in the ScriptOkStyle brush; TryFindResource
            // yields null for a missing key, leaving no brush.
            textBoxtabItemSCR_OnWhile.BorderBrush = (Brush)Application.Current.TryFindResource("ScriptOkStyle");
            textBoxtabItemSCR_OnWhile.BorderThickness = new Thickness(1);

            textBoxtabItemSCR_OnOpen.BorderBrush = (Brush)Application.Current.TryFindResource("ScriptOkStyle");
            textBoxtabItemSCR_OnOpen.BorderThickness = new Thickness(1);

            textBoxtabItemSCR_OnClose.BorderBrush = (Brush)Application.Current.TryFindResource("ScriptOkStyle");
            textBoxtabItemSCR_OnClose.BorderThickness = new Thickness(1);

            // Subscribing after the editors are filled lets property changes on the shown view's
            // scripts reach this control.
            oView.m_oViewElement.OnClose.RegisterOnPropertyChanged(OnCloseScriptLogicChanged);
            oView.m_oViewElement.OnOpen.RegisterOnPropertyChanged(OnOpenScriptLogicChanged);
            oView.m_oViewElement.OnWhile.RegisterOnPropertyChanged(OnWhileScriptLogicChanged);

            RefreshTabMarkers();
        }

        #endregion

        #region normal grid editors
        private void UpdateScriptTabs()
        {
            CanFireSelectionChanged = false;
            CanFireSelectionChanged = true;

            textBoxtabItemSCR_OnClose.Visibility = Visibility.Visible;
            tabItemSCR_OnClose.Visibility = Visibility.Visible;
            // Width NaN returns the header to automatic sizing, undoing the zero width set by
            // HideScriptTabs.
            tabItemSCR_OnClose.Width = double.NaN;
            textBoxtabItemSCR_OnOpen.Visibility = Visibility.Visible;
            tabItemSCR_OnOpen.Visibility = Visibility.Visible;
            tabItemSCR_OnOpen.Width = double.NaN;
            textBoxtabItemSCR_OnWhile.Visibility = Visibility.Visible;
            tabItemSCR_OnWhile.Visibility = Visibility.Visible;
            tabItemSCR_OnWhile.Width = double.NaN;

            // When the selected editor is not one of the three view-script editors, the tab saved
            // by HideScriptTabs is selected again; when it is one of them, or null,
            // UpdateEventLabel is called with it.
            if (SelectedTextEditor != null
                && SelectedTextEditor != textBoxtabItemSCR_OnClose
                && SelectedTextEditor != textBoxtabItemSCR_OnWhile
                && SelectedTextEditor != textBoxtabItemSCR_OnOpen)
            {
                tabControl1.SelectedItem = LastGrapTabItem;
            }
            else
            {
                UpdateEventLabel(SelectedTextEditor, true);
            }

            // The handler is removed before it is added, so it stays attached only once.
            textBoxtabItemSCR_OnClose.PreviewLostKeyboardFocus -= OnEditorFocusChanged;
            textBoxtabItemSCR_OnWhile.PreviewLostKeyboardFocus -= OnEditorFocusChanged;
            textBoxtabItemSCR_OnOpen.PreviewLostKeyboardFocus -= OnEditorFocusChanged;
            textBoxtabItemSCR_OnClose.PreviewLostKeyboardFocus += OnEditorFocusChanged;
            textBoxtabItemSCR_OnWhile.PreviewLostKeyboardFocus += OnEditorFocusChanged;
            textBoxtabItemSCR_OnOpen.PreviewLostKeyboardFocus += OnEditorFocusChanged;
        }

        private void HideScriptTabs()
        {
            // Saving the selection before hiding lets UpdateScriptTabs restore it later.
            LastGrapTabItem = tabControl1.SelectedItem as TabItem;
            // Detaching the handler keeps hidden editors from running OnEditorFocusChanged when
            // they lose keyboard focus.
            textBoxtabItemSCR_OnClose.PreviewLostKeyboardFocus -= OnEditorFocusChanged;
            textBoxtabItemSCR_OnWhile.PreviewLostKeyboardFocus -= OnEditorFocusChanged;
            textBoxtabItemSCR_OnOpen.PreviewLostKeyboardFocus -= OnEditorFocusChanged;

            // Hidden alone keeps a tab's layout space, so each header's width is also set to 0 to
            // take it out of the tab strip.
            textBoxtabItemSCR_OnClose.Visibility = Visibility.Hidden;
            tabItemSCR_OnClose.Visibility = Visibility.Hidden;
            tabItemSCR_OnClose.Width = 0;
            textBoxtabItemSCR_OnOpen.Visibility = Visibility.Hidden;
            tabItemSCR_OnOpen.Visibility = Visibility.Hidden;
            tabItemSCR_OnOpen.Width = 0;
            textBoxtabItemSCR_OnWhile.Visibility = Visibility.Hidden;
            tabItemSCR_OnWhile.Visibility = Visibility.Hidden;
            tabItemSCR_OnWhile.Width = 0;
        }
        #endregion

        #region object

        #region events 
        private void HideObjectTabs()
        {
            // The selected tab is kept in LastObjTabItem before the seven object editors lose
            // their focus handler.
            LastObjTabItem = tabControl1.SelectedItem as TabItem;

            textBoxtabItemOBJ_MouseUp.PreviewLostKeyboardFocus -= OnEditorFocusChanged;
            textBoxtabItemOBJ_MouseDown.PreviewLostKeyboardFocus -= OnEditorFocusChanged;
            textBoxtabItemOBJ_MouseRightDown.PreviewLostKeyboardFocus -= OnEditorFocusChanged;
            textBoxtabItemOBJ_MouseRightUp.PreviewLostKeyboardFocus -= OnEditorFocusChanged;
            textBoxtabItemOBJ_MouseWhile.PreviewLostKeyboardFocus -= OnEditorFocusChanged;
            textBoxtabItemOBJ_MouseDoubleClick.PreviewLostKeyboardFocus -= OnEditorFocusChanged;
            textBoxtabItemOBJ_SelectionChanged.PreviewLostKeyboardFocus -= OnEditorFocusChanged;

            // The double-click editor pairs with the tab named MouseDblClick; every pair is hidden
            // and given zero width, as with the view-script tabs.
            textBoxtabItemOBJ_MouseDoubleClick.Visibility = Visibility.Hidden;
            tabItemOBJ_MouseDblClick.Visibility = Visibility.Hidden;
            tabItemOBJ_MouseDblClick.Width = 0;
            textBoxtabItemOBJ_MouseDown.Visibility = Visibility.Hidden;
            tabItemOBJ_MouseDown.Visibility = Visibility.Hidden;
            tabItemOBJ_MouseDown.Width = 0;
            textBoxtabItemOBJ_MouseRightDown.Visibility = Visibility.Hidden;
            tabItemOBJ_MouseRightDown.Visibility = Visibility.Hidden;
            tabItemOBJ_MouseRightDown.Width = 0;
            textBoxtabItemOBJ_MouseRightUp.Visibility = Visibility.Hidden;
            tabItemOBJ_MouseRightUp.Visibility = Visibility.Hidden;
            tabItemOBJ_MouseRightUp.Width = 0;
            textBoxtabItemOBJ_MouseUp.Visibility = Visibility.Hidden;
            tabItemOBJ_MouseUp.Visibility = Visibility.Hidden;
            tabItemOBJ_MouseUp.Width = 0;
            textBoxtabItemOBJ_MouseWhile.Visibility = Visibility.Hidden;
            tabItemOBJ_MouseWhile.Visibility = Visibility.Hidden;
            tabItemOBJ_MouseWhile.Width = 0;
            textBoxtabItemOBJ_SelectionChanged.Visibility = Visibility.Hidden;
            tabItemOBJ_SelectionChanged.Visibility = Visibility.Hidden;
            tabItemOBJ_SelectionChanged.Width = 0;
        }
        #endregion
        #endregion
    }
}
