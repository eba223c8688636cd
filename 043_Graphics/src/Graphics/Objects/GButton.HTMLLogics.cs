/*
 * Builds the web-export script for a button and handles its copying, checking and audit settings.
 * HTMLLogics takes the script from the base class and, for a toggle button, adds a click-state
 * flip and a tag write inside the existing keyboard-shortcut handler. HTMLLanguageCode emits
 * statements that reset the button's text and tooltip from language values when language support
 * is on. Clone deep-copies every property object, and HasError and Validate combine the checks of
 * the base class with those of each property.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Graphics.Objects.Properties;
using Kernel;
using Kernel.Helpers;
using Kernel.Logic;
using Kernel.Messages;
using Kernel.Tag;

namespace Graphics.Objects
{
    public partial class GButton : AbstractGObjectWithActionRotatable, INumberOfDecimals, IEventHandler, IExpandProperty, IScriptSetText
    {
        public override string HTMLLogics
        {
            get
            {
                // The base script is the starting point; only toggle buttons change it, so other
                // button kinds return it unchanged.
                string htmllogic = base.HTMLLogics;
                if (ButtonToggleButton.ToggleButton.Value)
                {
                    // 处理快捷键
                    var hotkeyLogic = "\n\t\t\t$.Shortcuts.add({\n\t\t\t\ttype: 'down',\n\t\t\t\tmask: '"
                        + (HotKey.HasAltMod ? "Alt+" : "")
                        + (HotKey.HasCtrlMod ? "Ctrl+" : "")
                        + (HotKey.HasShiftMod ? "Shift+" : "")
                        + HotKey.HKKey
                        + "',\n\t\t\t\tenableInInput: true,\n\t\t\t\thandler: function() {\n";
                    // With no tag set, an empty name is looked up.
                    var tagName = buttonToggleButton.Tag != null ? buttonToggleButton.Tag.Expression : "";
                    // 获取Tag地址，用于设置全局按钮事件
                    ITag itag = TagManager.GetITag(tagName);
                    // When no tag is found, tagName keeps the raw expression text.
                    if (itag != null)
                    {
                        // The resolved tag name replaces the expression text that was typed.
                        tagName = itag.Name.ValueString;
                        if (tagName.Contains('/'))
                        {
                            // A tag name like "a/b/c" is reduced to "c", the part after the last
                            // slash.
                            tagName = tagName.Substring(tagName.LastIndexOf('/') + 1);
                        }
                    }
                    // In this interpolated string, {0} inserts the literal 0 and {{ yields a
                    // single brace. For button "B1" and tag "c", the handler toggles the "B1"
                    // checkbox, restyles "lblB1", and calls DirectWriteTag('c',0,"1") or
                    // DirectWriteTag('c',0,"0").
                    htmllogic = htmllogic.Replace(hotkeyLogic, hotkeyLogic
                        + $"\t\t\t\t\tif (document.getElementById(\"{Name.Text}\").checked)\n"
                        + "\t\t\t\t\t{\n"
                        + $"\t\t\t\t\t\tdocument.getElementById(\"{Name.Text}\").checked = false;\n"
                        + $"\t\t\t\t\t\tdocument.getElementById(\"lbl{Name.Text}\").style.background = \"{Background.GetSelectedColorHexaWithoutOpacity()}\";\n"
                        + $"\t\t\t\t\t\tDirectWriteTag('{tagName}',{0},\"0\");\n"
                        + "\t\t\t\t\t}\n"
                        + "\t\t\t\t\telse\n"
                        + $"\t\t\t\t\t{{\t\t\t\t\t\tdocument.getElementById(\"{Name.Text}\").checked = true;\n"
                        + $"\t\t\t\t\t\tdocument.getElementById(\"lbl{Name.Text}\").style.background = \"{Background.GetSelectedColorHexaWithoutOpacity()}\";\n"
                        + $"\t\t\t\t\t\tDirectWriteTag('{tagName}',{0},\"1\");\n"
                        + "\t\t\t\t\t}\n");
                }
                return htmllogic;

            }
        }

        public override string HTMLLanguageCode
        {
            get
            {
                // Each generated line targets an element id built from this name.
                var name = Name.Text;
                string langCode = "";
                // When language support is off, an empty string is returned.
                if (Kernel.Helpers.LanguageHelper.IsLanguageEnabled)
                {
                    // The id depends on the content style. With index 0 or 1, a toggle button uses
                    // "lbl"+name, so "Btn1" becomes "lblBtn1", and any other button uses the bare
                    // name. From index 2 up, the id is "td"+name.
                    var edit = buttonContentStyle.ContentStyle.SelectedIndex < 2
                        ? (buttonToggleButton.ToggleButton.Value ? "lbl" + name : name)
                        : "td" + name;
                    // The text is not replaced for content style 1, or when the expression
                    // contains '#' or '@'.
                    if (!string.IsNullOrEmpty(Expression.Expression)
                        && buttonContentStyle.ContentStyle.SelectedIndex != 1
                        && !Expression.Expression.Contains('#')
                        && !Expression.Expression.Contains('@'))
                    {
                        langCode += "\t\t\t\tdocument.getElementById('" + edit + "').textContent = " + LanguageHelper.GetHtmlLanguegeValue(Expression.Expression, true);
                    }
                    if (!string.IsNullOrEmpty(Tooltip.Expression))
                    {
                        // The logical expression is built on demand so that HasTagExpression can
                        // be read.
                        if (Tooltip.LogicalExpr == null)
                        {
                            Tooltip.UpdateLanguageExpression(Tooltip.Expression);
                        }
                        // A tooltip that depends on a tag is left out of the language code.
                        if (!Tooltip.LogicalExpr.HasTagExpression)
                        {
                            langCode += "\t\t\t\tdocument.getElementById('" + edit + "').title = " + LanguageHelper.GetHtmlLanguegeValue(Tooltip.Expression, true);
                        }
                    }

                }
                return langCode;
            }
        }
        
        public override Size getDefaultSize()
        {
            return new Size(70, 30);
        }
        /// <summary>
        /// Each property object is cloned, so the copy shares no property state with the original.
        /// Any new property must be added here as well, or the copy would share it.
        /// </summary>
        public override object Clone()
        {
            GButton o = (GButton)base.Clone();
            o.ButtonType = ButtonType.Clone() as GPropCombo;
            o.Expression = Expression.Clone() as GExpr;
            o.Format = Format.Clone() as GFont;
            o.ButtonContentStyle = ButtonContentStyle.Clone() as GButtonContentStyle;
            o.ButtonAction = ButtonAction.Clone() as GButtonAction;
            o.ButtonToggleButton = ButtonToggleButton.Clone() as GButtonToggleButton;
            o.ButtonMomentaryButton = ButtonMomentaryButton.Clone() as GButtonMomentaryButton;
            o.TextWrapping = TextWrapping.Clone() as GPropCombo;
            o.TextVerticalAlign = TextVerticalAlign.Clone() as GPropCombo;
            
            o.Esign = Esign.Clone() as GEsignConfig;
            o.CornerRadius = CornerRadius.Clone() as GCornerRadius;
            o.BorderThickness = BorderThickness.Clone() as GButtonThickness;
            o.PressedBorderThickness = PressedBorderThickness.Clone() as GButtonThickness;
            // A new SetTags container is filled with cloned items rather than reusing the original
            // list.
            o.SetTags = new GSetTags();
            o.SetTags.TagsAndValues = SetTags.CloneItems();
            o.Background = Background.Clone() as GPropBrush;
            o.Foreground = Foreground.Clone() as GPropBrush;
            o.BorderBrush = BorderBrush.Clone() as GPropBrush;
            o.MouseOverBrush = MouseOverBrush.Clone() as GPropBrush;
            o.PressedBrush = PressedBrush.Clone() as GPropBrush;
            o.NumberOfDecimals = NumberOfDecimals.Clone() as GNumberOfDecimals;
            return o;
        }

        public ButtonBase? GetPreviewObject()
        {
            // Returns null when the preview element is not a ButtonBase.
            return buttonElement as ButtonBase;
        }

        public override string getIndex()
        {
            return "button";
        }

        /// <summary>
        /// Uses short-circuit ||, so evaluation stops at the first property that reports an error.
        /// </summary>
        public override bool HasError => base.HasError || expression.HasError || buttonContentStyle.HasError
                    || buttonToggleButton.Tag.HasError
                    || background.HasError || foregroundBrush.HasError
                    || textVerticalAlign.HasError
                    ;
        public override bool Validate(ref List<MessageData> errors, string fileName = "", string filePath = "")
        {
            // Uses non-short-circuit &, so every validator runs and adds its messages to errors
            // even after one fails. The result is true only if all of them pass.
            return base.Validate(ref errors, fileName, filePath)
                        & expression.Validate(expression.Expression, ref errors, "Expression", this.Name.Text, fileName)
                        & buttonToggleButton.Tag.Validate(buttonToggleButton.Tag.Expression, ref errors, "Tag", this.Name.Text, fileName)
                        & background.Validate("", ref errors, "Background", this.Name.Text, fileName)
                        & foregroundBrush.Validate("", ref errors, "Foreground", this.Name.Text, fileName)
                        & borderBrush.Validate("", ref errors, "BorderBrush", this.Name.Text, fileName)
                        & mouseOverBrush.Validate("", ref errors, "MouseOverBrush", this.Name.Text, fileName)
                        & pressedBrush.Validate("", ref errors, "PressedBrush", this.Name.Text, fileName)
                        & borderThickness.Validate("", ref errors, "BorderThickness", this.Name.Text, fileName)
                        & pressedBorderThickness.Validate("", ref errors, "PressedBorderThickness", this.Name.Text, fileName)
                        & buttonAction.ToogleTag.Validate(buttonAction.ToogleTag.Expression, ref errors, "ToogleTag", this.Name.Text, fileName)
                        & textVerticalAlign.Validate("", ref errors, "Text Vertical Alignment", this.Name.Text, fileName)
                        ;
        }
        /// <summary>
        /// A button without an e-sign configuration reports no e-sign.
        /// </summary>
        public bool HasEsign()
        {
            if (esignConfig != null)
            {
                return esignConfig.HasEsign;
            }
            return false;
        }
        public override string GetAuditMessage()
        {
            // Without an e-sign configuration, the audit message is empty.
            if (esignConfig != null)
            {
                return esignConfig.GetMessage();
            }
            return "";
        }

        /// <summary>
        /// Hidden from property grids by Browsable(false). It is true only for a toggle button, and
        /// false when the toggle settings or their value object are null.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public bool ExpandProperty
        {
            get
            {
                if (ButtonToggleButton != null)
                {
                    if (ButtonToggleButton.ToggleButton != null)
                    {
                        return ButtonToggleButton.ToggleButton.Value;
                    }
                }
                return false;
            }
        }
    }
}
