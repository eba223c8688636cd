/*
 * Turns tag events into changes on an alarm display object. ev.Info is read as an object array:
 * [0] an alarm id or tag name, [1] a property name or description, [2] the GAlarmItem. Negative
 * ids switch an alarm field's enabled flag. In AlarmType mode 0, non-negative ids update live
 * rows. Aux "AlamsDates" resets the date range from a tag and restarts polling. Any other State
 * change becomes a history row, which may replace a grouped earlier row and is added only if it
 * falls inside the configured range.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using Graphics.Objects.Properties;
using Graphics.Objects.ViewModel;
using Kernel.Tag;
using Kernel.Alarm;
using ConfigSuite.AttributeHelper;
using ServiceCommonTypes.Tags;
using ServiceCommonTypes;
using System.Windows.Controls.Primitives;
using WPFHelpers;
using Kernel;

namespace Graphics.Objects
{
	public partial class GAlarm : AbstractGObjectWithoutAction, ICloneable, Kernel.Tag.IEventHandler
	{
		public void ProcessEvent(Kernel.Tag.IEvent ev)
		{
			// Events that arrive after disposal are dropped, so nothing touches released state.
			if (disposed)
				return;

			if (ev.Id < 0)
			{
				// Among negative ids only -1, an enable-flag change, is handled; other negative
				// values are ignored.
				if (ev.Id != -1)
					return;

				AlarmFields id;

				string description = ((object[])ev.Info)[1] as string;

				// The description selects the AlarmFields flag; an unknown description falls back
				// to LoLo.
				switch (description)
				{
					case "Enable_LoLo":
						id = AlarmFields.LoLo;
						break;
					case "Enable_Lo":
						id = AlarmFields.Lo;
						break;
					case "Enable_Hi":
						id = AlarmFields.Hi;
						break;
					case "Enable_HiHi":
						id = AlarmFields.HiHi;
						break;
					case "Enable_Deviation":
						id = AlarmFields.Deviation;
						break;
					case "Enable_Freeze":
						id = AlarmFields.Freeze;
						break;
					case "Enable_WatchDog":
						id = AlarmFields.WatchDog;
						break;
					case "Enable_True":
						id = AlarmFields.True;
						break;
					case "Enable_False":
						id = AlarmFields.False;
						break;
					case "Enable_Enumeration":
						id = AlarmFields.Enumeration;
						break;
					default:
						id = AlarmFields.LoLo;
						break;
				}

				GAlarmItem alarmItem = ((object[])ev.Info)[2] as GAlarmItem;

				int enableId;

				// Aux must parse as an int, the enable id passed to subscribeAlarmPropEnable;
				// otherwise handling stops.
				if (!int.TryParse(ev.Aux, out enableId))
					return;

				ITagProperty enableTag = alarmItem.GetAlarmProperty((int)id, "IsEnabled");

				if (enableTag == null)
					return;

				// Enabled ORs the flag into Fields and resubscribes; disabled masks it out with &
				// ~id, e.g. Fields Hi|Lo with id Hi leaves Lo.
				if (enableTag.ValueBool)
				{
					alarmItem.Fields = alarmItem.Fields | id;

					alarmItem.Subscribe(this, engine, enableTag.ValueBool, HasDescriptionGroup());
					return;
				}

				alarmItem.Fields = alarmItem.Fields & ~id;

				alarmItem.subscribeAlarmPropEnable(this, engine, true, enableId);

				// Only in AlarmType mode 0 are the rows for this field and tag removed.
				if (alarmConfiguration.AlarmType.SelectedIndex == 0)
					RemoveAlarms((int)id, alarmItem.TagName);
				return;
			}

			if (alarmConfiguration.AlarmType.SelectedIndex == 0)
			{
				int idAlarm = (int)((object[])ev.Info)[0];

				string propName = ((object[])ev.Info)[1] as string;

				GAlarmItem alarmItem = ((object[])ev.Info)[2] as GAlarmItem;

				// ev.Id is reinterpreted as an AlarmFields value, and updates apply only while
				// IsEnabled is true.
				AlarmFields id = (AlarmFields)System.Enum.ToObject(typeof(AlarmFields), ev.Id);

				ITagProperty enableTag = alarmItem.GetAlarmProperty(idAlarm, "IsEnabled");

				if (enableTag != null && enableTag.ValueBool)
				{
					// A null or "State" name runs the full updateAlarm; any other name refreshes
					// just that property on the matching VMAlarm.
					if (propName == null || propName == "State")
					{
						updateAlarm(alarmItem, idAlarm, id, false);
					}
					else
					{
						VMAlarm vmAlarm = FindAlarmEvent(alarmItem, idAlarm) as VMAlarm;

						if (vmAlarm != null)
							vmAlarm.updateProperties(propName);
					}
				}

				// The view is refreshed even when no update ran.
				if (collectionView != null)
					collectionView.Refresh();
				return;
			}

			if (ev.Aux == "AlamsDates")
			{
				string header = ((object[])ev.Info)[0] as string;
				char c = '@';
				// The tag name comes from Info[0] with every '@' removed, then formatted by
				// TagKey.FormatTagName.
				var aux = TagKey.FormatTagName(((object[])ev.Info)[0].ToString().Replace(c.ToString(), ""));

				var tag = ViewerTagManager.GetTagProperty(aux, 0, true);

				if (tag == null || string.IsNullOrEmpty(header))
					return;

				// A running poll is cancelled, and the code blocks on cancellationToken2's wait
				// handle before dropping the source.
				if (pollSource != null)
				{
					pollSource.Cancel();

					cancellationToken2.WaitHandle.WaitOne();

					pollSource = null;
				}

				// alarmEvents is cleared under its own lock because the list is rebuilt for the
				// new date range.
				lock (alarmEvents)
				{
					alarmEvents.Clear();
				}

				// Id 0 sets the start date and 1 the end date. DateTime tags are read directly;
				// others are parsed from text, and an unparsable value leaves the date unchanged.
				if (ev.Id == 0)
				{
					if (ViewerTagManager.GetTagType(header) == "DateTime")
					{
						alarmConfiguration.AlarmDates.StartDate = tag.ValueDateTime;
					}
					else
					{
						DateTime startDate;

						if (DateTime.TryParse(tag.ValueString, out startDate))
							alarmConfiguration.AlarmDates.StartDate = startDate;
					}
				}
				else if (ev.Id == 1)
				{
					if (ViewerTagManager.GetTagType(header) == "DateTime")
					{
						alarmConfiguration.AlarmDates.EndDate = tag.ValueDateTime;
					}
					else
					{
						DateTime endDate;

						if (DateTime.TryParse(tag.ValueString, out endDate))
							alarmConfiguration.AlarmDates.EndDate = endDate;
					}
				}

				// Mode 3 also clears LastAlarmTime and restarts the monitor before polling
				// restarts.
				if (AlarmConfiguration.AlarmType.SelectedIndex == 3)
				{
					LastAlarmTime = null;

					RestartMonitor(true);
				}

				RestartPolling(true);
				return;
			}

			int stateAlarmId = (int)((object[])ev.Info)[0];

			string statePropName = ((object[])ev.Info)[1] as string;

			GAlarmItem stateItem = ((object[])ev.Info)[2] as GAlarmItem;

			// Past this point only "State" changes produce history rows.
			if (statePropName != "State")
				return;

			ITagProperty stateProp = stateItem.GetAlarmProperty(stateAlarmId, "State");

			ITagProperty lastStateProp = stateItem.GetAlarmProperty(stateAlarmId, "LastState");

			string tagName = stateItem == null ? string.Empty : stateItem.ToString();

			// Only the text after the last '/' is kept, e.g. "Area/Pump1" gives "Pump1".
			if (tagName.Contains("/"))
				tagName = tagName.Substring(tagName.LastIndexOf('/') + 1);

			if (string.IsNullOrEmpty(tagName) && stateProp.ValueInt == 1
				&& (lastStateProp.ValueInt == 4 || lastStateProp.ValueInt == 2 || lastStateProp.ValueInt == 0))
			{
				var valueTag = ViewerTagManager.GetTagProperty(tagName + ";" + 0, false);

				if (valueTag != null)
					stateItem.TagValue = GetTagValueText(valueTag);
			}

			// Enum.Format with "g" gives the field name for the id, used with tagName to look up
			// the acknowledgement commentary.
			string fieldName = System.Enum.Format(typeof(AlarmFields), stateAlarmId, "g");

			stateItem.AckCommentary = GetCommentary(tagName, fieldName);

			// stateAlarm only supplies values for alarmHist and is disposed at the end.
			VMAlarm stateAlarm = new VMAlarm(stateItem, stateAlarmId, null, alarmConfiguration.AlarmDates);

			if (HasTagValueType())
			{
				var valueTag = ViewerTagManager.GetTagProperty(stateAlarm.TagName + ";" + 0, false);

				if (valueTag != null)
					stateAlarm.TagValue = GetTagValueText(valueTag);
			}

			// A missing start time defaults to now, and Enumeration alarms take TypeAlarm instead
			// of Type.
			AlarmHistItem alarmHist = new AlarmHistItem
			{
				PriorityInt = stateAlarm.PriorityInt,
				MessageString = stateAlarm.MessageString,
				GroupString = stateAlarm.GroupString,
				StartTimeDate = stateAlarm.StartTimeDate.HasValue ? stateAlarm.StartTimeDate.Value : DateTime.Now,
				ReturnTimeDate = stateAlarm.ReturnTimeDate,
				AckTimeDate = stateAlarm.AckTimeDate,
				AlarmStateEnum = stateAlarm.AlarmStateEnum,
				LastAlarmStateEnum = stateAlarm.LastAlarmStateEnum,
				TagName = stateAlarm.TagName,
				TagDescription = stateAlarm.TagDescription,
				TagValue = stateAlarm.TagValue,
				Type = stateAlarmId != (int)AlarmFields.Enumeration ? stateAlarm.Type : stateAlarm.TypeAlarm,
				AlarmType = stateAlarm.AlarmType,
				Commentary = stateAlarm.Commentary
			};

			// With grouping on, an existing history row that SearchAlarmAnotherApproach matches is
			// removed so the new row replaces it.
			if (AlarmConfiguration.GroupHistAlarms.Value)
			{
				Dictionary<AlarmHistItem, IOrderedAlarmEvent> histItems = new Dictionary<AlarmHistItem, IOrderedAlarmEvent>();

				lock (alarmEvents)
				foreach (IOrderedAlarmEvent alarmEvent in alarmEvents)
				{
					VMAlarm eventAlarm = alarmEvent as VMAlarm;

					if (eventAlarm == null)
						continue;

					AlarmHistItem eventHist = eventAlarm.Alarm as AlarmHistItem;

					if (eventHist != null)
						histItems.Add(eventHist, alarmEvent);
				}

				AlarmHistItem matchingHist = SearchAlarmAnotherApproach(histItems.Keys.ToList(), alarmHist);

				IOrderedAlarmEvent previousEvent;

				if (matchingHist != null && histItems.TryGetValue(matchingHist, out previousEvent))
					alarmEvents.Remove(previousEvent);
			}

			// The displayed row wraps alarmHist and routes its actions through DispatchAlarm.
			VMAlarm newAlarm = new VMAlarm(alarmHist, new VMAlarm.AlarmHandler(DispatchAlarm), alarmConfiguration.AlarmDates);

			// OriginalName is copied when the item was renamed or the new row has none.
			if (!stateItem.OriginalName.Equals(stateItem.TagName) || string.IsNullOrEmpty(newAlarm.OriginalName))
				newAlarm.OriginalName = stateItem.OriginalName;

			// StartDate and EndDate must hold values here; .Value throws InvalidOperationException
			// otherwise.
			DateTime rangeStart = alarmConfiguration.AlarmDates.StartDate.Value;

			DateTime now = DateTime.Now;

			DateTime rangeEnd = alarmConfiguration.AlarmDates.EndDate.Value;

			// Combo index 2 marks a bound as "now".
			bool startIsNow = alarmConfiguration.AlarmDates.IndexCBStart == 2;

			bool endIsNow = alarmConfiguration.AlarmDates.IndexCBEnd == 2;

			// Reversed bounds are swapped together with their now-flags, e.g. start 10:00 and end
			// 08:00 become 08:00–10:00.
			if (rangeStart > rangeEnd)
			{
				DateTime tempDate = rangeEnd;
				bool tempFlag = endIsNow;

				endIsNow = startIsNow;
				startIsNow = tempFlag;
				rangeEnd = rangeStart;
				rangeStart = tempDate;
			}

			// An end bound of "now" gets five minutes of slack, e.g. 12:00 becomes 12:05.
			if (endIsNow)
				rangeEnd = rangeEnd + TimeSpan.FromMinutes(5);

			bool inRange;

			// Absolute mode checks the current clock against the range, and an end of "now" passes
			// through the non-short-circuit |. Otherwise the alarm's start time must lie inside
			// the bounds, inclusive.
			if (alarmConfiguration.AlarmDates.IsAbsolut)
				inRange = rangeStart <= now && (rangeEnd >= now | endIsNow);
			else
				inRange = newAlarm.StartTimeDate >= rangeStart && newAlarm.StartTimeDate <= rangeEnd;

			if (inRange)
			{
				// A row that ContainsItem already finds is disposed instead of added.
				if (ExtensionObservableCollection.ContainsItem(alarmEvents, newAlarm))
					newAlarm.Dispose();
				else
					AddAlarm(newAlarm);
			}

			stateAlarm.Dispose();
		}

	}
}
