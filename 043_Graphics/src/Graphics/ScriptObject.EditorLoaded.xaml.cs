/*
 * Keeps the script editors of this control in step with the current selection and with keyboard
 * focus. UpdateFocusForSelection shows either a graphic object or a view, then decides which
 * object and script tabs stay visible and recomputes script visibility. Focus goes into an editor
 * straight away if it has loaded, otherwise through a Loaded handler that focuses it later.
 * UpdateEventLabel writes an editor's caret line into the line label that matches that editor.
 */
namespace Graphics
{
    using System.CodeDom.Compiler;
    using System.Runtime.CompilerServices;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows;
    using System.Windows.Controls;
    using System;
    using System.Linq;
    using ICSharpCode.AvalonEdit.CodeCompletion;
    using System.ComponentModel;
    using ICSharpCode.AvalonEdit.Highlighting;
    using WPFHelpers;
    using ICSharpCode.AvalonEdit.Document;
    using Graphics.Objects;
    using ICSharpCode.AvalonEdit;
    using System.Windows.Markup;

    /// <summary>
    /// Interaction logic for ScriptObject.xaml
    /// </summary>
    public partial class ScriptObject : UserControl, ITextEditor, INotifyPropertyChanged, IDisposable, IComponentConnector
    {
        /// <summary>
        /// Picks the label from the editor's name, not from a lookup table, so an editor whose name
        /// suffix matches no case leaves every label unchanged; a null editor does nothing. While
        /// highlighting, the label shows "1" rather than the caret line.
        /// </summary>
        private void UpdateEventLabel(TextEditor tb, bool highLighting)
        {
            string content = null, name = null;

            if (tb == null)
                return;

            // Keeps everything after the first underscore, e.g. "textBoxtabItemSCR_OnOpen" gives
            // "OnOpen"; with no underscore IndexOf returns -1 and the whole name is kept.
            content = tb.Name.Substring(tb.Name.IndexOf('_') + 1);

            if (highLighting)
                name = "1";
            else
                name = GetCaretLineNumber(tb).ToString();

            switch (content)
            {
                case ("OnOpen"):
                    m_oTextLine_OnOpen.Text = name;
                    break;
                case ("OnClose"):
                    m_oTextLine_OnClose.Text = name;
                    break;
                case ("OnWhile"):
                    m_oTextLine_OnWhile.Text = name;
                    break;
                case ("MouseDown"):
                    m_oTextLine_MouseDown.Text = name;
                    break;
                case ("MouseUp"):
                    m_oTextLine_MouseUp.Text = name;
                    break;
                case ("MouseWhile"):
                    m_oTextLine_MouseWhile.Text = name;
                    break;
                case ("MouseRightUp"):
                    m_oTextLine_MouseRightUp.Text = name;
                    break;
                case ("MouseRightDown"):
                    m_oTextLine_MouseRightDown.Text = name;
                    break;
                case ("MouseDoubleClick"):
                    m_oTextLine_MouseDoubleClick.Text = name;
                    break;
                case ("SelectionChanged"):
                    // The label name is spelled differently from the "SelectionChanged" case it
                    // serves.
                    m_oTextLine_SelectionChenged.Text = name;
                    break;
            }
        }

        /// <summary>
        /// AvalonEdit line numbers start at 1, so a caret at offset 0 gives 1.
        /// </summary>
        private int GetCaretLineNumber(TextEditor sender)
        {
            return sender.Document.GetLineByOffset(sender.CaretOffset).LineNumber;
        }

        /// <summary>
        /// One-shot check: returns true at most once per time the pending flag is set, because it
        /// clears the flag as it reports it.
        /// </summary>
        private bool ConsumeFocusPending()
        {
            if (isFocusPending)
            {
                isFocusPending = false;

                return true;
            }

            return false;
        }

        public bool ChangeFocusToScript
        {
            get { return focusRequested; }
            set { focusRequested = value; }
        }

