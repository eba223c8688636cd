/*
 * Brings the canvas and the document's object list back in line with m_oGraphicsArray, for example
 * after an undo or redo. It walks the array under a lock, inserts each graphic object whose
 * component is missing from topCanvas, and registers its change handlers. Then it removes every
 * graphic component that is no longer in the array, unregisters the same handlers and drops the
 * object from the document. Finally it refreshes the combo box source if anything changed and
 * selects the newly inserted objects. The register and unregister branches mirror each other by
 * type, so a change to one needs the same change in the other.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Editors;
using Graphics.Objects;
using Kernel.Helpers;
using WPFHelpers;
namespace Graphics
{
    partial class GView
    {
        private void SyncronizeUndoRedoListAndUI()
        {
            var graphicsChanged = false;
            // Holds every component still in the array, including ones already on screen; the
            // removal pass treats any graphic component missing from here as deleted.
            var drawnComponents = new ArrayList();
            var newSelection = new List<IGraphicObject>();
            var aux = m_oGraphicsArray;
            // The lock covers only the add pass; the removal pass below runs after it is released.
            lock (aux)
            {
                for (var index = 0; index < aux.Count; index++)
                {
                    if (!(aux[index] is IGraphicObject temp))
                        continue;
                    drawnComponents.Add(temp.Component);

                    // if not already present on the screen, add to screen
                    if (topCanvas.Children.IndexOf(temp.Component) >= 0)
                        continue;

                    // Label components are not placed on the canvas or in the document list here,
                    // but they still reach GraphicObjectsAdd and handler registration below.
                    if (!(temp.Component is Label))
                    {
                        int i;
                        // The new component goes after its predecessor in the array; e.g. a
                        // predecessor at canvas index 4 gives i = 5.
                        if (index > 0 && aux[index - 1] is IGraphicObject)
                        {
                            i = topCanvas.Children.IndexOf(((IGraphicObject) aux[index - 1]).Component) + 1;
                        }
                        else
                        {
                            // temp.Component was just found absent from the canvas, so IndexOf
                            // returns -1 and i becomes 0, which the i <= 0 check turns into an
                            // append.
                            i = topCanvas.Children.IndexOf(temp.Component) + 1;
                        }

                        if (temp is AbstractGObject)
                        {
                            // For AbstractGObject, ZIndex replaces the position chosen above.
                            i = ((AbstractGObject) temp).ZIndex + 1;
                        }

                        // Zero or negative means no usable position, so i is pushed to the end.
                        if (i <= 0)
                        {
                            i = topCanvas.Children.Count;
                        }

                        // Clamping keeps i + 1 within Insert's range; e.g. ZIndex 9 on a canvas of
                        // 6 children gives i = 10, clamped to 5, inserted at 6, the end. On an
                        // empty canvas i becomes -1 and the insert goes at 0.
                        if (i >= topCanvas.Children.Count)
                        {
                            i = topCanvas.Children.Count - 1;
                        }

                        topCanvas.Children.Insert(i + 1, temp.Component);

                        if (!string.IsNullOrEmpty(temp.Name.NewValue))
                        {
                            temp.Name.NewValue = "";
                        }

                        // The document list gets i as computed, before the +1 shift used for the
                        // canvas insert.
                        _document.InsertObjectToList(i, temp);
                        // Selection is cleared for each inserted object; the final selection is
                        // rebuilt after both passes.
                        ClearSelection();

                        // GViewElement objects are neither selected nor added to the graphic
                        // objects.
                        if (!(temp is GViewElement))
                        {
                            newSelection.Add(temp);
                        }
                    }

                    if (!(temp is GViewElement))
                    {
                        GraphicObjectsAdd(temp);
                        graphicsChanged = true;
                    }

                    // Only objects newly placed in this pass reach this point, since components
                    // already on the canvas skipped ahead.
                    CleanHelperOffsets();

                    // Handler registration and owner updates apply only to AbstractGObject.
                    if (!(temp is AbstractGObject))
                        continue;

                    // Tabs get the document's full name as owner.
                    if (temp is GTab)
                    {
                        ((GTab) temp).TabConfig.Owner = Paths.GetDocumentFullNameFromPath(Document.Path, Document.Editor.Path, Document.Editor.Extention);
                    }

                    // Objects with points send all size and location checks to
                    // SizeLocation_CanChanging; lines also register their four endpoint
                    // coordinates.
                    if (temp is AbstractGObjectWithPoints)
                    {
                        ((AbstractGObjectWithPoints) temp).Location.Left.RegisterCanChanging(SizeLocation_CanChanging);
                        ((AbstractGObjectWithPoints) temp).Size.Width.RegisterCanChanging(SizeLocation_CanChanging);
                        ((AbstractGObjectWithPoints) temp).Size.Height.RegisterCanChanging(SizeLocation_CanChanging);
                        ((AbstractGObjectWithPoints) temp).Location.Top.RegisterCanChanging(SizeLocation_CanChanging);

                        if (temp is GLine)
                        {
                            ((GLine) temp).LinePosition.LineX1.RegisterCanChanging(SizeLocation_CanChanging);
                            ((GLine) temp).LinePosition.LineY1.RegisterCanChanging(SizeLocation_CanChanging);
                            ((GLine) temp).LinePosition.LineX2.RegisterCanChanging(SizeLocation_CanChanging);
                            ((GLine) temp).LinePosition.LineY2.RegisterCanChanging(SizeLocation_CanChanging);
                        }
                    }
                    else if (temp is GGrouping)
                    {
                        // Groups are refreshed in the document, pass the owner name to child tabs,
                        // and get separate location and size handlers plus accept-value, lock and
                        // child handlers.
                        _document.UpdateGrouping(temp);
                        ((GGrouping) temp).UpdateChildrenTabsOwner(Paths.GetDocumentFullNameFromPath(Document.Path, Document.Editor.Path, Document.Editor.Extention));
                        ((GGrouping) temp).Location.Left.RegisterCanChanging(Location_CanChanging);
                        ((GGrouping) temp).Size.Width.RegisterCanChanging(Size_CanChanging);
                        ((GGrouping) temp).Size.Width.RegisterOnAcceptValueDouble(GroupSize_AcceptValueDoubleEvent);
                        ((GGrouping) temp).Size.Height.RegisterCanChanging(Size_CanChanging);
                        ((GGrouping) temp).Size.Height.RegisterOnAcceptValueDouble(GroupSize_AcceptValueDoubleEvent);
                        ((GGrouping) temp).Location.Top.RegisterCanChanging(Location_CanChanging);
                        ((GGrouping) temp).RegisterOnPropertyChanging(GView_PropertyChanging);
                        ((GGrouping) temp).RegisterIsLockedChanged(GGrouping_IsLockedChanged);
                        ((GGrouping) temp).RegisterChildWithPointsCanChanging(SizeLocation_CanChanging);
                    }
                    else
                    {
                        ((AbstractGObject) temp).Location.Left.RegisterCanChanging(Location_CanChanging);
                        ((AbstractGObject) temp).Size.Width.RegisterCanChanging(Size_CanChanging);
                        ((AbstractGObject) temp).Size.Height.RegisterCanChanging(Size_CanChanging);
                        ((AbstractGObject) temp).Location.Top.RegisterCanChanging(Location_CanChanging);
                    }

                    ((AbstractGObject) temp).RegisterOnPropertyChanging(GView_PropertyChanging);
                }
            }

            // clear canvas from deleted/UNDONE elements
            var toBeRemoved = new ArrayList();
            // Only canvas children that map to a graphic object are candidates; other canvas
            // content is left alone. Removal goes through a separate list because Children cannot
            // be changed while it is being enumerated.
            foreach (UIElement temp in topCanvas.Children)
            {
                if (GraphicObjectFromFrameworkElement((FrameworkElement) temp) != null)
                    if (!drawnComponents.Contains(temp))
                    {
                        toBeRemoved.Add(temp);
                    }
            }

            for (var i = 0; i < toBeRemoved.Count; i++)
            {
                topCanvas.Children.Remove((UIElement) toBeRemoved[i]);
                // Matched by reference; a component with no document item is removed from the
                // canvas only.
                var removed = _document.Items.FirstOrDefault(item => ReferenceEquals(item.Component, toBeRemoved[i]));
                if (removed == null)
                    continue;

                // Each branch unregisters exactly what the matching branch in the add pass
                // registered.
                if (removed is AbstractGObjectWithPoints)
                {
                    ((AbstractGObjectWithPoints) removed).Location.Left.UnregisterCanChanging(SizeLocation_CanChanging);
                    ((AbstractGObjectWithPoints) removed).Size.Width.UnregisterCanChanging(SizeLocation_CanChanging);
                    ((AbstractGObjectWithPoints) removed).Size.Height.UnregisterCanChanging(SizeLocation_CanChanging);
                    ((AbstractGObjectWithPoints) removed).Location.Top.UnregisterCanChanging(SizeLocation_CanChanging);

                    if (removed is GLine)
                    {
                        ((GLine) removed).LinePosition.LineX1.UnregisterCanChanging(SizeLocation_CanChanging);
                        ((GLine) removed).LinePosition.LineY1.UnregisterCanChanging(SizeLocation_CanChanging);
                        ((GLine) removed).LinePosition.LineX2.UnregisterCanChanging(SizeLocation_CanChanging);
                        ((GLine) removed).LinePosition.LineY2.UnregisterCanChanging(SizeLocation_CanChanging);
                    }
                }
                else if (removed is GGrouping)
                {
                    // Groups are refreshed in the document and pass the owner name to child tabs
                    // on removal too, as on insertion.
                    _document.UpdateGrouping(removed);
                    ((GGrouping) removed).UpdateChildrenTabsOwner(Paths.GetDocumentFullNameFromPath(Document.Path, Document.Editor.Path, Document.Editor.Extention));
                    ((GGrouping) removed).Location.Left.UnregisterCanChanging(Location_CanChanging);
                    ((GGrouping) removed).Size.Width.UnregisterCanChanging(Size_CanChanging);
                    ((GGrouping) removed).Size.Width.UnregisterOnAcceptValueDouble(GroupSize_AcceptValueDoubleEvent);
                    ((GGrouping) removed).Size.Height.UnregisterCanChanging(Size_CanChanging);
                    ((GGrouping) removed).Size.Height.UnregisterOnAcceptValueDouble(GroupSize_AcceptValueDoubleEvent);
                    ((GGrouping) removed).Location.Top.UnregisterCanChanging(Location_CanChanging);
                    ((GGrouping) removed).UnregisterOnPropertyChanging(GView_PropertyChanging);
                    ((GGrouping) removed).UnregisterIsLockedChanged(GGrouping_IsLockedChanged);
                    ((GGrouping) removed).UnregisterChildWithPointsCanChanging(SizeLocation_CanChanging);
                }
                else if (removed is AbstractGObject)
                {
                    ((AbstractGObject) removed).Location.Left.UnregisterCanChanging(Location_CanChanging);
                    ((AbstractGObject) removed).Size.Width.UnregisterCanChanging(Size_CanChanging);
                    ((AbstractGObject) removed).Size.Height.UnregisterCanChanging(Size_CanChanging);
                    ((AbstractGObject) removed).Location.Top.UnregisterCanChanging(Location_CanChanging);
                }

                (removed as AbstractGObject)?.UnregisterOnPropertyChanging(GView_PropertyChanging);
                // The object leaves both the document list and the graphic objects, the
                // counterpart of InsertObjectToList and GraphicObjectsAdd above.
                _document.removeObjectFromList(removed, true);
                GraphicObjectsRemove(removed);
            }

            // The combo box source is refreshed once, only if something was added or removed.
            if (graphicsChanged || toBeRemoved.Count > 0)
            {
                oComboBox_UpdateSource();
            }

            // Selection is rebuilt only when this call inserted at least one selectable object.
            if (newSelection.Count <= 0)
                return;

            ClearSelection();
            // Runs the document-properties callback, when one is set, before the new selection is
            // built.
            if (selectDocPropertiesCallback != null)
            {
                selectDocPropertiesCallback.Invoke();
            }

            SetSelectedObject(null);
            CleanHelperOffsets();

            // Every new object but the last is added with true and the last with false; e.g. three
            // new objects give two calls with true, then one with false.
            while (newSelection.Count > 1)
            {
                AddObjectToSelection(newSelection[0], true);
                newSelection.RemoveAt(0);
            }

            AddObjectToSelection(newSelection[0], false);
        }
    }
}
