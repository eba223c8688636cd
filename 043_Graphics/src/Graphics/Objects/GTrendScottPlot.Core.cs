using System;
using System.Windows.Media;
using Graphics.Objects.Properties;
using Graphics.Objects.Trend;

namespace Graphics.Objects
{
    public partial class GTrendScottPlot
    {
        /// <summary>The screen tags of the document, for the pens' tag pickers.</summary>
        private DictionaryOfScreenTags GetScreenTags()
        {
            return ParentDocument?.ScreenTags;
        }

        // The preview registers the same screen-tag source under this name.
        private DictionaryOfScreenTags ExecuteEvent() => GetScreenTags();

        /// <summary>
        /// A pen got a new data source (its tag changed): once it is attached again, the plot is
        /// redrawn on the trend's dispatcher.
        /// </summary>
        private void PenSources_DataSourceChanged(DataSourceChangedArgs args)
        {
            if (args == null || args.isStarting || trendObject == null)
                return;
            trendObject.Dispatcher.BeginInvoke(new Action(trendObject.Refresh));
        }

        /// <summary>
        /// Builds a pen from the arguments of the script's AddPen (as GTrend.AddPen does; invalid
        /// line style, marker and sigma fall back to their defaults, an invalid colour to black).
        /// </summary>
        private Pena CreateScriptPen(string tagName, string description, int lineStyle, double thickness, string penColor, bool interpol,
            int marker, bool showLegend, bool showSpcMin, bool showSpcMax, bool showSpcAvg, bool showSpcDev, int spcDevSigma)
        {
            Pena p = new(null)
            {
                OriginalTag = tagName,
                Tag = tagName
            };
            p.CompiledObject = CompiledObject;
            p.NumberOfDecimals = NumberOfDecimals.Value;
            p.Description = description == "?????" ? string.Empty : description;
            p.IndexLineStyle = lineStyle < 0 || lineStyle > 4 ? 0 : lineStyle;
            p.Thickness = thickness;
            p.IsInterpol = interpol;
            p.IndexMarkerType = marker < 0 || marker > 2 ? 0 : marker;
            p.ShowInLegend = showLegend;
            p.SPC_Min = showSpcMin;
            p.SPC_Max = showSpcMax;
            p.SPC_Average = showSpcAvg;
            p.SPC_StandardDeviation = showSpcDev;
            p.Spc_StandardDeviationSigmaIndex = (spcDevSigma < 1 || spcDevSigma > 3 ? 2 : spcDevSigma) - 1;
            try
            {
                p.PenColor = new BrushConverter().ConvertFromString(penColor) as SolidColorBrush;
            }
            catch (Exception)
            {
                p.PenColor = Brushes.Black;
            }
            if (ParentDocument != null)
                p.ScreenTags = ParentDocument.ScreenTags.Dic;
            return p;
        }
    }
}
