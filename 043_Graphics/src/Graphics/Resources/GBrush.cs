/*
 * Holds a serializable brush description (two ARGB colors, a color kind, a gradient kind, an angle
 * and an opacity) and builds a matching WPF brush from it. Brush reads the current values on every
 * access and creates a new object, so later property changes show up on the next read.
 */
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Graphics.Resources
{
    [DataContract(Name = "GBrush", Namespace = "Graphics.Resources")]
    public class GBrush
    {
        private ARGB primaryArgb = default;
        private ARGB secundaryArgb = default;
        private GradientType gradientType = default;
        private ColorType colorType = default;
        private double angle = default;
        private double opacity = default;

        [DataMember(Name = "PrimaryColor")]
        public ARGB PrimaryColor
        {
            get => primaryArgb; set => primaryArgb = value;
        }
        [DataMember(Name = "SecundaryColor")]
        public ARGB SecundaryColor
        {
            get => secundaryArgb; set => secundaryArgb = value;
        }
        [DataMember(Name = "GradientType")]
        public GradientType GradientType
        {
            get => gradientType; set => gradientType = value;
        }
        [DataMember(Name = "ColorType")]
        public ColorType ColorType
        {
            get => colorType; set => colorType = value;
        }
        [DataMember(Name = "Angle")]
        public double Angle
        {
            get => angle; set => angle = value;
        }
        [DataMember(Name = "Opacity")]
        public double Opacity
        {
            get => opacity; set => opacity = value;
        }
        /// <summary>
        /// Returns null when ColorType is neither GRADIENT nor SOLID. A null PrimaryColor, or a
        /// null SecundaryColor for a two-color gradient, throws NullReferenceException.
        /// </summary>
        public System.Windows.Media.Brush Brush
        {
            get
            {
                Color primaryColor, secundaryColor;
                System.Windows.Media.Brush brush;

                if (ColorType == Resources.ColorType.GRADIENT)
                {
                    if (GradientType == GradientType.LINEAR_GRADIENT)
                    {
                        // Color.FromRgb builds fully opaque colors, so the A bytes of both ARGB
                        // values are dropped. Transparency comes only from Opacity.
                        primaryColor = Color.FromRgb(this.PrimaryColor.R, this.PrimaryColor.G, this.PrimaryColor.B);
                        secundaryColor = Color.FromRgb(this.SecundaryColor.R, this.SecundaryColor.G, this.SecundaryColor.B);

                        // Angle is in degrees: 0 runs the gradient left to right, and 90 runs it
                        // top to bottom.
                        brush = new LinearGradientBrush(primaryColor, secundaryColor, this.Angle);
                    }
                    else if (GradientType == GradientType.RADIAL_GRADIENT)
                    {
                        primaryColor = Color.FromRgb(this.PrimaryColor.R, this.PrimaryColor.G, this.PrimaryColor.B);
                        secundaryColor = Color.FromRgb(this.SecundaryColor.R, this.SecundaryColor.G, this.SecundaryColor.B);

                        // The primary color sits at the center and the secondary at the outer
                        // edge. Angle has no effect here.
                        brush = new RadialGradientBrush(primaryColor, secundaryColor);
                    }
                    else
                    {
                        // Any other GradientType falls back to a solid primary color, which still
                        // receives Opacity below.
                        primaryColor = Color.FromRgb(this.PrimaryColor.R, this.PrimaryColor.G, this.PrimaryColor.B);

                        brush = new SolidColorBrush(primaryColor);
                    }

                    //set brush opacity
                    brush.Opacity = this.Opacity;
                    return brush;
                }
                else if (ColorType == Resources.ColorType.SOLID)
                {
                    primaryColor = Color.FromRgb(this.PrimaryColor.R, this.PrimaryColor.G, this.PrimaryColor.B);

                    // Opacity is not applied in this branch, so a SOLID brush keeps the default
                    // opacity of 1.
                    brush = new SolidColorBrush(primaryColor);

                    return brush;
                }

                return null;
            }
        }

        /// <summary>
        /// Starts with a black primary, a white secondary and opacity 1. GradientType and ColorType
        /// keep their enums' zero values, which decide what Brush returns until they are set.
        /// </summary>
        public GBrush()
        {
            this.primaryArgb = new ARGB(0, 0, 0, 0);
            this.secundaryArgb = new ARGB(255, 255, 255, 0);
            this.opacity = 1;
        }
    }
}
