/*
 * Spaces the objects returned by GetObjectsToAlignResizeOrSpacing evenly along one axis,
 * horizontally or vertically, while the outermost objects keep their outer edges. Each method sums
 * the objects' sizes, sorts the objects by position, and spreads the free space in the span
 * between the gaps. It then moves every object after the first one in sorted order. All moves are
 * made between BeginCompoundDo and EndCompoundDo on m_oUndoRedoHistory, and m_bMoving is cleared
 * at the end.
 */
using Editors;
using ImagesEditor;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Highlighting;
using ICSharpCode.AvalonEdit.Highlighting.Xshd;
using Microsoft.Win32;
using Newtonsoft.Json;
using Graphics.Mementos;
using Graphics.Objects;
using PointF = System.Windows.Point;
using Pen = System.Windows.Media.Pen;
using Brushes = System.Windows.Media.Brushes;
using Brush = System.Windows.Media.Brush;

using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Animation;
using SWTB.SymbolFactory.API;
using System.ComponentModel;
using System.Web;
using ScottPlot;
using ScottPlot.Plottables;
using DynamicExpresso;

namespace Graphics
{
    public partial class GView : Grid, IView, INotifyPropertyChanged
    {
        /// <summary>
        /// Makes all selected objects have equal horizontal spacing by resetting their positions.
        /// </summary>
        private void MakeHorizontalSpacingEqual(IGraphicObject oGraphicObject)
        {
            double dTotalWidth = 0;
            List<IGraphicObject> objectsOrderedByXLocation = null;
            double dDistanceX = 0;
            double spacingToPutBetweenObjects = 0;
            double elementXPosition;
  
            // The summed widths are later subtracted from the occupied span to get the total free
            // space.
            foreach (var graphicObject in GetObjectsToAlignResizeOrSpacing())
            {
                dTotalWidth += graphicObject.Size._Width;
            }

            objectsOrderedByXLocation = new List<IGraphicObject>();
            // Insertion sort by left edge. An object is inserted after all items whose left edge
            // is not greater than its own, so ties keep the enumeration order.
            foreach (var graphicObject in GetObjectsToAlignResizeOrSpacing())
            {
                int i = 0;

                foreach (var item in objectsOrderedByXLocation)
                {
                    if (item.Location._Left > graphicObject.Location._Left)
                        break;
                    i++;
                }
              
                objectsOrderedByXLocation.Insert(i, graphicObject);
            }


            // Example: objects at x=0 (width 10), x=30 (width 10) and x=100 (width 20) give a
            // total width of 40. The span is 100+20-0-40 = 80.
            spacingToPutBetweenObjects = objectsOrderedByXLocation.Last().Location._Left +
                                        objectsOrderedByXLocation.Last().Size._Width -
                                        objectsOrderedByXLocation.First().Location._Left -
                                        dTotalWidth;

            // With three selected objects, the 80 of free space above gives a gap of 80/2 = 40.
            dDistanceX = spacingToPutBetweenObjects /(m_oSelectedObjects.Count - 1);

            // A negative gap means the objects' widths exceed their span because they overlap. A
            // fixed gap of 10 is used instead.
            if (dDistanceX < 0)
                dDistanceX = 10;

            // Continuing the example: the second object goes to 0+10+40 = 50 and the third to
            // 50+10+40 = 100, so the right edge of the last object stays at 120.
            elementXPosition = objectsOrderedByXLocation.First().Location._Left + objectsOrderedByXLocation.First().Size._Width + dDistanceX;

            m_oUndoRedoHistory.BeginCompoundDo();

            foreach (var graphicObject in objectsOrderedByXLocation)
            {
                // The leftmost object is the anchor and is never moved.
                if (graphicObject != objectsOrderedByXLocation.First())
                {
                    // For objects derived from AbstractGObjectWithPoints only Location._Left is
                    // assigned. Canvas.Left is not set on their component.
                    if (!(graphicObject is AbstractGObjectWithPoints))
                    {
                        Canvas.SetLeft(graphicObject.Component, elementXPosition);
                    }

                    graphicObject.Location._Left = elementXPosition;
                    elementXPosition += graphicObject.Size._Width + dDistanceX;
                }

            }

            m_oUndoRedoHistory.EndCompoundDo();

            m_bMoving = false;
        }

        /// <summary>
        /// Makes all selected objects have equal vertical spacing by resetting their positions.
        /// </summary>
        private void MakeVerticalSpacingEqual(IGraphicObject oGraphicObject)
        {
            double dTotalHeight = 0;
            List<IGraphicObject> objectsOrderedByYLocation = null;
            double dDistanceY = 10;
            double spacingToPutBetweenObjects = 0;
            double elementYLocation;

            foreach (var graphicObject in GetObjectsToAlignResizeOrSpacing())
            {
                dTotalHeight += graphicObject.Size._Height;
            }

            objectsOrderedByYLocation = new List<IGraphicObject>();

            // Same stable insertion sort as the horizontal case, keyed on the top edge.
            foreach (var graphicObject in GetObjectsToAlignResizeOrSpacing())
            {
                int i = 0;

                foreach (var item in objectsOrderedByYLocation)
                {
                    if (item.Location._Top > graphicObject.Location._Top)
                        break;
                    i++;
                }

                objectsOrderedByYLocation.Insert(i, graphicObject);
            }


            // Free vertical space: the distance from the first top to the last bottom, minus the
            // summed heights.
            spacingToPutBetweenObjects = objectsOrderedByYLocation.Last().Location._Top +
                                        objectsOrderedByYLocation.Last().Size._Height -
                                        objectsOrderedByYLocation.First().Location._Top -
                                        dTotalHeight;

            dDistanceY = spacingToPutBetweenObjects / (m_oSelectedObjects.Count - 1);

            // Overlapping objects give a negative gap, which is replaced by 10, as in the
            // horizontal case.
            if (dDistanceY < 0)
                dDistanceY = 10;

            // The first object keeps its place. Placement starts just below it, one gap further
            // down.
            elementYLocation = objectsOrderedByYLocation.First().Location._Top + objectsOrderedByYLocation.First().Size._Height + dDistanceY;

            m_oUndoRedoHistory.BeginCompoundDo();

            foreach (var graphicObject in objectsOrderedByYLocation)
            {
                if (graphicObject != objectsOrderedByYLocation.First())
                {
                    // As in the horizontal case, objects derived from AbstractGObjectWithPoints
                    // get only Location._Top, with no Canvas.Top.
                    if (!(graphicObject is AbstractGObjectWithPoints))
                    {
                        Canvas.SetTop(graphicObject.Component, elementYLocation);
                    }

                    graphicObject.Location._Top = elementYLocation;
                    elementYLocation += graphicObject.Size._Height + dDistanceY;
                }
            }

            m_oUndoRedoHistory.EndCompoundDo();

            m_bMoving = false;
        }
    }
}
