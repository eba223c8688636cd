/*
 * Feeds a trend pen with live tag values and historical samples, and checks that the pen's tag
 * expression resolves. AttachTagEvent subscribes the pen to its tag through an engine event, and
 * ProcessEvent then receives each change. ProcessEvent sends the value to the plot, to the live
 * point list, or to a locked pending list while the viewport is paused, then refreshes TagValue.
 * GetHistory fetches samples and passes them to AddHistory, which, like SetPoints, uses
 * CheckTokenAlive to drop samples lying within interval milliseconds of an existing point.
 * Validate tries the tag first as a general tag, then as a screen-level tag, and appends error
 * messages when neither resolves.
 */
using Microsoft.Research.DynamicDataDisplay;
using Microsoft.Research.DynamicDataDisplay.DataSources;
using Microsoft.Research.DynamicDataDisplay.DataSources.OneDimensional;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Kernel.Messages;
using Kernel.History;
using System.Windows.Threading;
using System.Threading;

namespace Graphics.Objects.Trend
{
    public partial class Pena : IPena, INotifyPropertyChanged, INotifyPropertyChanging, ICloneable, IComparable, IDisposable, Kernel.Tag.IEventHandler
    {
        #region Pena
        /// <summary>
        /// Subscribes at most once: it returns early when there is no tag, an event already exists,
        /// or there is no engine. It sets isActivated, which ProcessEvent checks first, and then
        /// seeds the source with the current value stamped now so the line starts at once.
        /// </summary>
        private void AttachTagEvent(Kernel.Tag.ITagProperty tagProperty, Kernel.Engine.IEngine engine)
        {
            if (tagProperty == null)
                return;

            if (tagEvent != null)
                return;

            if (engine == null)
                return;

            tagEvent = engine.CreateEvent(Kernel.Engine.EngEventType.Simple, Kernel.Tag.TagEventType.Synchronous);
            tagEvent.Info = tagProperty;
            tagEvent.Id = 2;
            // The pen implements the handler interface, so events for this subscription come back
            // to this object.
            tagEvent.Handler = this;
            tagProperty.Subscribe(tagEvent, true, false);

            // The flag is set before the Source check, so events are accepted even when there is
            // no source to seed.
            isActivated = true;

            if (Source == null)
                return;

            Source.Collection.Add(new DatePoint { Value = tagProperty.ValueReal, Timestamp = DateTime.Now });
        }

        private static string GetTagName(object value)
        {
            // Keeps the text after the last '/', e.g. "Area/Line1/Temp" gives "Temp"; text without
            // '/' is returned whole. The cast throws if value is not a string.
            return ((string)value).Contains('/') ? ((string)value).Split('/').Last() : (string)value;
        }
        /// <summary>
        /// Exposes the pending list itself, not a copy; it stays null until an event arrives while
        /// paused.
        /// </summary>
        public List<ITimedDataPoint> ReceivedPointsOnPaused { get { return pendingPoints; } }
        /// <summary>
        /// Event from pen tagevent
        /// Add the next point of the line
        /// </summary>
        /// <param name="ev"></param>
        public void ProcessEvent(Kernel.Tag.IEvent ev)
        {
            // Events that arrive before AttachTagEvent has run, or after disposal, are ignored.
            if (!isActivated)
            {
                return;
            }

            if (IsDisposed)
            {
                return;
            }

            Kernel.Tag.ITagProperty info = ev.Info as Kernel.Tag.ITagProperty;
            if (info == null)
                return;

            // One timestamp is shared by the plot and live paths; the pending path reads the clock
            // again.
            DateTime now = DateTime.Now;
            // Routing order: a plot takes priority; otherwise an unpaused viewport gets a live
            // point; otherwise (paused or no viewport) the value is queued.
            if (plotValue != null)
            {
                // The x coordinate is the time as an OLE Automation date number.
                plotValue.AddRealPoint(now.ToOADate(), info.ValueReal);
            }
            else if (viewport != null && !viewport.IsPaused)
            {
                if (dataPoints != null)
                    dataPoints.Add(new DatePoint { Value = info.ValueReal, Timestamp = now });
            }
            else
            {
                if (pendingPoints == null)
                {
                    pendingPoints = new List<ITimedDataPoint>();
                }
                // Locking a local copy makes Exit release the same object that Enter took, even if
                // the field is replaced meanwhile; lockTaken ensures Exit runs only if the lock
                // was acquired.
                var lcopy = pendingPoints;
                bool lockTaken = false;
                try
                {
                    System.Threading.Monitor.Enter(lcopy, ref lockTaken);
                    pendingPoints.Add(new DatePoint { Value = info.ValueReal, Timestamp = DateTime.Now });
                }
                finally
                {
                    if (lockTaken) System.Threading.Monitor.Exit(lcopy);
                }
            }

            string valueString = info.ValueString;
            // Only Float tags are reformatted from exponential notation using NumberOfDecimals and
            // the current culture; other types show ValueString unchanged.
            if (info.Type == Kernel.Tag.EnumTagType.Float)
            {
                valueString = (new WPFHelpers.Converters.ExponentialToDoubleConverter()).Convert(valueString, info.GetType(), this.NumberOfDecimals, System.Globalization.CultureInfo.CurrentCulture).ToString(); ;
            }

            TagValue = valueString;
        }
        #endregion Pena

