/*
 * Handles change notification, cloning and language updates for a radio button.
 * SetNotificationChange subscribes ProcessPropertyChanged, ProcessPropertyChanging and
 * AcceptExpression to the button's sub-properties, depending on validation, subscription and
 * runtime mode. ProcessPropertyChanging then turns the object that raised a changing event into a
 * fixed property name for SetChanging. Clone builds on the base copy and gives it clones of each
 * sub-property. UpdateLanguageExpression and UpdateLanguageChanged keep TextExpr's language
 * expression and the shown caption in step with whether languages are enabled.
 */
using Graphics.Objects.Properties;
using Kernel.Helpers;
using Kernel.Logic;
using System;
using System.Linq;

namespace Graphics.Objects
{
    public partial class GRadioButton
    {
        /// <summary>
        /// Finds the sender by reference comparison against each sub-property, in order. The first
        /// match passes its name to SetChanging and returns, so the base class never sees it. Only
        /// unmatched senders fall through to the base handler.
        /// </summary>
        protected override void ProcessPropertyChanging(object obj, System.ComponentModel.PropertyChangingEventArgs e)
        {
            if (obj == TextExpr)
            {
                SetChanging("RBText");
                return;
            }
            if (obj == Format2)
            {
                SetChanging("RBFormat");
                return;
            }
            if (obj == Expression)
            {
                SetChanging("RBTag");
                return;
            }
            if (obj == ValueIfSelected2)
            {
                SetChanging("RBValueIfSelected");
                return;
            }
            if (obj == Esign2)
            {
                SetChanging("RBEsign");
                return;
            }
            // A brush and its inner Expression report under one name, because
            // SetNotificationChange registers the changing handler on both.
            if (obj == Foreground2 || obj == Foreground2.Expression)
            {
                SetChanging("RBForeground");
                return;
            }
            if (obj == Background2 || obj == Background2.Expression)
            {
                SetChanging("RBBackground");
                return;
            }
            if (obj == SelectionBorder2 || obj == SelectionBorder2.Expression)
            {
                SetChanging("RBSelectionBorder");
                return;
            }
            if (obj == NumberOfDecimals2)
            {
                SetChanging("INumberOfDecimals");
                return;
            }
            base.ProcessPropertyChanging(obj, e);
        }

