/*
 * Undo step that snapshots and restores a whole event entry at once: event type, action type and
 * trigger, and whichever tag, condition, interval or calendar settings its wrappers hold, down to
 * daily, weekly and monthly recurrence details. Restore finds the entry by page and index and
 * reads every current setting into a new memento. It then writes the stored values back and
 * returns that memento, so the two swap on each call. What is read and written depends on the
 * runtime types of Wrapper, ActionWrapper, the calendar TypeWrapper and the monthly
 * MthlyTypeWrapper.
 */
using Memento;
using System;
using System.Collections;
using System.Windows.Controls;
using EventsEditor.Mementos;
using EventsEditor.Controls;
using WPFHelpers.DataVirtualization;

namespace TriggerMementos
{
    class EventWrapperMemento : EventsMemento
    {
		/// <summary>
		/// page selects the list box in the list passed to Restore, and index selects the item in
		/// its virtualizing collection.
		/// </summary>
		int page, index;
		/// <summary>
		/// Text settings are kept as object and cast back to string when restored.
		/// </summary>
		object oldEventType, oldEventActionType, oldEventActionTrigger, oldTagTrigger, oldConditionTrigger;
		TimeSpan oldIntervalTimeTrigger;
		DateTime oldDateTimeTrigger;
		/// <summary>
		/// These three are written back to rdTpMonthlyDl, rdTpMonthlyWl and rdTpMonthlyMl of the
		/// calendar wrapper.
		/// </summary>
		int oldRdTpnRctMonthly;
		int oldRdTpnRctMthyWeek;
		int oldRdTpnRctMthlyMonth;
		/// <summary>
		/// Daily recur count, weekly recur count and the weekly selected days string.
		/// </summary>
		int oldRecurEveryDays;
		int oldRecurEveryWeeks;
		object oldSelectedDaysWeeks;
		/// <summary>
		/// Monthly radio values, selected months string, and the strings for the Days and On
		/// monthly variants.
		/// </summary>
		int oldRdRctMthlyDays;
		int oldRdRctMthlyOn;
		object oldSelectedMonths;
		object oldSelectedDaysMonth;
		object oldOccurrenceDays;
		object oldOccurrenceOn;

		/// <summary>
		/// Settings that do not apply to the entry's current wrapper arrive as "", 0, a zero
		/// TimeSpan or a default DateTime, and Restore skips them by wrapper type. Without an
		/// expression or service action, eventActionTrigger holds the action text block.
		/// </summary>
		public EventWrapperMemento(
			int page, int index,
			string eventType, string eventActionType, string eventActionTrigger, string tagTrigger, string conditionTrigger, TimeSpan intervalTimeTrigger, DateTime dateTimeTrigger,
			int rdTpnRctMonthly, int rdTpnRctMthyWeek, int rdTpnRctMthlyMonth,
			int recurEveryDays, int recurEveryWeeks, string selectedDaysWeeks,
			int rdRctMthlyDays, int rdRctMthlyOn, string selectedMonths, string selectedDaysMonth, string occurrenceDays, string occurrenceOn
		)
		{
			this.index = index;
			this.page = page;

			this.oldEventType = eventType; this.oldEventActionType = eventActionType; this.oldEventActionTrigger = eventActionTrigger; this.oldTagTrigger = tagTrigger; this.oldConditionTrigger = conditionTrigger;
			this.oldIntervalTimeTrigger = intervalTimeTrigger;
			this.oldDateTimeTrigger = dateTimeTrigger;
			this.oldRdTpnRctMonthly = rdTpnRctMonthly; this.oldRdTpnRctMthyWeek = rdTpnRctMthyWeek; this.oldRdTpnRctMthlyMonth = rdTpnRctMthlyMonth;
			this.oldRecurEveryDays = recurEveryDays; this.oldRecurEveryWeeks = recurEveryWeeks; this.oldSelectedDaysWeeks = selectedDaysWeeks;
			this.oldRdRctMthlyDays = rdRctMthlyDays; this.oldRdRctMthlyOn = rdRctMthlyOn; this.oldSelectedMonths = selectedMonths; this.oldSelectedDaysMonth = selectedDaysMonth; this.oldOccurrenceDays = occurrenceDays; this.oldOccurrenceOn = occurrenceOn;
		}

