/*
 * Wires the tab control's sub-objects into the change-notification pipeline and keeps the tab
 * headers in step with the active language. SetNotificationChange subscribes
 * ProcessPropertyChanging and ProcessPropertyChanged to each sub-object. ProcessPropertyChanging
 * then maps whichever sub-object raised the event back to a property name for SetChanging, and
 * passes anything it does not recognise to the base class. UpdateLanguageExpression collects
 * header texts into the language dictionary. UpdateLanguageChanged writes the translated headers
 * into the tab items, pairing them with config.ColumnsFields by index.
 */
using System;
using System.Xml.Serialization;
using System.Windows;
using Kernel.Logic;
using Kernel.Helpers;
using Graphics.Objects.Properties;
using ConfigSuite.AttributeHelper;
using Newtonsoft.Json.Linq;
using System.Windows.Controls;
using ConfigSuite;

namespace Graphics.Objects
{
	public partial class GTab : AbstractGObjectWithoutAction, ICloneable
	{
        protected override void ProcessPropertyChanging(object obj, System.ComponentModel.PropertyChangingEventArgs e)
        {
            // The sender is matched by reference, and the first match wins. Each brush and its
            // Expression map to the same name, so either change is reported under one property.
            if (obj == m_bVerticalScroll)
                SetChanging("TVerticalScroll");

            else if (obj == m_bHorizontalScroll)
                SetChanging("THorizontalScroll");

            else if (obj == TabConfig)
                SetChanging("TabConfig");

            else if (obj == backgroundBrush)
                SetChanging("GTabBackground");

            else if (obj == backgroundBrush.Expression)
                SetChanging("GTabBackground");

            else if (obj == foregroundBrush)
                SetChanging("GTabForeground");

            else if (obj == backgroundHeaderBrush)
                SetChanging("GTabBackgroundHeader");

            else if (obj == foregroundBrush.Expression)
                SetChanging("GTabForeground");

            else if (obj == backgroundHeaderBrush.Expression)
                SetChanging("GTabBackgroundHeader");

            else if (obj == spacing)
                SetChanging("GTabSpacing");

            else if (obj == buttonCornerRadius)
                SetChanging("GTabCornerRadius");

            else if (obj == formatFont)
                SetChanging("GTabFormat");

            else if (obj == orientationCombo)
                SetChanging("TOrientation");

            else if (obj == cache)
                SetChanging("GTabCache");

            else if (obj is GExpr && obj != IsEnabled && obj != IsVisible)
                SetChanging("TItemExpression");

            else
                base.ProcessPropertyChanging(obj, e);
        }

