/*
 * Declares a script chart with title, color and grid border settings, plus methods that change
 * title and legend fonts and legend size.
 */
using System.Windows;

namespace Graphics.Objects.ScriptObjects
{
    public interface IChart : IAbstractGObject
    {
        string Title { get; set; }
        string TitleHorizontalAlignment { get; set; }
        /// <summary>
        /// Colors are passed as strings.
        /// </summary>
        string BackgroundColor { get; set; }
        string PlotAreaColor { get; set; }
        bool ShowGridBorder { get; set; }
        void UpdateTitleFormat(string family, int size, bool isBold, bool isItalic);
        void UpdateLegendFormat(string family, int size, bool isBold, bool isItalic);
        void UpdateLegendSize(double width, double height);
    }
}
