/*
 * Resizes the chosen graphic objects to match a reference object's width and/or height as one
 * undoable step, and implements the view's Undo and Redo. Undo and Redo follow the same sequence:
 * stop on empty history or a nested call, let the common-properties panel handle a multi-selection
 * first, remember a single selection, step the history, and select the document or user object if
 * nothing stays selected. They then rebuild the graphics list and reselect the remembered object
 * if it still exists.
 */
using System;
using System.ComponentModel;
using System.Windows.Controls;
using Editors;
using Graphics.Objects;
using App.Undo.Size;

namespace Graphics
{
	public partial class GView : Grid, IView, ISelectable, IDisposable, INotifyPropertyChanged
	{
		/// <summary>
		/// Only objects that are neither the reference nor point-based, and that differ in a
		/// requested dimension, are changed. For example, with a 100x50 reference and only isWidth
		/// set, an 80x50 object records a memento of height 50 and width 80, then gets width 100.
		/// </summary>
		private void Resize(bool isWidth, bool isHeight, IGraphicObject oReferencedObject)

		{

			var minHeight = oReferencedObject.Size._Height;
			var minWidth = oReferencedObject.Size._Width;

			var objects = GetObjectsToAlignResizeOrSpacing();

			// All mementos recorded up to EndCompoundDo form one entry, so a single Undo reverts
			// the whole resize.
			m_oUndoRedoHistory.BeginCompoundDo();

			foreach(var oGraphicObject in objects)
			{

				if (oGraphicObject != oReferencedObject && !(oGraphicObject is AbstractGObjectWithPoints))
				{

					// The memento records the object by its position in m_oGraphicsArray.
					var index = m_oGraphicsArray.IndexOf(oGraphicObject);

					if ((isWidth && oGraphicObject.Size._Width != minWidth) || (isHeight && oGraphicObject.Size._Height != minHeight))
					{
						// The memento is recorded before the size changes, so it holds the old
						// height and width.
						m_oUndoRedoHistory.Do(new SizeMemento(index, oGraphicObject.Size._Height, oGraphicObject.Size._Width));

						if (isWidth)
						{
							oGraphicObject.Size._Width = minWidth;
						}
						if (isHeight)
						{
							oGraphicObject.Size._Height = minHeight;
						}
					}

				}

			}

			m_oUndoRedoHistory.EndCompoundDo();
			UpdateScrollViewerOffset();
		}


		public void Undo()
		{
			if (!m_oUndoRedoHistory.CanUndo)
			{
				return;
			}
			if (m_oUndoRedoHistory.InUndoRedo)
			{
				return;
			}

			IGraphicObject tempSelected = null;
			// While this flag is set, another Undo or Redo call returns early; it is cleared only
			// after the rebuild below.
			m_oUndoRedoHistory.InUndoRedo = true;

			if (m_oCommonProperties.SelectedItems.Count > 1)
			{
				if (!m_oCommonProperties.Undo())
				{
					UpdateGViewSelectedItems();
				}
			}

			if (SelectedObjects.Count == 1)
			{
				tempSelected = SelectedObjects[0];
			}

			m_oUndoRedoHistory.Undo();

			if (SelectedObjects.Count == 0)
			{
				if (_document.IsUserObject)
				{
					ObjectMouseDown(getPropertyForUserObject(), null);
				}
				else
				{
					ObjectMouseDown(getPropertyForDoc(), null);
				}
			}

			SyncronizeUndoRedoListAndUI();
            ReorderGraphicsArray();
            _document.IsDirty = true;
            // The cached original sizes and locations are cleared because the history step has
            // changed the objects.
            m_oOriginalSize.Clear();
            m_oOriginalLocation.Clear();
            m_oUndoRedoHistory.ClearIsDirty(_document);
            _document.UpdateObjectsMap();
            GraphicsObjectsClear();
            GraphicObjectsFill(false);
            m_oUndoRedoHistory.InUndoRedo = false;

            if (tempSelected != null)
            {
                // The history step may have removed the remembered object, so it is reselected
                // only if its ItemName is still in the refreshed map.
                if (_document.GraphicObjectMap.ContainsKey(((AbstractGObject)tempSelected).ItemName))
				{
                    GView_OnSelectedGraphicObject(tempSelected, true);
                }
            }

            UpdateComboBoxItems();
        }


		public void Redo()
		{
			if (!m_oUndoRedoHistory.CanRedo)
			{

				return;
			}
			if (m_oUndoRedoHistory.InUndoRedo)
			{
				return;
			}

			IGraphicObject tempSelected = null;
			m_oUndoRedoHistory.InUndoRedo = true;

			if (m_oCommonProperties.SelectedItems.Count > 1)
			{
				if (!m_oCommonProperties.Redo())
				{
					UpdateGViewSelectedItems();
				}
			}

			if (SelectedObjects.Count == 1)
			{
				tempSelected = SelectedObjects[0];
			}

			m_oUndoRedoHistory.Redo();

			if (SelectedObjects.Count == 0)
			{
				if (_document.IsUserObject)
				{
					ObjectMouseDown(getPropertyForUserObject(), null);
				}
				else
				{
					ObjectMouseDown(getPropertyForDoc(), null);
				}
			}

			// The document's own InUndoRedo flag is set only around the synchronization call.
			_document.InUndoRedo = true;
			SyncronizeUndoRedoListAndUI();
			_document.InUndoRedo = false;

			ReorderGraphicsArray();
			_document.IsDirty = true;
			m_oOriginalSize.Clear();
			m_oOriginalLocation.Clear();
			_document.UpdateObjectsMap();
			GraphicsObjectsClear();
            GraphicObjectsFill(false);
            m_oUndoRedoHistory.InUndoRedo = false;

			if (tempSelected != null)
			{
                if (_document.GraphicObjectMap.ContainsKey(((AbstractGObject)tempSelected).ItemName))
                {
                    GView_OnSelectedGraphicObject(tempSelected, true);
                }
            }

			UpdateComboBoxItems();
        }

    }

}
