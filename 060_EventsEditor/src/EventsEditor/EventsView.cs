/*
 * Builds undo snapshots of edits to event rows and passes each one to PushEventMemento. Each
 * method reads the current state of one row from its wrapper and pairs it with two positions: the
 * index of TriggersList (or EnableControl) within triggerItems, and the row's own Index.
 * PushEventTypeMemento captures every trigger and calendar setting at once. The other methods
 * capture one field each. Most of the single-field methods cast the wrapper directly, so they must
 * only be called for a row whose wrapper is of the matching kind; otherwise the cast throws
 * InvalidCastException.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Editors;
using Editors.Controls;
using EventsEditor.Controls;
using TriggerMementos;
using ActionMementos;
using AliasMementos;
using ExpressionTriggerMementos;
using ServiceTriggerMementos;
using EnableMementos;
using TagTriggerMementos;
using DeadBandMementos;
using ConditionTriggerMementos;
using IntervalTriggerMementos;
using CalendarDateTimeTriggerMementos;

namespace EventsEditor
{
	public partial class EventsView : ScrollViewer, IView, ISelectable, IDisposable
	{
		public void PushEventTypeMemento (EventsWrapper oEventWrapper)
		{
			// Each flag is built on the one above it with short-circuiting &&, so a cast to a
			// calendar subtype only runs once the outer type check has passed. For example, a
			// weekly calendar wrapper gives isCalendarWrapper and isWeeklyWrapper true, and the
			// daily and all monthly flags false, so none of the monthly casts execute.
			bool isCalendarWrapper = (oEventWrapper.Wrapper is EventCalendarWrapper);
			bool isDailyWrapper = (isCalendarWrapper &&
					      (((EventCalendarWrapper)oEventWrapper.Wrapper).TypeWrapper is CalendarDaily));
			bool isWeeklyWrapper = (isCalendarWrapper &&
					       (((EventCalendarWrapper)oEventWrapper.Wrapper).TypeWrapper is CalendarWeekly));
			bool isMonthlyWrapper = (isCalendarWrapper &&
						(((EventCalendarWrapper)oEventWrapper.Wrapper).TypeWrapper is CalendarMonthly));
			bool isMonthlyDaysWrapper = (isMonthlyWrapper &&
						     (((CalendarMonthly)((EventCalendarWrapper)oEventWrapper.Wrapper).TypeWrapper).MthlyTypeWrapper is CalendarMonthlyDays));
			bool isMonthlyOnWrapper = (isMonthlyWrapper &&
					      (((CalendarMonthly)((EventCalendarWrapper)oEventWrapper.Wrapper).TypeWrapper).MthlyTypeWrapper is CalendarMonthlyOn));
			// The snapshot locates its row by position rather than by reference: this index
			// selects the trigger list within triggerItems, and eventIndex selects the row inside
			// it.
			int triggerIndex = triggerItems.IndexOf (TriggersList);
			int eventIndex = oEventWrapper.Index;
			string eventType = oEventWrapper.EventType;
			string eventActionType = oEventWrapper.EventActionType;
			// Expression and service actions carry their trigger string; any other action kind
			// records the action text block, which is where Restore writes it back.
			string eventActionTrigger = (oEventWrapper.ActionWrapper is EventExpressionWrapper) ?
						    ((EventExpressionWrapper)oEventWrapper.ActionWrapper).EventExpressionTrigger :
						    ((oEventWrapper.ActionWrapper is EventServiceWrapper) ?
						    ((EventServiceWrapper)oEventWrapper.ActionWrapper).EventServiceTrigger : oEventWrapper.EventActionTxtBlck);
			// Fields that do not apply to this trigger kind get neutral defaults: an empty string,
			// a zero TimeSpan, DateTime.MinValue from new DateTime(), or 0. Every snapshot
			// therefore has the same shape whatever kind of trigger the row holds.
			string tagTrigger = (oEventWrapper.Wrapper is EventTagWrapper) ?
					    ((EventTagWrapper)oEventWrapper.Wrapper).TagTrigger : "";
			string conditionTrigger = (oEventWrapper.Wrapper is EventConditionWrapper) ?
						  ((EventConditionWrapper)oEventWrapper.Wrapper).ConditionTrigger : "";
			TimeSpan intervalTimeTrigger = (oEventWrapper.Wrapper is EventIntervalWrapper) ?
						       ((EventIntervalWrapper)oEventWrapper.Wrapper).IntervalTimeTrigger : new TimeSpan();
			DateTime calendarDateTrigger = (isCalendarWrapper) ? ((EventCalendarWrapper)oEventWrapper.Wrapper).CalendarDateTimeTrigger : new DateTime();
			// These three values are read for every calendar trigger, whether it is daily, weekly
			// or monthly. The values below them are read only for the matching calendar subtype.
			int rdTpMonthlyDl = (isCalendarWrapper) ? ((EventCalendarWrapper)oEventWrapper.Wrapper).rdTpMonthlyDl : 0;
			int rdTpMonthlyWl = (isCalendarWrapper) ? ((EventCalendarWrapper)oEventWrapper.Wrapper).rdTpMonthlyWl : 0;
			int rdTpMonthlyMl = (isCalendarWrapper) ? ((EventCalendarWrapper)oEventWrapper.Wrapper).rdTpMonthlyMl : 0;
			int recurEveryDays = (isDailyWrapper) ?
					     ((CalendarDaily)((EventCalendarWrapper)oEventWrapper.Wrapper).TypeWrapper).recurEvery_Days : 0;
			int recurEveryWeeks = (isWeeklyWrapper) ?
					      ((CalendarWeekly)((EventCalendarWrapper)oEventWrapper.Wrapper).TypeWrapper).recurEvery_Weeks : 0;
			string daysSelected = (isWeeklyWrapper) ?
					       ((CalendarWeekly)((EventCalendarWrapper)oEventWrapper.Wrapper).TypeWrapper).SelectedDays : "";
			int rdTpMonthlyDays = (isMonthlyWrapper) ?
						      ((CalendarMonthly)((EventCalendarWrapper)oEventWrapper.Wrapper).TypeWrapper).rdTpMonthlyDays : 0;
			int rdTpMonthlyOn = (isMonthlyWrapper) ?
					     ((CalendarMonthly)((EventCalendarWrapper)oEventWrapper.Wrapper).TypeWrapper).rdTpMonthlyOn : 0;
			string monthsSelected = (isMonthlyWrapper) ?
						((CalendarMonthly)((EventCalendarWrapper)oEventWrapper.Wrapper).TypeWrapper).SelectedMonths : "";
			// These last fields need the monthly subtype to be checked as well. Days-of-month and
			// "on the Nth weekday" settings are mutually exclusive, so at most one pair of them is
			// non-empty.
			string selectedDaysMthly = (isMonthlyDaysWrapper) ?
						   ((CalendarMonthlyDays)((CalendarMonthly)((EventCalendarWrapper)oEventWrapper.Wrapper).TypeWrapper).MthlyTypeWrapper).SelectedDays : "";
			string occurenceDays = (isMonthlyOnWrapper) ?
						   ((CalendarMonthlyOn)((CalendarMonthly)((EventCalendarWrapper)oEventWrapper.Wrapper).TypeWrapper).MthlyTypeWrapper).Occurence_Days : "";
			string occurenceOn = (isMonthlyOnWrapper) ?
					     ((CalendarMonthlyOn)((CalendarMonthly)((EventCalendarWrapper)oEventWrapper.Wrapper).TypeWrapper).MthlyTypeWrapper).Occurence_On : "";

			// The arguments are passed by position, and many neighbouring parameters share a type
			// (several ints, several strings). If two of them are swapped, the code still compiles
			// but records the wrong values, so this order must match the EventWrapperMemento
			// constructor exactly.
			EventWrapperMemento increment = new EventWrapperMemento (
				triggerIndex, eventIndex, eventType, eventActionType, eventActionTrigger,
				tagTrigger, conditionTrigger,
				intervalTimeTrigger, calendarDateTrigger,
				rdTpMonthlyDl, rdTpMonthlyWl, rdTpMonthlyMl,
				recurEveryDays, recurEveryWeeks,
				daysSelected, rdTpMonthlyDays, rdTpMonthlyOn,
				monthsSelected, selectedDaysMthly,
				occurenceDays, occurenceOn
			);
			
			PushEventMemento (increment);
		}
		
		public void PushEventActionTypeMemento (EventsWrapper oEventWrapper)
		{
			int triggerIndex = triggerItems.IndexOf (TriggersList);
			int eventIndex = oEventWrapper.Index;
			// The type patterns are tested in order, and the first match wins. A null
			// ActionWrapper matches neither pattern, so it falls through to default and records an
			// empty trigger.
			switch (oEventWrapper.ActionWrapper)
			{
				case EventExpressionWrapper _:
					PushEventMemento (new ActionTriggerMemento (triggerIndex, eventIndex,
					                                            oEventWrapper.EventActionTypeIndex,
					                                            ((EventExpressionWrapper)oEventWrapper.ActionWrapper).EventExpressionTrigger));
					break;
				case EventServiceWrapper _:
					PushEventMemento (new ActionTriggerMemento (triggerIndex, eventIndex,
					                                            oEventWrapper.EventActionTypeIndex,
					                                            ((EventServiceWrapper)oEventWrapper.ActionWrapper).EventServiceTrigger));
					break;
				default:
					// Action kinds other than expression and service carry no trigger text, so an
					// empty string is stored in the memento.
					PushEventMemento (new ActionTriggerMemento (triggerIndex, eventIndex,
					                                            oEventWrapper.EventActionTypeIndex, ""));
					break;
			}
		}
		public void PushEventAlias (EventsWrapper oEventWrapper)
		{
			int triggerIndex = triggerItems.IndexOf (TriggersList);
			int eventIndex = oEventWrapper.Index;
			PushEventMemento (new EventAliasMemento (triggerIndex, eventIndex,
			                                         oEventWrapper.EventAlias));
		}
		public void PushEventExpressionTriggerMemento (EventsWrapper oEventWrapper)
		{
			int triggerIndex = triggerItems.IndexOf (TriggersList);
			int eventIndex = oEventWrapper.Index;
			// The direct cast throws InvalidCastException unless the row currently holds an
			// expression action. The service variant below has the same requirement.
			PushEventMemento (new ChangeExpressionMemento (triggerIndex, eventIndex,
			                                               ((EventExpressionWrapper)oEventWrapper.ActionWrapper).EventExpressionTrigger));
		}
		public void PushEventServiceTriggerMemento (EventsWrapper oEventWrapper)
		{
			int triggerIndex = triggerItems.IndexOf (TriggersList);
			int eventIndex = oEventWrapper.Index;
			PushEventMemento (new ChangeServiceMemento (triggerIndex, eventIndex,
			                                            ((EventServiceWrapper)oEventWrapper.ActionWrapper).EventServiceTrigger));
		}
		public void PushEventEnableMemento (EventsHeaderWrapper oEventWrapper)
		{
			// The enable flag belongs to the header rather than to a single row. It is therefore
			// located only by the position of EnableControl within triggerItems, with no row
			// index.
			int eventIndex = triggerItems.IndexOf (EnableControl);
			PushEventMemento (new ChangeConditionMemento (eventIndex, oEventWrapper.Enable));
		}
		public void PushEventTagTriggerMemento (EventsWrapper oEventWrapper)
		{
			int triggerIndex = triggerItems.IndexOf (TriggersList);
			int eventIndex = oEventWrapper.Index;
			PushEventMemento (new TagTriggerMemento (triggerIndex, eventIndex,
			                                         ((EventTagWrapper)oEventWrapper.Wrapper).TagTrigger));
		}
		public void PushEventDeadBandMemento (EventsWrapper oEventWrapper)
		{
			int triggerIndex = triggerItems.IndexOf (TriggersList);
			int eventIndex = oEventWrapper.Index;
			double eventDeadBand = oEventWrapper.EventDeadBand;
			// The dead band is stored as text. double.ToString() formats using the current
			// culture, so, for example, 0.5 becomes "0,5" under a culture that uses a decimal
			// comma.
			PushEventMemento (new EventDeadBandMemento (triggerIndex, eventIndex, eventDeadBand.ToString ()));
		}
		public void PushEventConditionTriggerMemento (EventsWrapper oEventWrapper)
		{
			int triggerIndex = triggerItems.IndexOf (TriggersList);
			int eventIndex = oEventWrapper.Index;
			PushEventMemento (new ConditionTriggerMemento (triggerIndex, eventIndex,
			                                               ((EventConditionWrapper)oEventWrapper.Wrapper).ConditionTrigger));
		}
		public void PushIntervalTimeTriggerMemento (EventsWrapper oEventWrapper)
		{
			int triggerIndex = triggerItems.IndexOf (TriggersList);
			int eventIndex = oEventWrapper.Index;
			// This records the interval TimeSpan as it stands on the row. Like the other
			// single-field methods, it assumes the row's trigger wrapper is an
			// EventIntervalWrapper.
			PushEventMemento (new IntervalTriggerMementos.IntervalMemento (triggerIndex, eventIndex,
			                                                  ((EventIntervalWrapper)oEventWrapper.Wrapper).IntervalTimeTrigger));
		}
		public void PushCalendarDateTimeTriggerMemento (EventsWrapper oEventWrapper)
		{
			int triggerIndex = triggerItems.IndexOf (TriggersList);
			int eventIndex = oEventWrapper.Index;
			// This records the full DateTime, both date and time of day, taken from the calendar
			// wrapper. The recurrence settings are not included; they are captured only by
			// PushEventTypeMemento.
			PushEventMemento (new CalendarDateMemento (triggerIndex, eventIndex,
			                                           ((EventCalendarWrapper)oEventWrapper.Wrapper).CalendarDateTimeTrigger));
		}
	}
}
