/*
 * Builds CSS declaration text for a brush property and makes copies of the property object.
 * FormatScreenTag reshapes a tag name into "name#SUFFIX" form. GetHTML picks either the selected
 * brush or an indexed dynamic color. It then writes one of three kinds of text: image url, size,
 * position and repeat rules; a linear or radial gradient from the first two stops; or a plain
 * color. Clone builds a new GPropBrush and copies the brush, the expression objects, the display
 * flags, the dynamic colors and the dynamic fill settings into it.
 */
using Editors;
using Graphics.Objects.ItemObjects;
using Kernel.Helpers;
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using WPFHelpers.Collections;
using WPFHelpers.Controls;

namespace Graphics.Objects.Properties
{
    public partial class GPropBrush : AbstractPropertyContainer, ICloneable, IComparable, IGraphicProperty, ICommonProperty, ITooltip
    {
        #region Dynamic Fill
        /// <summary>
        /// Splits at the first "." or "[" and uppercases everything from there on. Example:
        /// "Tank1.level[2]" has its dot at 5 and bracket at 11, so it gives "Tank1#.LEVEL[2]". A
        /// tag with neither character, such as "Pump", gives "Pump#".
        /// </summary>
        public string FormatScreenTag(string screenTag)
        {
            string variable = "", hexa = "";
            int idxPunto = screenTag.IndexOf(".");
            int idxCorchete = screenTag.IndexOf("[");
            int idx = -1;
            // When both separators are present, the earlier one wins, so "a[1].b" splits at the
            // bracket.
            if ((idxPunto != -1) && (idxCorchete != -1))
                idx = Math.Min(idxPunto, idxCorchete);
            else if (idxPunto != -1)
                idx = idxPunto;
            else if (idxCorchete != -1)
                idx = idxCorchete;

            if (idx != -1)
            {
                variable = screenTag.Substring(0, idx);
                hexa = screenTag.Substring(idx);
            }
            else
            {
                variable = screenTag;
            }
            // The name part keeps its case. The "#" is written even when the suffix is empty.
            return variable + "#" + hexa.ToUpper();
        }
        #endregion

        [Browsable(false)]
        public bool IsTransparentBrush
        {
            get
            {
                // Only a solid color brush with alpha 0 counts as transparent. Gradient, image and
                // null brushes return false.
                return (SelectedBrush is SolidColorBrush sbr) && (sbr.Color.A == 0);
            }
        }

