/*
 * Static helpers for System.Drawing colors. The core is a per-channel linear blend on a 0 to 1000
 * scale. Brightness adjustment, the grayscale ramp and the banded gradient drawing all work by
 * computing that scale value and passing it to the blend. Hex helpers convert between "#RRGGBB"
 * text and colors using a hand-written digit parser and formatter. The object overloads unbox
 * their arguments, repeat the same math and return a boxed Color. No state is shared between
 * calls.
 */
using System;
using System.Drawing;

namespace NetToolKit;

public class NetColor
{
    /// <summary>
    /// Each channel is start + mills*(end-start)/1000, and the integer division truncates toward
    /// zero. For example, R going from 100 to 200 at mills 250 gives 125, and R going from 200 to
    /// 100 gives 175. FromArgb(r, g, b) sets alpha to 255.
    /// </summary>
    public static Color GetInterpolatedColor(Color startColor, Color endColor, int mills)
    {
        //startColor when mills = 0
        if (mills == 0)
            return startColor;
        //endColor when mills = 1000
        if (mills == 1000)
            return endColor;

        //checks that mills is between 0 and 1000 and adjust it
        mills = NetToolKitMisc.NetClamp((short)mills, (short)0, (short)1000);

        //all colors when mills is between 0 and 1000
        var r = (byte)(startColor.R + (mills * (endColor.R - startColor.R)) / 1000);
        var g = (byte)(startColor.G + (mills * (endColor.G - startColor.G)) / 1000);
        var b = (byte)(startColor.B + (mills * (endColor.B - startColor.B)) / 1000);
        return Color.FromArgb(r, g, b);
    }

    /// <summary>
    /// The adjustment is multiplied by 10, so 100 reaches white and -100 reaches black. For
    /// example, 30 blends 300 mills toward white, -50 gives halfway to black, and 0 returns the
    /// source unchanged.
    /// </summary>
    public static Color GetAdjustColorBrightness(Color sourceColor, int adjust)
    {
        if (adjust > 0)
            return GetInterpolatedColor(sourceColor, Color.White, adjust * 10);
        if (adjust < 0)
            return GetInterpolatedColor(sourceColor, Color.Black, -adjust * 10);
        return sourceColor;
    }

    /// <summary>
    /// Unboxing throws if either argument is not a boxed Color. The result comes back boxed as
    /// object.
    /// </summary>
    public static object GetInterpolatedColor(object start, object end, int mills)
    {
        //casts to Color
        Color startColor = (Color)start;
        Color endColor = (Color)end;

        //startColor when mills = 0
        if (mills == 0)
            return startColor;
        //endColor when mills = 1000
        if (mills == 1000)
            return endColor;

        //checks that mills is between 0 and 1000 and adjust it
        mills = NetToolKitMisc.NetClamp((short)mills, (short)0, (short)1000);

        //all colors when mills is between 0 and 1000
        var r = (byte)(startColor.R + (mills * (endColor.R - startColor.R)) / 1000);
        var g = (byte)(startColor.G + (mills * (endColor.G - startColor.G)) / 1000);
        var b = (byte)(startColor.B + (mills * (endColor.B - startColor.B)) / 1000);
        return Color.FromArgb(r, g, b);
    }

    /// <summary>
    /// Maps the channel average onto a ramp from black to the target to white, with the target
    /// color sitting at average 128. An average of 64 gives mills 1000*64/128 = 500 between black
    /// and the target. An average of 200 gives 1000*72/128 = 562 between the target and white.
    /// </summary>
    public static Color GrayscaleToColorGradient(Color sourceColor, Color targetColor)
    {
        //if source color is black then return black
        if (sourceColor == Color.FromArgb(0, 0, 0))
            return Color.FromArgb(0, 0, 0);
        //if source color is white then return white
        if (sourceColor == Color.FromArgb(255, 255, 255))
            return Color.FromArgb(255, 255, 255);

        //calculte average value from RGB
        var value = GetAverageRGBValue(sourceColor);
        if (value < 128)
            return GetInterpolatedColor(Color.Black, targetColor, 1000 * value / 128);
        return GetInterpolatedColor(targetColor, Color.White, 1000 * (value - 128) / 128);
    }

