/*
 * Turns a brush into CSS text for web output. The brush is the one passed in, the selected brush,
 * or a dynamic color picked by index. Solid colors become rgba(), two-stop gradients become
 * linear-gradient or radial-gradient, and image brushes become a url() plus background rules after
 * the image file is copied into the web Images folder. A foreground variant writes
 * -webkit-gradient text with a mask-image that carries the stop opacities. The rest holds
 * visibility and dialog flags that call SetChanged on a real change, an InUndoRedo override that
 * passes the flag to the dynamic color columns, and the default constructor.
 */
using Editors;
using Kernel.Helpers;
using Microsoft.CodeAnalysis;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using WPFHelpers.Collections;
using WPFHelpers.Controls;

namespace Graphics.Objects.Properties
{
    /// <summary>
    /// Property for a Brush.
    /// </summary>
    public partial class GPropBrush : AbstractPropertyContainer, ICloneable, IComparable, IGraphicProperty, ICommonProperty, ITooltip
    {

        #region Dynamic

        /// <summary>
        /// A null brush means SelectedBrush is used. An index within DynamicColors replaces the
        /// brush, even one passed in explicitly. Solid, gradient and image brushes get their own
        /// CSS. Anything else, including a null SelectedBrush, falls through to the fallback at the
        /// end.
        /// </summary>
        public string GetSelectedColorHexaWithOpacity(Brush brush = null, string path = null, int? index = null)
        {
            if (brush is null)
                brush = SelectedBrush;
            if (index != null && DynamicColors != null && DynamicColors.Count > index)
            {
                brush = DynamicColors[(int)index].Color;
            }
            if (brush != null && brush is SolidColorBrush)
            {
                // Alpha is scaled to 0..1 and rounded to four places, so A=128 gives 0.50196… and
                // then 0.502.
                double opactity = 1 / 255.0 * (brush as SolidColorBrush).Color.A;
                opactity = Math.Round(opactity, 4);

                // The Replace turns a comma decimal separator from a culture-specific ToString
                // into the dot CSS expects, for example "rgba(255, 0, 0, 0.502)".
                return "rgba(" + (brush as SolidColorBrush).Color.R.ToString() + ", " + (brush as SolidColorBrush).Color.G.ToString() + ", " + (brush as SolidColorBrush).Color.B.ToString() + ", " + opactity.ToString().Replace(",", ".") + ")";
            }
            else if (brush != null && brush is GradientBrush)
            {
                // Only the first two gradient stops are read, so the brush must have at least two.
                // Any stops after them are ignored.
                var color1 = brush is LinearGradientBrush ? (brush as LinearGradientBrush).GradientStops[0].Color : (brush as RadialGradientBrush).GradientStops[0].Color;
                double opactity1 = 1 / 255.0 * color1.A;
                opactity1 = Math.Round(opactity1, 4);
                var fmt = "rgba(" + color1.R.ToString() + ", " + color1.G.ToString() + ", " + color1.B.ToString() + ", " + opactity1.ToString().Replace(",", ".") + ")";
                var color2 = brush is LinearGradientBrush ? (brush as LinearGradientBrush).GradientStops[1].Color : (brush as RadialGradientBrush).GradientStops[1].Color;
                double opactity2 = 1 / 255.0 * color2.A;
                opactity2 = Math.Round(opactity2, 4);
                var l_lvl = "rgba(" + color2.R.ToString() + ", " + color2.G.ToString() + ", " + color2.B.ToString() + ", " + opactity2.ToString().Replace(",", ".") + ")";
                if (brush is LinearGradientBrush)
                {
                    // The direction stays "to right" unless EndPoint.X truncates to 0 and
                    // EndPoint.Y is exactly 1. For example, EndPoint (0.5, 1) gives (int)0.5 = 0,
                    // so the result is "to bottom". StartPoint is not looked at.
                    var defaultLinearStartPoint = "to right";

                    if ((int)(brush as LinearGradientBrush).EndPoint.X == 0)
                    {
                        if ((brush as LinearGradientBrush).EndPoint.Y == 1)
                        {
                            defaultLinearStartPoint = "to bottom";
                        }
                    }

                    return string.Format("linear-gradient({0}, {1}, {2})", defaultLinearStartPoint, fmt, l_lvl);
                }

                // Radial output has no shape or position, only the two stop colors in order.
                return string.Format("radial-gradient({0}, {1})", fmt, l_lvl);

            }
            else if (brush != null && brush is ImageBrush)
            {
                var PathImageSource = (brush as ImageBrush).ImageSource.ToString().Replace("file:///", "");
                // Fallbacks for a missing file come in order. The path argument is tried first,
                // then PathPicture if the source still points nowhere. Either one replaces the
                // brush's ImageSource in place.
                if (path != null && !File.Exists(PathImageSource) && PathImageSource != path && File.Exists(path))
                {
                    (brush as ImageBrush).ImageSource = new BitmapImage(new Uri(path));
                }
                if (File.Exists((brush as ImageBrush).ImageSource.ToString().Replace("file:///", "")) == false && string.IsNullOrEmpty(PathPicture) == false && File.Exists(PathPicture))
                {
                    (brush as ImageBrush).ImageSource = new BitmapImage(new Uri(PathPicture));
                }

                // The path is read again because either fallback may have swapped the image
                // source.
                PathImageSource = (brush as ImageBrush).ImageSource.ToString().Replace("file:///", "");

                if (File.Exists(PathImageSource))
                {
                    // Images are collected under DefaultWebFolder\Images, and the folder is
                    // created when needed. An existing file with the same name is not overwritten,
                    // so two images that share a file name but come from different folders both
                    // end up with the first copy.
                    if (!Directory.Exists(ConfigSuite.ProjectSettings.ProjectSettingsHandler.DefaultWebFolder + "\\Images"))
                    {
                        Directory.CreateDirectory(ConfigSuite.ProjectSettings.ProjectSettingsHandler.DefaultWebFolder + "\\Images");
                    }

                    if (!File.Exists(ConfigSuite.ProjectSettings.ProjectSettingsHandler.DefaultWebFolder + "\\Images\\" + Path.GetFileName(PathImageSource)))
                    { File.Copy(PathImageSource, ConfigSuite.ProjectSettings.ProjectSettingsHandler.DefaultWebFolder + "\\Images\\" + Path.GetFileName(PathImageSource)); }

                    // Viewport size becomes percentages: a 0.5 × 0.25 viewport gives
                    // "background-size: 50% 25%". A background-size added later by a Stretch rule
                    // comes later in the text, so in CSS order it overrides this one.
                    var FinalIMg = "url('Images/" + Path.GetFileName(PathImageSource) + "'); background-size: " + Math.Round((brush as ImageBrush).Viewport.Size.Width * 100, 0).ToString() + "% " + Math.Round((brush as ImageBrush).Viewport.Size.Height * 100, 0).ToString() + "%";

                    // Only TileMode.None turns repetition off. Every other tile mode keeps the CSS
                    // default, which repeats.
                    if ((brush as ImageBrush).TileMode == TileMode.None)
                        FinalIMg += "; background-repeat: no-repeat";
                    if ((brush as ImageBrush).Stretch == Stretch.Fill)
                        FinalIMg += "; background-size: 100% 100%";
                    else
                    if ((brush as ImageBrush).Stretch == Stretch.Uniform)
                        FinalIMg += "; background-size: auto";
                    else if ((brush as ImageBrush).Stretch == Stretch.UniformToFill)
                        FinalIMg += "; background-size: cover";
                    else if ((brush as ImageBrush).Stretch == Stretch.None)
                    {
                        // With Stretch.None the alignment pair maps to background-position.
                        // Center/Center, and any pair not listed, ends as "center center".
                        if ((brush as ImageBrush).AlignmentX == AlignmentX.Left && (brush as ImageBrush).AlignmentY == AlignmentY.Top)
                            FinalIMg += "; background-position: left top";
                        else if ((brush as ImageBrush).AlignmentX == AlignmentX.Left && (brush as ImageBrush).AlignmentY == AlignmentY.Center)
                            FinalIMg += "; background-position: left center";
                        else if ((brush as ImageBrush).AlignmentX == AlignmentX.Left && (brush as ImageBrush).AlignmentY == AlignmentY.Bottom)
                            FinalIMg += "; background-position: left bottom";
                        else if ((brush as ImageBrush).AlignmentX == AlignmentX.Right && (brush as ImageBrush).AlignmentY == AlignmentY.Top)
                            FinalIMg += "; background-position: right top";
                        else if ((brush as ImageBrush).AlignmentX == AlignmentX.Right && (brush as ImageBrush).AlignmentY == AlignmentY.Center)
                            FinalIMg += "; background-position: right center";
                        else if ((brush as ImageBrush).AlignmentX == AlignmentX.Right && (brush as ImageBrush).AlignmentY == AlignmentY.Bottom)
                            FinalIMg += "; background-position: right bottom";
                        else if ((brush as ImageBrush).AlignmentX == AlignmentX.Center && (brush as ImageBrush).AlignmentY == AlignmentY.Top)
                            FinalIMg += "; background-position: center top";
                        else if ((brush as ImageBrush).AlignmentX == AlignmentX.Center && (brush as ImageBrush).AlignmentY == AlignmentY.Bottom)
                            FinalIMg += "; background-position: center bottom";
                        else
                            FinalIMg += "; background-position: center center";
                    }

                    return FinalIMg;
                }
                else
                {
                    // An image that still cannot be found becomes fully transparent white.
                    return "rgba(255, 255, 255, 0)";
                }
            }

            // The fallback is called without arguments, so the brush and index resolved above are
            // not passed to it.
            return GetSelectedColorHexaWithoutOpacity();
        }

