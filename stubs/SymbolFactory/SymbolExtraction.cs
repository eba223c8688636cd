// Stand-in for the SWTB Symbol Factory API (outside library, not served by NuGet here): only the
// symbol recolouring that this product calls. It does the real work on the symbol's XAML.
using System;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace SWTB.SymbolFactory.API
{
    public class SymbolExtraction
    {
        private static readonly string[] ColorAttributes = { "Fill", "Stroke", "Color", "Background", "Foreground", "BorderBrush" };

        /// <summary>
        /// Recolours every colour value of a XAML symbol with the given fill colour.
        /// Mode 1 (shaded) keeps each colour's own brightness as a shade of the fill colour;
        /// mode 2 (solid) puts the fill colour itself; mode 0 (original) changes nothing.
        /// Returns how many colour values were changed (0: nothing recoloured).
        /// </summary>
        public int GetRecoloredXamlElement(string fillColor, int mode, ref XElement element)
        {
            if (element == null || mode <= 0 || !TryParseColor(fillColor, out Color fill))
                return 0;

            int changed = 0;
            foreach (XElement item in element.DescendantsAndSelf())
            {
                foreach (XAttribute attribute in item.Attributes().Where(a => ColorAttributes.Contains(a.Name.LocalName)))
                {
                    if (!TryParseColor(attribute.Value, out Color original) || original.A == 0)
                        continue;
                    attribute.Value = ToText(mode == 1 ? Shade(fill, original) : Color.FromArgb(original.A, fill));
                    changed++;
                }
            }
            return changed;
        }

        /// <summary>The fill colour scaled to the brightness of the original colour.</summary>
        private static Color Shade(Color fill, Color original)
        {
            double brightness = (0.299 * original.R + 0.587 * original.G + 0.114 * original.B) / 255.0;
            // Brightness 0.5 gives the fill colour itself; darker shades towards black, lighter towards white.
            Func<int, int> scale = c => brightness <= 0.5
                ? (int)Math.Round(c * brightness * 2)
                : (int)Math.Round(c + (255 - c) * (brightness - 0.5) * 2);
            return Color.FromArgb(original.A, scale(fill.R), scale(fill.G), scale(fill.B));
        }

        private static string ToText(Color color)
        {
            return string.Format("#{0:X2}{1:X2}{2:X2}{3:X2}", color.A, color.R, color.G, color.B);
        }

        private static bool TryParseColor(string text, out Color color)
        {
            color = Color.Empty;
            if (string.IsNullOrWhiteSpace(text))
                return false;
            text = text.Trim();
            if (text.StartsWith("#"))
            {
                string hex = text.Substring(1);
                if (hex.Length == 3 || hex.Length == 4)
                    hex = string.Concat(hex.Select(c => new string(c, 2)));
                if (hex.Length == 6)
                    hex = "FF" + hex;
                if (hex.Length != 8 || !uint.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out uint argb))
                    return false;
                color = Color.FromArgb(unchecked((int)argb));
                return true;
            }
            if (text.StartsWith("{"))
                return false;
            color = Color.FromName(text);
            return color.IsKnownColor;
        }
    }
}
