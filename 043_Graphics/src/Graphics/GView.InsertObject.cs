/*
 * Inserts a graphic object into the view at a given point, registers it with the document,
 * autocomplete and the graphics array, records a removal memento for undo, selects it and marks
 * the document dirty. Any exception during insertion shows a warning dialog instead of
 * propagating. Toolbar visibility follows the document's subscription state, and zoom level
 * changes refresh the zoom property and object visibility.
 */
using ConfigSuite.Internationalization;
using Editors;
using Graphics.Objects;
using Kernel.Helpers;
using RemoveObjectMementos;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using WPFHelpers.Dialogs;
namespace Graphics
{
	/// <summary>
	/// Logique d'interaction pour GView.xaml
	/// </summary>
	public partial class GView : Grid, IView, ISelectable, IDisposable, INotifyPropertyChanged
	{
		public void InsertObject(IGraphicObject obj, Point point, bool moreObjToSelect = false)
		{
			try
			{
				int l_iInsertedPosition;
				int l_iObjectIndex;

				// Objects without their own points are placed by location: both the numeric values
				// and the tag expressions are set so they agree, then the canvas position is
				// applied.
				if (!((AbstractGObject)obj).HasPoints)
				{
					obj.Location._Left = point.X;
					obj.Location._Top = point.Y;

					obj.Location._LeftTag.Expression = point.X.ToString();
					obj.Location._TopTag.Expression = point.Y.ToString();

					Canvas.SetLeft(obj.Component, obj.Location._Left);
					Canvas.SetTop(obj.Component, obj.Location._Top);
				}
				if (obj is GTab)
					((GTab)obj).TabConfig.Owner = Paths.GetDocumentFullNameFromPath(Document.Path, Document.Editor.Path, Document.Editor.Extention);
				else if (obj is GGrouping)
					((GGrouping)obj).UpdateChildrenTabsOwner(Paths.GetDocumentFullNameFromPath(Document.Path, Document.Editor.Path, Document.Editor.Extention));

				ObjectsType.Sort(SortByNameAscending);

				_document.AddObjectToList(obj);
				InsertObjectToAutoComplete(obj);

				// Document's index is taken before the object is added and is handed to the
				// memento.
				l_iInsertedPosition = m_oGraphicsArray.IndexOf(Document);

				m_oGraphicsArray.Add(obj);
				GraphicObjectsAdd(obj);
				ReorderGraphicsArray();
				// The index is read after ReorderGraphicsArray, so the memento records the
				// position after reordering rather than where Add appended it.
				l_iObjectIndex = m_oGraphicsArray.IndexOf(obj);
				m_oUndoRedoHistory.Do(new RemoveObjectMemento(l_iObjectIndex, l_iInsertedPosition));

				AddObjectToSelection(obj, moreObjToSelect);
				_document.IsDirty = true;

				((AbstractGObject)obj).RegisterOnPropertyChanging(GView_PropertyChanging);
				obj.Component.ContextMenu = ContextMenu;

				// Selection-changed firing is switched off around the call and restored after;
				// with several selected objects the view itself is passed as the sender.
				if (!moreObjToSelect)
				{
					ScriptView.CanFireSelectionChanged = false;
					if (m_oSelectedObjects.Count > 1)
						GView_OnSelectedGraphicObject(this, true);
					else
						GView_OnSelectedGraphicObject(obj, true);
					ScriptView.CanFireSelectionChanged = true;
				}

				RegisterObjectPreviewMouseWheelEvent(obj);
			}
			catch (Exception ex)
			{
				CustomMessageBox.Show(Window.GetWindow(this), ex.Message, StringTable.GView_InsertObject_Exception, MessageBoxButton.OK, MessageBoxImage.Warning);
			}
		}


		#region Properties
		[HidePropertyAttribute]
		public bool IsSubscribed { get => _document == null ? false : _document.IsSubscribed; }
		[HidePropertyAttribute]
		public Visibility IsToolbarVisible
		{
			get => IsSubscribed ? Visibility.Collapsed : Visibility.Visible;
			// The setter ignores its value; visibility is derived only from IsSubscribed.
			set { }
		}
		[HidePropertyAttribute]
		public bool IsResizingByMouse { get => resizingByMouse; set => resizingByMouse = value; }
		#endregion

		#region Events
		private void ZoomControlerPropertyChangedEventHandler(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "ZoomLevel")
			{
				SetChanged(nameof(CanvasZoomLevel));

				UpdateObjectVisibility(true);
			}
		}
		#endregion

	}
}
