/*
 * Maps change notifications from a label's sub-properties (text expression, URL, format,
 * alignment, wrapping, corner radius, brushes, decimal count) to named property-changing
 * notifications, wires those subscriptions, and copies the label. SetNotificationChange attaches
 * ProcessPropertyChanged handlers unless the application is being validated. It then either
 * detaches AcceptExpression from the four expressions, when subscribed or at runtime, or attaches
 * ProcessPropertyChanging and AcceptExpression. ProcessPropertyChanging matches the sender by
 * reference against the label's own fields, so it only recognises the instances held at the time
 * of the change. Clone gives the copy a Clone() of each sub-property, LoadAlignOptions fills the
 * alignment choices, and NeedCheckDecimals inspects the expression's first character.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Kernel.Tag;
using Graphics.Objects.Properties;
using Kernel.Logic;
using ConfigSuite.Internationalization;

namespace Graphics.Objects
{
    #region GLabel

    /// <summary/>
    public partial class GLabel : AbstractGObjectWithActionRotatable, INumberOfDecimals, Kernel.Tag.IEventHandler, IScriptSetText
    {
        #region Events

        /// <summary>
        /// Compares the sender by reference with each sub-property field in turn. The first match
        /// raises a changing notification under its name, and an unmatched sender falls through to
        /// the base class.
        /// </summary>
        protected override void ProcessPropertyChanging(object obj, PropertyChangingEventArgs e)
        {
            // For the brushes, both the brush and its nested Expression map to one name, so a
            // change raised by foreground.Expression reports "LForeground".
            if (obj == expression)
                SetChanging("LExpression");
            else if (obj == format)
                SetChanging("LFormat");
            else if (obj == url)
                SetChanging("LUrl");
            else if (obj == textAlign)
                SetChanging("TextAlign");
            else if (obj == textVerticalAlign)
                SetChanging("TextVerticalAlign");
            else if (obj == textWrapping)
                SetChanging("LTextWrapping");
            else if (obj == cornerRadius)
                SetChanging("LCornerRadius");
            else if (obj == background || obj == background.Expression)
                SetChanging("LBackground");
            else if (obj == foreground || obj == foreground.Expression)
                SetChanging("LForeground");
            else if (obj == numberOfDecimals)
                SetChanging("INumberOfDecimals");
            else
                base.ProcessPropertyChanging(obj, e);
        }

        #endregion Events

        #region IHasChanges Members

        /// <summary>
        /// Returns true once wiring is done; the result does not depend on which branch ran.
        /// </summary>
        public override bool SetNotificationChange()
        {
            base.SetNotificationChange();

            // While LogicalCompiler.ValidatingApplication is true, no changed handlers are
            // attached.
            if (!LogicalCompiler.ValidatingApplication)
            {
                // Brush and nested Expression are subscribed separately because
                // ProcessPropertyChanged and ProcessPropertyChanging can receive either as sender.
                foreground.RegisterOnPropertyChanged(ProcessPropertyChanged);
                foreground.Expression.RegisterOnPropertyChanged(ProcessPropertyChanged);

                background.RegisterOnPropertyChanged(ProcessPropertyChanged);
                background.Expression.RegisterOnPropertyChanged(ProcessPropertyChanged);

                expression.RegisterOnPropertyChanged(ProcessPropertyChanged);
                url.RegisterOnPropertyChanged(ProcessPropertyChanged);
                format.RegisterOnPropertyChanged(ProcessPropertyChanged);
                cornerRadius.RegisterOnPropertyChanged(ProcessPropertyChanged);
                numberOfDecimals.RegisterOnPropertyChanged(ProcessPropertyChanged);

                // Only these three fields are null-checked; the others above are dereferenced
                // directly and must be set by now.
                if (textAlign != null)
                    textAlign.RegisterOnPropertyChanged(ProcessPropertyChanged);
                if (textVerticalAlign != null)
                    textVerticalAlign.RegisterOnPropertyChanged(ProcessPropertyChanged);
                if (textWrapping != null)
                    textWrapping.RegisterOnPropertyChanged(ProcessPropertyChanged);
            }

            // Runs whether or not validation is in progress, passing the current IsSubscribed
            // state to both brushes.
            foreground.SetNotificationChanges(IsSubscribed);
            background.SetNotificationChanges(IsSubscribed);

            // Both flags are set on every call, independent of the subscription and runtime
            // checks.
            expression.AcceptDoubleTagIdentifier = true;
            url.AcceptDoubleTagIdentifier = true;

            // When subscribed or in the runtime program, AcceptExpression is removed from all four
            // expressions and no changing handlers are added.
            if (IsSubscribed || ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
            {
                expression.UnregisterOnAcceptExpressionValueEvent(AcceptExpression);
                url.UnregisterOnAcceptExpressionValueEvent(AcceptExpression);
                foreground.Expression.UnregisterOnAcceptExpressionValueEvent(AcceptExpression);
                background.Expression.UnregisterOnAcceptExpressionValueEvent(AcceptExpression);
            }
            else
            {
                if (!LogicalCompiler.ValidatingApplication)
                {
                    foreground.RegisterOnPropertyChanging(ProcessPropertyChanging);
                    foreground.Expression.RegisterOnPropertyChanging(ProcessPropertyChanging);

                    background.RegisterOnPropertyChanging(ProcessPropertyChanging);
                    background.Expression.RegisterOnPropertyChanging(ProcessPropertyChanging);

                    expression.RegisterOnPropertyChanging(ProcessPropertyChanging);
                    url.RegisterOnPropertyChanging(ProcessPropertyChanging);
                    format.RegisterOnPropertyChanging(ProcessPropertyChanging);
                    cornerRadius.RegisterOnPropertyChanging(ProcessPropertyChanging);
                    numberOfDecimals.RegisterOnPropertyChanging(ProcessPropertyChanging);

                    if (textAlign != null)
                        textAlign.RegisterOnPropertyChanging(ProcessPropertyChanging);
                    if (textVerticalAlign != null)
                        textVerticalAlign.RegisterOnPropertyChanging(ProcessPropertyChanging);
                    if (textWrapping != null)
                        textWrapping.RegisterOnPropertyChanging(ProcessPropertyChanging);
                }

                // AcceptExpression is attached in this branch even during validation; only the
                // changing handlers above are skipped then.
                foreground.Expression.RegisterOnAcceptExpressionValueEvent(AcceptExpression);
                background.Expression.RegisterOnAcceptExpressionValueEvent(AcceptExpression);
                expression.RegisterOnAcceptExpressionValueEvent(AcceptExpression);
                url.RegisterOnAcceptExpressionValueEvent(AcceptExpression);
            }

            return true;
        }

        #endregion IHasChanges Members

        /// <summary>
        /// Starts from the base copy, then gives the copy a Clone() of each sub-property. Each 'as'
        /// cast yields null if a Clone() returns a different type.
        /// </summary>
        public override object Clone()
        {
            GLabel cl = (GLabel)base.Clone();
            cl.Expression = Expression.Clone() as GExpr;
            cl.Url = Url.Clone() as GExpr;
            cl.Format = Format.Clone() as GFont;
            cl.TextWrapping = TextWrapping.Clone() as GPropCombo;
            cl.TextAlign = TextAlign.Clone() as GPropCombo;
            cl.TextVerticalAlign = TextVerticalAlign.Clone() as GPropCombo;
            cl.CornerRadius = CornerRadius.Clone() as GCornerRadius;
            cl.Foreground = Foreground.Clone() as GPropBrush;
            cl.Background = Background.Clone() as GPropBrush;
            cl.NumberOfDecimals = NumberOfDecimals.Clone() as GNumberOfDecimals;
            return cl;
        }

        /// <summary>
        /// Replaces both option lists with new lists of localized strings: four horizontal choices
        /// and three vertical ones, with StringTable.TextAlignCenter used in both.
        /// </summary>
        private void LoadAlignOptions()
        {
            textAlign.Options = new List<string>
                                        {
                                            StringTable.TextAlignLeft,
                                            StringTable.TextAlignCenter,
                                            StringTable.TextAlignRight,
                                            StringTable.TextAlignJustify
                                        };
            textVerticalAlign.Options = new List<string>
                                        {
                                            StringTable.TextAlignTop,
                                            StringTable.TextAlignCenter,
                                            StringTable.TextAlignBottom
                                        };
        }

        #region INumberOfDecimals Members

        /// <summary>
        /// Hidden from the property browser by Browsable(false).
        /// </summary>
        [Browsable(false)]
        public bool NeedCheckDecimals
        {
            get
            {
                // True when the expression text starts with '@' or '#'. For example, "#x" gives
                // true and "12" gives false.
                if (Expression.Expr.StartsWith('@'))
                    return true;

                return Expression.Expr.StartsWith('#');
            }
        }

        #endregion
    }
    #endregion GLabel
}
