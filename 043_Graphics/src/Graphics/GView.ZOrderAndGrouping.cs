/*
 * Handles z-order moves, grouping of selected objects and ribbon enablement for the graphics view.
 * MoveTo shifts one object by a z-index displacement in three parallel orderings:
 * m_oGraphicsArray, topCanvas.Children and the document. It records a ZOrderMemento for the move.
 * Grouping runs as one compound undo step. It clones the selected objects in ascending ZIndex into
 * a new GGrouping and removes the originals through RemoveObjectFromArray, which records an
 * InsertObjectMemento for each. It then places the group on the canvas where the object above the
 * selection stood. The CanExecute methods gate ribbon buttons on how many objects are selected.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

using App.Undo.ZOrder;
using Editors;
using Graphics.Mementos;
using Graphics.Objects;
using InsertObjectMementos;

namespace Graphics;

public partial class GView : Grid, IView, INotifyPropertyChanged
{
    private void MoveTo(IGraphicObject oGraphicObject, int zindex)
    {
        // Valid targets run from 0 to Items.Count - 2, so with 5 items only 0 to 3 are accepted;
        // other requests are ignored.
        if (zindex < 0 || zindex > _document.Items.Count - 2)
        {
            return;
        }

        // The displacement, not the target, is applied to each ordering: moving from ZIndex 1 to 3
        // gives +2.
        int iZIndexDisplacement = zindex - oGraphicObject.ZIndex;

        if (iZIndexDisplacement != 0)
        {
            int iArrayPos = m_oGraphicsArray.IndexOf(oGraphicObject);

            if (iArrayPos < 0)
            {
                return;
            }

            int iUICompPos = topCanvas.Children.IndexOf(oGraphicObject.Component);

            // All lookups happen before any list is changed, so an object missing from the canvas
            // or document leaves every ordering untouched.
            if (iUICompPos >= 0)
            {
                int iDocumentPos = _document.Items.IndexOf(oGraphicObject);

                if (iDocumentPos < 0)
                {
                    return;
                }

                m_oGraphicsArray.RemoveAt(iArrayPos);

                // After removal the new array slot is kept within 2 to Count - 1: with 7 remaining
                // entries, 4 + 5 = 9 becomes 6.
                int iArrayNewPos = Math.Clamp(iArrayPos + iZIndexDisplacement, 2, m_oGraphicsArray.Count - 1);

                m_oGraphicsArray.Insert(iArrayNewPos, oGraphicObject);

                // The memento stores the old and new array positions and the document position
                // taken before the canvas and document change.
                m_oUndoRedoHistory.Do(new ZOrderMemento(iArrayPos, iArrayNewPos, iDocumentPos));

                topCanvas.Children.RemoveAt(iUICompPos);

                // The upper bound is Count, so a large displacement appends the component as the
                // last child.
                int iUINewPos = Math.Clamp(iUICompPos + iZIndexDisplacement, 0, topCanvas.Children.Count);

                topCanvas.Children.Insert(iUINewPos, oGraphicObject.Component);

                _document.ChangeItemParent(oGraphicObject, iZIndexDisplacement);

                (oGraphicObject as AbstractGObject)!.RefreshZIndex();
            }
        }
    }
    /// <summary>
    /// Does nothing unless a GGrouping exists. Otherwise it keeps the first three entries, then
    /// puts all groupings, then all other objects, each in their previous relative order.
    /// </summary>
    private void ReorderGraphicsArray()
    {
        if (m_oGraphicsArray.Find((obj) => obj is GGrouping) is null)
        {
            return;
        }

        List<object> m_oGraphicsList = m_oGraphicsArray.ToList();

        m_oGraphicsArray.Clear();

        m_oGraphicsArray.Capacity = m_oGraphicsList.Capacity;

        m_oGraphicsArray.AddRange(m_oGraphicsList.GetRange(0, 3));//Esta linea se la utiliza para que se mantenga el IView

        m_oGraphicsArray.AddRange(m_oGraphicsList.Skip(3).Where(obj => obj is GGrouping));
        m_oGraphicsArray.AddRange(m_oGraphicsList.Skip(3).Where(obj => !(obj is GGrouping)));
    }

    /// <summary>
    /// Records the memento, using indexador as the array position and the Document's array
    /// position, before the object leaves the array.
    /// </summary>
    private void RemoveObjectFromArray(IGraphicObject graphicObject, int indexador)
    {
        topCanvas.Children.Remove(graphicObject.Component);

        int iDocumentArrayPos = m_oGraphicsArray.IndexOf(Document);
        m_oUndoRedoHistory.Do(new InsertObjectMemento(indexador, iDocumentArrayPos, graphicObject));

        m_oGraphicsArray.Remove(graphicObject);

        // Bitmap objects release their image when removed.
        if (graphicObject is GBitmap graphicOwnBitmap)
        {
            graphicOwnBitmap.DisposeImage();
        }

        _document.removeObjectFromList(graphicObject, true);
        _document.IsDirty = true;

        GraphicObjectsRemove(graphicObject);
    }

    private void Grouping()
    {
        //No mover de posición, las operaciones recuerdan la posición en el grafico
        m_oUndoRedoHistory.BeginCompoundDo();

        GGrouping groupObject = new GGrouping();
        RegisterGetObjectStyle(groupObject);

        ReorderGraphicsArray();

        SelectedObjects.Sort((first, second) => first.ZIndex.CompareTo(second.ZIndex));

        List<IGraphicObject> groupList = new();

        int iGroupInsertionPos = -1;

        // Finds the highest canvas child index among the selected objects; it stays -1 if none is
        // on the canvas.
        for (int i = 0; i < SelectedObjects.Count; i++)
        {
            if (topCanvas.Children.IndexOf(SelectedObjects[i].Component) > iGroupInsertionPos)
            {
                iGroupInsertionPos = topCanvas.Children.IndexOf(SelectedObjects[i].Component);
            }
        }

        IGraphicObject? topMostObject = null;

        // topMostObject is the item right above the selection on the canvas. It stays null when
        // the selection already ends the child list, and then the group is appended.
        if (iGroupInsertionPos < topCanvas.Children.Count - 1)
        {
            topMostObject = _document.Items.FirstOrDefault(item => topCanvas.Children.IndexOf(item.Component) == iGroupInsertionPos + 1);
        }

        int pos;

        // Each pass takes the selected object with the lowest ZIndex. Selected ZIndexes 4, 2, 7
        // give children in the order 2, 4, 7, and pos is that object's array position before it is
        // removed.
        while (SelectedObjects.Count > 0)
        {
            int iSelectedPos = -1;
            pos = 0;
            int iMinZIndex = int.MaxValue;

            for (int i = 0; i < SelectedObjects.Count; i++)
            {
                if (iMinZIndex > SelectedObjects[i].ZIndex)
                {
                    iMinZIndex = SelectedObjects[i].ZIndex;
                    iSelectedPos = i;
                    pos = m_oGraphicsArray.IndexOf(SelectedObjects[i]);
                }
            }

            var auxObject = SelectedObjects[iSelectedPos];
            // The clone, not the original, becomes the child; its container is cleared and
            // reloaded before grouping.
            IGraphicObject? objCloned = (auxObject as ICloneable)!.Clone() as IGraphicObject;
            objCloned!.CleanContainer();
            objCloned.LoadContainer();
            groupList.Add(objCloned);

            RemoveObjectFromArray(auxObject, pos);

            SelectedObjects.RemoveAt(iSelectedPos);
        }

        groupObject.AddChildren(groupList);

        ((GDocument)Document).RemoveChildName(groupObject);
        ((GDocument)Document).UpdateGrouping(groupObject);

        ClearSelection();

        groupObject.UpdateLocationAndHelpers();

        InsertObject(groupObject, new Point(groupObject.Location._Left, groupObject.Location._Top), false);

        if (topMostObject is not null)
        {
            // The index is read again because removing the originals shifted canvas positions.
            iGroupInsertionPos = topCanvas.Children.IndexOf(topMostObject.Component);
            topCanvas.Children.Insert(iGroupInsertionPos, groupObject.Component);
            _document.reorderObject(groupObject, iGroupInsertionPos);
        }
        else
        {
            topCanvas.Children.Add(groupObject.Component);
        }

        RegisterObjectPreviewMouseWheelEvent(groupObject);

        _document.UpdateObjectsMap();

        UpdateComboBoxItems();

        SetSelectedObject(groupObject);

        // Closing the compound step here makes group creation and all removals a single undo unit;
        // the handlers registered below are not part of it.
        m_oUndoRedoHistory.EndCompoundDo();

        groupObject.SetNotificationChange();

        groupObject.Location.Top.RegisterCanChanging(Location_CanChanging);
        groupObject.Location.Left.RegisterCanChanging(Location_CanChanging);
        groupObject.Size.Width.RegisterCanChanging(Size_CanChanging);
        groupObject.Size.Height.RegisterCanChanging(Size_CanChanging);
        groupObject.RegisterIsLockedChanged(GGrouping_IsLockedChanged);
        groupObject.RegisterChildWithPointsCanChanging(SizeLocation_CanChanging);
        groupObject.Size.Width.RegisterOnAcceptValueDouble(GroupSize_AcceptValueDoubleEvent);
        groupObject.Size.Height.RegisterOnAcceptValueDouble(GroupSize_AcceptValueDoubleEvent);
    }

    public bool CanExecuteRibbons()
    {
        // Si hay más de 1 objeto selecionado entonces se activan los botones Group, Align y Resize de la cinta del menú
        if (m_oSelectedObjects.Count > 1)
        {
            return true;
        }
        else
        {
            return false;
        }

    }

    public bool CanExecuteZIndex()
    {
        // Si hay seleccionado más de 0 objeto entonces se activan los botones de Z Index de la cinta del menú
        if (m_oSelectedObjects.Count > 0)
        {
            return true;
        }

        return false;
    }
    /// <summary>
    /// Returns a new list holding the same object references, so callers can change the list
    /// without altering the selection.
    /// </summary>
    private List<IGraphicObject> GetObjectsToAlignResizeOrSpacing()
    {
        List<IGraphicObject> graphicObjectsClone = new List<IGraphicObject>();

        foreach (IGraphicObject gObject in m_oSelectedObjects)
        {
            graphicObjectsClone.Add(gObject);
        }

        return graphicObjectsClone;
    }

}
