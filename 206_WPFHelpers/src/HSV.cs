namespace WPFHelpers
{
    /// <summary>
    /// A colour as hue (0-360), saturation and value (0-1), as ColorHelpers.ColorToHSV gives it.
    /// </summary>
    internal struct HSV
    {
        public double H;
        public double S;
        public double V;

        public HSV(double h, double s, double v)
        {
            H = h;
            S = s;
            V = v;
        }
    }
}
