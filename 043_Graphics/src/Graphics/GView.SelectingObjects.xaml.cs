/*
 * Manages selection in the graphics view. It sizes the rubber-band rectangle during a drag, limits
 * move offsets while the view auto-scrolls, and re-centers objects that fall far outside the
 * canvas after a resize. Selection state lives in m_oSelectedObjects and m_oCommonProperties.
 * Clearing the selection and building a multi-selection both pass a property container to
 * ObjectMouseDown: the document's or user object's properties when cleared, or the combined
 * selection otherwise.
 */
namespace Graphics
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using Editors;
    using Graphics.Objects;
    using System.Windows.Threading;

    public partial class GView : Grid, IView
    {
        /// <summary>
        /// Limits each axis offset by the scroll offset. A non-negative offset takes the smaller of
        /// the two and a negative offset takes the larger, so offsetX 12 with scroll 5 gives 5, and
        /// offsetX -12 with scroll -5 gives -5.
        /// </summary>
        private void updateOffsetMovingObjects(ref double offsetX, ref double offsetY, double scrollOffSetX, double scrollOffSetY, ViewEdge edge)
        {
            int VGridSize;

            if (offsetX >= 0)
            {
                offsetX = Math.Min(offsetX, scrollOffSetX);
            }
            else
            {
                offsetX = Math.Max(offsetX, scrollOffSetX);
            }

            if (offsetY >= 0)
            {
                offsetY = Math.Min(offsetY, scrollOffSetY);
            }
            else
            {
                offsetY = Math.Max(offsetY, scrollOffSetY);
            }

            // The step is one grid cell only when the grid is shown, and one unit otherwise.
            VGridSize = ConfigSuite.ProjectSettings.ProjectSettingsHandler.ShowGrid ? Document.GridSize : 1;

            // At the left or top edge, a zero offset becomes one step in the direction of the last
            // recorded offset. A last offset of zero or less gives a negative step.
            if (edge == ViewEdge.Left && offsetX == 0)
            {
                offsetX = m_dLastOffsetX > 0 ? VGridSize : -VGridSize;
            }

            if (edge == ViewEdge.Top && offsetY == 0)
            {
                offsetY = m_dLastOffsetY > 0 ? VGridSize : -VGridSize;
            }
        }


        /// <summary>
        /// The rectangle's left or top is always the smaller coordinate and its size the absolute
        /// difference. For example, start X 100 and current X 40 give Left 40 and Width 60. An axis
        /// whose current coordinate equals the start is left unchanged.
        /// </summary>
        private void SelectingObjects(Point currentPoint)
        {
            if (currentPoint.X > startmovepoint.X)
            {
                Canvas.SetLeft(m_oRectangleSelection, startmovepoint.X);
                m_oRectangleSelection.Width = Math.Abs(currentPoint.X - startmovepoint.X);
            }
            else if (currentPoint.X < startmovepoint.X)
            {
                Canvas.SetLeft(m_oRectangleSelection, currentPoint.X);
                m_oRectangleSelection.Width = Math.Abs(currentPoint.X - startmovepoint.X);
            }

            if (currentPoint.Y > startmovepoint.Y)
            {
                Canvas.SetTop(m_oRectangleSelection, startmovepoint.Y);
                m_oRectangleSelection.Height = Math.Abs(currentPoint.Y - startmovepoint.Y);
            }
            else if (currentPoint.Y < startmovepoint.Y)
            {
                Canvas.SetTop(m_oRectangleSelection, currentPoint.Y);
                m_oRectangleSelection.Height = Math.Abs(currentPoint.Y - startmovepoint.Y);
            }

            // Called after each resize so the scroll position follows the drag.
            UpdateScrollViewerOffset();
        }

        #region Initialization
        /// <summary>
        /// Only AbstractGObject items are adjusted. An object ending beyond twice the canvas
        /// extent, or starting before the negative canvas extent, is centered with -(size - canvas)
        /// / 2. With canvas height 400 and object height 100, a top of 750 ends at 850, which is
        /// past 800, so the top becomes 150.
        /// </summary>
        private void GView_WindowResize()
        {
            foreach (IGraphicObject obj in _document.Items)
            {
                if (obj is AbstractGObject)
                {
                    obj.Location.InUndoRedo = true;

                    if (obj.Location._Top + obj.Size._Height > (2 * topCanvas.Height))
                    {
                        obj.Location._Top = -1 * (obj.Size._Height - topCanvas.Height) / 2;
                    }

                    if (obj.Location._Top < -1 * topCanvas.Height)
                    {
                        obj.Location._Top = -1 * (obj.Size._Height - topCanvas.Height) / 2;
                    }

                    if (obj.Location._Left + obj.Size._Width > (2 * topCanvas.Width))
                    {
                        obj.Location._Left = -1 * (obj.Size._Width - topCanvas.Width) / 2;
                    }

                    if (obj.Location._Left < -1 * topCanvas.Width)
                    {
                        obj.Location._Left = -1 * (obj.Size._Width - topCanvas.Width) / 2;
                    }

                    obj.Location.InUndoRedo = false;
                }
            }

            // Called once after every item has been repositioned.
            AdjustPanel();
        }
        #endregion

        /// <summary>
        /// Any exception raised while clearing is swallowed, so callers never see a failure from
        /// this method.
        /// </summary>
        public void ClearSelection()
        {
            // Deselect all object
            try
            {
                if (m_oSelectedObjects != null)
                {
                    m_oSelectedObjects.Clear();
                }

                if (m_oCommonProperties != null)
                {
                    m_oCommonProperties.Clear();
                }

                HideMarkers();
                if (ObjectMouseDown != null)
                {
                    if (_document != null)
                    {
                        // Picks the user-object properties when the document is a user object, and
                        // the document properties otherwise.
                        var test = _document.IsUserObject ? (IPropertyContainer)getPropertyForUserObject() : (IPropertyContainer)getPropertyForDoc();
                        ObjectMouseDown(test, null);
                    }
                }
            }
            catch
            {
            }
        }
        
        /// <summary>
        /// Acts only when more than one object is selected. It rebuilds the common properties in
        /// selection order, and ClearHelpers runs just before the last item is added.
        /// </summary>
        public void UpdateGViewSelectedItems()
        {
            if (m_oSelectedObjects.Count > 1)
            {
                m_oCommonProperties.Clear();

                int nCount = m_oSelectedObjects.Count;
                for (int i = 0; i < nCount; i++)
                {
                    IGraphicObject obj = m_oSelectedObjects[i];
                    if (i == nCount - 1)
                    {
                        m_oCommonProperties.ClearHelpers();
                    }
                    m_oCommonProperties.SelectedItems.Add(obj);
                }

                // The begin, end and temp-memento handlers are registered again on every rebuild.
                m_oCommonProperties.RegisterBeginPropertiesChanged(new GViewSelectedItems.BeginPropertiesChangedHandler(GViewSelectedItems_BeginPropertiesChangedEvent));
                m_oCommonProperties.RegisterEndPropertiesChanged(new GViewSelectedItems.EndPropertiesChangedHandler(GViewSelectedItems_EndPropertiesChangedEvent));

                m_oCommonProperties.RegisterCanCleanTempMemento(new GViewSelectedItems.CanCleanTempMementoHandler(GViewSelectedItems_CanCleanTempMemento));
                // ForceUpdate is set before the combined properties are handed to ObjectMouseDown.
                m_oCommonProperties.ForceUpdate = true;
                ObjectMouseDown(m_oCommonProperties, null);
            }
        }
    }
}
