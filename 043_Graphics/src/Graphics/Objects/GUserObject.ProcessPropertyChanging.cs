/*
 * Measures the bounding size of a user object's contents and filters property-changing
 * notifications before they reach the base class. GetSize reads either the live canvas children or
 * the logical items (the template document's items when a template is loaded or can be opened,
 * otherwise childObjects). It folds their extents into min/max bounds and returns the width and
 * height of that box. ProcessPropertyChanging drops notifications while isCanvasReady or
 * InUndoRedo is set, and reports changes of certain owned objects under fixed names through
 * SetChanging. GetSize may open a template and store it in TemplateDocument, so later calls reuse
 * it.
 */
using Graphics.Objects.Properties;
using Kernel;
using Kernel.Helpers;
using Kernel.Tag;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using WPFHelpers;
using WPFHelpers.Collections;

namespace Graphics.Objects
{
    public partial class GUserObject : AbstractGObjectWithActionRotatable, IEventHandler
    {
        /// <summary>
        /// Returns the box spanning all measured items. Example: children at left 10 width 50 and
        /// left 40 width 100 give leftMin 10 and rightMax 140, so the width is 130.
        /// </summary>
        public GSize GetSize(bool canvasChildren = false)
        {
            // Null means no item has been seen yet; the first item sets each bound and later items
            // only widen it.
            double? leftMin = null;
            double? rightMax = null;
            double? topMin = null;
            double? downMax = null;

            if (canvasChildren)
            {
                foreach (FrameworkElement o in canvas.Children)
                {
                    double width = 0;
                    double height = 0;

                    // Elements whose Tag is AbstractGObjectWithPoints are measured by that
                    // object's own width and height instead of the element's Width and Height.
                    if (o.Tag is AbstractGObjectWithPoints)
                    {
                        width = ((AbstractGObjectWithPoints)o.Tag).getWidth();
                        height = ((AbstractGObjectWithPoints)o.Tag).getHeight();
                    }
                    else
                    {
                        width = o.Width;
                        height = o.Height;
                    }
                    if (leftMin == null)
                        leftMin = Canvas.GetLeft(o);
                    else if (Canvas.GetLeft(o) < leftMin)
                        leftMin = Canvas.GetLeft(o);

                    if (rightMax == null)
                        rightMax = Canvas.GetLeft(o) + width;
                    else if ((Canvas.GetLeft(o) + width) > rightMax)
                        rightMax = (Canvas.GetLeft(o) + width);

                    if (topMin == null)
                        topMin = Canvas.GetTop(o);
                    else if (Canvas.GetTop(o) < topMin)
                        topMin = Canvas.GetTop(o);

                    if (downMax == null)
                        downMax = Canvas.GetTop(o) + height;
                    else if ((Canvas.GetTop(o) + height) > downMax)
                        downMax = (Canvas.GetTop(o) + height);
                }
            }
            else
            {
                // Opens the template file named ParentName plus ".tplt" under Paths.TemplatesPath.
                // If the result is not a GDocument, TemplateDocument stays null and childObjects
                // are measured instead.
                if (TemplateDocument == null && templateParentInfo != null)
                {
                    if (string.IsNullOrEmpty(templateParentInfo.ParentName) == false)
                    {
                        TemplateDocument = new GDocument(true).Open(Paths.TemplatesPath + templateParentInfo.ParentName + ".tplt") as GDocument;
                    }
                }

                List<IGraphicObject> items = TemplateDocument != null ? TemplateDocument.Items.ToList() : childObjects.ToList();
                // Adds a rectangle with the template window's size, so the window area can take
                // part in the bounds alongside the template items.
                if (IncludeBackground && TemplateDocument != null)
                {
                    GRectangle rect = new GRectangle();
                    rect.Size._Width = TemplateDocument.WindowSize._Width;
                    rect.Size._Height = TemplateDocument.WindowSize._Height;
                    items.Add(rect);
                }

                foreach (IGraphicObject o in items)
                {
                    // View elements and items with no location never affect the bounds.
                    if (o is GViewElement)
                        continue;
                    if (o.Location == null)
                        continue;

                    if (leftMin == null)
                        leftMin = o.Location._Left;
                    else if (o.Location._Left < leftMin)
                        leftMin = o.Location._Left;

                    if (rightMax == null)
                    {
                        rightMax = o.Location._Left + o.Size._Width;
                    }
                    else if ((o.Location._Left + o.Size._Width) > rightMax)
                    {
                        rightMax = (o.Location._Left + o.Size._Width);
                    }

                    if (topMin == null)
                        topMin = o.Location._Top;
                    else if (o.Location._Top < topMin)
                        topMin = o.Location._Top;

                    if (downMax == null)
                        downMax = o.Location._Top + o.Size._Height;
                    else if ((o.Location._Top + o.Size._Height) > downMax)
                        downMax = (o.Location._Top + o.Size._Height);
                }
            }

            // Any bound still null means no item was measured, so a default 100 by 100 size is
            // returned.
            if (rightMax == null || downMax == null || leftMin == null || topMin == null)
                return new GSize() { _Width = 100, _Height = 100 };

            // The cast to int truncates, so a span of 130.7 becomes 130.
            return new GSize() { _Width = (int)(rightMax.Value - leftMin.Value), _Height = (int)(downMax.Value - topMin.Value) };

        }

        /// <summary>
        /// Identity checks against owned objects come first and return early, so those changes
        /// never reach the base handler under their raw property name.
        /// </summary>
        protected override void ProcessPropertyChanging(object obj, PropertyChangingEventArgs e)
        {
            if (isCanvasReady)
                return;
            if (InUndoRedo)
                return;

            if (obj == objectTags)
            {
                SetChanging("ObjectTags");
                return;
            }

            if (obj == backgroundBrush || obj == backgroundBrush.Expression)
            {
                SetChanging("UserObjectBackground");
                return;
            }

            if (obj == runOnTagChangedScript)
            {
                SetChanging("UORunOnTagChangedScriptOnBeggining");
                return;
            }

            // A SelectedIndex change opens a compound undo step on the enclosing GView unless one
            // is already running. isChangeNotifying records whether this call opened it. The
            // change is then reported to the base handler as a Width change and named UOStretch.
            if (e.PropertyName == "SelectedIndex")
            {
                isChangeNotifying = false;
                GView view = WPFHelper.GetVisualParent<GView>(this.Component);
                if (view != null && view.IsCompoundindDo == false)
                {
                    view.BeginCompoundDo();
                    isChangeNotifying = true;
                }
                base.ProcessPropertyChanging(obj, new PropertyChangingEventArgs("Width"));
                SetChanging("UOStretch");
                return;
            }

            // Size changes are passed on only when CanResize is true; otherwise they are
            // swallowed.
            if (obj == Size)
            {
                if (CanResize)
                    base.ProcessPropertyChanging(obj, e);
                return;
            }

            base.ProcessPropertyChanging(obj, e);
        }

        /// <summary>
        /// Exposes forceNotifyFlag and is hidden from property browsing.
        /// </summary>
        [Browsable(false)]
        public bool ForceProcessPropertyChanged
        {
            get { return forceNotifyFlag; }
            set { forceNotifyFlag = value; }
        }

    }
}
