/*
 * Builds a designer preview of the trend control and keeps the object's state consistent across
 * serialization. UpdatePreview applies the shown-settings flags, fills each tagged initial pen
 * with two random points, applies the background and plot-area brushes, then rescales and fits the
 * plot. Before serialization, pens without a tag are dropped from the initial pen list. After
 * deserialization, fields that arrive null get defaults, taken from the live suiteTrend where one
 * exists. The isLoaded field is shared with the PreviewAlreadyStarted property.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Media;
using ConfigSuite.AttributeHelper;
using Graphics.Objects.Properties;
using Graphics.Objects.Trend;
using Kernel;
using Kernel.Tag;
using Microsoft.Research.DynamicDataDisplay;
using Microsoft.Research.DynamicDataDisplay.DataSources;
using Microsoft.Research.DynamicDataDisplay.DataSources.OneDimensional;
using XamlAnimatedGif;

namespace Graphics.Objects
{
    public partial class GTrend : AbstractGObjectWithoutAction, IEventHandler, INumberOfDecimals
    {
        #region Properties
        /// <summary>
        /// Hidden from the property browser; reading or writing it goes straight to isLoaded.
        /// </summary>
        [BrowsableAttribute(false)]
        public bool PreviewAlreadyStarted
        {
	        get => isLoaded;
	        set => isLoaded = value;
        }
        #endregion
        #region Métodos
        /// <summary>
        /// Rebuilds the preview from scratch: pens are reset, the toolbar and pen-grid options come
        /// from TrendShownSettings, and each initial pen is added with placeholder data.
        /// </summary>
        public void UpdatePreview()
        {
            // When IsSubscribed is true, the preview is left exactly as it is.
            if (this.IsSubscribed)
            {
                return;
            }

			suiteTrend.trendObject.Plotter.VerticalAxis.Visibility = Visibility.Collapsed;

			suiteTrend.trendObject.ResetPens();
            // Raised only while the initial pens are added and lowered again after the loop.
            suiteTrend.trendObject.AddingInicialPens = true;
            suiteTrend.trendObject.CustomizeTrend(
				TrendDefinitions.ShowPenArea,
				TrendShownSettings.ShowPlay.Value,
				TrendShownSettings.ShowPause.Value,
				TrendShownSettings.ShowAddPen.Value,
				TrendShownSettings.ShowSingleMultiScale.Value,
				TrendShownSettings.ShowAdjustScale.Value,
				TrendShownSettings.ShowPensDatagrid.Value,
				TrendShownSettings.ShowZoomPositive.Value,
				TrendShownSettings.ShowZoomNegative.Value,
				TrendShownSettings.ShowCursorColor.Value,
				TrendShownSettings.ShowTag.Value,
				TrendShownSettings.ShowDescription.Value,
				TrendShownSettings.ShowSample.Value,
				TrendShownSettings.ShowLineStyle.Value,
				TrendShownSettings.ShowThickness.Value,
				TrendShownSettings.ShowPenColor.Value,
				TrendShownSettings.ShowInterpolated.Value,
				TrendShownSettings.ShowMin.Value,
				TrendShownSettings.ShowCursorValue.Value,
				TrendShownSettings.ShowMax.Value,
				TrendShownSettings.ShowReset.Value,
				TrendShownSettings.ShowMarker.Value,
				TrendShownSettings.ShowShowLegend.Value,
				TrendShownSettings.ShowHide.Value,
				TrendShownSettings.ShowSPC.Value,
				TrendShownSettings.ShowRemove.Value,
				TrendShownSettings.ShowTagValue.Value);

	        // A pen with a null or empty Tag is skipped entirely, so it gets no source and is not
	        // added to the plot.
	        foreach (var pen in TrendDefinitions.InitialPens)
	        {
		        var now = DateTime.Now;
		        var t = now.TimeOfDay;
		        var random = new Random(t.Milliseconds);

		        if (string.IsNullOrEmpty(pen.Tag))
			        continue;

		        // The source must be initialized before the casts below, which treat pen.Source as
		        // an ObservableDataSource of timed points. Each pen then gets two points with
		        // values in [-2000, 1999], stamped now and five seconds later, so every pen draws
		        // one sloped segment.
		        pen.InitializeSource(suiteTrend.trendObject.Plotter, TrendDefinitions.InitialDuration, DateTime.Now);
                suiteTrend.trendObject.AddPena(pen, false);

                (pen.Source as ObservableDataSource<ITimedDataPoint>).Collection.Add(new DatePoint()
                {
	                Value = random.Next(-2000, 2000),
	                Timestamp = DateTime.Now
                });
                (pen.Source as ObservableDataSource<ITimedDataPoint>).Collection.Add(new DatePoint()
                {
	                Value = random.Next(-2000, 2000),
	                Timestamp = DateTime.Now + new TimeSpan(0, 0, 5)
                });
            }
            suiteTrend.trendObject.AddingInicialPens = false;

            // Static background brushes are assigned directly here; a dynamic background is built
            // only after the plot-area brush is handled.
            if (backgroundBrush != null)
            {
	            if (!backgroundBrush.IsDynamic)
	            {
		            suiteTrend.Background = backgroundBrush.SelectedBrush;
	            }
            }

            if (plotAreaBrush != null)
            {
	            if (plotAreaBrush.IsDynamic)
		            plotAreaBrush.CreateGifBackground(suiteTrend.trendObject.Plotter.CentralGrid);
	            else
	            {
		            suiteTrend.trendObject.Plotter.CentralGrid.Background = plotAreaBrush.SelectedBrush;
	            }
            }

            if (backgroundBrush != null)
            {
	            if (backgroundBrush.IsDynamic)
		            backgroundBrush.CreateGifBackground(suiteTrend);
            }

            // Scales are refreshed before FitToView so the view fits the random points just added.
            suiteTrend.trendObject.Plotter.Viewport.UpdateMultipleScales();
            suiteTrend.trendObject.Plotter.FitToView();
		}

		/// <summary>
		/// Looks up the tag dictionary of the owning document.
		/// </summary>
		private DictionaryOfScreenTags GetScreenTags()
		{
			return ParentDocument.ScreenTags;
		}

		#endregion
		#region Serialização
		/// <summary>
		/// Runs before serialization, so pens with a null or empty Tag are never written out.
		/// Removal happens in a second loop so InitialPens is not changed while it is being
		/// enumerated.
		/// </summary>
		[OnSerializing]
        private void PruneUntaggedPens(StreamingContext sc)
        {
	        List<Pena> initialList = new List<Pena>();
	        var pensToRemove = initialList;

			foreach (var pen in TrendDefinitions.InitialPens)
            {
                if (string.IsNullOrEmpty(pen.Tag))
                    pensToRemove.Add(pen);
            }

            foreach (var pen in pensToRemove)
            {
                TrendDefinitions.InitialPens.Remove(pen);
            }
        }

        /// <summary>
        /// Runs after deserialization and replaces any null setting with a usable default, so later
        /// code can use these fields without null checks.
        /// </summary>
        [OnDeserialized]
        private void FinishDeserialized(StreamingContext sc)
        {
            if (trendShownSettings == null)
            {
                trendShownSettings = new GTrendShownSettings();
            }

            // When a suiteTrend exists, its current background becomes the saved value; otherwise
            // the default is Transparent.
            if (backgroundBrush == null)
            {
	            backgroundBrush = new GPropBrush();
	            if (suiteTrend != null)
		            backgroundBrush.SelectedBrush = suiteTrend.Background;
	            else
					backgroundBrush.SelectedBrush = Brushes.Transparent;
			}

            if (plotAreaBrush == null)
            {
	            plotAreaBrush = new Properties.GPropBrush();
	            if (suiteTrend != null)
		            plotAreaBrush.SelectedBrush = suiteTrend.trendObject.Plotter.CentralGrid.Background;
	            else
	                plotAreaBrush.SelectedBrush = Brushes.Transparent;
			}

			// Without a suiteTrend, the toolbar falls back to a fixed solid colour, RGB(238, 245,
			// 253).
			if (toolbarBrush == null)
			{
				toolbarBrush = new GPropBrush();
				if (suiteTrend != null)
					toolbarBrush.SelectedBrush = suiteTrend.trendObject.ToolbarBrush;
				else
					toolbarBrush.SelectedBrush = new SolidColorBrush(System.Windows.Media.Color.FromRgb(238, 245, 253));
			}

			// A newly created decimals setting is marked to use the default.
			if (numberOfDecimals == null)
            {
                numberOfDecimals = new GNumberOfDecimals();
                numberOfDecimals.UseDefault = true;
            }

			// Any stored skin options are emptied and released after loading.
			if (_previousSkinOptions != null)
            {
                _previousSkinOptions.Clear();
                _previousSkinOptions = null;
            }
        }
		#endregion
    }
}
