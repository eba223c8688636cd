/*
 * Wires each graphic object into the view as it is created: it hooks the object's
 * property-changing notifications, adds it to the view's object list, clears its selection flag,
 * gives it the view's context menu and registers validation callbacks on its size and location
 * values by kind of object. Groups also load their children, pass the document owner to their tabs
 * and get lock and resize hooks. Helper methods ask the groups in the view's list for a child's
 * parent and sum the offsets of nested groups.
 */
using Editors;
using Graphics.Mementos;
using Graphics.Objects;
using Graphics.Objects.Properties;
using Kernel.Helpers;
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.ComponentModel;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Resources;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Ribbon;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;
using TextBox = System.Windows.Controls.TextBox;
using Kernel;

namespace Graphics
{
    /// <summary>
    /// Interaction logic for GView.xaml
    /// </summary>
    public partial class GView : Grid, IView
    {
        #region Инициирует объекты при создании
        //инициализирует одиночный объект
        private void initializeGraphicObject(IGraphicObject obj)
        {
            // Once the view is disposed, nothing is hooked or added.
            if (disposed)
                return;

            // GViewElement is hooked through a register method, GUserObject through its
            // PropertyChanging event.
            if (obj is GViewElement)
            {
                (obj as GViewElement).RegisterOnPropertyChanging(GView_PropertyChanging);
            }
            else if (obj is GUserObject)
            {
                (obj as GUserObject).PropertyChanging += GView_PropertyChanging;
            }

            // The object is added before the early return below, so it stays in the list even when
            // it gets no menu or size and location hooks.
            m_oGraphicsArray.Add(obj);

            //попытка убрать свойство IsSelect, для того, чтобы потом сделать выделение несколько раз
            //для GLabel наследуемого от контрола, не удалось вылетает exeption, 
            //    по умолчанию в xaml стоит свойство IsSelected=True
            if (obj.Component is UIElement && !(obj is GLabel) && !(obj is GNetControl))
                Selector.SetIsSelected(obj.Component, false);

            // The owner is the full document name, built from the document path and its editor's
            // path and extension.
            if (obj is GTab)
            {
                (obj as GTab).TabConfig.Owner = Paths.GetDocumentFullNameFromPath(Document.Path, Document.Editor.Path, Document.Editor.Extention);
            }

            // The cast yields null for objects that are not GNetControl.
            NetControlWrapperHelper(obj as GNetControl);

            // Objects without a content control end here.
            if (obj.ContentControlComponent != null)
                obj.ContentControlComponent.ContextMenu = this.ContextMenu;
            else
                return;

            createContextMenu();

            // Every object that reaches this point gets SizeLocation_CanChanging on Left and Top;
            // objects with points also get Location_CanChanging below.
            obj.Location.Left.RegisterCanChanging(SizeLocation_CanChanging);
            obj.Location.Top.RegisterCanChanging(SizeLocation_CanChanging);

            if (obj is AbstractGObjectWithPoints)
            {
                // grouping is non-null only when the object is also a GGrouping.
                var grouping = obj as GGrouping;

                obj.EnableSize(true);

                if (grouping != null)
                {
                    // Children are loaded first, then their tabs get the same owner a top-level
                    // GTab receives.
                    grouping.LoadGroupChildren();
                    grouping.UpdateChildrenTabsOwner(Paths.GetDocumentFullNameFromPath(Document.Path, Document.Editor.Path, Document.Editor.Extention));
                }

                obj.Size.Width.RegisterCanChanging(Size_CanChanging);
                obj.Size.Height.RegisterCanChanging(Size_CanChanging);
                obj.Location.Left.RegisterCanChanging(Location_CanChanging);
                obj.Location.Top.RegisterCanChanging(Location_CanChanging);

            }
            else if (obj is AbstractGObject)
            {
                GLine gline = obj as GLine;

                if (gline != null)
                {
                    // A line is checked on its two end points instead of Width and Height.
                    gline.LinePosition.LineX1.RegisterCanChanging(SizeLocation_CanChanging);
                    gline.LinePosition.LineY1.RegisterCanChanging(SizeLocation_CanChanging);
                    gline.LinePosition.LineX2.RegisterCanChanging(SizeLocation_CanChanging);
                    gline.LinePosition.LineY2.RegisterCanChanging(SizeLocation_CanChanging);
                }
                else
                {
                    obj.Size.Width.RegisterCanChanging(SizeLocation_CanChanging);
                    obj.Size.Height.RegisterCanChanging(SizeLocation_CanChanging);
                }
            }
            else if (obj is GNetControl)
            {
                NetControlWrapperHelper(obj as GNetControl);
            }

            // Runs for any GGrouping, whichever branch above it took.
            if (obj is GGrouping grping)
            {
                grping.RegisterChildWithPointsCanChanging(SizeLocation_CanChanging);
                grping.Size.Width.RegisterOnAcceptValueDouble(GroupSize_AcceptValueDoubleEvent);
                grping.Size.Height.RegisterOnAcceptValueDouble(GroupSize_AcceptValueDoubleEvent);
                grping.RegisterIsLockedChanged(GGrouping_IsLockedChanged);
            }

            if (obj is AbstractGObject objE)
            {
                objE.RegisterOnPropertyChanging(GView_PropertyChanging);

                // Drop-downs of combo boxes on the surface are closed as soon as they open, by
                // GView_DropDownOpened.
                if (obj.ContentControlComponent is ComboBox)
                {
                    (obj.ContentControlComponent as ComboBox).DropDownOpened += GView_DropDownOpened;
                }
            }
        }