		public override IMemento<ArrayList> Restore(ArrayList e)
		{
			// e[page] must be a ListBox whose ItemsSource is a
			// VirtualizingCollection<EventsWrapper>; the item at index carries the entry in Data.
			EventsWrapper ew = ((e[page] as ListBox).ItemsSource as VirtualizingCollection<EventsWrapper>)[index].Data;
			// These flags describe the entry as it is now and choose which current values go into
			// the returned memento; isMonthlyDays and isMonthlyOn also require isMonthly.
			bool isCalendarEvent = (ew.Wrapper is EventCalendarWrapper);
			bool isDaily = isCalendarEvent && (ew.Wrapper as EventCalendarWrapper).TypeWrapper is CalendarDaily;
			bool isWeekly = isCalendarEvent && (ew.Wrapper as EventCalendarWrapper).TypeWrapper is CalendarWeekly;
			bool isMonthly = isCalendarEvent && (ew.Wrapper as EventCalendarWrapper).TypeWrapper is CalendarMonthly;
			bool isMonthlyDays = isMonthly && ((ew.Wrapper as EventCalendarWrapper).TypeWrapper as CalendarMonthly).MthlyTypeWrapper is CalendarMonthlyDays;
			bool isMonthlyOn = isMonthly && ((ew.Wrapper as EventCalendarWrapper).TypeWrapper as CalendarMonthly).MthlyTypeWrapper is CalendarMonthlyOn;

			// Arguments follow the constructor's order; for example, a weekly calendar entry
			// passes recurEvery_Weeks and SelectedDays, while the daily count and all monthly
			// values go in as 0 or "".
			EventWrapperMemento m = new EventWrapperMemento(
				page, index,
				ew.EventType, ew.EventActionType,
				ew.ActionWrapper is EventExpressionWrapper ? (ew.ActionWrapper as EventExpressionWrapper).EventExpressionTrigger :
					ew.ActionWrapper is EventServiceWrapper ? (ew.ActionWrapper as EventServiceWrapper).EventServiceTrigger :
					ew.EventActionTxtBlck,
				ew.Wrapper is EventTagWrapper ? (ew.Wrapper as EventTagWrapper).TagTrigger : "",
				ew.Wrapper is EventConditionWrapper ? (ew.Wrapper as EventConditionWrapper).ConditionTrigger : "",
				ew.Wrapper is EventIntervalWrapper ? (ew.Wrapper as EventIntervalWrapper).IntervalTimeTrigger : new TimeSpan(),
				isCalendarEvent ? (ew.Wrapper as EventCalendarWrapper).CalendarDateTimeTrigger : new DateTime(),
				isCalendarEvent ? (ew.Wrapper as EventCalendarWrapper).rdTpMonthlyDl : 0, isCalendarEvent ? (ew.Wrapper as EventCalendarWrapper).rdTpMonthlyWl : 0, isCalendarEvent ? (ew.Wrapper as EventCalendarWrapper).rdTpMonthlyMl : 0,
				isDaily ? ((ew.Wrapper as EventCalendarWrapper).TypeWrapper as CalendarDaily).recurEvery_Days : 0, isWeekly ? ((ew.Wrapper as EventCalendarWrapper).TypeWrapper as CalendarWeekly).recurEvery_Weeks : 0, isWeekly ? ((ew.Wrapper as EventCalendarWrapper).TypeWrapper as CalendarWeekly).SelectedDays : "",
				isMonthly ? ((ew.Wrapper as EventCalendarWrapper).TypeWrapper as CalendarMonthly).rdTpMonthlyDays : 0, isMonthly ? ((ew.Wrapper as EventCalendarWrapper).TypeWrapper as CalendarMonthly).rdTpMonthlyOn : 0, isMonthly ? ((ew.Wrapper as EventCalendarWrapper).TypeWrapper as CalendarMonthly).SelectedMonths : "",
				isMonthlyDays ? (((ew.Wrapper as EventCalendarWrapper).TypeWrapper as CalendarMonthly).MthlyTypeWrapper as CalendarMonthlyDays).SelectedDays : "",
				isMonthlyOn ? (((ew.Wrapper as EventCalendarWrapper).TypeWrapper as CalendarMonthly).MthlyTypeWrapper as CalendarMonthlyOn).Occurence_Days : "",
				isMonthlyOn ? (((ew.Wrapper as EventCalendarWrapper).TypeWrapper as CalendarMonthly).MthlyTypeWrapper as CalendarMonthlyOn).Occurence_On : ""
			);

			// The wrapper types are tested again below instead of reusing the flags above, so each
			// branch follows the wrappers the entry holds after the writes that come before it.
			ew.EventType = (string)oldEventType;
			ew.EventActionType = (string)oldEventActionType;
			if (ew.ActionWrapper is EventExpressionWrapper)
			{
				(ew.ActionWrapper as EventExpressionWrapper).EventExpressionTrigger = (string)oldEventActionTrigger;
			}
			else if (ew.ActionWrapper is EventServiceWrapper)
			{
				(ew.ActionWrapper as EventServiceWrapper).EventServiceTrigger = (string)oldEventActionTrigger;
			}
			else
			{
				ew.EventActionTxtBlck = (string)oldEventActionTrigger;
			}

			// Tag, condition and interval values are written only when Wrapper has the matching
			// type; a stored value for any other type is not used.
			if ((ew.Wrapper is EventTagWrapper))
			{
				(ew.Wrapper as EventTagWrapper).TagTrigger = (string)oldTagTrigger;
			}

			if ((ew.Wrapper is EventConditionWrapper))
			{
				(ew.Wrapper as EventConditionWrapper).ConditionTrigger = (string)oldConditionTrigger;
			}

			if ((ew.Wrapper is EventIntervalWrapper))
			{
				(ew.Wrapper as EventIntervalWrapper).IntervalTimeTrigger = oldIntervalTimeTrigger;
			}

			// The date and the three radio values are written first; the recurrence details that
			// follow depend on which TypeWrapper is present afterward.
			if (ew.Wrapper is EventCalendarWrapper)
			{
				(ew.Wrapper as EventCalendarWrapper).CalendarDateTimeTrigger = oldDateTimeTrigger;
				(ew.Wrapper as EventCalendarWrapper).rdTpMonthlyDl = oldRdTpnRctMonthly;
				(ew.Wrapper as EventCalendarWrapper).rdTpMonthlyWl = oldRdTpnRctMthyWeek;
				(ew.Wrapper as EventCalendarWrapper).rdTpMonthlyMl = oldRdTpnRctMthlyMonth;

				// When all three stored radio values are 0, CalendarTypeChecked(0) is called, and
				// the TypeWrapper tested next is read after that call.
				if (oldRdTpnRctMonthly == 0 && oldRdTpnRctMthyWeek == 0 && oldRdTpnRctMthlyMonth == 0)
				{
					(ew.Wrapper as EventCalendarWrapper).CalendarTypeChecked(0);
				}

				// Only the branch for the current TypeWrapper runs; weekly days and monthly months
				// are restored from their saved strings through the parse methods rather than
				// assigned directly.
				if ((ew.Wrapper as EventCalendarWrapper).TypeWrapper is CalendarDaily)
				{
					((ew.Wrapper as EventCalendarWrapper).TypeWrapper as CalendarDaily).recurEvery_Days = oldRecurEveryDays;
				}
				else if ((ew.Wrapper as EventCalendarWrapper).TypeWrapper is CalendarWeekly)
				{
					((ew.Wrapper as EventCalendarWrapper).TypeWrapper as CalendarWeekly).recurEvery_Weeks = oldRecurEveryWeeks;
					((ew.Wrapper as EventCalendarWrapper).TypeWrapper as CalendarWeekly).ParseStrSelectedDays((string)oldSelectedDaysWeeks);
				}
				else if ((ew.Wrapper as EventCalendarWrapper).TypeWrapper is CalendarMonthly)
				{
					((ew.Wrapper as EventCalendarWrapper).TypeWrapper as CalendarMonthly).rdTpMonthlyDays = oldRdRctMthlyDays;
					((ew.Wrapper as EventCalendarWrapper).TypeWrapper as CalendarMonthly).rdTpMonthlyOn = oldRdRctMthlyOn;
					((ew.Wrapper as EventCalendarWrapper).TypeWrapper as CalendarMonthly).ParseSelectedMonthsStr((string)oldSelectedMonths);

					// The same pattern one level down: with both stored monthly radio values at 0,
					// CalendarMthlyChanged(0) is called before MthlyTypeWrapper is tested.
					if (oldRdRctMthlyDays == 0 && oldRdRctMthlyOn == 0)
					{
						((ew.Wrapper as EventCalendarWrapper).TypeWrapper as CalendarMonthly).CalendarMthlyChanged(0);
					}

					// The Days variant restores its selected days string; the On variant restores
					// both occurrence strings.
					if (((ew.Wrapper as EventCalendarWrapper).TypeWrapper as CalendarMonthly).MthlyTypeWrapper is CalendarMonthlyDays)
					{
						(((ew.Wrapper as EventCalendarWrapper).TypeWrapper as CalendarMonthly).MthlyTypeWrapper as CalendarMonthlyDays).ParseStrSelectedDays((string)oldSelectedDaysMonth);
					}
					else if (((ew.Wrapper as EventCalendarWrapper).TypeWrapper as CalendarMonthly).MthlyTypeWrapper is CalendarMonthlyOn)
					{
						(((ew.Wrapper as EventCalendarWrapper).TypeWrapper as CalendarMonthly).MthlyTypeWrapper as CalendarMonthlyOn).ParseOccurrenceDaysStr((string)oldOccurrenceDays);
						(((ew.Wrapper as EventCalendarWrapper).TypeWrapper as CalendarMonthly).MthlyTypeWrapper as CalendarMonthlyOn).ParseOccurrenceOnStr((string)oldOccurrenceOn);
					}
				}
			}

			// The returned memento holds the values in place before this call, so applying it
			// reverses this restore.
			return m;
		}
    }
}