    /// <summary>
    /// Unboxes both arguments and follows the same ramp, returning a boxed Color.
    /// </summary>
    public static object GrayscaleToColorGradient(object source, object target)
    {
        //cast battery
        Color sourceColor = (Color)source;
        Color targetColor = (Color)target;

        //if source color is black then return black
        if (sourceColor == Color.FromArgb(0, 0, 0))
            return Color.FromArgb(0, 0, 0);
        //if source color is white then return white
        if (sourceColor == Color.FromArgb(255, 255, 255))
            return Color.FromArgb(255, 255, 255);

        //calculte average value from RGB
        var value = GetAverageRGBValue(sourceColor);
        if (value < 128)
            return GetInterpolatedColor(Color.FromArgb(0, 0, 0), targetColor, 1000 * value / 128);
        return GetInterpolatedColor(targetColor, Color.FromArgb(255, 255, 255), 1000 * (value - 128) / 128);
    }

    /// <summary>
    /// The sum is at most 765, so dividing by 3 always fits in a byte. The division truncates, so
    /// (10, 20, 31) gives 20.
    /// </summary>
    public static byte GetAverageRGBValue(Color color)
    {
        return (byte)((color.R + color.G + color.B) / 3);
    }

    public static byte GetAverageRGBValue(object colorObject)
    {
        //cast battery
        Color color = (Color)colorObject;
        return (byte)((color.R + color.G + color.B) / 3);
    }

    /// <summary>
    /// Fills bounds with bandCount solid strips stepping from fromColor to toColor. A null Graphics
    /// or fewer than one band draws nothing.
    /// </summary>
    public static void DrawGradientRectangle(Graphics g, RectangleF bounds, bool isVertical, int bandCount, Color fromColor, Color toColor)
    {
        //if the graphic object is null then leave
        if (g == null || bandCount < 1)
            return;

        // steps in colors
        for (var i = 0; i < bandCount; i++)
        {
            // The first and last bands take the exact end colors. Inner band i uses mills
            // 1000*i/(bandCount-1), so with 5 bands i=2 gets 500. With a single band only
            // fromColor is drawn.
            Color currentColor;

            // set current color
            if (i == 0)
                currentColor = fromColor;
            else if (i == bandCount - 1)
                currentColor = toColor;
            else
                currentColor = GetInterpolatedColor(fromColor, toColor, 1000 * i / (bandCount - 1));
            

            // drawing rectangle
            var colorRectangle = new SolidBrush(currentColor);
            RectangleF hbRect;
            if (isVertical)
            {
                //calculte vertical band rectangle
                hbRect = bounds;
                // The band start is the fraction i/bandCount of the height, truncated to int. The
                // end is the start plus height/bandCount, truncated, plus one unit, so neighbours
                // overlap and truncation leaves no gap. For example, height 100 with 3 bands at
                // i=1 gives top 33, then 66, then 67.
                double rot = (double)i / bandCount;
                hbRect = RectangleF.FromLTRB(hbRect.Left, (int)(bounds.Top + (bounds.Height * rot)), hbRect.Right, hbRect.Bottom);
                hbRect = RectangleF.FromLTRB(hbRect.Left, hbRect.Top, hbRect.Right, (int)(hbRect.Top + (bounds.Height / bandCount)));
                hbRect = RectangleF.FromLTRB(hbRect.Left, hbRect.Top, hbRect.Right, hbRect.Bottom + 1);
            }
            else
            {
                //calculte horizontal band rectangle
                hbRect = bounds;
                double rot = (double)i / bandCount;
                // Same computation as the vertical case, applied along the width.
                hbRect = RectangleF.FromLTRB((int)(bounds.Left + (bounds.Width * rot)), hbRect.Top, hbRect.Right, hbRect.Bottom);
                hbRect = RectangleF.FromLTRB(hbRect.Left, hbRect.Top, (int)(hbRect.Left + (bounds.Width / bandCount)), hbRect.Bottom);
                hbRect = RectangleF.FromLTRB(hbRect.Left, hbRect.Top, hbRect.Right + 1, hbRect.Bottom);                
            }

            // draw rectangle
            g.FillRectangle(colorRectangle, hbRect);
            //clean up
            colorRectangle.Dispose();
            colorRectangle = null;
        }
    }

