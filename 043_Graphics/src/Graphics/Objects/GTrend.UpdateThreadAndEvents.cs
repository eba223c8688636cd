/*
 * Part of the trend graph object: it keeps a trend's start and end dates and its date tags in
 * step, reacts to tag events, limits mouse input to the plot, and swaps pen data sources. It also
 * adds derived SPC pens, clones the object and exposes its brush and settings properties.
 * StartUpdateThread runs SynchronizeTagDates on a pool task, and StopUpdateThread ends it through
 * the shared cancellation source. ProcessEvent carries dates the other way, from tag values into
 * the trend. Every path goes through suiteTrend.trendObject, which holds the plotter, the pens and
 * the date range.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using ConfigSuite;
using Microsoft.Research.DynamicDataDisplay;
using Kernel.Tag;
using System.Windows;
using System.Windows.Input;
using Graphics.Objects.Trend;
using System.Collections.Generic;
using System.Windows.Media;

namespace Graphics.Objects
{
    /// <summary>
    /// Represents a trend graph object. Inherits from <see cref="AbstractGObjectWithoutAction"/>, with trend specific properties.
    /// </summary>
    public partial class GTrend : AbstractGObjectWithoutAction, IEventHandler, Properties.INumberOfDecimals
    {
        #region Private Methods

        /// <summary>
        /// Adds a hidden SPC pen derived from sourcePena and records it in DicPenasSpc under that
        /// source pen. Its brush keeps the given RGB at half the alpha: an alpha of 255 gives
        /// 255*0.5 = 127.5, which the byte cast truncates to 127. The pen's tag is the source tag
        /// plus "_" plus newGraphName.
        /// </summary>
        private void AddSourcePen(IPena sourcePena, string newGraphName, SolidColorBrush newGraphColor, TimeSpan pollSpan, DateTime pollStart)
        {
            Pena newGraph;
            List<IPena> newPenas;

            // The first derived pen for a source creates the list that the dictionary stores.
            // Later calls append to that list.
            if (!suiteTrend.trendObject.DicPenasSpc.ContainsKey(sourcePena))
            {
                newGraph = new Pena(
                    new Properties.GPropBrush()
                    {
                        SelectedBrush = new SolidColorBrush(Color.FromArgb(
                            (byte)(newGraphColor.Color.A * 0.5), newGraphColor.Color.R, newGraphColor.Color.G, newGraphColor.Color.B))
                    }); ;

                newGraph.Tag = sourcePena.Tag + "_" + newGraphName;
                newGraph.ShowInLegend = false;
                newGraph.IsSpc = true;
                // The pen's source is set up on the trend's plotter with the given poll span and
                // start before the pen is added to the trend.
                newGraph.InitializeSource(suiteTrend.trendObject.Plotter, pollSpan, pollStart);

                newPenas = new List<IPena>();
                newPenas.Add(newGraph);
                suiteTrend.trendObject.DicPenasSpc.Add(sourcePena, newPenas);
                suiteTrend.trendObject.AddPena(newGraph, true);
            }
            else
            {
                newPenas = suiteTrend.trendObject.DicPenasSpc[sourcePena];

                newGraph = new Pena(
                    new Properties.GPropBrush()
                    {
                        SelectedBrush = new SolidColorBrush(Color.FromArgb(
                            (byte)(newGraphColor.Color.A * 0.5), newGraphColor.Color.R, newGraphColor.Color.G, newGraphColor.Color.B))
                    }); ;
                newGraph.Tag = sourcePena.Tag + "_" + newGraphName;
                newGraph.ShowInLegend = false;
                newGraph.IsSpc = true;
                newGraph.InitializeSource(suiteTrend.trendObject.Plotter, pollSpan, pollStart);
                newPenas.Add(newGraph);
                // The list read above is the same instance already held in the dictionary, so this
                // assignment only rewrites the entry with it.
                suiteTrend.trendObject.DicPenasSpc[sourcePena] = newPenas;
                suiteTrend.trendObject.AddPena(newGraph, true);
            }
        }

        /// <summary>
        /// Blocking loop that writes the trend's initial and end dates to the bound date tags whenever they differ.
        /// </summary>
        private void SynchronizeTagDates()
        {
            try
            {
                while (true)
                {
                    // The disposed flag is checked on every pass, and a disposed object leaves the
                    // loop without clearing cancellationSource.
                    if (disposed)
                        return;

                    // Throws OperationCanceledException once StopUpdateThread has cancelled the
                    // token, and the catch below ends the loop.
                    cancellationToken.ThrowIfCancellationRequested();

                    // No tag is written while the trend reports WaitingTagChanges or while
                    // suiteTrend is null. The loop keeps polling in those cases.
                    if (suiteTrend != null && !suiteTrend.trendObject.WaitingTagChanges)
                    {
                        if (initialDateTag != null)
                        {
                            // A tag is written only when its value differs from the trend's date,
                            // so an unchanged date causes no writes.
                            if (initialDateTag.ValueDateTime != suiteTrend.trendObject.InitialDate)
                            {
                                initialDateTag.Value = suiteTrend.trendObject.InitialDate;
                            }
                        }

                        if (endDateTag != null)
                        {
                            if (endDateTag.ValueDateTime != suiteTrend.trendObject.EndDate && !suiteTrend.trendObject.WaitingTagChanges)
                            {
                                endDateTag.Value = suiteTrend.trendObject.EndDate;
                            }
                        }
                    }

                    // The dates are polled once a second, so a cancellation is seen up to about a
                    // second after it is requested.
                    Thread.Sleep(1000);
                }
            }
            catch (OperationCanceledException)
            {
                cancellationSource = null;
            }
        }

        private void StartUpdateThread()
        {
            // Each start creates a new source. Its token is the one the loop checks, so a later
            // stop cancels only this run.
            cancellationSource = new CancellationTokenSource();
            cancellationToken = cancellationSource.Token;

            // The token is also passed to Task.Run, so the loop never starts if the token is
            // cancelled before the task is scheduled.
            Task.Run(() => { SynchronizeTagDates(); }, cancellationToken);
        }

        private void StopUpdateThread()
        {
            // Calling stop before any start, or a second time, returns without effect.
            if (cancellationSource == null)
                return;

            cancellationSource.Cancel();
            cancellationSource = null;
        }

        /// <inheritdoc/>
        public void ProcessEvent(IEvent ev)
        {
            ITagProperty tag;

            if (disposed)
                return;

            // Events whose Info is not an ITagProperty are ignored.
            tag = ev.Info as ITagProperty;

            if (tag == null)
                return;

            // Aux chooses which trend date the tag's value updates. Any other Aux value is
            // ignored.
            switch (ev.Aux)
            {
                case "TagInitialDate":
                    UpdateInitialDate(tag.ValueDateTime);
                    break;
                case "TagEndDate":
                    UpdateEndDate(tag.ValueDateTime);
                    break;
            }
        }

        private void OnPlotMouseMove(object sender, MouseEventArgs e)
        {
            if (suiteTrend == null)
                return;

            // Moves within two seconds of lastMouseActionTime, or while the trend refuses mouse
            // actions, are marked handled and dropped. For example, with a last action at
            // 10:00:00, a move at 10:00:01.5 is blocked because 10:00:02 is still later than now.
            if (lastMouseActionTime.AddSeconds(2) > DateTime.Now || !suiteTrend.trendObject.CanHandleMouseAction)
            {
                e.Handled = true;
                return;
            }

            (suiteTrend.trendObject.Plotter as Plotter2D).Viewport.IsChangingScale = true;
            // The viewport is flagged as changing scale before the move goes to the plotter's
            // mouse navigation.
            suiteTrend.trendObject.Plotter.MouseNavigation.HandleMouseMove(e);
        }

        private void OnPreviewMouseDown(object sender, MouseEventArgs e)
        {
            if (suiteTrend == null)
                return;

            // Same test as in OnPlotMouseMove: presses pass through only when the two-second gap
            // has passed and mouse actions are allowed.
            if (lastMouseActionTime.AddSeconds(2) <= DateTime.Now && suiteTrend.trendObject.CanHandleMouseAction)
                return;

            e.Handled = true;
        }

        /// <summary>
        /// Hooks both handlers on the parent of the plotter's mouse navigation. This needs
        /// suiteTrend and its plotter to already exist.
        /// </summary>
        private void AttachMouseHandlers(object sender, RoutedEventArgs e)
        {
            Mouse.AddMouseMoveHandler(suiteTrend.trendObject.Plotter.MouseNavigation.Parent, OnPlotMouseMove);
            Mouse.AddPreviewMouseDownHandler(suiteTrend.trendObject.Plotter.MouseNavigation.Parent, OnPreviewMouseDown);
        }

        /// <summary>
        /// A starting change removes the pen's source from its line graph, keeps that graph in
        /// e.graph and stops the pen's thread. A finishing change reloads the pen and reattaches it
        /// to e.graph.
        /// </summary>
        private void HandleDataSourceChanged(DataSourceChangedArgs e)
        {
            Pena pena;

            pena = (Pena)e.pen;

            if (e.isStarting)
            {
                e.graph = suiteTrend.trendObject.RemoveSourceFromLineGraph(pena);

                suiteTrend.StopPenaThread(ref pena);
            }
            else
            {
                // History for the current date range and interval is loaded before the pen rejoins
                // the graph and its thread restarts.
                pena.GetHistory(suiteTrend.trendObject.InitialDate, suiteTrend.trendObject.EndDate, suiteTrend.trendObject.Interval, suiteTrend.trendObject.Dispatcher);

                suiteTrend.trendObject.AddSourceToLineGraph(e.graph, pena);

                suiteTrend.StartPenaThread(ref pena);
            }
        }

        #endregion Private Methods
        #region Public Methods

        /// <inheritdoc/>
        public override Size getDefaultSize()
        {
            return new Size(400, 400);
        }

        /// <inheritdoc/>
        public override Size getMinimumSize()
        {
            // Smallest size, 145 by 100, allowed for the trend.
            return new Size(145, 100);
        }

        /// <inheritdoc/>
        public override Type getScriptWrapper()
        {
            return typeof(ScriptObjects.IGTrend);
        }

        /// <inheritdoc/>
        public override ScriptObjects.IAbstractGObject getScriptWrapperObject()
        {
            // Wraps this instance for scripting. The type matches the one getScriptWrapper
            // returns.
            return new ScriptObjects.ScriptGTrend(this);
        }

        /// <inheritdoc/>
        public override object Clone()
        {
            // Each of the five properties below is set from the original's Clone result, cast with
            // "as". A Clone that returns another type would leave that property null on the copy.
            GTrend trend = (GTrend)base.Clone();

            trend.TrendDefinitions = TrendDefinitions.Clone() as GTrendDefinitions;
            trend.Background = Background.Clone() as Properties.GPropBrush;
            trend.PlotAreaBrush = PlotAreaBrush.Clone() as Properties.GPropBrush;
            trend.NumberOfDecimals = NumberOfDecimals.Clone() as Properties.GNumberOfDecimals;
            trend.TrendShownSettings = TrendShownSettings.Clone() as Properties.GTrendShownSettings;

            return trend;
        }

        #endregion Public Methods
        #region Public Properties

        /// <summary>
        /// Gets the Converter for the object.
        /// </summary>
        [AttributeHelper.AttributeDescription("Description_GTrend_Converter")]
        [AttributeHelper.OrderCategory(9999)]
        [AttributeHelper.AttributeCategory("Category_Converter")]
        public GTrendConverter Converter => converter;

        /// <summary>
        /// Gets or sets the template of the trend.
        /// </summary>
        [AttributeHelper.AttributeDescription("Description_TrendDefinitions")]
        [AttributeHelper.AttributeDisplayName("DisplayName_TrendDefinitions")]
        [AttributeHelper.OrderCategory(1)]
        [AttributeHelper.AttributeCategory("Category_Configuration")]
        [AttributeHelper.AttributeTooltip("PropertyGrid_Config_TrendConfiguration")]
        public GTrendDefinitions TrendDefinitions
        {
            get { return trendDefinitions; }
            set
            {
                // Unlike Background and PlotAreaBrush, this setter raises no SetChanging or
                // SetChanged notification.
                trendDefinitions = value;
            }
        }

        /// <summary>
        /// Gets or sets the trend shown settings form
        /// </summary>
        [AttributeHelper.OrderCategory(2)]
        [AttributeHelper.AttributeDisplayName("DisplayName_TrendShownSettings")]
        [AttributeHelper.AttributeDescription("Description_TrendShownSettings")]
        [AttributeHelper.AttributeTooltip("PropertyGrid_Config_TrendCustomizeArea")]
        [AttributeHelper.AttributeCategory("Category_Configuration")]
        public Properties.GTrendShownSettings TrendShownSettings
        {
            get { return trendShownSettings; }
            set
            {
                trendShownSettings = value;
            }
        }

        #endregion Public Properties

        /// <summary>
        /// Gets or sets the color of the trend's background.
        /// </summary>
        [AttributeHelper.AttributeTooltip("PropertyGrid_Brushes_Background")]
        [AttributeHelper.AttributeDescription("Description_BackgroundColor")]
        [AttributeHelper.AttributeDisplayName("DisplayName_BackgroundColor")]
        [Browsable(false)]
        public Properties.GPropBrush Background
        {
            get { return backgroundBrush; }
            set
            {
                // SetChanging runs before the field changes and SetChanged after it. The two calls
                // pass different names.
                base.SetChanging("TRBackground");

                backgroundBrush = value;
                SetChanged("Background");
            }
        }

        /// <summary>
        /// Brush used for the plot area of the trend. It is hidden from the property grid like
        /// Background.
        /// </summary>
        [AttributeHelper.AttributeTooltip("PropertyGrid_Brushes_PlotArea")]
        [AttributeHelper.AttributeDisplayName("DisplayName_PlotAreaBrush")]
        [Browsable(false)]
        [AttributeHelper.AttributeDescription("Description_PlotAreaBrush")]
        public Properties.GPropBrush PlotAreaBrush
        {
            get { return plotAreaBrush; }
            set
            {
                // Same notification order as Background: SetChanging, then the assignment, then
                // SetChanged.
                base.SetChanging("TRPlotAreaBrush");
                plotAreaBrush = value;
                SetChanged("PlotAreaBrush");
            }
        }
    }
}
