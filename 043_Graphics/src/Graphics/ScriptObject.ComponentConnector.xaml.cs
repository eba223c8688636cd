/*////////////////////////////////////////////////////////////////////////////////
	Description: Script object
*/
using System;
using System.ComponentModel;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using WPFHelpers;
using Editors;
using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.Folding;
using System.ComponentModel.Design;
using ICSharpCode.AvalonEdit.Highlighting;
using static System.Windows.Forms.VisualStyles.VisualStyleElement.TrackBar;
using ICSharpCode.AvalonEdit.Editing;
using System.Windows.Threading;

namespace Graphics
{
	/// <summary>
	///  Script object
	/// </summary>
	public partial class ScriptObject : UserControl, ITextEditor, IDisposable, INotifyPropertyChanged, System.Windows.Markup.IComponentConnector
	{
		/// <summary>
		///  Binds the named layout elements and attaches their handlers
		/// </summary>
		void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
		{
			// WPF calls this once for each named or event-bearing element as the layout loads,
			// passing that element's id. Ids 3 to 52 come in nine groups of five, each holding a
			// TabItem, Border, TextEditor, TextBlock and Button in that order. For example, id 20
			// gives (20 - 3) / 5 = 3, the fourth group (MouseUp), and (20 - 3) % 5 = 2, that
			// group's editor slot.
			switch (connectionId)
			{
				case 1:
					// Id 1 is this control itself. The preview event tunnels, so
					// RebuildAutoCompleteScreenTags runs before any child inside the control
					// receives keyboard focus.
					theView = (ScriptObject)target;
					theView.PreviewGotKeyboardFocus += RebuildAutoCompleteScreenTags;
					return;
				case 2:
					tabControl1 = (System.Windows.Controls.TabControl)target;
					// PreviewKeyDown tunnels from the tab control downward, so HandleModifiedKey
					// sees each key before the focused editor's own PreviewKeyDown handler does.
					// Marking a key handled here keeps it from reaching the editor.
					tabControl1.PreviewKeyDown += HandleModifiedKey;
					tabControl1.SelectionChanged += OnTabSelectionChanged;
					return;

				// OnOpen
				case 3:
					// Each cast throws InvalidCastException if the element at this id is of
					// another type, so the case ids and the layout's element order must stay in
					// step.
					tabItemSCR_OnOpen = (System.Windows.Controls.TabItem)target;
					return;
				case 4:
					borderOnOpen = (System.Windows.Controls.Border)target;
					return;
				case 5:
					textBoxtabItemSCR_OnOpen = (ICSharpCode.AvalonEdit.TextEditor)target;
					// All nine editors get the same handler set through one shared call. Passing
					// an editor to it twice would subscribe every handler twice, so each editor
					// appears in exactly one case.
					AttachScriptEditorHandlers(textBoxtabItemSCR_OnOpen);
					return;
				case 6:
					m_oTextLine_OnOpen = (System.Windows.Controls.TextBlock)target;
					return;
				// The button is not kept in a field, and its Click handler is its only link. All
				// nine groups point their buttons at the same FocusEngineeringLog.
				case 7:
					((System.Windows.Controls.Button)target).Click += FocusEngineeringLog;
					return;

				// OnWhile
				case 8:
					tabItemSCR_OnWhile = (System.Windows.Controls.TabItem)target;
					return;
				case 9:
					borderWhile = (System.Windows.Controls.Border)target;
					return;
				case 10:
					textBoxtabItemSCR_OnWhile = (ICSharpCode.AvalonEdit.TextEditor)target;
					AttachScriptEditorHandlers(textBoxtabItemSCR_OnWhile);
					return;
				case 11:
					m_oTextLine_OnWhile = (System.Windows.Controls.TextBlock)target;
					return;
				case 12:
					((System.Windows.Controls.Button)target).Click += FocusEngineeringLog;
					return;

				// OnClose
				case 13:
					tabItemSCR_OnClose = (System.Windows.Controls.TabItem)target;
					return;
				case 14:
					borderClose = (System.Windows.Controls.Border)target;
					return;
				case 15:
					textBoxtabItemSCR_OnClose = (ICSharpCode.AvalonEdit.TextEditor)target;
					AttachScriptEditorHandlers(textBoxtabItemSCR_OnClose);
					return;
				case 16:
					m_oTextLine_OnClose = (System.Windows.Controls.TextBlock)target;
					return;
				case 17:
					((System.Windows.Controls.Button)target).Click += FocusEngineeringLog;
					return;

				// MouseUp
				case 18:
					// From this group on, field names use OBJ where the first three groups used
					// SCR; the wiring is otherwise the same.
					tabItemOBJ_MouseUp = (System.Windows.Controls.TabItem)target;
					return;
				case 19:
					borderMouseUp = (System.Windows.Controls.Border)target;
					return;
				case 20:
					textBoxtabItemOBJ_MouseUp = (ICSharpCode.AvalonEdit.TextEditor)target;
					AttachScriptEditorHandlers(textBoxtabItemOBJ_MouseUp);
					return;
				case 21:
					m_oTextLine_MouseUp = (System.Windows.Controls.TextBlock)target;
					return;
				case 22:
					((System.Windows.Controls.Button)target).Click += FocusEngineeringLog;
					return;

				// MouseDown
				case 23:
					tabItemOBJ_MouseDown = (System.Windows.Controls.TabItem)target;
					return;
				case 24:
					borderMouseDown = (System.Windows.Controls.Border)target;
					return;
				case 25:
					textBoxtabItemOBJ_MouseDown = (ICSharpCode.AvalonEdit.TextEditor)target;
					AttachScriptEditorHandlers(textBoxtabItemOBJ_MouseDown);
					return;
				case 26:
					m_oTextLine_MouseDown = (System.Windows.Controls.TextBlock)target;
					return;
				case 27:
					((System.Windows.Controls.Button)target).Click += FocusEngineeringLog;
					return;

				// MouseWhile
				case 28:
					tabItemOBJ_MouseWhile = (System.Windows.Controls.TabItem)target;
					return;
				case 29:
					borderMouseWhile = (System.Windows.Controls.Border)target;
					return;
				case 30:
					textBoxtabItemOBJ_MouseWhile = (ICSharpCode.AvalonEdit.TextEditor)target;
					AttachScriptEditorHandlers(textBoxtabItemOBJ_MouseWhile);
					return;
				case 31:
					m_oTextLine_MouseWhile = (System.Windows.Controls.TextBlock)target;
					return;
				case 32:
					((System.Windows.Controls.Button)target).Click += FocusEngineeringLog;
					return;

				// MouseRightUp
				case 33:
					tabItemOBJ_MouseRightUp = (System.Windows.Controls.TabItem)target;
					return;
				case 34:
					borderMouseRightUp = (System.Windows.Controls.Border)target;
					return;
				case 35:
					textBoxtabItemOBJ_MouseRightUp = (ICSharpCode.AvalonEdit.TextEditor)target;
					AttachScriptEditorHandlers(textBoxtabItemOBJ_MouseRightUp);
					return;
				case 36:
					m_oTextLine_MouseRightUp = (System.Windows.Controls.TextBlock)target;
					return;
				case 37:
					((System.Windows.Controls.Button)target).Click += FocusEngineeringLog;
					return;

				// MouseRightDown
				case 38:
					tabItemOBJ_MouseRightDown = (System.Windows.Controls.TabItem)target;
					return;
				case 39:
					// Field names do not always follow the group label, as with borderRightDown in
					// the MouseRightDown group, so find a group's fields by id rather than by
					// name.
					borderRightDown = (System.Windows.Controls.Border)target;
					return;
				case 40:
					textBoxtabItemOBJ_MouseRightDown = (ICSharpCode.AvalonEdit.TextEditor)target;
					AttachScriptEditorHandlers(textBoxtabItemOBJ_MouseRightDown);
					return;
				case 41:
					m_oTextLine_MouseRightDown = (System.Windows.Controls.TextBlock)target;
					return;
				case 42:
					((System.Windows.Controls.Button)target).Click += FocusEngineeringLog;
					return;

				// MouseDoubleClick
				case 43:
					tabItemOBJ_MouseDblClick = (System.Windows.Controls.TabItem)target;
					return;
				case 44:
					borderDoubleClick = (System.Windows.Controls.Border)target;
					return;
				case 45:
					textBoxtabItemOBJ_MouseDoubleClick = (ICSharpCode.AvalonEdit.TextEditor)target;
					AttachScriptEditorHandlers(textBoxtabItemOBJ_MouseDoubleClick);
					return;
				case 46:
					m_oTextLine_MouseDoubleClick = (System.Windows.Controls.TextBlock)target;
					return;
				case 47:
					((System.Windows.Controls.Button)target).Click += FocusEngineeringLog;
					return;

				// SelectionChanged
				case 48:
					tabItemOBJ_SelectionChanged = (System.Windows.Controls.TabItem)target;
					return;
				case 49:
					borderSelectionChanged = (System.Windows.Controls.Border)target;
					return;
				case 50:
					textBoxtabItemOBJ_SelectionChanged = (ICSharpCode.AvalonEdit.TextEditor)target;
					AttachScriptEditorHandlers(textBoxtabItemOBJ_SelectionChanged);
					return;
				case 51:
					m_oTextLine_SelectionChenged = (System.Windows.Controls.TextBlock)target;
					return;
				case 52:
					((System.Windows.Controls.Button)target).Click += FocusEngineeringLog;
					return;
			}

			// Every case above returns, so this line runs only for an id that matches no case. Ids
			// 1 to 52 leave componentInitialized untouched.
			componentInitialized = true;
		}

		/// <summary>
		///  Attaches the focus, key and text handlers shared by every script editor
		/// </summary>
		private void AttachScriptEditorHandlers(ICSharpCode.AvalonEdit.TextEditor editor)
		{
			// Both focus events lead to the marker handlers. Losing keyboard focus calls
			// OnScriptMarkerFocusChanged and gaining focus calls RefreshScriptMarker, so the
			// marker updates when the editor is entered and left.
			editor.LostKeyboardFocus += OnScriptMarkerFocusChanged;
			editor.GotFocus += RefreshScriptMarker;
			// KeyUp is wired to OnTabKeyDown, so that handler runs on key release. By then the
			// preview key-down handlers of both the tab control and this editor have already run.
			editor.KeyUp += OnTabKeyDown;
			editor.PreviewKeyDown += HandleEditorKeyDown2;
			// OnEditorTextChanged runs after each change to this editor's document. Because every
			// editor is wired here, an edit to any of the nine scripts reaches the same handler.
			editor.TextChanged += OnEditorTextChanged;
		}
	}
}