        #region HISTORY
        /// <summary>
        /// Get the history of the tag beginning at the given start
        /// Contents receibed will be passed to the pen's datasurce 
        /// </summary>
        /// <param name="start"></param>
        /// <param name="end"></param>
        public void GetHistory(DateTime start, DateTime end, Int64 interval, Dispatcher dispatcher)
        {
            if (IsDisposed)
            {
                return;
            }

            Kernel.History.HistoryItem[] history;
            // SPC pens never load history.
            if (IsSpc == true) 
            { 
                return;
            }

            history = Kernel.AppClient.HistoryClientHelper.getTagHistory(Tag, start, end, interval);

            // The history client is closed right after the fetch, before any points are added.
            Kernel.AppClient.HistoryClientHelper.Close();

            AddHistory(history, interval, dispatcher);
        }

        /// <summary>
        /// Add points from history to the plot
        /// </summary>
        /// <param name="vet">The list of points (new PenaData [])</param>
        public void AddHistory(HistoryItem[] vet, long interval, Dispatcher dispatcher)
        {
            if (IsDisposed) return;

            if (IsSpc == true) { return; }

            if (vet == null) return;

            List<ITimedDataPoint> new_points = new List<ITimedDataPoint>();

            for (int i = 0; i < vet.Length; i++)
            {
                var tag = vet[i];
                double val;
                // Values that do not parse as doubles under the current culture are skipped
                // silently.
                if (double.TryParse(tag.Value, out val))
                {
                    // A sample is dropped when any existing point is within interval ms. With
                    // interval 1000 and a point at 10:00:00.000, a sample at 10:00:00.800 (800 ms)
                    // is dropped and one at 10:00:01.500 is added. New samples are compared only
                    // with existing points, not with each other.
                    if (!Source.Collection.Any(x => CheckTokenAlive(x.Timestamp, tag.Timestamp, interval)))
                        new_points.Add(new DatePoint { Value = val, Timestamp = tag.Timestamp, });
                }
            }

            if (new_points.Count > 0)
            {
                Source.AddHistory(new_points);
            }

            // Runs even when no points were added.
            Source.UpdateFirstVirtualPoint(dispatcher);
        }

        /// <summary>
        /// Points are added one at a time, so each point is also checked against points added
        /// earlier in the same call, and the virtual first point is updated after each add.
        /// </summary>
        public void SetPoints(List<ITimedDataPoint> points, long interval, Dispatcher dispatcher)
        {
            foreach (var item in points)
            {
                if (!Source.Collection.Any(x => CheckTokenAlive(x.Timestamp, item.Timestamp, interval))){
                    Source.Collection.Add(item);
                    Source.UpdateFirstVirtualPoint(dispatcher);
                }
            }
        }

        /// <summary>
        /// Returns true when the absolute gap, floored to whole milliseconds, is at most interval.
        /// With interval 1000, a gap of 1000.9 ms floors to 1000 and counts as alive. With interval
        /// 0, only gaps under 1 ms do.
        /// </summary>
        public bool CheckTokenAlive(DateTime created, DateTime timeToCompare, long interval)
        {
            TimeSpan time;
            if (timeToCompare > created)
                time = timeToCompare - created;
            else
                time = created - timeToCompare;

            if (time.TotalMilliseconds > -1 && time.TotalMilliseconds < 0)
                return true;

            if (time.TotalMilliseconds >= 0)
                return Math.Floor(time.TotalMilliseconds) <= interval;

            return false;
        }
        #endregion

