using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Editors;
using Graphics.Mementos;
using Graphics.Objects;
using Kernel.Helpers;

namespace Graphics
{
    public partial class GView : Grid, IView, ISelectable, IDisposable, INotifyPropertyChanged
    {
        #region Loading
        /// <summary>
        /// Second part of InitObjects, queued on the dispatcher: puts the document's objects on the
        /// surface in Z order, wires each one (initializeGraphicObject, style look-up, wheel,
        /// auto-completion), fills the object list and ends the opening state.
        /// </summary>
        private void ns()
        {
            if (disposed || _document == null)
                return;

            var toBeRemoved = new List<IGraphicObject>();
            foreach (IGraphicObject obj in _document.Items.OrderBy(o => o.ZIndex).ToList())
            {
                if (obj is GViewElement)
                {
                    (obj as GViewElement).RegisterOnPropertyChanging(GView_PropertyChanging);
                    continue;
                }

                initializeGraphicObject(obj);
                if (obj.Component != null && !topCanvas.Children.Contains(obj.Component))
                    topCanvas.Children.Add(obj.Component);
                RegisterGetObjectStyle(obj);
                InsertObjectToAutoComplete(obj);
                RegisterObjectPreviewMouseWheelEvent(obj);
                LoadComponent(obj, ref toBeRemoved);
            }

            foreach (IGraphicObject obj in toBeRemoved)
                topCanvas.Children.Remove(obj.Component);

            GraphicsObjectsClear();
            GraphicObjectsFill(false);
            oComboBox_UpdateSource();

            _document.IsInitializingObjects = false;
            ThreadHelper.IsOpeningGraphics = false;
            AdjustPanel();

            // A highlight asked for while the view was opening is applied now.
            m_bHasInitializedView = true;
            if (m_LateHighlightGraphics != null)
            {
                Highlight(m_LateHighlightGraphics);
                m_LateHighlightGraphics = null;
            }
        }

        /// <summary>
        /// Applies the document's picture background to the surface; a GIF is animated.
        /// </summary>
        private async void updateTopCanvasBackgroundImage()
        {
            var doc = (GDocument)Document;
            string path = doc.BackgroundPictureUri;
            if (!System.IO.Path.IsPathRooted(path))
                path = Paths.AppendProjectPath(System.IO.Path.Combine("Images", path));

            if (gifAnimator != null)
            {
                gifAnimator.Dispose();
                gifAnimator = null;
            }

            if (path.Trim().ToLower().EndsWith(".gif") && System.IO.File.Exists(path))
            {
                gifAnimator = await XamlAnimatedGif.BrushAnimator.CreateAsync(new Uri(path, UriKind.Absolute), RepeatBehavior.Forever);
                topCanvas.Background = gifAnimator.Brush;
                gifAnimator.Play();
            }
            else
            {
                topCanvas.Background = doc.Background;
            }
        }

        /// <summary>
        /// The style the objects ask for by name (from this view's resources); an empty style when
        /// none is found.
        /// </summary>
        internal Style Gobj_GetObjectStyleEvent(string styleName)
        {
            return TryFindResource(styleName) as Style ?? new Style();
        }
        #endregion

        #region Tools
        private bool IsCreating()
        {
            return m_oGOCreateTool != null && m_oGOCreateTool.IsCreatingAnObject();
        }

        /// <summary>Leaves the current creation tool and goes back to the pointer.</summary>
        private void CleanTool()
        {
            m_oGOCreateTool.CurrentTool = GraphicsObjects.None;
            offsetPanel.Cursor = m_oGOCreateTool.CurrentCursor();
            topCanvas.Cursor = m_oGOCreateTool.CurrentCursor();
        }

        /// <summary>
        /// Arms the creation tool with the kind of the given object (its class name without the
        /// leading G), so pasting goes through the same path as drawing one. A grouping is not
        /// created by the tool (paste clones it), so it leaves the tool at None.
        /// </summary>
        private void GetObjType(IGraphicObject graphicObject)
        {
            string typeName = graphicObject.GetType().Name;
            if (typeName.StartsWith("G"))
                typeName = typeName.Substring(1);
            if (typeName == "BrowserCtrl")
                typeName = nameof(GraphicsObjects.Browser);

            GraphicsObjects kind;
            m_oGOCreateTool.CurrentTool = Enum.TryParse(typeName, true, out kind) && kind != GraphicsObjects.Grouping ? kind : GraphicsObjects.None;
        }
        #endregion

