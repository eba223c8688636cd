/*
 * Draws and edits a label whose text comes from an expression, and keeps that text in step with
 * the runtime engine. Subscribe attaches or detaches the text box key and focus handlers together
 * with the expression, URL and optional font subscriptions. Pressing Enter or leaving the text box
 * writes the typed text back into the expression. Engine events and screen tag changes call
 * UpdateText, which applies alignment and then picks a live value, a language lookup, a parsed
 * decimal, the raw expression or a placeholder. The property region exposes the brushes,
 * expression, URL, font and wrapping settings to the property grid.
 */
#region Imports

using App.LabelEditing;
using ConfigSuite.AttributeHelper;
using ConfigSuite.Internationalization;
using Graphics.Objects.Properties;
using Graphics.Objects.ScriptObjects;
using Kernel;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Logic;
using Kernel.Tag;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Drawing;
using System.Windows.Controls;
using Graphics;
using System.Windows.Controls.DataVisualization;
using Control = System.Windows.Forms.Control;
using Brushes = System.Windows.Media.Brushes;
using Panel = System.Windows.Controls.Panel;
using Style = System.Windows.Style;
using TextBox = System.Windows.Controls.TextBox;

#endregion

namespace Graphics.Objects
{
    public partial class GLabel : AbstractGObjectWithActionRotatable, INumberOfDecimals, IEventHandler, IScriptSetText
    {
        #region Methods

        /*******************************************************************************************************
          *                                          Methods
          *******************************************************************************************************/
        public override void SetObjectInitValues()
        {
            // The base reset runs first. After it, only an expression with no tag part is set back
            // to its initial value, so text fed by a tag is left for the engine to supply.
            base.SetObjectInitValues();
            if (expression != null)
            {
                if (expression.LogicalExpr == null || !expression.LogicalExpr.HasTagExpression)
                {
                    expression.Expression = expression.InitialValue;

                    // The text box gets the initial value directly, so the display matches the
                    // reset expression without waiting for UpdateText.
                    textBox.Text = expression.InitialValue;
                }
            }

            // The foreground is reset whether or not an expression exists.
            foreground.SelectedBrush = foreground.InitialValue;
        }

        /// <summary>
        /// The order of the three entries sets each option's index in the combo: Wrap is 0,
        /// WrapWithOverflow is 1 and NoWrap is 2.
        /// </summary>
        private void BuildTextWrappingOptions()
        {
            List<string> optionsTextWrapList;

            optionsTextWrapList = new List<string>();

            optionsTextWrapList.Add(StringTable.TextWrappingWrap);
            optionsTextWrapList.Add(StringTable.TextWrappingWrapWithOverflow);
            optionsTextWrapList.Add(StringTable.TextWrappingNoWrap);

            textWrapping.Options = optionsTextWrapList;
        }

        public override void Subscribe(IEngine eng, bool activate)
        {
            // Calls with activate true and false must be paired. Adding the same handler twice
            // would make it run twice for each key press or focus loss.
            base.Subscribe(eng, activate);

            if (activate)
            {
                textBox.KeyUp += OnTextBoxKeyUp;
                textBox.LostFocus += LostFocus;
            }
            else
            {
                textBox.KeyUp -= OnTextBoxKeyUp;
                textBox.LostFocus -= LostFocus;
            }

            // The expression and URL are subscribed or unsubscribed in both directions. The font
            // is only touched when one is set, because format may be null.
            expression.SubscribeQualities(eng, activate);

            expression.SubscribeDynamicSize(eng, this, activate);

            url.SubscribeQualities(eng, activate);

            // The font is optional here and in UpdateText.
            if (format != null)
            {
                format.Subscribe(eng, activate);
            }
        }


        /// <inheritdoc />
        public void ProcessEvent(IEvent ev)
        {
            // An empty expression has nothing to refresh, so the event is ignored.
            if (!string.IsNullOrEmpty(expression.Expr))
            {
                // Calling base.Subscribe directly resets only the base subscriptions. The text box
                // handlers and the expression, URL and font subscriptions made in this class's
                // override stay as they are.
                base.Subscribe(_engine, false);
                base.Subscribe(_engine, true);
                UpdateText();
            }
        }

