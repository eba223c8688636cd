/*
 * Records undo entries for thumb drags on graphic objects, checks proposed window widths and
 * heights against the sizes of the document's items, and highlights graphic objects named by
 * editor references. CreateThumbUndoRedo chooses a memento type from the thumb kind and from the
 * shape of originalValues. For a child nested inside a grouping, it stores the index of the
 * top-level parent together with the child's name. Highlight defers a reference in
 * m_LateHighlightGraphics until the view is initialized, then resolves the object by name and
 * selects it.
 */
using ConfigSuite.Internationalization;
using Editors;
using Graphics.Controls;
using Graphics.Mementos;
using Graphics.Objects;
using Graphics.Objects.Properties;
using Kernel;
using Kernel.Messages;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace Graphics
{
    /// <summary>
    /// Representa la vista (area de edición) de un documento gráfico. 
    /// </summary>

    public partial class GView : Editors.IView
    {
        public void CreateThumbUndoRedo(IGraphicObject sender, List<object> originalValues, Thumb action)
        {
            // index is the sender's position in the top-level array; it is -1 when the sender is a
            // child nested inside a grouping.
            int index = this.m_oGraphicsArray.IndexOf(sender);

            // Resize thumbs, and canvas thumb panels owned by a grouping, both supply
            // originalValues as [0] GSize and [1] GLocation.
            if (action is ResizeThumbs.ObjectResizeThumb || (action is global::App.Designer.Thumbs.CanvasThumbPanel && ((global::App.Designer.Thumbs.CanvasThumbPanel)action).GetOwnerObject() is GGrouping))
            {
                IGraphicObject hijo = null;
                // A sender missing from the top-level list is a nested child, so the memento needs
                // the top-level parent's index plus the child's name to find it again on undo.
                if (!m_oGraphicsArray.Contains(sender))
                {
                    hijo = sender;
                    index = this.m_oGraphicsArray.IndexOf(this.FindTopMostParentByChildName(hijo.Name.Text));
                }
                if (hijo != null)
                {
                    m_oUndoRedoHistory.Do(new SizeLocationMementos.SizeLocationMemento(index, hijo.Name.Text, originalValues[0] as GSize, originalValues[1] as GLocation));
                } else
                    m_oUndoRedoHistory.Do(new SizeLocationMementos.SizeLocationMemento(index, originalValues[0] as GSize, originalValues[1] as GLocation));
            }
            else if (action is Graphics.Objects.Thumbs.CenterThumb)
            {
                // The direct casts require originalValues[1] and [2] to be boxed doubles; any
                // other boxed type throws InvalidCastException.
                m_oUndoRedoHistory.Do(new CenterMarkerUndo.CenterMarkerMemento(index, originalValues[0] as GCenterMarker, (double)originalValues[1], (double)originalValues[2]));
            }
            else if (action is Graphics.Objects.Thumbs.RotateThumb)
            {
                m_oUndoRedoHistory.Do(new AngleMementos.AngleMemento(index, Convert.ToDouble(originalValues[0].ToString())));
            }
            else if (action is global::App.Designer.Thumbs.CanvasThumbPanel)
            {
                IGraphicObject hijo = null;
                if (!m_oGraphicsArray.Contains(sender))
                {
                    hijo = sender;
                    index = this.m_oGraphicsArray.IndexOf(this.FindTopMostParentByChildName(hijo.Name.Text));
                }
                if (hijo != null)
                {
                    // Three payload shapes are told apart. A nullable int first means a point
                    // index followed by GPosition, GLocation and TranslateTransform. A GSize first
                    // means size and location. Otherwise [0] is a Point and [1] is the int index,
                    // and the Point is turned into a GPosition.
                    if (originalValues[0] is int?)
                    {
                        m_oUndoRedoHistory.Do(new PointUndo.PointMemento(index, hijo.Name.Text, ((int?)originalValues[0]).Value, originalValues[1] as GPosition, originalValues[2] as GLocation, originalValues[3] as TranslateTransform));
                    } else if (originalValues[0] is GSize)
                    {
                        m_oUndoRedoHistory.Do(new SizeLocationMementos.SizeLocationMemento(index, hijo.Name.Text, originalValues[0] as GSize, originalValues[1] as GLocation));
                    }
                    else
                    {
                        m_oUndoRedoHistory.Do(new PointUndo.PointMemento(index, hijo.Name.Text, (int)originalValues[1], new GPosition(((Point)originalValues[0]).X, ((Point)originalValues[0]).Y), originalValues[2] as GLocation, originalValues[3] as TranslateTransform));
                    }
                }
                else
                {
                    if (originalValues[0] is int?)
                    {
                        m_oUndoRedoHistory.Do(new PointUndo.PointMemento(index, ((int?)originalValues[0]).Value, originalValues[1] as GPosition, originalValues[2] as GLocation, originalValues[3] as TranslateTransform));
                    }
                    else if (originalValues[0] is GSize)
                    {
                        m_oUndoRedoHistory.Do(new SizeLocationMementos.SizeLocationMemento(index, originalValues[0] as GSize, originalValues[1] as GLocation));
                    }
                    else
                    {
                        m_oUndoRedoHistory.Do(new PointUndo.PointMemento(index, (int)originalValues[1], new GPosition(((Point)originalValues[0]).X, ((Point)originalValues[0]).Y), originalValues[2] as GLocation, originalValues[3] as TranslateTransform));
                    }
                }
            }
        }

        private void PushDocSizeLocationMemento(GraphicsMemento memento)
        {
            // While the history is replaying an undo or redo, the property changes made by that
            // replay are not recorded as new entries.
            if (m_oUndoRedoHistory.InUndoRedo)
            {
                return;
            }
            m_oUndoRedoHistory.Do(memento);
        }

        private bool AcceptWindowWidth(Objects.Properties.GValidatedPropEditDouble property, ref double minValue, double? newValue, ref string Error)
        {
            // minValue is an output that is reset on each call; it ends as the largest item width
            // that exceeds newValue.
            minValue = 0;

            // The scan starts at index 1, so item 0 is never considered.
            for (int i = 1; i < _document.Items.Count; i++)
            {
                // When newValue is null, every comparison is false, minValue stays 0 and the value
                // is accepted.
                if (_document.Items[i].Size._Width > newValue && _document.Items[i].Size._Width > minValue)
                {
                    minValue = _document.Items[i].Size._Width;
                }
            }

            // Example: an item is 100 wide and newValue is 30. Since 30 < 33.33, the value is
            // rejected. With newValue 40, the value is accepted because 40 is not below 33.33.
            if (newValue < minValue / 3)
            {
                int valueToShow;
                // This rounds minValue/3 up for the message. For example, 100 % 3 = 1 gives 33 + 1
                // = 34, and 99 gives exactly 33. A fractional minValue such as 100.5 is truncated
                // before dividing, which also gives 34.
                if (minValue % 3 == 0)
                {
                    valueToShow = ((int)minValue / 3);
                }
                else
                {
                    valueToShow = ((int)minValue / 3 + 1);
                }
                Error = System.String.Format(StringTable.InvalidGraphicWindowWidthException_Number, valueToShow);
                return false;
            }
            else
            {
                Error = "";
                return true;
            }
        }

        /// <summary>
        /// Uses the same rule as AcceptWindowWidth, applied to item heights.
        /// </summary>
        private bool AcceptWindowHeight(Objects.Properties.GValidatedPropEditDouble property, ref double minValue, double? newValue, ref string Error)
        {
            minValue = 0;

            for (int i = 1; i < _document.Items.Count; i++)
            {
                if (_document.Items[i].Size._Height > newValue && _document.Items[i].Size._Height > minValue)
                {
                    minValue = _document.Items[i].Size._Height;
                }
            }

            if (newValue < minValue / 3)
            {
                int valueToShow;
                if (minValue % 3 == 0)
                {
                    valueToShow = ((int)minValue / 3);
                }
                else
                {
                    valueToShow = ((int)minValue / 3 + 1);
                }
                Error = System.String.Format(StringTable.InvalidGraphicWindowHeightException_Number, valueToShow);
                return false;
            }
            else
            {
                Error = "";
                return true;
            }
        }

        /// <summary>
        /// Resalta un elemento gráfico en la vista a partir de una referencia de editor.
        /// </summary>
        /// <param name="reference">referencia de editor para un elemento gráfico</param>
        public void Highlight(Kernel.Messages.EditorReference reference)
        {
            // Before initialization only the most recent reference is kept. A reference that is
            // not a GraphicEditorReference is stored as null.
            if (!m_bHasInitializedView)
            {
                m_LateHighlightGraphics = reference as GraphicEditorReference;
                return;
            }
            // The as cast yields null for other reference types, and the typed overload then
            // returns without doing anything.
            Highlight(reference as GraphicEditorReference);
        }

        /// <summary>
        /// Resalta un elemento gráfico en la vista a partir de una referencia de editor para símbolos gráficos.
        /// </summary>
        /// <param name="reference">referencia de editor para un elemento gráfico</param>
        public void Highlight(Kernel.Messages.GraphicEditorReference reference)
        {
            if (reference == null)
            {
                return;
            }
            IGraphicObject graphicObject = ((GDocument)Document).getGraphicObjectByName(reference.GraphicObjectName);
            // A missing object, or the view element itself, clears the selection. For the view
            // element, HighlightScript receives null unless the reference is a
            // ScriptGraphicEditorReference.
            if (graphicObject == null || graphicObject is GViewElement)
            {
                SetSelectedObject(null);
                if (graphicObject is GViewElement)
                {
                    HighlightScript(reference as ScriptGraphicEditorReference);
                    return;
                }
                this.CleanHelperOffsets();
                return;
            }
            // This is set before the membership check, so it stays set even when the method
            // returns early below.
            m_oOutsideSelectedObject = graphicObject;
            if (!m_oGraphicsArray.Contains(graphicObject))
            {
                // For a nested object, each top-level grouping is unlocked and its descendants are
                // collected. The unlocking remains even if the object is not found and no
                // selection happens.
                System.Collections.Generic.List<IGraphicObject> _alreadySelectedGraphicObjects = new List<IGraphicObject>();
                foreach (Object o in this.m_oGraphicsArray)
                {
                    if (o is GGrouping)
                    {
                        ((GGrouping)o).IsLocked.Value = false;
                        _alreadySelectedGraphicObjects.AddRange(((GGrouping)o).GetAllChildren());
                    }
                }
                if (!_alreadySelectedGraphicObjects.Contains(graphicObject))
                {
                    return;
                }
            }
            // An object with neither a decorator nor a component Tag has its Selector selection
            // switched on and then off, leaving it unselected before SetSelectedObject runs.
            if (((AbstractGObject)graphicObject).decorator == null && graphicObject.Component.Tag == null)
            {
                Selector.SetIsSelected(graphicObject.Component, true);
                Selector.SetIsSelected(graphicObject.Component, false);
            }
            // Markers of the previous selection are hidden before the new object is selected.
            this.HideMarkers();
            SetSelectedObject(graphicObject);
            if (graphicObject is AbstractGObjectWithAction)
            {
                HighlightScript(reference as ScriptGraphicEditorReference);
            }
            this.CleanHelperOffsets();
        }

        public void FocusCanvas()
        {
            // An extent height of zero means the scroll viewer has no measured content to position
            // against.
            if (scroll.ExtentHeight == 0)
            {
                return;
            }
            // The origin of topCanvas, expressed in the scroll viewer's coordinates, is passed to
            // offsetPanel to move the focus.
            Point offset = topCanvas.TransformToAncestor(scroll).Transform(new Point(0, 0));
            offsetPanel.ChangeFocus(scroll, offset);
        }

        /// <summary>
        /// Returns true when functionName contains any listed event name as a case-sensitive
        /// substring. For example, "Btn_MouseDown" matches, while null or empty names return false.
        /// </summary>
        private bool ReferenceIsScript(string functionName)
        {
            if (string.IsNullOrEmpty(functionName))
            {
                return false;
            }

            foreach (string item in new List<string>(){"OnOpen", "OnWhile", "OnClose", "MouseDown",
                "MouseUp",
                "MouseRightDown",
                "MouseRightUp",
                "MouseDoubleClick", "MouseWhile", "SelectionChanged"})
            {
                if (functionName.Contains(item))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
