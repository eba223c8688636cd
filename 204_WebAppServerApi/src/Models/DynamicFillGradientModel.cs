/*
 * Holds a tag name, integer orientation, flip flag and minimum and maximum bounds kept as strings.
 */
namespace WebAppServerApi.Models
{
    public class DynamicFillGradientModel
    {
        public string tagName { get; set; }
        public int orientation { get; set; } = 0;
        public bool flip { get; set; } = false;
        public string minValue { get; set; }
        public string maxValue { get; set; }
    }
}
