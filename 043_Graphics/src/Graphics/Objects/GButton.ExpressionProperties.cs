/*
 * Adds the configuration properties and the hot-key behaviour of a button graphic object. The
 * properties are plain wrappers over backing fields, with attributes that place them in a property
 * grid's configuration category. ExecuteHotKey takes key-down and key-up actions. It can flip a
 * toggle button, run tag-writing logic, refresh the appearance, toggle a tag expression, open a
 * target screen and close the hosting view. Opening a screen goes through
 * executeOpenGraphicAction, which builds optional screen-tag parameters before calling the
 * window's OpenGraphic.
 */
using ConfigSuite.AttributeHelper;
using Graphics.Objects.Properties;
using Graphics.Objects.ScriptObjects;
using Kernel;
using Kernel.Helpers;
using Kernel.Logic;
using Kernel.Security;
using Kernel.Tag;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using WPFHelpers;

namespace Graphics.Objects
{
    public partial class GButton : AbstractGObjectWithActionRotatable, INumberOfDecimals, IEventHandler, IExpandProperty, IScriptSetText
    {
        [AttributeCategory("Category_Configuration")]
        [OrderCategory(1)]
        [AttributeDisplayName("DisplayName_Expression")]
        [AttributeDescription("Description_Expression")]
        [AttributeTooltip("PropertyGrid_Config_Text")]
        public GExpr Expression
        {
            set
            {
                // The setter only stores the value; nothing here refreshes the rendered text or
                // re-evaluates the expression.
                expression = value;
            }
            get
            {

                return this.expression;
            }
        }

        [AttributeTooltip("PropertyGrid_Config_TextWrapping")]
        [AttributeDisplayName("DisplayName_TextWrapping")]
        [AttributeCategory("Category_Configuration")]
        [AttributeDescription("Description_TextWrapping")]
        [OrderCategory(5)]
        public GPropCombo TextWrapping
        {
            set
            {
                textWrapping = value;
            }
            get
            {
                return this.textWrapping;
            }
        }

        [AttributeCategory("Category_Configuration")]
        [OrderCategory(1)]
        [AttributeDisplayName("DisplayName_ButtonType1")]
        [AttributeDescription("Description_ButtonType1")]
        [AttributeTooltip("PropertyGrid_Config_ButtonType")]
        public GPropCombo ButtonType
        {
            set
            {
                buttonType = value;
            }
            get
            {

                return this.buttonType;
            }
        }

        [AttributeCategory("Category_Configuration")]
        [AttributeDisplayName("DisplayName_Esign")]
        [AttributeDescription("Description_Esign")]
        [AttributeTooltip("PropertyGrid_Config_Esign")]
        [OrderCategory(6)]
        public GEsignConfig Esign
        {
            set
            {
                esignConfig = value;
            }
            get
            {
                return this.esignConfig;
            }
        }

        [AttributeCategory("Category_Configuration"), AttributeDisplayName("DisplayName_NumberOfDecimals"), OrderCategory(9),
            AttributeDescription("Description_NumberOfDecimals"), AttributeTooltip("PropertyGrid_Config_NumberOfDecimals")]
        public GNumberOfDecimals NumberOfDecimals
        {
            set
            {
                numberOfDecimals = value;
            }
            get
            {
                return this.numberOfDecimals;
            }
        }

