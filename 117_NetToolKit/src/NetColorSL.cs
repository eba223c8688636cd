using System.Windows.Media;
using Color = System.Windows.Media.Color;

namespace NetToolKit;

/// <summary>
/// Same scale mapping for WPF colours; unlike the System.Drawing version, the blend here also
/// interpolates alpha.
/// </summary>
public class NetColorSL
{
    /// <summary>
    /// Black and white short-circuit so they keep their exact values; other inputs go black -&gt;
    /// target -&gt; white by their mean RGB.
    /// </summary>
    public static Color GrayscaleToColorGradient(Color sourceColor, Color targetColor)
    {
        //if source color is black then return black
        if (sourceColor == Colors.Black)
            return Colors.Black;
        //if source color is white then return white
        if (sourceColor == Colors.White)
            return Colors.White;

        //calculte average value from RGB
        var value = GetAverageRGBValue(sourceColor);
        if (value < 128)
            return GetInterpolatedColor(Colors.Black, targetColor, 1000 * value / 128);
        return GetInterpolatedColor(targetColor, Colors.White, 1000 * (value - 128) / 128);
    }

        /// <summary>
        /// Weight in thousandths as in NetColor; all four channels, alpha included, are blended.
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
        mills = NetMisc.NetClamp((short) mills, 0, 1000);

        //all colors when mills is between 0 and 1000
        var a = (byte) (startColor.A + mills * (endColor.A - startColor.A) / 1000);
        var r = (byte) (startColor.R + mills * (endColor.R - startColor.R) / 1000);
        var g = (byte) (startColor.G + mills * (endColor.G - startColor.G) / 1000);
        var b = (byte) (startColor.B + mills * (endColor.B - startColor.B) / 1000);
        return Color.FromArgb(a, r, g, b);
    }

    public static byte GetAverageRGBValue(Color color)
    {
        return (byte)((color.R + color.G + color.B) / 3);
    }
    }
