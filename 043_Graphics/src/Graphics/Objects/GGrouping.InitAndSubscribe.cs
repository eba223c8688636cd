/*
 * GGrouping passes its lifecycle calls down to its child graphic objects: name-handler
 * unregistration, cache-function and initial-value setup, engine subscription, security and
 * property-change processing. Subscribe also adds each child's component to the host canvas if it
 * is not already there. When activating, it attaches the group's own mouse handlers to the group's
 * component for any input that a matching child has no handler for. Property changes are handed to
 * ProcessChildrenGraphic, queued on the stored dispatcher at runtime and called directly
 * otherwise.
 */
using System;
using System.ComponentModel;
using System.Windows;
using Editors;
using Kernel.Helpers;
using System.Drawing.Design;
using System.ComponentModel.Design;
using System.Xml.Serialization;
using System.Windows.Controls;
using System.Windows.Automation;
using Graphics.Objects;
using ConfigSuite.AttributeHelper;
using WPFHelpers.Collections;
using System.Windows.Input;
using ConfigSuite.Security;

namespace Graphics.Objects
{
	public partial class GGrouping : AbstractGObjectWithActionRotatable
    {
        /// <summary>
        /// Each child drops the handler before the base does, so it is removed from the whole
        /// group; a null child list goes straight to the base.
        /// </summary>
        public override void UnregisterAcceptGraphicObjectNameHandler(AcceptGraphicObjectNameHandler handler)
        {
            if (childItems != null)
            {
                foreach (IGraphicObject graph in childItems)
                {
                    graph.UnregisterAcceptGraphicObjectNameHandler(handler);
                }
            }
            base.UnregisterAcceptGraphicObjectNameHandler(handler);
        }

        /// <summary>
        /// The base is initialized before the children, and a null child list leaves only the base
        /// initialized.
        /// </summary>
        public override void  InitializeCacheFunctions()
        {
            base.InitializeCacheFunctions();

            if (childItems != null)
            {
                foreach (IGraphicObject graph in childItems)
                {
                    graph.InitializeCacheFunctions();
                }
            }
        }
        /// <summary>
        /// Same order as cache setup: the group's own values first, then each child's.
        /// </summary>
        public override void SetObjectInitValues()
        {
            base.SetObjectInitValues();
            if (childItems != null)
            {
                foreach (IGraphicObject graph in childItems)
                {
                    graph.SetObjectInitValues();
                }
            }
        }
        /// <summary>
        /// The base subscribes the group before any child, then each child is placed on the canvas
        /// and subscribed in list order.
        /// </summary>
        public override void Subscribe(Kernel.Engine.IEngine e, bool activate)
        {
            base.Subscribe(e, activate);
            foreach (IGraphicObject _object in childItems)
            {
                // This check stops a repeated Subscribe from adding the same component to the
                // canvas twice.
                if (!HostCanvas.Children.Contains(_object.Component))
                {
                    HostCanvas.Children.Add(_object.Component);
                }

                _object.Subscribe(e, activate);

                // Example: a child with MouseDown and MouseWhile both null, in a group with
                // MouseWhile set, makes the group attach its own left-down handler.
                if (activate && _object is AbstractGObjectWithAction)
                {
                    AbstractGObjectWithAction _object_subscription = _object as AbstractGObjectWithAction;
                    if (_object_subscription.MouseDown == null && _object_subscription.MouseWhile == null
                        && (MouseDown != null || MouseWhile != null))
                    {
                        // The handler added for an earlier matching child is removed first, so
                        // the group's handler is attached once however many children match.
                        if (_downHandler != null) _component.RemoveHandler(UIElement.PreviewMouseLeftButtonDownEvent, _downHandler);
                        _downHandler = new MouseButtonEventHandler(MouseDownHandler);
                        // Passing true as handledEventsToo makes the group's handler run even
                        // after a child has marked the event handled.
                        _component.AddHandler(UIElement.PreviewMouseLeftButtonDownEvent, _downHandler, true);
                    }
                    // Left-button release follows the same rule as press: either MouseUp or
                    // MouseWhile on the group counts, and the child must have neither.
                    if (_object_subscription.MouseUp == null && _object_subscription.MouseWhile == null
                        && (MouseUp != null || MouseWhile != null))
                    {
                        if (_upHandler != null) _component.RemoveHandler(UIElement.PreviewMouseLeftButtonUpEvent, _upHandler);
                        _upHandler = new MouseButtonEventHandler(MouseUpHandler);
                        _component.AddHandler(UIElement.PreviewMouseLeftButtonUpEvent, _upHandler, true);
                    }
                    // Right-button and double-click handlers use the same remove-then-add pattern
                    // but depend only on their own event, not on MouseWhile.
                    if (_object_subscription.MouseRightDown == null && MouseRightDown != null)
                    {
                        if (_rightDownHandler != null) _component.RemoveHandler(UIElement.PreviewMouseRightButtonDownEvent, _rightDownHandler);
                        _rightDownHandler = new MouseButtonEventHandler(MouseRightDownHandler);
                        _component.AddHandler(UIElement.PreviewMouseRightButtonDownEvent, _rightDownHandler, true);
                    }
                    if (_object_subscription.MouseRightUp == null && MouseRightUp != null)
                    {
                        if (_rightUpHandler != null) _component.RemoveHandler(UIElement.PreviewMouseRightButtonUpEvent, _rightUpHandler);
                        _rightUpHandler = new MouseButtonEventHandler(MouseRightUpHandler);
                        _component.AddHandler(UIElement.PreviewMouseRightButtonUpEvent, _rightUpHandler, true);
                    }
                    if (_object_subscription.MouseDoubleClick == null && MouseDoubleClick != null)
                    {
                        if (_doubleClickHandler != null) _component.RemoveHandler(Control.PreviewMouseDoubleClickEvent, _doubleClickHandler);
                        _doubleClickHandler = new MouseButtonEventHandler(MouseDoubleClickHandler);
                        _component.AddHandler(Control.PreviewMouseDoubleClickEvent, _doubleClickHandler, true);
                    }
                }
            }
        }

        public override IGraphicSecurity ParentSecurity
        {
            get
            {
                return base.ParentSecurity;
            }
            set
            {
                base.ParentSecurity = value;
                foreach (IGraphicObject _object in Children)
                {
                    // Children receive the value read back from the base getter rather than the
                    // raw assigned value.
                    _object.ParentSecurity = ParentSecurity;
                }
            }
        }

        protected override void ProcessPropertyChanged(object obj, PropertyChangedEventArgs e)
        {
            // At runtime the work is queued with BeginInvoke and runs later on the dispatcher's
            // thread; with no dispatcher stored, the change is not processed.
            if (ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
            {
                System.Windows.Threading.Dispatcher disp = (System.Windows.Threading.Dispatcher)DispatcherObject;

                if (disp != null)
                {
                    disp.BeginInvoke(new System.Action(delegate () { ProcessChildrenGraphic(obj, e); }));
                }
            }
            else
            {
                // Outside runtime the children are processed at once on the calling thread.
                ProcessChildrenGraphic(obj, e);
            }
        }
    }
}
