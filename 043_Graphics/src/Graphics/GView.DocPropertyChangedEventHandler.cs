/*
 * Mirrors property changes of the view's document into the editor's UI through one handler that
 * branches on the property name. A subscription change re-raises toolbar visibility. A window size
 * change resizes the top canvas, its surrounding panel and the grid. A background change repaints
 * the canvas and, during undo/redo, pushes the brush back into the property editor. Script changes
 * during undo/redo reload the matching script tab, and position changes scroll the viewer so moved
 * selected objects come into view; other property names have no effect.
 */
using ScottPlot.Plottables;



using System;
using Editors;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;


#nullable disable

namespace Graphics
{
    public partial class GView : IView
    {

        #region Handlers

        /// <summary>
        /// Es el evento que responde a los cambios de propiedades del documento.
        /// </summary>
        private void DocPropertyChangedEventHandler(object sender, PropertyChangedEventArgs e)
        {
            // The direct cast throws if Document is not a GDocument.
            var doc = (GDocument)Document;

            if (e.PropertyName == "IsSubscribed") //Evento de subscripcion
            {
                SetChanged("IsToolbarVisible");
            }
            else if (e.PropertyName == "WindowSize")
            {
                topCanvas.Width = doc.WindowSize._Width;
                topCanvas.Height = doc.WindowSize._Height;
                // The offset panel may grow to three times the canvas, so an 800x600 window caps
                // it at 2400x1800.
                offsetPanel.MaxWidth = topCanvas.Width * 3;
                offsetPanel.MaxHeight = topCanvas.Height * 3;
                // Forces a layout pass so the new sizes are applied before the grid is rebuilt
                // from them.
                offsetPanel.UpdateLayout();

                if (ConfigSuite.ProjectSettings.ProjectSettingsHandler.ShowGrid)
                {
                    // The grid is rebuilt only when it is shown, and the old one is removed first
                    // so two grids never overlap.
                    removeGrid();
                    addGrid();
                }
            }
            else if (e.PropertyName == "Background" || e.PropertyName == "BackgroundPictureUri")
            {
                // The image path is taken only for an ImageBrush with a real picture URI, one that
                // is neither empty nor either placeholder image; any other brush, including a
                // placeholder image, is assigned to the canvas as is.
                if (doc.Background is ImageBrush &&
                    !string.IsNullOrEmpty(doc.BackgroundPictureUri) &&
                    doc.BackgroundPictureUri != ConfigSuite.Internationalization.StringTable.ImagePicker_DefaultImage &&
                    doc.BackgroundPictureUri != "/Objects/Properties/BrushControl/DefaultImages/NoImageSelected-en_US.png")
                {
                    updateTopCanvasBackgroundImage();
                }
                else
                {
                    topCanvas.Background = doc.Background;
                }

                // The property editor is synced only while the document is in undo/redo, with its
                // own InUndoRedo flag raised around the assignments and lowered after them.
                if (_document.InUndoRedo)
                {
                    _oGraphicsDocProperty.Background.InUndoRedo = true;
                    _oGraphicsDocProperty.Background.SelectedBrush = doc.Background;

                    var background = doc.Background as ImageBrush;
                    if (background != null && background.ImageSource != null)
                    {
                        var uri = background.ImageSource.ToString().Replace("file:///", "");
                        var background2 = Kernel.Helpers.Paths.AppendProjectPath("Images") + "\\";
                        _oGraphicsDocProperty.Background.UriToPicture = uri.Replace("/", "\\").Replace(background2, "");
                    }

                    _oGraphicsDocProperty.Background.InUndoRedo = false;
                }
            }
            else if (e.PropertyName == "OnOpen")
            {
                // Script tabs are reloaded and revalidated only when the change comes from
                // undo/redo; the same pattern repeats for OnWhile and OnClose.
                if (m_oViewElement.OnOpen.InUndoRedo)
                {
                    ScriptView.textBoxtabItemSCR_OnOpen.Text = m_oViewElement.OnOpen.Code;
                    ScriptView.ValidateTabsScript(ScriptView.textBoxtabItemSCR_OnOpen, false);
                }
            }
            else if (e.PropertyName == "OnWhile")
            {
                if (m_oViewElement.OnWhile.InUndoRedo)
                {
                    ScriptView.textBoxtabItemSCR_OnWhile.Text = m_oViewElement.OnWhile.Code;
                    ScriptView.ValidateTabsScript(ScriptView.textBoxtabItemSCR_OnWhile, false);
                }
            }
            else if (e.PropertyName == "OnClose")
            {
                if (m_oViewElement.OnClose.InUndoRedo)
                {
                    ScriptView.textBoxtabItemSCR_OnClose.Text = m_oViewElement.OnClose.Code;
                    ScriptView.ValidateTabsScript(ScriptView.textBoxtabItemSCR_OnClose, false);
                }
            }
            else if (e.PropertyName == "Top" || e.PropertyName == "Left")
            {
                // The visible viewport expressed in content coordinates: offset 100 with viewport
                // width 400 gives left 100 and right 500.
                double left = scroll.ContentHorizontalOffset;
                double top = scroll.ContentVerticalOffset;
                double right = scroll.ContentHorizontalOffset + scroll.ViewportWidth;
                double bottom = scroll.ContentVerticalOffset + scroll.ViewportHeight;

                bool scrollHorizontal = false;
                bool scrollVertical = false;

                // A single selection is followed only when it is not being dragged or resized with
                // the mouse.
                if (m_oSelectedObjects.Count == 1)
                {
                    if (!MouseMoving && !IsResizingByMouse)
                    {
                        // Any exception from measuring or scrolling is swallowed, leaving the
                        // offsets unchanged, for example when the component is not inside the
                        // scroll viewer.
                        try
                        {
                            // The panel is adjusted and layout refreshed first so the transform
                            // below reflects the object's new position.
                            AdjustPanel();
                            UpdateLayout();

                            Rect bounds = ((Visual)m_oSelectedObjects[0].Component).TransformToAncestor(scroll).TransformBounds(new Rect(new Point(0, 0), ((UIElement)m_oSelectedObjects[0].Component).RenderSize));
                            // Bounds are relative to the scroll viewer, so adding the offset gives
                            // a content position: offset 100 plus bounds.Left 50 gives 150, inside
                            // 100..500, so no horizontal scroll.
                            double positionX = left + bounds.Left;
                            double positionY = top + bounds.Top;

                            if (positionY > bottom || positionY < top)
                            {
                                scrollVertical = true;
                            }
                            if (positionX > right || positionX < left)
                            {
                                scrollHorizontal = true;
                            }
                            // Only the top-left corner is tested, and scrolling puts that corner
                            // at the viewport's origin.
                            if (scrollHorizontal)
                            {
                                scroll.ScrollToHorizontalOffset(positionX);
                            }
                            if (scrollVertical)
                            {
                                scroll.ScrollToVerticalOffset(positionY);
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
                else if (m_oSelectedObjects.Count > 1 && !MouseMoving)
                {
                    // The multi-selection case is skipped while the mouse is moving, but unlike
                    // the single case not while resizing; exceptions are again swallowed.
                    try
                    {
                        System.Windows.Rect[] rects;

                        GeneralTransform[] transforms;

                        double[] llitup;
                        double[] llitleft;

                        List<int> outBottom;
                        List<int> outLeft;

                        AdjustPanel();
                        UpdateLayout();
                        transforms = new GeneralTransform[m_oSelectedObjects.Count];
                        rects = new Rect[m_oSelectedObjects.Count];

                        llitleft = new double[m_oSelectedObjects.Count];
                        llitup = new double[m_oSelectedObjects.Count];

                        outLeft = new List<int>();
                        outBottom = new List<int>();

                        for (int i = 0; i < m_oSelectedObjects.Count; i++)
                        {
                            // Components outside the scroll viewer keep zero entries in the arrays
                            // and never enter the index lists.
                            if (scroll.IsAncestorOf(m_oSelectedObjects[i].Component))
                            {
                                transforms[i] = m_oSelectedObjects[i].Component.TransformToAncestor(scroll);
                                rects[i] = transforms[i].TransformBounds(new Rect(new Point(0, 0), m_oSelectedObjects[i].Component.RenderSize));
                                llitleft[i] = left + rects[i].Left;
                                llitup[i] = top + rects[i].Top;

                                // outBottom collects indexes that leave the viewport either below
                                // or above it, and outLeft either right or left; since top is
                                // never past bottom, an index enters each list at most once.
                                if (llitup[i] > bottom)
                                {
                                    outBottom.Add(i);
                                    scrollVertical = true;
                                }
                                if (llitup[i] < top)
                                {
                                    outBottom.Add(i);
                                    scrollVertical = true;
                                }
                                if (llitleft[i] > right)
                                {
                                    outLeft.Add(i);
                                    scrollHorizontal = true;
                                }
                                if (llitleft[i] < left)
                                {
                                    outLeft.Add(i);
                                    scrollHorizontal = true;
                                }
                            }
                        }
                        // Horizontal scrolling runs for a keyboard paste that left something out
                        // of view, or when neither pasting nor moving by arrows; each call
                        // replaces the previous offset, so the last out-of-view object in
                        // selection order sets where the view ends.
                        if ((IsPastingByKeyBoard && scrollHorizontal) || (!IsPasting && !MovingByArrows))
                        {
                            foreach (int i in outLeft)
                            {
                                scroll.ScrollToHorizontalOffset(llitleft[i]);
                            }
                        }
                        // The vertical pass follows the same rule with outBottom and the top
                        // positions.
                        if ((IsPastingByKeyBoard && scrollVertical) || (!IsPasting && !MovingByArrows))
                        {
                            foreach (int i in outBottom)
                            {
                                scroll.ScrollToVerticalOffset(llitup[i]);
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        #endregion
    }
}
