/*
 * Produces the HTML and CSS strings used to export this radio button to a web page, and keeps the
 * WPF radio button's checked state and label in step with its expressions. UpdateRadioButton
 * converts ValueIfSelected2 into the same textual form as Expression, compares the two, and then
 * calls UpdateContent to set the label. Hot keys pass through permission and enabled checks before
 * they select the button. At runtime, property changes are queued on the object's dispatcher;
 * otherwise they are handled at once.
 */
using System;
using System.ComponentModel;
using System.Windows;
using ConfigSuite.AttributeHelper;
using Kernel;
using Kernel.Helpers;
using Kernel.Logic;
using Kernel.Security;
using Kernel.Tag;
using System.Text;
using Graphics.Objects.Properties;
using ConfigSuite;
using ConfigSuite.ProjectSettings;
using DynamicExpresso;
using System.Globalization;

namespace Graphics.Objects {
     /// <summary>
     /// This class define an RadioButton object
     /// </summary>
     public partial class GRadioButton : AbstractGObjectWithActionRotatable, ICloneable, Properties.INumberOfDecimals, IEventHandler, IScriptSetText {

          #region Accessors
          /// <summary>
          /// Returns empty when languages are disabled. The label script is added only when the
          /// Text expression contains neither '#' nor '@'. The tooltip script is added only when a
          /// tooltip exists, its logical expression is already built and it holds no tag
          /// expression.
          /// </summary>
          public override string HTMLLanguageCode {
               get {
                    string res = "";

                    string ctrlName = Name.Text;

                    if (!Kernel.Helpers.LanguageHelper.IsLanguageEnabled) {
                         return res;
                    }

                    if (!string.IsNullOrEmpty(Text.Expression) && !Text.Expression.Contains('#') && !Text.Expression.Contains('@')) {
                         res += $"\t\t\t\tdocument.getElementById('lbl{ctrlName}').firstChild.textContent = {LanguageHelper.GetHtmlLanguegeValue(Text.Expression, true)}";
                    }

                    if (string.IsNullOrEmpty(Tooltip.Expression)) {
                         return res;
                    }

                    // The first call with an unbuilt logical expression only builds it, so that
                    // call's result leaves out the tooltip line.
                    if (Tooltip.LogicalExpr is null) {
                         Tooltip.UpdateLanguageExpression(Tooltip.Expression);
                         return res;
                    }

                    if (!Tooltip.LogicalExpr.HasTagExpression) {
                         res += $"\t\t\t\tdocument.getElementById('lbl{ctrlName}').title = {LanguageHelper.GetHtmlLanguegeValue(Tooltip.Expression, true)}";
                    }

                    return res;
               }
          }

          [Browsable(false)]
          public string GetLegendStyle {
               get {
                    StringBuilder sb = new StringBuilder();

                    // The background is written only when it is not transparent. The fixed 20px
                    // left padding and left alignment come after the font CSS.
                    sb.AppendFormat("color: {0}; ", Foreground.GetSelectedColorHexaWithOpacity());
                    if (!Background.IsTransparentBrush)
                         sb.AppendFormat("{0}; ", Background.GetHTML("background", Size._Width, Size._Height, ParentDocument?.WebRelativePath));
                    sb.Append(Format.CSSFontCode);

                    sb.Append(" padding-left: 20px; text-align: left; ");

                    return sb.ToString();
               }
          }

          [Browsable(false)]
          public string GetColorStyle {
               get {
                    string res = "color: " + Foreground.GetSelectedColorHexaWithOpacity();
                    // Unlike GetLegendStyle, the background is appended even when it is
                    // transparent.
                    res += "; " + Background.GetHTML("background", Size._Width, Size._Height, ParentDocument?.WebRelativePath);
                    return res;
               }
          }

          [Browsable(false)]
          public string GetStyleWithoutSize {
               get {
                    // The int casts truncate, so a Top of 12.7 gives 12px. The z-index is one
                    // above ZIndex. The string ends with ';' and no closing quote, so the style
                    // attribute is left open.
                    return " style=\"position:absolute; top:" + ((int)Location.Top.Value.Value).ToString() + "px; left:" + ((int)Location.Left.Value.Value).ToString() + "px; z-index:" + (ZIndex + 1).ToString() + ";";
               }
          }

