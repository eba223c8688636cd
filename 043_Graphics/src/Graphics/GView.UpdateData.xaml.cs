/*
 * Part of a WPF view grid that hit-tests canvas elements, exposes a change-view event, binds to
 * its document and commits pending edits before data is read. UpdateData runs PreviewUpdateData,
 * which focuses the view and stores in oUpdateDataControl the ContentControl found as visual
 * parent of the focused element. It then runs BeforeUpdateData, which refocuses that control,
 * hands it to ScriptView.UpdateSave and clears the field. That field is the only state shared
 * between the two steps, so they must run in that order. UpdateTabsOwners and
 * UpdateRuntimeViewOrder copy the document's full name and the canvas child order back into the
 * document.
 */
using Editors;
using Graphics.Helpers;
using Graphics.Objects;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using WPFHelpers;
using System.Xml.Linq;
using System.Windows.Controls.Primitives;
using SWTB.SymbolFactory.API;
using ImagesEditor;
using Kernel;

namespace Graphics
{
    public partial class GView : Grid, IView
    {
        #region Design
        #region Event handling

        /// <summary>
        /// Inclusive bounds test against the element's canvas position and rendered size: with Left
        /// 10 and ActualWidth 20, X values from 10 through 30 match. Any exception yields false.
        /// </summary>
        private bool inArea(FrameworkElement fe, Point point)
        {
            try
            {
                // An element with no Canvas.Left or Canvas.Top set reads NaN, so every comparison
                // fails and the method returns false.
                var xx = Canvas.GetLeft(fe);
                var yy = Canvas.GetTop(fe);
                if (Canvas.GetLeft(fe) <= point.X && point.X <= xx + fe.ActualWidth &&
                    Canvas.GetTop(fe) <= point.Y && point.Y <= yy + fe.ActualHeight)
                    return true;
                else
                    return false;
            }
            catch (Exception)
            {
                return false;
            }
        }
        #endregion //Event handling

        #region Document
        public event MouseButtonEventHandler OnChangeView
        {
            add
            {
                // Lock-free subscribe: builds the combined delegate from a snapshot and swaps it
                // in only if the field still holds that snapshot, retrying when another thread
                // changed it meanwhile.
                MouseButtonEventHandler current = changeViewHandler;
                MouseButtonEventHandler previous;
                do
                {
                    previous = current;
                    var combined = (MouseButtonEventHandler)Delegate.Combine(previous, value);
                    current = Interlocked.CompareExchange(ref changeViewHandler, combined, previous);
                }
                while (current != previous);
            }
            remove
            {
                MouseButtonEventHandler current = changeViewHandler;
                MouseButtonEventHandler previous;
                do
                {
                    previous = current;
                    // Same retry loop for unsubscribing; removing a handler that was never added
                    // leaves the list unchanged.
                    var reduced = (MouseButtonEventHandler)Delegate.Remove(previous, value);
                    current = Interlocked.CompareExchange(ref changeViewHandler, reduced, previous);
                }
                while (current != previous);
            }
        }
        [HidePropertyAttribute]
        public IDocument Document
        {
            get { return _document; }
            set
            {
                // The value must be a GDocument whose Editor is set, since the cast and the
                // ParentName lookup both depend on it.
                _document = (GDocument)value;
                m_oCommonProperties.ParentName = Kernel.Helpers.Paths.GetDocumentFullNameFromPath(
                    _document.Path,
                    _document.Editor.Path,
                    _document.Editor.Extention);
            }
        }
        [HidePropertyAttribute]
        public FrameworkElement Container
        {
            get { return topCanvas; }
        }
        #endregion //Document

        #region UpdateData code
        public void UpdateData()
        {
            PreviewUpdateData();
            BeforeUpdateData();
        }

        public void PreviewUpdateData()
        {
            Keyboard.Focus(this);
            oUpdateDataControl = WPFHelpers.WPFHelper.GetVisualParent<System.Windows.Controls.ContentControl>(
                Keyboard.FocusedElement as System.Windows.Media.Visual
            );
        }

        /// <summary>
        /// Does nothing unless PreviewUpdateData found a control.
        /// </summary>
        public void BeforeUpdateData()
        {
            if (oUpdateDataControl != null)
            {
                Keyboard.Focus(oUpdateDataControl);
            }
            if(oUpdateDataControl == null)
            {
                return;
            }
            ScriptView.UpdateSave(oUpdateDataControl);
            // Cleared so a later call without a new preview does not save the same control twice.
            oUpdateDataControl = null;
        }

        #region Manage filters code
        public void UpdateTabsOwners()
        {
            // Only GTab items get an owner, set to the document's full name; other items are
            // skipped.
            foreach (var e in (_document as GDocument).Items)
                if (e is GTab)
                {
                    (e as GTab).TabConfig.Owner = (Document as GDocument).FullNameDocument;
                }
        }

        #endregion  //Manage filters code
        #endregion //UpdateData code

        #region UpdateRuntimeViewOrder
        /// <summary>
        /// Rebuilds the document's object list from scratch, so its order matches the current order
        /// of topCanvas children; children that map to no graphic object are left out.
        /// </summary>
        public void UpdateRuntimeViewOrder()
        {
            (Document as GDocument).ClearObjectList();
            foreach (UIElement child in topCanvas.Children)
            {
                IGraphicObject oGraphicObject = GraphicObjectFromFrameworkElement((FrameworkElement)child);
                if (oGraphicObject != null)
                {
                    (Document as GDocument).FillObjectList(oGraphicObject.Name.Text);
                }
            }
        }
        #endregion //UpdateRuntimeViewOrder
        #endregion //Design
    }
}
