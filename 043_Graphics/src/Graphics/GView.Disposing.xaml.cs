/*
 * Tears down a view of a graphics document. Dispose(bool) runs its body at most once, guarded by a
 * flag. When called with disposing true, it first detaches every handler the view hooked on its
 * scroll bars, static helper events, script view, canvases, document and each document item, then
 * disposes or drops the collections, helpers and document it holds. Unhooking comes before
 * disposal throughout, and the per-item loop reads the document's items before the document is
 * disposed and cleared. With disposing false, the method only sets the flag.
 */
using System;
using System.ComponentModel;
using System.Windows.Controls;
using Editors;
using Graphics.Objects;

namespace Graphics
{
    /// <summary>
    /// View of a graphics document
    /// </summary>
    public partial class GView : Grid, IView, IDisposable, ISelectable, INotifyPropertyChanged
    {
        #region IDisposable

        /// <summary>
        /// Set once the body has run, whichever way disposing was passed, so any later call does
        /// nothing.
        /// </summary>
        private bool disposed = false;

        // Dispose(bool disposing) executes in two distinct scenarios.
        // If disposing equals true, the method has been called directly
        // or indirectly by a user's code. Managed and unmanaged resources
        // can be disposed.
        // If disposing equals false, nothing is released and the object
        // is only marked as disposed.
        protected virtual void Dispose(bool disposing)
        {
            // Check to see if Dispose has already been called.
            if (!this.disposed)
            {
                // If disposing equals true, dispose all managed
                // and unmanaged resources.
                if (disposing)
                {
                    // Removes the value-changed callbacks for scroll bar visibility that were
                    // registered against this.scroll, one for each axis.
                    HorizontalScrollBarVisibility.RemoveValueChanged(this.scroll, this.HorizontalScrollBarIsChanged);
                    VerticalScrollBarVisibility.RemoveValueChanged(this.scroll, this.VerticalScrollBarIsChanged);

                    // Now unhook the event handlers.
                    WPFHelpers.Utils.Events.UnregisterGViewBeginCompoundDoHandlerEvent(this.GViewSelectedItems_BeginPropertiesChangedEvent1, this.Document.FullName, true);
                    WPFHelpers.Utils.Events.UnregisterGViewEndCompoundDoHandlerEvent(this.GViewSelectedItems_EndPropertiesChangedEvent1, this.Document.FullName, true);
                    // AdjustPanelEvent is static, so it holds a reference to this view until the
                    // handler is removed, which would keep a disposed view reachable.
                    Graphics.Objects.Thumbs.RotateThumb.AdjustPanelEvent -= this.AdjustPanel;
                    // The language helper registration is likewise process-wide and is removed for
                    // the same reason.
                    Kernel.Helpers.LanguageHelper.UnRegisterUpdateGraphicsOpened(this.LanguageHelper_UpdateGraphicsOpenedEvent);

                    // Handlers are removed before the script view is disposed, and the field is
                    // then cleared so nothing later in the view reaches a disposed object.
                    if (this.ScriptView != null)
                    {
                        // A new EventHandler wrapping the same method still removes the registered
                        // one, because delegate equality compares target and method.
                        this.ScriptView.UnregisterOnSelectGraphicObjectFromScriptView(new EventHandler(this.ScriptView_SelectGraphicObject));
                        this.ScriptView.UnregisterOnKeyPressed(this.ScriptView_KeyPressedEvent);
                        this.ScriptView.Dispose();
                        this.ScriptView = null;
                    }

                    // Each UI part is checked for null before its handlers are detached, so
                    // teardown still completes if that part was never created.
                    if (this.topCanvas != null)
                    {
                        this.topCanvas.PreviewMouseLeftButtonDown -= this.topCanvas_PreviewMouseLeftButtonDown;
                        this.topCanvas.PreviewMouseLeftButtonUp -= this.topCanvas_PreviewMouseLeftButtonUp;
                        this.topCanvas.MouseMove -= this.topCanvas_MouseMove;
                        this.topCanvas.PreviewMouseDown -= this.topCanvas_PreviewMouseDown;
                        this.topCanvas.PreviewMouseRightButtonDown -= this.topCanvas_PreviewMouseRightButtonDown;
                        this.topCanvas.Loaded -= this.topCanvas_Loaded;
                    }

                    // The wheel handler here is the one named for topCanvas, so it is removed
                    // under that name; ChildCanvas is cleared to drop the panel's link to its
                    // canvas.
                    if (this.offsetPanel != null)
                    {
                        this.offsetPanel.MouseMove -= this.offsetPanel_MouseMove;
                        this.offsetPanel.MouseWheel -= this.topCanvas_MouseWheel;
                        this.offsetPanel.PreviewMouseRightButtonDown -= this.offsetPanel_PreviewMouseRightButtonDown;
                        this.offsetPanel.PreviewMouseDown -= this.offsetPanel_PreviewMouseDown;
                        this.offsetPanel.ChildCanvas = null;
                    }

                    if (this.GView1 != null)
                    {
                        this.GView1.PreviewKeyDown -= this.GView_PreviewKeyDown;
                    }

                    // The scroll viewer shares offsetPanel_MouseMove with the offset panel, so
                    // that handler is detached from both.
                    if (this.scroll != null)
                    {
                        this.scroll.PreviewMouseDoubleClick -= this.scroll_PreviewMouseDoubleClick;
                        this.scroll.ScrollChanged -= this.scroll_ScrollChanged;
                        this.scroll.SizeChanged -= this.scroll_SizeChanged;
                        this.scroll.PreviewMouseDown -= this.scroll_PreviewMouseDown;
                        this.scroll.MouseMove -= this.offsetPanel_MouseMove;
                        this.scroll.LostMouseCapture -= this.LostMouseCapture;
                    }

                    // The selection and graphics lists are emptied and then released; emptying
                    // first also clears any references other holders of the same list instance may
                    // see.
                    if (this.m_oSelectedObjects != null)
                    {
                        this.m_oSelectedObjects.Clear();
                        this.m_oSelectedObjects = null;
                    }

                    if (this.m_oGraphicsArray != null)
                    {
                        this.m_oGraphicsArray.Clear();
                        this.m_oGraphicsArray = null;
                    }

                    if (this.m_oUndoRedoHistory != null)
                    {
                        this.m_oUndoRedoHistory.Clear();
                        this.m_oUndoRedoHistory = null;
                    }

                    // Each saved size is disposed and its slot nulled by index before the list is
                    // cleared; an empty list skips the loop and is just cleared.
                    if (this.m_oOriginalSize != null)
                    {
                        for (int intIndex = 0; intIndex < this.m_oOriginalSize.Count; intIndex++)
                        {
                            this.m_oOriginalSize[intIndex].Dispose();
                            this.m_oOriginalSize[intIndex] = null;
                        }

                        this.m_oOriginalSize.Clear();
                        this.m_oOriginalSize = null;
                    }

                    // Saved locations follow the same dispose, null, clear, release order as saved
                    // sizes.
                    if (this.m_oOriginalLocation != null)
                    {
                        for (int intIndex = 0; intIndex < this.m_oOriginalLocation.Count; intIndex++)
                        {
                            this.m_oOriginalLocation[intIndex].Dispose();
                            this.m_oOriginalLocation[intIndex] = null;
                        }

                        this.m_oOriginalLocation.Clear();
                        this.m_oOriginalLocation = null;
                    }

                    if (this.m_oOriginalPointPosition != null)
                    {
                        this.m_oOriginalPointPosition.Dispose();
                        this.m_oOriginalPointPosition = null;
                    }

                    // Cancel is called before Dispose so that work holding the token sees the
                    // cancellation before the source goes away.
                    if (tokenSource != null)
                    {
                        tokenSource.Cancel();
                        tokenSource.Dispose();
                        tokenSource = null;
                    }

                    // Document-level handlers come off first; then each item's handlers are
                    // removed in the loop, and only after that is the document disposed.
                    if (this._document != null)
                    {
                        this._document.WindowResizeEvent -= this.GView_WindowResize;
                        this._document.UnregisterOnPropertyChanged(this.DocPropertyChangedEventHandler);
                        this._document.UnregisterOnPropertyChanging(this.GView_PropertyChanging);
                        this._document.WindowSize.Height.UnregisterOnAcceptValueDouble(this.AcceptWindowHeight);
                        this._document.WindowSize.Width.UnregisterOnAcceptValueDouble(this.AcceptWindowWidth);
                        this._document.WindowLocation.Top.UnregisterCanChanging(this.Location_CanChanging);
                        this._document.WindowLocation.Left.UnregisterCanChanging(this.Location_CanChanging);
                        this._document.WindowSize.Height.UnregisterCanChanging(this.Size_CanChanging);
                        this._document.WindowSize.Width.UnregisterCanChanging(this.Size_CanChanging);

                        // Which handlers are removed depends on the item's type. Items with points
                        // were hooked with SizeLocation_CanChanging on both location and size,
                        // groups and other objects with Location_CanChanging and Size_CanChanging.
                        // The points check comes first, so an item matching it never reaches the
                        // group branch.
                        foreach (IGraphicObject oFile in this._document.Items)
                        {
                            if (oFile is AbstractGObject)
                            {
                                if (oFile is AbstractGObjectWithPoints)
                                {
                                    oFile.Location.Top.UnregisterCanChanging(this.SizeLocation_CanChanging);
                                    oFile.Location.Left.UnregisterCanChanging(this.SizeLocation_CanChanging);
                                    oFile.Size.Width.UnregisterCanChanging(this.SizeLocation_CanChanging);
                                    oFile.Size.Height.UnregisterCanChanging(this.SizeLocation_CanChanging);

                                    // Line endpoints are reached only for a GLine that also
                                    // matched the points check; its four coordinates carry the
                                    // same SizeLocation_CanChanging handler.
                                    if (oFile is GLine)
                                    {
                                        (oFile as GLine).LinePosition.LineX1.UnregisterCanChanging(this.SizeLocation_CanChanging);
                                        (oFile as GLine).LinePosition.LineY1.UnregisterCanChanging(this.SizeLocation_CanChanging);
                                        (oFile as GLine).LinePosition.LineX2.UnregisterCanChanging(this.SizeLocation_CanChanging);
                                        (oFile as GLine).LinePosition.LineY2.UnregisterCanChanging(this.SizeLocation_CanChanging);
                                    }
                                }
                                else if (oFile is GGrouping)
                                {
                                    // Groups carry more than plain objects: a lock-state handler
                                    // and accept-value handlers on width and height, alongside the
                                    // usual location and size checks.
                                    GGrouping oGroup = oFile as GGrouping;
                                    oGroup.Location.Top.UnregisterCanChanging(this.Location_CanChanging);
                                    oGroup.Location.Left.UnregisterCanChanging(this.Location_CanChanging);
                                    oGroup.Size.Width.UnregisterCanChanging(this.Size_CanChanging);
                                    oGroup.Size.Height.UnregisterCanChanging(this.Size_CanChanging);
                                    oGroup.UnregisterIsLockedChanged(this.GGrouping_IsLockedChanged);
                                    oGroup.Size.Width.UnregisterOnAcceptValueDouble(this.GroupSize_AcceptValueDoubleEvent);
                                    oGroup.Size.Height.UnregisterOnAcceptValueDouble(this.GroupSize_AcceptValueDoubleEvent);
                                }
                                else
                                {
                                    // Any other AbstractGObject gets the plain location and size
                                    // handlers removed.
                                    oFile.Location.Top.UnregisterCanChanging(this.Location_CanChanging);
                                    oFile.Location.Left.UnregisterCanChanging(this.Location_CanChanging);
                                    oFile.Size.Width.UnregisterCanChanging(this.Size_CanChanging);
                                    oFile.Size.Height.UnregisterCanChanging(this.Size_CanChanging);
                                }

                                (oFile as AbstractGObject).UnregisterOnPropertyChanging(this.GView_PropertyChanging);
                            }
                            else if (oFile is GViewElement)
                            {
                                (oFile as GViewElement).UnregisterOnPropertyChanging(this.GView_PropertyChanging);
                            }

                            // get the style of the GraphicsObject and unspecify the handler
                            this.UnregisterGetObjectStyle(oFile);
                        }

                        // Disposed only after the loop, because the loop enumerates this
                        // document's Items.
                        this._document.Dispose();
                        this._document = null;
                    }

                    // The combo box handler is detached before the combo view is disposed and
                    // released.
                    if (this.oComboView != null)
                    {
                        this.oComboView.SelectionChanged -= this.oComboBox_SelectionChanged;
                        this.oComboView.Dispose();
                        this.oComboView = null;
                    }

                    // Buttons and the zoom controller are only unhooked, not disposed or cleared.
                    if (this.CollapseGridButton != null)
                    {
                        this.CollapseGridButton.Click -= this.CollapseGridButton_Click;
                    }

                    if (this.ZoomControler != null)
                    {
                        this.ZoomControler.PropertyChanged -= this.ZoomControlerPropertyChangedEventHandler;
                    }

                    if (this.PanMode != null)
                    {
                        this.PanMode.Click -= this.PanMode_Click;
                    }

                    // Every graphic item is disposed before the list is cleared and released; a
                    // null list is skipped entirely.
                    if (this.m_oGraphicObjects != null)
                    {
                        foreach (GraphicItem oItem in this.m_oGraphicObjects)
                        {
                            oItem.Dispose();
                        }

                        this.m_oGraphicObjects.Clear();
                        this.m_oGraphicObjects = null;
                    }

                    // The remaining fields are only set to null, dropping references to tools,
                    // transforms, markers and cursors without disposing them; the null checks do
                    // not change the outcome.
                    if (this.m_oGOCreateTool != null)
                    {
                        this.m_oGOCreateTool = null;
                    }

                    // Cleared without a check, since assigning null to an already null field has
                    // no effect.
                    this._lastReferencedObject = null;

                    if (this.m_oRectangleSelection != null)
                    {
                        this.m_oRectangleSelection = null;
                    }

                    if (this.m_oRotateTransform != null)
                    {
                        this.m_oRotateTransform = null;
                    }

                    this.m_oOutsideSelectedObject = null;

                    if (this.m_oViewElement != null)
                    {
                        this.m_oViewElement = null;
                    }

                    if (this.panMarker != null)
                    {
                        this.panMarker = null;
                    }

                    this.lastReference = null;

                    if (this.rotateCursor != null)
                    {
                        this.rotateCursor = null;
                    }

                    // if gif is being played it should be disposed
                    if (this.gifAnimator != null)
                    {
                        this.gifAnimator.Dispose();
                        this.gifAnimator = null;
                    }
                }

                // Note disposing has been done.
                disposed = true;
            }
        }
        #endregion
    }
}