          #endregion Accessors

          protected void UpdateRadioButton() {
               // Without a subscription, the expression text serves as the group name and no
               // checked state is computed.
               if (!IsSubscribed) {
                    radioButton.GroupName = Expression.Expression;
                    UpdateContent();
                    Format2.Load(radioButton);
                    return;
               }

               string val = ValueIfSelected2.Expression;

               // Pads decimal values with zeros up to ProjectSettingsHandler.Decimals. With 2
               // decimals and a "." separator, "5" becomes "5.00" and "5.1" becomes "5.10". Any
               // separator other than "." is split on ','.
               if (Expression.IsDecimal) {
                    string separator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
                    char charToSplit;

                    if (separator == ".")
                         charToSplit = '.';
                    else
                         charToSplit = ',';

                    if (!val.Contains(separator)) {
                         val += separator;
                         int addedDec = 0;
                         while (addedDec < ProjectSettingsHandler.Decimals) {
                              val += "0";
                              addedDec++;
                         }
                    } else {
                         int currentDec = val.Split(charToSplit)[val.Split(charToSplit).Length - 1].Length;
                         while (currentDec < ProjectSettingsHandler.Decimals) {
                              val += "0";
                              currentDec++;
                         }
                    }
               } else if (Expression.IsBoolean) {
                    // "false" in any case, "0" or blank maps to "False", and anything else maps to
                    // "True". When Expression matches ignoring case, its own casing is taken, so
                    // the exact comparison below succeeds.
                    if (val.ToUpper() == "FALSE" || val == "0" || val.Trim() == "")
                         val = "False";
                    else
                         val = "True";

                    if (Expression.Expression.ToUpper() == val.ToUpper())
                         val = Expression.Expression;
               }

               // The button is checked only on exact string equality.
               if (Expression.Expression == val)
                    radioButton.IsChecked = true;
               else
                    radioButton.IsChecked = false;

               UpdateContent();
          }


          void UpdateContent() {
               string txt;
               // Text source priority is language lookup first, then the subscribed conversion,
               // then decimal parsing, then the raw expression.
               if (Kernel.Helpers.LanguageHelper.IsLanguageEnabled) {
                    txt = Kernel.Helpers.LanguageHelper.GetLanguageValue(TextExpr.Expression);
               } else if (IsSubscribed) {
                    txt = ConvertGExprToText(TextExpr);
               } else if (TextExpr.IsDecimal) {
                    txt = ParseText(TextExpr.Expression);
               } else {
                    txt = TextExpr.Expression;
               }
               // Underscores are doubled so that WPF shows them literally instead of reading them
               // as access-key markers.
               radioButton.Content = txt.Replace("_", "__");
          }

          public override void CompiledObject_ScreenTagChangedDelegate(string screenTagName) {
               // Refreshes only for ScriptVar text expressions that concatenate with '+' and
               // contain '#'.
               if (TextExpr.ExpressionGeneric is ScriptVar && TextExpr.Expr.Contains("+") && TextExpr.Expr.Contains('#'))
                    UpdateRadioButton();
          }

          public override void ExecuteHotKey(GHotKeys hotKey, HotKeyExecuteAction action) 
          {
               // Permission and enabled checks run before the base handler, and only a KeyDown
               // checks the button.
               if (!PermissionHandler.CanEditDoAction(this)) {
                    return;
               }

               if (!IsEnabled.ExpressionBool) {
                    return;
               }

               base.ExecuteHotKey(hotKey, action);

               if (action == HotKeyExecuteAction.KeyDown) {
                    radioButton.IsChecked = true;
               }
          }

          protected override void ProcessPropertyChanged(object obj, PropertyChangedEventArgs e) {
               // The change is queued asynchronously on the dispatcher. If DispatcherObject is
               // null, the change is dropped.
               if (RuntimeConfiguration.Program.IsRuntime) {
                    ((System.Windows.Threading.Dispatcher)DispatcherObject)?.BeginInvoke(() => this.PropertyChangedAction(obj, e));
               } else {
                    this.PropertyChangedAction(obj, e);
               }
          }
     }
}
