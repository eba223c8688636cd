/*
 * Wires a trend chart to the engine. When activated it resolves the visible time window and
 * subscribes the chart to its data. Each pen and the inner trend object are subscribed first. The
 * start and end dates are then resolved; each comes from a live tag when prefixed with "@", or
 * otherwise from a literal date string. When deactivated, the pens and trend object are
 * unsubscribed and the date tags are released using the events created during activation.
 */
using ConfigSuite.AttributeHelper;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings.LogLevel;
using Graphics.Objects.Trend;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.Tag;
using System;

namespace Graphics.Objects
{
    public partial class GTrendScottPlot : AbstractGObjectWithoutAction,IEventHandler
    {
        public override void Subscribe(IEngine e, bool activate)
        {
            base.Subscribe(e, activate);

            // Each pen gets the compiled object, the data-source change handler and the document's
            // screen tags before its own Subscribe runs.
            foreach (Pena pen in trendDefinitions.InitialPens)
            {
                pen.CompiledObject = this.CompiledObject;
                pen.DataSourceChanged += PenSources_DataSourceChanged;
                if( ParentDocument != null)
                    pen.ScreenTags = ParentDocument.ScreenTags.Dic;
                pen.Subscribe(e, activate);
            }

            trendObject?.Subscribe(e, activate);

            // Deactivation stops here. The null-conditional calls cover date tags that were never
            // resolved, and reuse the event objects built on an earlier activation.
            if (!activate)
            {
                initialDateTag?.Subscribe(firstTagEvent, false, false);
                endDateTag?.Subscribe(endDateEvent, false, false);
                return;
            }

            TimeSpan duration = trendDefinitions.InitialDuration;
            // This is the default window that ends now. For example, with a one-hour duration at
            // 10:00 the window starts at 09:00.
            DateTime initialTime = DateTime.Now - duration;

            trendObject.TagInitialDate = trendDefinitions.TagInitialDate;

            if (!string.IsNullOrEmpty(trendObject.TagInitialDate))
            {
                if (trendObject.TagInitialDate.StartsWith("@"))
                {
                    // Every "@" is stripped from the text, not only the leading one, before the
                    // tag lookup.
                    initialDateTag = ViewerTagManager.GetTagProperty(trendObject.TagInitialDate.Replace("@", ""), 0, true);
                    // Both date events share this object as handler and differ in their Info tag
                    // and Aux label.
                    firstTagEvent = e.CreateEvent(Kernel.Engine.EngEventType.Simple, Kernel.Tag.TagEventType.Asynchronous);
                    firstTagEvent.Info = initialDateTag;
                    firstTagEvent.Handler = this;
                    firstTagEvent.Aux = "TagInitialDate";

                    // The event is created even when the tag lookup returns null; in that case
                    // nothing is subscribed and the default start time is kept.
                    if (initialDateTag != null)
                    {
                        initialDateValue = initialDateTag.ValueDateTime;
                        initialDateTag.Subscribe(firstTagEvent, activate, false);
                        initialTime = initialDateTag.ValueDateTime;
                    }
                }
                else
                {
                    try
                    {
                        // A literal date is parsed with the project's separator format and the
                        // current thread culture.
                        string format = ConfigSuite.ProjectSettings.ProjectSettingsHandler.DateTimeFormatWithSeparator;
                        initialTime = DateTime.ParseExact(trendObject.TagInitialDate, format,
                            System.Threading.Thread.CurrentThread.CurrentCulture);
                    }
                    catch (Exception ex)
                    {
                        // A parse failure is logged with the object name and the start date still
                        // in effect, and the default window is kept.
                        MessageData mess = new MessageData(
                        string.Format(StringTable.Trend_Error_Parse_InitialDate, Name.Text, initialTime.ToLongDateString()),
                         ParentDocument != null ? ParentDocument.Name : "",
                         new GraphicEditorReference());
                        RuntimeLogger.Log(MessageSeverity.Error, mess);
                    }
                }
            }

            trendObject.TagEndDate = trendDefinitions.TagEndDate;

            if (!string.IsNullOrEmpty(trendObject.TagEndDate))
            {
                if (trendObject.TagEndDate.StartsWith("@"))
                {
                    endDateTag = ViewerTagManager.GetTagProperty(trendObject.TagEndDate.Replace("@", ""), 0, true);
                    endDateEvent = e.CreateEvent(Kernel.Engine.EngEventType.Simple, Kernel.Tag.TagEventType.Asynchronous);
                    endDateEvent.Info = endDateTag;
                    endDateEvent.Handler = this;
                    endDateEvent.Aux = "TagEndDate";

                    if (endDateTag != null)
                    {
                        endDateValue = endDateTag.ValueDateTime;
                        endDateTag.Subscribe(endDateEvent, activate, false);
                        // An unset tag value (default DateTime) yields default(DateTime) rather
                        // than subtracting the duration. Subtracting from DateTime.MinValue would
                        // throw.
                        initialTime = endDateTag.ValueDateTime != default(DateTime)
                            ? endDateTag.ValueDateTime - TrendDefinitions.InitialDuration
                            : default(DateTime);
                    }
                }
                else
                {
                    try
                    {
                        string format = ConfigSuite.ProjectSettings.ProjectSettingsHandler.DateTimeFormatWithSeparator;
                        DateTime endTime = DateTime.ParseExact(trendObject.TagEndDate, format,
                            System.Threading.Thread.CurrentThread.CurrentCulture);
                        // For example, an end time of 12:00 with a one-hour duration gives a start
                        // of 11:00. This overrides any start computed from the initial date.
                        initialTime = endTime != default(DateTime)
                            ? endTime - TrendDefinitions.InitialDuration
                            : default(DateTime);
                    }
                    catch (Exception ex)
                    {
                        MessageData mess = new MessageData(
                        string.Format(StringTable.Trend_Error_Parse_EndDate, Name.Text, initialTime.ToLongDateString()),
                         ParentDocument != null ? ParentDocument.Name : "",
                         new GraphicEditorReference());
                        RuntimeLogger.Log(MessageSeverity.Error, mess);
                    }
                }
            }

            // A start date beginning with '#' is treated the same as having no start date.
            bool initialWithoutDate = string.IsNullOrEmpty(trendObject.TagInitialDate) || trendObject.TagInitialDate.StartsWith('#');
            // Operator precedence: the range is applied when both dates are empty or the initial
            // date starts with '#', or whenever the end date starts with '#'. A null end date
            // counts as not starting with '#'.
            if ((initialWithoutDate && string.IsNullOrEmpty(trendObject.TagEndDate)) || trendObject.TagEndDate?.StartsWith('#') == true)
            {
                // The window end is the start plus the duration. The X limits use OLE Automation
                // dates, so the 09:00–10:00 example becomes two fractional day numbers.
                trendObject.UpdateTime(initialTime + duration, duration, "", 2);
                trendObject.SetLimitsX(initialTime.ToOADate(), (initialTime + duration).ToOADate());
                trendObject.SetLimitsY();
            }

            // SPC pen initialisation runs last, after the time range has been set.
            foreach (Pena pen in TrendDefinitions.InitialPens)
            {
                trendObject.InitializeSpcPens(pen);
            }
        }
    }
}
