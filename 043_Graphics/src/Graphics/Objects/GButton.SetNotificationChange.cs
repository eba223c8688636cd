/*
 * Wires a button's nested property objects into change notification and keeps its
 * expression-acceptance hooks matched to the current mode. SetNotificationChange first lets the
 * base class, the two thickness members and the tag set prepare their own notifications. Unless an
 * application is being validated, it then hooks every nested property's changed event to
 * ProcessPropertyChanged. The base subscription flag is pushed down into the brushes, the toggle,
 * momentary and content-style members and the action. Finally, the AcceptExpression handlers on
 * six expressions are removed when subscribed or at runtime; otherwise they are added, together
 * with the changing handlers. NeedCheckDecimals flags expressions that start with '@' or '#'.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows;
using ConfigSuite;
using Graphics.Objects.Properties;
using Kernel;
using Kernel.Collections;
using Kernel.Helpers;
using Kernel.Logic;
using Kernel.Tag;
using ServiceCommonTypes;
using SWTB.SymbolFactory;

namespace Graphics.Objects
{
    public partial class GButton : AbstractGObjectWithActionRotatable, INumberOfDecimals, IEventHandler, IExpandProperty, IScriptSetText
    {
        /// <summary>
        /// Every path falls through to the final return true, so the result never tells a caller
        /// which branch ran.
        /// </summary>
        public override bool SetNotificationChange()
        {
            // Base setup runs before any member is wired; the steps below read base.IsSubscribed
            // from the base class.
            base.SetNotificationChange();

            // Both thickness members get their own notification setup before their changed
            // handlers are attached below.
            borderThickness.SetNotificationChange();
            pressedBorderThickness.SetNotificationChange();

            // setTags prepares notifications for itself first and then for its items, with null
            // passed through as the argument.
            setTags.SetNotificationChanges();
            setTags.SetItemsNotificationChanges(null);

            // Changed handlers are attached whether or not the button is subscribed or at runtime,
            // but this whole block is skipped while LogicalCompiler.ValidatingApplication is set.
            // Each brush is registered twice, once on the brush and once on its Expression, so a
            // change to either one reaches ProcessPropertyChanged.
            if (!LogicalCompiler.ValidatingApplication)
            {
                foregroundBrush.RegisterOnPropertyChanged(ProcessPropertyChanged);
                foregroundBrush.Expression.RegisterOnPropertyChanged(ProcessPropertyChanged);
                background.RegisterOnPropertyChanged(ProcessPropertyChanged);
                background.Expression.RegisterOnPropertyChanged(ProcessPropertyChanged);
                borderBrush.RegisterOnPropertyChanged(ProcessPropertyChanged);
                borderBrush.Expression.RegisterOnPropertyChanged(ProcessPropertyChanged);
                mouseOverBrush.RegisterOnPropertyChanged(ProcessPropertyChanged);
                mouseOverBrush.Expression.RegisterOnPropertyChanged(ProcessPropertyChanged);
                pressedBrush.RegisterOnPropertyChanged(ProcessPropertyChanged);
                pressedBrush.Expression.RegisterOnPropertyChanged(ProcessPropertyChanged);
                cornerRadius.RegisterOnPropertyChanged(ProcessPropertyChanged);
                borderThickness.RegisterOnPropertyChanged(ProcessPropertyChanged);
                pressedBorderThickness.RegisterOnPropertyChanged(ProcessPropertyChanged);
                expression.RegisterOnPropertyChanged(ProcessPropertyChanged);
                fontFormat.RegisterOnPropertyChanged(ProcessPropertyChanged);
                buttonContentStyle.RegisterOnPropertyChanged(ProcessPropertyChanged);
                buttonToggleButton.RegisterOnPropertyChanged(ProcessPropertyChanged);
                buttonMomentaryButton.RegisterOnPropertyChanged(ProcessPropertyChanged);
                textWrapping.RegisterOnPropertyChanged(ProcessPropertyChanged);
                esignConfig.RegisterOnPropertyChanged(ProcessPropertyChanged);
                buttonAction.RegisterOnPropertyChanged(ProcessPropertyChanged);
                buttonAction.ScreenTagsPicker.RegisterOnPropertyChanged(ProcessPropertyChanged);
                numberOfDecimals.RegisterOnPropertyChanged(ProcessPropertyChanged);
                setTags.RegisterOnPropertyChanged(ProcessPropertyChanged);
                buttonType.RegisterOnPropertyChanged(ProcessPropertyChanged);

                // textVerticalAlign may be null and is then skipped. When present, it gets the
                // changing handler here and the changed handler in the else branch below.
                if (textVerticalAlign != null)
                    textVerticalAlign.RegisterOnPropertyChanging(ProcessPropertyChanging);
            }

            // Each of these members receives the current base.IsSubscribed flag, so it follows the
            // button's subscription state whichever branch runs next.
            foregroundBrush.SetNotificationChanges(base.IsSubscribed);
            background.SetNotificationChanges(base.IsSubscribed);
            borderBrush.SetNotificationChanges(base.IsSubscribed);
            mouseOverBrush.SetNotificationChanges(base.IsSubscribed);
            pressedBrush.SetNotificationChanges(base.IsSubscribed);
            buttonToggleButton.SetNotificationChanges(base.IsSubscribed);
            buttonMomentaryButton.SetNotificationChanges(base.IsSubscribed);
            buttonContentStyle.SetNotificationChanges(base.IsSubscribed);

            // The toggle and momentary tag editors both get GetScreenTags as their screen-tag
            // source, regardless of mode or validation.
            buttonToggleButton.Tag.RegisterScreenTag(new GPropEditTag.ScreenTags(GetScreenTags));
            buttonMomentaryButton.Tag.RegisterScreenTag(new GPropEditTag.ScreenTags(GetScreenTags));

            buttonAction.SetNotificationChanges(base.IsSubscribed);
            buttonAction.ScreenTagsPicker.SetNotificationChanges(base.IsSubscribed);

            // Example: a subscribed button, or any runtime run, removes AcceptExpression from the
            // six expressions. Only an unsubscribed button outside runtime takes the else branch.
            // Removing here undoes registrations an earlier call may have made in that branch.
            if (base.IsSubscribed || ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
            {
                expression.UnregisterOnAcceptExpressionValueEvent(AcceptExpression);
                foregroundBrush.Expression.UnregisterOnAcceptExpressionValueEvent(AcceptExpression);
                background.Expression.UnregisterOnAcceptExpressionValueEvent(AcceptExpression);
                borderBrush.Expression.UnregisterOnAcceptExpressionValueEvent(AcceptExpression);
                mouseOverBrush.Expression.UnregisterOnAcceptExpressionValueEvent(AcceptExpression);
                pressedBrush.Expression.UnregisterOnAcceptExpressionValueEvent(AcceptExpression);
            }
            else
            {
                // Changing handlers are added only here, so they exist only when the button is
                // neither subscribed nor at runtime and no validation is running. The list mirrors
                // the changed registrations above, member for member.
                if (!LogicalCompiler.ValidatingApplication)
                {
                    foregroundBrush.RegisterOnPropertyChanging(ProcessPropertyChanging);
                    foregroundBrush.Expression.RegisterOnPropertyChanging(ProcessPropertyChanging);
                    background.RegisterOnPropertyChanging(ProcessPropertyChanging);
                    background.Expression.RegisterOnPropertyChanging(ProcessPropertyChanging);
                    borderBrush.RegisterOnPropertyChanging(ProcessPropertyChanging);
                    borderBrush.Expression.RegisterOnPropertyChanging(ProcessPropertyChanging);
                    mouseOverBrush.RegisterOnPropertyChanging(ProcessPropertyChanging);
                    mouseOverBrush.Expression.RegisterOnPropertyChanging(ProcessPropertyChanging);
                    pressedBrush.RegisterOnPropertyChanging(ProcessPropertyChanging);
                    pressedBrush.Expression.RegisterOnPropertyChanging(ProcessPropertyChanging);
                    cornerRadius.RegisterOnPropertyChanging(ProcessPropertyChanging);
                    borderThickness.RegisterOnPropertyChanging(ProcessPropertyChanging);
                    pressedBorderThickness.RegisterOnPropertyChanging(ProcessPropertyChanging);
                    expression.RegisterOnPropertyChanging(ProcessPropertyChanging);
                    fontFormat.RegisterOnPropertyChanging(ProcessPropertyChanging);
                    buttonContentStyle.RegisterOnPropertyChanging(ProcessPropertyChanging);
                    buttonToggleButton.RegisterOnPropertyChanging(ProcessPropertyChanging);
                    buttonMomentaryButton.RegisterOnPropertyChanging(ProcessPropertyChanging);
                    textWrapping.RegisterOnPropertyChanging(ProcessPropertyChanging);
                    esignConfig.RegisterOnPropertyChanging(ProcessPropertyChanging);
                    buttonAction.RegisterOnPropertyChanging(ProcessPropertyChanging);
                    buttonAction.ScreenTagsPicker.RegisterOnPropertyChanging(ProcessPropertyChanging);
                    numberOfDecimals.RegisterOnPropertyChanging(ProcessPropertyChanging);
                    setTags.RegisterOnPropertyChanging(ProcessPropertyChanging);
                    buttonType.RegisterOnPropertyChanging(ProcessPropertyChanging);

                    if (textVerticalAlign != null)
                        textVerticalAlign.RegisterOnPropertyChanged(ProcessPropertyChanged);
                }

                // The same six expressions unregistered above are registered here. This sits
                // outside the validation check, so AcceptExpression is attached even while
                // validating.
                foregroundBrush.Expression.RegisterOnAcceptExpressionValueEvent(AcceptExpression);
                background.Expression.RegisterOnAcceptExpressionValueEvent(AcceptExpression);
                borderBrush.Expression.RegisterOnAcceptExpressionValueEvent(AcceptExpression);
                mouseOverBrush.Expression.RegisterOnAcceptExpressionValueEvent(AcceptExpression);
                pressedBrush.Expression.RegisterOnAcceptExpressionValueEvent(AcceptExpression);
                expression.RegisterOnAcceptExpressionValueEvent(AcceptExpression);
            }

            return true;
        }

        /// <summary>
        /// Browsable(false) hides this from property grids; the value is computed on each read from
        /// Expression.Expr.
        /// </summary>
        [Browsable(false)]
        public bool NeedCheckDecimals
        {
            get
            {
                // Only the first character is checked. For example, "@Level" or "#Count" yield
                // true, while "Level" yields false.
                if (Expression.Expr.StartsWith('@'))
                    return true;
                else if (Expression.Expr.StartsWith('#'))
                    return true;
                else
                    return false;
            }
        }
    }
}