        /// <summary>
        /// Parses the text of the graphic element text field to the tag expression.Expression, when the text
        /// field loses the focus. Thereby the tag gets the current content of the text field
        /// </summary>
        /// <param name="sender">The graphic element</param>
        /// <param name="e">arguments</param>
        private void LostFocus(object sender, RoutedEventArgs e)
        {
            {
                // The typed text replaces Expression as-is, with no formatting or parsing at this
                // point.
                expression.Expression = textBox.Text;
            }
        }
        /// <summary>
        /// Checks, if the entered Key was the Key "ENTER". If so, calls the function LostFocus
        /// </summary>
        /// <param name="sender">the Graphic element from which the event comes from</param>
        /// <param name="e">arguments</param>
        private void OnTextBoxKeyUp(object sender, KeyEventArgs e)
        {
            // Only Enter commits the text, through the same path as losing focus. The null event
            // arguments are never read by LostFocus.
            if (e.Key == Key.Enter)
            {
                LostFocus(sender, null);
            }
            else
            {
                return;
            }
        }

        public override Type getScriptWrapper()
        {
            return typeof(ILabel);
        }

        public override IAbstractGObject getScriptWrapperObject()
        {
            // Each call returns a new wrapper around this label.
            return new LabelWrapper(this);
        }

        #endregion


        #region Properties

        /*******************************************************************************************************
          *                                          Properties
          *******************************************************************************************************/

        [Browsable(false)] public override string NamePrefix => StringTable.GLabel_NamePrefix;


        protected void UpdateText()
        {
            string text = null;
            // Alignment is applied before the early return below, so it holds on both the live
            // path and the static path.
            ApplyTextAlignment();
            // A subscribed, non-language expression shows its live converted value. The return
            // skips the foreground and font loading further down.
            if (IsSubscribed && !expression.IsLanguage)
            {
                textBox.Text = ConvertGExprToText(expression);
                return;
            }

            // The language lookup takes priority over decimal parsing. A decimal expression with
            // language enabled is looked up by Expr and never parsed.
            if (LanguageHelper.IsLanguageEnabled)
            {
                text = LanguageHelper.GetLanguageValue(expression.Expr);
            }
            else if (expression.IsDecimal)
            {
                text = ParseText(expression.Expression);
            }
            else
            {
                text = expression.Expression;
            }

            // Without a subscription, empty or null text is replaced by the label's display name,
            // so the element stays visible in the editor. With a subscription, empty text is shown
            // as-is.
            textBox.Text = IsSubscribed || !string.IsNullOrEmpty(text)
                ? text
                : StringTable.DisplayName_GLabel;

            textBox.Foreground = Foreground.SelectedBrush;
            if (format != null)
            {
                // The font is loaded onto the text box only when one is configured.
                format.Load(textBox);
            }
        }


        public override void CompiledObject_ScreenTagChangedDelegate(string screenTagName)
        {
            // A refresh happens only when all three checks pass: the expression is a ScriptVar and
            // Expr contains both "+" and "#". For example, an Expr with "+" but no "#" causes no
            // update.
            if (expression.ExpressionGeneric is ScriptVar
                && expression.Expr.Contains("+")
                && expression.Expr.Contains("#"))
            {
                UpdateText();
            }
        }

        private void ApplyTextAlignment()
        {

            if (textAlign != null)
            {
                // Indices 0 to 3 map to Left, Center, Right and Justify. Any other index leaves
                // the current alignment unchanged.
                switch (textAlign.SelectedIndex)
                {
                    case 0:
                        textBox.TextAlignment = System.Windows.TextAlignment.Left;
                        break;
                    case 1:
                        textBox.TextAlignment = System.Windows.TextAlignment.Center;
                        break;
                    case 2:
                        textBox.TextAlignment = System.Windows.TextAlignment.Right;
                        break;
                    case 3:
                        textBox.TextAlignment = System.Windows.TextAlignment.Justify;
                        break;
                }
            }

            if (textVerticalAlign != null)
            {
                // Indices 0 to 2 map to Top, Center and Bottom. Other indices leave the vertical
                // alignment as it was, and a missing combo skips this step.
                switch (textVerticalAlign.SelectedIndex)
                {
                    case 0:
                        textBox.VerticalContentAlignment = System.Windows.VerticalAlignment.Top;
                        break;
                    case 1:
                        textBox.VerticalContentAlignment = VerticalAlignment.Center;
                        break;
                    case 2:
                        textBox.VerticalContentAlignment = VerticalAlignment.Bottom;
                        break;
                }
            }
        }

