/*
 * Resets the trend's cached state and restarts it live. Online points are finalized, each initial
 * pen is cleared and seeded with its tag's current value, the paused state is matched to the
 * configured start mode, and then the worker threads and fit timer are started again.
 */
using System;
using Graphics.Objects.Properties;
using Graphics.Objects.Trend;
using Microsoft.Research.DynamicDataDisplay.DataSources;
using Microsoft.Research.DynamicDataDisplay.DataSources.OneDimensional;

namespace Graphics.Objects
{
    public partial class GTrend : AbstractGObjectWithoutAction, Kernel.Tag.IEventHandler, INumberOfDecimals
    {
        #region Methods
        public override void InitializeCacheFunctions()
        {
            base.InitializeCacheFunctions();

            suiteTrend.FinalizeOnlinePoints();

            suiteTrend.trendObject.RegisterUpdateAllScalesEvent(false);

            // Each pen's scale limits and pending points are reset before seeding, so the pen
            // restarts from the current reading alone.
            foreach (var pena in TrendDefinitions.InitialPens)
            {
                pena.ResetMinMaxScale();
                pena.ResetPointsToAdd();
                var dpd = pena.getPenaTagProperty();
                // A pen with a tag property gets one time-stamped point in both its source and its
                // pending list; a pen without one gets no seed point.
                if (dpd != null)
                {
                    pena.Source.Collection.Add(new DatePoint(){Value = dpd.ValueReal, Timestamp = DateTime.Now});
                    pena.PointsToAdd.Add(new DatePoint(){Value = dpd.ValueReal, Timestamp = DateTime.Now});
                }

                pena.Source.InitializeVirtualPoints(DateTime.Now, null);
                pena.IsCached = false;
            }

            // Pause or Play runs only when the viewport's state differs from the configured start
            // mode.
            if (TrendDefinitions.StartPaused)
            {
                if (suiteTrend.trendObject.Plotter.Viewport.IsPaused == false)
                {
                    Pause();
                }
            }
            else
            {
                if (suiteTrend.trendObject.Plotter.Viewport.IsPaused)
                {
                    Play();
                }
            }

            suiteTrend.StartThread();

            // The scale flag is cleared so that scale initialization counts as not yet done.
            suiteTrend.trendObject.HasInitScales = false;

            suiteTrend.trendObject.InitInitialFitTimer();

            // The update thread starts last, after the pens, pause state and scale flag are set.
            StartUpdateThread();
        }
        #endregion
    }
}
