namespace Graphics.Objects
{
    public partial class GLabel
    {
        // Obfuscated name of the foreground brush used by the pieces.
    }
}
