/*
 * Exposes per-pen settings and the time window of the trend by looking pens up by tag name and by
 * forwarding calls to the underlying trend object. Setters search trendObject.Pens for the first
 * pen whose TagCamName equals the given name and change only that pen. A null trend object, an
 * empty name or no match makes them do nothing. Getters find the pen through FindPen2 and fall
 * back to 0 or false when none is found. Date and duration members pass straight through to
 * trendObject, and the readers return a fixed fallback value when no trend object exists.
 */
using ConfigSuite.AttributeHelper;
using Graphics.Objects.Trend;
using Kernel;
using Kernel.Messages;
using Kernel.Tag;
using System;
using System.Linq;
using System.Windows;
using ConfigSuite.ProjectSettings;
using Kernel.Helpers;
using ConfigSuite.Internationalization;

namespace Graphics.Objects
{
    public partial class GTrendScottPlot : AbstractGObjectWithoutAction, IEventHandler
    {
        #region###################################################### public methods

        public void SetPenInterpolated(string tagName, Boolean interpol)
        {
            if (trendObject != null && !string.IsNullOrEmpty(tagName))
            {
                // Only the first pen with a matching name is changed; any later pens sharing that
                // name keep their current setting.
                Pena pen = trendObject.Pens.FirstOrDefault(p => p.TagCamName == tagName);
                if (pen != null)
                {
                    pen.IsInterpol = interpol;
                }
            }
        }
        public double GetPenMin(string tagName)
        {
            double? Min = null;
            Pena pen = FindPen2(tagName);
            if (pen != null)
                Min = pen.Min;
            // When no pen is found, Min stays null and GetValueOrDefault returns 0, which callers
            // cannot tell apart from a real minimum of 0.
            return Min.GetValueOrDefault();
        }
        public void SetPenMin(string tagName, double min)
        {
            if (trendObject != null && !string.IsNullOrEmpty(tagName))
            {
                Pena pen = trendObject.Pens.FirstOrDefault(p => p.TagCamName == tagName);
                if (pen != null)
                {
                    pen.Min = min;
                }
            }
        }

        public double GetPenMax(string tagName)
        {
            double? Max = null;
            Pena pen = FindPen2(tagName);
            if (pen != null)
                Max = pen.Max;
            // Same fallback as GetPenMin: a missing pen yields 0.
            return Max.GetValueOrDefault();
        }
        public void SetPenMax(string tagName, double max)
        {
            if (trendObject != null && !string.IsNullOrEmpty(tagName))
            {
                Pena pen = trendObject.Pens.FirstOrDefault(p => p.TagCamName == tagName);
                if (pen != null)
                {
                    pen.Max = max;
                }
            }
        }

        public int GetPenMarker(string tagName)
        {
            Pena pen = FindPen2(tagName);
            if (pen != null)
                return pen.IndexMarkerType;

            return 0;
        }

        public void SetPenMarker(string tagName, int marker)
        {
            // Accepted marker indices are 0, 1 and 2. Any other value, for example 3 or -1, is
            // logged as an error naming the tag, and nothing is changed even when the pen exists.
            if (marker > 2 || marker < 0)
            {
                RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, RuntimeSource.Graphics, string.Format(StringTable.Trend_InvalidParameter, StringTable.Trend_MarkerParameter, tagName));
                return;
            }
            if (trendObject != null && !string.IsNullOrEmpty(tagName))
            {
                Pena pen = trendObject.Pens.FirstOrDefault(p => p.TagCamName == tagName);
                if (pen != null)
                {
                    pen.IndexMarkerType = marker;
                }
            }
        }

        public Boolean GetPenShowLegend(string tagName)
        {
            Pena pen = FindPen2(tagName);
            if (pen != null)
                return pen.ShowInLegend;

            return false;
        }

        public void SetPenShowLegend(string tagName, Boolean showLegend)
        {
            if (trendObject != null && !string.IsNullOrEmpty(tagName))
            {
                Pena pen = trendObject.Pens.FirstOrDefault(p => p.TagCamName == tagName);
                if (pen != null)
                {
                    pen.ShowInLegend = showLegend;
                }
            }
        }

        public void UpdateStartDate(DateTime date)
        {
            // An equal start date returns early, so the trend object's update is not called when
            // the start would not move.
            if (trendObject == null || trendObject.StartDate.Equals(date)) return;

            trendObject?.UpdateStartDate(date);
        }

        public void UpdateEndDate(DateTime date)
        {
            if (trendObject == null || trendObject.EndDate.Equals(date)) return;

            trendObject?.UpdateEndDate(date);
        }

        public void UpdateDuration(TimeSpan duration)
        {
            // As with the dates, an unchanged duration is not forwarded.
            if (trendObject == null || trendObject.Duration.Equals(duration)) return;

            trendObject?.UpdateDuration(duration);
        }

        public void UpdateDuration(int duration)
        {            
            // The int is read as a tick count in 100-nanosecond units, so 10,000,000 gives one
            // second. Unlike the TimeSpan overload, this one has no equality check and always
            // forwards.
            TimeSpan newDuration = new TimeSpan(duration);
            trendObject?.UpdateDuration(newDuration);
        }

        public void UpdateDurationEnd(int duration, DateTime date)
        {
            // Same tick conversion as UpdateDuration(int), so 600,000,000 becomes one minute
            // before being forwarded with the end date.
            TimeSpan newDuration = new TimeSpan(duration);
            trendObject?.UpdateDurationEnd(newDuration, date);
        }

        public void UpdateDurationEnd(TimeSpan duration, DateTime date)
        {
            trendObject?.UpdateDurationEnd(duration, date);
        }
        public void UpdateDurationEnd(TimeSpan duration, DateTime date, string isPreparedPensTag, int interval = 2)
        {
            // isPreparedPensTag and interval, which defaults to 2, are passed through unchanged.
            trendObject?.UpdateDurationEnd(duration, date, isPreparedPensTag, interval);
        }
        public Double GetSecondsDuration()
        {
            // Returns -1 rather than 0 when there is no trend object.
            return trendObject != null ? trendObject.GetSecondsDuration() : -1;
        }
        public TimeSpan GetTimeSpanDuration()
        {
            // Without a trend object, a zero-length span is returned.
            return trendObject != null ? trendObject.GetTimeSpanDuration() : new TimeSpan();
        }
        public DateTime GetStartDateTime()
        {
            // Without a trend object, this returns the default DateTime, which is
            // DateTime.MinValue.
            return trendObject != null ? trendObject.GetStartDateTime() : new DateTime();
        }
        #endregion
    }
}
