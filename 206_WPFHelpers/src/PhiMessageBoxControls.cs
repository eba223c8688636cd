using System.Drawing;
using System.Windows.Forms;

namespace WPFHelpers
{
    /// <summary>
    /// The buttons of PhiMessageBoxHelper: a fixed-size button with the given text.
    /// </summary>
    internal static class MyButton
    {
        public static Button Set(string text, int width, int height)
        {
            return new Button
            {
                Text = text,
                Size = new Size(width, height),
                AutoSize = false
            };
        }
    }

    /// <summary>
    /// The icon of PhiMessageBoxHelper, drawn centred in a picture box of the given size.
    /// </summary>
    internal static class MyImage
    {
        public static PictureBox Set(Icon icon, int width, int height)
        {
            return new PictureBox
            {
                Image = icon.ToBitmap(),
                Size = new Size(width, height),
                SizeMode = PictureBoxSizeMode.CenterImage
            };
        }
    }
}
