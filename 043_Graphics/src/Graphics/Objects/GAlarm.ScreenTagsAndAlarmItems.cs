/*
 * GAlarm reacts to screen tag changes by rebinding its configured alarm items and refreshing its
 * alarm list, and it exposes its start and end date tag expressions as generated script functions.
 * When a screen tag is about to change, each matching item is resubscribed, and cached alarms that
 * resolve to the same tag are dispatched under a lock on the event collection. After the change,
 * each matching item takes the new tag value, reloads its alarm fields and states, and is
 * resubscribed. For alarm type indexes other than 0, the matched items are then queried over a
 * date window and the list is refreshed on the UI thread. Both handlers do nothing when the alarm
 * type index is 2.
 */
using Graphics.Objects.Properties;
using Graphics.Objects.ViewModel;
using Kernel;
using Kernel.Alarm;
using Kernel.Engine;
using Kernel.Tag;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using Kernel.Clients;
using WPFHelpers.Compilers;
using ConfigSuite.AttributeHelper;
using WPFHelpers;

namespace Graphics.Objects
{
    public partial class GAlarm : AbstractGObjectWithoutAction, ICloneable, IEventHandler
    {
        public override global::System.Collections.Generic.IList<global::WPFHelpers.Compilers.CsToJsObject> CsToJsObjectsList
        {
            // Starts from the base list and appends one entry for each non-empty date tag name, so
            // it adds zero, one or two entries.
            get
            {
                IList<CsToJsObject> list = base.CsToJsObjectsList;

                string parsedResult = "";
                string parsedOriginalCSharpString = "";
                bool parsedCanGetValue;
                if (!string.IsNullOrEmpty(alarmConfiguration.AlarmDates.TagNameStartDate))
                {
                    var startExpression = alarmConfiguration.AlarmDates.TagNameStartDate;
                    // A missing leading '@' is added, so "Tag1" becomes "@Tag1" and the statement
                    // handed to Parse is "var a = @Tag1;".
                    if (!startExpression.StartsWith('@'))
                    {
                        startExpression = "@" + startExpression;
                    }

                    parsedOriginalCSharpString = @"var a = " + startExpression + ";";
                    // Trailing newlines are trimmed from the parse output, and the out parameter
                    // overwrites the source string variable, which serves only as scratch here.
                    parsedResult = ParentDocument.Parse(parsedOriginalCSharpString, out parsedOriginalCSharpString, false, false).TrimEnd('\n');
                    // The flag stored in the entry records whether the expression can be assigned
                    // to a tag, checked without any extra context.
                    parsedCanGetValue = GExpr.CanAssingValueToTag(startExpression, null);

                    list.Add(new CsToJsObject(GenerateCsToJsFunctionName("startDatemExpr"), parsedResult, parsedCanGetValue, "void"));
                }

                if (!string.IsNullOrEmpty(alarmConfiguration.AlarmDates.TagNameEndDate))
                {
                    var endExpression = alarmConfiguration.AlarmDates.TagNameEndDate;
                    if (!endExpression.StartsWith('@'))
                    {
                        endExpression = "@" + endExpression;
                    }

                    parsedOriginalCSharpString = @"var a = " + endExpression + ";";
                    parsedResult = ParentDocument.Parse(parsedOriginalCSharpString, out parsedOriginalCSharpString, false, false).TrimEnd('\n');
                    parsedCanGetValue = GExpr.CanAssingValueToTag(endExpression, null);

                    // Follows the same steps as the start date, but under its own generated
                    // function name.
                    list.Add(new CsToJsObject(GenerateCsToJsFunctionName("endDatemExpr"), parsedResult, parsedCanGetValue, "void"));
                }

                return list;
            }
        }

        /// <summary>
        /// Restituisce il tag corretto
        /// </summary>
        /// <param name="screenTag"></param>
        /// <param name="propertiesAndVariables"></param>
        /// <returns></returns>
        private string ResolveScreenTag(string screenTag, Dictionary<string, string> propertiesAndVariables)
        {
            // Only the enumerator's first entry is considered; if there is none, or it is not
            // valid against the map, the input string is returned unchanged.
            var enumerator = new ScreenTagEnumerator(screenTag);
            if (enumerator.MoveNext() == true && enumerator.Current.IsValid(propertiesAndVariables) == true)
            {
                screenTag = enumerator.Current.ScreenTag;
            }

            return screenTag;
        }

        public override void CompiledObject_ScreenTagChangingDelegate(string screenTagName)
        {
            if (alarmConfiguration.AlarmType.SelectedIndex == 2)
            {
                return;
            }

            var replacements = BuildScreenTagMap();
            HasTagValueType();
            foreach (GAlarmItem configuration in alarmConfiguration.TagConfig.Items)
            {
                // Names are compared after resolution against "#" plus the changing name, so
                // screenTagName "Pump" matches an item that resolves to "#Pump".
                if (ResolveScreenTag(configuration.OriginalName, replacements) == "#" + (screenTagName))
                {
                    // Passes false as the third argument, whereas UpdateItemScreenTag passes true
                    // once the change has completed.
                    configuration.Subscribe(this, this.engine, false, this.HasDescriptionGroup());

                    // Matching alarms are gathered into a separate list first, so DispatchAlarm is
                    // not called while the event collection is being enumerated.
                    var localCachedAlarms = new List<ViewModel.VMAlarm>();
                    if (this.alarmEvents != null)
                    {
                        // Locking through a local reference keeps Enter and Exit on the same
                        // object, even if the field is reassigned in the meantime.
                        var events = this.alarmEvents;
                        var lockTaken = false;
                        try
                        {
                            Monitor.Enter(events, ref lockTaken);
                            foreach (ViewModel.VMAlarm alarm in events)
                            {
                                if (ResolveScreenTag(alarm.OriginalName, replacements) == "#" + (screenTagName))
                                {
                                    localCachedAlarms.Add(alarm);
                                }
                            }

                            foreach (ViewModel.VMAlarm alarm in localCachedAlarms)
                            {
                                this.DispatchAlarm(alarm);
                            }
                        }
                        finally
                        {
                            // Exit is guarded by lockTaken, so it is never called on a monitor
                            // that was not acquired.
                            if (lockTaken)
                            {
                                Monitor.Exit(events);
                            }
                        }
                    }
                }
            }
        }

