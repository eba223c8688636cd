/*
 * Builds an inline CSS style attribute that places this symbol on a page and restores its state
 * after deserialization. GetStyle maps the stretch combo selection to an object-fit value and
 * picks an object-position, for the "none" mode by comparing the object's size with the Width and
 * Height read from the symbol's file. After deserialization, brush flags are reset and missing
 * brushes get defaults. Gradient and image dynamic colors are then turned into solid ones, the
 * config is created if absent, and the color mode, flip and stretch combos are either repopulated
 * or initialized.
 */
using System;
using System.Globalization;
using Kernel.Helpers;
using System.IO;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Media;
using System.Xml.Linq;
using Graphics.Objects.Properties;

namespace Graphics.Objects
{
    public partial class GSymbol : AbstractGObjectWithActionRotatable
    {
        #region abstract/virtual

        public override string GetStyle
        {
            get
            {
                // Index 1 maps to contain, 2 to none and 3 to cover; index 0 or any other index
                // leaves the default fill.
                var style = "fill";
                string position;

                if (stretchSymbolCombo.SelectedIndex == 1)
                {
                    style = "contain";
                }
                else if (stretchSymbolCombo.SelectedIndex == 2)
                {
                    style = "none";
                }
                else if (stretchSymbolCombo.SelectedIndex == 3)
                {
                    style = "cover";
                }

                // Cover always centers the image, so the symbol file is not read in that case.
                if (style == "cover")
                {
                    position = "50% 50%";
                }
                else
                {
                    // Width and height stay 0 if the file is missing or lacks the attribute, and
                    // TryParse also writes 0 when parsing fails.
                    var width = 0.0;
                    var height = 0.0;
                    // The path is the library path, the selected category, a backslash and only
                    // the file name part of the selected symbol path.
                    var symbolLocation = string.Concat(
                        Paths.SymbolLibraryPath,
                        this.Config.SelectedSymbolCategory,
                        @"\",
                        Path.GetFileName(this.Config.SelectedSymbolPath)
                    );

                    if (File.Exists(symbolLocation))
                    {
                        if (XDocument.Load(symbolLocation).Root.Attribute("Width") != null)
                        {
                            // The invariant culture makes "12.5" parse as 12.5 whatever the
                            // current locale is.
                            double.TryParse(XDocument.Load(symbolLocation)
                                    .Root.Attribute("Width")
                                    .Value,
                                NumberStyles.Float,
                                CultureInfo.InvariantCulture,
                                out width);
                        }
                    }

                    if (File.Exists(symbolLocation))
                    {
                        if (XDocument.Load(symbolLocation).Root.Attribute("Height") != null)
                        {
                            double.TryParse(XDocument.Load(symbolLocation)
                                    .Root.Attribute("Height")
                                    .Value,
                                NumberStyles.Float,
                                CultureInfo.InvariantCulture,
                                out height);
                        }
                    }

                    // Fill and contain keep this default, and so does none when no branch below
                    // matches.
                    position = "0px 0";
                    // Example for a 100x50 symbol: an object 60 wide and 80 high gives "0 50%",
                    // and one 120 wide and 40 high gives "50% 0". If both sides are at least as
                    // large the result is "50% 50%", and if both are smaller it stays "0px 0".
                    if (style == "none")
                    {
                        if (Size._Height > height && Size._Width < width)
                        {
                            position = "0 50%";
                        }
                        else if (Size._Height < height && Size._Width > width)
                        {
                            position = "50% 0";
                        }
                        else if (Size._Height >= height && Size._Width >= width)
                        {
                            position = "50% 50%";
                        }
                    }
                }

                // Values are rounded to whole pixels, and any comma from current-culture
                // formatting is replaced by a dot. Math.Round rounds halves to even, so 12.5 gives
                // 12 and 13.5 gives 14.
                return string.Format(
                    "style=\"" +
                    $"object-fit:{@style}; object-position:{position}; " +
                    $"position:absolute; top:{Math.Round(Location.Top.Value.Value).ToString().Replace(',', '.')}px;" +
                    $" left:{(Math.Round(Location.Left.Value.Value)).ToString().Replace(',', '.')}px; " +
                    $"width:{Math.Round(Size.Width.Value.Value).ToString().Replace(',', '.')}px; " +
                    $"height:{Math.Round(Size.Height.Value.Value).ToString().Replace(',', '.')}px; " +
                    $"z-index:{this.ZIndex}; \"");
            }
        }

        #endregion

        /// <summary>
        /// Runs once the serializer has filled the fields, so it can repair values that were not
        /// saved or that cannot be used as they are.
        /// </summary>
        [OnDeserialized]
        private void RestoreAfterDeserialization(StreamingContext c)
        {
            // Clears the dynamic image and gradient flags on brushes that were restored.
            if (this.fillBrush != null)
            {
                this.fillBrush.HasDynDlgImage = false;
                this.fillBrush.HasDynDlgGrad = false;
            }

            if (this.backgroundBrush != null)
            {
                this.backgroundBrush.HasDynDlgImage = false;
                this.backgroundBrush.HasDynDlgGrad = false;
            }

            // An existing combo only has its options repopulated, while a missing one is
            // initialized.
            if (this.colorModeCombo != null)
            {
                PopulateColorModeOptions();
            }
            else
            {
                InitializeColorMode();
            }

            if (this.flipCombo != null)
            {
                PopulateFlipOptions();
            }
            else
            {
                InitializeFlip();
            }

            // A missing fill brush becomes solid black with the image and gradient options hidden,
            // and the background brush below defaults to transparent.
            if (this.fillBrush == null)
            {
                this.fillBrush = new GPropBrush();
                this.fillBrush.SelectedBrush = Brushes.Black;
                this.fillBrush.ShowImage = Visibility.Collapsed;
                this.fillBrush.ShowGradient = Visibility.Collapsed;
            }

            // Dynamic colors that hold gradient or image brushes are replaced with a new
            // SolidColorBrush, so only solid brushes remain.
            if (this.fillBrush.DynamicColors.Count > 0)
            {
                foreach (var dynamicColor in this.fillBrush.DynamicColors)
                {
                    if (dynamicColor.Color is LinearGradientBrush || dynamicColor.Color is ImageBrush ||
                        dynamicColor.Color is RadialGradientBrush)
                    {
                        dynamicColor.Color = new SolidColorBrush();
                    }
                }
            }

            if (this.backgroundBrush == null)
            {
                this.backgroundBrush = new GPropBrush();
                this.backgroundBrush.SelectedBrush = Brushes.Transparent;
                this.backgroundBrush.ShowImage = Visibility.Collapsed;
                this.backgroundBrush.ShowGradient = Visibility.Collapsed;
            }

            if (this.backgroundBrush.DynamicColors.Count > 0)
            {
                foreach (var dynamicColor in this.backgroundBrush.DynamicColors)
                {
                    if (dynamicColor.Color is LinearGradientBrush || dynamicColor.Color is ImageBrush ||
                        dynamicColor.Color is RadialGradientBrush)
                    {
                        dynamicColor.Color = new SolidColorBrush();
                    }
                }
            }

            // The config must exist before UpdateInvalidCharacterName is called on it.
            this.symbolConfig ??= new GSymbolConfig();

            symbolConfig.UpdateInvalidCharacterName();

            // GetStyle reads the stretch combo's selected index, so it has to be usable after this
            // step.
            if (this.stretchSymbolCombo != null)
            {
                PopulateStretchOptions();
            }
            else
            {
                InitializeStretchSymbol();
            }
        }
    }
}
