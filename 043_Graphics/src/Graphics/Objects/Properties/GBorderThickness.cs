/*
 * Border thickness property whose Clone copies Thickness into a new GBorderThickness.
 */
namespace Graphics.Objects.Properties
{
    public class GBorderThickness : GThickness
    {
        public object Clone()
        {
            return new GBorderThickness { Thickness = this.Thickness };
        }
    }
}
