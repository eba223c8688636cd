/*
 * Handles group-related editing in the graph view. It decides whether resize, group and ungroup
 * are allowed, warns when the language file is open with unsaved changes, and rebuilds the object
 * lists after the document name changes. Ungrouping removes the single selected GGrouping and
 * unhooks its handlers. It then places clones of its children either on the top canvas or in the
 * enclosing group, moves them to absolute coordinates, and records the whole change as one
 * compound undo step.
 */
using ConfigSuite.Internationalization;
using Editors;
using GroupMementos;
using Graphics.Mementos;
using Graphics.Objects;
using Graphics.Objects.Properties;
using Kernel;
using Kernel.Helpers;
using Microsoft.Win32;
using System.Windows.Documents;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Printing;
using System.Windows;
using System.Windows.Controls;

namespace Graphics
{
    //******************************************************************************
    //*
    //******************************************************************************
    public partial class GView
    {
        public void UpdateDocName()
        {
            // Clears the graphic object list and refills it, then refreshes the combo box items.
            GraphicsObjectsClear();
            GraphicObjectsFill(true);
            UpdateComboBoxItems();
        }

        private bool CheckLanguageOpenedDirty()
        {
            // Looks for an open view of Languages.lang under the language path.
            IView view = Document.Editor.Container.IsViewOpened(Path.Combine(Paths.LanaguagePath, "Languages.lang"));
            
            // Returns false when there is no view, no document, or the document has no unsaved
            // changes. Otherwise it warns the user first and returns true.
            if(view != null)
            {
                if (view.Document != null)
                    if (view.Document.IsDirty)
                    {
                        MessageBox.Show(StringTable.Graphics_Save_Language_IsDirty, StringTable.Warning, MessageBoxButton.OK, MessageBoxImage.Warning);

                        return true;
                    }

            }

            return false;
        }

        #region Methodes

        public bool CanResize()
        {
            // Resizing needs at least two objects.
            var oObjectsToAlignResizeOrSpacing = GetObjectsToAlignResizeOrSpacing();

            if (oObjectsToAlignResizeOrSpacing.Count <= 1)
                return false;

            var oGrouping = (from IGraphicObject oObject in oObjectsToAlignResizeOrSpacing where oObject is GGrouping select oObject).ToList();

            // No groupings gives true. Exactly one grouping gives true only if it is the last item
            // in the list. Two or more give false. Example: [rect, group] gives true, while
            // [group, rect] gives false.
            return oGrouping.Count == 0 ? true: oGrouping.Count <= 1 ? oObjectsToAlignResizeOrSpacing[oObjectsToAlignResizeOrSpacing.Count - 1]  is GGrouping ? oObjectsToAlignResizeOrSpacing.Count > 1 :false : false;
        }


        public bool CanGroup()
        {
            // A null selection counts as not groupable. Two or more selected objects are required.
            if (SelectedObjects == null)
                return false;

            return SelectedObjects.Count > 1;
        }

        public bool CanUngroup()
        {
            // True only when exactly one object is selected and it is a GGrouping.
            if (m_oSelectedObjects.Count == 1)
                return m_oSelectedObjects[0] is GGrouping;

            return false;
        }

