// Stand-in for DynamicDataDisplay (Microsoft.Research.DynamicDataDisplay, the fork with the
// TrendObject types; outside library, not served by NuGet here): the math helper this product
// calls (GView turns a mouse offset vector into a point).
using System.Windows;

namespace Microsoft.Research.DynamicDataDisplay
{
    public static class MathHelper
    {
        public static Point ToPoint(Vector vector)
        {
            return new Point(vector.X, vector.Y);
        }
    }
}
