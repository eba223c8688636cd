using System.Threading;
using System.Windows;
using System.Windows.Input;
using ConfigSuite.ProjectSettings;
using Kernel.Security;

namespace Graphics.Objects
{
    /// <summary>
    /// The mouse actions of an object at run time: each runs its logic (MouseDown, MouseWhile,
    /// MouseRightDown, MouseRightUp, MouseDoubleClick) the way MouseUpHandler runs MouseUp.
    /// </summary>
    public abstract partial class AbstractGObjectWithAction
    {
        /// <summary>Pause between two runs of the MouseWhile logic while the button is held, in ms.</summary>
        private const int MouseWhilePeriod = 300;

        /// <summary>The MouseDown logic, under the name the hit test reads it by.</summary>
        private GLogic mouseDownLogic
        {
            get => _mouseDown;
            set => _mouseDown = value;
        }

        // The mouse logics, found under "<name>_<action>" as MouseUp is (AbstractGObjectWithAction.cs).
        [ConfigSuite.AttributeHelper.AttributeCategory("Category_Script")]
        [ConfigSuite.AttributeHelper.AttributeTooltip("PropertyGrid_Script_MouseDown")]
        [ConfigSuite.AttributeHelper.AttributeDisplayName("DisplayName_MouseDown")]
        [ConfigSuite.AttributeHelper.AttributeDescription("Description_MouseDown")]
        [ConfigSuite.AttributeHelper.OrderCategory(10)]
        public GLogic MouseDown
        {
            get { return Name != null ? RetrieveLogic(ref _mouseDown, Name.Text + "_MouseDown") : null; }
            set { _mouseDown = value; }
        }

        [ConfigSuite.AttributeHelper.AttributeCategory("Category_Script")]
        [ConfigSuite.AttributeHelper.AttributeTooltip("PropertyGrid_Script_MouseWhile")]
        [ConfigSuite.AttributeHelper.AttributeDisplayName("DisplayName_MouseWhile")]
        [ConfigSuite.AttributeHelper.AttributeDescription("Description_MouseWhile")]
        [ConfigSuite.AttributeHelper.OrderCategory(20)]
        public GLogic MouseWhile
        {
            get { return Name != null ? RetrieveLogic(ref mouseWhileLogic, Name.Text + "_MouseWhile") : null; }
            set { mouseWhileLogic = value; }
        }

        [ConfigSuite.AttributeHelper.AttributeCategory("Category_Script")]
        [ConfigSuite.AttributeHelper.AttributeTooltip("PropertyGrid_Script_MouseRightDown")]
        [ConfigSuite.AttributeHelper.AttributeDisplayName("DisplayName_MouseRightDown")]
        [ConfigSuite.AttributeHelper.AttributeDescription("Description_MouseRightDown")]
        [ConfigSuite.AttributeHelper.OrderCategory(25)]
        public GLogic MouseRightDown
        {
            get { return Name != null ? RetrieveLogic(ref mouseRightDownLogic, Name.Text + "_MouseRightDown") : null; }
            set { mouseRightDownLogic = value; }
        }

        [ConfigSuite.AttributeHelper.AttributeCategory("Category_Script")]
        [ConfigSuite.AttributeHelper.AttributeTooltip("PropertyGrid_Script_MouseRightUp")]
        [ConfigSuite.AttributeHelper.AttributeDisplayName("DisplayName_MouseRightUp")]
        [ConfigSuite.AttributeHelper.AttributeDescription("Description_MouseRightUp")]
        [ConfigSuite.AttributeHelper.OrderCategory(30)]
        public GLogic MouseRightUp
        {
            get { return Name != null ? RetrieveLogic(ref mouseRightUpLogic, Name.Text + "_MouseRightUp") : null; }
            set { mouseRightUpLogic = value; }
        }

        [ConfigSuite.AttributeHelper.AttributeCategory("Category_Script")]
        [ConfigSuite.AttributeHelper.AttributeTooltip("PropertyGrid_Script_MouseDoubleClick")]
        [ConfigSuite.AttributeHelper.AttributeDisplayName("DisplayName_MouseDoubleClick")]
        [ConfigSuite.AttributeHelper.AttributeDescription("Description_MouseDoubleClick")]
        [ConfigSuite.AttributeHelper.OrderCategory(35)]
        public GLogic MouseDoubleClick
        {
            get { return Name != null ? RetrieveLogic(ref mouseDoubleClickLogic, Name.Text + "_MouseDoubleClick") : null; }
            set { mouseDoubleClickLogic = value; }
        }

        /// <summary>
        /// Whether any mouse action of the object has code to run.
        /// </summary>
        public virtual bool hasCode()
        {
            return HasLogicCode(_mouseDown) || HasLogicCode(mouseUpLogic) || HasLogicCode(mouseWhileLogic)
                || HasLogicCode(mouseRightDownLogic) || HasLogicCode(mouseRightUpLogic) || HasLogicCode(mouseDoubleClickLogic);
        }

