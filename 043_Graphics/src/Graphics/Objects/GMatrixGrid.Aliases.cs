using Graphics.Objects.Properties;

namespace Graphics.Objects
{
    /// <summary>
    /// Other names the pieces of the matrix grid use for its saved fields: the row header
    /// foreground (_rowFgd), the column width (_columnWidth), the font (_font) and the selected
    /// line brush.
    /// </summary>
    public partial class GMatrixGrid
    {
        private GPropBrush rowHeaderFgd { get => _rowFgd; set => _rowFgd = value; }
        private GPropEditDouble columnWidth { get => _columnWidth; set => _columnWidth = value; }
        private GFont font { get => _font; set => _font = value; }
        private GFont gridFont { get => _font; set => _font = value; }
        private GPropBrush selectionBackground { get => selectedLine; set => selectedLine = value; }
    }
}
