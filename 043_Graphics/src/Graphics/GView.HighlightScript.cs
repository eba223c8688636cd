/*
 * Jumps the script editor to the code a script reference points at. HighlightScript drops null or
 * non-script references, reinitializes ScriptView for the current selection, then maps the
 * reference's function name to one tab of ScriptView.tabControl1. It passes that tab's text editor
 * to SelectScriptText, which moves the caret and selects the referenced text. The tab left
 * selected is stored as the last graphic-level or the last object-level tab, depending on which
 * kind of name was matched. PropertyChanged is exposed over the propertyChangedHandler field,
 * which SetChanged raises.
 */
using Graphics.Controls;
using Graphics.Objects;

using Editors;
using Kernel;
using Kernel.Messages;
using ICSharpCode.AvalonEdit.Document;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace Graphics
{
	public partial class GView : Grid, IView, ISelectable, IDisposable, INotifyPropertyChanged
	{
        /// <summary>
        /// Selects the tab and text for a script reference; the reference's FunctionName decides
        /// both the tab and whether the result counts as graphic-level or object-level.
        /// </summary>
        private void HighlightScript(ScriptGraphicEditorReference reference)
        {
            // True while the function name is one of the graphic-level handlers; it picks which
            // "last tab" property is updated at the end.
            bool change = false;
            string function, type;
            if ((reference == null))
            {
                return;
            }

            if (!ReferenceIsScript(reference.FunctionName))
            {
                return;
            }

            ScriptView.isHighLighting = true;
            // A single object is passed to the editor only when exactly one object is selected;
            // with zero or several selected, null is passed instead.
            ScriptView.InitializeEditor(Document.getLogicalObjects(), ((m_oSelectedObjects.Count == 1) 
                            ? m_oSelectedObjects[0] : null), false);
            change = true;
            function = reference.FunctionName;
            // Graphic-level handler names are matched exactly and case-sensitively, with no
            // object-name prefix.
            if ((function == "OnOpen"))
            {
                ((Selector)(ScriptView.tabControl1)).SelectedIndex = ((CollectionView)(((ItemsControl)(ScriptView.tabControl1)).Items)).IndexOf(ScriptView.tabItemSCR_OnOpen);
                SelectScriptText(ScriptView.textBoxtabItemSCR_OnOpen, reference);
            }
            else
            {
                if ((function == "OnClose"))
                {
                    ((Selector)(ScriptView.tabControl1)).SelectedIndex = ((CollectionView)(((ItemsControl)(ScriptView.tabControl1)).Items)).IndexOf(ScriptView.tabItemSCR_OnClose);
                    SelectScriptText(ScriptView.textBoxtabItemSCR_OnClose, reference);
                }
                else
                {
                    if ((function == "OnWhile"))
                    {
                        ((Selector)(ScriptView.tabControl1)).SelectedIndex = ((CollectionView)(((ItemsControl)(ScriptView.tabControl1)).Items)).IndexOf(ScriptView.tabItemSCR_OnWhile);
                        SelectScriptText(ScriptView.textBoxtabItemSCR_OnWhile, reference);
                    }
                    else
                    {
                        // Any other name is treated as object-level, so change stays false even if
                        // none of the event types below matches and no tab is switched.
                        change = false;
                        // A name that is empty or has no underscore matches no tab, so the editor
                        // keeps whatever tab it already showed.
                        if (!String.IsNullOrEmpty(reference.FunctionName))
                        {
                            if (reference.FunctionName.Contains("_"))
                            {
                                // Only the second underscore-separated part is used, so
                                // "Button1_MouseUp" gives "MouseUp", while "My_Button_MouseUp"
                                // gives "Button" and matches nothing.
                                type = reference.FunctionName.Split('_')[1];
                                if ((type == "MouseUp"))
                                {
                                    ((Selector)(ScriptView.tabControl1)).SelectedIndex = ((CollectionView)(((ItemsControl)(ScriptView.tabControl1)).Items)).IndexOf(ScriptView.tabItemOBJ_MouseUp);
                                    SelectScriptText(ScriptView.textBoxtabItemOBJ_MouseUp, reference);
                                }
                                else
                                {
                                    if ((type == "MouseDown"))
                                    {
                                        ((Selector)(ScriptView.tabControl1)).SelectedIndex = ((CollectionView)(((ItemsControl)(ScriptView.tabControl1)).Items)).IndexOf(ScriptView.tabItemOBJ_MouseDown);
                                        SelectScriptText(ScriptView.textBoxtabItemOBJ_MouseDown, reference);
                                    }
                                    else
                                    {
                                        if ((type == "MouseDoubleClick"))
                                        {
                                            ((Selector)(ScriptView.tabControl1)).SelectedIndex = ((CollectionView)(((ItemsControl)(ScriptView.tabControl1)).Items)).IndexOf(ScriptView.tabItemOBJ_MouseDblClick);
                                            SelectScriptText(ScriptView.textBoxtabItemOBJ_MouseDoubleClick, reference);
                                        }
                                        else
                                        {
                                            if ((type == "MouseWhile"))
                                            {
                                                ((Selector)(ScriptView.tabControl1)).SelectedIndex = ((CollectionView)(((ItemsControl)(ScriptView.tabControl1)).Items)).IndexOf(ScriptView.tabItemOBJ_MouseWhile);
                                                SelectScriptText(ScriptView.textBoxtabItemOBJ_MouseWhile, reference);
                                            }
                                            else
                                            {
                                                if ((type == "MouseRightUp"))
                                                {
                                                    ((Selector)(ScriptView.tabControl1)).SelectedIndex = ((CollectionView)(((ItemsControl)(ScriptView.tabControl1)).Items)).IndexOf(ScriptView.tabItemOBJ_MouseRightUp);
                                                    SelectScriptText(ScriptView.textBoxtabItemOBJ_MouseRightUp, reference);
                                                }
                                                else
                                                {
                                                    if ((type == "MouseRightDown"))
                                                    {
                                                        ((Selector)(ScriptView.tabControl1)).SelectedIndex = ((CollectionView)(((ItemsControl)(ScriptView.tabControl1)).Items)).IndexOf(ScriptView.tabItemOBJ_MouseRightDown);
                                                        SelectScriptText(ScriptView.textBoxtabItemOBJ_MouseRightDown, reference);
                                                    }
                                                    else
                                                    {
                                                        if ((type == "SelectionChanged"))
                                                        {
                                                            ((Selector)(ScriptView.tabControl1)).SelectedIndex = ((CollectionView)(((ItemsControl)(ScriptView.tabControl1)).Items)).IndexOf(ScriptView.tabItemOBJ_SelectionChanged);
                                                            SelectScriptText(ScriptView.textBoxtabItemOBJ_SelectionChanged, reference);
                                                        }
                                                    }

                                                }

                                            }

                                        }

                                    }

                                }

                            }

                        }

                    }

                }

            }

            // Whichever tab is selected now is recorded, even when no branch changed it.
            if (change)
            {
                ScriptView.LastGrapTabItem = ScriptView.tabControl1.SelectedItem as TabItem;
            }
            else
            {
                ScriptView.LastObjTabItem = ScriptView.tabControl1.SelectedItem as TabItem;
            }

        }

        /// <summary>
        /// Moves the caret to the referenced line and selects either the whole line or a span
        /// within it; out-of-range line numbers leave the editor untouched.
        /// </summary>
        private void SelectScriptText(ICSharpCode.AvalonEdit.TextEditor editor, ScriptGraphicEditorReference reference)
        {
            if ((reference == null))
            {
                return;
            }

            // Any exception, for example a span that runs past the end of the document or a null
            // editor, is swallowed, so a bad reference never breaks highlighting.
            try
            {
                // Line is 1-based: lines from 1 to LineCount are used, and 0, negative or
                // too-large values are skipped.
                if (editor.Document.LineCount >= reference.Line)
                {
                    if (reference.Line > 0)
                    {
                        DocumentLine line = editor.Document.GetLineByNumber(reference.Line);
                        // The caret always moves to the start of the line before any selection is
                        // made.
                        editor.CaretOffset = line.Offset;
                        // A Column or Length of -1 means the whole line is selected, without its
                        // line terminator.
                        if ((reference.Column == -1))
                        {
                            editor.Select(line.Offset, line.Length);
                        }
                        else
                        {
                            if ((reference.Length == -1))
                            {
                                editor.Select(line.Offset, line.Length);
                            }
                            else
                            {
                                // Column is an offset from the line start; for a line at offset 40
                                // with Column 5 and Length 4, characters 45 to 48 are selected.
                                editor.Select((line.Offset + reference.Column), reference.Length);
                            }
                        }
                    }

                }

            }
            catch
            {
            }

        }

        /// <summary>
        /// Subscriptions are stored in propertyChangedHandler, which SetChanged reads.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { propertyChangedHandler += value; }
            remove { propertyChangedHandler -= value; }
        }

		/// <summary>
		/// Raises PropertyChanged with GView as sender; the null check skips raising when no
		/// handler is subscribed.
		/// </summary>
		private void SetChanged(string prop)
		{
			if ((propertyChangedHandler != null))
			{
				propertyChangedHandler(this, new PropertyChangedEventArgs(prop));
			}

		}
	}
}