        private static bool HasLogicCode(GLogic logic)
        {
            return logic != null && logic.HasCode;
        }

        /// <summary>
        /// Left button pressed: runs the MouseDown logic and, when the object has MouseWhile
        /// logic, starts running it every MouseWhilePeriod ms until the button is released.
        /// </summary>
        protected virtual void MouseDownHandler(object sender, MouseButtonEventArgs e)
        {
            if (!CanRunMouseAction())
                return;
            RunLogic(_mouseDown);
            if (HasLogicCode(mouseWhileLogic))
                StartTimer(MouseWhilePeriod, false);
        }

        protected virtual void MouseRightDownHandler(object sender, MouseButtonEventArgs e)
        {
            if (!CanRunMouseAction())
                return;
            RunLogic(mouseRightDownLogic);
        }

        protected virtual void MouseRightUpHandler(object sender, MouseButtonEventArgs e)
        {
            if (!CanRunMouseAction())
                return;
            RunLogic(mouseRightUpLogic);
        }

        /// <summary>
        /// Runs the MouseDoubleClick logic on the second click of a double click (the handler
        /// sits on MouseDown, so single presses reach it too).
        /// </summary>
        protected virtual void MouseDoubleClickHandler(object sender, MouseButtonEventArgs e)
        {
            if (e == null || e.ClickCount != 2 || !CanRunMouseAction())
                return;
            RunLogic(mouseDoubleClickLogic);
        }

        /// <summary>
        /// One run of the MouseWhile logic.
        /// </summary>
        protected virtual void MouseWhileHandler(object sender, MouseButtonEventArgs e)
        {
            RunLogic(mouseWhileLogic);
        }

        /// <summary>
        /// The hit test of the mouse-up fall-through: the topmost other object with MouseUp
        /// logic under the pointer.
        /// </summary>
        private System.Windows.Media.HitTestResultBehavior MouseUpHitTestResult(System.Windows.Media.HitTestResult result)
        {
            return FindHitTestTarget(result, MouseEventKind.MouseUp);
        }

        /// <summary>
        /// Hover at run time when objects do not pass events through (hooked by LoadComponent): an
        /// object with mouse logic shows the hand cursor, as the runtime view's hit test does.
        /// </summary>
        public void MouseEnterHandler(object sender, MouseEventArgs e)
        {
            if (sender is FrameworkElement element && hasCode())
                element.Cursor = Cursors.Hand;
        }

        public void MouseLeaveHandler(object sender, MouseEventArgs e)
        {
            if (sender is FrameworkElement element)
                element.ClearValue(FrameworkElement.CursorProperty);
        }

        /// <summary>
        /// The panel holding the object's element (the screen's canvas, or a group's canvas); an
        /// element not placed in a panel gets an empty one, in which no other element is found.
        /// </summary>
        private System.Windows.Controls.Panel GetParentPanel()
        {
            return Component?.Parent as System.Windows.Controls.Panel ?? new System.Windows.Controls.Canvas();
        }

        /// <summary>
        /// Whether the pointer is over the object (MouseWhile runs only then).
        /// </summary>
        private bool IsMouseOverComponent()
        {
            return Component != null && Component.IsMouseOver;
        }

        /// <summary>
        /// Starts the MouseWhile polling (PollMouseWhile) after dueTime ms, or, with
        /// monitorRelease, the watch that restarts it when the pointer comes back over the object
        /// with the button still held (MonitorMouseState). Both run on the object's dispatcher.
        /// </summary>
        private void StartTimer(int dueTime, bool monitorRelease)
        {
            if (monitorRelease)
            {
                releaseTimer?.Dispose();
                releaseTimer = new Timer(_ => InvokeOnComponent(MonitorMouseState), null, dueTime, MouseWhilePeriod);
            }
            else
            {
                whileTimer?.Dispose();
                whileTimer = new Timer(_ => InvokeOnComponent(PollMouseWhile), null, dueTime, Timeout.Infinite);
            }
        }

        private void InvokeOnComponent(System.Action action)
        {
            FrameworkElement component = Component;
            if (component == null || disposed)
                return;
            component.Dispatcher.BeginInvoke(action);
        }

        /// <summary>
        /// Brings the screen's window to the front, then says whether the user may act on the
        /// object.
        /// </summary>
        private bool CanRunMouseAction()
        {
            if (ParentDocument?.Window is Window window && !window.IsActive)
                window.Activate();
            return PermissionHandler.CanEditDoAction(this);
        }

        private void RunLogic(GLogic logic)
        {
            if (logic == null || logic.LogicalUnit == null)
                return;
            if (!ProjectSettingsHandler.IsUnitTest && !logic.LogicalUnit.IsSubscribed)
                logic.LogicalUnit.Subscribe(_engine, this, GetLogicID(logic.LogicalUnit), true);
            logic.LogicalUnit.Execute(new object[] { logic.LogicalUnit });
        }
    }
}
