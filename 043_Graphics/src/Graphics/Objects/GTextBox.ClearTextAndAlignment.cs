/*
 * Removes the first child element from the text box's layout grid, and declares the horizontal and
 * vertical text alignment options.
 */
#nullable disable
using Kernel;
using Kernel.Tag;
using System.Collections.Generic;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Drawing;
using Graphics.Objects.Properties;
using System.Windows.Controls.DataVisualization.Charting;
using ConfigSuite;
using FontFamily = System.Windows.Media.FontFamily;

namespace Graphics.Objects
{
    public partial class GTextBox : AbstractGObjectWithActionRotatable, INumberOfDecimals, IEventHandler, IScriptSetText
    {
        #region Private Methods

        /// <summary>
        /// Removes only the element at index 0, so any later children stay and each call strips
        /// just one element.
        /// </summary>
        private void ClearText()
        {
            // There is nothing to clear before the grid exists.
            if (layoutGrid == null)
                return;

            UIElement cartesianToRemove = null;
            if (layoutGrid.Children.Count > 0)
            {
                cartesianToRemove = layoutGrid.Children[0];
            }

            if (cartesianToRemove != null)
            {
                layoutGrid.Children.Remove(cartesianToRemove);
            }
        }


        #endregion
        /// <summary>
        /// Horizontal options, including Justify; the vertical options are in the separate enum
        /// below.
        /// </summary>
        public enum TextBoxTextAlignment
        {
            Left,
            Center,
            Right,
            Justify
        }

        public enum TextBoxTextVerticalAlignment
        {
            Top,
            Center,
            Bottom
        }
    }
}
