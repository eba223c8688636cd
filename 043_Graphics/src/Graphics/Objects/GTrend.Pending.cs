using System.Collections.Generic;
using Microsoft.Research.DynamicDataDisplay;

namespace Graphics.Objects
{
    public partial class GTrend
    {
        /// <summary>
        /// Pens added before the trend control was loaded, each with the pen properties stored
        /// for it meanwhile; OnTrendLoaded puts them on the chart and applies the properties.
        /// </summary>
        private Dictionary<IPena, Dictionary<string, string>> _previousSkinOptions;

        // The pieces add a pen to the loaded chart under these names; PenaSetCalcules does it
        // (source, subscription, history, scales, SPC lines).
        private void InitializePenDynamically(Trend.Pena pen) => PenaSetCalcules(pen);
        private void AddPenToTrend(Trend.Pena pen) => PenaSetCalcules(pen);
    }
}
