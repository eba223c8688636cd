/*
 * Repositions the objects returned by GetObjectsToAlignResizeOrSpacing on the vertical axis, as
 * part of GView. Two methods first insertion-sort the objects by top edge, keep the topmost object
 * fixed and stack the rest below it, each one a computed gap under the previous one's bottom.
 * AlignBottoms moves every other object so its bottom matches a reference object's bottom. Each
 * method makes its moves between BeginCompoundDo and EndCompoundDo on m_oUndoRedoHistory.
 */
using Editors;
using Graphics.Mementos;
using Graphics.Objects;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
namespace Graphics
{
    /// <summary>
    /// Interaction logic for GView.xaml
    /// </summary>
    public partial class GView : System.Windows.Controls.Grid, IView, ISelectable, IDisposable, INotifyPropertyChanged
    {
        private void DecreaseVerticalSpacing(IGraphicObject oGraphicObject)
        {
            double dHeightSelectedObjects = 0.0;
            List<IGraphicObject> oGraphicObjectList = new List<IGraphicObject>();
            // Insertion sort by top: an object goes after all objects whose top is less than or
            // equal to its own, so objects with equal tops keep their enumeration order.
            foreach (IGraphicObject oBefore in GetObjectsToAlignResizeOrSpacing())
            {
                int n = 0;
                foreach (IGraphicObject oGraphicObject1 in oGraphicObjectList)
                {
                    if (oGraphicObject1.Location._Top > oBefore.Location._Top)
                        break;
                    ++n;
                }
                oGraphicObjectList.Insert(n, oBefore);
                dHeightSelectedObjects += oBefore.Size._Height;
            }
            double top = System.Linq.Enumerable.First<IGraphicObject>(oGraphicObjectList).Location._Top;
            // The new gap is the current average gap minus 10. For tops 0, 50 and 100, each 20
            // high, with three selected objects: (100 + 20 - 0 - 60) / 2 - 10 = 20. The divisor is
            // m_oSelectedObjects.Count, not the list length.
            double dSpacing = (System.Linq.Enumerable.Last<IGraphicObject>(oGraphicObjectList).Location._Top + System.Linq.Enumerable.Last<IGraphicObject>(oGraphicObjectList).Size._Height - top - dHeightSelectedObjects) / (this.m_oSelectedObjects.Count - 1) - 10.0;
            // A negative result is clamped to 0, so objects end up touching instead of
            // overlapping.
            if (dSpacing < 0.0)
                dSpacing = 0.0;
            // dTopMax tracks the bottom edge of the last object placed, starting with the fixed
            // topmost one.
            double dTopMax = System.Linq.Enumerable.First<IGraphicObject>(oGraphicObjectList).Location._Top + System.Linq.Enumerable.First<IGraphicObject>(oGraphicObjectList).Size._Height;
            this.m_oUndoRedoHistory.BeginCompoundDo();
            foreach (IGraphicObject oGraphicObject2 in oGraphicObjectList)
            {
                if (oGraphicObject2 != System.Linq.Enumerable.First<IGraphicObject>(oGraphicObjectList))
                {
                    double dTop = dTopMax + dSpacing;
                    // Objects derived from AbstractGObjectWithPoints are moved through
                    // Location._Top; all others are moved by setting Canvas.Top on their
                    // Component.
                    if (oGraphicObject2 is AbstractGObjectWithPoints)
                        oGraphicObject2.Location._Top = dTop;
                    else
                        Canvas.SetTop(oGraphicObject2.Component, dTop);
                    dTopMax = dTop + oGraphicObject2.Size._Height;
                }
            }
            this.m_oUndoRedoHistory.EndCompoundDo();
            this.m_bMoving = false;
        }

        private void RemoveVerticalSpacing(IGraphicObject oGraphicObject)
        {
            List<IGraphicObject> oGraphicObjectList = new List<IGraphicObject>();
            foreach (IGraphicObject oBefore in GetObjectsToAlignResizeOrSpacing())
            {
                int n = 0;
                foreach (IGraphicObject oGraphicObject1 in oGraphicObjectList)
                {
                    if (oGraphicObject1.Location._Top > oBefore.Location._Top)
                        break;
                    ++n;
                }
                oGraphicObjectList.Insert(n, oBefore);
            }
            // With a gap of zero, each object is placed directly under the bottom of the one above
            // it.
            double dSpacing = 0.0;
            // First throws if the list is empty, so at least one object must be available.
            double dTopMax = System.Linq.Enumerable.First<IGraphicObject>(oGraphicObjectList).Location._Top + System.Linq.Enumerable.First<IGraphicObject>(oGraphicObjectList).Size._Height;
            this.m_oUndoRedoHistory.BeginCompoundDo();
            foreach (IGraphicObject oGraphicObject1 in oGraphicObjectList)
            {
                if (oGraphicObject1 != System.Linq.Enumerable.First<IGraphicObject>(oGraphicObjectList))
                {
                    double dTop = dTopMax + dSpacing;
                    if (oGraphicObject1 is AbstractGObjectWithPoints)
                        oGraphicObject1.Location._Top = dTop;
                    else
                        Canvas.SetTop(oGraphicObject1.Component, dTop);
                    dTopMax = dTop + oGraphicObject1.Size._Height;
                }
            }
            this.m_oUndoRedoHistory.EndCompoundDo();
            this.m_bMoving = false;
        }

        private void AlignBottoms(IGraphicObject oGraphicObject)
        {
            // The reference bottom is top plus height, e.g. top 40 and height 60 give 100. An
            // object 30 high is then placed with its top at 70.
            double bottom = oGraphicObject.Location._Top + oGraphicObject.Size._Height;
            this.m_oUndoRedoHistory.BeginCompoundDo();
            foreach (IGraphicObject oGraphicObject1 in GetObjectsToAlignResizeOrSpacing())
            {
                if (oGraphicObject1 != oGraphicObject)
                {
                    double height = oGraphicObject1.Size._Height;
                    if (oGraphicObject1 is AbstractGObjectWithPoints)
                        oGraphicObject1.Location._Top = bottom - height;
                    else
                        Canvas.SetTop(oGraphicObject1.Component, bottom - height);
                }
            }
            this.m_oUndoRedoHistory.EndCompoundDo();
        }
    }
}
