/*
 * Handles a mouse-up on a runtime graphic object and holds the serialized mouse and hotkey logic
 * that drives it. After the host window is activated and the permission check passes, a label with
 * a URL opens that address in the browser. A button with a selected action runs that action and
 * stops there. In every other case the press timers are disposed and the mouse-up logic runs. The
 * event can then be handed to the object underneath, using the hitTestResult field, which is read
 * right after the hit test and then cleared.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;
using System.Threading;
using System.Runtime.Serialization;
using System.Diagnostics;
using ConfigSuite.ProjectSettings;
using Graphics.Objects.Properties;
using Graphics.Helpers;
using Kernel.Security;
using Kernel.Helpers;
using Kernel.Tag;

namespace Graphics.Objects
{
    [DataContract(Name = "AbstractGObjectWithAction", Namespace = "Graphics.Objects")]
    public abstract partial class AbstractGObjectWithAction : AbstractGObject
    {
        #region fields        

        /// <summary>
        /// The DataMember names, not the field names, form the serialized contract, so renaming a
        /// field is harmless but changing a Name breaks reading of documents saved earlier.
        /// </summary>
        [DataMember(Name = "MouseDown")]
        private GLogic _mouseDown;

        [DataMember(Name = "MouseUp")]
        private GLogic mouseUpLogic;

        [DataMember(Name = "MouseWhile")]
        private GLogic mouseWhileLogic;

        [DataMember(Name = "MouseRightDown")]
        private GLogic mouseRightDownLogic;

        [DataMember(Name = "MouseRightUp")]
        private GLogic mouseRightUpLogic;

        [DataMember(Name = "MouseDoubleClick")]
        private GLogic mouseDoubleClickLogic;

        /// <summary>
        /// Serialized under "HotKey" and exposed unchanged through the HotKey property.
        /// </summary>
        [DataMember(Name = "HotKey")]
        private GHotKeys hotKeys;

        protected MouseButtonEventHandler _downHandler;

        protected MouseButtonEventHandler _upHandler;

        protected MouseButtonEventHandler _rightDownHandler;

        protected MouseButtonEventHandler _rightUpHandler;

        protected MouseButtonEventHandler _doubleClickHandler;

        /// <summary>
        /// The three timers are disposed and set to null on mouse-up, so no click, release or while
        /// timing started by the press outlives the release.
        /// </summary>
        private Timer clickTimer;

        private Timer releaseTimer;

        private Timer whileTimer;

        protected OnMouseWhile refreshDelegate;

        /// <summary>
        /// Carries the fall-through hit test result from the hit-test callback back to
        /// MouseUpHandler, which reads it and resets it to null.
        /// </summary>
        private HitTestResult hitTestResult;

        public bool HasParentWithLogic;

        private Canvas canvas = null;

        #endregion

        #region properties
        #region logic Hotkey
        [ConfigSuite.AttributeHelper.OrderCategory(80)]
        [ConfigSuite.AttributeHelper.AttributeCategory("Category_HotKey")]
        [ConfigSuite.AttributeHelper.AttributeDescription("Description_HotKey")]
        [ConfigSuite.AttributeHelper.AttributeDisplayName("DisplayName_HotKey")]
        [ConfigSuite.AttributeHelper.AttributeTooltip("PropertyGrid_HotKey")]
        public GHotKeys HotKey
        {
            get { return this.hotKeys; }
            set { this.hotKeys = value; }
        }
        #endregion

        #region logic onMouseUp

        [ConfigSuite.AttributeHelper.AttributeCategory("Category_Script")]
        [ConfigSuite.AttributeHelper.AttributeTooltip("PropertyGrid_Script_MouseUp")]
        [ConfigSuite.AttributeHelper.AttributeDisplayName("DisplayName_MouseUp")]
        [ConfigSuite.AttributeHelper.AttributeDescription("Description_MouseUp")]
        [ConfigSuite.AttributeHelper.OrderCategory(15)]
        public GLogic MouseUp
        {
            get
            {
                // Without a Name there is no logic. Otherwise a name such as "Pump1" yields
                // "Pump1_MouseUp", and the field is passed by ref so the call can assign it.
                if (this.Name != null)
                {
                    string logicName = this.Name.Text + "_" + "MouseUp";
                    return this.RetrieveLogic(ref this.mouseUpLogic, logicName);
                }
                else
                    return null;
            }
            set
            {
                // Stores the value directly, with no Name check, unlike the getter.
                this.mouseUpLogic = value;
            }
        }
        #endregion

        #endregion

        #region MouseUp Handler
        protected void MouseUpHandler(object sender, MouseEventArgs e)
        {
            // Focus is brought to a WPF host window before the permission check, so even a click
            // that is refused activates the window.
            if (this.ParentDocument.Window != null)
            {
                if (this.ParentDocument.Window is System.Windows.Window)
                {
                    if (((System.Windows.Window)this.ParentDocument.Window).IsActive == false)
                    {
                        ((System.Windows.Window)this.ParentDocument.Window).Activate();
                    }
                }
            }
            // Returning here skips the label, button and logic work and leaves e.Handled
            // untouched.
            if (!PermissionHandler.CanEditDoAction(this))
                return;
            if (this is GLabel)
            {
                if (!string.IsNullOrEmpty(((GLabel)this).Url.Expression))
                {
                    string Uri = ((GLabel)this).Url.Expression.Trim();
                    // The "http" prefix matches both http and https. TryCreate plus the scheme
                    // test then lets only absolute http or https URIs reach Process.Start, and
                    // launch errors are swallowed.
                    if (Uri.StartsWith("http"))
                    {
                        System.Uri parsedUri;
                        if (System.Uri.TryCreate(Uri, UriKind.Absolute, out parsedUri) && (parsedUri.Scheme == System.Uri.UriSchemeHttp || parsedUri.Scheme == System.Uri.UriSchemeHttps))
                        {
                            try
                            {
                                Process.Start(new ProcessStartInfo()
                                {
                                    WindowStyle = ProcessWindowStyle.Hidden,
                                    UseShellExecute = true,
                                    CreateNoWindow = true,
                                    FileName = Uri
                                });
                            }
                            catch
                            {
                            }
                        }
                    }
                    else
                    {
                        string better_uri = (Uri.StartsWith("www.")) ? "" : "www.";
                        string ie_scheme_uri = $"http://{better_uri}{Uri}";
                        string https_scheme_uri = $"https://{better_uri}{Uri}";
                        bool started = false;
                        try
                        {
                            Process.Start(new ProcessStartInfo()
                            {
                                WindowStyle = ProcessWindowStyle.Hidden,
                                UseShellExecute = true,
                                CreateNoWindow = true,
                                FileName = $"{ie_scheme_uri}"
                            });
                            started = true;
                        }
                        catch
                        {
                        }
                        // The https form is tried only when starting the http form threw.
                        if (!started)
                        {
                            try
                            {
                                Process.Start(new ProcessStartInfo()
                                {
                                    WindowStyle = ProcessWindowStyle.Hidden,
                                    UseShellExecute = true,
                                    CreateNoWindow = true,
                                    FileName = $"{https_scheme_uri}"
                                });
                            }
                            catch
                            {
                            }
                        }
                    }
                }
            }
            if (this is GButton)
            {
                // SelectedIndex 0 means no button action, so the object falls through to the
                // generic timer and logic handling. Any other index takes the button path, which
                // always returns at its end, so mouse-up logic and fall-through never run for such
                // buttons.
                if (((GButton)this).ButtonAction.ButtonType.SelectedIndex != 0)
                {
                    GButton b = this as GButton;
                    if (ProjectSettingsHandler.AuditEnabled)
                    {
                        // An e-signature is requested only when auditing is on and the button has
                        // one. Cancelling it returns before any toggle, navigation or close, with
                        // the event left unhandled.
                        if (b.HasEsign())
                        {
                            if (!EsignHelper.ShowEsignWindow(b, ""))
                            {
                                return;
                            }
                        }
                    }
                    if (b.ButtonAction.ToogleTag.IsEnabledChecked)
                    {
                        if (!string.IsNullOrEmpty(b.ButtonAction.ToogleTag.Expr))
                        {
                            GPropEditTag toggleTag = b.ButtonAction.ToogleTag;
                            string dataType = ViewerTagManager.GetTagType(toggleTag.Expr);
                            ViewerTagManager.GetTagProperty(b.ButtonAction.ToogleTag.Expr, 0, true);
                            // Flips the tag value between "0" and "1". For example, null becomes
                            // "0", "false" or "0" becomes "1", and anything else, such as "1",
                            // "true" or "5", becomes "0". DateTime tags and tags with no known
                            // type are left unchanged.
                            if (dataType != null && dataType != "DateTime")
                            {
                                if (toggleTag.Expression == null)
                                    toggleTag.Expression = "0";
                                else if (toggleTag.Expression.ToLower().Trim().Equals("false"))
                                    toggleTag.Expression = "1";
                                else if (toggleTag.Expression.ToLower().Trim().Equals("0"))
                                    toggleTag.Expression = "1";
                                else
                                    toggleTag.Expression = "0";
                            }
                        }
                    }
                    if (b.ButtonAction.ActionTarget.IsEnabledChecked)
                    {
                        if (b.ButtonAction.ActionTarget.SelectedValue != null)
                        {
                            // The path cache is reset before the target graphic opens.
                            Paths.ResetCache();
                            b.executeOpenGraphicAction();
                            // When the button also closes itself, the event is marked handled in
                            // the self-close branch instead.
                            if (!b.ButtonAction.SelfClose.Value)
                            {
                                e.Handled = true;
                            }
                        }
                    }
                    if (b.ButtonAction.SelfClose.Value)
                    {
                        // A runtime view host is closed directly. Otherwise the nearest
                        // GRuntimeView in the window's visual parents is closed, if there is one.
                        if (this.ParentDocument.Window is GRuntimeView)
                        {
                            this.ParentDocument.Window.Close();
                        }
                        else
                        {
                            GRuntimeView runtimeView = WPFHelpers.MockHelper.Mock.GetVisualParent<GRuntimeView>(this.ParentDocument.Window as Visual);
                            if (runtimeView != null)
                            {
                                runtimeView.Close();
                            }
                        }
                        e.Handled = true;
                    }
                    return;
                }
            }
            // Disposing each timer stops press-time callbacks from firing after the button is
            // released.
            if (this.clickTimer != null)
            {
                this.clickTimer.Dispose();
                this.clickTimer = null;
            }
            if (this.releaseTimer != null)
            {
                this.releaseTimer.Dispose();
                this.releaseTimer = null;
            }
            if (this.whileTimer != null)
            {
                this.whileTimer.Dispose();
                this.whileTimer = null;
            }
            if (this.mouseUpLogic != null && this.mouseUpLogic.LogicalUnit != null)
            {
                // Subscription to the engine is skipped under unit tests, but the logic still
                // executes.
                if (!ProjectSettingsHandler.IsUnitTest)
                {
                    if (!this.mouseUpLogic.LogicalUnit.IsSubscribed)
                    {
                        this.mouseUpLogic.LogicalUnit.Subscribe(this._engine, this, GetLogicID(mouseUpLogic.LogicalUnit), true);
                    }
                }
                this.mouseUpLogic.LogicalUnit.Execute(new object[] { this.mouseUpLogic.LogicalUnit });
            }
            // The parent canvas is hit-tested at the mouse position, and the object found through
            // the hit element's Tag gets the same event if it is enabled. Any exception, such as a
            // Tag that is not a graphic object, is swallowed.
            if (ProjectSettingsHandler.EventFallThroughObjects)
            {
                try
                {
                    if (this.Component.Parent is System.Windows.Controls.Canvas)
                    {
                        VisualTreeHelper.HitTest(this.Component.Parent as System.Windows.Controls.Canvas, null, new HitTestResultCallback(MouseUpHitTestResult), new PointHitTestParameters(e.MouseDevice.GetPosition(this.Component.Parent as System.Windows.Controls.Canvas)));
                        if (this.hitTestResult != null)
                        {
                            AbstractGObjectWithAction o = (AbstractGObjectWithAction)((FrameworkElement)this.hitTestResult.VisualHit).Tag;
                            if (o != null)
                            {
                                if (o.IsEnabled.ExpressionBool == true)
                                    o.MouseUpHandler(this.hitTestResult.VisualHit, e);
                            }
                            // Clearing the result stops the next mouse-up from reusing a stale
                            // hit.
                            this.hitTestResult = null;
                        }
                    }
                }
                catch
                {
                }
            }
            // Every path that reaches here marks the event handled, so the routed event stops
            // bubbling to parent elements.
            e.Handled = true;
        }            
        #endregion 
    }
}