        /// <summary>
        /// Only gradients get special handling here. Because of the else, choosing a dynamic color
        /// by index skips the gradient branch and ends in the fallback, and solid or image brushes
        /// go there too.
        /// </summary>
        public string GetForegroundSelectedColorHexaWithOpacity(Brush brush = null, string path = null, int? index = null)
        {
            if (brush is null)
                brush = SelectedBrush;
            if (index != null && DynamicColors != null && DynamicColors.Count > index)
            {
                brush = DynamicColors[(int)index].Color;
            }
            else if (brush != null && brush is GradientBrush)
            {
                var color1 = brush is LinearGradientBrush ? (brush as LinearGradientBrush).GradientStops[0].Color : (brush as RadialGradientBrush).GradientStops[0].Color;
                var color2 = brush is LinearGradientBrush ? (brush as LinearGradientBrush).GradientStops[1].Color : (brush as RadialGradientBrush).GradientStops[1].Color;

                // Unlike the method above, these opacities are not rounded before formatting.
                double opactity1 = 1 / 255.0 * color1.A;
                double opactity2 = 1 / 255.0 * color2.A;

                string fmt = "";
                string fmt1 = "";

                if (brush is LinearGradientBrush)
                {
                    // The line runs from 100% 0 to 0 0, that is, right to left. from(color2) sits
                    // at the right and to(color1) at the left. The mask fades alpha from opacity2
                    // to opacity1 along the same line, because the hex colors carry no alpha.
                    fmt = "-webkit-gradient(linear, 100% 0, 0 0, from(";
                    fmt1 = "-webkit-mask-image: -webkit-gradient(linear, 100% 0, 0 0, from(rgba(0, 0, 0, " + opactity2.ToString().Replace(",", ".") + ")), to(rgba(0, 0, 0, " + opactity1.ToString().Replace(",", ".") + ")));";
                    if (((int)(brush as LinearGradientBrush).EndPoint.X == 0))
                    {
                        if ((brush as LinearGradientBrush).EndPoint.Y == 1)
                        {
                            // This is the vertical case, under the same EndPoint test as the CSS
                            // method: bottom to top, with color2 at the bottom.
                            fmt = "-webkit-gradient(linear, 0 100% , 0 0, from(";
                            fmt1 = "-webkit-mask-image: -webkit-gradient(linear, 0 100% , 0 0, from(rgba(0, 0, 0, " + opactity2.ToString().Replace(",", ".") + ")), to(rgba(0, 0, 0, " + opactity1.ToString().Replace(",", ".") + ")));";
                        }
                    }
                    // Color.ToString() gives "#AARRGGBB", and Substring(3, 6) drops the '#' and
                    // the alpha byte, so "#80FF0000" becomes "FF0000".
                    fmt = fmt + "#" + color2.ToString().Substring(3, 6) + ")";
                    fmt = fmt + ", to(#" + color1.ToString().Substring(3, 6) + "));";
                }
                else
                {
                    fmt = "-webkit-radial-gradient(circle,#" + color2.ToString().Substring(3, 6) + ",#" + color1.ToString().Substring(3, 6) + ");";
                    // The radial mask fades black to transparent at 75%, whatever the stop
                    // opacities are.
                    fmt1 = "-webkit-mask-image: radial-gradient( black 0, transparent 75%);";
                }

                // The two declarations are joined with no separator between them. The first
                // already ends in ";".
                return fmt + fmt1;
            }

            return GetSelectedColorHexaWithoutOpacity();
        }

