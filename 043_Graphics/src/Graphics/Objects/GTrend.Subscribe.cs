/*
 * Connects a trend control to the engine when activated and disconnects it when deactivated. On
 * activation it loads the context menu, sets the initial duration, and adds every configured pen
 * with a starting value range taken from its tag type. It then works out the left edge of the
 * visible window from the start-date and end-date settings, subscribes the trend object and starts
 * its thread. The end-date setting is handled after the start-date one, so when both resolve, the
 * end date decides the start. Deactivation stops the thread first, then unhooks the pens and
 * date-tag events, and unsubscribes the trend object.
 */
using System;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using Graphics.Objects.Properties;
using Graphics.Objects.Trend;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.Tag;
using Microsoft.Research.DynamicDataDisplay;

namespace Graphics.Objects
{
    public partial class GTrend : AbstractGObjectWithoutAction, IEventHandler, INumberOfDecimals
    {
        #region Subscribe Methods
        /// <summary>
        ///     Subscribe to the engine
        /// </summary>
        public override void Subscribe(IEngine e, bool activate)
        {
            // The base subscription runs before the engine is handed to the trend control, so both
            // share the same engine.
            base.Subscribe(e, activate);
            suiteTrend.SetEngine(e);

            if (activate)
            {
                // IsLoadedIntensionally is forced to true only while the context menu loads, then
                // restored to whatever it was before.
                bool wasLoadedIntensionally = suiteTrend.trendObject.Plotter.IsLoadedIntensionally;
                suiteTrend.trendObject.Plotter.IsLoadedIntensionally = true;
                suiteTrend.LoadContextMenu();
                suiteTrend.trendObject.Plotter.IsLoadedIntensionally = wasLoadedIntensionally;
                // Mouse handlers are attached only once mouse navigation raises its Loaded event.
                suiteTrend.trendObject.Plotter.MouseNavigation.Loaded += AttachMouseHandlers;
                suiteTrend.trendObject.Plotter.Viewport.InitialDuration = TrendDefinitions.InitialDuration;
                suiteTrend.trendObject.g_userDefDuration = TrendDefinitions.InitialDuration;
                suiteTrend.Loaded += OnTrendLoaded;

                // Penas stays locked for the whole loop, and AddingInicialPens is true only during
                // it. Pen colours are then updated once, after all initial pens are in.
                lock (suiteTrend.trendObject.Penas)
                {
                    suiteTrend.trendObject.AddingInicialPens = true;
                    foreach (Pena pena in TrendDefinitions.InitialPens)
                    {
                        pena.CompiledObject = CompiledObject;
                        pena.DataSourceChanged += HandleDataSourceChanged;
                        if (ParentDocument != null)
                            pena.ScreenTags = ParentDocument.ScreenTags.Dic;
                        pena.Subscribe(e, activate);

                        string tagType = ViewerTagManager.GetTagType(pena.OriginalTag);
                        // Boolean pens get the range -0.2 to 1.2, leaving a margin around the 0
                        // and 1 values.
                        if (tagType == "Boolean")
                        {
                            pena.InitialMin = -0.2;
                            pena.InitialMax = 1.2;
                        }
                        else if (tagType == "Integer" || tagType == "Float")
                        {
                            double min, max;
                            // Tag properties 9 and 10 become the minimum and maximum. If either
                            // value does not parse as a double, that bound keeps its previous
                            // value.
                            if (double.TryParse(ViewerTagManager.GetTagProperty(pena.OriginalTag, 9, false).Value.ToString(), out min))
                                pena.InitialMin = min;
                            if (double.TryParse(ViewerTagManager.GetTagProperty(pena.OriginalTag, 10, false).Value.ToString(), out max))
                                pena.InitialMax = max;
                        }

                        suiteTrend.trendObject.AddPena(pena, activate);
                        suiteTrend.InitializeSpcPens(pena);
                    }
                    suiteTrend.trendObject.AddingInicialPens = false;
                    suiteTrend.trendObject.UpdatePenColors(null);
                }

                suiteTrend.trendObject.Duration = TrendDefinitions.InitialDuration;
                suiteTrend.trendObject.CalculateInterval(Size._Width);
                // This is the default start when no date setting applies. For example, at 10:00
                // with a one-hour initial duration, the window starts at 09:00.
                System.DateTime initialDate = System.DateTime.Now - TrendDefinitions.InitialDuration;

                string tagInitialDate = trendDefinitions.TagInitialDate;
                if (!string.IsNullOrEmpty(tagInitialDate))
                {
                    // A leading "@" marks the setting as a tag name. Replace strips every "@" in
                    // the string, not only the first.
                    if (tagInitialDate.StartsWith("@"))
                    {
                        initialDateTag = ViewerTagManager.GetTagProperty(tagInitialDate.Replace("@", ""), 0, true);
                        // The event is created and stored even when the tag lookup returns null.
                        // Aux labels it as the start-date event.
                        startEvent = e.CreateEvent(EngEventType.Simple, TagEventType.Asynchronous);
                        startEvent.Info = initialDateTag;
                        startEvent.Handler = this;
                        startEvent.Aux = "TagInitialDate";
                        if (initialDateTag != null)
                        {
                            initialDateTag.Subscribe(startEvent, activate, false);
                            // The tag's current date value replaces the default start.
                            initialDate = initialDateTag.ValueDateTime;
                            suiteTrend.trendObject.Plotter.Viewport.AxisChanged = true;
                        }
                    }
                    else
                    {
                        try
                        {
                            var format = ProjectSettingsHandler.DateTimeFormatWithSeparator;
                            // A literal date must match the project date-time format under the
                            // current thread's culture. If parsing throws, a warning is logged and
                            // the default start is kept.
                            initialDate = System.DateTime.ParseExact(tagInitialDate, format, System.Threading.Thread.CurrentThread.CurrentCulture);
                            suiteTrend.trendObject.Plotter.Viewport.AxisChanged = true;
                        }
                        catch (Exception e1)
                        {
                            // The warning shows the start date that remains in effect.
                            string messageStr1 = string.Format(StringTable.Trend_Error_Parse_InitialDate, Name.Text, initialDate.ToLongDateString());
                            MessageData message1 = new MessageData(messageStr1, ParentDocument != null ? ParentDocument.Name : "",
                                new GraphicEditorReference());
                            RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Warning, message1);
                        }
                    }
                }

                string d = trendDefinitions.TagEndDate;
                if (!string.IsNullOrEmpty(d))
                {
                    if (d.StartsWith("@"))
                    {
                        // Same as the start-date tag path, except that the window's start is
                        // derived backwards from the end date.
                        endDateTag = ViewerTagManager.GetTagProperty(d.Replace("@", ""), 0, true);
                        stopEvent = e.CreateEvent(EngEventType.Simple, TagEventType.Asynchronous);
                        stopEvent.Info = endDateTag;
                        stopEvent.Handler = this;
                        stopEvent.Aux = "TagEndDate";
                        if (endDateTag != null)
                        {
                            endDateTag.Subscribe(stopEvent, activate, false);
                            // An end date equal to default(DateTime) sets the start to default
                            // too. Otherwise start is end minus duration; for example, end 12:00
                            // with two hours gives 10:00.
                            if (endDateTag.ValueDateTime != default(System.DateTime))
                                initialDate = endDateTag.ValueDateTime - TrendDefinitions.InitialDuration;
                            else
                                initialDate = default(System.DateTime);
                            suiteTrend.trendObject.Plotter.Viewport.AxisChanged = true;
                        }
                    }
                    else
                    {
                        try
                        {
                            var format = ProjectSettingsHandler.DateTimeFormatWithSeparator;
                            // A literal end date is parsed with the same format and culture as the
                            // start date.
                            System.DateTime endDate = System.DateTime.ParseExact(d, format, System.Threading.Thread.CurrentThread.CurrentCulture);
                            if (endDate != default(System.DateTime))
                                initialDate = endDate - TrendDefinitions.InitialDuration;
                            else
                                initialDate = default(System.DateTime);
                            suiteTrend.trendObject.Plotter.Viewport.AxisChanged = true;
                        }
                        catch (Exception e1)
                        {
                            // Because the end date is handled second, the date shown here may
                            // already come from the start-date step.
                            string messageStr1 = string.Format(StringTable.Trend_Error_Parse_EndDate, Name.Text, initialDate.ToLongDateString());
                            MessageData message1 = new MessageData(messageStr1, ParentDocument != null ? ParentDocument.Name : "",
                                new GraphicEditorReference());
                            RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Warning, message1);
                        }
                    }
                }

