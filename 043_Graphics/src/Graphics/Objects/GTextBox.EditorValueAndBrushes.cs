/*
 * Commits what the user typed into the text or password editor back to the stored expression, and
 * writes the expression back into the editor. ApplyEditorValue is the write path: it may ask for
 * an electronic signature first, then applies the value-limit check unless the editor is in
 * password mode, and finally calls UpdateText unless told to skip it. UpdateText is the read path,
 * and CompiledObject_ScreenTagChangedDelegate calls it for certain script-variable expressions.
 * The rest exposes the scripting wrapper, the brush properties that raise change notifications,
 * and a lazily created brush group.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using ConfigSuite;
using ConfigSuite.AttributeHelper;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using ConfigSuite.Security;
using DynamicExpresso;
using Graphics.Helpers;
using Kernel;
using Kernel.Helpers;
using Kernel.Tag;
using Graphics.Objects.ScriptObjects;
using Graphics.Objects.Properties;
using System.Printing;
using TextBoxScripting;

namespace Graphics.Objects
{
    public partial class GTextBox : AbstractGObjectWithActionRotatable, INumberOfDecimals, IEventHandler, IScriptSetText
    {
        #region API

        /// <summary>
        /// When skipUpdate is true, the expression may change but the editor text is left as the
        /// user typed it.
        /// </summary>
        private void ApplyEditorValue(bool skipUpdate = false)
        {
            // If the signature window returns false, the editor is reset to the stored expression
            // and the method returns early. Nothing is stored and UpdateText is not called.
            if (ProjectSettingsHandler.AuditEnabled && HasEsign())
            {
                TextBox textBox = editor as TextBox;
                if (textBox != null)
                {
                    if (textBox.Text != expression.Expression)
                    {
                        // The candidate text is placed on the signature configuration before the
                        // window opens.
                        esignConfig.ValueParam = textBox.Text;
                        if (EsignHelper.ShowEsignWindow(this, "") == false)
                        {
                            textBox.Text = expression.Expression;
                            return;
                        }
                    }
                }
                else
                {
                    // If the editor is neither a TextBox nor a PasswordBox, no signature is
                    // requested.
                    PasswordBox passwordBox = editor as PasswordBox;
                    if (passwordBox != null && passwordBox.Password != expression.Expression)
                    {
                        esignConfig.ValueParam = passwordBox.Password;
                        if (EsignHelper.ShowEsignWindow(this, "") == false)
                        {
                            passwordBox.Password = expression.Expression;
                            return;
                        }
                    }
                }
            }

            // In password mode the value is stored without any limit check, and the editor is cast
            // directly to PasswordBox.
            if (passwordFlag.Value)
            {
                expression.Expression = ((PasswordBox)editor).Password.ToString();
            }
            else
            {
                #region Check Limites are enabled and if the value is changing.
                string oldValue = expression.Expression;
                string value = ((TextBox)editor).Text.ToString();
                // If the text is unchanged, nothing is stored and limitStatus keeps its previous
                // value.
                if (value != oldValue)
                {
                    if (valueLimits.Enabled == true)
                    {
                        bool inRange;
                        // Text that does not parse is treated as in range, so it is still stored,
                        // but limitStatus becomes false. For example, "abc" gives v = false and
                        // inRange = true, so the expression becomes "abc" and limitStatus is
                        // false.
                        if (expression.IsDecimal == true)
                        {
                            NumberStyles styles = NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands | NumberStyles.AllowExponent;
                            bool v;
                            double DecValue;
                            // The allowed styles accept surrounding spaces, a sign, group
                            // separators and an exponent under Constants.CurrentFloatFormat, so
                            // "1e3" parses as 1000 before the range check.
                            v = Double.TryParse(value, styles, Constants.CurrentFloatFormat, out DecValue);
                            if (v == true)
                            {
                                inRange = valueLimits.InRange(DecValue);
                            }
                            else
                            {
                                inRange = true;
                            }
                            limitStatus.Value = v & inRange;
                        }
                        else if (expression.IsNumeric == true)
                        {
                            bool v;
                            int intValue;
                            // This parse uses the current culture's integer rules. "12.5" fails
                            // here, so it is stored with limitStatus false.
                            v = Int32.TryParse(value, out intValue);
                            if (v == true)
                            {
                                inRange = valueLimits.InRange(intValue);
                            }
                            else
                            {
                                inRange = true;
                            }
                            limitStatus.Value = v & inRange;
                        }
                        else
                        {
                            // For expressions that are neither decimal nor numeric, the integer
                            // parse wins when both succeed. So "7" is checked as an int, "7.5" is
                            // checked as a double, and limitStatus is true if either parse
                            // succeeded and the value is in range.
                            NumberStyles styles = NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands | NumberStyles.AllowExponent;
                            bool s;
                            bool l;
                            int t;
                            double r;
                            s = Double.TryParse(value, styles, Constants.CurrentFloatFormat, out r);
                            l = Int32.TryParse(value, out t);
                            if (l)
                            {
                                inRange = valueLimits.InRange(t);
                            }
                            else if (s)
                            {
                                inRange = valueLimits.InRange(r);
                            }
                            else
                            {
                                inRange = true;
                            }
                            limitStatus.Value = (s | l) & inRange;
                        }

                        // When the value is out of range the old expression is kept and a message
                        // is shown. The following UpdateText then puts the old value back into the
                        // editor unless skipUpdate is set.
                        if (inRange)
                        {
                            expression.Expression = value;
                        }
                        else
                        {
                            MessageBox.Show(StringTable.GTextBox_OutOfLimits);
                        }
                    }
                    else
                    {
                        expression.Expression = value;
                    }
                }
                #endregion
            }

            if (!skipUpdate)
            {
                UpdateText();
            }
        }

        /// <summary>
        /// Scripting Api & Wrapper.
        /// </summary>
        /// <returns>The object type of ScriptWrapper</returns>
        public override Type getScriptWrapper()
        {
            // The scripting layer uses this type to describe what scripts can access on a text
            // box.
            return typeof(ITextBox);
        }

        /// <summary>
        /// Scripting Api & Wrapper.
        /// </summary>
        public override IAbstractGObject getScriptWrapperObject()
        {
            // Each call returns a new wrapper around this object.
            return new ScriptTextBox(this);
        }

        /// <summary>
        ///     Gets the prefix used when naming this object.
        /// </summary>
        [Browsable(false)]
        public override string NamePrefix
        {
            get { return StringTable.GTextBox_NamePrefix; }
        }

        #endregion API

        /// <summary>
        /// Does nothing until an editor exists. In password mode the raw expression is copied into
        /// the PasswordBox.
        /// </summary>
        protected void UpdateText()
        {
            if (editor == null)
            {
                return;
            }
            if (passwordFlag.Value)
            {
                ((PasswordBox)editor).Password = expression.Expression;
                return;
            }
            // Subscribed expressions are shown through ConvertGExprToText, and this is skipped
            // once the object is disposed. After the text is replaced in a focused box, a caret at
            // the start or at or beyond the end is moved to the end with an empty selection. Other
            // caret positions are left alone.
            if (IsSubscribed)
            {
                if (!disposed)
                {
                    ((TextBox)editor).Text = ConvertGExprToText(expression);
                    if (((TextBox)editor).IsFocused)
                    {
                        if (((TextBox)editor).CaretIndex == 0 || ((TextBox)editor).CaretIndex >= ((TextBox)editor).Text.Length)
                        {
                            ((TextBox)editor).Select(((TextBox)editor).Text.Length, 0);
                        }
                    }
                }
                return;
            }

            // Unsubscribed decimal expressions are formatted through ParseText, while others are
            // shown verbatim. The font is then re-applied to the TextBox.
            string str;
            if (expression.IsDecimal)
            {
                str = ParseText(expression.Expression);
            }
            else
            {
                str = expression.Expression;
            }
            ((TextBox)editor).Text = str;
            font.Load(editor as TextBox);
        }

        private void PopulateTextWrappingOptions()
        {
            // The list order defines the option order shown for text wrapping.
            textWrapping.Options = new List<string>
            {
                StringTable.TextWrappingWrap,
                StringTable.TextWrappingNoWrap,
                StringTable.TextWrappingWrapWithOverflow,
            };
        }

        /// <summary>
        /// Refreshes the text only when the generic expression is a ScriptVar and Expr contains
        /// both a '+' and a '#'. Every other tag change is ignored.
        /// </summary>
        public override void CompiledObject_ScreenTagChangedDelegate(string screenTagName)
        {
            if (!(expression.ExpressionGeneric is ScriptVar))
            {
                return;
            }
            else
            {
                if (!expression.Expr.Contains("+"))
                {
                    return;
                }
                if (!expression.Expr.Contains('#'.ToString()))
                {
                    return;
                }
                UpdateText();
            }

        }

        [AttributeDescription("Description_ForegroundColor")]
        [AttributeTooltip("PropertyGrid_Brushes_Foreground")]
        [Browsable(false)]
        [AttributeDisplayName("DisplayName_Foreground")]
        public GPropBrush Foreground
        {
            get
            {
                return foregroundBrush;
            }
            set
            {
                // Assignment is wrapped between SetChanging and SetChanged so the change is
                // recorded. The value is stored as given, with no null check.
                base.SetChanging("TBForeground");
                foregroundBrush = value;
                SetChanged("Foreground");
            }
        }

        [AttributeDescription("Description_BackgroundColor")]
        [AttributeTooltip("PropertyGrid_Brushes_Background")]
        [Browsable(false)]
        [AttributeDisplayName("DisplayName_BackgroundColor")]
        public GPropBrush Background
        {
            get
            {
                return backgroundBrush;
            }
            set
            {
                // Follows the same SetChanging, assign, SetChanged sequence as Foreground, using
                // its own change key.
                base.SetChanging("TBBackground");
                backgroundBrush = value;
                SetChanged("Background");
            }
        }

        [AttributeTooltip("PropertyGrid_Brushes_Border")]
        [AttributeDescription("Description_BorderColor")]
        [Browsable(false)]
        [AttributeDisplayName("DisplayName_BorderColor")]
        public GPropBrush BorderBrush
        {
            get
            {
                return borderBrush;
            }
            set
            {
                // Follows the same SetChanging, assign, SetChanged sequence as the other brush
                // properties.
                base.SetChanging("TBBorderBrush");
                borderBrush = value;
                SetChanged("BorderBrush");
            }
        }
        /// <summary>
        /// Holds the result of the last limit check in ApplyEditorValue. It is true only when the
        /// text parsed and was in range. The setter writes directly, without the SetChanging and
        /// SetChanged calls used by the brushes.
        /// </summary>
        [Browsable(false)]
        public bool LimitStatus
        {
            get
            {
                return limitStatus.Value;
            }
            set
            {
                limitStatus.Value = value;
            }
        }

        [AttributeDescription("Description_GBrushes")]
        [AttributeTooltip("PropertyGrid_Brushes")]
        [AttributeCategory("Category_Brushes")]
        [OrderCategory(CategoryIndex.Brushes)]
        [AttributeDisplayName("DisplayName_GBrushes")]
        public GBrushes _Brushes
        {
            get
            {
                // After disposal this returns null, so callers must handle a missing brush group.
                if (disposed)
                {
                    return null;
                }
                // Created on first access and reused afterwards, so every caller shares one
                // GBrushes bound to this object.
                if (brushes == null)
                {
                    brushes = new GBrushes(this);
                }

                return brushes;
            }
        }
    }
}
