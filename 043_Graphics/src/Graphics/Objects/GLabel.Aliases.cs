namespace Graphics.Objects
{
    public partial class GLabel
    {
        // Obfuscated name of the foreground brush used by the pieces.
        private Graphics.Objects.Properties.GPropBrush x7XKPBuy6d => foreground;
    }
}