        public string GetHTML(string property, double width, double height, string webRelativePath,
            bool isBorder = false, int? index = null)
        {
            string tag = "";
            var brush = SelectedBrush;

            // A dynamic color replaces the selected brush only when the index is inside the list.
            // An out-of-range or null index falls back to SelectedBrush.
            if (index != null && DynamicColors != null)
            {
                if (DynamicColors.Count > index.Value)
                    brush = DynamicColors[index.Value].Color;
            }
            // For borders, any property name containing "border" is rewritten to border-image for
            // image brushes or to border-color for every other brush.
            if (isBorder)
            {
                if (brush is ImageBrush && property.Contains("border"))
                    property = "border-image";
                else if (!(brush is ImageBrush) && property.Contains("border"))
                    property = "border-color";
            }
            if (brush is ImageBrush)
            {
                // Border images use a fixed slice of 30 and no repeat, whatever the brush's
                // stretch or viewport.
                if (isBorder)
                    tag = String.Format("{0}:url('{1}Images/{2}'); border-image-slice:30; border-image-repeat:no-repeat", property, webRelativePath, UriToPicture);
                else
                {
                    // Position comes from the alignment enum names, such as
                    // "background-position:Center Center; ". It is dropped later if the brush
                    // tiles.
                    string posXY = property + "-position:" +
                        (brush as ImageBrush).AlignmentX.ToString() + " " +
                        (brush as ImageBrush).AlignmentY.ToString() + "; ";

                    string size = "";
                    if ((brush as ImageBrush).Stretch == Stretch.Uniform)
                    {
                        // Uniform fits the picture inside the box and keeps its aspect ratio. For
                        // a 200×100 image in a 300×300 box, 200*(300/100)=600 is not below 300, so
                        // height becomes 100*(300/200)=150, which gives 300×150. If the file is
                        // missing, the box size is used unchanged.
                        if (File.Exists(PathPicture))
                        {
                            var bmp = new BitmapImage(new Uri(PathPicture));
                            double w = bmp.Width;
                            double h = bmp.Height;
                            if (w * (height / h) < width)
                                width = w * (height / h);
                            else
                                height = h * (width / w);
                        }
                    }
                    else if ((brush as ImageBrush).Stretch == Stretch.UniformToFill)
                    {
                        // UniformToFill covers the box and keeps the aspect ratio. The same
                        // 200×100 image in a 300×300 box gives 600 > 300, so width becomes 600,
                        // which gives 600×300.
                        if (File.Exists(PathPicture))
                        {
                            var bmp = new BitmapImage(new Uri(PathPicture));
                            double w = bmp.Width;
                            double h = bmp.Height;
                            if (w * (height / h) > width)
                                width = w * (height / h);
                            else
                                height = h * (width / w);
                        }
                    }

                    string repeat = "no-repeat";
                    bool repeatX = false, repeatY = false;
                    // A viewport width other than 1 is treated as a tile fraction. With width 400
                    // and viewport width 0.25, the tile is 100px wide and repeats along x.
                    if ((brush as ImageBrush).Viewport.Width != 1)
                    {
                        width = width * (brush as ImageBrush).Viewport.Width;
                        posXY = "";
                        repeatX = true;
                    }
                    if ((brush as ImageBrush).Viewport.Height != 1)
                    {
                        height = height * (brush as ImageBrush).Viewport.Height;
                        posXY = "";
                        repeatY = true;
                    }
                    // Tiling on both axes gives "repeat", one axis gives "repeat-x" or "repeat-y",
                    // and no tiling keeps "no-repeat".
                    if (repeatX && repeatY)
                        repeat = "repeat";
                    else if (repeatX)
                        repeat = "repeat-x";
                    else if (repeatY)
                        repeat = "repeat-y";

                    // A size is written only for Fill, Uniform and UniformToFill, so Stretch.None
                    // leaves the picture at its natural size. Commas are swapped for dots because
                    // ToString follows the current culture and may produce "12,5".
                    if ((brush as ImageBrush).Stretch == Stretch.Fill ||
                        (brush as ImageBrush).Stretch == Stretch.Uniform ||
                        (brush as ImageBrush).Stretch == Stretch.UniformToFill)
                        size = property + "-size:" +
                            Math.Round(width, 2).ToString().Replace(",", ".") + "px " +
                            Math.Round(height, 2).ToString().Replace(",", ".") + "px; ";
                    if (!isBorder)
                        tag = String.Format("{0}:url('{1}Images/{2}'); {3}{4}background-repeat:{5}",
                            property, webRelativePath, UriToPicture, size,
                            posXY, repeat);
                    else
                        tag = String.Format("{0}:url('{1}Images/{2}'); border-image-slice:30; border-image-repeat:no-repeat",
                            property, webRelativePath, UriToPicture);
                }
            }
            else if (brush is GradientBrush)
            {
                // Only the first two gradient stops are exported. A gradient with fewer than two
                // stops throws when index 1 is read.
                Color c1 = brush is LinearGradientBrush ? (brush as LinearGradientBrush).GradientStops[0].Color :
                    (brush as RadialGradientBrush).GradientStops[0].Color;

                // The constant is 1/255, which maps the alpha byte to the CSS range 0–1. Alpha 128
                // gives 0.50196, rounded to 0.502.
                double opac1 = 0.00392156862745098 * c1.A;
                opac1 = Math.Round(opac1, 4);
                string str1 = "rgba(" + c1.R.ToString() + ", " + c1.G.ToString() + ", " + c1.B.ToString() + ", " + opac1.ToString().Replace(",", ".") + ")";
                Color c2 = brush is LinearGradientBrush ? (brush as LinearGradientBrush).GradientStops[1].Color :
                    (brush as RadialGradientBrush).GradientStops[1].Color;
                double opac2 = 0.00392156862745098 * c2.A;
                opac2 = Math.Round(opac2, 4);
                string str2 = "rgba(" + c2.R.ToString() + ", " + c2.G.ToString() + ", " + c2.B.ToString() + ", " + opac2.ToString().Replace(",", ".") + ")";
                if (brush is LinearGradientBrush)
                {
                    string type = "to right";
                    // The direction defaults to "to right". It becomes "to bottom" only when
                    // EndPoint.X truncates to 0 and EndPoint.Y is exactly 1, so (0,1) gives "to
                    // bottom" and (1,1) gives "to right". StartPoint is not consulted.
                    if ((int)(brush as LinearGradientBrush).EndPoint.X == 0)
                    {
                        if ((brush as LinearGradientBrush).EndPoint.Y == 1)
                            type = "to bottom";
                    }
                    tag = String.Format("{0}:linear-gradient({1}, {2}, {3})", property, type, str1, str2);
                }
                else
                {
                    // Center, origin and radii of the radial brush are not carried into the CSS.
                    tag = String.Format("{0}:radial-gradient({1}, {2})", property, str1, str2);
                }
            }
            else
            {
                // Solid and null brushes land here. Only the exact name "background" becomes
                // "background-color"; other names are kept. The color text comes from
                // GetSelectedColorHexaWithOpacity, which is passed the same index.
                if (property == "background")
                    property += "-color";
                tag = String.Format("{0}:{1}", property, GetSelectedColorHexaWithOpacity(null, null, index));
            }
            return tag;
        }