        #region VALIDATE
        /// <summary>
        /// Indicates if the class has any error in it's properties
        /// </summary>
        public bool HasError { get { return hasError; } }

        /// <summary>
        /// Validates the tag of the <see cref="Pena"/>
        /// </summary>
        /// <param name="screenTagsDic">The dictionary with all the tags of this screen</param>
        /// <returns>True when no error was found</returns>
        public bool Validate(ref List<MessageData> errors, System.Collections.Generic.Dictionary<string, string> screenTagsDic, string propertyName = "", string objectName = "", string fileName = "")
        {
            // An empty tag counts as valid and clears any earlier error.
            if (string.IsNullOrEmpty(tagValue))
            {
                hasError = false;
                return !hasError;
            }

            Kernel.Tag.GeneralTagEnumerator gen_tags = null;
            Kernel.Tag.ScreenTagEnumerator scr_tags = null;
            string a, tag = tagValue;
            object v = null;
            if (!tag.StartsWith("@"))
                tag = "@" + tag;
            //Block to validate if tag is complete/general
            gen_tags = new Kernel.Tag.GeneralTagEnumerator(tag, screenTagsDic);
            // When the enumerator yields a token, a second enumerator with no screen dictionary
            // resolves it through FindTag; a non-null result means a general tag was found.
            if (gen_tags.MoveNext())
            {
                Kernel.Tag.GeneralTagEnumerator tag_validator = new Kernel.Tag.GeneralTagEnumerator(tag, null);
                v = tag_validator.FindTag(gen_tags.Current);
                tag_validator.Dispose();
            }

            bool is_screen_level_tag = false;
            //Block to validate if tag is screen level
            if (v == null)
            {
                // Rewrites the tag into screen form, e.g. "@Speed" becomes "#Speed" for parsing.
                // After the IsValid check, the "#" is removed again so that "Speed" is looked up
                // in the dictionary.
                a = tag;
                if (a.StartsWith("@"))
                    a = a.Substring(1);
                if (!a.StartsWith("#"))
                    a = "#" + a;
                scr_tags = new Kernel.Tag.ScreenTagEnumerator(a);
                if (scr_tags.MoveNext() && scr_tags.Current.IsValid(screenTagsDic))
                {
                    
                    if (a.StartsWith("#"))
                        a = a.Substring(1);
                    
                    v = Kernel.Tag.ScreenTagEnumerator.GetMember(a, screenTagsDic);
                    
                    // A name present as a dictionary key is accepted even when GetMember returns
                    // null.
                    if (v == null && screenTagsDic.ContainsKey(a))
                        is_screen_level_tag = true;
                }
            }

            //Creates an error message based on the eventual tag parsing errors
            if (v != null || is_screen_level_tag)
                hasError = false;
            else
            {
                // Each enumerator that ran and holds a current token adds its own message, so one
                // failure can add two entries; errors must be non-null on this path.
                if (gen_tags != null && gen_tags.Current != null)
                    errors.Add(new MessageData(string.Format(ConfigSuite.Internationalization.StringTable.GeneralValidation_Error, string.Format("{0} - {1}", gen_tags.Current.ErrorCode.Key, gen_tags.Current.ErrorCode.Value), objectName, propertyName), fileName));
                if (scr_tags != null && scr_tags.Current != null)
                    errors.Add(new MessageData(string.Format(ConfigSuite.Internationalization.StringTable.GeneralValidation_Error, string.Format("{0} - {1}", scr_tags.Current.ErrorCode.Key, scr_tags.Current.ErrorCode.Value), objectName, propertyName), fileName));
                hasError = true;
            }

            // Both enumerators are disposed whether validation passed or failed.
            if (gen_tags != null)
            {
                gen_tags.Dispose();
                gen_tags = null;
            }
            if (scr_tags != null)
            {
                scr_tags.Dispose();
                scr_tags = null;
            }
            return !hasError;
        }


        #endregion

        #region DISPOSE
        /// <summary>
        /// Disposes the pen
        /// </summary>
        public void Dispose()
        {
            // Calls the disposing overload, then suppresses finalization because cleanup has
            // already run.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion DISPOSE
    }
}
