#nullable disable
using Kernel;
using Kernel.Tag;
using System.Collections.Generic;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Drawing;
using Graphics.Objects.Externals.iTextSharp.text;
using Graphics.Objects.Properties;
using DynamicData.TagsGroupEditor;
using DynamicData.TagsGroupEditor.Serialization;
using DynamicData.Scripts;
using DynamicData.Kernel.ScriptCode.Models;
using Graphics.Objects.Externals.iTextSharp.text.pdf;
using DynamicData.Kernel.Device;
using System.Windows.Controls.DataVisualization.Charting;
using Graphics.Properties;
using Graphics.Serialization.Construction;
using Graphics.Serialization;
using Graphics.Objects.SE.NumberParse;
using Graphics.Templates.Types;
using ConfigSuite;
using DynamicData.Kernel;
using FontFamily = System.Windows.Media.FontFamily;
using Graphics.Behaviors;
using Graphics.Templates;
using Graphics.EditorComponents;

namespace Graphics.Objects
{
    public partial class GTextBox : AbstractGObjectWithActionRotatable, INumberOfDecimals, IEventHandler, IScriptSetText
    {
        #region Private Methods

        /// <summary>
        /// Removes only the first child of the layout grid, if there is one; any later children
        /// stay in place. Calling it on an empty grid, or before the grid exists, does nothing.
        /// </summary>
        private void ClearText()
        {
            // The layout grid can still be null here, so the method returns early rather than
            // touching its children.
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
        /// Horizontal alignment choices for the box text; Justify has no counterpart in the
        /// vertical enum.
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
