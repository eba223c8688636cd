/*
 * Repositions the objects returned by GetObjectsToAlignResizeOrSpacing along one axis on the
 * view's canvas. Each method first insertion-sorts those objects by their left or top edge, keeps
 * the first one fixed, and then places each later object one gap past the previous object's far
 * edge. All the moves happen between BeginCompoundDo and EndCompoundDo on m_oUndoRedoHistory, and
 * m_bMoving is cleared afterwards.
 */
using Editors;
using Graphics.Mementos;
using Graphics.Objects;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Graphics
{
    public partial class GView : Grid, IView, ISelectable, IDisposable, INotifyPropertyChanged
    {
        #region Spacing private methods
        private void RemoveHorizontalSpacing(IGraphicObject oGraphicObject)
        {
            List<IGraphicObject> oObjectsToReSpace = new List<IGraphicObject>();
            double dElementDifference;
            double dPosition;

            // Insertion sort by left edge: each object goes before the first listed object whose
            // left edge is strictly greater, so objects with equal lefts keep their enumeration
            // order.
            foreach(IGraphicObject graphicObject in GetObjectsToAlignResizeOrSpacing())
            {
                int iIndex = 0;

                foreach (IGraphicObject graphicObjectToRespace in oObjectsToReSpace)
                {
                    if (graphicObjectToRespace.Location._Left > graphicObject.Location._Left)
                    {
                        break;
                    }
                    iIndex++;
                }
                oObjectsToReSpace.Insert(iIndex, graphicObject);
            }
            // With a zero gap each object's left edge lands exactly on the previous object's right
            // edge, so the objects are packed side by side.
            dElementDifference = 0;
            m_oUndoRedoHistory.BeginCompoundDo();
            // First() throws on an empty list, so at least one object must be returned for
            // spacing.
            dPosition = oObjectsToReSpace.First().Location._Left + oObjectsToReSpace.First().Size._Width + dElementDifference;
            foreach (IGraphicObject graphicObject in oObjectsToReSpace)
            {
                if (graphicObject == oObjectsToReSpace.First())
                    continue;
                // Objects derived from AbstractGObjectWithPoints get only their Location updated,
                // not the Canvas.Left attached property.
                if(!(graphicObject is AbstractGObjectWithPoints))
                { 
                    Canvas.SetLeft(graphicObject.Component, dPosition);
                }
                graphicObject.Location._Left = dPosition;
                dPosition = dPosition + graphicObject.Size._Width + dElementDifference;
            }
            m_oUndoRedoHistory.EndCompoundDo();
            m_bMoving = false;
        }
        private void IncreaseVerticalSpacing(IGraphicObject oGraphicObject)
        {
            List<IGraphicObject> oObjectsToReSpace = new List<IGraphicObject>();
            double dObjectTopWhenRespacingStarted;
            double dDifferenceBetweenPointsToReSpace;
            double dReSpacedObjectHeights = 0;
            double dPosition;

            foreach (IGraphicObject graphicObject in GetObjectsToAlignResizeOrSpacing())
            {
                int iIndex = 0;

                foreach (IGraphicObject graphicObjectToRespace in oObjectsToReSpace)
                {
                    if(graphicObjectToRespace.Location._Top > graphicObject.Location._Top)
                    {
                        break;
                    }
                    iIndex++;
                }
                oObjectsToReSpace.Insert(iIndex, graphicObject);

                // The summed heights are later subtracted from the overall span to leave only the
                // empty space between objects.
                dReSpacedObjectHeights = dReSpacedObjectHeights + graphicObject.Size._Height;
            }
            dObjectTopWhenRespacingStarted = oObjectsToReSpace.First().Location._Top;
            // Average gap plus 10. Example: tops 0, 50 and 120, each 20 high, three selected:
            // (120+20-0-60)/2+10 = 50, so the objects move to tops 0, 70 and 140.
            dDifferenceBetweenPointsToReSpace = (oObjectsToReSpace.Last().Location._Top + oObjectsToReSpace.Last().Size._Height - dObjectTopWhenRespacingStarted - dReSpacedObjectHeights) / (m_oSelectedObjects.Count - 1) + 10;
            // Overlapping objects give a negative value, for example tops 0 and 5 with height 20
            // give -5. The gap then falls back to 10.
            if (dDifferenceBetweenPointsToReSpace < 0)
                dDifferenceBetweenPointsToReSpace = 10;
            m_oUndoRedoHistory.BeginCompoundDo();
            // The first object stays where it is, and the others follow below its bottom edge.
            dPosition = oObjectsToReSpace.First().Location._Top + oObjectsToReSpace.First().Size._Height + dDifferenceBetweenPointsToReSpace;
            foreach (IGraphicObject graphicObject in oObjectsToReSpace)
            {
                if (graphicObject == oObjectsToReSpace.First())
                    continue;
                if (!(graphicObject is AbstractGObjectWithPoints))
                {
                    Canvas.SetTop(graphicObject.Component, dPosition);
                }
                graphicObject.Location._Top = dPosition;
                dPosition = dPosition + graphicObject.Size._Height + dDifferenceBetweenPointsToReSpace;
            }
            m_oUndoRedoHistory.EndCompoundDo();
            // m_bMoving is reset after the spacing is done, the same as in
            // RemoveHorizontalSpacing.
            m_bMoving = false;
        }
        #endregion
    }
}
