/*
 * Builds a fixed palette of colors from evenly stepped red, green and blue levels.
 */
using System.Collections.Generic;

namespace Graphics.Resources
{
    public abstract class ColorRes
    {
        public static ARGB[] SafeColors()
        {
            List<ARGB> colors = new List<ARGB>();

            // A step of 51 gives 0, 51, 102, 153, 204 and 255, so the palette has 6×6×6 = 216
            // colors. Blue varies fastest, and alpha is always 0.
            for (int r = 0; r <= 255; r += 51)
                for (int g = 0; g <= 255; g += 51)
                    for (int b = 0; b <= 255; b += 51)
                        colors.Add(new ARGB((byte)r, (byte)g, (byte)b, 0));

            return colors.ToArray();
        }
    }
}