                lastMouseActionTime = System.DateTime.Now;
                // Caching counts as off when there is no parent document.
                bool f = ParentDocument != null && ParentDocument.IsCaching;
                // The resolved start date and the start-cursor setting go to the trend object,
                // which begins its subscription.
                suiteTrend.trendObject.Subscribe(true, f, initialDate, TrendDefinitions.StartCursor, true, true);
                // The worker thread starts only after the trend object is subscribed.
                suiteTrend.StartThread();
            }
            else
            {
                // The thread is stopped before any pen is unsubscribed.
                suiteTrend.StopThread();
                // Pens are unsubscribed from the live Penas list rather than from the initial
                // definitions.
                foreach (Pena pena in suiteTrend.trendObject.Penas)
                {
                    pena.DataSourceChanged -= HandleDataSourceChanged;
                    if (ParentDocument != null)
                        pena.ScreenTags = ParentDocument.ScreenTags.Dic;
                    pena.Subscribe(e, activate);
                }

                // The date-tag events exist only if an "@" setting was seen during activation,
                // hence both checks.
                if (initialDateTag != null && startEvent != null)
                    initialDateTag.Subscribe(startEvent, false, false);
                if (endDateTag != null && stopEvent != null)
                    endDateTag.Subscribe(stopEvent, false, false);

                // The trend object is unsubscribed with caching off and the current time as its
                // date.
                suiteTrend.trendObject.Subscribe(false, false, System.DateTime.Now, false, true, true);
                // Removes the Loaded handler added during activation, so a later activation does
                // not attach it twice.
                suiteTrend.Loaded -= OnTrendLoaded;
            }
        }
        #endregion
    }
}