    /// <summary>
    /// Only '#' followed by exactly six characters is parsed, and any other shape yields White.
    /// Each pair goes through HexToInt, so "#FF8000" gives 255, 128, 0, and a pair containing a
    /// non-hex character yields 0 for that channel.
    /// </summary>
    public static Color HexToColor(string hexString)
    {
        //check the length of the string
        if (hexString.StartsWith("#") && hexString.Length == 7)
        {
            //retrieve the values
            int r = HexToInt(hexString.Substring(1, 2));
            int g = HexToInt(hexString.Substring(3, 2));
            int b = HexToInt(hexString.Substring(5, 2));

            return Color.FromArgb(r, g, b);
        }
        return Color.White;
    }

    public static string GetHexString(Color color)
    {
        // "X2" writes each channel as two upper-case digits and leaves out alpha, matching the
        // format HexToColor reads.
        return "#" + color.R.ToString("X2") + color.G.ToString("X2") + color.B.ToString("X2");
    }

    /// <summary>
    /// Upper-casing lets a to f through. Digits are weighted by 16 raised to their distance from
    /// the right end, so "1A" gives 10 + 1*16 = 26. Any other character makes the whole result 0,
    /// and an empty string also gives 0.
    /// </summary>
    public static int HexToInt(string hexstr)
    {
        int i;
        int iret = 0;

        hexstr = hexstr.ToUpper();
        var ch = hexstr.ToCharArray();
        for (i = ch.Length - 1; i >= 0; i--)
        {
            if (ch[i] >= '0' && ch[i] <= '9')
                iret += (ch[i] - '0') * (int)Math.Pow(16, ch.Length - 1 - i);
            else if (ch[i] >= 'A' && ch[i] <= 'F')
                iret += (ch[i] - 'A' + 10) * (int)Math.Pow(16, ch.Length - 1 - i);
            else
            {
                iret = 0;
                break;
            }

        }
        return iret;
    }

    public static string IntToHex(int hexint)
    {
        var i = 1;
        string ret = "";
        int temp;
        // Digits are collected least significant first, where digit i is (value mod 16^i) div
        // 16^(i-1), and then reversed. For 26 the loop yields 'A' then '1', so "A1" becomes "1A";
        // 0 yields "0".
        while (hexint + 15 > Math.Pow(16, i - 1))
        {
            temp = (int)(hexint % Math.Pow(16, i));
            temp = (int)(temp / Math.Pow(16, i - 1));
            if (temp <= 9)
                ret = ret + ((char)(temp + '0')).ToString();
            else
                ret = ret + ((char)(temp - 10 + 'A')).ToString();
            hexint = hexint - temp;
            i++;
        }
        return ReverseString(ret);

    }

    /// <summary>
    /// Appends characters from the last one backwards. Empty input gives an empty string.
    /// </summary>
    public static string ReverseString(string inStr)
    {
        var outStr = "";
        int count;
        for (count = inStr.Length - 1; count >= 0; count--)
            outStr = outStr + inStr[count];
        return outStr;
    }

    /// <summary>
    /// Left-pads with zeros up to length, so (10, 2) gives "0A". Results already at or beyond
    /// length are returned unchanged.
    /// </summary>
    public static string IntToHex(int hexint, int length)
    {
        string temp = IntToHex(hexint);
        string padZero = "";
        //pad zeros to rgbString
        if (temp.Length < length)
        {
            int count;
            for (count = 0; count < (length - temp.Length); count++)
                padZero += "0";
        }

        return padZero + temp;
    }
}
