/*
 * Spreads the selected objects horizontally by widening or narrowing the gaps between them by 10
 * units. Each method sorts the objects from GetObjectsToAlignResizeOrSpacing by left edge,
 * measures the average gap, then places each object after its left neighbour's right edge, keeping
 * the leftmost object fixed. All moves are recorded as one compound undo step.
 */
using System.Collections.Generic;
using System.Linq;
using Graphics.Objects;

namespace Graphics;

public partial class GView
{
    #region Methods

    #region Private

    private void IncreaseHorizontalSpacing(IGraphicObject oGraphicObject)
    {
        var dWidthSelectedObjects = 0d;
        var dLeftMin = 0d;
        var dLeftMax = 0d;
        var dSpacing = 0d;
        var lstObjectsAux = new List<IGraphicObject>();

        foreach (var oGraphicObjectAux in GetObjectsToAlignResizeOrSpacing())
        {
            var nIndex = 0;

            //  Reorder objects by X coordinate.
            foreach (var oObject in lstObjectsAux)
            {
                // The break happens only on a strictly greater left, so objects with equal lefts
                // keep their incoming order.
                if (oObject.Location._Left > oGraphicObjectAux.Location._Left) break;

                nIndex++;
            }

            lstObjectsAux.Insert(nIndex, oGraphicObjectAux);

            dWidthSelectedObjects += oGraphicObjectAux.Size._Width;
        }

        dLeftMin = lstObjectsAux.First().Location._Left;

        // Example with three selected objects of width 20 at lefts 0, 50 and 100: (100 + 20 - 0 -
        // 60) / 2 = 30 average gap, plus 10 gives 40.
        dSpacing = (lstObjectsAux.Last().Location._Left + lstObjectsAux.Last().Size._Width - dLeftMin -
                    dWidthSelectedObjects) / (m_oSelectedObjects.Count - 1) + 10;

        // Overlapping objects give a negative average gap, which is replaced by a fixed gap of 10.
        if (dSpacing < 0) dSpacing = 10;

        // This holds the right edge of the previously placed object, so each gap is measured from
        // it.
        dLeftMax = lstObjectsAux.First().Location._Left + lstObjectsAux.First().Size._Width;

        m_oUndoRedoHistory.BeginCompoundDo();

        foreach (var oObject in lstObjectsAux)
        {
            if (oObject == lstObjectsAux.First()) continue;

            var dLeft = dLeftMax + dSpacing;

            // Point-based objects skip the canvas call and are moved only through Location.
            if (oObject is not AbstractGObjectWithPoints)
            {
                System.Windows.Controls.Canvas.SetLeft(oObject.Component, dLeft);
            }

            oObject.Location._Left = dLeft;

            dLeftMax = dLeft + oObject.Size._Width;
        }

        m_oUndoRedoHistory.EndCompoundDo();

        m_bMoving = false;
    }

    private void DecreaseHorizontalSpacing(IGraphicObject oGraphicObject)
    {
        var dWidthSelectedObjects = 0d;
        var dLeftMin = 0d;
        var dLeftMax = 0d;
        var dSpacing = 0d;
        var lstObjectsAux = new List<IGraphicObject>();

        foreach (var oGraphicObjectAux in GetObjectsToAlignResizeOrSpacing())
        {
            var nIndex = 0;

            //  Reorder objects by X coordinate.
            foreach (var oObject in lstObjectsAux)
            {
                if (oObject.Location._Left > oGraphicObjectAux.Location._Left) break;

                nIndex++;
            }

            lstObjectsAux.Insert(nIndex, oGraphicObjectAux);

            dWidthSelectedObjects += oGraphicObjectAux.Size._Width;
        }

        dLeftMin = lstObjectsAux.First().Location._Left;

        // The same three objects give 30 - 10 = 20.
        dSpacing = (lstObjectsAux.Last().Location._Left + lstObjectsAux.Last().Size._Width - dLeftMin -
                    dWidthSelectedObjects) / (m_oSelectedObjects.Count - 1) - 10;

        // Clamped at zero, so repeated decreases leave the objects edge to edge rather than
        // overlapping.
        if (dSpacing < 0) dSpacing = 0;

        dLeftMax = lstObjectsAux.First().Location._Left + lstObjectsAux.First().Size._Width;

        m_oUndoRedoHistory.BeginCompoundDo();

        foreach (var oObject in lstObjectsAux)
        {
            if (oObject == lstObjectsAux.First()) continue;

            var dLeft = dLeftMax + dSpacing;

            if (oObject is not AbstractGObjectWithPoints)
            {
                System.Windows.Controls.Canvas.SetLeft(oObject.Component, dLeft);
            }

            oObject.Location._Left = dLeft;

            dLeftMax = dLeft + oObject.Size._Width;
        }

        m_oUndoRedoHistory.EndCompoundDo();

        m_bMoving = false;
    }
    #endregion
    #endregion
}
