/*
 * Sets the default title and subtype for a scatter graph and adds line breaks to the inherited
 * HTML expression text when historical dates come from prefixed tag names. HTMLExpressions starts
 * from the base text, then handles the start date and the end date the same way, one after the
 * other.
 */
using ConfigSuite;

namespace Graphics.Objects.ChartObjects
{
    /// <summary>
    /// Graph object.
    /// </summary>
    public partial class GScatterGraph : GAbstractGraph
    {
        /// <summary>
        /// Settings for the default object
        /// </summary>
        public override void SetDefaults()
        {
            // The base defaults run first, so the title and subtype set below override anything
            // the base assigned.
            base.SetDefaults();
            Title.Expression = "Line Chart";
            Config.SubType.SelectedIndex = 1;
        }
        public override string HTMLExpressions
        {
            get
            {
                string exps = base.HTMLExpressions;
                // Nothing is added unless historical data is on, and only selector index 1 is
                // handled for each date.
                if (Config.HistoricalData.Value)
                {
                    if (Config.HistoricalDataDates.IndexCBStart == 1)
                    {
                        string startdate = Config.HistoricalDataDates.TagNameStartDate;
                        bool b = false;
                        // The tag name must not be null here, because StartsWith would throw; b
                        // records the prefix before stripping changes the string.
                        if (startdate.StartsWith("@") || startdate.StartsWith('#'))
                        {
                            b = true;
                        }
                        if (startdate.StartsWith("@"))
                        {
                            startdate = startdate.Substring(1);
                        }
                        // This runs after the '@' strip, so "@#T" becomes "#T" and then "T#".
                        if (startdate.StartsWith('#'))
                        {
                            startdate = startdate.Substring(1);
                            startdate += "#";
                        }
                        // One newline is added for each prefixed date, so two prefixed dates give
                        // two newlines.
                        if (b)
                        {
                            exps += "\n";
                        }
                    }
                    if (Config.HistoricalDataDates.IndexCBEnd == 1)
                    {
                        string enddate = Config.HistoricalDataDates.TagNameEndDate;
                        bool b = false;
                        // The end tag name gets the same handling as the start date.
                        if (enddate.StartsWith("@") || enddate.StartsWith('#'))
                        {
                            b = true;
                        }
                        if (enddate.StartsWith("@"))
                        {
                            enddate = enddate.Substring(1);
                        }
                        if (enddate.StartsWith('#'))
                        {
                            enddate = enddate.Substring(1);
                            enddate += "#";
                        }
                        if (b)
                        {
                            exps += "\n";
                        }
                    }
                }
                return exps;
            }
        }
    }
}