        #region Commands and keys
        private void DeleteExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            if (oComboView.IsDropDownOpen || !CanDelete())
                return;
            DeleteSelectedObjects();
        }

        private void CanDelete(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = CanDelete();
        }

        private bool CanDelete()
        {
            return m_oSelectedObjects != null && m_oSelectedObjects.Count > 0;
        }

        private void CanPaste(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = CanPaste();
        }

        private bool CanPaste()
        {
            return Clipboard.ContainsData(DataFormats.Xaml);
        }

        /// <summary>
        /// Keys of the design surface: arrows move the selection (one grid step, or one unit
        /// without grid), Escape leaves the current tool. Keys typed into an
        /// editor (script pane, text boxes) are left to it.
        /// </summary>
        private void GView_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.OriginalSource is TextBoxBase || ScriptView.IsKeyboardFocusWithin || oComboView.IsDropDownOpen)
                return;

            double step = ConfigSuite.ProjectSettings.ProjectSettingsHandler.ShowGrid ? Document.GridSize : 1;
            switch (e.Key)
            {
                case Key.Left: MoveSelectedObjects(-step, 0); break;
                case Key.Right: MoveSelectedObjects(step, 0); break;
                case Key.Up: MoveSelectedObjects(0, -step); break;
                case Key.Down: MoveSelectedObjects(0, step); break;
                case Key.Escape: MenuCommand("DeselectGraphicsObjects"); break;
                default: return;
            }
            e.Handled = true;
        }

        /// <summary>A right click on the margin around the surface refers to no object.</summary>
        private void offsetPanel_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.OriginalSource != offsetPanel)
                return;
            if (ContextMenu == null)
                createContextMenu();
            _lastReferencedObject = null;
            m_oOutsideSelectedObject = null;
            startmovepoint = e.GetPosition(topCanvas);
        }
        #endregion

        #region Undo of property changes
        /// <summary>
        /// Before a property of the document, its view element or an object changes: the document
        /// becomes dirty and the property's current value is recorded as one undo step, for plain
        /// values (numbers, flags, enums, texts, brushes). Property parts changed in place (size,
        /// location, expressions...) are recorded by their own mementos where they are edited;
        /// nothing is recorded while an undo or redo is replayed.
        /// </summary>
        private void GView_PropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            if (_document == null || m_oUndoRedoHistory == null)
                return;
            _document.IsDirty = true;
            if (m_oUndoRedoHistory.InUndoRedo || e == null || string.IsNullOrEmpty(e.PropertyName))
                return;

            int index = m_oGraphicsArray.IndexOf(sender);
            var property = PropertyValueMemento.Find(sender, e.PropertyName);
            if (index < 0 || property == null)
                return;
            m_oUndoRedoHistory.Do(new PropertyValueMemento(index, property.Name, PropertyValueMemento.Copy(property.GetValue(sender))));
        }

        /// <summary>A property value of an entry of the view's list, put back on undo.</summary>
        private sealed class PropertyValueMemento : GraphicsMemento
        {
            private readonly int index;
            private readonly string name;
            private readonly object value;

            public PropertyValueMemento(int index, string name, object value)
            {
                this.index = index;
                this.name = name;
                this.value = value;
            }

            public static System.Reflection.PropertyInfo Find(object owner, string name)
            {
                return owner?.GetType().GetProperties()
                    .FirstOrDefault(p => p.Name == name && p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0
                        && (p.PropertyType.IsValueType || p.PropertyType == typeof(string) || typeof(Freezable).IsAssignableFrom(p.PropertyType)));
            }

            public static object Copy(object value)
            {
                if (value is Freezable freezable)
                    return freezable.Clone();
                return value is ICloneable cloneable ? cloneable.Clone() : value;
            }

            public override global::Memento.IMemento<List<object>> Restore(List<object> target)
            {
                object owner = target[index];
                var property = Find(owner, name);
                if (property == null)
                    return null;
                var redo = new PropertyValueMemento(index, name, Copy(property.GetValue(owner)));
                property.SetValue(owner, value);
                return redo;
            }
        }
        #endregion
    }
}
