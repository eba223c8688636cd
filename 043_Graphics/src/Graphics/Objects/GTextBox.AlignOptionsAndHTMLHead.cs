/*
 * Prepares GTextBox's property objects and builds the HTML it exports. After deserialization,
 * InitializeControls creates any property object that came back null, giving it a default, and
 * refills the alignment combo lists. GetStyle turns location, size, font, brushes, alignment and
 * wrapping into an inline style attribute. HTMLHeadCode and HTMLHeadScript add to the base page
 * head: shared CSS rules, and a script line that records the element's starting value.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using Graphics.Objects.Properties;
using ConfigSuite;
using ConfigSuite.AttributeHelper;

namespace Graphics.Objects
{
    public partial class GTextBox : AbstractGObjectWithActionRotatable, Properties.INumberOfDecimals, Kernel.Tag.IEventHandler, IScriptSetText
    {
        /// <summary>
        /// The list order fixes which index means which alignment. GetStyle puts the selected
        /// string straight into CSS text-align.
        /// </summary>
        private void InitTextAlignOptions()
        {
            // TICS #+7| Se crea una nueva lista con los valores del combo
            List<string> list = new List<string> {
                ConfigSuite.Internationalization.StringTable.TextAlignLeft,
                ConfigSuite.Internationalization.StringTable.TextAlignCenter,
                ConfigSuite.Internationalization.StringTable.TextAlignRight,
                ConfigSuite.Internationalization.StringTable.TextAlignJustify };
            // TICS #-7
            this.textAlign.Options = list;
        }
        /// <summary>
        /// Index 1 is center, which InitializeControls uses as the default for a new vertical-align
        /// combo.
        /// </summary>
        private void InitVerticalAlignOptions()
        {
            List<string> list = new List<string> { ConfigSuite.Internationalization.StringTable.TextAlignTop, ConfigSuite.Internationalization.StringTable.TextAlignCenter, ConfigSuite.Internationalization.StringTable.TextAlignBottom };
            this.textVerticalAlign.Options = list;
        }

        public override string getIndex()
        {
            return "textbox";
        }


        /// <summary>
        /// Runs once deserialization finishes. Fields absent from the serialized data arrive null
        /// and get defaults here, so later code can dereference them.
        /// </summary>
        [OnDeserialized]
        private void InitializeControls(StreamingContext c)
        {
            // Expression settings, alignment, wrapping and corner radius are set up only when an
            // expression object exists.
            if (expression != null)
            {
                expression.IsEnabled = true;
                expression.PropertyName = "Text";
                expression.AcceptDoubleTagIdentifier = true;
                expression.AcceptStringConstants = true;
                expression.AcceptNumericConstants = false;

                if (this.textAlign == null)
                    this.textAlign = new GPropCombo();
                // The options are reassigned even for an existing combo, so they show the current
                // localized strings.
                InitTextAlignOptions();

                // A new combo starts on center (index 1). An existing combo keeps its selection
                // and only gets its options refreshed.
                if (this.textVerticalAlign == null)
                {
                    this.textVerticalAlign = new GPropCombo();
                    InitVerticalAlignOptions();
                    this.textVerticalAlign.SelectedIndex = 1;
                }
                else
                {
                    InitVerticalAlignOptions();
                }

                if (this.textWrapping == null)
                    this.textWrapping = new GPropCombo();
                // Gives the options a non-null list before PopulateTextWrappingOptions runs.
                if (this.textWrapping.Options == null)
                    this.textWrapping.Options = new List<string>();
                PopulateTextWrappingOptions();

                if (this.cornerRadius == null)
                    this.cornerRadius = new GCornerRadius();
            }

            if (this.decimalsSetting == null)
            {
                this.decimalsSetting = new GNumberOfDecimals();
                this.decimalsSetting.UseDefault = true;
            }

            if (valueLimits == null)
                valueLimits = new GValueLimits();

            if (this.limitStatus == null)
                this.limitStatus = new GPropBool();

            if (this.passwordFlag == null)
                this.passwordFlag = new GPropBool();

            // A new foreground copies the editor control's Foreground, or falls back to black. An
            // existing ImageBrush is replaced by black. In every case ShowImage is collapsed, so
            // the foreground cannot be set to an image.
            if (foregroundBrush == null)
            {
                foregroundBrush = new GPropBrush();
                if (this.editor != null)
                {
                    this.foregroundBrush.SelectedBrush = ((Control)this.editor).Foreground;
                }
                else
                {
                    this.foregroundBrush.SelectedBrush = Brushes.Black;
                }
            }
            else if (foregroundBrush.SelectedBrush is ImageBrush)
            {
                foregroundBrush.SelectedBrush = Brushes.Black;
            }
            foregroundBrush.ShowImage = Visibility.Collapsed;

            // Same pattern as the foreground: the editor's Background if there is an editor,
            // otherwise white.
            if (backgroundBrush == null)
            {
                backgroundBrush = new GPropBrush();
                if (this.editor != null)
                {
                    this.backgroundBrush.SelectedBrush = ((Control)this.editor).Background;
                }
                else
                {
                    this.backgroundBrush.SelectedBrush = Brushes.White;
                }
            }

            // Same again for the border, with gray as the fallback.
            if (borderBrush == null)
            {
                borderBrush = new GPropBrush();
                if (this.editor != null)
                {
                    this.borderBrush.SelectedBrush = ((Control)this.editor).BorderBrush;
                }
                else
                {
                    this.borderBrush.SelectedBrush = Brushes.Gray;
                }
            }

            if (this.selectAllText == null)
            {
                this.selectAllText = new GPropBool();
            }

            if (esignConfig == null)
            {
                esignConfig = new GEsignConfig();
                esignConfig.HasEsign = false;
            }

            // Value limits are disabled whenever the password flag is set. passwordFlag is
            // non-null by this point, because it is created above when missing.
            valueLimits.IsPropEnabled = !this.passwordFlag.Value;
        }

        /// <summary>
        /// Component is read only for its getter's effect, before the framework element is fetched.
        /// Returns null if that element is not a TextBox.
        /// </summary>
        public TextBox GetPreviewObject()
        {
            _ = this.Component;
            return this.GetFrameworkElement() as TextBox;
        }

        /// <summary>
        /// True when the expression starts with '@' or '#'.
        /// </summary>
        [System.ComponentModel.Browsable( false )]
        public bool NeedCheckDecimals
        {
            // TICS #+7| Se realiza la comprobación de que el texto empieza por los dos posibles delimitadores automáticamente
            get { return this.Expression.Expr.StartsWith( '@' ) || this.Expression.Expr.StartsWith( '#' ); }
            // TICS #-7
        }


        public override string GetStyle
        {
            get
            {
                string result = "";

                // Location is rounded to whole pixels, and a null value counts as 0; for example,
                // a top of 12.6 gives 13.
                double temp = Location.Top.Value ?? 0;
                double temp2 = Math.Round(temp);
                int topmod = int.Parse(temp2.ToString());
                temp = Location.Left.Value ?? 0;
                temp2 = Math.Round(temp);
                int leftmod = int.Parse(temp2.ToString());

                // Width is truncated to an int, then reduced by 4 unless wrapping index 1 is
                // selected. For example, 100.7 with index 0 gives 96.
                string width = ((int)Size.Width.Value.Value - (TextWrapping.SelectedIndex != 1 ? 4 : 0)).ToString().Replace(',', '.');
                string height;
                string background;
                // In kiosk mode with wrapping index 1, height is the rounded font size plus 6 (14
                // gives 20). Otherwise it is the rounded height minus 4. The background CSS is
                // renamed from background-color to background.
                if (ConfigSuite.ProjectSettings.ProjectSettingsHandler.KioskMode)
                {
                    decimal kioskHeight = TextWrapping.SelectedIndex == 1
                        ? Math.Round((decimal)Format.Size) + 6
                        : Math.Round((decimal)Size.Height.Value.Value) - 4;
                    // Replacing ',' with '.' keeps the CSS numbers valid when the current culture
                    // uses a comma as the decimal separator.
                    height = kioskHeight.ToString().Replace(',', '.');
                    background = Background.GetHTML("background", Size._Width, Size._Height, ParentDocument?.WebRelativePath, false).Replace("background-color", "background");
                }
                else
                {
                    height = (Math.Round((decimal)Size.Height.Value.Value) - 4).ToString().Replace(',', '.');
                    background = Background.GetHTML("background", Size._Width, Size._Height, ParentDocument?.WebRelativePath, false);
                }

                // If wrapping index is not 1, overflow is hidden and resizing is disabled. With
                // index 1, bottom padding is height minus font size minus 8 (40 - 14 - 8 = 18px).
                // Index 2 adds word-wrap normal. A null CornerRadius gives 0.
                result = string.Format("style=\"text-indent:2px; position:absolute; left:{0}px; top:{1}px; width:{2}px; height:{3}px; Color:{4}; {5}; font-size:{6}px; font-family:'{7}', sans; text-align:{8}; font-weight:{9}; font-style:{10}; z-index:{11}; border-radius:{12}px; border-color:{13}; outline:none;{14}{15}\"",
                        leftmod, topmod, width, height, Foreground.GetSelectedColorHexaWithOpacity(), background, Format.Size, Format.Family, TextAlign.SelectedValue,
                        Format.Bold == true ? "bold" : "normal", Format.Italic == true ? "italic" : "normal", ZIndex, (CornerRadius == null ? 0 : CornerRadius.CornerRadius), BorderBrush.GetSelectedColorHexaWithOpacity(), (TextWrapping.SelectedIndex != 1 ? " overflow:hidden; resize:none;" : " padding:0px 0px " + (Size._Height - Format.Size - 8).ToString().Replace(',', '.') + "px 0px;"),
                        TextWrapping.SelectedIndex == 0 ? "" : TextWrapping.SelectedIndex == 2 ? " word-wrap: normal;" : "");

                return result;
            }
        }

        public override string HTMLHeadCode
        {
            get
            {
                // Adds a gray 1px border to input elements and forces 1px padding on textareas.
                return base.HTMLHeadCode + "\n\t\t<style type='text/css'> input { border:1px solid gray; } </style>" + "\n\t\t<style type='text/css'> textarea { padding: 1px !important; } </style>\n";
            }
        }

        public override string HTMLHeadScript
        {
            get
            {
                string result = base.HTMLHeadScript;
                // Looks up the element whose id equals Name.Text and stores its current value as
                // previousValue on the script object of the same name.
                result += "\n\t\t\t\t" + Name.Text + ".previousValue = document.getElementById('" + Name.Text + "').value;";
                return result;
            }
        }
    }
}
