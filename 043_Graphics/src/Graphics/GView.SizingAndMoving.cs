/*
 * Tracks the view's sizing and moving state and drives mouse work on the top canvas: starting a
 * rubber-band selection, starting object creation, resetting interaction flags and pushing the
 * selection to the script view. Starting a creation captures the mouse, adds a grid-snapped
 * creation point and starts a 100 ms timer whose callback runs the current MouseWhile handler on
 * the dispatcher. That handler auto-scrolls when the pointer sits at a scroll viewer edge, pushing
 * the creation point past the edge so the object keeps growing. The m_b flags are shared state
 * that several of these methods read and reset.
 */
#region Using Directives

using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Graphics.DockableWindows;
using Graphics.Objects;
using Kernel.Logic;

#endregion

namespace Graphics {
    public partial class GView {
        private void UpdateComboBoxItems() {
            oComboBox_UpdateSource();

            if (ScriptView == null) {
                return;
            }

            // Selection-changed notifications are held off while the selected object is pushed to
            // the script view, then turned back on at the end.
            ScriptView.CanFireSelectionChanged = false;

            if (ScriptView.CanChangeSelectedLogics) {
                object o = null;
                // Exactly one selected object is reported as itself; zero or several report the
                // view.
                switch (m_oSelectedObjects.Count) {
                    case 1:
                        o = m_oSelectedObjects[0];
                        break;
                    default:
                        o = this;
                        break;
                }

                GView_OnSelectedGraphicObject(o, true);
            }

            ScriptView.CanFireSelectionChanged = true;
        }

        public bool Sizing {
            get => m_bSizing;
            set {
                m_bSizing = value;
            }
        }

        public bool Moving {
            get => m_bMoving;
            set {
                m_bMoving = value;
            }
        }

        /// <summary>
        /// True only when neither sizing nor moving is under way; for example, m_bSizing false with
        /// m_bMoving true gives false.
        /// </summary>
        private bool SizeLocation_CanChanging() {
            if (m_bSizing) {
                return false;
            }

            return !m_bMoving;
        }

        private bool Size_CanChanging() {
            return !m_bSizing;
        }

        private bool Location_CanChanging() {
            return !m_bMoving;
        }

        private void CleanHelperOffsets() {
            IGraphicObject oGo = GraphicObjectFromFrameworkElement(HitTest(startmovepoint));

            // With the button up, Control held and a graphic object under the move start point,
            // only the move and duplicate states end; sizing, selecting, rotating and the stored
            // original sizes and locations are kept.
            if (Mouse.LeftButton != MouseButtonState.Pressed &&
                Keyboard.Modifiers == ModifierKeys.Control &&
                oGo is AbstractGObject)
            {
                m_bMoving      = false;
                m_bDuplicating = false;
                return;
            }

            m_bMoving      = false;
            m_bSizing      = false;
            m_bSelecting   = false;
            m_bDuplicating = false;
            m_bRotating    = false;

            m_oOriginalSize.Clear();
            m_oOriginalLocation.Clear();

            // Zero width and height hide the rubber-band rectangle while keeping it for the next
            // selection.
            if (m_oRectangleSelection != null) {
                m_oRectangleSelection.Width  = 0;
                m_oRectangleSelection.Height = 0;
            }
        }

        private void drawSelectionRect(System.Windows.Point hitPoint) {
            FrameworkElement item = HitTest(hitPoint);
            IGraphicObject oGo = GraphicObjectFromFrameworkElement(item);

            // A rubber-band selection starts only on empty space or on the view's own element; a
            // hit on anything else returns with nothing changed.
            if (item != null && !(oGo is GViewElement)) {
                return;
            }

            m_bSelecting       = true;

            Canvas.SetLeft(m_oRectangleSelection, hitPoint.X);
            Canvas.SetTop (m_oRectangleSelection, hitPoint.Y);

            // Shift alone or Control alone keeps the current selection so it can be extended; any
            // other modifier state clears it and selects the document properties.
            if (Keyboard.Modifiers != ModifierKeys.Shift &&
                Keyboard.Modifiers != ModifierKeys.Control) {
                ClearSelection();
                HideMarkers();
                SetSelectedObject(null);

                if (selectDocPropertiesCallback != null) {
                    selectDocPropertiesCallback();
                }
            }

            // m_bMouseCapturing is true only for the duration of the CaptureMouse call.
            m_bMouseCapturing  = true;
            topCanvas.CaptureMouse();
            m_bMouseCapturing  = false;
        }