        /// <summary>
        /// Each visibility setter below calls SetChanged with the public property name only when
        /// the value really changes, so assigning the current value sends no notification.
        /// </summary>
        [DataMember(Name = "ShowDynamic")]
        public Visibility ShowDynamic
        {
            get { return dynamicFillVisibility; }
            set
            {
                if (dynamicFillVisibility != value)
                {
                    dynamicFillVisibility = value;
                    SetChanged("ShowDynamic");
                }
            }
        }

        /// <summary>
        /// The notification and DataMember names follow the property, not the colorPickerVisibility
        /// field behind it.
        /// </summary>
        [DataMember(Name = "OpacityVisibility")]
        public Visibility OpacityVisibility
        {
            get { return colorPickerVisibility; }
            set
            {
                if (colorPickerVisibility != value)
                {
                    colorPickerVisibility = value;
                    SetChanged("OpacityVisibility");
                }
            }
        }


        [DataMember(Name = "ShowImage")]
        public Visibility ShowImage
        {
            get { return imageFillVisibility; }
            set
            {
                if (imageFillVisibility != value)
                {
                    imageFillVisibility = value;
                    SetChanged("ShowImage");
                }
            }
        }


        /// <summary>
        /// Unlike its neighbours, this setter always stores the value, never calls SetChanged, and
        /// has no DataMember attribute.
        /// </summary>
        public bool HideBrush
        {
            get { return hasDynamicFillTag; }
            set
            {
                hasDynamicFillTag = value;
            }
        }

