using System;
using System.Windows.Media;

namespace Graphics.Objects.Properties.BrushControl
{
    /// <summary>
    /// Colour-space conversions of the colour picker (hue bar and saturation/brightness sample).
    /// </summary>
    internal static class ColorConversion
    {
        /// <summary>Hue (degrees, NaN for a grey), saturation and value (brightness), each 0..1 but hue.</summary>
        internal struct HSB
        {
            public double Hue;
            public double Saturation;
            public double Value;
        }

        internal static class HsvConverter
        {
            /// <summary>The colour of a hue in degrees (0..360) at a saturation and value (0..1).</summary>
            public static Color GetColor(byte alpha, double hue, double saturation, double value)
            {
                saturation = Math.Clamp(saturation, 0, 1);
                value = Math.Clamp(value, 0, 1);
                hue = ((hue % 360) + 360) % 360;
                double c = value * saturation;
                double x = c * (1 - Math.Abs(hue / 60 % 2 - 1));
                double m = value - c;
                double r, g, b;
                switch ((int)(hue / 60))
                {
                    case 0: r = c; g = x; b = 0; break;
                    case 1: r = x; g = c; b = 0; break;
                    case 2: r = 0; g = c; b = x; break;
                    case 3: r = 0; g = x; b = c; break;
                    case 4: r = x; g = 0; b = c; break;
                    default: r = c; g = 0; b = x; break;
                }
                return Color.FromArgb(alpha, ToByte(r + m), ToByte(g + m), ToByte(b + m));
            }

            /// <summary>
            /// The pure colour (full saturation and brightness) of a hue given on a 0..255 scale
            /// (the hue bar's sample colour).
            /// </summary>
            public static Color GetColor(byte alpha, double hue255)
            {
                return GetColor(alpha, hue255 / 255 * 360, 1, 1);
            }

            public static HSB RGBtoHSB(Color color)
            {
                double r = color.R / 255.0, g = color.G / 255.0, b = color.B / 255.0;
                double max = Math.Max(r, Math.Max(g, b));
                double min = Math.Min(r, Math.Min(g, b));
                double delta = max - min;
                double hue;
                if (delta == 0)
                    hue = double.NaN;
                else if (max == r)
                    hue = 60 * (((g - b) / delta % 6 + 6) % 6);
                else if (max == g)
                    hue = 60 * ((b - r) / delta + 2);
                else
                    hue = 60 * ((r - g) / delta + 4);
                return new HSB { Hue = hue, Saturation = max == 0 ? 0 : delta / max, Value = max };
            }

            private static byte ToByte(double v) => (byte)Math.Round(Math.Clamp(v, 0, 1) * 255);
        }
    }
}