        private void Create_object(System.Windows.Input.MouseButtonEventArgs e) {
            System.Windows.Point currentPoint = Mouse.GetPosition(topCanvas);

            if (!m_oGOCreateTool.IsCreatingAnObject()) {
                return;
            }

            // Waits for validation with up to three one-second sleeps on the calling thread; at
            // LoopCount 3 the flag is forced false, ending the loop.
            int LoopCount = 0;
            while (LogicalCompiler.ValidatingApplication) {
                if (LoopCount > 2) {
                    LogicalCompiler.ValidatingApplication = false;
                } else {
                    System.Threading.Thread.Sleep(1000);
                    LoopCount++;
                }
            }

            m_bMouseCapturing = true;
            topCanvas.CaptureMouse();
            m_bMouseCapturing = false;

            ClearSelection();
            m_oGOCreateTool.AddCreationPoint(SnapPointToGrid(currentPoint));

            MouseWhile = new OnMouseWhile(CreatingObject_OnMouseWhile);

            // The timer is built once and fires at once, then every 100 ms; later calls reuse it
            // and only replace MouseWhile.
            if (whileTimer == null) {
                whileTimer = new Timer(CreateWhile);
                whileTimer.Change(0, 100);
            }

            ScriptObject so = this.ScriptView;
            if (so is not null)
            {
                so.UpdateLogicalCompiler();
            }
            e.Handled = true;
        }

        private void CreateWhile(object state) {
            // Timer callbacks run on a thread-pool thread, so the handler is marshalled to the
            // dispatcher that owns the controls.
            Dispatcher.Invoke(MouseWhile, null);
        }

        private void CreatingObject_OnMouseWhile() {
            double movedX = 0, movedY = 0;
            // Auto-scroll applies only when the view's parent grid is itself hosted in a
            // GraphicsDock.
            if (((System.Windows.Controls.Grid)this.Parent).Parent is GraphicsDock == false) {
                return;
            }

            ViewEdge location = GetCurrentScrollViewerEdge(true);
            bool right = (location & ViewEdge.Right) != 0;
            bool left = (location & ViewEdge.Left) != 0;
            bool bottom = (location & ViewEdge.Bottom) != 0;
            bool top = (location & ViewEdge.Top) != 0;

            System.Windows.Point point = Mouse.GetPosition(topCanvas);

            // Each step is ScrollMovementLimit times ResizeMultiplier, negative toward left or
            // top; when both opposite edges report, right wins over left and top over bottom.
            if (left)
            {
                movedX = -(ScrollMovementLimit * ResizeMultiplier);
            }
            else
            {
                movedX = 0;
            }

            if (right)
            {
                movedX = (ScrollMovementLimit * ResizeMultiplier);
            }
            if (bottom)
            {
                movedY = (ScrollMovementLimit * ResizeMultiplier);
            }
            else
            {
                movedY = 0;
            }

            if (top)
            {
                movedY = -(ScrollMovementLimit * ResizeMultiplier);
            }
            if (movedY != 0 || movedX != 0)
            {
                m_bAutomaticResizing = true;
            }
            else
            {
                m_bAutomaticResizing = false;
            }

            // With no edge reached the tick changes nothing except clearing m_bAutomaticResizing.
            if (!m_bAutomaticResizing) {
                return;
            }

            if (m_oGOCreateTool == null || !m_oGOCreateTool.IsCreatingAnObject()) {
                return;
            }

            // Shifting the pointer by the scroll step before snapping lets the object under
            // creation reach into the area about to scroll into view.
            System.Windows.Point currentPoint = new(point.X + movedX, point.Y + movedY);
            currentPoint = SnapPointToGrid(currentPoint);
            m_oGOCreateTool.UpdateCanvas(currentPoint, (Keyboard.Modifiers == ModifierKeys.Shift));

            AdjustPanel();
            // The scroll offsets are truncated to whole numbers.
            UpdateScrollViewerOffset((int)movedX, (int)movedY, ViewEdge.None);
        }
    }
}