        [DataMember(Name = "ShowGradient")]
        public Visibility ShowGradient
        {
            get { return gradientVisibility; }
            set
            {
                if (gradientVisibility != value)
                {
                    gradientVisibility = value;
                    SetChanged("ShowGradient");
                }
            }
        }



        /// <summary>
        /// The type is nullable, so null is its own state. Changing to or from null counts as a
        /// change and is notified.
        /// </summary>
        public Visibility? ShowDynamicFill
        {
            get { return showDynamicFill; }
            set
            {
                if (showDynamicFill != value)
                {
                    showDynamicFill = value;
                    SetChanged("ShowDynamicFill");
                }
            }
        }


        /// <summary>
        /// Backed by dynamicFillPanelVisibility, but notified as "ShowAngularFill".
        /// </summary>
        public Visibility? ShowAngularFill
        {
            get { return dynamicFillPanelVisibility; }
            set
            {
                if (dynamicFillPanelVisibility != value)
                {
                    dynamicFillPanelVisibility = value;
                    SetChanged("ShowAngularFill");
                }
            }
        }



        /// <summary>
        /// Uses the same change-only rule as the properties above, written as an early return.
        /// </summary>
        public bool HasDynDlgImage
        {
            get { return hasDynDlgImage; }
            set
            {
                if (hasDynDlgImage == value)
                    return;

                hasDynDlgImage = value;
                SetChanged("HasDynDlgImage");
            }
        }

        public bool HasDynDlgGrad
        {
            get { return hasDynDlgGrad; }
            set
            {
                if (hasDynDlgGrad == value)
                    return;

                hasDynDlgGrad = value;

                SetChanged("HasDynDlgGrad");
            }
        }

        /// <inheritdoc />
        public override bool InUndoRedo
        {
            get
            {
                return base.InUndoRedo;
            }

            set
            {
                // The base setter runs first. Each column then gets the value read back from
                // base.InUndoRedo, not the raw argument.
                base.InUndoRedo = value;

                // The using block disposes the enumerator once every column has been visited.
                using (System.Collections.Generic.IEnumerator<DynamicColorColumns> enumeratorColumns = dynamicColorColumns.GetEnumerator())
                {
                    while (enumeratorColumns.MoveNext())
                    {
                        DynamicColorColumns currentcolumn = enumeratorColumns.Current;

                        currentcolumn.InUndoRedo = base.InUndoRedo;
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// The defaults give an empty tag, tag limits switched on, a range of "0" to "100" stored
        /// as strings, white background and fill, an empty column collection, and both dialog flags
        /// true.
        /// </summary>
        public GPropBrush()
        {
            _expression = new GExpr();
            dynamicFillTag = "";
            dynamicFillUseTagLimits = true;
            dynamicFillMinValue = "0";
            dynamicFillMaxValue = "100";
            dynamicFillBackground = System.Windows.Media.Brushes.White;
            dynamicFillColor = System.Windows.Media.Brushes.White;
            this._exprMTVItem = new ItemObjects.GItemExpr(false);
            this.dynamicColorColumns = new PHIObservableCollectionWpf<DynamicColorColumns>();
            this.hasDynDlgImage = true;
            this.hasDynDlgGrad = true;
            defaultsApplied = true;
            // SetNotificationChanges(false) is called after every field above is set. The
            // expression's PropertyName is assigned after that call.
            SetNotificationChanges(false);


            _expression.PropertyName = "Expression";
        }
    }


}
