/*
 * Fills the graph-editor preview of the trend with placeholder curves. UpdatePreview clears the
 * pens, then UpdatePlot gives each initial pen a three-point random signal spread over the initial
 * duration and sets the axis limits to that time window before the plot is redrawn.
 */
using Graphics.Objects.Trend;
using Kernel.Tag;
using ScottPlot.Plottables;
using System;

namespace Graphics.Objects
{
    /// <summary>
    /// L'objet générique de la bibliothèque des objets graphiques
    /// </summary>
    public partial class GTrendScottPlot : AbstractGObjectWithoutAction, IEventHandler
    {
        #region Private methods
        /// <summary>
        /// Rafraichie les courbes du trend en utilisant <see cref="Pena"/> comme source de donnée
        /// </summary>
        /// <param name="refreshRage">Duppée du trend</param>
        private void UpdatePlot(TimeSpan refreshRage)
        {
            this.trendDefinitions.RegisterOnGetScreenTag(new GTrendDefinitions.ScreenTags(ExecuteEvent));
            // Three points one step apart end at now, so they cover two thirds of the window; a 90
            // s duration gives step 30 and points at now-60 s, now-30 s and now.
            double step = refreshRage.TotalSeconds / 3;
            double[] sample;
            for (int i = 0; i < TrendDefinitions.InitialPens.Count; i++)
            {
                Pena pena = TrendDefinitions.InitialPens[i];
                // Placeholder Y values stay within the -100 to 100 range that the Y limits below
                // use.
                sample = ScottPlot.Generate.RandomSample(3, -100, 100);
                double[] dataXs1 = new double[] { DateTime.Now.AddSeconds(-2 * step).ToOADate(), DateTime.Now.AddSeconds(-step).ToOADate(), DateTime.Now.ToOADate() };

                SignalXY newSignalSource = trendObject.CreateSignalXY(dataXs1, sample, pena, i == 0);
                pena.InitScottPlotSource();
                pena.ScottPlotSource.SignalXY = newSignalSource;
                trendObject.Pens.Add(pena);
                trendObject.UpdatePenColors(pena);
            }

            // X limits are OLE Automation dates covering the whole duration back from now,
            // matching the X sample dates.
            this.trendObject.SetLimits((DateTime.Now - refreshRage).ToOADate(), DateTime.Now.ToOADate(), -100, 100, -1);

            if (this.trendDefinitions.StartCursor)
            {
                this.trendObject.SetCursor(TrendDefinitions.InitialDuration / 90);
            }
            return;
        }
        #endregion Private methods

        #region Public methods

        /// <summary>
        /// Update preview in grapheditor
        /// </summary>
        public void UpdatePreview()
        {
            if (this.trendObject == null)
            {
                return;
            }

            // Existing pens are removed first because UpdatePlot adds every initial pen again.
            trendObject.RemoveAllPens();
            TimeSpan x = this.trendDefinitions.InitialDuration;
            this.UpdatePlot(x);
            this.trendObject.Refresh();
            return;
        }
        #endregion Public methods
    }
}
