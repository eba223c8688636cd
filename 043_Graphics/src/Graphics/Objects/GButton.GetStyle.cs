using System.Collections.Generic;
using System.Windows;
using System;
using System.Drawing;
using System.Windows.Media;
using ConfigSuite;
using ConfigSuite.Internationalization;
using System.Globalization;
using Graphics.Objects.Properties;
using static Graphics.Objects.Properties.GPropCombo;
using Kernel;

namespace Graphics.Objects
{
    // Bouton à positionnement libre dans la page qui reproduit le comportement d'un WPF Button
    public partial class GButton : AbstractGObjectWithActionRotatable, Properties.INumberOfDecimals, Kernel.Tag.IEventHandler, Kernel.Helpers.IExpandProperty, Properties.IScriptSetText
    {
        #region Properties

        /// <summary>
        /// Builds the inline style attribute for the exported page. Pixel values are truncated or
        /// rounded to whole numbers, and only the padding-top value is formatted with the invariant
        /// culture, so a decimal comma cannot appear there.
        /// </summary>
        public override string GetStyle
        {
            get
            {
                string verticalAlignment;
                // Content style indexes 3 and 5 align the content to the top, and every other
                // index aligns it to the middle.
                switch (buttonContentStyle.ContentStyle.SelectedIndex)
                {
                    case 3:
                    case 5:
                        verticalAlignment = "top";
                        break;
                    default:
                        verticalAlignment = "middle";
                        break;
                }

                string textAlignment;
                // Indexes 2 and 4 align the text left. The leading space in the left value only
                // affects spacing inside the attribute.
                switch (buttonContentStyle.ContentStyle.SelectedIndex)
                {
                    case 2:
                    case 4:
                        textAlignment = " text-align:left;";
                        break;
                    default:
                        textAlignment = "text-align:center;";
                        break;
                }

                // The wrap setting is concatenated into the format string, so only placeholders
                // {0} to {20} are filled from the argument list. Borders follow the CSS order top,
                // right, bottom, left. The extra top padding applies only to a toggle button with
                // content style 0. For example, a height of 40 and a font size of 16 give 40/2 -
                // 12 = 8px.
                return string.Format("style=\"display: flex; justify-content: center; overflow:hidden; text-overflow:ellipsis; white-space:" + (textWrapping.SelectedValue == StringTable.TextWrappingNoWrap ? "nowrap" : "normal") + "; position:absolute; outline:none; left:{0}px; top:{1}px; width:{2}px; height:{3}px; Color:{4}; {5}; font-size:{6}px; font-family:'{7}', sans; font-weight:{8}; font-style:{9}; vertical-align:{10}; z-index:{11};{12}{13} box-sizing: border-box; border-radius:{14}px; border-style:solid; border-width:{15}px {16}px {17}px {18}px; {19}{20}\"",
                    (int)Location.Left.Value, (int)Location.Top.Value, (int)Math.Round(Size._Width), (int)Math.Round(Size._Height), Foreground.GetSelectedColorHexaWithOpacity(),
                    Background.GetHTML("background", Size._Width, Size._Height, ParentDocument?.WebRelativePath, false), Format.Size, Format.Family, Format.Bold.GetValueOrDefault()?"bold":"normal", Format.Italic.GetValueOrDefault() ? "italic" : "normal",
                    verticalAlignment, ZIndex, "padding: 1px !important;", textAlignment,
                    (int)CornerRadius.CornerRadius, (int)BorderThickness.Top2, (int)BorderThickness._Right, (int)BorderThickness._Bottom, (int)BorderThickness._Left, BorderBrush.GetHTML("border-image", 0, 0, ParentDocument?.WebRelativePath, true),
                    ButtonToggleButton.ToggleButton.Value && buttonContentStyle.ContentStyle.SelectedIndex == 0 ? " padding-top:" + (Size._Height / 2 - Format.Size * .75).ToString(CultureInfo.InvariantCulture) + "px;" : "");
            }
        }
        #endregion
    }
}