        public object Clone()
        {
            GPropBrush newPropBrush = new GPropBrush();
            // With no selected brush, the copy keeps whatever brush its constructor set.
            if (this.SelectedBrush != null)
            {
                ImageBrush oldIB = this.SelectedBrush as ImageBrush;
                if (oldIB == null)
                {
                    newPropBrush.SelectedBrush = this.SelectedBrush.Clone();
                }
                else
                {
                    var oldBmp = oldIB.ImageSource as BitmapImage;
                    // A BitmapImage with no UriSource is not cloned. Instead, the copy gets a new
                    // ImageBrush that shows the placeholder image packed in the Graphics assembly.
                    if (oldBmp != null && oldBmp.UriSource == null)
                    {
                        newPropBrush.SelectedBrush = new ImageBrush();
                        var newBmp = new BitmapImage();
                        newBmp.BeginInit();
                        newBmp.UriSource = WPFHelpers.Res.GetBmpPackedImageUri("/Objects/Properties/BrushControl/DefaultImages/NoImageSelected-en_US.png", "Graphics");
                        newBmp.EndInit();
                        (newPropBrush.SelectedBrush as ImageBrush).ImageSource = newBmp;
                    }
                    else
                    {
                        newPropBrush.SelectedBrush = this.SelectedBrush.Clone();
                    }

                    // Layout settings are copied by hand so the placeholder brush keeps the
                    // source's alignment, stretch, tiling and viewport.
                    var newIB = newPropBrush.SelectedBrush as ImageBrush;
                    if (newIB != null)
                    {
                        newIB.AlignmentX = oldIB.AlignmentX;
                        newIB.AlignmentY = oldIB.AlignmentY;
                        newIB.Stretch = oldIB.Stretch;
                        newIB.TileMode = oldIB.TileMode;
                        newIB.Viewport = oldIB.Viewport;
                    }
                }
            }

            newPropBrush.UriToPicture = this.UriToPicture;
            // Both expression objects are cloned, so the source must have non-null Expression and
            // ExprMTVItem or a NullReferenceException is thrown.
            newPropBrush.Expression = this.Expression.Clone() as GExpr;
            newPropBrush.ExprMTVItem = this.ExprMTVItem.Clone() as GItemExpr;

            newPropBrush.ShowGradient = this.ShowGradient;
            newPropBrush.ShowImage = this.ShowImage;
            newPropBrush.OpacityVisibility = this.OpacityVisibility;

            newPropBrush.ShowDynamic = this.ShowDynamic;
            newPropBrush.ShowDynamicFill = this.ShowDynamicFill;
            newPropBrush.ShowAngularFill = this.ShowAngularFill;

            // These dynamic flags are copied through their backing fields rather than through
            // their properties.
            newPropBrush._isDynamic = this._isDynamic;
            newPropBrush._isFillDynamic = this._isFillDynamic;

            // A null DynamicColors list on the source is replaced with an empty collection before
            // the copy's SetCollection is called, so cloning can change the source.
            if (this.DynamicColors == null)
                this.DynamicColors = new PHIObservableCollectionWpf<DynamicColorColumns>();
            newPropBrush.DynamicColors.SetCollection(this.DynamicColors);

            newPropBrush.DynamicFillBackground = this.dynamicFillBackground;
            newPropBrush.DynamicFillTag = this.dynamicFillTag;
            // An unset use-tag-limits value is stored as true in the copy: null gives true, and
            // false stays false.
            newPropBrush.DynamicFillUseTagLimits = !this.dynamicFillUseTagLimits.HasValue || this.dynamicFillUseTagLimits.Value;
            newPropBrush.DynamicFillMinValue = this.DynamicFillMinValue;
            newPropBrush.DynamicFillMaxValue = this.DynamicFillMaxValue;
            newPropBrush.DynamicFill = this.dynamicFillColor;
            newPropBrush.DynamicFillOrientation = this.dynamicFillOrientation;
            newPropBrush.DynamicFillFlip = this.dynamicFillFlip;

            newPropBrush.HasDynDlgGrad = this.HasDynDlgGrad;
            newPropBrush.HasDynDlgImage = this.HasDynDlgImage;
            newPropBrush.TooltipPG = this.TooltipPG;
            return newPropBrush;
        }
    }
}