        /// <summary>
        /// The value of canFireSelectionChangedValue is saved before each display call and restored
        /// after, so whatever the display does to it does not outlast this method. Data that is
        /// neither kind only reaches the final visibility update.
        /// </summary>
        internal void UpdateFocusForSelection(object data, bool changeFocusToScript = false)
        {
            bool canFireSelectionChanged_Graphic = false, canFireSelectionChanged_View = false;

            if (data is IGraphicObject)
            {
                // The caller's focus choice applies only during DisplayGraphicObject; it is reset
                // to true afterwards.
                ChangeFocusToScript = changeFocusToScript;

                canFireSelectionChanged_Graphic = canFireSelectionChangedValue;

                this.DisplayGraphicObject(data as IGraphicObject, false);

                canFireSelectionChangedValue = canFireSelectionChanged_Graphic;

                ChangeFocusToScript = true;
            }
            else if (data is GView)
            {
                canFireSelectionChanged_View = canFireSelectionChangedValue;

                DisplayViewObject(data as GView);

                canFireSelectionChangedValue = canFireSelectionChanged_View;

                // With a selection both tab groups are hidden; with no selection and no graphic
                // objects the tabs are left as they were.
                if (((GView)data).SelectedObjects.Count == 0)
                {
                    if (((GView)data).GraphicObjects.Count > 0)
                    {
                        this.HideObjectTabs();

                        // The view's Document is cast to GDocument, so any other document type
                        // would throw here.
                        if ((((GView)data).Document != null) && (((GDocument)((GView)data).Document).IsUserObject == true))
                        {
                            this.HideScriptTabs();
                        }
                        else
                        {
                            this.UpdateScriptTabs();
                        }
                    }
                }
                else
                {
                    this.HideObjectTabs();
                    this.HideScriptTabs();
                }

                // The query is deferred, so it reflects the tab items at the time it is
                // enumerated, not at this assignment.
                filteredTabItems = from TabItem ti in this.tabControl1.Items where ti.Header.ToString().Contains("Script") select ti;
            }

            // Runs for every kind of data, after the tabs above have been changed.
            this.Visibility_Validate = this.Validate_Script_Visibility();
        }

        /// <summary>
        /// The first Loaded after a highlight only clears the flag, so highlighting does not pull
        /// focus into this editor.
        /// </summary>
        public void textBoxtabItemOBJ_MouseUp_Loaded(object sender, RoutedEventArgs e)
        {
            if (isHighLighting == true)
            {
                isHighLighting = false;
            }
            else
            {
                this.textBoxtabItemOBJ_MouseUp.Focus();
            }
        }


        /// <summary>
        /// Like the other Loaded handlers here, it focuses its editor once the editor exists in the
        /// visual tree.
        /// </summary>
        public void textBoxtabItemOBJ_MouseRightUp_Loaded(object sender, RoutedEventArgs e)
        {
            this.textBoxtabItemOBJ_MouseRightUp.Focus();
        }
        public void textBoxtabItemOBJ_MouseRightDown_Loaded(object sender, RoutedEventArgs e)
        {
            this.textBoxtabItemOBJ_MouseRightDown.Focus();
        }
        public void textBoxtabItemOBJ_MouseDown_Loaded(object sender, RoutedEventArgs e)
        {
            this.textBoxtabItemOBJ_MouseDown.Focus();
        }
        public void textBoxtabItemOBJ_MouseDoubleClick_Loaded(object sender, RoutedEventArgs e)
        {
            this.textBoxtabItemOBJ_MouseDoubleClick.Focus();
        }
        public void textBoxtabItemOBJ_MouseWhile_Loaded(object sender, RoutedEventArgs e)
        {
            this.textBoxtabItemOBJ_MouseWhile.Focus();
        }

        public void textBoxtabItemSCR_OnOpen_Loaded(object sender, RoutedEventArgs e)
        {
            this.textBoxtabItemSCR_OnOpen.Focus();
        }

        public void textBoxtabItemSCR_OnClose_Loaded(object sender, RoutedEventArgs e)
        {
            this.textBoxtabItemSCR_OnClose.Focus();
        }

        public void textBoxtabItemSCR_OnWhile_Loaded(object sender, RoutedEventArgs e)
        {
            this.textBoxtabItemSCR_OnWhile.Focus();
        }

        /// <summary>
        /// Focuses the OnClose or OnWhile editor if its tab is selected, and falls back to OnOpen
        /// otherwise. An editor that has not loaded yet cannot take focus, so a Loaded handler is
        /// attached to focus it later.
        /// </summary>
        public void InitializeGViewFocusedTextArea()
        {
            bool focusOnOpen = true;

            if (tabItemSCR_OnClose.IsSelected == true)
            {
                if (textBoxtabItemSCR_OnClose.IsLoaded)
                    textBoxtabItemSCR_OnClose.Focus();
                else
                    textBoxtabItemSCR_OnClose.Loaded += textBoxtabItemSCR_OnClose_Loaded;

                // Prevents the OnOpen fallback below from taking focus away from the selected tab.
                focusOnOpen = false;
            }
            else if (tabItemSCR_OnWhile.IsSelected == true)
            {
                if (textBoxtabItemSCR_OnWhile.IsLoaded)
                    textBoxtabItemSCR_OnWhile.Focus();
                else
                    textBoxtabItemSCR_OnWhile.Loaded += textBoxtabItemSCR_OnWhile_Loaded;

                focusOnOpen = false;
            }

            if (focusOnOpen)
            {
                if (textBoxtabItemSCR_OnOpen.IsLoaded)
                    textBoxtabItemSCR_OnOpen.Focus();
                else
                    textBoxtabItemSCR_OnOpen.Loaded += textBoxtabItemSCR_OnOpen_Loaded;
            }
        }
    }
}
