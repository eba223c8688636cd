/*
 * Moves selected graphic objects by an offset while MovingByArrows is raised, deletes them from
 * the view and document, and builds the rubber-band selection rectangle. Moving and deleting each
 * wrap their work in a compound undo step, so one undo reverses the whole batch.
 * DeleteSelectedObjects calls RemoveObject for each object. RemoveObject records a memento, then
 * removes the object from the flat graphics list or, through RemoveGroupItems, from its parent
 * group.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using Editors;
using Graphics.Objects;
using Graphics.Objects.Properties;
using AddChildMementos;
using InsertObjectMementos;
using SizeLocationMementos;
using Rectangle = System.Windows.Shapes.Rectangle;

#endregion

namespace Graphics
{
    /// <summary>
    /// Представление графического документа.
    /// </summary>
    public partial class GView : Grid, IView
    {
        #region Свойства

        #region Поломки

        /// <summary>
        /// Raised only while MoveSelectedObjects runs; reads and writes go straight to the byArrows
        /// field.
        /// </summary>
        public bool MovingByArrows
        {
            get
            {
                return byArrows;
            }
            set
            {
                byArrows = value;
            }
        }

        /// <summary>
        /// Shifts each draggable selected object by x and y canvas units; for example, x = 0 and y
        /// = -1 moves each one up one unit and leaves its size unchanged.
        /// </summary>
        private void MoveSelectedObjects(double x, double y)
        {
            MovingByArrows = true;

            m_oUndoRedoHistory.BeginCompoundDo();

            var changed = false;

            foreach (IGraphicObject graphicObject in this.m_oSelectedObjects)
            {
                // Non-draggable objects are skipped and get no memento; objects that are not
                // AbstractGObject always move.
                if (graphicObject is AbstractGObject && !((AbstractGObject)graphicObject).Draggable.Value) continue;

                int graphicIndex = m_oGraphicsArray.IndexOf(graphicObject);

                // The size and location copies are made before the offset is applied, so the
                // memento holds the position from before the move.
                var newLocation = new GLocation();
                newLocation._Left = graphicObject.Location._Left;
                newLocation._Top = graphicObject.Location._Top;
                newLocation._LeftTag = graphicObject.Location._LeftTag;
                newLocation._TopTag = graphicObject.Location._TopTag;

                var newSize = new GSize();
                newSize._Width = graphicObject.Size._Width;
                newSize._Height = graphicObject.Size._Height;
                newSize._WidthTag = graphicObject.Size._WidthTag;
                newSize._HeightTag = graphicObject.Size._HeightTag;

                m_oUndoRedoHistory.Do(new SizeLocationMemento(graphicIndex, newSize, newLocation));

                graphicObject.Location.Left.Value += x;
                graphicObject.Location.Top.Value += y;

                // Objects with points are not repositioned through Canvas.SetLeft and SetTop here;
                // only their Location values change.
                if (!(graphicObject is AbstractGObjectWithPoints))
                {
                    Canvas.SetLeft(graphicObject.Component, graphicObject.Location._Left);
                    Canvas.SetTop(graphicObject.Component, graphicObject.Location._Top);
                }

                if (!changed)
                {
                    changed = true;
                }
            }

            m_oUndoRedoHistory.EndCompoundDo();

            if (changed)
            {
                // The offsets are truncated to int for scrolling, so a move of 0.5 units passes 0.
                UpdateScrollViewerOffset((int)x, (int)y, ViewEdge.None);
            }

            MovingByArrows = false;
        }

        /// <summary>
        /// A zIndex of -1 means the object's current ZIndex is used; DeleteSelectedObjects passes
        /// values captured before any removal.
        /// </summary>
        private void RemoveObject(IGraphicObject obj, int zIndex = -1)
        {
            topCanvas.Children.Remove(obj.Component);

            int zDoceent = m_oGraphicsArray.IndexOf(this.Document);
            int index = this.m_oGraphicsArray.IndexOf(obj);

            // The clone is taken before the object leaves the list and before a bitmap's image is
            // disposed below.
            var clone = obj.Clone();

            if (clone is AbstractGObject)
            {
                // восстанавливаем Z-индекс объекта
                ((AbstractGObject)clone).ZIndex = zIndex != -1 ? zIndex : ((AbstractGObject)obj).ZIndex;
            }

            // A non-negative index means the object sits directly in the graphics list, and undo
            // re-inserts it at that position; otherwise a memento is recorded only when the object
            // has a parent group.
            if (index >= 0)
            {
                m_oUndoRedoHistory.Do(new InsertObjectMemento(index, zDoceent, clone));
            }
            else
            {
                var m_oGroup = obj as GGrouping;

                // если объект вложен в группу, запоминаем его для восстановления в родителе
                if (obj.ParentGroup != null)
                {
                    m_oUndoRedoHistory.Do(new AddChildMemento(index, obj.ParentGroup, (m_oGroup != null ? m_oGroup.Clone() : clone) as IGraphicObject));
                }
            }

            // удаление объекта
            if (this.m_oGraphicsArray.Contains(obj))
            {
                m_oGraphicsArray.Remove(obj);
            }
            else
            {
                RemoveGroupItems(this.m_oGraphicsArray, obj);
            }

            // если объект является изображением, освобождаем изображение
            if (obj is GBitmap) ((GBitmap)obj).DisposeImage();

            _document.removeObjectFromList(obj, true);

            this._document.IsDirty = true;

            GraphicObjectsRemove(obj);
        }

        /// <summary>
        /// Walks the list recursively and removes obj from whichever GGrouping is its ParentGroup.
        /// Entries that are not groups are ignored, and scanning continues after a match. Each
        /// group's children are copied into a new List&lt;object&gt; before the walk descends into
        /// them.
        /// </summary>
        private void RemoveGroupItems(List<object> graphicList, IGraphicObject obj)
        {
            for (int i = 0; i < graphicList.Count; i++)
            {
                var group = graphicList[i] as GGrouping;

                if (group != null)
                {
                    // если группа является родителем объекта
                    if (group == obj.ParentGroup)
                    {
                        group.RemoveChild(obj);
                    }
                    else
                    {
                        this.RemoveGroupItems(new List<object>(group.GetAllChildren()), obj);
                    }
                }
            }
        }

        private void DeleteSelectedObjects()
        {
            m_oUndoRedoHistory.BeginCompoundDo();

            // Z-indexes are captured for all selected objects before anything is removed;
            // Dictionary.Add throws if the same object appears twice in the selection.
            var zIndexes = new Dictionary<IGraphicObject, int>();

            foreach (IGraphicObject graphicObject in m_oSelectedObjects)
            {
                zIndexes.Add(graphicObject, graphicObject.ZIndex);
            }

            foreach (KeyValuePair<IGraphicObject, int> pair in zIndexes)
            {
                RemoveObject(pair.Key, pair.Value);
            }

            oComboBox_UpdateSource();

            // Closing the compound step here makes the whole deletion a single undo action.
            m_oUndoRedoHistory.EndCompoundDo();

            ClearSelection();

            _document.IsDirty = true;

            if (selectDocPropertiesCallback != null)
            {
                selectDocPropertiesCallback();
            }

            SetSelectedObject(null);

            AdjustPanel();
        }

        #endregion

        #region Фигура выделения

        /// <summary>
        /// Создает элемент выделения.
        /// </summary>
        /// <param name="ret">
        /// Кисть заливки; если не задана, используется прозрачная.
        /// </param>
        private Rectangle CreateSelectionRect(Brush ret)
        {
            // The rectangle starts with zero width and height, so it shows nothing until its size
            // is set.
            var result = new Rectangle();
            result.Name = "SelectionRectangle";
            result.RadiusX = 1;
            result.RadiusY = 1;

            Brush brush;
            if (ret == null)
            {
                brush = new RadialGradientBrush(
                    Colors.Transparent, 
                    Colors.Transparent
                );
            }
            else
            {
                brush = ret;
            }

            result.Stroke = new RadialGradientBrush(
                Colors.White,
                Colors.DarkGray
            );
            result.Fill = brush;
            result.Width = 0;
            result.Height = 0;

            // Inserting at index 0 makes it the first child, which WPF draws beneath later
            // children that share its ZIndex.
            topCanvas.Children.Insert(0, result);

            return result;
        }

        #endregion

        #endregion
    }
}
