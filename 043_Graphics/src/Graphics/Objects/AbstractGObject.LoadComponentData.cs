/*
 * Prepares the object's WPF component for display by applying its size, name, tooltip, canvas
 * position, enabled state and visibility, then, at runtime, attaching permission sources looked up
 * by document and object name. LoadComponentData runs these steps in a fixed order and reads the
 * shared size, location and _component fields. For non-subscribed objects outside runtime it calls
 * WrapInContentControl, which swaps _component for a ContentControl holding the original element.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Graphics.Dialogs;

namespace Graphics.Objects
{
    public abstract partial class AbstractGObject
    {
        protected virtual void LoadComponentData()
        {
            // Nothing is loaded at all when CheckViability fails, so the component keeps whatever
            // state it had.
            if (!CheckViability())
            {
                return;
            }

            LoadContainer();

            // Tag-driven sizing applies only to subscribed objects whose height or width tag has a
            // logical expression containing a tag expression; in every other case the stored size
            // is copied unchanged to the component.
            bool heightHasTag = IsSubscribed && size._HeightTag.LogicalExpr != null && size._HeightTag.LogicalExpr.HasTagExpression;
            bool widthHasTag = IsSubscribed && size._WidthTag.LogicalExpr != null && size._WidthTag.LogicalExpr.HasTagExpression;
            if (heightHasTag || widthHasTag)
            {
                this.size.IsLoading = true;
                System.Windows.Size gObjectDefaultSize = getDefaultSize();
                if (heightHasTag)
                {
                    double height = gObjectDefaultSize.Height;
                    // An unparsable expression falls back to the default size, which is then
                    // raised to the container minimum if there is one.
                    if (!double.TryParse(this.size._HeightTag.Expression, out height))
                    {
                        height = gObjectDefaultSize.Height;
                    }
                    // The previous stored height is kept in OldHeight before being overwritten.
                    this.size.OldHeight = this.size._Height;
                    AbstractGObject heightContainer = this.size._HeightTag.Container as AbstractGObject;
                    System.Windows.Size minimumHeightSize = heightContainer != null ? heightContainer.getMinimumSize() : default(System.Windows.Size);
                    // Example: a parsed height of 20 inside a container whose minimum height is 35
                    // sets both _Height and Component.Height to 35. Without an AbstractGObject
                    // container the parsed value is used unclamped.
                    if (heightContainer != null && height < minimumHeightSize.Height)
                    {
                        this.size._Height = minimumHeightSize.Height;
                        this.Component.Height = minimumHeightSize.Height;
                    }
                    else
                    {
                        this.size._Height = height;
                        this.Component.Height = height;
                    }
                }

                if (widthHasTag)
                {
                    // TryParse overwrites this initial value whether or not it succeeds, so the
                    // default is reapplied explicitly on failure below.
                    double width = gObjectDefaultSize.Width;
                    // As with height, a failed parse falls back to the default width.
                    if (!double.TryParse(this.size._WidthTag.Expression, out width))
                    {
                        width = gObjectDefaultSize.Width;
                    }
                    this.size.OldWidth = this.size._Width;
                    AbstractGObject widthContainer = this.size._WidthTag.Container as AbstractGObject;
                    System.Windows.Size minimumWidthSize = widthContainer != null ? widthContainer.getMinimumSize() : default(System.Windows.Size);
                    if (widthContainer != null && width < minimumWidthSize.Width)
                    {
                        this.size._Width = minimumWidthSize.Width;
                        this.Component.Width = minimumWidthSize.Width;
                    }
                    else
                    {
                        this.size._Width = width;
                        this.Component.Width = width;
                    }
                }
                else
                {
                    // When only one dimension is tag-driven, the other comes straight from the
                    // stored size.
                    this.Component.Width = this.size._Width;
                }

                if (!heightHasTag)
                {
                    this.Component.Height = this.size._Height;
                }

                this.size.IsLoading = false;
            }
            else
            {
                this.Component.Width = this.size._Width;
                this.Component.Height = this.size._Height;
            }

            this.Component.Name = this.name.Text;
            this.tooltipExpression.IsEnabled = true;
            // Tooltips are set only for subscribed objects. ShowOnDisabled lets the tooltip still
            // appear if the permission check below disables the component.
            if (IsSubscribed)
            {
                System.Windows.Controls.ToolTipService.SetShowOnDisabled(Component, true);
                if (!string.IsNullOrEmpty(this.tooltipExpression.Expression))
                {
                    // The language lookup is used only when the expression is marked as language
                    // and language support is enabled; otherwise the raw expression text becomes
                    // the tooltip.
                    if ((this.tooltipExpression.IsLanguage && Kernel.Helpers.LanguageHelper.IsLanguageEnabled))
                    {
                        this.Component.ToolTip = Kernel.Helpers.LanguageHelper.GetLanguageValue(this.tooltipExpression.Expression);
                    }
                    else
                    {
                        this.Component.ToolTip = this.tooltipExpression.Expression;
                    }
                }
                else
                {
                    this.Component.ToolTip = null;
                }
            }

            RegisterEvents();
            System.Windows.Controls.Canvas.SetLeft(Component, location._Left);
            System.Windows.Controls.Canvas.SetTop(Component, location._Top);

            if (IsSubscribed)
            {
                // For a Grid with at least two children, child 0 takes the enabled state. When it
                // is enabled, or the object is a GComboBox, child 1 is collapsed, but only if
                // child 0 is not a TextBlock and child 1 is a Label. When disabled, child 1 is
                // made visible whatever its type.
                Grid grid = Component as Grid;
                if (grid != null && grid.Children.Count > 1)
                {
                    grid.Children[0].IsEnabled = isEnabled.ExpressionBool;
                    if (isEnabled.ExpressionBool || this is GComboBox)
                    {
                        if (!(grid.Children[0] is TextBlock) && grid.Children[1] is Label)
                        {
                            grid.Children[1].Visibility = Visibility.Collapsed;
                        }
                    }
                    else
                    {
                        grid.Children[1].Visibility = Visibility.Visible;
                    }

                    // When child 0 is a TextBox, the whole grid also follows the enabled state,
                    // not just the inner control.
                    if (((Grid)_component).Children[0] is TextBox)
                    {
                        _component.IsEnabled = isEnabled.ExpressionBool;
                    }
                }
                else
                {
                    Component.IsEnabled = isEnabled.ExpressionBool;
                }

                this.Component.Visibility = this.VisibilityValue;
                // The permission check runs after the enabled state is set, so a denied permission
                // overrides an enabled expression.
                if ((Kernel.Security.PermissionHandler.CanEditDoAction(this) == false))
                {
                    this.Component.IsEnabled = false;
                }
            }
            else
            {
                Component.IsEnabled = isEnabled.ExpressionBool;
                Component.Visibility = Visibility.Visible;
                // At design time, when not subscribed, the component is wrapped. Everything after
                // this call that uses _component sees the wrapper.
                if ((ConfigSuite.RuntimeConfiguration.Program.IsRuntime == false))
                {
                    WrapInContentControl();
                }
            }

            if (ConfigSuite.RuntimeConfiguration.Program.IsRuntime && this.ParentDocument != null)
            {
                // Example: document full name "Area.Doc", extension "ext" and object name " valve1
                // " give the key "AREA.DOC.EXT|VALVE1". Trimming and upper-casing make the lookup
                // ignore case and surrounding spaces.
                string macroEsignKey = (this.ParentDocument.FullNameDocument + "." + (new GEditor()).Extention).Trim().ToUpper() + "|" + this.Name.Text.Trim().ToUpper();
                if (WPFHelpers.WPFHelper.GraphicsObjectsCDA != null)
                {
                    // Keys that are present but map to null are skipped in the same way as missing
                    // keys.
                    if (WPFHelpers.WPFHelper.GraphicsObjectsCDA.ContainsKey(macroEsignKey) && WPFHelpers.WPFHelper.GraphicsObjectsCDA[macroEsignKey] != null)
                    {
                        CanEditDoAction.canUpdateSource = true;
                        CanEditDoAction.PermissionSource = WPFHelpers.WPFHelper.GraphicsObjectsCDA[macroEsignKey];
                        CanEditDoAction.UpdateItemsSource();
                        UpdateEditDoActionComponents();
                    }
                }

                if (WPFHelpers.WPFHelper.GraphicsObjectsCES != null)
                {
                    if (WPFHelpers.WPFHelper.GraphicsObjectsCES.ContainsKey(macroEsignKey) && WPFHelpers.WPFHelper.GraphicsObjectsCES[macroEsignKey] != null)
                    {
                        CanEsign.canUpdateSource = true;
                        CanEsign.PermissionSource = WPFHelpers.WPFHelper.GraphicsObjectsCES[macroEsignKey];
                        CanEsign.UpdateItemsSource();
                    }
                }

                // Rechecked after the permission sources have been updated, so the runtime
                // permission data can still disable the component.
                if ((Kernel.Security.PermissionHandler.CanEditDoAction(this) == false))
                {
                    this.Component.IsEnabled = false;
                }
            }

            // The hosted Windows Forms element is re-enabled here even when the outer component
            // was disabled above.
            if ((Component is NetControlWrapper))
            {
                (((NetControlWrapper)(Component)).wfHost).IsEnabled = true;
            }

            SetNotificationChange();
        }

        /// <summary>
        /// Puts the current component inside a styled ContentControl and makes that wrapper the new
        /// _component. The element handled in design mode is stored in _contentControlComponent.
        /// </summary>
        private void WrapInContentControl()
        {
            // For point-based objects the component is cast to a Canvas and its first child is
            // stored. Otherwise the component itself is stored.
            if ((this is AbstractGObjectWithPoints))
            {
                _contentControlComponent = ((Canvas)_component).Children[0] as FrameworkElement;
            }
            else
            {
                _contentControlComponent = _component;
            }

            System.Windows.Controls.ContentControl cnt = new System.Windows.Controls.ContentControl();

            // The wrapper takes the stored size, and its Tag refers back to this object. If the
            // "DesignerItemStyle" resource is absent or is not a Style, the as-cast leaves Style
            // null.
            cnt.Height = size._Height;
            cnt.Width = size._Width;
            cnt.Content = _component;
            cnt.IsEnabled = true;
            cnt.Visibility = Visibility.Visible;
            cnt.Tag = this;
            cnt.Style = System.Windows.Application.Current.Resources["DesignerItemStyle"] as System.Windows.Style;
            // ApplyTemplate builds the template immediately rather than waiting for the first
            // layout pass.
            cnt.ApplyTemplate();
            _component = cnt;
            // Canvas position is attached to the wrapper now that it is the element placed on the
            // canvas. The inner element keeps the Left and Top it was given earlier.
            if ((location != null))
            {
                System.Windows.Controls.Canvas.SetLeft(_component, location._Left);
                System.Windows.Controls.Canvas.SetTop(_component, location._Top);
            }
        }
    }
}