        #endregion

        #region Properties PropertyGrid

        /*******************************************************************************************************
          *                                          Properties PropertyGrid
          *******************************************************************************************************/

        /// <summary>
        /// Foreground brush property
        /// </summary>
        [Browsable(false)]
        [AttributeDisplayName("DisplayName_Foreground")]
        [AttributeTooltip("PropertyGrid_Brushes_Foreground")]
        [AttributeDescription("Description_ForegroundColor")]
        public GPropBrush Foreground
        {
            get => foreground;
            set
            {
                SetChanging("LForeground");
                foreground = value;
                SetChanged("Foreground");
            }
        }

        /// <summary>
        /// Background brush property
        /// </summary>
        [Browsable(false)]
        [AttributeDisplayName("DisplayName_BackgroundColor")]
        [AttributeDescription("Description_BackgroundColor")]
        [AttributeTooltip("PropertyGrid_Brushes_Background")]
        public GPropBrush Background
        {
            get => background;
            set
            {
                SetChanging("LBackground");
                background = value;
                SetChanged("Background");
            }
        }

        /// <summary>
        /// Brushes properties
        /// </summary>
        [AttributeDescription("Description_GBrushes")]
        [AttributeTooltip("PropertyGrid_Brushes")]
        [AttributeCategory("Category_Brushes")]
        [AttributeDisplayName("DisplayName_GBrushes")]
        [OrderCategory(CategoryIndex.Coloring)]
        public GBrushes _Brushes
        {
            // The palette is created on first read and reused after that. Once the label is
            // disposed, null is returned and no new palette is created.
            get
            {
                if (disposed)
                {
                    return null;
                }

                if (BrushPalette == null)
                {
                    BrushPalette = new GBrushes(this);
                }

                return BrushPalette;
            }
        }

        /// <summary>
        /// Label expression property
        /// </summary>
        [AttributeDisplayName("DisplayName_Expression")]
        [AttributeCategory("Category_Configuration")]
        [AttributeTooltip("PropertyGrid_Config_Text")]
        [AttributeDescription("Description_Expression")]
        [OrderCategory(1)]
        public GExpr Expression
        {
            get => expression;
            set
            {
                // Unlike Foreground and Background, this setter raises no change notifications. A
                // replacement set after Subscribe is not subscribed until Subscribe runs again.
                expression = value;
            }
        }

        /// <summary>
        /// Url expression property
        /// </summary>
        [AttributeTooltip("PropertyGrid_Config_UrlToOpen")]
        [AttributeDescription("Description_Url")]
        [AttributeDisplayName("DisplayName_Url")]
        [OrderCategory(2)]
        [AttributeCategory("Category_Configuration")]
        public GExpr Url
        {
            get => url;

            set
            {
                // The URL is replaced without notification. Like the expression, it needs
                // Subscribe again to have its qualities subscribed.
                url = value;
            }
        }

        /// <summary>
        /// Format font property
        /// </summary>
        [OrderCategory(3)]
        [AttributeDisplayName("DisplayName_Font")]
        [AttributeDescription("Description_Font")]
        [AttributeCategory("Category_Configuration")]
        public GFont Format
        {
            get => format;
            set
            {
                // Null is a valid value here: Subscribe and UpdateText both skip the font when
                // format is null.
                format = value;
            }
        }

        /// <summary>
        /// Text Wrapping Property
        /// </summary>
        [AttributeCategory("Category_Configuration")]
        [OrderCategory(4)]
        [AttributeDisplayName("DisplayName_TextWrapping")]
        [AttributeDescription("Description_TextWrapping")]
        [AttributeTooltip("PropertyGrid_Config_TextWrapping")]
        public GPropCombo TextWrapping
        {
            get => textWrapping;
            set
            {
                // The assigned combo's options are not rebuilt here. Its options come from
                // BuildTextWrappingOptions.
                textWrapping = value;
            }
        }
        #endregion
    }
}