        private void GView_DropDownOpened(object sender, EventArgs e)
        {
            (sender as ComboBox).IsDropDownOpen = false;
        }

        private void GGrouping_IsLockedChanged(object sender, PropertyChangedEventArgs e)
        {
            // Other property changes are ignored, as are lock changes before the script view
            // exists and is initialized.
            if (e.PropertyName != "IsLocked") return;
            if (this.ScriptView == null || this.ScriptView.IsInitialized == false) return;

            DisableGroupChildren(sender as GGrouping);
        }

        private bool GroupSize_AcceptValueDoubleEvent(GValidatedPropEditDouble property,  ref double minValue, double? newValue, ref string m_sError)
        {
            // The result is only whether undo/redo history is being applied; minValue and m_sError
            // are left unchanged.
            return m_oUndoRedoHistory.InUndoRedo;
        }

        private GGrouping FindTopMostParentByChildName(string childName)
        {
            GGrouping parent = null;
            // Each group in the list is asked in turn; the first non-null answer stops the search,
            // and null is returned when no group knows the child.
            foreach (var graph in m_oGraphicsArray)
            {
                if (graph is GGrouping)
                {
                    if ((parent = ((GGrouping)graph).FindTopMostParentByChildName(childName)) != null)
                        break;
                }
            }
            return parent;
        }

        private GGrouping FindParentByChildName(string childName)
        {
            // Same search as above, but returns the immediate parent group.
            foreach (var graph in m_oGraphicsArray)
            {
                if (graph is GGrouping)
                {
                    var gr = (GGrouping)graph;
                    GGrouping parent = gr.FindParentByChildName(childName);
                    if (parent != null)
                        return parent;
                }
            }
            return null;
        }

        private Point GetOffsetByChildName(string childName)
        {
            Point p = new Point(0, 0);
            GGrouping parent = FindParentByChildName(childName);

            if (parent == null)
                return p;

            // Adds each enclosing group's Left and Top, stopping once the next parent is an object
            // in the view's list, whose own location is not added. Example: child in group B at
            // (10,20), B inside top-level group A at (100,50): B adds (10,20), the next parent A
            // is in the list, so the result is (10,20).
            do
            {
                p.X += parent.Location._Left;
                p.Y += parent.Location._Top;
                parent = FindParentByChildName(parent.Name.Text);
            } while (parent != null && !m_oGraphicsArray.Contains(parent));


            return p;
        }
        #endregion
    }
}
