/*
 * Connects the six mouse-logic slots and the hot key of an action-bearing graphics object to
 * cloning, WPF mouse events and container back-references. Clone copies each logic bound to the
 * new object. Subscribe either adds the mouse handlers to each child of a Grid or UniformGrid, or
 * to the component itself, or removes them again. Removal depends on the delegate fields set by an
 * earlier activating call. LoadContainer and CleanContainer set or clear each logic's Container
 * link to this object before handing on to the base.
 */
using Editors;
using Graphics.Objects.Properties;
using Kernel.Engine;
using System;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using WPFHelpers;
using MouseButtonEventHandler = System.Windows.Input.MouseButtonEventHandler;

namespace Graphics.Objects {
    public abstract partial class AbstractGObjectWithAction : AbstractGObject {

        /// <summary>Gets a clone of this object</summary>
        /// <returns>A new object</returns>
        public override object Clone() {
            AbstractGObjectWithAction result;
            // The base clone comes first, so each logic below can be cloned against the new object
            // and refer to the copy rather than to the source.
            result = (AbstractGObjectWithAction)base.Clone();
            result.MouseDown = (GLogic)this.MouseDown.Clone(result);
            result.MouseRightDown = (GLogic)this.MouseRightDown.Clone(result);
            result.MouseRightUp = (GLogic)this.MouseRightUp.Clone(result);
            result.MouseUp = (GLogic)this.MouseUp.Clone(result);
            result.MouseWhile = (GLogic)this.MouseWhile.Clone(result);
            result.MouseDoubleClick = (GLogic)this.MouseDoubleClick.Clone(result);
            // The hot key is cloned without an owner argument, unlike the logic slots.
            result.HotKey = (GHotKeys)this.HotKey.Clone();
            return result;
        }

        #region Public Methods

        /// <summary>Subscribes to the mouse events when activating, unsubscribes from them otherwise</summary>
        public override void Subscribe(IEngine e, bool activate) {
            // The engine is stored whether the call activates or deactivates.
            _engine = e;
            base.Subscribe(e, activate);
            if (activate) {
                // Fresh delegates are kept in fields because WPF RemoveHandler only detaches the
                // exact delegate instance that was added.
                _downHandler = new MouseButtonEventHandler(MouseDownHandler);
                _upHandler = new MouseButtonEventHandler(MouseUpHandler);
                _rightDownHandler = new MouseButtonEventHandler(MouseRightDownHandler);
                _rightUpHandler = new MouseButtonEventHandler(MouseRightUpHandler);
                _doubleClickHandler = new MouseButtonEventHandler(MouseDoubleClickHandler);
                // For a Grid, handlers go on the children present at this moment and not on the
                // panel, and the early return skips the single-component path.
                if (_component is Grid) {
                    Panel p = _component as Panel;
                    foreach(UIElement uie in p.Children) {
                        // Passing true for handledEventsToo makes the handler run even when a
                        // child has already marked the event handled.
                        uie.AddHandler(System.Windows.UIElement.MouseLeftButtonDownEvent, _downHandler, true);
                        uie.AddHandler(System.Windows.UIElement.MouseLeftButtonUpEvent, _upHandler, true);
                        uie.AddHandler(System.Windows.UIElement.MouseRightButtonDownEvent, _rightDownHandler, true);
                        uie.AddHandler(System.Windows.UIElement.MouseRightButtonUpEvent, _rightUpHandler, true);
                        // MouseDownEvent is raised for a press of any mouse button, so this
                        // handler sees every press and not only double clicks.
                        uie.AddHandler(System.Windows.UIElement.MouseDownEvent, _doubleClickHandler, true);
                    }
                    return;
                }
                // UniformGrid is checked on its own because it derives from Panel, not from Grid,
                // so the Grid test above does not match it.
                if(_component is UniformGrid) {
                    Panel p = _component as Panel;
                    foreach (UIElement uie in p.Children) {
                        uie.AddHandler(System.Windows.UIElement.MouseLeftButtonDownEvent, _downHandler, true);
                        uie.AddHandler(System.Windows.UIElement.MouseLeftButtonUpEvent, _upHandler, true);
                        uie.AddHandler(System.Windows.UIElement.MouseRightButtonDownEvent, _rightDownHandler, true);
                        uie.AddHandler(System.Windows.UIElement.MouseRightButtonUpEvent, _rightUpHandler, true);
                        uie.AddHandler(System.Windows.UIElement.MouseDownEvent, _doubleClickHandler, true);
                    }
                    return;
                }
                // Any other component type receives the five handlers directly on itself.
                _component.AddHandler(System.Windows.UIElement.MouseLeftButtonDownEvent, _downHandler, true);
                _component.AddHandler(System.Windows.UIElement.MouseLeftButtonUpEvent, _upHandler, true);
                _component.AddHandler(System.Windows.UIElement.MouseRightButtonDownEvent, _rightDownHandler, true);
                _component.AddHandler(System.Windows.UIElement.MouseRightButtonUpEvent, _rightUpHandler, true);
                _component.AddHandler(System.Windows.UIElement.MouseDownEvent, _doubleClickHandler, true);
            }
            else {
                // Deactivation handles both panel types with one test and visits the children
                // currently present.
                if (_component is Grid || _component is UniformGrid) {
                    Panel p = _component as Panel;
                    foreach (UIElement uie in p.Children) {
                        // The null checks cover a deactivation that comes before any activation,
                        // when no delegates exist yet.
                        if (_downHandler != null)
                            uie.RemoveHandler(System.Windows.UIElement.MouseLeftButtonDownEvent, _downHandler);
                        if (_upHandler != null)
                            uie.RemoveHandler(System.Windows.UIElement.MouseLeftButtonUpEvent, _upHandler);
                        if (_rightDownHandler != null)
                            uie.RemoveHandler(System.Windows.UIElement.MouseRightButtonDownEvent, _rightDownHandler);
                        if (_rightUpHandler != null)
                            uie.RemoveHandler(System.Windows.UIElement.MouseRightButtonUpEvent, _rightUpHandler);
                        if (_doubleClickHandler != null)
                            uie.RemoveHandler(System.Windows.UIElement.MouseDownEvent, _doubleClickHandler);
                    }
                    return;
                }
                // The non-panel path mirrors the adding path above, with one guarded removal per
                // event.
                if (_downHandler != null)
                    _component.RemoveHandler(System.Windows.UIElement.MouseLeftButtonDownEvent, _downHandler);
                if (_upHandler != null)
                    _component.RemoveHandler(System.Windows.UIElement.MouseLeftButtonUpEvent, _upHandler);
                if (_rightDownHandler != null)
                    _component.RemoveHandler(System.Windows.UIElement.MouseRightButtonDownEvent, _rightDownHandler);
                if (_rightUpHandler != null)
                    _component.RemoveHandler(System.Windows.UIElement.MouseRightButtonUpEvent, _rightUpHandler);
                if (_doubleClickHandler != null)
                    _component.RemoveHandler(System.Windows.UIElement.MouseDownEvent, _doubleClickHandler);
            }
        }

