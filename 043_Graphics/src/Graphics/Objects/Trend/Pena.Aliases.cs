namespace Graphics.Objects.Trend
{
    public partial class Pena
    {
        // Sample count behind the SPC texts (SpcCount) and whether the pen is an SPC line (IsSpc).
        private double spcCount;
        private bool isSpc;

        /// <summary>The pen's tag name (the trend objects look pens up by it under these names).</summary>
        public string TagName => Tag;
        public string PenName => Tag;
        public string TagCamName => Tag;
    }
}
