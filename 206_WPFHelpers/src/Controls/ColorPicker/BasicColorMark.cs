/*
 * Holds one fully opaque swatch colour as both a Color and "#AARRGGBB" text, both fixed at
 * construction. Row and Column are plain settable integers with no checks.
 */
using System.Windows.Media;

namespace WPFHelpers.Controls.ColorPicker
{
    public class BasicColorMark
    {
        private Color markColor;
        private int row;
        private int column;
        private string hexColor;

        public BasicColorMark(int R, int G, int B)
        {
            markColor = Color.FromArgb(255, (byte)R, (byte)G, (byte)B);
            // Each channel becomes two uppercase hex digits, with a leading zero for values under
            // 16, so R=10, G=200, B=5 gives "#FF0AC805".
            hexColor = "#FF"
                + (R.ToString("X").Length == 2 ? R.ToString("X") : "0" + R.ToString("X"))
                + (G.ToString("X").Length == 2 ? G.ToString("X") : "0" + G.ToString("X"))
                + (B.ToString("X").Length == 2 ? B.ToString("X") : "0" + B.ToString("X"));
        }

        public Color MarkColor
        {
            get { return markColor; }
        }

        public int Row
        {
            set { row = value; }
            get { return row; }
        }

        public int Column
        {
            set { column = value; }
            get { return column; }
        }

        public string HexColor
        {
            get { return hexColor; }
        }
    }
}
