namespace WebAppServerApi.Models
{
    /// <summary>
    /// Class GeometricModel.
    /// </summary>
    public class GeometricModel
    {
        /// <summary>
        /// Gets or sets the side.
        /// </summary>
        public double Side { get; set; }

        /// <summary>
        /// Gets or sets the diagonal.
        /// </summary>
        public double Diagonal { get; set; }

        /// <summary>
        /// Gets or sets the height.
        /// </summary>
        public double Height { get; set; }

        /// <summary>
        /// Gets or sets the base value.
        /// </summary>
        public double BaseValue { get; set; }

        /// <summary>
        /// Gets or sets the radius.
        /// </summary>
        public double Radius { get; set; }

        /// <summary>
        /// Gets or sets the base1.
        /// </summary>
        public double Base1 { get; set; }

        /// <summary>
        /// Gets or sets the base2.
        /// </summary>
        public double Base2 { get; set; }

        /// <summary>
        /// Gets or sets the inner radius.
        /// </summary>
        public double InnerRadius { get; set; }

        /// <summary>
        /// Gets or sets the outer radius.
        /// </summary>
        public double OuterRadius { get; set; }

        /// <summary>
        /// Gets or sets the base area.
        /// </summary>
        public double BaseArea { get; set; }
    }
}