        /// <summary>
        /// Requires CanUngroup to hold, since it reads the first selected object as a GGrouping
        /// without checking.
        /// </summary>
        private void Ungrouping()
        {
            // Paired with EndCompoundDo at the end, so the whole ungroup is undone as one step.
            m_oUndoRedoHistory.BeginCompoundDo();

            GGrouping oGrouping = m_oSelectedObjects[0] as GGrouping;

            oGrouping.CanChangeSizeLocation = false;

            // Detaches the view's handlers so the removed group no longer reacts to location,
            // size, lock or child changes.
            oGrouping.Location.Top.UnregisterCanChanging(new canChanging(Location_CanChanging));
            oGrouping.Location.Left.UnregisterCanChanging(new canChanging(Location_CanChanging));
            oGrouping.Size.Width.UnregisterCanChanging(new canChanging(Size_CanChanging));
            oGrouping.Size.Height.UnregisterCanChanging(new canChanging(Size_CanChanging));
            oGrouping.UnregisterIsLockedChanged(new PropertyChangedEventHandler(GGrouping_IsLockedChanged));
            oGrouping.UnregisterChildWithPointsCanChanging(new canChanging(SizeLocation_CanChanging));
            oGrouping.Size.Width.UnregisterOnAcceptValueDouble(new AcceptValueDoubleHandler(GroupSize_AcceptValueDoubleEvent));
            oGrouping.Size.Height.UnregisterOnAcceptValueDouble(new AcceptValueDoubleHandler(GroupSize_AcceptValueDoubleEvent));

            // The group's Z index is saved before removal so the clones can take its layer later.
            int iZindex = oGrouping.ZIndex;

            RemoveObject(oGrouping, -1);

            ClearSelection();

            int iIndex = 0;

            List<IGraphicObject> oChildList = new List<IGraphicObject>();

            // A top-level group releases its children to the canvas. A nested group hands them to
            // its own parent group.
            if (oGrouping.ParentGroup == null)
            {
                foreach (IGraphicObject oChild in oGrouping.Children)
                {
                    IGraphicObject oCloneObject = oChild.Clone() as IGraphicObject;

                    RegisterGetObjectStyle(oCloneObject);

                    ((GDocument)Document).RemoveNameUngrouping(oChild);

                    // Only the last child passes false to InsertObject. Every earlier child passes
                    // true.
                    if (iIndex == oGrouping.Children.Count - 1)
                        InsertObject(oCloneObject, new Point(oCloneObject.Location._Left, oCloneObject.Location._Top), false);
                    else
                        InsertObject(oCloneObject, new Point(oCloneObject.Location._Left, oCloneObject.Location._Top), true);

                    iIndex++;

                    topCanvas.Children.Add(oCloneObject.Component);

                    RegisterObjectPreviewMouseWheelEvent(oCloneObject);

                    // Nested groups among the clones get the group handlers that were detached
                    // from the removed group.
                    if (oCloneObject is GGrouping oChildGrouping)
                    {
                        oChildGrouping.RegisterChildWithPointsCanChanging(new canChanging(SizeLocation_CanChanging));
                        oChildGrouping.Size.Width.RegisterOnAcceptValueDouble(new AcceptValueDoubleHandler(GroupSize_AcceptValueDoubleEvent));
                        oChildGrouping.Size.Height.RegisterOnAcceptValueDouble(new AcceptValueDoubleHandler(GroupSize_AcceptValueDoubleEvent));
                    }

                    // Child coordinates are relative to the group. Example: Left 10 in a group at
                    // Left 100 becomes 110. The shift is done with InUndoRedo raised.
                    m_oUndoRedoHistory.InUndoRedo = true;

                    oCloneObject.Location._Top += oGrouping.Location._Top;

                    oCloneObject.Location._Left += oGrouping.Location._Left;

                    m_oUndoRedoHistory.InUndoRedo = false;

                    ((AbstractGObject)oCloneObject).RegisterOnPropertyChanging(new PropertyChangingEventHandler(GView_PropertyChanging));

                    // Inserting at the front reverses the order, so the MoveTo loop handles the
                    // last child first.
                    oChildList.Insert(0, oCloneObject);
                }
            }
            else
            {
                // Iterates over a copy because RemoveChild changes Children during the loop.
                foreach (IGraphicObject oChild in new List<IGraphicObject>(oGrouping.Children))
                {
                    oGrouping.RemoveChild(oChild);

                    IGraphicObject oObject = oChild.Clone() as IGraphicObject;

                    // Records the move into the parent group in the undo history before the child
                    // is added.
                    m_oUndoRedoHistory.Do(new RemoveChildMemento(-1, oGrouping.ParentGroup, oObject));

                    oGrouping.ParentGroup.AddChild(oObject);

                    m_oUndoRedoHistory.InUndoRedo = true;

                    oObject.Location._Top += oGrouping.Location._Top;

                    oObject.Location._Left += oGrouping.Location._Left;

                    m_oUndoRedoHistory.InUndoRedo = false;
                }
            }

            // In the nested branch oChildList stays empty, so this loop does nothing there.
            foreach (IGraphicObject oObject in oChildList)
                MoveTo(oObject, iZindex);

            ReorderGraphicsArray();

            oGrouping.Dispose();

            oGrouping = null;

            m_oUndoRedoHistory.EndCompoundDo();
         
            // The objects map and combo items are refreshed only after the compound step is
            // closed.
            _document.UpdateObjectsMap();

            UpdateComboBoxItems();
        }
        #endregion Methodes
    }
}
