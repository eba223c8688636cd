/*
 * Wires a multi-tag viewer's brushes, their expressions, the selection index expressions, its
 * config and its layout settings into the object's change-notification handlers. Property-changed
 * handlers are attached unless the application is being validated. Each brush and the config then
 * receive the IsSubscribed flag, and the config gets a callback that reads the parent document's
 * screen tags. When subscribed or at runtime, expression-value handlers are detached from the
 * expressions and from every column item; otherwise property-changing handlers and
 * expression-value handlers are attached. Exceptions are swallowed, logged only at runtime, and
 * the method returns false on every path.
 */
using ConfigSuite;
using Graphics.Objects.Properties;
using Kernel.Helpers;
using Kernel.Logic;
using Kernel.Messages;
using System;
using System.Collections.Generic;

namespace Graphics.Objects
{
    public partial class MultiTagViewer : AbstractObjectWithItems, ICloneable, Kernel.Tag.IEventHandler, INumberOfDecimals
    {
        #region ABSTRACT OBJECT WITH ITEMS OVERRIDES
        public override bool SetNotificationChange()
        {
            try
            {
                // The base implementation runs before any local wiring, and its return value is
                // discarded; the branch further down reads IsSubscribed only after this call.
                base.SetNotificationChange();

                if (!LogicalCompiler.ValidatingApplication)
                {
                    // Important in order to refresh rendering.
                    backgroundBrush.RegisterOnPropertyChanged(ProcessPropertyChanged);
                    // Each brush and its Expression are registered separately, so a change to
                    // either one reaches ProcessPropertyChanged; dropping one of the pair leaves
                    // that kind of change unhandled.
                    backgroundBrush.Expression.RegisterOnPropertyChanged(ProcessPropertyChanged);

                    headerForegroundBrush.RegisterOnPropertyChanged(ProcessPropertyChanged);
                    headerForegroundBrush.Expression.RegisterOnPropertyChanged(ProcessPropertyChanged);
                    headerBackgroundBrush.RegisterOnPropertyChanged(ProcessPropertyChanged);
                    headerBackgroundBrush.Expression.RegisterOnPropertyChanged(ProcessPropertyChanged);
                    borderColorBrush.RegisterOnPropertyChanged(ProcessPropertyChanged);
                    borderColorBrush.Expression.RegisterOnPropertyChanged(ProcessPropertyChanged);

                    lineStyleBrush.RegisterOnPropertyChanged(ProcessPropertyChanged);
                    lineStyleBrush.Expression.RegisterOnPropertyChanged(ProcessPropertyChanged);
                    alternatedLineStyleBrush.RegisterOnPropertyChanged(ProcessPropertyChanged);
                    alternatedLineStyleBrush.Expression.RegisterOnPropertyChanged(ProcessPropertyChanged);
                    selectedLineStyleBrush.RegisterOnPropertyChanged(ProcessPropertyChanged);
                    selectedLineStyleBrush.Expression.RegisterOnPropertyChanged(ProcessPropertyChanged);

                    // The two selection index expressions have no brush around them, so only the
                    // expression itself is registered.
                    selectedGridIndexExpr.RegisterOnPropertyChanged(ProcessPropertyChanged);
                    selectedArrayIndexExpr.RegisterOnPropertyChanged(ProcessPropertyChanged);

                    // Config, layout, decimals and esign settings are plain properties here,
                    // registered once each with the same handler as the brushes.
                    config.RegisterOnPropertyChanged(ProcessPropertyChanged);
                    showGridLines.RegisterOnPropertyChanged(ProcessPropertyChanged);
                    showHeader.RegisterOnPropertyChanged(ProcessPropertyChanged);
                    font.RegisterOnPropertyChanged(ProcessPropertyChanged);
                    rowHeight.RegisterOnPropertyChanged(ProcessPropertyChanged);

                    spaceBetweenCells.RegisterOnPropertyChanged(ProcessPropertyChanged);

                    numberOfDecimals.RegisterOnPropertyChanged(ProcessPropertyChanged);

                    esignConfig.RegisterOnPropertyChanged(ProcessPropertyChanged);
                }

                // These calls sit outside the validation check, so they run during validation as
                // well; only the seven brushes and config receive the flag, not the layout
                // settings.
                backgroundBrush.SetNotificationChanges(IsSubscribed);
                headerForegroundBrush.SetNotificationChanges(IsSubscribed);
                headerBackgroundBrush.SetNotificationChanges(IsSubscribed);
                borderColorBrush.SetNotificationChanges(IsSubscribed);
                lineStyleBrush.SetNotificationChanges(IsSubscribed);
                alternatedLineStyleBrush.SetNotificationChanges(IsSubscribed);
                selectedLineStyleBrush.SetNotificationChanges(IsSubscribed);
                config.SetNotificationChanges(IsSubscribed);

                // The screen-tag callback is registered on every path, including validation and
                // runtime, and may hand the config null (see GetScreenTags).
                config.RegisterOnGetScreenTag(GetScreenTags);

                // Subscribed objects and all runtime runs take the detach path; only an
                // unsubscribed object outside runtime takes the attach path below.
                if (IsSubscribed || RuntimeConfiguration.Program.IsRuntime)
                {
                    // These nine expressions match the nine that receive AcceptExpression in the
                    // else branch; a new expression must be added to both lists to stay
                    // detachable.
                    backgroundBrush.Expression.UnregisterOnAcceptExpressionValueEvent(AcceptExpression);
                    borderColorBrush.Expression.UnregisterOnAcceptExpressionValueEvent(AcceptExpression);
                    headerBackgroundBrush.Expression.UnregisterOnAcceptExpressionValueEvent(AcceptExpression);
                    headerForegroundBrush.Expression.UnregisterOnAcceptExpressionValueEvent(AcceptExpression);
                    lineStyleBrush.Expression.UnregisterOnAcceptExpressionValueEvent(AcceptExpression);
                    selectedLineStyleBrush.Expression.UnregisterOnAcceptExpressionValueEvent(AcceptExpression);
                    alternatedLineStyleBrush.Expression.UnregisterOnAcceptExpressionValueEvent(AcceptExpression);
                    selectedGridIndexExpr.UnregisterOnAcceptExpressionValueEvent(AcceptExpression);
                    selectedArrayIndexExpr.UnregisterOnAcceptExpressionValueEvent(AcceptExpression);

                    // Only the columns present in config at this moment are covered; columns added
                    // later are not touched by this call.
                    foreach (MultiTagViewerItem p in config.ColumnsFields)
                    {
                        p.RemoveItemExpressionValueHandler();
                    }
                }
                else
                {
                    if (!LogicalCompiler.ValidatingApplication)
                    {
                        // Property-changing handlers are attached only on this path and never
                        // during validation, so a subscribed or runtime object never gets them
                        // from this method.
                        selectedGridIndexExpr.RegisterOnPropertyChanging(ProcessPropertyChanging);
                        selectedArrayIndexExpr.RegisterOnPropertyChanging(ProcessPropertyChanging);

                        backgroundBrush.RegisterOnPropertyChanging(ProcessPropertyChanging);
                        backgroundBrush.Expression.RegisterOnPropertyChanging(ProcessPropertyChanging);
                        headerForegroundBrush.RegisterOnPropertyChanging(ProcessPropertyChanging);
                        headerForegroundBrush.Expression.RegisterOnPropertyChanging(ProcessPropertyChanging);
                        headerBackgroundBrush.RegisterOnPropertyChanging(ProcessPropertyChanging);
                        headerBackgroundBrush.Expression.RegisterOnPropertyChanging(ProcessPropertyChanging);
                        borderColorBrush.RegisterOnPropertyChanging(ProcessPropertyChanging);
                        borderColorBrush.Expression.RegisterOnPropertyChanging(ProcessPropertyChanging);

                        lineStyleBrush.RegisterOnPropertyChanging(ProcessPropertyChanging);
                        lineStyleBrush.Expression.RegisterOnPropertyChanging(ProcessPropertyChanging);
                        alternatedLineStyleBrush.RegisterOnPropertyChanging(ProcessPropertyChanging);
                        alternatedLineStyleBrush.Expression.RegisterOnPropertyChanging(ProcessPropertyChanging);
                        selectedLineStyleBrush.RegisterOnPropertyChanging(ProcessPropertyChanging);
                        selectedLineStyleBrush.Expression.RegisterOnPropertyChanging(ProcessPropertyChanging);

                        config.RegisterOnPropertyChanging(ProcessPropertyChanging);
                        showGridLines.RegisterOnPropertyChanging(ProcessPropertyChanging);
                        showHeader.RegisterOnPropertyChanging(ProcessPropertyChanging);
                        font.RegisterOnPropertyChanging(ProcessPropertyChanging);
                        rowHeight.RegisterOnPropertyChanging(ProcessPropertyChanging);

                        spaceBetweenCells.RegisterOnPropertyChanging(ProcessPropertyChanging);

                        numberOfDecimals.RegisterOnPropertyChanging(ProcessPropertyChanging);
                        esignConfig.RegisterOnPropertyChanging(ProcessPropertyChanging);
                    }

                    // AcceptExpression is attached here even while validating, because only the
                    // property-changing registrations above are inside the validation check.
                    backgroundBrush.Expression.RegisterOnAcceptExpressionValueEvent(AcceptExpression);
                    borderColorBrush.Expression.RegisterOnAcceptExpressionValueEvent(AcceptExpression);
                    headerBackgroundBrush.Expression.RegisterOnAcceptExpressionValueEvent(AcceptExpression);
                    headerForegroundBrush.Expression.RegisterOnAcceptExpressionValueEvent(AcceptExpression);
                    lineStyleBrush.Expression.RegisterOnAcceptExpressionValueEvent(AcceptExpression);
                    selectedLineStyleBrush.Expression.RegisterOnAcceptExpressionValueEvent(AcceptExpression);
                    alternatedLineStyleBrush.Expression.RegisterOnAcceptExpressionValueEvent(AcceptExpression);
                    selectedGridIndexExpr.RegisterOnAcceptExpressionValueEvent(AcceptExpression);
                    selectedArrayIndexExpr.RegisterOnAcceptExpressionValueEvent(AcceptExpression);

                    // Every current column item routes its expression values to the same
                    // AcceptExpression handler as the brush expressions.
                    foreach (MultiTagViewerItem p in config.ColumnsFields)
                    {
                        p.AddItemExpressionValueHandler(AcceptExpression);
                    }
                }
            }
            catch (Exception x)
            {
                // A throw from any registration skips every step after it; for example, if
                // backgroundBrush.Expression throws, none of the header, border or line brushes
                // get their handlers. Outside runtime the exception is dropped without any log.
                if (RuntimeConfiguration.Program.IsRuntime)
                {
                    // Logged at Debug severity with the System source, so the failure is only
                    // visible when the runtime log level includes debug messages.
                    RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Debug, RuntimeSource.System, x);
                }
            }

            // The catch falls through to this line, so the result is false whether or not wiring
            // succeeded.
            return false;
        }
        #endregion

        /// <summary>
        /// Supplies the config with the parent document's screen-tag map, returning null when there
        /// is no parent document or it has no ScreenTags, so the config's use of this callback has
        /// to handle a null dictionary.
        /// </summary>
        private Dictionary<string, string> GetScreenTags()
        {
            if (ParentDocument != null && ParentDocument.ScreenTags != null)
            {
                return ParentDocument.ScreenTags.Dic;
            }

            return null;
        }
    }
}