        public override bool SetNotificationChange()
        {
            // The base registration runs first, and its result is ignored; this override returns
            // true on both paths.
            base.SetNotificationChange();
            // While the application is being validated, no changed handlers are attached. The
            // notification settings and the screen tag lookup below are still set up.
            if (!LogicalCompiler.ValidatingApplication)
            {
                Foreground2.RegisterOnPropertyChanged(ProcessPropertyChanged);
                Foreground2.Expression.RegisterOnPropertyChanged(ProcessPropertyChanged);
                Background2.RegisterOnPropertyChanged(ProcessPropertyChanged);
                Background2.Expression.RegisterOnPropertyChanged(ProcessPropertyChanged);
                SelectionBorder2.RegisterOnPropertyChanged(ProcessPropertyChanged);
                SelectionBorder2.Expression.RegisterOnPropertyChanged(ProcessPropertyChanged);
                Expression.RegisterOnPropertyChanged(ProcessPropertyChanged);
                TextExpr.RegisterOnPropertyChanged(ProcessPropertyChanged);
                ValueIfSelected2.RegisterOnPropertyChanged(ProcessPropertyChanged);
                Format2.RegisterOnPropertyChanged(ProcessPropertyChanged);
                NumberOfDecimals2.RegisterOnPropertyChanged(ProcessPropertyChanged);
                Esign2.RegisterOnPropertyChanged(ProcessPropertyChanged);
            }
            Foreground2.SetNotificationChanges(base.IsSubscribed);
            Background2.SetNotificationChanges(base.IsSubscribed);
            // Gives the tag expression a delegate, so screen tags are looked up each time they are
            // needed rather than captured once.
            Expression.RegisterScreenTag(GetScreenTags);
            // When subscribed or at runtime, the four accept-expression handlers are removed and
            // no changing handlers are attached. The method exits here.
            if (base.IsSubscribed || ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
            {
                Foreground2.Expression.UnregisterOnAcceptExpressionValueEvent(AcceptExpression);
                Background2.Expression.UnregisterOnAcceptExpressionValueEvent(AcceptExpression);
                TextExpr.UnregisterOnAcceptExpressionValueEvent(AcceptExpression);
                ValueIfSelected2.UnregisterOnAcceptExpressionValueEvent(AcceptExpression);
                return true;
            }
            if (!LogicalCompiler.ValidatingApplication)
            {
                Foreground2.RegisterOnPropertyChanging(ProcessPropertyChanging);
                Foreground2.Expression.RegisterOnPropertyChanging(ProcessPropertyChanging);
                Background2.RegisterOnPropertyChanging(ProcessPropertyChanging);
                Background2.Expression.RegisterOnPropertyChanging(ProcessPropertyChanging);
                SelectionBorder2.RegisterOnPropertyChanging(ProcessPropertyChanging);
                SelectionBorder2.Expression.RegisterOnPropertyChanging(ProcessPropertyChanging);
                TextExpr.RegisterOnPropertyChanging(ProcessPropertyChanging);
                ValueIfSelected2.RegisterOnPropertyChanging(ProcessPropertyChanging);
                Expression.RegisterOnPropertyChanging(ProcessPropertyChanging);
                Format2.RegisterOnPropertyChanging(ProcessPropertyChanging);
                NumberOfDecimals2.RegisterOnPropertyChanging(ProcessPropertyChanging);
                Esign2.RegisterOnPropertyChanging(ProcessPropertyChanging);
            }
            // Reached only outside subscribed and runtime mode. AcceptExpression is attached to
            // four expressions; SelectionBorder2, Format2 and Esign2 get none here.
            Foreground2.Expression.RegisterOnAcceptExpressionValueEvent(AcceptExpression);
            Background2.Expression.RegisterOnAcceptExpressionValueEvent(AcceptExpression);
            TextExpr.RegisterOnAcceptExpressionValueEvent(AcceptExpression);
            ValueIfSelected2.RegisterOnAcceptExpressionValueEvent(AcceptExpression);
            return true;
        }

        /// <summary>
        /// A button without a parent document gets a new empty dictionary instead of null.
        /// </summary>
        private DictionaryOfScreenTags GetScreenTags()
        {
            if (ParentDocument != null)
            {
                return ParentDocument.ScreenTags;
            }
            return new DictionaryOfScreenTags();
        }

        public override object Clone()
        {
            // Each sub-property on the copy is replaced with the result of that property's own
            // Clone. The 'as' casts give null if a Clone returns a different type.
            GRadioButton gRadioButton = (GRadioButton)base.Clone();
            gRadioButton.Tag = (Tag.Clone() as GPropEditTag);
            gRadioButton.Text= (Text.Clone() as GExpr);
            gRadioButton.Format = (Format.Clone() as GFont);
            gRadioButton.ValueIfSelected = (ValueIfSelected.Clone() as GExpr);
            gRadioButton.Esign = (Esign.Clone() as GEsignConfig);
            gRadioButton.Foreground = (Foreground.Clone() as GPropBrush);
            gRadioButton.Background = (Background.Clone() as GPropBrush);
            gRadioButton.SelectionBorder = (SelectionBorder.Clone() as GPropBrush);
            gRadioButton.NumberOfDecimals = (NumberOfDecimals.Clone() as GNumberOfDecimals);
            return gRadioButton;
        }

        /// <summary>
        /// Every radio button returns this same fixed string.
        /// </summary>
        public override string getIndex()
        {
            return "radiobutton";
        }

        public override void UpdateLanguageExpression()
        {
            if (LanguageHelper.IsLanguageEnabled)
            {
                // With languages on, a language expression is built from the text only when none
                // exists yet and the text is non-empty. The dictionary is refreshed in every
                // enabled case.
                if (TextExpr.LogicalExpr == null && !string.IsNullOrEmpty(TextExpr.Expression))
                {
                    TextExpr.UpdateLanguageExpression(TextExpr.Expression);
                }
                TextExpr.UpdateLanguageDictionary();
            }
            else if (TextExpr.LogicalExpr != null && !TextExpr.Expr.Contains('@') && !TextExpr.Expr.Contains('#'))
            {
                // With languages off, the logical expression is removed and cleared only when Expr
                // contains neither '@' nor '#'. Text containing either character keeps its logical
                // expression.
                base.RemoveExpr(TextExpr.LogicalExpr);
                TextExpr.UpdateLanguageExpression(null);
                TextExpr.UpdateLanguageDictionary();
            }
            // The base update runs whichever branch was taken, including when neither applied.
            base.UpdateLanguageExpression();
        }

        public override void UpdateLanguageChanged()
        {
            // With languages disabled, nothing is updated, not even the base part.
            if (!LanguageHelper.IsLanguageEnabled)
            {
                return;
            }
            if (TextExpr.IsLanguage)
            {
                // Only language-bound text updates the caption. Each underscore in the looked-up
                // value is doubled, so "Yes_No" is shown from "Yes__No".
                radioButton.Content = LanguageHelper.GetLanguageValue(TextExpr.Expr).Replace("_", "__");
            }
            base.UpdateLanguageChanged();
        }
    }
}
