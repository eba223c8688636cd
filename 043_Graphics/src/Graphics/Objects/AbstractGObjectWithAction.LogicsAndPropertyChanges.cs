/*
 * Routes mouse actions and property notifications for a graphic object that carries programmed
 * logic. FindHitTestTarget is a hit-test callback: it climbs from the visual that was hit to the
 * element whose Tag names another such object lying below this one in the parent panel. It stops
 * once that object has logic with a logical unit for the requested mouse event, and keeps the
 * result in hitTestResult. Serialization hooks prepare the logic fields before saving. After
 * loading, they enable the logic fields and rewire their change notifications to
 * ProcessPropertyChanging and ProcessPropertyChanged, which turn a change inside a logic object
 * into a change of the matching Mouse* property.
 */
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Graphics.Objects.Properties;

namespace Graphics.Objects
{
    /// <summary>
    /// Компонента с логикой программирования.
    /// </summary>
    public abstract partial class AbstractGObjectWithAction : AbstractGObject
    {
        /// <summary>
        /// Метод поиска объекта с действием.
        /// </summary>
        private HitTestResultBehavior FindHitTestTarget(HitTestResult hitResult, MouseEventKind ration)
        {
            // Visuals that are not a FrameworkElement have no Tag to read, so hit testing moves on
            // to the next visual.
            if (!(hitResult.VisualHit is FrameworkElement frameworkElement)) return HitTestResultBehavior.Continue;

            // An untagged Border stands for the GroupBox that contains it, so the GroupBox's Tag
            // is checked instead; with no GroupBox parent the Border stays and fails the Tag test
            // below.
            if (frameworkElement is Border && frameworkElement.Tag == null)
            {
                var groupBox = WPFHelpers.MockHelper.Mock.GetVisualParent<GroupBox>(frameworkElement);
                if (groupBox != null)
                {
                    frameworkElement = groupBox;
                }
            }
            else if (frameworkElement.GetType().FullName == "System.Windows.Controls.TextBoxView" &&
                     frameworkElement.Tag == null)
            {
                // The inner text view of a TextBox is an internal WPF type, so it is matched by
                // full type name. The walk goes TextBoxView → TextBox → Grid, and only the Grid
                // replaces the hit element; if either parent is missing, the element is left
                // unchanged.
                var textBoxView = WPFHelpers.MockHelper.Mock.GetVisualParent<TextBox>(frameworkElement);
                if (textBoxView != null)
                {
                    var grid = WPFHelpers.MockHelper.Mock.GetVisualParent<Grid>(textBoxView);
                    if (grid != null)
                    {
                        frameworkElement = grid;
                    }
                }
            }

            // The candidate must be tagged with another action object, not with this one.
            if (frameworkElement.Tag == null)
                return HitTestResultBehavior.Continue;
            if (frameworkElement.Tag == this)
                return HitTestResultBehavior.Continue;
            if (!(frameworkElement.Tag is AbstractGObjectWithAction agoa))
                return HitTestResultBehavior.Continue;
            // Both Components must be in the same parent panel, and the candidate must come
            // earlier in Children, i.e. be drawn beneath this object. Example: candidate at index
            // 1 and this object at 3 passes. If this Component is absent, its index is -1, any
            // found index is >= -1, and the candidate is skipped.
            if (GetParentPanel().Children.IndexOf(agoa.Component) < 0)
                return HitTestResultBehavior.Continue;
            if (GetParentPanel().Children.IndexOf(agoa.Component) >= GetParentPanel().Children.IndexOf(Component))
                return HitTestResultBehavior.Continue;

            // Pick the candidate's logic for the requested event; a kind not listed in the switch
            // leaves logic null and the candidate is skipped.
            GLogic logic = null;
            switch (ration)
            {
                case MouseEventKind.MouseDown:
                    logic = agoa.mouseDownLogic;
                    break;

                case MouseEventKind.MouseUp:
                    logic = agoa.mouseUpLogic;
                    break;

                case MouseEventKind.MouseDoubleClick:
                    logic = agoa.mouseDoubleClickLogic;
                    break;

                case MouseEventKind.MouseRightDown:
                    logic = agoa.mouseRightDownLogic;
                    break;

                case MouseEventKind.MouseRightUp:
                    logic = agoa.mouseRightUpLogic;
                    break;

                case MouseEventKind.MouseWhile:
                    logic = agoa.mouseWhileLogic;
                    break;
            }

            if (logic == null)
            {
                return HitTestResultBehavior.Continue;
            }

            // A logic without a LogicalUnit has nothing to run, so it does not claim the hit.
            if (logic.LogicalUnit == null)
            {
                return HitTestResultBehavior.Continue;
            }

            // The first qualifying hit is saved in the shared hitTestResult field, and Stop ends
            // the hit-test walk, so visuals reached later are not considered.
            hitTestResult = hitResult;
            return HitTestResultBehavior.Stop;
        }

        [OnSerializing]
        private void SaveLogics(StreamingContext a)
        {
            // Each logic field is passed by reference so CheckSave can reassign it before the
            // object is written.
            CheckSave(ref _mouseDown);
            CheckSave(ref mouseUpLogic);
            CheckSave(ref mouseWhileLogic);
            CheckSave(ref mouseRightUpLogic);
            CheckSave(ref mouseRightDownLogic);
            CheckSave(ref mouseDoubleClickLogic);
        }