        public override void CompiledObject_ScreenTagChangedDelegate(string screenTagName)
        {
            if (alarmConfiguration.AlarmType.SelectedIndex == 2)
            {
                return;
            }

            var replacements = BuildScreenTagMap();
            var configurations = new List<Properties.GAlarmItem>();
            foreach (GAlarmItem configuration in alarmConfiguration.TagConfig.Items)
            {
                var fieldName = ResolveScreenTag(configuration.OriginalName, replacements);
                if (fieldName.Equals("#" + (screenTagName)))
                {
                    this.UpdateItemScreenTag(configuration, fieldName, screenTagName);
                    // Items are queued for a query only when the alarm type index is not 0; if
                    // none are queued, the method returns before querying.
                    if (alarmConfiguration.AlarmType.SelectedIndex != 0)
                    {
                        configurations.Add(configuration);
                    }
                }
            }

            if (configurations.Count <= 0)
            {
                return;
            }

            this.ApplyAlarmItems(configurations);
        }

        private void UpdateItemScreenTag(Properties.GAlarmItem configuration, string resolvedName, string screenTagName)
        {
            var screenTag = GetScreenTagValue(screenTagName);
            // When the resolved name differs from the original, the rest of the original after the
            // resolved length is appended. For example, original "#Pump.Level" resolved to "#Pump"
            // with tag value "Line1" gives "Line1.Level".
            if (!resolvedName.Equals(configuration.OriginalName))
            {
                screenTag += configuration.OriginalName.Substring(resolvedName.Length);
            }

            // An empty result leaves the item with its previous tag and subscription.
            if (string.IsNullOrEmpty(screenTag))
            {
                return;
            }

            // The tag is updated first and old alarm properties are cleared, so the fields and
            // states are reloaded from the new tag before the item subscribes again.
            configuration.UpdateScreenTag(screenTag);
            configuration.ResetAlarmsProperties();
            this.LoadAlarmFields(configuration, screenTag);
            configuration.Subscribe(this, this.engine, true, this.HasDescriptionGroup());
        }

        private void ApplyAlarmItems(List<Properties.GAlarmItem> configurations)
        {
            DateTime? startDate = null;
            DateTime? endDate = null;
            // If no window is produced, nothing is queried or refreshed.
            if (!TryAdvanceWindow(ref startDate, ref endDate))
            {
                return;
            }

            try
            {
                // The window values are read only after TryAdvanceWindow has reported success. A
                // cancellation during the query is swallowed, and no refresh is scheduled.
                this.QueryAlarmItems(configurations, startDate.Value, endDate.Value);
                // BeginInvoke queues the refresh to run asynchronously on the component's
                // dispatcher thread.
                lock (Component.Dispatcher)
                {
                    //questo metodo deve aggiornare sul thread UI
                    Component.Dispatcher.BeginInvoke(new ThreadStart(this.RefreshAlarmCollection));
                }
            }
            catch (System.OperationCanceledException)
            {

            }
        }

        private void LoadAlarmFields(Properties.GAlarmItem configuration, string screenTag)
        {
            int fields;
            // The alarm service is connected on first use.
            if (alarmService == null)
            {
                this.ConnectAlarmService();
            }

            // Fields are cleared before the lookup, so an exception from either source leaves the
            // item with no fields.
            configuration.Fields = AlarmFields.None;
            // While the viewer tag manager is running, the flags come from the alarm service keyed
            // by screen tag; otherwise they come from TagManager keyed by the item's tag name. In
            // both cases the int is cast to AlarmFields.
            if (Kernel.Tag.ViewerTagManager.IsRunning)
            {
                fields = this.alarmService.GetAlarmConfiguration(screenTag);
            }
            else
            {
                fields = TagManager.GetAlarmFields(configuration.TagName);
            }

            configuration.Fields = (AlarmFields)fields;
            this.ApplyAlarmStates(configuration, screenTag);
        }

        /// <summary>
        /// Aggiorna le viarabili di estensione di allarme
        /// </summary>
        /// <param name="configuration"></param>
        /// <param name="screenTag"></param>
        private void ApplyAlarmStates(Properties.GAlarmItem configuration, string screenTag)
        {
            // Each alarm kind is evaluated once, in this fixed order, against the same item and
            // screen tag.
            this.DetermineAlarm(configuration, screenTag, "LoLo");
            this.DetermineAlarm(configuration, screenTag, "Lo");
            this.DetermineAlarm(configuration, screenTag, "HiHi");
            this.DetermineAlarm(configuration, screenTag, "Hi");
            this.DetermineAlarm(configuration, screenTag, "Deviation");
            this.DetermineAlarm(configuration, screenTag, "Freeze");
            this.DetermineAlarm(configuration, screenTag, "WatchDog");
            this.DetermineAlarm(configuration, screenTag, "True");
            this.DetermineAlarm(configuration, screenTag, "False");
            this.DetermineAlarm(configuration, screenTag, "Enumeration");
        }
    }
}
