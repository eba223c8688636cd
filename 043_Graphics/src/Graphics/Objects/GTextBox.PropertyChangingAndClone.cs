/*
 * Routes change notifications from a GTextBox's property objects and builds its copies.
 * ProcessPropertyChanging turns the sub-object that raised a changing event into a change key for
 * SetChanging. Unmatched objects go to the base class. SetNotificationChange registers the
 * sub-objects' changed and changing events with this object's handlers and manages the
 * AcceptExpression handler on the text and brush expressions. Clone copies the base object and
 * then assigns each property object from a clone of the source's.
 */
using ConfigSuite;
using Graphics.Objects.Properties;
using Kernel;
using Kernel.Logic;
using Kernel.Tag;
using System.ComponentModel;
using Font = Graphics.Objects.Properties.GFont;

namespace Graphics.Objects
{
    public partial class GTextBox : AbstractGObjectWithActionRotatable, INumberOfDecimals, IEventHandler, IScriptSetText
    {
        /// <summary>
        /// Matching uses the == operator on object, so it compares references, and the first
        /// matching branch wins. Any object not listed here, such as the value limits or font,
        /// falls through to the base class.
        /// </summary>
        protected override void ProcessPropertyChanging(object obj, System.ComponentModel.PropertyChangingEventArgs e)
        {
            if (obj == Expression)
                SetChanging("EBExpression");
            else if (obj == Format)
                SetChanging("EBFormat");
            else if (obj == TextWrapping)
                SetChanging("TBTextWrapping");
            else if (obj == Password)
                SetChanging("EBPassword");
            else if (obj == BorderBrush || obj == BorderBrush.Expression)
                SetChanging("TBBorderBrush");
            else if (obj == Foreground || obj == Foreground.Expression)
                SetChanging("TBForeground");
            else if (obj == Background || obj == Background.Expression)
                SetChanging("TBBackground");
            else if(obj == NumberOfDecimals)
                SetChanging(nameof(INumberOfDecimals));
            else if(obj == Esign)
                SetChanging("TBEsign");
            else if(obj == TextAlign)
                SetChanging(nameof(TextAlign));
            else if(obj == TextVerticalAlign)
                SetChanging(nameof(TextVerticalAlign));
            else if (obj == CornerRadius)
                SetChanging("TBCornerRadius");
            else if (obj == SelectAllText)
                SetChanging("TBSelectAllText");
            else
                base.ProcessPropertyChanging(obj, e);
        }


