/*
 * Changes how chart line series are drawn (dash pattern and stroke thickness) and sets the chart's
 * default title, legend and alignment settings. Both style methods build a new Polyline Style,
 * copy over the setters of the series' current PolylineStyle except the ones they replace, add
 * their own setters and assign the result. A Style that is already in use is sealed and cannot be
 * edited, so it is rebuilt rather than changed. Because each method keeps the other's setters, a
 * thickness set earlier survives a line type change, and a dash pattern survives a thickness
 * change.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls.DataVisualization.Charting;
using System.Windows.Media;
using System.Windows.Shapes;
using Kernel.Tag;
using Graphics.Objects.Properties;

namespace Graphics.Objects.ChartObjects
{
    public partial class GAbstractGraph : AbstractGObjectWithoutAction, IEventHandler, INumberOfDecimals
    {
	    /// <summary>
	    /// Type 0 draws a solid line, 1 a dashed line and 2 a dotted line. A missing chart, an
	    /// index past the last series, a type outside 0 to 2 or a series that is not a LineSeries
	    /// leaves the style unchanged.
	    /// </summary>
	    public void ChangeLineType(int serieNumber, int type)
        {
            if (_chart != null && _chart.Series.Count > serieNumber)
            {
                var serie = _chart.Series[serieNumber];

                if (type < 0)
                    return;

                if (type >= 3)
                    return;

                if (!(serie is LineSeries))
                    return;

                var oldPolylineStyle = ((LineSeries)serie).PolylineStyle;

                var polylineStyle = new Style(typeof(Polyline));

                if (oldPolylineStyle != null)
                {
                    foreach (Setter item in oldPolylineStyle.Setters)
                    {
                        // Removes the dash-related setters so the pattern chosen below replaces
                        // the old one instead of stacking on it.
                        if (item.Property.Name != "StrokeDashArray" && item.Property.Name != "StrokeStartLineCap"
                                                                    && item.Property.Name != "StrokeDashCap")
                            polylineStyle.Setters.Add(item);

                    }

                }

                switch (type)
                {   
                    // No dash setter is added here, and the old ones were removed above, so the
                    // line goes back to solid.
                    case 0:
                    {
                        break;
                    }
                    case 1:
                    {
                        // Dash array values are multiples of the stroke thickness, so a thickness
                        // of 2 gives a 4 pixel dash followed by a 6 pixel gap.
                        polylineStyle.Setters.Add(
                            new Setter(
                                Polyline.StrokeDashArrayProperty,
                                new DoubleCollection(new[] { 2.0, 3, 2 })));

                        break;
                    }
                    case 2:
                    {
                        // Zero-length dashes only show up because of the round caps set below,
                        // which draw each one as a dot as wide as the stroke. With a thickness of
                        // 2, the dots are 2 pixels wide and 4 pixels apart.
                        polylineStyle.Setters.Add(
                            new Setter(
                                Polyline.StrokeDashArrayProperty,
                                new DoubleCollection(new[] { 0.0, 2 })));

                        polylineStyle.Setters.Add(
                            new Setter(
                                Polyline.StrokeDashCapProperty,
                                PenLineCap.Round));

                        polylineStyle.Setters.Add(
                            new Setter(
                                Polyline.StrokeEndLineCapProperty,
                                PenLineCap.Round));

                        polylineStyle.Setters.Add(
                            new Setter(
                                Polyline.StrokeStartLineCapProperty,
                                PenLineCap.Round));

                        polylineStyle.Setters.Add(
                            new Setter(
                                Polyline.StrokeEndLineCapProperty,
                                PenLineCap.Round));
                        break;
                    }
                    default:
                    {
                        break;
                    }
                }


                ((LineSeries)serie).PolylineStyle = polylineStyle;
                
            }
        }
        
        /// <summary>
        /// Applies the thickness to every series by index. ChangeSerieThickness skips any series
        /// that is not a line series.
        /// </summary>
        public void ChangeSeriesThickness(double thickness)
        {
            for (int i = 0; i < _chart.Series.Count; i++) ChangeSerieThickness(i, thickness);
        }

        public void ChangeSerieThickness(int serieNumber, double thickness)
        {
            if (_chart == null || _chart.Series.Count <= serieNumber) return;

            var serie = _chart.Series[serieNumber];
            if (!(serie is LineSeries)) return;

            var polylineStyle = new Style(typeof(Polyline));

            var oldPolylineStyle = ((LineSeries)serie).PolylineStyle;

            // Removes the old thickness setter so the style never holds two setters for the same
            // property.
            if (oldPolylineStyle != null)
                foreach (Setter item in oldPolylineStyle.Setters)
                    if (item.Property.Name != "StrokeThickness")
                        polylineStyle.Setters.Add(item);


            polylineStyle.Setters.Add(
                new Setter(
                    Polyline.StrokeThicknessProperty,
                    thickness));

            ((LineSeries)serie).PolylineStyle = polylineStyle;

        }

        /// <summary>
        /// A title expression that is already set is kept. The alignment options are rebuilt as
        /// Center, Left and Right with Center selected, and the legend size is replaced with a new
        /// 100 by 100 one.
        /// </summary>
        public virtual void SetDefaults()
        {
	        if(string.IsNullOrEmpty(Title.Expression))
		        Title.Expression = "Chart";

	        Title.AcceptStringConstants = true;
	        Title.AcceptNumericConstants = true;
	        Title.IsEnabled = true;
	        
            TitleFormat.Family = "Segoe UI";
            TitleFormat.Size = 18.0d;

            LegendFormat.Family = "Segoe UI";
            LegendFormat.Size = 12.0d;
  
            titleAlignment.Options = new List<string>();
            titleAlignment.Options.Add("Center");
            titleAlignment.Options.Add("Left");
            titleAlignment.Options.Add("Right");
            titleAlignment.SelectedIndex = 0;

            legendSize = new GSizeLegend();
            legendSize.Width.Value = 100;
            legendSize.Height.Value = 100;

            Config.loadSubTypes(getTypeIndex());
        }

        public override void InitializeCacheFunctions()
        {
            base.InitializeCacheFunctions();

            // Runs after the base class has set up its cache functions.
            InitReloadChart();
        }
        
    }
}
