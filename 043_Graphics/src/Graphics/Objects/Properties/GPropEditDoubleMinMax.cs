/*
 * Subclasses GPropEditDouble without adding any members or behavior.
 */
using System.Windows;
using System.Windows.Controls;

namespace Graphics.Objects.Properties
{
    public class GPropEditDoubleMinMax : GPropEditDouble
    {
        /// <summary>
        /// Only chains implicitly to the base parameterless constructor.
        /// </summary>
        public GPropEditDoubleMinMax()
        {
            
        }
    }
}
