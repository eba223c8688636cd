/*
 * Pastes the graphic objects held by a clipboard holder into the document shown by this view, then
 * places them. Each incoming object is first checked against twice the window size, and the user
 * can resize the window, shrink the object or cancel. The object is then rebuilt through the
 * creation tool, or cloned if it is a grouping, renamed on any name clash and inserted. The later
 * passes read m_oSelectedObjects, which is cleared at the start, and place every entry relative to
 * one reference object. lastReference and lastAction persist between calls so that repeated pastes
 * step by 20 units.
 */
using ConfigSuite.Internationalization;
using Editors;
using Graphics.Dialogs;
using Graphics.Objects;
using Graphics.Objects.Properties;
using Kernel.Helpers;
using Kernel.Security;
using Microsoft.Win32;
using ServiceCommonTypes;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.Xml.XPath;
using WPFHelpers.Collections;
using WPFHelpers.Dialogs;
using Window = System.Windows.Window;

namespace Graphics
{
    /// <summary>
    /// Elemento de telado responsável pela apresentação dos objetos.
    /// </summary>
    public partial class GView : Grid
    {
        #region Comandos

        /// <summary>
        /// Cola itens no editor.
        /// </summary>

        private void paste(ClipboardHelpers.GraphicObjectHolder oGContainer, bool paste)
        {
            // IsPasting stays raised for the whole operation, and every return path below lowers
            // it again before leaving.
            IsPasting = true;

            // The later loops read m_oSelectedObjects, so anything left over from an earlier
            // selection would be moved along with the pasted items.
            m_oSelectedObjects.Clear();
            m_oCommonProperties.Clear();

            // Holds the GraphicFullName of the last object rebuilt by the creation tool. It stays
            // null when none was rebuilt, and then the same-document comparison during placement
            // never matches.
            string sDocFullName = null;

            // Keeps references to the items that existed before this paste. It is used only to
            // test whether the reference object lands exactly on a pre-existing object.
            IGraphicObject[] previousPositions = new IGraphicObject[_document.Items.Count]; //guarda posições anteriores

            // i is reused as the counter of several loops below, and j is the index of the
            // reference object in m_oSelectedObjects, starting at the first entry.
            int i = 0;
            int j = 0;

            for (i = 0; i < _document.Items.Count; i++)
            {
                previousPositions[i] = _document.Items[i];
            }

            foreach (IGraphicObject oGO in oGContainer.GetGraphicObjects())
            {
                IGraphicObject graphicObject = null;

                // User objects are skipped when the target document is itself a user object.
                if (oGO is GUserObject && _document.IsUserObject)
                {
                    continue;
                }

                // An object overflows when its bottom or right edge passes twice the window size.
                // For example, with a 800x600 window, top 1000 plus height 300 gives 1300, which
                // exceeds 1200.
                if (oGO.Location._Top + oGO.Size._Height > _document.WindowSize._Height * 2
                    || oGO.Location._Left + oGO.Size._Width > _document.WindowSize._Width * 2)
                {
                    // Point-based objects get only a yes/no question. Yes grows the window to the
                    // object's size in each dimension where the object is larger; any other answer
                    // aborts the whole paste, and objects already inserted in earlier iterations
                    // stay in the document.
                    if (oGO is AbstractGObjectWithPoints)
                    {
                        MessageBoxResult otdResult = CustomMessageBox.Show(Window.GetWindow(this),
                            StringTable.DialogMsg_ResizeWindow,
                            StringTable.Information,
                            MessageBoxButton.YesNo,
                            MessageBoxImage.Information);

                        if (otdResult != MessageBoxResult.Yes)
                        {
                            IsPasting = false;
                            return;
                        }

                        if (oGO.Size._Height > _document.WindowSize._Height)
                        {
                            _document.WindowSize._Height = oGO.Size._Height;
                        }
                        if (oGO.Size._Width > _document.WindowSize._Width)
                        {
                            _document.WindowSize._Width = oGO.Size._Width;
                        }
                    }
                    else
                    {
                        // For other objects the dialog receives true when even the object's
                        // minimum size exceeds twice the window in either dimension.
                        Size on = oGO.getMinimumSize();
                        ObjectBiggerThanWindow jjkk = new ObjectBiggerThanWindow(
                                                     on.Height > _document.WindowSize._Height * 2 || on.Width > _document.WindowSize._Width * 2)
                        { Owner = System.Windows.Application.Current.MainWindow, WindowStartupLocation = WindowStartupLocation.CenterOwner };
                        jjkk.ShowDialog();
                        var result = jjkk.SelectedButton;
                        if (result == ObjectBiggerThanWindow.Buttons.ObjectResize)
                        {
                            // ObjectResize moves the object to the window location and clips each
                            // oversized dimension to the window. The clipped value is also written
                            // into the tag expression as a whole number, so a width of 1024.6 on
                            // an 800 window becomes 800 with the expression "800".
                            oGO.Location._Top = _document.WindowLocation._Top;
                            oGO.Location._Left = _document.WindowLocation._Left;

                            if (oGO.Size._Height > _document.WindowSize._Height)
                            {
                                oGO.Size._Height = _document.WindowSize._Height;
                                oGO.Size._HeightTag.Expression = _document.WindowSize._Height.ToString("F0");
                            }
                            if (oGO.Size._Width > _document.WindowSize._Width)
                            {
                                oGO.Size._Width = _document.WindowSize._Width;
                                oGO.Size._WidthTag.Expression = _document.WindowSize._Width.ToString("F0");
                            }
                        }
                        else if (result == ObjectBiggerThanWindow.Buttons.WindowResize)
                        {
                            // WindowResize grows the window the same way as the yes answer above.
                            // Any other button aborts the paste.
                            if (oGO.Size._Height > _document.WindowSize._Height)
                            {
                                _document.WindowSize._Height = oGO.Size._Height;
                            }
                            if (oGO.Size._Width > _document.WindowSize._Width)
                            {
                                _document.WindowSize._Width = oGO.Size._Width;
                            }
                        }
                        else
                        {
                            IsPasting = false;
                            return;
                        }
                    }
                }

                GetObjType(oGO);

                if (oGO is GUserObject)
                {
                    // The creation tool receives the user object's children and a parent name,
                    // taken from TemplateParentInfo when that is set and from ParentName
                    // otherwise.
                    m_oGOCreateTool.UserObjectChildren = ((GUserObject)oGO).Children.ToList();
                    m_oGOCreateTool.UserObjectParentName = ((GUserObject)oGO).TemplateParentInfo != null ? ((GUserObject)oGO).TemplateParentInfo.ParentName :
                    ((GUserObject)oGO).ParentName;
                }

                Point position = new Point();

                // When the tool reports a creation in progress, the object is rebuilt from a
                // single creation point: the left/top of its points for point-based objects, or
                // its Location for the others.
                if (m_oGOCreateTool.IsCreatingAnObject())
                {
                    Point creationPoint;
                    if (oGO is AbstractGObjectWithPoints withPoints)
                    {
                        creationPoint = new Point(withPoints.getLeft(), withPoints.getTop());
                    }
                    else
                    {
                        creationPoint = new Point(oGO.Location._Left, oGO.Location._Top);
                    }

                    m_oGOCreateTool.AddCreationPoint(creationPoint);

                    // Overwritten for each rebuilt object, so after the loop it names the source
                    // of the last one.
                    sDocFullName = ((AbstractGObject)oGO).GraphicFullName;

                    graphicObject = m_oGOCreateTool.Finalize(true, (AbstractGObject)oGO);

                    // A tab's configuration owner is set to the full name derived from this
                    // document's path and its editor's path and extension.
                    if (graphicObject is GTab)
                    {
                        ((GTab)graphicObject).TabConfig.Owner = Paths.GetDocumentFullNameFromPath(Document.Path, Document.Editor.Path,
                            Document.Editor.Extention);
                    }

                    // Point-based objects share one SizeLocation_CanChanging handler for location,
                    // size and, for lines, both end points. The other objects get separate
                    // location and size handlers.
                    if (graphicObject is AbstractGObjectWithPoints)
                    {
                        graphicObject.Location.Top.RegisterCanChanging(SizeLocation_CanChanging);
                        graphicObject.Location.Left.RegisterCanChanging(SizeLocation_CanChanging);
                        graphicObject.Size.Width.RegisterCanChanging(SizeLocation_CanChanging);
                        graphicObject.Size.Height.RegisterCanChanging(SizeLocation_CanChanging);

                        if (graphicObject is GLine line)
                        {
                            line.LinePosition.LineX1.RegisterCanChanging(SizeLocation_CanChanging);
                            line.LinePosition.LineY1.RegisterCanChanging(SizeLocation_CanChanging);
                            line.LinePosition.LineX2.RegisterCanChanging(SizeLocation_CanChanging);
                            line.LinePosition.LineY2.RegisterCanChanging(SizeLocation_CanChanging);
                        }
                    }
                    else
                    {
                        graphicObject.Location.Top.RegisterCanChanging(Location_CanChanging);
                        graphicObject.Location.Left.RegisterCanChanging(Location_CanChanging);
                        graphicObject.Size.Width.RegisterCanChanging(Size_CanChanging);
                        graphicObject.Size.Height.RegisterCanChanging(Size_CanChanging);
                    }

                    // The insert position is read from the rebuilt object, after Finalize, and not
                    // from the clipboard copy.
                    position = new Point(graphicObject.Location._Left, graphicObject.Location._Top);

                    if (graphicObject is GTab)
                    {
                        // The tab column whose name matches this document's name under the
                        // graphics path is dropped. The column collection is replaced with an
                        // edited copy instead of being changed in place, and only when a match is
                        // found.
                        string tabDocFullName = Paths.GetDocumentFullNameFromPath(Document.Path, Paths.GraphicsPath, Document.Editor.Extention);

                        int index = ((GTab)graphicObject).TabConfig.ColumnsFields.IndexOf(((GTab)graphicObject).TabConfig.ColumnsFields.FirstOrDefault(o => o.Name == tabDocFullName));
                        if (index > -1)
                        {
                            PHIObservableCollectionWpf<GTabItem> cols = new PHIObservableCollectionWpf<GTabItem>(((GTab)graphicObject).TabConfig.ColumnsFields);
                            cols.RemoveAt(index);
                            ((GTab)graphicObject).TabConfig.ColumnsFields = cols;
                        }
                    }
                }
                else if (oGO is GGrouping)
                {
                    // Groupings that the tool does not rebuild are cloned, and the background
                    // brush is applied to the canvas, whether the component is a Canvas or a
                    // ContentControl wrapping one.
                    graphicObject = oGO.Clone() as AbstractGObject;

                    if (graphicObject.Component is ContentControl content && content.Content is Canvas contentCanvas)
                    {
                        contentCanvas.Background = ((GGrouping)graphicObject).Background.SelectedBrush;
                    }

                    if (graphicObject.Component is Canvas canvas)
                    {
                        canvas.Background = ((GGrouping)graphicObject).Background.SelectedBrush;
                    }

                    position = new Point(graphicObject.Location._Left, graphicObject.Location._Top);

                    graphicObject.Location.Top.RegisterCanChanging(Location_CanChanging);
                    graphicObject.Location.Left.RegisterCanChanging(Location_CanChanging);
                    graphicObject.Size.Width.RegisterCanChanging(Size_CanChanging);
                    graphicObject.Size.Height.RegisterCanChanging(Size_CanChanging);
                }

                // Objects that were neither rebuilt nor cloned are dropped without being inserted.
                if (graphicObject == null)
                {
                    continue;
                }

                // Two rename checks: the first for a clash with a top-level item name, the second
                // for a clash with any descendant of a grouping. IsNew is raised only around the
                // assignment, and the new name comes from the document using the object's name
                // prefix.
                if (_document.Items.Any(item => item.Name._Text == graphicObject.Name._Text))
                {
                    graphicObject.Name.IsNew = true;
                    graphicObject.Name.Text = _document.getNewNameForGraphicObject(graphicObject.NamePrefix);
                    graphicObject.Name.IsNew = false;
                }

                if (_document.Items.Any(item => item is GGrouping itemGroup && itemGroup.GetAllChildren().Any(child => child.Name._Text == graphicObject.Name._Text)))
                {
                    graphicObject.Name.IsNew = true;
                    graphicObject.Name.Text = _document.getNewNameForGraphicObject(graphicObject.NamePrefix);
                    graphicObject.Name.IsNew = false;
                }

                // Objects are matched with Equals against the holder's final entry, and
                // InsertObject receives true for every object except that one. If the final entry
                // was skipped above, every inserted object receives true.
                bool isLast = oGO.Equals(oGContainer.GetGraphicObjects()[oGContainer.GetGraphicObjects().Count - 1]);

                InsertObject(graphicObject, position, !isLast);

                if (graphicObject is GGrouping)
                {
                    ((GGrouping)graphicObject).UpdateChildrenNames(_document);

                    foreach (IGraphicObject child in ((GGrouping)graphicObject).GetAllChildren())
                    {
                        UpdateGraphicItemName(child);
                    }

                    // Removing the component before adding it back ensures that it appears in
                    // topCanvas exactly once, as the last child.
                    if (topCanvas.Children.Contains(graphicObject.Component))
                    {
                        topCanvas.Children.Remove(graphicObject.Component);
                    }
                    topCanvas.Children.Add(graphicObject.Component);

                    RegisterObjectPreviewMouseWheelEvent(graphicObject);

                    ((GGrouping)graphicObject).RegisterIsLockedChanged(GGrouping_IsLockedChanged);
                    ((GGrouping)graphicObject).RegisterChildWithPointsCanChanging(SizeLocation_CanChanging);
                    ((GGrouping)graphicObject).Size.Width.RegisterOnAcceptValueDouble(GroupSize_AcceptValueDoubleEvent);
                    ((GGrouping)graphicObject).Size.Height.RegisterOnAcceptValueDouble(GroupSize_AcceptValueDoubleEvent);
                }

                graphicObject.InitializeFunctionCode();

                // UpdateData runs once per inserted object, not once per paste.
                UpdateData();

                topCanvas.Cursor = Cursors.Arrow;
                offsetPanel.Cursor = Cursors.Arrow;
                scroll.Cursor = Cursors.Arrow;
            }

            // j moves to an entry only when that entry is strictly left of and strictly above the
            // current reference. For entries at (50,50), (10,80) and (5,10), the second is not
            // above the first, so j stays at 0 until the third entry, where j becomes 2.
            int count = m_oSelectedObjects.Count;

            for (i = 0; i < count; i++)
            {
                if (m_oSelectedObjects[i].Location._Left < m_oSelectedObjects[j].Location._Left
                    && m_oSelectedObjects[i].Location._Top < m_oSelectedObjects[j].Location._Top)
                {
                    j = i;
                }
            }

            // Only when no reference remains from an earlier call, the reference object's location
            // is used. It is moved by 20,20 when a pre-existing item other than a GViewElement
            // sits at exactly that location, so the paste does not cover it.
            if (!lastReference.HasValue && count > 0)
            {
                lastReference = new Point(m_oSelectedObjects[j].Location._Left, m_oSelectedObjects[j].Location._Top);

                foreach (IGraphicObject item in previousPositions)
                {
                    if (item.Location._Left == m_oSelectedObjects[j].Location._Left
                        && item.Location._Top == m_oSelectedObjects[j].Location._Top
                        && !(item is GViewElement))
                    {
                        lastReference = new Point(m_oSelectedObjects[j].Location._Left + 20, m_oSelectedObjects[j].Location._Top + 20);
                        break;
                    }
                }
            }

            // These are offsets from the reference object, which itself gets 0,0. A reference at
            // (100,40) and an entry at (130,70) give the entry an offset of (30,30).
            Point[] localPositions = new Point[m_oSelectedObjects.Count];

            for (i = 0; i < count; i++)
            {
                if (i == j)
                {
                    localPositions[j].X = 0;
                    localPositions[j].Y = 0;
                }
                else
                {
                    localPositions[i].X = m_oSelectedObjects[i].Location._Left - m_oSelectedObjects[j].Location._Left;
                    localPositions[i].Y = m_oSelectedObjects[i].Location._Top - m_oSelectedObjects[j].Location._Top;
                }
            }

            bool isVisible = false;
            Point? nextReference = null;

            i = 0;

            foreach (IGraphicObject item in m_oSelectedObjects)
            {
                // In paste mode, placement depends on the source document and on lastAction. In
                // the same document, a kept reference (except after Cut) places each entry at the
                // reference plus its offset. Otherwise Copy adds the offset plus 20 to the entry's
                // own location, and Cut places entries at their offsets alone.
                if (paste)
                {
                    if (sDocFullName == _document.FullName.ToString())
                    {
                        if (lastReference.HasValue && lastAction != "Cut")
                        {
                            item.Location._Left = lastReference.Value.X + localPositions[i].X;
                            item.Location._Top = lastReference.Value.Y + localPositions[i].Y;
                        }
                        else if (lastAction == "Copy")
                        {
                            item.Location._Left = item.Location._Left + localPositions[i].X + 20;
                            item.Location._Top = item.Location._Top + localPositions[i].Y + 20;
                        }
                        else if (lastAction == "Cut")
                        {
                            item.Location._Left = localPositions[i].X;
                            item.Location._Top = localPositions[i].Y;
                        }
                    }
                    else if (lastReference.HasValue)
                    {
                        item.Location._Left = lastReference.Value.X + localPositions[i].X;
                        item.Location._Top = lastReference.Value.Y + localPositions[i].Y;
                    }
                    else
                    {
                        item.Location._Left = localPositions[i].X;
                        item.Location._Top = localPositions[i].Y;
                    }
                }
                else
                {
                    // Outside paste mode, entries are laid out from startmovepoint, and the
                    // reference's new position plus 20 becomes the next reference.
                    item.Location._Left = startmovepoint.X + localPositions[i].X;
                    item.Location._Top = startmovepoint.Y + localPositions[i].Y;

                    if (i == j)
                    {
                        nextReference = new Point(item.Location._Left + 20, item.Location._Top + 20);
                        isVisible = true;
                    }
                }

                if (!(item is AbstractGObjectWithPoints))
                {
                    // Point-based objects are not positioned on the canvas here, only the others.
                    Canvas.SetLeft(item.Component, item.Location._Left);
                    Canvas.SetTop(item.Component, item.Location._Top);
                }

                if (paste)
                {
                    // The reference object's final position plus 20 becomes the starting point for
                    // the next paste.
                    if (i == j)
                    {
                        nextReference = new Point(item.Location._Left + 20, item.Location._Top + 20);
                        isVisible = true;
                    }
                }
                else if (sDocFullName != _document.FullName.ToString() && i == j)
                {
                    // Since the reference offset is zero, this gives the same point as
                    // nextReference, which replaces it after the loop anyway.
                    lastReference = new Point(startmovepoint.X + 20, startmovepoint.Y + 20);
                    isVisible = true;
                }

                i++;
            }

            if (nextReference.HasValue)
            {
                // Each call leaves the reference 20 units lower and to the right, so repeated
                // pastes cascade.
                lastReference = nextReference;
            }

            if (!isVisible)
            {
                // isVisible stays false only when m_oSelectedObjects is empty, and in that case
                // the stored reference is cleared.
                lastReference = null;
            }

            if (paste)
            {
                // The combo box items are refreshed only in paste mode, not after a move.
                UpdateComboBoxItems();
            }

            IsPasting = false;
        }
        #endregion
    }
}