        /// <summary>
        /// The order value 99 is the highest among these properties, whose other order values run
        /// from 1 to 9.
        /// </summary>
        [AttributeCategory("Category_Configuration")]
        [AttributeDisplayName("DisplayName_SetTags")]
        [OrderCategory(99)]
        [AttributeTooltip("PropertyGrid_SetTags")]
        [AttributeDescription("Description_SetTags")]
        public GSetTags SetTags
        {
            set
            {
                setTags = value;
            }
            get
            {
                return this.setTags;
            }
        }
        /// <summary>
        /// Runs on both KeyDown and KeyUp. The permission and IsEnabled checks guard every step,
        /// including the toggle-tag, open-screen and self-close steps below; the self-close step
        /// runs on every key action.
        /// </summary>
        public override void ExecuteHotKey(GHotKeys hotKey, HotKeyExecuteAction action)
        {
            if (PermissionHandler.CanEditDoAction(this))
            {
                if (IsEnabled.ExpressionBool)
                {
                    // The base hot-key handling runs before any of this button's own steps, on
                    // both key actions.
                    base.ExecuteHotKey(hotKey, action);
                    if (action == HotKeyExecuteAction.KeyDown)
                    {
                        if (ButtonToggleButton.ToggleButton.Value)
                        {
                            // The cast assumes buttonElement is a ToggleButton whenever the
                            // ToggleButton option is set; any other element type throws
                            // InvalidCastException here.
                            var toggleButton = (ToggleButton)buttonElement;
                            // IsChecked is a nullable bool, so negation maps true to false and
                            // false to true, while null stays null.
                            toggleButton.IsChecked = !toggleButton.IsChecked;
                        }
                    }
                    if (action == HotKeyExecuteAction.KeyDown)
                    {
                        if (setTags != null && setTags.TagsAndValues != null)
                        {
                            foreach (TagToSet tagToSet in setTags.TagsAndValues)
                            {
                                if (!string.IsNullOrEmpty(tagToSet.Tag))
                                {
                                    // Each logical unit is subscribed lazily on first use, with
                                    // the logic ID from the base class, so later key presses skip
                                    // the subscription.
                                    if (!tagToSet.Logic.LogicalUnit.IsSubscribed)
                                        tagToSet.Logic.LogicalUnit.Subscribe(_engine, this, base.GetLogicID(tagToSet.Logic.LogicalUnit), true);
                                    // The logical unit is passed as the single argument to its own
                                    // Execute.
                                    tagToSet.Logic.LogicalUnit.Execute(new object[] { tagToSet.Logic.LogicalUnit });
                                }
                            }
                        }
                    }
                    // KeyDown and KeyUp refresh the appearance with true and false, giving the
                    // button a pressed and a released look; other action values leave the
                    // appearance unchanged.
                    if (action == HotKeyExecuteAction.KeyDown)
                        RefreshAppearance(true);
                    else if (action == HotKeyExecuteAction.KeyUp)
                        RefreshAppearance(false);
                }
            }
            // Permission and IsEnabled are evaluated again here, so this result reflects the state
            // after the steps above have run.
            var myself = PermissionHandler.CanEditDoAction(this) && IsEnabled.ExpressionBool ? this : null;
            if (myself != null)
            {
                // A button whose action text is SCRIPT, in any letter case, skips the toggle-tag,
                // open-screen and self-close steps entirely.
                if (myself.ButtonAction.ToString().ToUpper() != "SCRIPT")
                {
                    if (myself.ButtonAction.ToogleTag.IsEnabledChecked)
                    {
                        if (!string.IsNullOrEmpty(myself.ButtonAction.ToogleTag.Expr))
                        {
                            var tagProp = myself.ButtonAction.ToogleTag;
                            string tType = ViewerTagManager.GetTagType(tagProp.Expr);
                            ViewerTagManager.GetTagProperty(myself.ButtonAction.ToogleTag.Expr, 0, true);
                            // Tags of unknown type (null) or DateTime type are never toggled.
                            if (tType != null && tType != "DateTime")
                            {
                                if (action == HotKeyExecuteAction.KeyDown)
                                {
                                    // The expression flips between "0" and "1". Null gives "0";
                                    // "false" or "0", ignoring case and surrounding spaces, gives
                                    // "1"; anything else, such as "true" or "5", gives "0".
                                    if (tagProp.Expression == null)
                                        tagProp.Expression = "0";
                                    else if (tagProp.Expression.ToLower().Trim().Equals("false") == true)
                                        tagProp.Expression = "1";
                                    else if (tagProp.Expression.ToLower().Trim().Equals("0") == true)
                                        tagProp.Expression = "1";
                                    else
                                        tagProp.Expression = "0";
                                }
                            }
                        }
                    }
                    // Like the toggle, the open-screen action runs on KeyDown only.
                    if (myself.ButtonAction.ActionTarget.IsEnabledChecked && action == HotKeyExecuteAction.KeyDown)
                    {
                        if (myself.ButtonAction.ActionTarget.SelectedValue != null)
                        {
                            // The path cache is reset before the target screen is opened, and the
                            // visual state is refreshed afterwards.
                            Paths.ResetCache();
                            executeOpenGraphicAction();
                            RefreshVisualState(myself, null);
                        }
                    }
                    // Self-close is not limited to KeyDown.
                    if (myself.ButtonAction.SelfClose.Value)
                    {
                        // Pending UI work is processed first, so the close happens after the steps
                        // above have been handled.
                        WPFHelper.DoEvents();
                        if (ParentDocument.Window is GRuntimeView runtimeView)
                            runtimeView.Close();
                        else
                        {
                            // If the window is not itself a runtime view, the visual tree is
                            // searched upward for one. A window that is not a Visual, or that has
                            // no such parent, leaves nothing closed.
                            var closeView = WPFHelpers.MockHelper.Mock.GetVisualParent<Graphics.GRuntimeView>(ParentDocument.Window as Visual);
                            if (closeView != null)
                                closeView.Close();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing unless both ParentDocument and its Window are set. The target comes from
        /// ButtonAction.ActionTarget.SelectedValue.
        /// </summary>
        public void executeOpenGraphicAction()
        {
            if (ParentDocument != null)
            {
                if (ParentDocument.Window != null)
                {
                    var target = ParentDocument.Window;
                    // KeepOwnerNull is set from the self-close option before OpenGraphic is
                    // called, so the window has that setting when the screen is opened.
                    target.KeepOwnerNull = ButtonAction.SelfClose.Value;
                    if (ButtonAction.ScreenTagsPicker != null)
                    {
                        // With no screen-tag entries, no parameters are passed; any other count
                        // builds the dictionary.
                        if (ButtonAction.ScreenTagsPicker.ScreenTagsDictionary.Count == 0)
                            ParentDocument.Window.OpenGraphic(ButtonAction.ActionTarget.SelectedValue);
                        else
                        {
                            // Entries with an empty screen tag or empty tag are skipped. If every
                            // entry is skipped, an empty dictionary is still passed to the
                            // two-argument OpenGraphic.
                            Dictionary<string, string> tagsPairs = new Dictionary<string, string>();
                            foreach (PairTagScreenTag tsT in ButtonAction.ScreenTagsPicker.ScreenTagsDictionary)
                            {
                                object tvTemp = null;
                                string tvuE = string.Empty;
                                if (!string.IsNullOrEmpty(tsT.ScreenTag))
                                {
                                    if (!string.IsNullOrEmpty(tsT.Tag))
                                    {
                                        tvuE = tsT.Tag;
                                        // A tag starting with '#' is resolved through the compiled
                                        // object. For example, "#Speed" resolving to 42 sends
                                        // "42". If there is no compiled object or the value is
                                        // null, the literal "#Speed" is sent.
                                        if (tvuE.StartsWith('#') == true)
                                        {
                                            if (this.CompiledObject != null)
                                            {
                                                tvTemp = this.CompiledObject.getScreenTagValue(tsT.Tag);
                                                if (tvTemp != null)
                                                    tvuE = tvTemp.ToString();
                                            }
                                        }
                                        // Dictionary.Add throws ArgumentException if two entries
                                        // share the same screen tag.
                                        tagsPairs.Add(tsT.ScreenTag, tvuE);
                                    }
                                }
                            }
                            ParentDocument.Window.OpenGraphic(ButtonAction.ActionTarget.SelectedValue, tagsPairs);
                        }
                    }
                    else
                        ParentDocument.Window.OpenGraphic(ButtonAction.ActionTarget.SelectedValue);
                }
            }
        }
    }
}