        /// <summary>Loads the component data</summary>
        protected override void LoadComponentData() {
            // A failed viability check skips both the hot key setup and the base load.
            if (!this.CheckViability())
                return;
            // The display key is the object name, an underscore, then the parent document name, or
            // an empty string when there is no parent. For example, "Button1" in document "Main"
            // gives "Button1_Main", and with no parent it gives "Button1_".
            HotKey.InitializeDisplays(Name.Text + "_" + (ParentDocument == null ? "" : ParentDocument.Name));
            base.LoadComponentData();
        }
        #endregion
        #region IStorageContainer implementation

        /// <summary>Sets the IStorageContainer of the included properties or actions</summary>
        public override void LoadContainer() {
            // On a thread named "SaveHTMLThread" nothing is linked, and the base LoadContainer
            // call is skipped as well.
            if (System.Threading.Thread.CurrentThread.Name == "SaveHTMLThread") 
                return;
            // Each logic that exists gets this object as its container, and empty slots are left
            // as they are.
            if (_mouseDown != null) {
                _mouseDown.Container = this;
            }
            if (mouseUpLogic != null) {
                mouseUpLogic.Container = this;
            }
            if (mouseWhileLogic != null) {
                mouseWhileLogic.Container = this;
            }
            if (mouseRightDownLogic != null) {
                mouseRightDownLogic.Container = this;
            }
            if (mouseRightUpLogic != null) {
                mouseRightUpLogic.Container = this;
            }
            if (mouseDoubleClickLogic != null) {
                mouseDoubleClickLogic.Container = this;
            }
            base.LoadContainer();
        }

        /// <summary>Unsets the container from the included properties or actions</summary>
        public override void CleanContainer() {
            // Clearing runs on any thread and sets each existing logic's container to null. The
            // slots do not depend on one another, so their order here does not matter.
            if (_mouseDown != null) {
                _mouseDown.Container = null;
            }
            if (mouseWhileLogic != null) {
                mouseWhileLogic.Container = null;
            }
            if (mouseRightDownLogic != null) {
                mouseRightDownLogic.Container = null;
            }
            if (mouseUpLogic != null) {
                mouseUpLogic.Container = null;
            }
            if (mouseRightUpLogic != null) {
                mouseRightUpLogic.Container = null;
            }
            if (mouseDoubleClickLogic != null) {
                mouseDoubleClickLogic.Container = null;
            }
            // The base cleanup runs last, after this object's own logic links are cleared.
            base.CleanContainer();
        }

        #endregion
    }
}
