/*
 * Turns menu command strings into actions on a graphics editing view. Every call first does three
 * things: it closes out any object still being created, it cancels a pending pan toggle, and it
 * returns early while a pan is in progress. The switch then handles each command. Save commands
 * push view state into the document, save it and reset undo history. Insert commands arm the
 * create tool and set the cursor for placing the object. Layout commands act on the current
 * selection. After any save command, a changed document name is passed on through UpdateDocName.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Collections.Generic;
using System.IO;
using WPFHelpers;
using Graphics.Objects;
using Graphics.Dialogs;
using Editors;
using System.Windows.Controls.Primitives;
using Graphics.Objects.Properties;
using System.Windows.Threading;
using Kernel.Helpers;

namespace Graphics
{
	/// <summary>
	/// Interaction logic for GView.xaml
	/// </summary>
	public partial class GView : Grid, IView
	{
		/// <summary>
		/// Dispatches one command by exact string match. Strings that are not listed fall to the
		/// default branch, which clears the active tool.
		/// </summary>
		public void MenuCommand(string cmd)
		{
			// Closes out an object that is still being created before the command runs, so that no
			// command, not even an ignored one, finds a creation half done.
			if (IsCreating())
				m_oGOCreateTool.Finalize(false, null);

			// A pan toggle that was pending is dropped here. The pan button is unchecked and the
			// canvas cursor is set back to its inherited default.
			if (prePanPending)
			{
				prePanPending = false;
				PanMode.IsChecked = false;
				topCanvas.Cursor = null;
			}

			// Commands are ignored while panning. The creation and pending-pan cleanup above has
			// already run by this point, so it happens even when the command itself is dropped.
			if (m_bPanning)
				return;

			// The name is captured before the switch so that the check after the switch can tell
			// whether a save renamed the document.
			string docName = _document.Name;

			switch (cmd)
			{

				case "SaveAll":
					// A system template is never saved in place. The call goes through SaveAs as a
					// nested MenuCommand call, which runs its own prologue and its own name check.
					// The outer call then still reaches the name check at the end, with the name
					// it captured before the nested save.
					if (_document.IsSystemTemplate)
						MenuCommand("SaveAs");
					else
					{
						// If this check returns true, the whole command stops here. That skips the
						// save, the handler, the history reset and the name check after the
						// switch.
						if (CheckLanguageOpenedDirty())
							return;
						// These two updates run before Document.Save, so the document is saved
						// only after both have been applied.
						PreviewUpdateData();
						UpdateRuntimeViewOrder();
						Document.Save();
						// The saved handler is raised even when the save was cancelled. Only the
						// undo reset below checks SaveCancel.
						if (savedHandler != null)
							savedHandler(this, new EventArgs());
						// As in Save and Save As, a cancelled save keeps the undo history.
						if (!((GDocument)Document).SaveCancel)
							m_oUndoRedoHistory.Clear();
						// Tab owners and pending data are refreshed after every save attempt,
						// whether or not it was cancelled.
						UpdateTabsOwners();
						BeforeUpdateData();
					}
					break;


				// Same sequence as SaveAll, except that OnSelected also runs after the tab owners
				// are updated.
				case "Save":
					if (_document.IsSystemTemplate)
						MenuCommand("SaveAs");
					else
					{
						if (CheckLanguageOpenedDirty())
							return;
						PreviewUpdateData();
						UpdateRuntimeViewOrder();
						Document.Save();
						if (savedHandler != null)
							savedHandler(this, new EventArgs());
						if (!((GDocument)Document).SaveCancel)
							m_oUndoRedoHistory.Clear();
						UpdateTabsOwners();
						OnSelected();
						BeforeUpdateData();
					}
					break;
				case "SaveAs":
					{
						// The install path of the system images is read before SaveAs runs, while
						// the document still reports it.
						string systemImagesPath = null;
						if (_document.NeedDeleteSystemImages)
							systemImagesPath = _document.GetSystemImagesTemplateInstallPath();
						// An early return here leaves NeedDeleteSystemImages set, so a later
						// SaveAs will try the image step again.
						if (CheckLanguageOpenedDirty())
							return;
						PreviewUpdateData();
						UpdateRuntimeViewOrder();
						Document.SaveAs();
						if (savedHandler != null)
							savedHandler(this, new EventArgs());
						if (!((GDocument)Document).SaveCancel)
							m_oUndoRedoHistory.Clear();
						UpdateTabsOwners();
						BeforeUpdateData();
						// After the save, the flag is cleared first, and the folder step runs only
						// if the remembered directory still exists. Every occurrence of the
						// install root in the path is replaced with the system images root. For
						// example, a path of the install root plus "\\Pumps" becomes the system
						// images root plus "\\Pumps".
						if (_document.NeedDeleteSystemImages)
						{
							_document.NeedDeleteSystemImages = false;
							if (!string.IsNullOrEmpty(systemImagesPath) && Directory.Exists(systemImagesPath))
								UpdateImageFolder(systemImagesPath.Replace(Paths.SystemImagesInstallPath, Paths.SystemImagesPath));
						}
						break;
					}

				// Unlike the other tool changes, this branch finalizes unconditionally, sets the
				// tool to None and releases the canvas mouse capture. It sets the cursor only on
				// topCanvas, not on offsetPanel.
				case "DeselectGraphicsObjects":
					{
						m_oGOCreateTool.Finalize(false, null);
						m_oGOCreateTool.CurrentTool = GraphicsObjects.None;
						topCanvas.ReleaseMouseCapture();
						topCanvas.Cursor = m_oGOCreateTool.CurrentCursor();
						break;
					}

				case "GraphicsInsertNetControl":
					{
						// The dialog is modal and centred on the main window. Its result is read
						// from its own properties, not from the ShowDialog return value.
						SelectControl dlg = new SelectControl(this);

						dlg.Owner = Application.Current.MainWindow;
						dlg.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
						dlg.ShowDialog();
						// The control tool is armed only when a type was chosen and the dialog
						// flag is set. Closing the dialog any other way goes to
						// SelectControl_Finalize.
						if (dlg.SelectedType != null && dlg.dialog)
						{

							m_oGOCreateTool.NetControl = dlg.SelectedType;
							m_oGOCreateTool.CurrentTool = GraphicsObjects.NetControl;
							m_oGOCreateTool.NetControlBrowseable = dlg.SelectedIsBrowseable;
							offsetPanel.Cursor = m_oGOCreateTool.CurrentCursor();
							topCanvas.Cursor = m_oGOCreateTool.CurrentCursor();
						}
						else
							SelectControl_Finalize();

						break;
					}

				// Insert commands share one pattern. The create tool is switched to the object
				// kind, and both offsetPanel and topCanvas take the cursor that tool reports, so
				// the cursor matches wherever the pointer is. The object itself is placed later,
				// by the create tool.
				case "GraphicsInsertVideoPlayer":
					{
						m_oGOCreateTool.CurrentTool = GraphicsObjects.VideoPlayer;
						offsetPanel.Cursor = m_oGOCreateTool.CurrentCursor();
						topCanvas.Cursor = m_oGOCreateTool.CurrentCursor();
						break;
					}
						
				case "GraphicsInsertButton":
					{
						m_oGOCreateTool.CurrentTool = GraphicsObjects.Button;
						offsetPanel.Cursor = m_oGOCreateTool.CurrentCursor();
						topCanvas.Cursor = m_oGOCreateTool.CurrentCursor();
						break;
					}

				case "GraphicsInsertCheckBox":
					{
						m_oGOCreateTool.CurrentTool = GraphicsObjects.CheckBox;
						offsetPanel.Cursor = m_oGOCreateTool.CurrentCursor();
						topCanvas.Cursor = m_oGOCreateTool.CurrentCursor();
						break;
					}
				case "GraphicsInsertRadioButton":
					{
						m_oGOCreateTool.CurrentTool = GraphicsObjects.RadioButton;
						offsetPanel.Cursor = m_oGOCreateTool.CurrentCursor();
						topCanvas.Cursor = m_oGOCreateTool.CurrentCursor();
						break;
					}

				case "GraphicsInsertComboBox":
					{
						m_oGOCreateTool.CurrentTool = GraphicsObjects.ComboBox;
						offsetPanel.Cursor = m_oGOCreateTool.CurrentCursor();
						topCanvas.Cursor = m_oGOCreateTool.CurrentCursor();
						break;
					}

				case "GraphicsInsertListBox":
					{
						m_oGOCreateTool.CurrentTool = GraphicsObjects.ListBox;
						offsetPanel.Cursor = m_oGOCreateTool.CurrentCursor();
						topCanvas.Cursor = m_oGOCreateTool.CurrentCursor();
						break;
					}

				// Grouping and ungrouping act at once on the view; they do not arm a create tool.
				case "GraphicsInsertObjGrouping":
					{
						Grouping();
						break;
					}

				case "GraphicsInsertObjUngrouping":
					{
						Ungrouping();
						break;
					}

				case "GraphicsInsertMatrixGrid":
					{
						m_oGOCreateTool.CurrentTool = GraphicsObjects.MatrixGrid;
						offsetPanel.Cursor = m_oGOCreateTool.CurrentCursor();
						topCanvas.Cursor = m_oGOCreateTool.CurrentCursor();
						break;
					}

				case "GraphicsInsertSmartMessage":
					{
						m_oGOCreateTool.CurrentTool = GraphicsObjects.SmartMessage;
						offsetPanel.Cursor = m_oGOCreateTool.CurrentCursor();
						topCanvas.Cursor = m_oGOCreateTool.CurrentCursor();
						break;
					}
				case "GraphicsInsertAlarm":
					{
						m_oGOCreateTool.CurrentTool = GraphicsObjects.Alarm;
						offsetPanel.Cursor = m_oGOCreateTool.CurrentCursor();
						topCanvas.Cursor = m_oGOCreateTool.CurrentCursor();
						break;
					}

				case "GraphicsInsertBarGraph":
					{
						m_oGOCreateTool.CurrentTool = GraphicsObjects.BarGraph;
						offsetPanel.Cursor = m_oGOCreateTool.CurrentCursor();
						topCanvas.Cursor = m_oGOCreateTool.CurrentCursor();
						break;
					}

				case "GraphicsInsertScatterGraph":
					{
						m_oGOCreateTool.CurrentTool = GraphicsObjects.ScatterGraph;
						offsetPanel.Cursor = m_oGOCreateTool.CurrentCursor();
						topCanvas.Cursor = m_oGOCreateTool.CurrentCursor();
						break;
					}

				case "GraphicsInsertTrend":
					{
						m_oGOCreateTool.CurrentTool = GraphicsObjects.Trend;
						offsetPanel.Cursor = m_oGOCreateTool.CurrentCursor();
						topCanvas.Cursor = m_oGOCreateTool.CurrentCursor();
						break;
					}

				case "GraphicsInsertTrendScottPlot":
					{
						m_oGOCreateTool.CurrentTool = GraphicsObjects.TrendScottPlot;
						offsetPanel.Cursor = m_oGOCreateTool.CurrentCursor();
						topCanvas.Cursor = m_oGOCreateTool.CurrentCursor();
						break;
					}

				case "GraphicsInsertPieGraph":
					{
						m_oGOCreateTool.CurrentTool = GraphicsObjects.PieGraph;
						offsetPanel.Cursor = m_oGOCreateTool.CurrentCursor();
						topCanvas.Cursor = m_oGOCreateTool.CurrentCursor();
						break;
					}

				case "GraphicsInsertGroupbox":
					{
						m_oGOCreateTool.CurrentTool = GraphicsObjects.GroupBox;
						offsetPanel.Cursor = m_oGOCreateTool.CurrentCursor();
						topCanvas.Cursor = m_oGOCreateTool.CurrentCursor();
						break;
					}

				case "GraphicsInsertGroupScreen":
					{
						m_oGOCreateTool.CurrentTool = GraphicsObjects.GroupScreen;
						offsetPanel.Cursor = m_oGOCreateTool.CurrentCursor();
						topCanvas.Cursor = m_oGOCreateTool.CurrentCursor();
						break;
					}

				case "GraphicsInsertDashboard":
					{
						m_oGOCreateTool.CurrentTool = GraphicsObjects.Dashboard;
						offsetPanel.Cursor = m_oGOCreateTool.CurrentCursor();
						topCanvas.Cursor = m_oGOCreateTool.CurrentCursor();
						break;
					}

				case "GraphicsInsertDataGrid":
					{
						m_oGOCreateTool.CurrentTool = GraphicsObjects.DataGrid;
						offsetPanel.Cursor = m_oGOCreateTool.CurrentCursor();
						topCanvas.Cursor = m_oGOCreateTool.CurrentCursor();
						break;
					}

				case "GraphicsInsertBrowser":
					{
						m_oGOCreateTool.CurrentTool = GraphicsObjects.Browser;
						offsetPanel.Cursor = m_oGOCreateTool.CurrentCursor();
						topCanvas.Cursor = m_oGOCreateTool.CurrentCursor();
						break;
					}

				case "GraphicsInsertMultiTagViewer":
					{
						m_oGOCreateTool.CurrentTool = GraphicsObjects.MultitagViewer;
						offsetPanel.Cursor = m_oGOCreateTool.CurrentCursor();
						topCanvas.Cursor = m_oGOCreateTool.CurrentCursor();
						break;
					}


				// The user object browser is shown without its flag set. Only a DialogResult of
				// true arms the tool; a false or null result goes to SelectControl_Finalize.
				case "GraphicsInsertUserObject":
					{
						UserObjectsBrowser dlg = new UserObjectsBrowser(false);
						dlg.Owner = Application.Current.MainWindow;
						dlg.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
						dlg.ShowDialog();

						if (dlg.DialogResult == true)
						{
							// The tag dictionary from the dialog is copied into a list of
							// ObjectTagItem, one entry per key, in the dictionary's enumeration
							// order.
							List<ObjectTagItem> tags = new List<ObjectTagItem>();
							foreach (string tagName in dlg.objTags.Keys)
							{
								string tagValue = "";
								if (dlg.objTags.TryGetValue(tagName, out tagValue))
									tags.Add(new ObjectTagItem(tagName, tagValue));
							}

							// The tags, children, parent name and background choice are all set on
							// the tool before it is switched to UserObject. If the create tool is
							// null, the dialog's choices are dropped and no cursor changes.
							if (m_oGOCreateTool != null)
							{
								m_oGOCreateTool.UserObjectTags = tags;
								m_oGOCreateTool.UserObjectChildren = dlg.children;
								m_oGOCreateTool.UserObjectParentName = dlg.parentName;
								m_oGOCreateTool.UserObjectIncludeBackground = dlg.includeBackground;
								m_oGOCreateTool.CurrentTool = GraphicsObjects.UserObject;
								offsetPanel.Cursor = m_oGOCreateTool.CurrentCursor();
								topCanvas.Cursor = m_oGOCreateTool.CurrentCursor();
							}
						}
						else
							SelectControl_Finalize();
						break;
					}

				case "GraphicsInsertLabel":
					{
						m_oGOCreateTool.CurrentTool = GraphicsObjects.Label;
						offsetPanel.Cursor = m_oGOCreateTool.CurrentCursor();
						topCanvas.Cursor = m_oGOCreateTool.CurrentCursor();
						break;
					}

				case "GraphicsInsertPolyLine":
					{
						m_oGOCreateTool.CurrentTool = GraphicsObjects.PolyLine;
						offsetPanel.Cursor = m_oGOCreateTool.CurrentCursor();
						topCanvas.Cursor = m_oGOCreateTool.CurrentCursor();
						break;
					}

				case "GraphicsInsertPolygon":
					{
						m_oGOCreateTool.CurrentTool = GraphicsObjects.Polygon;
						offsetPanel.Cursor = m_oGOCreateTool.CurrentCursor();
						topCanvas.Cursor = m_oGOCreateTool.CurrentCursor();
						break;
					}

				case "GraphicsInsertLine":
					{
						m_oGOCreateTool.CurrentTool = GraphicsObjects.Line;
						offsetPanel.Cursor = m_oGOCreateTool.CurrentCursor();
						topCanvas.Cursor = m_oGOCreateTool.CurrentCursor();
						break;
					}

				case "GraphicsInsertTab":
					{
						m_oGOCreateTool.CurrentTool = GraphicsObjects.Tab;
						offsetPanel.Cursor = m_oGOCreateTool.CurrentCursor();
						topCanvas.Cursor = m_oGOCreateTool.CurrentCursor();
						break;
					}

				case "GraphicsInsertRectangle":
					{
						m_oGOCreateTool.CurrentTool = GraphicsObjects.Rectangle;
						offsetPanel.Cursor = m_oGOCreateTool.CurrentCursor();
						topCanvas.Cursor = m_oGOCreateTool.CurrentCursor();
						break;
					}

				case "GraphicsInsertEllipse":
					{
						m_oGOCreateTool.CurrentTool = GraphicsObjects.Ellipse;
						offsetPanel.Cursor = m_oGOCreateTool.CurrentCursor();
						topCanvas.Cursor = m_oGOCreateTool.CurrentCursor();
						break;
					}

				case "GraphicsInsertSlider":
					{
						m_oGOCreateTool.CurrentTool = GraphicsObjects.Slider;
						offsetPanel.Cursor = m_oGOCreateTool.CurrentCursor();
						topCanvas.Cursor = m_oGOCreateTool.CurrentCursor();
						break;
					}

				// Both command names arm the same TextBox tool.
				case "GraphicsInsertTextBox":
				case "GraphicsInsertEditBox":
					{
						m_oGOCreateTool.CurrentTool = GraphicsObjects.TextBox;
						offsetPanel.Cursor = m_oGOCreateTool.CurrentCursor();
						topCanvas.Cursor = m_oGOCreateTool.CurrentCursor();
						break;
					}

				case "GraphicsInsertBitmap":
					{
						m_oGOCreateTool.CurrentTool = GraphicsObjects.Bitmap;
						offsetPanel.Cursor = m_oGOCreateTool.CurrentCursor();
						topCanvas.Cursor = m_oGOCreateTool.CurrentCursor();
						break;
					}

				case "GraphicsInsertSymbol":
					{
						m_oGOCreateTool.CurrentTool = GraphicsObjects.Symbol;
						offsetPanel.Cursor = m_oGOCreateTool.CurrentCursor();
						topCanvas.Cursor = m_oGOCreateTool.CurrentCursor();
						break;
					}

				case "GraphicsInsertMenu":
					{
						m_oGOCreateTool.CurrentTool = GraphicsObjects.Menu;
						offsetPanel.Cursor = m_oGOCreateTool.CurrentCursor();
						topCanvas.Cursor = m_oGOCreateTool.CurrentCursor();
						break;
					}

				case "GraphicsInsertDateTimePicker":
					{
						m_oGOCreateTool.CurrentTool = GraphicsObjects.DateTimePicker;
						offsetPanel.Cursor = m_oGOCreateTool.CurrentCursor();
						topCanvas.Cursor = m_oGOCreateTool.CurrentCursor();
						break;
					}

				// Deletes whatever is currently selected in the view.
				case "GraphicsDelete":
					{
						DeleteSelectedObjects();
						break;
					}

				case "Undo":
					{
						// The script view is refreshed after each undo or redo, so it shows the
						// state that the history step restored.
						Undo();
						ScriptViewUpdate(0, 0);
						break;
					}

				case "Redo":
					{
						Redo();
						ScriptViewUpdate(0, 0);
						break;
					}

				case "CopyExecuted":
					{
						// Calls the copy command handler directly, with no sender and no event
						// arguments.
						CopyExecuted(null, null);
						break;
					}

				case "ResizeWidth":
					{
						Graphics.Objects.IGraphicObject obj;
						// Resizing needs at least two selected objects. The object at the end of
						// the selection list is the reference, and the flags choose the
						// dimensions, here width only. For example, with A, B and C selected, C is
						// the reference. With one or no object selected, the command does nothing.
						if (m_oSelectedObjects.Count > 1)
						{
							obj = m_oSelectedObjects[m_oSelectedObjects.Count - 1];
							Resize(true, false, obj);
							// The view's record of the selected items is refreshed after the sizes
							// change.
							UpdateGViewSelectedItems();
						}
						break;
					}
				case "ResizeHeight":
					{
						// Same rule as ResizeWidth: two or more objects must be selected, the last
						// one is the reference, and only the height changes.
						Graphics.Objects.IGraphicObject obj;
						if (m_oSelectedObjects.Count > 1)
						{
							obj = m_oSelectedObjects[m_oSelectedObjects.Count - 1];
							Resize(false, true, obj);
							UpdateGViewSelectedItems();
						}
						break;
					}
				case "ResizeWidthHeight":
					{
						// Same rule again, with both width and height taken from the last selected
						// object.
						Graphics.Objects.IGraphicObject obj;
						if (m_oSelectedObjects.Count > 1)
						{
							obj = m_oSelectedObjects[m_oSelectedObjects.Count - 1];
							Resize(true, true, obj);
							UpdateGViewSelectedItems();
						}
						break;
					}
				case "AlignLefts":
					{
						// Each alignment command follows the resize rule. It needs two or more
						// selected objects, uses the last one in the list as the anchor, and then
						// refreshes the selected items.
						Graphics.Objects.IGraphicObject obj;

						if (m_oSelectedObjects.Count > 1)
						{
							obj = m_oSelectedObjects[m_oSelectedObjects.Count - 1];
							AlignLefts(obj);
							UpdateGViewSelectedItems();
						}
						break;
					}
				case "AlignRights":
					{
						Graphics.Objects.IGraphicObject obj;

						if (m_oSelectedObjects.Count > 1)
						{
							obj = m_oSelectedObjects[m_oSelectedObjects.Count - 1];
							AlignRights(obj);
							UpdateGViewSelectedItems();
						}
						break;
					}
				case "AlignTops":
					{
						Graphics.Objects.IGraphicObject obj;

						if (m_oSelectedObjects.Count > 1)
						{
							obj = m_oSelectedObjects[m_oSelectedObjects.Count - 1];
							AlignTops(obj);
							UpdateGViewSelectedItems();
						}

						break;
					}
				case "AlignBottoms":
					{
						Graphics.Objects.IGraphicObject obj;

						if (m_oSelectedObjects.Count > 1)
						{
							obj = m_oSelectedObjects[m_oSelectedObjects.Count - 1];
							AlignBottoms(obj);
							UpdateGViewSelectedItems();
						}

						break;
					}
				case "AlignCenters":
					{
						Graphics.Objects.IGraphicObject obj;

						if (m_oSelectedObjects.Count > 1)
						{
							obj = m_oSelectedObjects[m_oSelectedObjects.Count - 1];
							AlignCenters(obj);
							UpdateGViewSelectedItems();
						}

						break;
					}
				case "AlignMiddles":
					{
						Graphics.Objects.IGraphicObject obj;

						if (m_oSelectedObjects.Count > 1)
						{
							obj = m_oSelectedObjects[m_oSelectedObjects.Count - 1];
							AlignMiddles(obj);
							UpdateGViewSelectedItems();
						}

						break;
					}
				// The spacing commands use the same guard and anchor. How much the spacing grows,
				// shrinks or is equalised is decided inside each called method.
				case "IncreaseHorizontalSpacing":
					{
						Graphics.Objects.IGraphicObject obj;

						if (m_oSelectedObjects.Count > 1)
						{
							obj = m_oSelectedObjects[m_oSelectedObjects.Count - 1];
							IncreaseHorizontalSpacing(obj);
							UpdateGViewSelectedItems();
						}

						break;
					}

				case "DecreaseHorizontalSpacing":
					{
						Graphics.Objects.IGraphicObject obj;

						if (m_oSelectedObjects.Count > 1)
						{
							obj = m_oSelectedObjects[m_oSelectedObjects.Count - 1];
							DecreaseHorizontalSpacing(obj);
							UpdateGViewSelectedItems();
						}

						break;
					}

				case "IncreaseVerticalSpacing":
					{
						Graphics.Objects.IGraphicObject obj;

						if (m_oSelectedObjects.Count > 1)
						{
							obj = m_oSelectedObjects[m_oSelectedObjects.Count - 1];
							IncreaseVerticalSpacing(obj);
							UpdateGViewSelectedItems();
						}

						break;
					}
				case "DecreaseVerticalSpacing":
					{
						Graphics.Objects.IGraphicObject obj;

						if (m_oSelectedObjects.Count > 1)
						{
							obj = m_oSelectedObjects[m_oSelectedObjects.Count - 1];
							DecreaseVerticalSpacing(obj);
							UpdateGViewSelectedItems();
						}

						break;
					}

				case "MakeHorizontalSpacingEqual":
					{
						Graphics.Objects.IGraphicObject obj;

						if (m_oSelectedObjects.Count > 1)
						{
							obj = m_oSelectedObjects[m_oSelectedObjects.Count - 1];
							MakeHorizontalSpacingEqual(obj);
							UpdateGViewSelectedItems();
						}

						break;
					}

				case "MakeVerticalSpacingEqual":
					{
						Graphics.Objects.IGraphicObject obj;

						if (m_oSelectedObjects.Count > 1)
						{
							obj = m_oSelectedObjects[m_oSelectedObjects.Count - 1];
							MakeVerticalSpacingEqual(obj);
							UpdateGViewSelectedItems();
						}

						break;
					}

				// Removing spacing also needs two or more selected objects, with the last one
				// passed as the anchor.
				case "RemoveHorizontalSpacing":
					{
						Graphics.Objects.IGraphicObject obj;

						if (m_oSelectedObjects.Count > 1)
						{
							obj = m_oSelectedObjects[m_oSelectedObjects.Count - 1];
							RemoveHorizontalSpacing(obj);
							UpdateGViewSelectedItems();
						}

						break;
					}

				case "RemoveVerticalSpacing":
					{
						Graphics.Objects.IGraphicObject obj;

						if (m_oSelectedObjects.Count > 1)
						{
							obj = m_oSelectedObjects[m_oSelectedObjects.Count - 1];
							RemoveVerticalSpacing(obj);
							UpdateGViewSelectedItems();
						}

						break;
					}

				// Z-order commands need only one selected object, and they pass the whole
				// selection list rather than a single anchor.
				case "MoveToFront":
					{
						if (m_oSelectedObjects.Count > 0)
						{
							MoveToFront(m_oSelectedObjects);
						}
						break;
					}

				// Passes the whole selection list, like MoveToFront, and needs only one selected
				// object.
				case "MoveTopmost":
					{
						if (m_oSelectedObjects.Count > 0)
						{
							MoveTopmost(m_oSelectedObjects);
						}

						break;
					}

				// The backward moves use the same one-object guard as the forward moves.
				case "MoveToBack":
					{
						if (m_oSelectedObjects.Count > 0)
						{
							MoveToBack(m_oSelectedObjects);
						}

						break;
					}

				case "MoveBackmost":
					{
						if (m_oSelectedObjects.Count > 0)
						{
							MoveBackmost(m_oSelectedObjects);
						}

						break;
					}

				default:
					{
						// Any command string not matched above clears the current tool.
						CleanTool();
						break;
					}
			}

			// Runs only for the three save commands, and only when the save was not cancelled and
			// the name differs from the one captured at entry. Early returns inside a save branch
			// never get here.
			if (cmd == "Save" || cmd == "SaveAs" || cmd == "SaveAll")
			{
				if (!_document.SaveCancel && docName != _document.Name)
					UpdateDocName();
			}
		}
	}
}
