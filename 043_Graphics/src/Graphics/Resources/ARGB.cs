using System.Runtime.Serialization;

namespace Graphics.Resources
{
    /// <summary>
    /// Describes colors in ARGB format
    /// </summary>
    [DataContract(Name = "ARGB", Namespace = "Graphics.Resources")]
    public class ARGB
    {
        private byte red;
        private byte green;
        private byte blue;
        private byte alpha;

        /// <summary>
        /// Initialize a new instance of ARGB
        /// </summary>
        /// <param name="r">The red componet (0-255)</param>
        /// <param name="g">The green component (0-255)</param>
        /// <param name="b">The blue component (0-255)</param>
        /// <param name="a">The alpha component (0-255)</param>
        public ARGB(byte r, byte g, byte b, byte a)
        {
            this.red = r;
            this.green = g;
            this.blue = b;
            this.alpha = a;
        }

        /// <summary>
        /// GBrush builds its brushes with Color.FromRgb, which ignores this alpha value.
        /// </summary>
        [DataMember(Name = "R")]
        public byte R
        {
            get => red; set => red = value;
        }
        [DataMember(Name = "G")]
        public byte G
        {
            get => green; set => green = value;
        }
        [DataMember(Name = "B")]
        public byte B
        {
            get => blue; set => blue = value;
        }
        [DataMember(Name = "A")]
        public byte A
        {
            get => alpha; set => alpha = value;
        }
    }
}