        [OnDeserialized]
        private void RestoreLogics(StreamingContext a)
        {
            // Every logic field is handled the same way: InitLogic, then, when present, enabling
            // and re-subscribing. Logic on a GButton keeps its stored IsEnabled, while other
            // objects always enable it. The subscriptions route later changes in the logic to the
            // Mouse* notifications below.
            InitLogic(mouseDownLogic);
            if (mouseDownLogic != null)
            {
                if (!(this is GButton))
                {
                    mouseDownLogic.IsEnabled = true;
                }
                mouseDownLogic.RegisterOnPropertyChanging(ProcessPropertyChanging);
                mouseDownLogic.RegisterOnPropertyChanged(ProcessPropertyChanged);
            }

            InitLogic(mouseUpLogic);
            if (mouseUpLogic != null)
            {
                if (!(this is GButton))
                {
                    mouseUpLogic.IsEnabled = true;
                }
                mouseUpLogic.RegisterOnPropertyChanging(ProcessPropertyChanging);
                mouseUpLogic.RegisterOnPropertyChanged(ProcessPropertyChanged);
            }

            InitLogic(mouseDoubleClickLogic);
            if (mouseDoubleClickLogic != null)
            {
                if (!(this is GButton))
                {
                    mouseDoubleClickLogic.IsEnabled = true;
                }
                mouseDoubleClickLogic.RegisterOnPropertyChanging(ProcessPropertyChanging);
                mouseDoubleClickLogic.RegisterOnPropertyChanged(ProcessPropertyChanged);
            }

            InitLogic(mouseRightDownLogic);
            if (mouseRightDownLogic != null)
            {
                if (!(this is GButton))
                {
                    mouseRightDownLogic.IsEnabled = true;
                }
                mouseRightDownLogic.RegisterOnPropertyChanging(ProcessPropertyChanging);
                mouseRightDownLogic.RegisterOnPropertyChanged(ProcessPropertyChanged);
            }

            InitLogic(mouseRightUpLogic);
            if (mouseRightUpLogic != null)
            {
                if (!(this is GButton))
                {
                    mouseRightUpLogic.IsEnabled = true;
                }
                mouseRightUpLogic.RegisterOnPropertyChanging(ProcessPropertyChanging);
                mouseRightUpLogic.RegisterOnPropertyChanged(ProcessPropertyChanged);
            }

            InitLogic(mouseWhileLogic);
            if (mouseWhileLogic != null)
            {
                if (!(this is GButton))
                {
                    mouseWhileLogic.IsEnabled = true;
                }
                mouseWhileLogic.RegisterOnPropertyChanging(ProcessPropertyChanging);
                mouseWhileLogic.RegisterOnPropertyChanged(ProcessPropertyChanged);
            }

            // Deserialization may skip the constructor, so hotKeys could still be null here; this
            // gives it the same empty default the constructor sets.
            if (hotKeys == null) hotKeys = new GHotKeys();
        }

        /// <summary>
        /// Creator.
        /// </summary>
        public AbstractGObjectWithAction()
        {
            hotKeys = new GHotKeys();
        }

        protected override void ProcessPropertyChanged(object obj, PropertyChangedEventArgs e)
        {
            // HasError changes are dropped before any mapping, so they raise no change for this
            // object.
            if (e.PropertyName == nameof(HasError)) return;
            // The sender is matched by reference against each logic field in turn, and the first
            // match wins. If one logic object were shared by MouseDown and MouseUp, only MouseDown
            // would be reported.
            if (obj == mouseDownLogic)
            {
                SetChanged(nameof(MouseDown));
                return;
            }

            if (obj == mouseWhileLogic)
            {
                SetChanged(nameof(MouseWhile));
                return;
            }

            if (obj == mouseUpLogic)
            {
                SetChanged(nameof(MouseUp));
                return;
            }

            if (obj == mouseRightDownLogic)
            {
                SetChanged(nameof(MouseRightDown));
                return;
            }

            if (obj == mouseRightUpLogic)
            {
                SetChanged(nameof(MouseRightUp));
                return;
            }

            if (obj == mouseDoubleClickLogic)
            {
                SetChanged(nameof(MouseDoubleClick));
                return;
            }


            // Hot key changes are reported as HotKey; senders that match nothing go to the base
            // handler.
            if (obj == hotKeys)
            {
                SetChanged(nameof(HotKey));
                return;
            }


            base.ProcessPropertyChanged(obj, e);
        }

        protected override void ProcessPropertyChanging(object obj, PropertyChangingEventArgs e)
        {
            // Mirrors ProcessPropertyChanged for the before-change notification, using the same
            // order of checks. The hot key set is not matched here, so its changing notifications
            // reach the base handler.
            if (obj == mouseDownLogic)
            {
                base.SetChanging(nameof(MouseDown));
                return;
            }

            if (obj == mouseWhileLogic)
            {
                base.SetChanging(nameof(MouseWhile));
                return;
            }

            if (obj == mouseUpLogic)
            {
                base.SetChanging(nameof(MouseUp));
                return;
            }

            if (obj == mouseRightDownLogic)
            {
                base.SetChanging(nameof(MouseRightDown));
                return;
            }

            if (obj == mouseRightUpLogic)
            {
                base.SetChanging(nameof(MouseRightUp));
                return;
            }

            if (obj == mouseDoubleClickLogic)
            {
                base.SetChanging(nameof(MouseDoubleClick));
                return;
            }


            base.ProcessPropertyChanging(obj, e);
        }
    }
}