        /// <summary>
        /// Returns true on both paths. The base result is ignored.
        /// </summary>
        public override bool SetNotificationChange()
        {
            base.SetNotificationChange();

            // No property handlers are attached while the logical compiler is validating the
            // application.
            if (!LogicalCompiler.ValidatingApplication)
            {
                foregroundBrush.RegisterOnPropertyChanged(ProcessPropertyChanged);
                foregroundBrush.Expression.RegisterOnPropertyChanged(ProcessPropertyChanged);
                backgroundBrush.RegisterOnPropertyChanged(ProcessPropertyChanged);
                backgroundBrush.Expression.RegisterOnPropertyChanged(ProcessPropertyChanged);
                borderBrush.RegisterOnPropertyChanged(ProcessPropertyChanged);
                borderBrush.Expression.RegisterOnPropertyChanged(ProcessPropertyChanged);
                expression.RegisterOnPropertyChanged(ProcessPropertyChanged);
                passwordFlag.RegisterOnPropertyChanged(ProcessPropertyChanged);
                font.RegisterOnPropertyChanged(ProcessPropertyChanged);
                selectAllText.RegisterOnPropertyChanged(ProcessPropertyChanged);
                esignConfig.RegisterOnPropertyChanged(ProcessPropertyChanged);
                cornerRadius.RegisterOnPropertyChanged(ProcessPropertyChanged);
                decimalsSetting.RegisterOnPropertyChanged(ProcessPropertyChanged);
                // For value limits, the object and both its Max and Min expressions report
                // changes. Only the object itself reports changing, further down.
                valueLimits.RegisterOnPropertyChanged(ProcessPropertyChanged);
                valueLimits.MaxExpr.RegisterOnPropertyChanged(ProcessPropertyChanged);
                valueLimits.MinExpr.RegisterOnPropertyChanged(ProcessPropertyChanged);

                // Only the three combo properties are null-checked. Every other field here is
                // dereferenced directly and must already exist.
                if (textAlign != null)
                    textAlign.RegisterOnPropertyChanged(ProcessPropertyChanged);

                if (textVerticalAlign != null)
                    textVerticalAlign.RegisterOnPropertyChanged(ProcessPropertyChanged);

                if (textWrapping != null)
                    textWrapping.RegisterOnPropertyChanged(ProcessPropertyChanged);
            }

            // The brushes receive the current subscription state whichever branch follows.
            foregroundBrush.SetNotificationChanges(IsSubscribed);
            backgroundBrush.SetNotificationChanges(IsSubscribed);
            borderBrush.SetNotificationChanges(IsSubscribed);

            // When subscribed or running in runtime mode, AcceptExpression is removed from exactly
            // the four expressions it is attached to below. The method then returns before any
            // changing handlers are registered, so those exist only in the unsubscribed,
            // non-runtime case.
            if (IsSubscribed || RuntimeConfiguration.Program.IsRuntime)
            {
                expression.UnregisterOnAcceptExpressionValueEvent(AcceptExpression);
                foregroundBrush.Expression.UnregisterOnAcceptExpressionValueEvent(AcceptExpression);
                backgroundBrush.Expression.UnregisterOnAcceptExpressionValueEvent(AcceptExpression);
                borderBrush.Expression.UnregisterOnAcceptExpressionValueEvent(AcceptExpression);
                return true;
            }

            if (!LogicalCompiler.ValidatingApplication)
            {
                foregroundBrush.RegisterOnPropertyChanging(ProcessPropertyChanging);
                foregroundBrush.Expression.RegisterOnPropertyChanging(ProcessPropertyChanging);
                backgroundBrush.RegisterOnPropertyChanging(ProcessPropertyChanging);
                backgroundBrush.Expression.RegisterOnPropertyChanging(ProcessPropertyChanging);
                borderBrush.RegisterOnPropertyChanging(ProcessPropertyChanging);
                borderBrush.Expression.RegisterOnPropertyChanging(ProcessPropertyChanging);
                expression.RegisterOnPropertyChanging(ProcessPropertyChanging);
                passwordFlag.RegisterOnPropertyChanging(ProcessPropertyChanging);
                font.RegisterOnPropertyChanging(ProcessPropertyChanging);
                selectAllText.RegisterOnPropertyChanging(ProcessPropertyChanging);
                esignConfig.RegisterOnPropertyChanging(ProcessPropertyChanging);
                cornerRadius.RegisterOnPropertyChanging(ProcessPropertyChanging);
                decimalsSetting.RegisterOnPropertyChanging(ProcessPropertyChanging);
                valueLimits.RegisterOnPropertyChanging(ProcessPropertyChanging);

                if (textAlign != null)
                    textAlign.RegisterOnPropertyChanging(ProcessPropertyChanging);

                if (textVerticalAlign != null)
                    textVerticalAlign.RegisterOnPropertyChanging(ProcessPropertyChanging);

                if (textWrapping != null)
                    textWrapping.RegisterOnPropertyChanging(ProcessPropertyChanging);
            }

            // These four attachments are the counterpart of the four removals in the early-return
            // branch. A change to one list needs the same change to the other.
            expression.RegisterOnAcceptExpressionValueEvent(AcceptExpression);
            foregroundBrush.Expression.RegisterOnAcceptExpressionValueEvent(AcceptExpression);
            backgroundBrush.Expression.RegisterOnAcceptExpressionValueEvent(AcceptExpression);
            borderBrush.Expression.RegisterOnAcceptExpressionValueEvent(AcceptExpression);

            return true;
        }

        /// <summary>
        /// Starts from base.Clone and then assigns each property object from a clone of the
        /// source's counterpart. The `as` casts give null if a clone's runtime type differs from
        /// the target type.
        /// </summary>
        public override object Clone()
        {
            var obj = (GTextBox)base.Clone();
            obj.Expression = Expression.Clone() as GExpr;
            // Format is cast to GFont. This must match the type the Format property accepts.
            obj.Format = Format.Clone() as GFont;
            obj.Password = Password.Clone() as GPropBool;
            obj.CornerRadius = CornerRadius.Clone() as GCornerRadius;
            obj.SelectAllText = SelectAllText.Clone() as GPropBool;
            obj.Esign = Esign.Clone() as GEsignConfig;
            // TextAlign, TextVerticalAlign and TextWrapping are dereferenced without the null
            // checks that SetNotificationChange applies to their fields, so Clone expects them to
            // be set.
            obj.TextAlign = TextAlign.Clone() as GPropCombo;
            obj.TextVerticalAlign = TextVerticalAlign.Clone() as GPropCombo;
            obj.TextWrapping = TextWrapping.Clone() as GPropCombo;
            obj.Foreground = Foreground.Clone() as GPropBrush;
            obj.Background = Background.Clone() as GPropBrush;
            obj.NumberOfDecimals = NumberOfDecimals.Clone() as GNumberOfDecimals;
            obj.BorderBrush = BorderBrush.Clone() as GPropBrush;
            // ValueLimits is assigned last. Its Max and Min expressions are not cloned separately
            // here.
            obj.ValueLimits = ValueLimits.Clone() as GValueLimits;
            return obj;
        }
    }
}
