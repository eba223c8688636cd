/*
 * Sets the check box's displayed text from its text expression: a language lookup when languages
 * are enabled, decimal formatting when the expression is marked decimal, or the raw expression
 * otherwise. When the control is subscribed and the expression is not a language entry, its
 * checked state comes from the expression tag instead. The class reacts to screen-tag changes and
 * language switches by rebuilding the text or language expression. After deserialization it fills
 * in default property objects, and at runtime it routes property-changed handling onto the
 * dispatcher.
 */
using Graphics.Objects.Properties;
using Graphics.Objects.ScriptObjects;
using Kernel;
using Kernel.Helpers;
using Kernel.Tag;
using System;
using System.Drawing.Design;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using ConfigSuite.AttributeHelper;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ConfigSuite;
using CheckBoxScripts;


namespace Graphics.Objects
{
    public partial class GCheckBox : AbstractGObjectWithActionRotatable, ICloneable, INumberOfDecimals, IEventHandler, IScriptSetText
    {

        [OrderCategory(AttributeOrder.Order9)]
        [AttributeTooltip("PropertyGrid_Config_NumberOfDecimals")]
        [AttributeDisplayName("DisplayName_NumberOfDecimals")]
        [AttributeDescription("Description_NumberOfDecimals")]
        [AttributeCategory("Category_Configuration")]
        public GNumberOfDecimals NumberOfDecimals
        {
            get { return numberOfDecimals; }
            set { numberOfDecimals = value; }
        }

        public override Size getDefaultSize()
        {
            // The default size is 85 wide by 20 high.
            return new Size(85, 20);
        }


        public override Type getScriptWrapper()
        {
            return typeof(ICheckBox);
        }
        public override Graphics.Objects.ScriptObjects.IAbstractGObject getScriptWrapperObject()
        {
            return new CheckBoxScriptObject(this);
        }

        protected void UpdateText()
        {
            // The static-text path runs when the control is not subscribed, or when the expression
            // is a language entry even if it is subscribed.
            if (!IsSubscribed || textExpression.IsLanguage)
            {
                string s;
                // Language lookup takes precedence over the decimal flag, so a decimal expression
                // is not parsed while languages are enabled.
                if (Kernel.Helpers.LanguageHelper.IsLanguageEnabled)
                {
                    s = Kernel.Helpers.LanguageHelper.GetLanguageValue(textExpression.Expression);
                }
                else if (textExpression.IsDecimal)
                {
                    s = ParseText(textExpression.Expression);
                }
                else
                {
                    s = textExpression.Expression;
                }
                // A single underscore in content marks a keyboard access key, so doubling it shows
                // a literal underscore; for example, "Pump_1" becomes "Pump__1" and displays as
                // "Pump_1".
                checkBox.Content = s.Replace("_", "__");
                // The control is passed to fontFormat after its content is replaced.
                fontFormat.Load(checkBox);
            }
            else
            {
                var c = checkBox.IsChecked;
                // In three-state mode, an indeterminate (null) state is left untouched, and only a
                // definite checked or unchecked state is overwritten from the tag.
                if (!checkBox.IsThreeState || c.HasValue)
                {
                    checkBox.IsChecked = this.expressionTag.ExpressionBool;
                }

                // Unlike the static path, this converted text is assigned without doubling its
                // underscores.
                checkBox.Content = ConvertGExprToText(textExpression);
            }

        }

        public override void CompiledObject_ScreenTagChangedDelegate(string screenTagName)
        {
            if (textExpression.ExpressionGeneric is ScriptVar)
            {
                // Only script-variable expressions containing both "+" and "#" are refreshed on a
                // screen-tag change; any other expression ignores the event.
                if (textExpression.Expr.Contains("+") && textExpression.Expr.Contains("#"))
                {
                    UpdateText();
                }

            }
        }

