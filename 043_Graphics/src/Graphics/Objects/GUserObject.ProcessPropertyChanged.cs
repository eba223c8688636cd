/*
 * Funnels property-change notifications for a user object into one handler, run either at once or
 * queued on a dispatcher at runtime. The handler branches on which sender raised the change.
 * Background expression and brush changes repaint the canvas, and size changes are either reverted
 * or clamped before children are rescaled. Selection changes rebuild the children, tag and script
 * changes only mark a property as changed, and anything unmatched goes to the base class.
 */
using Graphics.Objects.Properties;
using System;
using System.Windows.Controls;
using System.Windows.Media;
using WPFHelpers;

namespace Graphics.Objects
{
    public partial class GUserObject : AbstractGObjectWithActionRotatable, Kernel.Tag.IEventHandler
    {
        protected override void ProcessPropertyChanged(object obj, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // When forced, or outside runtime, the change is handled synchronously on the calling
            // thread.
            if (ForceProcessPropertyChanged || !ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
            {
                HandlePropertyChanged(obj, e);
                return;
            }

            // At runtime, the work is queued on the dispatcher held in DispatcherObject. With no
            // dispatcher, the notification is silently dropped.
            var dispatcher = (System.Windows.Threading.Dispatcher)DispatcherObject;

            if (dispatcher == null)
            {
                return;
            }

            var handler = new Action(() =>
            {
                HandlePropertyChanged(obj, e);
            });

            // BeginInvoke returns at once, so the handler runs later on the dispatcher's thread
            // with the captured sender and arguments.
            dispatcher.BeginInvoke(handler);
        }

        #region Methods

        private void HandlePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // With no component, nothing is handled, not even the base-class fallback.
            if (_component == null)
            {
                return;
            }

            // These two property names are ignored for every sender.
            if (e.PropertyName == "IsCommonPropertyEqual")
            {
                return;
            }

            if (e.PropertyName == "Error")
            {
                return;
            }

            if (sender == backgroundBrush.Expression)
            {
                if (IsSubscribed)
                {
                    // The canvas is repainted only while subscribed and the brush is dynamic. A
                    // null conversion leaves both the background and DynamicChanged untouched.
                    if (backgroundBrush.IsDynamic)
                    {
                        Brush brush = backgroundBrush.ConvertToBrush(true);

                        if (brush != null)
                        {
                            canvas.Background = brush;
                            backgroundBrush.DynamicChanged = true;
                        }
                    }
                }

                // Marking is skipped while a template is opening.
                if (isTemplateOpening == false)
                {
                    SetChanged("Background");
                }

                return;
            }

            if (sender == backgroundBrush)
            {
                Canvas component = ContentControlComponent as Canvas;

                if (component != null)
                {
                    component.Background = backgroundBrush.SelectedBrush;
                }

                // The GIF background is built on ContentControlComponent even when it is not a
                // Canvas.
                backgroundBrush.CreateGifBackground(ContentControlComponent);

                if (isTemplateOpening == false)
                {
                    SetChanged("Background");
                }

                return;
            }

            if (sender == Size)
            {
                // When resizing is disallowed, the first notification stores a clone of the size.
                // Later ones copy that stored width and height back, so the size stays fixed. The
                // base class is not called here.
                if (CanResize == false)
                {
                    if (size == null)
                    {
                        size = (GSize)Size.Clone();
                    }
                    else
                    {
                        if (this.Size._Width != size._Width)
                        {
                            this.Size._Width = size._Width;
                        }

                        if (this.Size._Height != size._Height)
                        {
                            this.Size._Height = size._Height;
                        }
                    }

                    return;
                }

                // Each dimension is clamped to at least 1, so a width of 0 becomes 1.
                if (this.Size._Width < 1)
                {
                    this.Size._Width = 1;
                }

                if (this.Size._Height < 1)
                {
                    this.Size._Height = 1;
                }

                // Children are rescaled by the changed dimension only when neither flag is set.
                // isResizing is raised around ResetChildren below.
                if (canvasSizeUpdating == false && isResizing == false)
                {
                    if (e.PropertyName == "Height")
                    {
                        UpdateChildrenSize(e.PropertyName);
                    }
                    else if (e.PropertyName == "Width")
                    {
                        UpdateChildrenSize(e.PropertyName);
                    }
                }

                UpdateChildrenFontSize();
                base.ProcessPropertyChanged(sender, e);

                return;
            }

            if (sender == objectTags)
            {
                SetChanged(e.PropertyName);
                return;
            }

            // This branch matches by property name alone, whatever the sender.
            if (e.PropertyName == "SelectedIndex")
            {
                if (ignoreSelectionChange)
                {
                    // While selection changes are ignored, the stretch combo is forced back to
                    // index 0.
                    if (stretchCombo.SelectedIndex != 0)
                    {
                        stretchCombo.SelectedIndex = 0;
                    }
                }
                else if (isResizing == false)
                {
                    isResizing = true;
                    ResetChildren();
                    isResizing = false;

                    // A pending change notification closes any compound undo still open on the
                    // parent GView, then clears the flag.
                    if (isChangeNotifying)
                    {
                        var view = WPFHelper.GetVisualParent<GView>(Component);

                        if (view != null)
                        {
                            if (view.IsCompoundindDo)
                            {
                                view.EndCompoundDo();
                            }
                        }

                        isChangeNotifying = false;
                    }
                }

                if (childObjects != null)
                {
                    foreach (IGraphicObject child in childObjects)
                    {
                        // If any child is a polygon, polyline or line, width and height are
                        // reassigned their current values once. The loop stops at the first match.
                        if (child is GPolygon || child is GPolyLine || child is GLine)
                        {
                            Size._Width = Size._Width;
                            Size._Height = Size._Height;

                            break;
                        }
                    }
                }

                UpdateChildrenFontSize();
                SetChanged("Stretch");

                return;
            }

            if (sender == runOnTagChangedScript)
            {
                // The property name is marked exactly as spelled here.
                SetChanged("UORunOnTagChangedScriptOnBeggining");
                return;
            }

            // Senders and names not matched above fall through to the base class.
            base.ProcessPropertyChanged(sender, e);
        }

        #endregion
    }
}
