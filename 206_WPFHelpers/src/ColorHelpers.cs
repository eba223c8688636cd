/*
 * Converts colors between ARGB and hue-based forms: a fully saturated color from a single 0-255
 * hue, a color from hue/saturation/value, a color to a hex string, and a color back to an HSV
 * object. The methods share no state and work only on their arguments.
 */
using System;
using System.Linq;
using System.Windows.Media;

namespace WPFHelpers
{
    internal class ColorHelpers
    {
        /// <summary>
        /// Converts a hue to a fully saturated color
        /// hue is from 0-255
        /// </summary>
        public System.Windows.Media.Color ColorFromHSV(byte a, double hue)
        {
            // Scaling by 6 spreads the hue over six 255-wide sectors; hi picks the sector and v is
            // the position inside it. For example, hue 100 gives 600, so hi is 2 and v is 90,
            // which returns (0,255,90).
            hue *= 6;
            int hi = (int)(hue / 255);
            byte v = (byte)(hue % 255);
            byte q = (byte)(255 - v);

            switch (hi)
            {
                case 0:
                    return Color.FromArgb(a, 255, v, 0);
                case 1:
                    return Color.FromArgb(a, q, 255, 0);
                case 2:
                    return Color.FromArgb(a, 0, 255, v);
                case 3:
                    return Color.FromArgb(a, 0, q, 255);
                case 4:
                    return Color.FromArgb(a, v, 0, 255);
                case 5:
                    return Color.FromArgb(a, 255, 0, q);
                // Hue 255 gives 1530, which is sector 6 with v 0, so it returns pure red, the same
                // as hue 0.
                case 6:
                    return Color.FromArgb(a, 255, v, 0);
                // A sector above 6 returns opaque black, ignoring a; for example, hue 300 gives
                // sector 7.
                default:
                    return Colors.Black;
            }
        }

        public string ColorToHex(System.Windows.Media.Color myColor)
        {
            // Alpha comes first, so the result has the form #AARRGGBB, with each byte written as
            // two uppercase hex digits.
            return String.Format("#{0}{1}{2}{3}", myColor.A.ToString("X2"), myColor.R.ToString("X2"), myColor.G.ToString("X2"), myColor.B.ToString("X2"));
        }

        /// <summary>
        /// Converts HSV to RGB
        /// h values are 0-360
        /// s,v values are 0-1
        /// r,g,b values are 0-255
        /// </summary>
        public System.Windows.Media.Color ColorFromHSV2(byte a, double hue, double saturation, double value)
        {
            hue /= 360;

            // With no saturation the hue is ignored and every channel is value*255.
            if (saturation <= 0)
            {
                byte gray = (byte)(value * 255);
                return Color.FromArgb(a, gray, gray, gray);
            }

            // Any hue of 360 or more is treated as 0 rather than being wrapped modulo 360.
            if (hue >= 1)
            {
                hue = 0;
            }

            hue *= 6.0;

            // i is the sector from 0 to 5 and hue - i is the fraction within it. For hue 90, s 1
            // and v 1, i is 1 and the fraction is 0.5, so q is 128, r is 255 and t is 0, giving
            // (128,255,0).
            int i = (int)Math.Floor(hue);

            byte r, p, q, t;

            t = (byte)Math.Round((255.0 * value) * (1 - saturation));
            q = (byte)Math.Round((255.0 * value) * (1 - (saturation * (hue - i))));
            p = (byte)Math.Round((255.0 * value) * (1 - (saturation * (1 - (hue - i)))));
            r = (byte)Math.Round(255.0 * value);

            switch (i)
            {
                case 0:
                    return Color.FromArgb(a, r, p, t);
                case 1:
                    return Color.FromArgb(a, q, r, t);
                case 2:
                    return Color.FromArgb(a, t, r, p);
                case 3:
                    return Color.FromArgb(a, t, q, r);
                case 4:
                    return Color.FromArgb(a, p, t, r);
                case 5:
                    return Color.FromArgb(a, r, t, q);
                // A negative hue lands here and returns fully transparent black.
                default:
                    return Color.FromArgb(0, 0, 0, 0);
            }
        }

        /// <summary>
        /// Converts RGB -> HSV
        /// values for r,g,b are 0-255
        /// values for h are 0-360
        /// values for v,s are 0-1
        /// </summary>
        /// <param name="a">The color to convert.</param>
        public HSV ColorToHSV(Color a)
        {
            // Channels are scaled to 0-1, so the returned value (max) is also 0-1.
            double red = a.R / 255.0;
            double green = a.G / 255.0;
            double blue = a.B / 255.0;

            var max = Math.Max(red, Math.Max(green, blue));

            var min = Math.Min(red, Math.Min(green, blue));

            //Delta RGB value
            double delta = max - min;

            // A gray input (delta 0) keeps hue 0.
            double h = 0;
            double s = 0;

            //There is variation between the colors.
            if (delta != 0)
            {
                //Red is the max value.
                if (max == red)
                {
                    // Adding 360 when blue exceeds green keeps the hue in 0-360 instead of going
                    // negative.
                    if (green >= blue)
                    {
                        h = 60 * (green - blue) / delta;
                    }
                    else
                    {
                        h = 60 * (green - blue) / delta + 360;
                    }
                }

                //Green is the max value.
                else if (max == green)
                {
                    h = 60 * (blue - red) / delta + 120;
                }

                //Blue is the max value.
                else if (max == blue)
                {
                    h = 60 * (red - green) / delta + 240;
                }
            }

            //Saturation calculation
            if (max != 0)
            {
                // For (255,128,0), max is 1 and min is 0, so s is 1, and the hue is 60*128/255,
                // about 30.1.
                s = 1 - min / max;
            }
            else
            {
                s = 0;
            }

            return new HSV(h, s, max);
        }
    }
}
