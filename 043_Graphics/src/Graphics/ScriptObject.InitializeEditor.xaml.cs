/*
 * Configures and refreshes the ScriptObject control's script editors, which are ten AvalonEdit
 * editors. ReloadScripts and InitializeViewScriptFocused push a graphic object or a view into the
 * editor tabs through DisplayGraphicObject and DisplayViewObject. ReloadScripts turns off
 * canFireSelectionChangedValue while it does so and then restores it. InitializeEditor does its
 * setup once per instance, guarded by editorInitialized: it loads the embedded highlighting
 * definition, can extend it with type names from an external numerics assembly, registers it,
 * applies it to every editor and wires the shared event handlers. Later calls to InitializeEditor
 * only recompute Visibility_Validate. The two preview handlers at the end refresh the event label
 * for whichever editor raised the event.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml;
using DynamicExpresso;
using Editors;
using Editors.Controls;
using Graphics.Objects;
using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.Editing;
using ICSharpCode.AvalonEdit.Highlighting;
using ICSharpCode.AvalonEdit.Highlighting.Xshd;
using Kernel.Helpers;

namespace Graphics
{
    public partial class ScriptObject : UserControl
    {
        #region Methods
        /// <summary>
        /// Shows either or both of a graphic object and a view in the editor tabs. The object is
        /// displayed first and the view second. Either argument may be null, and that part is then
        /// skipped.
        /// </summary>
        public void ReloadScripts(IGraphicObject obj, GView view)
        {
            _ = tabControl1.SelectedItem;
            // currentObject is cleared before anything is displayed. A call whose obj is null, or
            // is not an AbstractGObject, therefore keeps no earlier object as current here.
            currentObject = null;

            // The previous flag value is saved instead of being set back to true afterwards. If a
            // caller had already turned the flag off, it stays off when this method returns.
            bool start = canFireSelectionChangedValue;
            canFireSelectionChangedValue = false;
            if (obj != null)
            {
                // Only AbstractGObject implementations are displayed. Any other IGraphicObject is
                // ignored, though currentObject has still been cleared.
                if (obj is AbstractGObject)
                {
                    DisplayGraphicObject(obj, true);
                }
            }
            if (view != null)
            {
                DisplayViewObject(view);
            }
            // Re-enables selection-change handling only now, after both displays have filled the
            // tabs.
            canFireSelectionChangedValue = start;
        }

        /// <summary>
        /// Builds and applies the editors' syntax highlighting and hooks every editor's events,
        /// then refreshes Visibility_Validate. The heavy setup runs only on the first call.
        /// </summary>
        public void InitializeEditor(IList<object> list, IGraphicObject oSelectedObj, bool isSaving)
        {
            // Every handler below is attached with +=. Running this block a second time would
            // attach each handler again, and every event would then reach it twice, so the flag
            // limits the block to one run.
            if (!editorInitialized)
            {
                IHighlightingDefinition customHighlighting;
                using (Stream s = typeof(Editors.Dialogs.LogicDlg).Assembly.
                GetManifestResourceStream("Editors.CustomHighlighting.xshd"))
                {
                    // The highlighting definition is embedded in the assembly that holds
                    // LogicDlg (Editors). If the resource name changes, the lookup returns null and setup
                    // stops here.
                    if (s == null)
                        throw new InvalidOperationException("Could not find embedded resource");
                    using (XmlReader reader = new XmlTextReader(s))
                    {
                        // Parses the XSHD definition against the global HighlightingManager, so
                        // names the definition refers to can be resolved through that manager.
                        customHighlighting = HighlightingLoader.Load(
                            reader, HighlightingManager.Instance);
                    }
                }
                // The numerics extension is applied only when the project setting is on and the
                // DLL file exists. In every other case the editors get the embedded definition
                // unchanged.
                if (ConfigSuite.ProjectSettings.ProjectSettingsHandler.UseNumericDll)
                {
                    if (File.Exists(Paths.DotNumericsPath))
                    {
                        // Load the DLL
                        Assembly assembly = Assembly.LoadFile(Paths.DotNumericsPath);

                        // Create a new highlighting rule for the methods of the imported class
                        var rule = new HighlightingRule();
                        // Matches take the colour the XSHD defines under the name "class", so
                        // imported type names look like other class names.
                        rule.Color = customHighlighting.GetNamedColor("class");

                        // Get the methods of the assembly
                        string RegularExpression_Class_Include = "";
                        List<string> namespace_list = new List<string>();
                        foreach (Type type in assembly.GetTypes())
                        {
                            if (!namespace_list.Contains(type.Namespace))
                                namespace_list.Add(type.Namespace);

                            // Builds one alternative per type, each with word boundaries. For
                            // example, types named Matrix and Vector give "\bMatrix\b|\bVector\b|"
                            // after the loop.
                            RegularExpression_Class_Include += @"\b" + type.Name + @"\b" + "|";
                        }
                        // Drops the trailing "|" and appends "$". In the example above this gives
                        // "\bMatrix\b|\bVector\b$". If the assembly has no types, the string is
                        // empty, Length - 1 is -1, and Substring throws
                        // ArgumentOutOfRangeException.
                        RegularExpression_Class_Include = RegularExpression_Class_Include.Substring(0, RegularExpression_Class_Include.Length - 1) + "$";
                        // The Regex is built without options, so matching is case-sensitive.
                        rule.Regex = new System.Text.RegularExpressions.Regex(RegularExpression_Class_Include);
                        // The rule is added to the in-memory definition only. It exists for as
                        // long as this loaded definition does and is rebuilt each time this block
                        // runs.
                        customHighlighting.MainRuleSet.Rules.Add(rule);
                    }
                }
                // Registers the definition globally under the name "Custom Highlighting" and the
                // extension ".cool". Other editors can then look it up through
                // HighlightingManager.Instance.
                HighlightingManager.Instance.RegisterHighlighting("Custom Highlighting", new string[] { ".cool" }, customHighlighting);
                // All ten editors share this one definition object, so the imported-type rule
                // added above highlights in each of them.
                this.textBoxtabItemSCR_OnOpen.SyntaxHighlighting = customHighlighting;
                this.textBoxtabItemSCR_OnOpen.ShowLineNumbers = true;
                this.textBoxtabItemSCR_OnWhile.SyntaxHighlighting = customHighlighting;
                this.textBoxtabItemSCR_OnWhile.ShowLineNumbers = true;
                this.textBoxtabItemSCR_OnClose.SyntaxHighlighting = customHighlighting;
                this.textBoxtabItemSCR_OnClose.ShowLineNumbers = true;
                this.textBoxtabItemOBJ_MouseDown.SyntaxHighlighting = customHighlighting;
                this.textBoxtabItemOBJ_MouseDown.ShowLineNumbers = true;
                this.textBoxtabItemOBJ_MouseUp.SyntaxHighlighting = customHighlighting;
                this.textBoxtabItemOBJ_MouseUp.ShowLineNumbers = true;
                this.textBoxtabItemOBJ_MouseWhile.SyntaxHighlighting = customHighlighting;
                this.textBoxtabItemOBJ_MouseWhile.ShowLineNumbers = true;
                this.textBoxtabItemOBJ_MouseRightUp.SyntaxHighlighting = customHighlighting;
                this.textBoxtabItemOBJ_MouseRightUp.ShowLineNumbers = true;
                this.textBoxtabItemOBJ_MouseRightDown.SyntaxHighlighting = customHighlighting;
                this.textBoxtabItemOBJ_MouseRightDown.ShowLineNumbers = true;
                this.textBoxtabItemOBJ_MouseDoubleClick.SyntaxHighlighting = customHighlighting;
                this.textBoxtabItemOBJ_MouseDoubleClick.ShowLineNumbers = true;
                this.textBoxtabItemOBJ_SelectionChanged.SyntaxHighlighting = customHighlighting;
                this.textBoxtabItemOBJ_SelectionChanged.ShowLineNumbers = true;
                // Right-button releases on every editor go to the shared OnPreviewMouseButton
                // handler. The handler receives the editor as sender, so one method serves all
                // tabs.
                this.textBoxtabItemSCR_OnClose.MouseRightButtonUp += OnPreviewMouseButton;
                this.textBoxtabItemSCR_OnOpen.MouseRightButtonUp += OnPreviewMouseButton;
                this.textBoxtabItemSCR_OnWhile.MouseRightButtonUp += OnPreviewMouseButton;
                this.textBoxtabItemOBJ_MouseDoubleClick.MouseRightButtonUp += OnPreviewMouseButton;
                this.textBoxtabItemOBJ_MouseDown.MouseRightButtonUp += OnPreviewMouseButton;
                this.textBoxtabItemOBJ_MouseRightDown.MouseRightButtonUp += OnPreviewMouseButton;
                this.textBoxtabItemOBJ_MouseRightUp.MouseRightButtonUp += OnPreviewMouseButton;
                this.textBoxtabItemOBJ_MouseUp.MouseRightButtonUp += OnPreviewMouseButton;
                this.textBoxtabItemOBJ_MouseWhile.MouseRightButtonUp += OnPreviewMouseButton;
                this.textBoxtabItemOBJ_SelectionChanged.MouseRightButtonUp += OnPreviewMouseButton;
                // Preview events tunnel down from the editor before its inner TextArea handles
                // them. Attaching here lets the label update see mouse releases that the text area
                // might otherwise mark handled.
                this.textBoxtabItemSCR_OnOpen.PreviewMouseUp += new MouseButtonEventHandler(HandleEditorPreviewMouseUp);
                this.textBoxtabItemSCR_OnWhile.PreviewMouseUp += new MouseButtonEventHandler(HandleEditorPreviewMouseUp);
                this.textBoxtabItemSCR_OnClose.PreviewMouseUp += new MouseButtonEventHandler(HandleEditorPreviewMouseUp);
                this.textBoxtabItemOBJ_MouseDoubleClick.PreviewMouseUp += new MouseButtonEventHandler(HandleEditorPreviewMouseUp);
                this.textBoxtabItemOBJ_MouseDown.PreviewMouseUp += new MouseButtonEventHandler(HandleEditorPreviewMouseUp);
                this.textBoxtabItemOBJ_MouseRightDown.PreviewMouseUp += new MouseButtonEventHandler(HandleEditorPreviewMouseUp);
                this.textBoxtabItemOBJ_MouseRightUp.PreviewMouseUp += new MouseButtonEventHandler(HandleEditorPreviewMouseUp);
                this.textBoxtabItemOBJ_MouseUp.PreviewMouseUp += new MouseButtonEventHandler(HandleEditorPreviewMouseUp);
                this.textBoxtabItemOBJ_MouseWhile.PreviewMouseUp += new MouseButtonEventHandler(HandleEditorPreviewMouseUp);
                this.textBoxtabItemOBJ_SelectionChanged.PreviewMouseUp += new MouseButtonEventHandler(HandleEditorPreviewMouseUp);
                // Key releases use the same label-refresh path as mouse releases, so caret moves
                // made from the keyboard also update the label.
                this.textBoxtabItemSCR_OnOpen.PreviewKeyUp += new KeyEventHandler(HandleEditorPreviewKeyUp);
                this.textBoxtabItemSCR_OnWhile.PreviewKeyUp += new KeyEventHandler(HandleEditorPreviewKeyUp);
                this.textBoxtabItemSCR_OnClose.PreviewKeyUp += new KeyEventHandler(HandleEditorPreviewKeyUp);
                this.textBoxtabItemOBJ_MouseDoubleClick.PreviewKeyUp += new KeyEventHandler(HandleEditorPreviewKeyUp);
                this.textBoxtabItemOBJ_MouseDown.PreviewKeyUp += new KeyEventHandler(HandleEditorPreviewKeyUp);
                this.textBoxtabItemOBJ_MouseRightDown.PreviewKeyUp += new KeyEventHandler(HandleEditorPreviewKeyUp);
                this.textBoxtabItemOBJ_MouseRightUp.PreviewKeyUp += new KeyEventHandler(HandleEditorPreviewKeyUp);
                this.textBoxtabItemOBJ_MouseUp.PreviewKeyUp += new KeyEventHandler(HandleEditorPreviewKeyUp);
                this.textBoxtabItemOBJ_MouseWhile.PreviewKeyUp += new KeyEventHandler(HandleEditorPreviewKeyUp);
                this.textBoxtabItemOBJ_SelectionChanged.PreviewKeyUp += new KeyEventHandler(HandleEditorPreviewKeyUp);

                // TextEntering fires before typed text is inserted and TextEntered fires after it.
                // The same pair of handlers is attached to each editor's TextArea in the blocks
                // that follow.
                this.textBoxtabItemSCR_OnOpen.TextArea.TextEntering += new System.Windows.Input.TextCompositionEventHandler(OnPreviewTextInput);
                this.textBoxtabItemSCR_OnOpen.TextArea.TextEntered += new System.Windows.Input.TextCompositionEventHandler(OnTextEntered);
                // The TextArea's KeyUp is routed to HandleEditorKeyDown. This is separate from the
                // editor-level PreviewKeyUp hooked above.
                this.textBoxtabItemSCR_OnOpen.TextArea.KeyUp += new KeyEventHandler(HandleEditorKeyDown);
                // Drop is hooked on the TextView, the area that renders the lines, so drops onto
                // the visible text reach OnDragActivated.
                this.textBoxtabItemSCR_OnOpen.TextArea.TextView.Drop += new DragEventHandler(OnDragActivated);
                // Completion registration is tied to focus. Each editor registers when its text
                // area gains focus and unregisters when it loses it, so registration follows the
                // focused editor.
                this.textBoxtabItemSCR_OnOpen.TextArea.GotFocus += new RoutedEventHandler(RegisterCompletionHandler);
                this.textBoxtabItemSCR_OnOpen.TextArea.LostFocus += new RoutedEventHandler(UnregisterCompletionHandler);

                this.textBoxtabItemSCR_OnClose.TextArea.TextEntering += new System.Windows.Input.TextCompositionEventHandler(OnPreviewTextInput);
                this.textBoxtabItemSCR_OnClose.TextArea.TextEntered += new System.Windows.Input.TextCompositionEventHandler(OnTextEntered);
                this.textBoxtabItemSCR_OnClose.TextArea.KeyUp += new KeyEventHandler(HandleEditorKeyDown);
                this.textBoxtabItemSCR_OnClose.TextArea.TextView.Drop += new DragEventHandler(OnDragActivated);
                this.textBoxtabItemSCR_OnClose.TextArea.GotFocus += new RoutedEventHandler(RegisterCompletionHandler);
                this.textBoxtabItemSCR_OnClose.TextArea.LostFocus += new RoutedEventHandler(UnregisterCompletionHandler);

                this.textBoxtabItemSCR_OnWhile.TextArea.TextEntering += new System.Windows.Input.TextCompositionEventHandler(OnPreviewTextInput);
                this.textBoxtabItemSCR_OnWhile.TextArea.TextEntered += new System.Windows.Input.TextCompositionEventHandler(OnTextEntered);
                this.textBoxtabItemSCR_OnWhile.TextArea.KeyUp += new KeyEventHandler(HandleEditorKeyDown);
                this.textBoxtabItemSCR_OnWhile.TextArea.TextView.Drop += new DragEventHandler(OnDragActivated);
                this.textBoxtabItemSCR_OnWhile.TextArea.GotFocus += new RoutedEventHandler(RegisterCompletionHandler);
                this.textBoxtabItemSCR_OnWhile.TextArea.LostFocus += new RoutedEventHandler(UnregisterCompletionHandler);

                this.textBoxtabItemOBJ_MouseDoubleClick.TextArea.TextEntering += new System.Windows.Input.TextCompositionEventHandler(OnPreviewTextInput);
                this.textBoxtabItemOBJ_MouseDoubleClick.TextArea.TextEntered += new System.Windows.Input.TextCompositionEventHandler(OnTextEntered);
                this.textBoxtabItemOBJ_MouseDoubleClick.TextArea.KeyUp += new KeyEventHandler(HandleEditorKeyDown);
                this.textBoxtabItemOBJ_MouseDoubleClick.TextArea.TextView.Drop += new DragEventHandler(OnDragActivated);
                this.textBoxtabItemOBJ_MouseDoubleClick.TextArea.GotFocus += new RoutedEventHandler(RegisterCompletionHandler);
                this.textBoxtabItemOBJ_MouseDoubleClick.TextArea.LostFocus += new RoutedEventHandler(UnregisterCompletionHandler);

                this.textBoxtabItemOBJ_MouseDown.TextArea.TextEntering += new System.Windows.Input.TextCompositionEventHandler(OnPreviewTextInput);
                this.textBoxtabItemOBJ_MouseDown.TextArea.TextEntered += new System.Windows.Input.TextCompositionEventHandler(OnTextEntered);
                this.textBoxtabItemOBJ_MouseDown.TextArea.KeyUp += new KeyEventHandler(HandleEditorKeyDown);
                this.textBoxtabItemOBJ_MouseDown.TextArea.TextView.Drop += new DragEventHandler(OnDragActivated);
                this.textBoxtabItemOBJ_MouseDown.TextArea.GotFocus += new RoutedEventHandler(RegisterCompletionHandler);
                this.textBoxtabItemOBJ_MouseDown.TextArea.LostFocus += new RoutedEventHandler(UnregisterCompletionHandler);

                this.textBoxtabItemOBJ_MouseRightDown.TextArea.TextEntering += new System.Windows.Input.TextCompositionEventHandler(OnPreviewTextInput);
                this.textBoxtabItemOBJ_MouseRightDown.TextArea.TextEntered += new System.Windows.Input.TextCompositionEventHandler(OnTextEntered);
                this.textBoxtabItemOBJ_MouseRightDown.TextArea.KeyUp += new KeyEventHandler(HandleEditorKeyDown);
                this.textBoxtabItemOBJ_MouseRightDown.TextArea.TextView.Drop += new DragEventHandler(OnDragActivated);
                this.textBoxtabItemOBJ_MouseRightDown.TextArea.GotFocus += new RoutedEventHandler(RegisterCompletionHandler);
                this.textBoxtabItemOBJ_MouseRightDown.TextArea.LostFocus += new RoutedEventHandler(UnregisterCompletionHandler);

                this.textBoxtabItemOBJ_MouseRightUp.TextArea.TextEntering += new System.Windows.Input.TextCompositionEventHandler(OnPreviewTextInput);
                this.textBoxtabItemOBJ_MouseRightUp.TextArea.TextEntered += new System.Windows.Input.TextCompositionEventHandler(OnTextEntered);
                this.textBoxtabItemOBJ_MouseRightUp.TextArea.KeyUp += new KeyEventHandler(HandleEditorKeyDown);
                this.textBoxtabItemOBJ_MouseRightUp.TextArea.TextView.Drop += new DragEventHandler(OnDragActivated);
                this.textBoxtabItemOBJ_MouseRightUp.TextArea.GotFocus += new RoutedEventHandler(RegisterCompletionHandler);
                this.textBoxtabItemOBJ_MouseRightUp.TextArea.LostFocus += new RoutedEventHandler(UnregisterCompletionHandler);

                this.textBoxtabItemOBJ_MouseUp.TextArea.TextEntering += new System.Windows.Input.TextCompositionEventHandler(OnPreviewTextInput);
                this.textBoxtabItemOBJ_MouseUp.TextArea.TextEntered += new System.Windows.Input.TextCompositionEventHandler(OnTextEntered);
                this.textBoxtabItemOBJ_MouseUp.TextArea.KeyUp += new KeyEventHandler(HandleEditorKeyDown);
                this.textBoxtabItemOBJ_MouseUp.TextArea.TextView.Drop += new DragEventHandler(OnDragActivated);
                this.textBoxtabItemOBJ_MouseUp.TextArea.GotFocus += new RoutedEventHandler(RegisterCompletionHandler);
                this.textBoxtabItemOBJ_MouseUp.TextArea.LostFocus += new RoutedEventHandler(UnregisterCompletionHandler);

                this.textBoxtabItemOBJ_MouseWhile.TextArea.TextEntering += new System.Windows.Input.TextCompositionEventHandler(OnPreviewTextInput);
                this.textBoxtabItemOBJ_MouseWhile.TextArea.TextEntered += new System.Windows.Input.TextCompositionEventHandler(OnTextEntered);
                this.textBoxtabItemOBJ_MouseWhile.TextArea.KeyUp += new KeyEventHandler(HandleEditorKeyDown);
                this.textBoxtabItemOBJ_MouseWhile.TextArea.TextView.Drop += new DragEventHandler(OnDragActivated);
                this.textBoxtabItemOBJ_MouseWhile.TextArea.GotFocus += new RoutedEventHandler(RegisterCompletionHandler);
                this.textBoxtabItemOBJ_MouseWhile.TextArea.LostFocus += new RoutedEventHandler(UnregisterCompletionHandler);

                this.textBoxtabItemOBJ_SelectionChanged.TextArea.TextEntering += new System.Windows.Input.TextCompositionEventHandler(OnPreviewTextInput);
                this.textBoxtabItemOBJ_SelectionChanged.TextArea.TextEntered += new System.Windows.Input.TextCompositionEventHandler(OnTextEntered);
                this.textBoxtabItemOBJ_SelectionChanged.TextArea.KeyUp += new KeyEventHandler(HandleEditorKeyDown);
                this.textBoxtabItemOBJ_SelectionChanged.TextArea.TextView.Drop += new DragEventHandler(OnDragActivated);
                this.textBoxtabItemOBJ_SelectionChanged.TextArea.GotFocus += new RoutedEventHandler(RegisterCompletionHandler);
                this.textBoxtabItemOBJ_SelectionChanged.TextArea.LostFocus += new RoutedEventHandler(UnregisterCompletionHandler);
                // The flag is set only after all the wiring. If the resource lookup or the
                // numerics load throws, this happens before any handler is attached, so a later
                // call retries the whole setup from the start.
                editorInitialized = true;
            }
            // Runs on every call, not only the first, so the validation visibility reflects the
            // current state each time.
            Visibility_Validate = this.Validate_Script_Visibility();
        }

        /// <summary>
        /// Displays a view's scripts and moves keyboard focus to one of its three script editors. A
        /// null view does nothing.
        /// </summary>
        public void InitializeViewScriptFocused(GView oGView, bool isSaving)
        {
            if (oGView != null)
            {
                DisplayViewObject(oGView);
                // The OnOpen editor gets focus directly only if it is already loaded. Otherwise
                // focus falls back to OnWhile if that editor is loaded, or to OnClose if it is
                // not.
                if (this.textBoxtabItemSCR_OnOpen.IsLoaded)
                {
                    this.textBoxtabItemSCR_OnOpen.Focus();
                }
                else
                {
                    if (this.textBoxtabItemSCR_OnWhile.IsLoaded)
                        this.textBoxtabItemSCR_OnWhile.Focus();
                    else
                        this.textBoxtabItemSCR_OnClose.Focus();
                    // When OnOpen is not yet loaded, its Loaded event is hooked so
                    // textBoxtabItemSCR_OnOpen_Loaded runs once the editor appears. Each call made
                    // while OnOpen is still unloaded adds one more subscription.
                    this.textBoxtabItemSCR_OnOpen.Loaded += new RoutedEventHandler(textBoxtabItemSCR_OnOpen_Loaded);
                }
            }
        }

        /// <summary>
        /// Shared by all ten editors through PreviewMouseUp. The sender is cast to TextEditor, and
        /// a sender of any other type is ignored.
        /// </summary>
        private void HandleEditorPreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            TextEditor editor = sender as TextEditor;
            if (editor != null)
                UpdateEventLabel(editor, false);
        }

        /// <summary>
        /// The keyboard counterpart of HandleEditorPreviewMouseUp, attached through PreviewKeyUp.
        /// It makes the same label update, with the same false argument.
        /// </summary>
        private void HandleEditorPreviewKeyUp(object sender, KeyEventArgs e)
        {
            TextEditor editor = sender as TextEditor;
            if (editor != null)
                UpdateEventLabel(editor, false);
        }
        #endregion
    }
}
