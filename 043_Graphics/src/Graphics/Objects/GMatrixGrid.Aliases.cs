using Graphics.Objects.Properties;

namespace Graphics.Objects
{
    /// <summary>
    /// Other names the pieces of the matrix grid use for its saved fields: the column width
    /// (_columnWidth) and the font (_font).
    /// </summary>
    public partial class GMatrixGrid
    {
        private GPropEditDouble columnWidth { get => _columnWidth; set => _columnWidth = value; }
        private GFont font { get => _font; set => _font = value; }
    }
}
