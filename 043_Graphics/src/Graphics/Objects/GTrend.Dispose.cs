/*
 * Tears down a GTrend: for each sub-object it owns, it removes the handlers this object attached,
 * disposes the sub-object and clears the field, then calls the base class. The disposed flag makes
 * repeat calls return at once, and managed cleanup runs only when disposing is true. Within each
 * sub-object, handlers are removed before Dispose is called. The inner trendObject is unwired and
 * disposed before the outer suiteTrend control.
 */
using ConfigSuite;
using Graphics.Objects.Properties;
using Graphics.Objects.Trend;
using Kernel;
using Kernel.Tag;
using Memento;
using Microsoft.Research.DynamicDataDisplay;
using Newtonsoft.Json.Linq;
using System.Text.Json;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Xml.Serialization;
using WPFHelpers;

namespace Graphics.Objects
{
	public partial class GTrend : AbstractGObjectWithoutAction, Kernel.Tag.IEventHandler, Graphics.Objects.Properties.INumberOfDecimals
	{
		protected override void Dispose(bool disposing)
		{
			// A second call returns here. The flag is set only after base.Dispose has finished at
			// the end.
			if (this.disposed)
			{
				return;
			}

			// When disposing is false, none of the sub-objects below are touched; only
			// base.Dispose runs and the flag is set.
			if (disposing)
			{
				if (this.numberOfDecimals != null)
				{
					this.numberOfDecimals.UnregisterOnPropertyChanging(this.ProcessPropertyChanging);
					this.numberOfDecimals.UnregisterOnPropertyChanged(this.ProcessPropertyChanged);
					this.numberOfDecimals.Dispose();
					this.numberOfDecimals = null;
				}
				if (this.trendDefinitions != null)
				{
					this.trendDefinitions.UnregisterOnPropertyChanging(this.ProcessPropertyChanging);
					this.trendDefinitions.UnregisterOnPropertyChanged(this.ProcessPropertyChanged);
					this.trendDefinitions.UnregisterOnGetScreenTag(this.GetScreenTags);
					this.trendDefinitions.Dispose();
					this.trendDefinitions = null;
				}
				if (this.suiteTrend != null)
				{
					if (this.suiteTrend.trendObject != null)
					{
						if (this.suiteTrend.trendObject.Penas != null)
						{
							// Penas is walked as plain objects, so only entries that cast to Pena
							// have their DataSourceChanged handler removed. Other entries are
							// skipped.
							foreach (object pena in this.suiteTrend.trendObject.Penas)
							{
								Pena realPena = pena as Pena;
								if (realPena != null)
								{
									realPena.DataSourceChanged -= this.HandleDataSourceChanged;
								}
							}
						}
						this.suiteTrend.trendObject.Plotter.MouseNavigation.Loaded -= new RoutedEventHandler(this.AttachMouseHandlers);
						this.suiteTrend.trendObject.UnregisterGetHistoryEvent(this.ScheduleHistoryUpdate);
						// The mouse-move and preview-down handlers are removed from the navigation
						// element's parent, so this step is skipped when that element has no
						// parent.
						if (this.suiteTrend.trendObject.Plotter.MouseNavigation.Parent != null)
						{
							Mouse.RemoveMouseMoveHandler(this.suiteTrend.trendObject.Plotter.MouseNavigation.Parent, this.OnPlotMouseMove);
							Mouse.RemovePreviewMouseDownHandler(this.suiteTrend.trendObject.Plotter.MouseNavigation.Parent, this.OnPreviewMouseDown);
						}
						this.suiteTrend.trendObject.Dispose();
					}
					this.suiteTrend.PreviewMouseWheel -= new MouseWheelEventHandler(this.OnTrendMouseWheel);
					this.suiteTrend.PreviewMouseRightButtonDown -= new MouseButtonEventHandler(this.OnTrendMouseButtonDown);
					this.suiteTrend.UnregisterOnGetScreenTag(this.GetScreenTags);
					this.suiteTrend.SizeChanged -= new SizeChangedEventHandler(this.OnTrendSizeChanged);
					// The null-conditional skips cancellation when no source exists. The source is
					// cancelled but not cleared.
					this.cancellationSource?.Cancel();
					// trendShownSettings and converter are released only inside the suiteTrend
					// check, so they stay untouched when suiteTrend is null. The settings object
					// gets its notifications switched off rather than being disposed.
					if (this.trendShownSettings != null)
					{
						this.trendShownSettings.UnregisterOnPropertyChanging(this.ProcessPropertyChanging);
						this.trendShownSettings.UnregisterOnPropertyChanged(this.ProcessPropertyChanged);
						this.trendShownSettings.SetNotificationChanges(false);
						this.trendShownSettings = null;
					}
					if (this.converter != null)
					{
						this.converter.Dispose();
						this.converter = null;
					}
					this.suiteTrend.Loaded -= new RoutedEventHandler(this.OnTrendLoaded);
					this.suiteTrend.Dispose();
					// Clearing trendObject after suiteTrend.Dispose leaves the disposed control
					// with no reference to the already-disposed plotting object.
					this.suiteTrend.trendObject = null;
					this.suiteTrend = null;
					this.scrollViewer = null;
					this.contentGrid = null;
				}
				// The three brushes follow the same sequence. Change handlers are removed from the
				// brush and from its Expression, the Expression is disposed and detached, and then
				// the brush itself is disposed. The ?. calls cover a brush whose Expression is
				// null.
				if (this.backgroundBrush != null)
				{
					this.backgroundBrush.UnregisterOnPropertyChanging(this.ProcessPropertyChanging);
					this.backgroundBrush.UnregisterOnPropertyChanged(this.ProcessPropertyChanged);
					this.backgroundBrush.Expression?.UnregisterOnAcceptExpressionValueEvent(this.AcceptExpression);
					this.backgroundBrush.Expression?.UnregisterOnPropertyChanging(this.ProcessPropertyChanging);
					this.backgroundBrush.Expression?.UnregisterOnPropertyChanged(this.ProcessPropertyChanged);
					this.backgroundBrush.Expression?.Dispose();
					this.backgroundBrush.Expression = null;
					this.backgroundBrush.Dispose();
					this.backgroundBrush = null;
				}
				if (this.plotAreaBrush != null)
				{
					this.plotAreaBrush.UnregisterOnPropertyChanging(this.ProcessPropertyChanging);
					this.plotAreaBrush.UnregisterOnPropertyChanged(this.ProcessPropertyChanged);
					this.plotAreaBrush.Expression?.UnregisterOnAcceptExpressionValueEvent(this.AcceptExpression);
					this.plotAreaBrush.Expression?.UnregisterOnPropertyChanging(this.ProcessPropertyChanging);
					this.plotAreaBrush.Expression?.UnregisterOnPropertyChanged(this.ProcessPropertyChanged);
					this.plotAreaBrush.Expression?.Dispose();
					this.plotAreaBrush.Expression = null;
					this.plotAreaBrush.Dispose();
					this.plotAreaBrush = null;
				}
				if (this.toolbarBrush != null)
				{
					this.toolbarBrush.UnregisterOnPropertyChanging(this.ProcessPropertyChanging);
					this.toolbarBrush.UnregisterOnPropertyChanged(this.ProcessPropertyChanged);
					this.toolbarBrush.Expression?.UnregisterOnAcceptExpressionValueEvent(this.AcceptExpression);
					this.toolbarBrush.Expression?.UnregisterOnPropertyChanging(this.ProcessPropertyChanging);
					this.toolbarBrush.Expression?.UnregisterOnPropertyChanged(this.ProcessPropertyChanged);
					this.toolbarBrush.Expression?.Dispose();
					this.toolbarBrush.Expression = null;
					this.toolbarBrush.Dispose();
					this.toolbarBrush = null;
				}
				// The label is set to an empty string rather than null.
				this.label = "";
			}

			// The base cleanup runs for both values of disposing, and disposed is set only after
			// it returns.
			base.Dispose(disposing);
			this.disposed = true;
		}
	}
}
