/*
 * Sets up and maintains a user object whose children live on a canvas, filling its tags from a
 * template document and keeping its size in step with those children. The constructor starts with
 * zero size, an empty child collection, a transparent background and the Uniform stretch option.
 * LoadContainer and CleanContainer attach and detach the background brush expression from this
 * object's tag container. LoadComponentData builds tag values from the template's screen tags, or
 * waits for the canvas Loaded event when subscribed. The resize methods shift children to the
 * origin, copy the children's extent into Size, or force a new size and rescale every child.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using ConfigSuite.Internationalization;
using Graphics.Objects.Properties;
using Kernel.Helpers;
using WPFHelpers.Collections;

namespace Graphics.Objects
{
    public partial class GUserObject : AbstractGObjectWithActionRotatable, Kernel.Tag.IEventHandler
    {
        #region Constructor

        public GUserObject()
        {
            Size._Height = 0;
            Size._Width = 0;

            if (childObjects == null)
            {
                childObjects = new PHIObservableCollectionWpf<IGraphicObject>();
            }

            backgroundBrush.SelectedBrush = Brushes.Transparent;

            PopulateStretchOptions();

            // The options are added in the order Fill, Uniform, None, so index 1 selects Uniform;
            // the options must be populated before this index is set.
            stretchCombo.SelectedIndex = 1;
        }

        #endregion Constructor

        #region AbstractGObject methods

        /// <summary>
        /// Moves all children so the smallest left and top become zero, using those minimums
        /// rounded to two decimals. For example, children at left 10.456 and 30 end at -0.004 and
        /// 19.54. With no children neither loop runs, so the null minimums are never cast.
        /// </summary>
        public void CorrectCanvasChildrenLocation()
        {
            double? minX = null;
            double? minY = null;

            // Find the minimum X and Y among all children
            foreach (FrameworkElement child in canvas.Children)
            {
                if (minX == null || Canvas.GetLeft(child) < minX)
                {
                    minX = Canvas.GetLeft(child);
                }

                if (minY == null || Canvas.GetTop(child) < minY)
                {
                    minY = Canvas.GetTop(child);
                }
            }

            if (minX != null)
            {
                minX = Math.Round((double)minX, 2);
            }

            if (minY != null)
            {
                minY = Math.Round((double)minY, 2);
            }

            // Subtract this value from all children
            foreach (FrameworkElement child in canvas.Children)
            {
                Canvas.SetLeft(child, Canvas.GetLeft(child) - (double)minX);
                Canvas.SetTop(child, Canvas.GetTop(child) - (double)minY);
            }
        }

        /// <summary>
        /// On the thread named "SaveHTMLThread" the method returns before the base call, so neither
        /// the base loading nor the background expression binding happens there.
        /// </summary>
        public override void LoadContainer()
        {
            if (Thread.CurrentThread.Name == "SaveHTMLThread")
            {
                return;
            }

            base.LoadContainer();

            // In here we add and processes specific tags to be reset when the object information needs to be updated
            backgroundBrush.Expression.Container = this;
        }

        /// <summary>
        /// Counterpart of LoadContainer: after the base cleanup, the background expression is
        /// detached by clearing its container.
        /// </summary>
        public override void CleanContainer()
        {
            // In here we clear the tag container for this element and all its tag processors
            base.CleanContainer();

            backgroundBrush.Expression.Container = null;
        }

        /// <summary>
        /// Does nothing unless CheckViability passes. When not subscribed, tag values are computed
        /// now; otherwise computation is left to OnTemplateLoaded once the canvas raises Loaded.
        /// </summary>
        protected override void LoadComponentData()
        {
            if (!CheckViability())
            {
                return;
            }

            base.LoadComponentData();

            if (!IsSubscribed)
            {
                // First we calculate the tags we are going to assign inside this object, using the template as guide
                List<ObjectTagItem> tLists = CreateObjectTagItems();

                // Then we update their values
                ObjectTags.ResetDic(tLists, this, false);
            }
            else
            {
                canvas.Loaded += OnTemplateLoaded;
            }

            // Index 2 is the "None" stretch option
            if (stretchCombo.SelectedIndex == 2)
            {
                return;
            }

            // Reached only for the Fill and Uniform stretch options.
            UpdateChildrenFontSize();
        }

        /// <summary>
        /// Any exception from the base call, EnableSize or the size refreshes is swallowed, so the
        /// property grid still shows the object.
        /// </summary>
        public override void OnBeforeShowOnPropertyGrid()
        {
            try
            {
                base.OnBeforeShowOnPropertyGrid();

                EnableSize(CanResize);

                if (Size != null)
                {
                    if (Size.Height != null)
                    {
                        Size.Height.Refresh();
                    }

                    if (Size.Width != null)
                    {
                        Size.Width.Refresh();
                    }
                }
            }
            catch
            {
                // In here we catch an unhandled exceptions
                // related to calling this function
                // on types that don't implement it
            }
        }

        #endregion AbstractGObject methods

        /// <summary>
        /// Builds one item per template screen tag that has a name, in template order, and returns
        /// an empty list when there is no template. A name already in the object's dictionary keeps
        /// its value and takes the template's type. A value starting with '#' that is also a key in
        /// attributes is replaced by that attribute's value. For example, "Level" mapped to "#tank"
        /// with attributes["#tank"] = "T1" yields ("Level", "T1", type). Names not in the
        /// dictionary get an empty value and an empty type.
        /// </summary>
        private List<ObjectTagItem> CreateObjectTagItems()
        {
            List<ObjectTagItem> lista = new List<ObjectTagItem>();
            if (TemplateDocument != null)
            {
                for (int i = 0; i < TemplateDocument.ScreenTags.Items.Count; i++)
                {
                    ScreenTagItem item = TemplateDocument.ScreenTags.Items[i];

                    if (string.IsNullOrEmpty(item.Name))
                    {
                        continue;
                    }

                    if (ObjectTags.Dic.Keys.Contains(item.Name))
                    {
                        string value = "";
                        ObjectTags.Dic.TryGetValue(item.Name, out value);

                        if (value.StartsWith('#') && attributes != null &&
                            attributes.Keys.Contains(value))
                        {
                            attributes.TryGetValue(value, out value);
                        }

                        lista.Add(new ObjectTagItem(item.Name, value, item.Type));
                    }
                    else
                    {
                        // If not... it will be initialized as empty
                        lista.Add(new ObjectTagItem(item.Name, "", ""));
                    }
                }
            }

            return lista;
        }

        /// <summary>
        /// Opens the parent template from the templates folder by name plus ".tplt". Only when it
        /// includes a background is the object's own canvas returned.
        /// </summary>
        public FrameworkElement GetPreviewObject()
        {
            GDocument _Template = new GDocument(true).Open(Paths.TemplatesPath + templateParentInfo.ParentName + ".tplt") as GDocument;

            if (_Template != null)
            {
                if (_Template.IncludeBackground)
                {
                    // cExit refers to the same canvas, so the background and size set below change
                    // this object's canvas, not a copy.
                    Canvas cExit = canvas;

                    // The brushes are compared by their string form, and a WhiteSmoke template
                    // background becomes transparent.
                    if (_Template.Background.ToString() == Brushes.WhiteSmoke.ToString())
                    {
                        cExit.Background = Brushes.Transparent;
                    }
                    else
                    {
                        cExit.Background = _Template.Background;
                    }

                    cExit.Width = _Template.WindowSize._Width;
                    cExit.Height = _Template.WindowSize._Height;

                    return cExit;
                }
            }

            // In here we return the base class presented data
            return Component;
        }

        #region Custom methods

        private void PopulateStretchOptions()
        {
            List<string> _Stretch_Options = new List<string>();

            _Stretch_Options.Add(StringTable.Bitmap_StretchType_Fill);
            _Stretch_Options.Add(StringTable.Bitmap_StretchType_Uniform);
            _Stretch_Options.Add(StringTable.Bitmap_StretchType_None);

            stretchCombo.Options = _Stretch_Options;
        }

        #endregion Custom methods

        #region Methods

        /// <summary>
        /// Skipped in the viewer when the scaling modifier is in use. Otherwise Size is set to the
        /// extent that GetSize(true) returns for the children, and canvasSizeUpdating is true only
        /// while these writes happen.
        /// </summary>
        public void UpdateCanvasSize()
        {
            if (ConfigSuite.RuntimeConfiguration.Program.IsViewer &&
                ConfigSuite.ProjectSettings.ProjectSettingsHandler.UsingScalingModifier)
            {
                return;
            }

            canvasSizeUpdating = true;

            GSize ChildrenSize = GetSize(true);

            if (Size._Width != ChildrenSize._Width)
            {
                Size._Width = ChildrenSize._Width;
            }

            if (Size._Height != ChildrenSize._Height)
            {
                Size._Height = ChildrenSize._Height;
            }

            canvasSizeUpdating = false;
        }

        /// <summary>
        /// Sets the size, refreshes children width and font under Uniform, then finishes with Fill
        /// selected.
        /// </summary>
        public void ForceUpdateSize(double width, double height)
        {
            Size._Width = width;
            Size._Height = height;

            // Update preferred stretch
            stretchCombo.SelectedIndex = 1;

            UpdateChildrenWidth(0);
            UpdateChildrenFontSize();

            UpdateCanvasSize();

            // Scale children to the new width
            double factor = width / canvas.Width;

            for (int i = 0; i < childObjects.Count; i++)
            {
                // Children are paired by index, so childObjects and canvas.Children must hold the
                // same objects in the same order.
                ApplyScaleRecursive(childObjects[i], (FrameworkElement)canvas.Children[i], "Width", factor, factor);
            }

            canvas.Width = width;
            canvas.Height = height;

            stretchCombo.SelectedIndex = 0;
        }

        #endregion Methods
    }
}