        public override void UpdateLanguageExpression()
        {
            if (LanguageHelper.IsLanguageEnabled)
            {
                // A logical expression is built from the plain text only when none exists yet and
                // the text is non-empty.
                if (textExpression.LogicalExpr == null && !string.IsNullOrEmpty(textExpression.Expression))
                {
                    textExpression.UpdateLanguageExpression(textExpression.Expression);
                }
                textExpression.UpdateLanguageDictionary();
            }
            else if (textExpression.LogicalExpr != null)
            {
                // With languages disabled, the logical expression is removed unless the expression
                // contains "@" or "#".
                if (!textExpression.Expr.Contains("@") && !textExpression.Expr.Contains("#"))
                {
                    RemoveExpr(textExpression.LogicalExpr);
                    textExpression.UpdateLanguageExpression(null);
                }
            }
            // The base update runs after either branch, including when neither condition matched.
            base.UpdateLanguageExpression();
        }

        public override void UpdateLanguageChanged()
        {
            // With languages disabled this returns early, so the base handler is skipped as well.
            if (!LanguageHelper.IsLanguageEnabled)
            {
                return;
            }
            if (textExpression.IsLanguage)
            {
                checkBox.Content = LanguageHelper.GetLanguageValue(textExpression.Expr).Replace("_", "__");
            }
            base.UpdateLanguageChanged();
        }

        /// <summary>
        /// Runs after deserialization, where fields missing from older data arrive as null, and
        /// replaces each with a default.
        /// </summary>
        [OnDeserialized]
        private void InitializeAfterDeserialize(StreamingContext context)
        {

            if (foregroundBrush == null)
            {
                foregroundBrush = new GPropBrush();
                if (checkBox != null)
                {
                    foregroundBrush.SelectedBrush = checkBox.Foreground;
                }
                else
                {
                    foregroundBrush.SelectedBrush = Brushes.Black;
                }
            }
            else if (foregroundBrush.SelectedBrush is ImageBrush)
            {
                foregroundBrush.SelectedBrush = Brushes.Black;
            }
            foregroundBrush.ShowImage = Visibility.Collapsed;
            if (backgroundBrush == null)
            {
                backgroundBrush = new GPropBrush();
                if (checkBox != null)
                {
                    backgroundBrush.SelectedBrush = grid.Background;
                }
                else
                {
                    backgroundBrush.SelectedBrush = Brushes.Transparent;
                }
            }
            if (selectionBorderBrush == null)
            {
                selectionBorderBrush = new GPropBrush();
                if (checkBox != null)
                {
                    selectionBorderBrush.SelectedBrush = checkBox.Background;
                }
                else
                {
                    selectionBorderBrush.SelectedBrush = Brushes.Transparent;
                }
            }
            if (isThreeState == null)
            {
                isThreeState = new GPropBool();
            }
            if (textExpression != null)
            {
                textExpression.IsEnabled = true;
                textExpression.PropertyName = "Text";
                textExpression.AcceptDoubleTagIdentifier = true;
                // Language support is enabled on the expression only outside runtime.
                if (!RuntimeConfiguration.Program.IsRuntime)
                {
                    textExpression.HasLanguage = true;
                    if (textExpression.LogicalExpr != null)
                    {
                        textExpression.LogicalExpr.HasLanguage = true;
                    }
                }
            }
            if (numberOfDecimals == null)
            {
                numberOfDecimals = new GNumberOfDecimals();
                numberOfDecimals.UseDefault = true;
            }

            if (esignConfig == null)
            {
                esignConfig = new GEsignConfig();
                esignConfig.HasEsign = false;
            }
        }

        protected override void ProcessPropertyChanged(object obj, System.ComponentModel.PropertyChangedEventArgs e)
        {

            // The dispatcher is read before branching because at runtime the handler is queued on
            // it.
            var d = (System.Windows.Threading.Dispatcher)this.DispatcherObject;
            var l_obj = obj;
            var l_e = e;
            var function = new Action(() => { HandleComponentPropertyChanged(l_obj, l_e); });

            // Outside runtime the handler runs synchronously on the caller's thread.
            if (!RuntimeConfiguration.Program.IsRuntime)
            {

                HandleComponentPropertyChanged(l_obj, l_e);
            }
            else if(d!=null)
            {
                // BeginInvoke queues the handler and returns at once, so it runs later on the
                // dispatcher thread; if no dispatcher is available at runtime, the change is not
                // handled.
                d.BeginInvoke(function);
            }
        }
    }
}