        public override bool SetNotificationChange()
        {
            // The base call runs first so that inherited sub-objects get registered as well as the
            // ones below.
            base.SetNotificationChange();

            m_bHorizontalScroll.RegisterOnPropertyChanging(ProcessPropertyChanging);
            m_bHorizontalScroll.RegisterOnPropertyChanged(ProcessPropertyChanged);

            m_bVerticalScroll.RegisterOnPropertyChanging(ProcessPropertyChanging);
            m_bVerticalScroll.RegisterOnPropertyChanged(ProcessPropertyChanged);

            backgroundBrush.RegisterOnPropertyChanging(ProcessPropertyChanging);
            backgroundBrush.RegisterOnPropertyChanged(ProcessPropertyChanged);
            // The brush and its Expression are subscribed separately, because
            // ProcessPropertyChanging tells them apart by sender.
            backgroundBrush.Expression.RegisterOnPropertyChanging(ProcessPropertyChanging);
            backgroundBrush.Expression.RegisterOnPropertyChanged(ProcessPropertyChanged);

            foregroundBrush.RegisterOnPropertyChanging(ProcessPropertyChanging);
            foregroundBrush.RegisterOnPropertyChanged(ProcessPropertyChanged);
            foregroundBrush.Expression.RegisterOnPropertyChanging(ProcessPropertyChanging);
            foregroundBrush.Expression.RegisterOnPropertyChanged(ProcessPropertyChanged);

            backgroundHeaderBrush.RegisterOnPropertyChanging(ProcessPropertyChanging);
            backgroundHeaderBrush.RegisterOnPropertyChanged(ProcessPropertyChanged);
            backgroundHeaderBrush.Expression.RegisterOnPropertyChanging(ProcessPropertyChanging);
            backgroundHeaderBrush.Expression.RegisterOnPropertyChanged(ProcessPropertyChanged);

            buttonCornerRadius.RegisterOnPropertyChanging(ProcessPropertyChanging);
            buttonCornerRadius.RegisterOnPropertyChanged(ProcessPropertyChanged);

            spacing.RegisterOnPropertyChanging(ProcessPropertyChanging);
            spacing.RegisterOnPropertyChanged(ProcessPropertyChanged);

            formatFont.RegisterOnPropertyChanging(ProcessPropertyChanging);
            formatFont.RegisterOnPropertyChanged(ProcessPropertyChanged);

            orientationCombo.RegisterOnPropertyChanging(ProcessPropertyChanging);
            orientationCombo.RegisterOnPropertyChanged(ProcessPropertyChanged);

            config.RegisterOnPropertyChanging(ProcessPropertyChanging);
            config.RegisterOnPropertyChanged(ProcessPropertyChanged);

            cache.RegisterOnPropertyChanging(ProcessPropertyChanging);
            cache.RegisterOnPropertyChanged(ProcessPropertyChanged);

            // Value-accept handlers are only attached while validating, or at runtime when the
            // object is subscribed. In every other state they are detached, so calling this again
            // after the state changes removes them.
            if (LogicalCompiler.ValidatingApplication || (ConfigSuite.RuntimeConfiguration.Program.IsRuntime && IsSubscribed))
            {
                backgroundBrush.Expression.RegisterOnAcceptExpressionValueEvent(AcceptExpression);
                foregroundBrush.Expression.RegisterOnAcceptExpressionValueEvent(AcceptExpression);
            }
            else
            {
                foregroundBrush.Expression.UnregisterOnAcceptExpressionValueEvent(AcceptExpression);
                backgroundBrush.Expression.UnregisterOnAcceptExpressionValueEvent(AcceptExpression);
            }

            // The cache always notifies. The brushes and the config only notify when IsSubscribed
            // is true.
            cache.SetNotificationChanges(true);
            backgroundBrush.SetNotificationChanges(IsSubscribed);
            foregroundBrush.SetNotificationChanges(IsSubscribed);
            config.SetNotificationChanges(IsSubscribed);
            backgroundHeaderBrush.SetNotificationChanges(IsSubscribed);

            return true;
        }

        public override void UpdateLanguageExpression()
        {
            // When language support is off, the method returns before the base call, so inherited
            // language handling is skipped too.
            if (!LanguageHelper.IsLanguageEnabled)
                return;

            base.UpdateLanguageExpression();

            foreach (GTabItem gTabItem in config.ColumnsFields)
            {
                // Items without a header add nothing to the dictionary.
                if (gTabItem.PHeader != null)
                    LanguageHelper.UpdateLanguageDictionary(gTabItem.PHeader.Text);
            }
        }

        public override void UpdateLanguageChanged()
        {
            if (!LanguageHelper.IsLanguageEnabled)
                return;

            base.UpdateLanguageChanged();

            // The loop stops at the shorter of the two lists. For example, with 5 columns and 3
            // tab items, only the first 3 are updated.
            for (int i = 0; i < config.ColumnsFields.Count && i < tabItems.Count; i++)
            {
                GTabItem gTab = config.ColumnsFields[i];
                TabItem ptabItem = tabItems[i];

                // Items without a header keep their current display text.
                if (gTab.PHeader == null)
                    continue;

                string strHeader = LanguageHelper.GetLanguageValue(gTab.PHeader.Text);

                // A header that is itself a TabItem gets the translated string as its Content.
                TabItem pCTabItem = ptabItem.Header as TabItem;

                if (pCTabItem != null)
                    pCTabItem.Content = strHeader;

                // A TextBlock header is kept and only its Text changes. Any other header,
                // including a TabItem, is replaced with the plain string.
                TextBlock pTabItemHearder = ptabItem.Header as TextBlock;

                if (pTabItemHearder != null)
                    pTabItemHearder.Text = strHeader;
                else
                    ptabItem.Header = strHeader;
            }
        }
    }
}
