/*
 * These methods of the partial EventsView class capture calendar settings of one event into
 * memento objects and hand each one to PushEventMemento. Each method reads the EventsWrapper's
 * Index, casts its Wrapper to EventCalendarWrapper, and then reaches into the active recurrence
 * control: daily, weekly or monthly, and for monthly the day-list or ordinal sub-control. Every
 * memento gets the same first two arguments: the position of TriggersList within triggerItems,
 * then the event's Index. PushCalendarRDTypeMemento snapshots all recurrence kinds at once using
 * type tests with defaults. The other methods each snapshot one narrower group through direct
 * casts, so they work only when the matching control is currently active.
 */
using System;
using System.Windows.Controls;
using System.Windows.Markup;

namespace EventsEditor
{
	public partial class EventsView : ScrollViewer, Editors.IView, Editors.ISelectable, IDisposable, IComponentConnector
	{
		/// <summary>
		/// Captures the whole calendar configuration of one event in one memento. Values of the
		/// active recurrence type are recorded, and inactive types contribute zero or empty-string
		/// defaults.
		/// </summary>
		public void PushCalendarRDTypeMemento(EventsEditor.Controls.EventsWrapper oEventWrapper)
		{
			// Index becomes the second constructor argument, after
			// triggerItems.IndexOf(TriggersList); every method here passes that same pair first.
			int index = oEventWrapper.Index;
			// A direct cast throws InvalidCastException if Wrapper is another type. A null Wrapper
			// passes the cast but makes the rdTpMonthly reads below throw NullReferenceException.
			EventsEditor.Controls.EventCalendarWrapper oEventCalendarWrapper = (EventsEditor.Controls.EventCalendarWrapper)oEventWrapper.Wrapper;
			// The three rdTpMonthly values come from the outer wrapper whatever type is active.
			// Each later value is read only when TypeWrapper passes an is test, and otherwise
			// falls back to 0 or "". Because is yields false for null, a null TypeWrapper gives
			// all defaults instead of throwing. Example: with CalendarWeekly active,
			// recurEvery_Weeks and its SelectedDays are captured, while recurEvery_Days is 0 and
			// every monthly value is 0 or "". The monthly day string also needs a
			// CalendarMonthlyDays sub-control, and the two Occurence strings need
			// CalendarMonthlyOn.
			PushEventMemento(new CalendarMementos.CalendarEventMemento(triggerItems.IndexOf(TriggersList), index, oEventCalendarWrapper.rdTpMonthlyDl, oEventCalendarWrapper.rdTpMonthlyWl, oEventCalendarWrapper.rdTpMonthlyMl, (!(oEventCalendarWrapper.TypeWrapper is EventsEditor.Controls.CalendarDaily)) ? 0 : ((EventsEditor.Controls.CalendarDaily)oEventCalendarWrapper.TypeWrapper).recurEvery_Days, (!(oEventCalendarWrapper.TypeWrapper is EventsEditor.Controls.CalendarWeekly)) ? 0 : ((EventsEditor.Controls.CalendarWeekly)oEventCalendarWrapper.TypeWrapper).recurEvery_Weeks, (!(oEventCalendarWrapper.TypeWrapper is EventsEditor.Controls.CalendarWeekly)) ? "" : ((EventsEditor.Controls.CalendarWeekly)oEventCalendarWrapper.TypeWrapper).SelectedDays, (!(oEventCalendarWrapper.TypeWrapper is EventsEditor.Controls.CalendarMonthly)) ? 0 : ((EventsEditor.Controls.CalendarMonthly)oEventCalendarWrapper.TypeWrapper).rdTpMonthlyDays, (!(oEventCalendarWrapper.TypeWrapper is EventsEditor.Controls.CalendarMonthly)) ? 0 : ((EventsEditor.Controls.CalendarMonthly)oEventCalendarWrapper.TypeWrapper).rdTpMonthlyOn, (!(oEventCalendarWrapper.TypeWrapper is EventsEditor.Controls.CalendarMonthly)) ? "" : ((EventsEditor.Controls.CalendarMonthly)oEventCalendarWrapper.TypeWrapper).SelectedMonths, (!(oEventCalendarWrapper.TypeWrapper is EventsEditor.Controls.CalendarMonthly) || !(((EventsEditor.Controls.CalendarMonthly)oEventCalendarWrapper.TypeWrapper).MthlyTypeWrapper is EventsEditor.Controls.CalendarMonthlyDays)) ? "" : ((EventsEditor.Controls.CalendarMonthlyDays)((EventsEditor.Controls.CalendarMonthly)oEventCalendarWrapper.TypeWrapper).MthlyTypeWrapper).SelectedDays, (!(oEventCalendarWrapper.TypeWrapper is EventsEditor.Controls.CalendarMonthly) || !(((EventsEditor.Controls.CalendarMonthly)oEventCalendarWrapper.TypeWrapper).MthlyTypeWrapper is EventsEditor.Controls.CalendarMonthlyOn)) ? "" : ((EventsEditor.Controls.CalendarMonthlyOn)((EventsEditor.Controls.CalendarMonthly)oEventCalendarWrapper.TypeWrapper).MthlyTypeWrapper).Occurence_Days, (!(oEventCalendarWrapper.TypeWrapper is EventsEditor.Controls.CalendarMonthly) || !(((EventsEditor.Controls.CalendarMonthly)oEventCalendarWrapper.TypeWrapper).MthlyTypeWrapper is EventsEditor.Controls.CalendarMonthlyOn)) ? "" : ((EventsEditor.Controls.CalendarMonthlyOn)((EventsEditor.Controls.CalendarMonthly)oEventCalendarWrapper.TypeWrapper).MthlyTypeWrapper).Occurence_On));
		}

		/// <summary>
		/// Records only the daily repeat interval, so TypeWrapper must currently be a
		/// CalendarDaily.
		/// </summary>
		public void PushCalendarCDlRecurEveryDaysMemento(EventsEditor.Controls.EventsWrapper oEventWrapper)
		{
			int index = oEventWrapper.Index;
			// The chained direct casts throw InvalidCastException for any other control. A null
			// Wrapper or TypeWrapper raises NullReferenceException, unlike the defaulting used in
			// PushCalendarRDTypeMemento.
			PushEventMemento(new DailyRecurrenceMementos.DailyRecurrenceMemento(triggerItems.IndexOf(TriggersList), index, ((EventsEditor.Controls.CalendarDaily)((EventsEditor.Controls.EventCalendarWrapper)oEventWrapper.Wrapper).TypeWrapper).recurEvery_Days));
		}

		/// <summary>
		/// Records only the weekly repeat interval, so TypeWrapper must currently be a
		/// CalendarWeekly.
		/// </summary>
		public void PushCalendarRecurEveryWeeksMemento(EventsEditor.Controls.EventsWrapper oEventWrapper)
		{
			int index = oEventWrapper.Index;
			// The same double cast as the daily case; a daily or monthly control here raises
			// InvalidCastException before any memento is built.
			PushEventMemento(new WeeklyRecurrenceMementos.WeeklyRecurrenceMemento(triggerItems.IndexOf(TriggersList), index, ((EventsEditor.Controls.CalendarWeekly)((EventsEditor.Controls.EventCalendarWrapper)oEventWrapper.Wrapper).TypeWrapper).recurEvery_Weeks));
		}

		/// <summary>
		/// Records the seven per-day values of the weekly control as a separate memento from the
		/// interval, so a change to the day selection can be captured on its own.
		/// </summary>
		public void PushCalendarCWlWeekDaysMemento(EventsEditor.Controls.EventsWrapper oEventWrapper)
		{
			int index = oEventWrapper.Index;
			// Arguments are positional: weekDay1 through weekDay7 must stay in this order to land
			// in the matching constructor parameters. Each argument repeats the full cast chain,
			// so Wrapper and TypeWrapper are read and cast seven times. All of them require a
			// CalendarWeekly.
			PushEventMemento(new WeeklyDaysMementos.WeeklyDaysMemento(triggerItems.IndexOf(TriggersList), index, ((EventsEditor.Controls.CalendarWeekly)((EventsEditor.Controls.EventCalendarWrapper)oEventWrapper.Wrapper).TypeWrapper).weekDay1, ((EventsEditor.Controls.CalendarWeekly)((EventsEditor.Controls.EventCalendarWrapper)oEventWrapper.Wrapper).TypeWrapper).weekDay2, ((EventsEditor.Controls.CalendarWeekly)((EventsEditor.Controls.EventCalendarWrapper)oEventWrapper.Wrapper).TypeWrapper).weekDay3, ((EventsEditor.Controls.CalendarWeekly)((EventsEditor.Controls.EventCalendarWrapper)oEventWrapper.Wrapper).TypeWrapper).weekDay4, ((EventsEditor.Controls.CalendarWeekly)((EventsEditor.Controls.EventCalendarWrapper)oEventWrapper.Wrapper).TypeWrapper).weekDay5, ((EventsEditor.Controls.CalendarWeekly)((EventsEditor.Controls.EventCalendarWrapper)oEventWrapper.Wrapper).TypeWrapper).weekDay6, ((EventsEditor.Controls.CalendarWeekly)((EventsEditor.Controls.EventCalendarWrapper)oEventWrapper.Wrapper).TypeWrapper).weekDay7));
		}

		/// <summary>
		/// Records the twelve month values of the monthly control, so TypeWrapper must currently be
		/// a CalendarMonthly.
		/// </summary>
		public void PushCalendarCMlMonthesMemento(EventsEditor.Controls.EventsWrapper oEventWrapper)
		{
			int index = oEventWrapper.Index;
			// Months are passed positionally from cbJan to cbDec. Swapping two arguments would
			// store each value under the other month's parameter without any compile error if the
			// types match.
			PushEventMemento(new MonthlyCalendarMementos.MonthlyCalendarMemento(triggerItems.IndexOf(TriggersList), index, ((EventsEditor.Controls.CalendarMonthly)((EventsEditor.Controls.EventCalendarWrapper)oEventWrapper.Wrapper).TypeWrapper).cbJan, ((EventsEditor.Controls.CalendarMonthly)((EventsEditor.Controls.EventCalendarWrapper)oEventWrapper.Wrapper).TypeWrapper).cbFeb, ((EventsEditor.Controls.CalendarMonthly)((EventsEditor.Controls.EventCalendarWrapper)oEventWrapper.Wrapper).TypeWrapper).cbMar, ((EventsEditor.Controls.CalendarMonthly)((EventsEditor.Controls.EventCalendarWrapper)oEventWrapper.Wrapper).TypeWrapper).cbApr, ((EventsEditor.Controls.CalendarMonthly)((EventsEditor.Controls.EventCalendarWrapper)oEventWrapper.Wrapper).TypeWrapper).cbMay, ((EventsEditor.Controls.CalendarMonthly)((EventsEditor.Controls.EventCalendarWrapper)oEventWrapper.Wrapper).TypeWrapper).cbJun, ((EventsEditor.Controls.CalendarMonthly)((EventsEditor.Controls.EventCalendarWrapper)oEventWrapper.Wrapper).TypeWrapper).cbJul, ((EventsEditor.Controls.CalendarMonthly)((EventsEditor.Controls.EventCalendarWrapper)oEventWrapper.Wrapper).TypeWrapper).cbAug, ((EventsEditor.Controls.CalendarMonthly)((EventsEditor.Controls.EventCalendarWrapper)oEventWrapper.Wrapper).TypeWrapper).cbSep, ((EventsEditor.Controls.CalendarMonthly)((EventsEditor.Controls.EventCalendarWrapper)oEventWrapper.Wrapper).TypeWrapper).cbOct, ((EventsEditor.Controls.CalendarMonthly)((EventsEditor.Controls.EventCalendarWrapper)oEventWrapper.Wrapper).TypeWrapper).cbNov, ((EventsEditor.Controls.CalendarMonthly)((EventsEditor.Controls.EventCalendarWrapper)oEventWrapper.Wrapper).TypeWrapper).cbDec));
		}

		/// <summary>
		/// Records which monthly mode is chosen, together with the strings of whichever monthly
		/// sub-control is active.
		/// </summary>
		public void PushCalendarMlRDTypeMonthlyMemento(EventsEditor.Controls.EventsWrapper oEventWrapper)
		{
			int index = oEventWrapper.Index;
			// Casting once into a local avoids repeating the chain. The cast still throws
			// InvalidCastException unless TypeWrapper is a CalendarMonthly.
			EventsEditor.Controls.CalendarMonthly oCalendarMonthly = (EventsEditor.Controls.CalendarMonthly)((EventsEditor.Controls.EventCalendarWrapper)oEventWrapper.Wrapper).TypeWrapper;
			// Both mode values are always captured. The sub-control strings use is tests, so a
			// null or unexpected MthlyTypeWrapper yields "" rather than an exception. Example:
			// with a CalendarMonthlyOn active, the day-list string is "" and the two Occurence
			// strings are filled. With CalendarMonthlyDays active, the reverse holds.
			PushEventMemento(new MonthlyRecurrenceMementos.MonthlyRecurrenceMemento(triggerItems.IndexOf(TriggersList), index, oCalendarMonthly.rdTpMonthlyDays, oCalendarMonthly.rdTpMonthlyOn, (!(oCalendarMonthly.MthlyTypeWrapper is EventsEditor.Controls.CalendarMonthlyDays)) ? "" : ((EventsEditor.Controls.CalendarMonthlyDays)oCalendarMonthly.MthlyTypeWrapper).SelectedDays, (!(oCalendarMonthly.MthlyTypeWrapper is EventsEditor.Controls.CalendarMonthlyOn)) ? "" : ((EventsEditor.Controls.CalendarMonthlyOn)oCalendarMonthly.MthlyTypeWrapper).Occurence_Days, (!(oCalendarMonthly.MthlyTypeWrapper is EventsEditor.Controls.CalendarMonthlyOn)) ? "" : ((EventsEditor.Controls.CalendarMonthlyOn)oCalendarMonthly.MthlyTypeWrapper).Occurence_On));
		}

		/// <summary>
		/// Records the 31 day-of-month values of the monthly day-list sub-control. It requires both
		/// TypeWrapper to be CalendarMonthly and MthlyTypeWrapper to be CalendarMonthlyDays.
		/// </summary>
		public void PushCalendarMlDaysMemento(EventsEditor.Controls.EventsWrapper oEventWrapper)
		{
			// Index is read directly inside the call rather than through a local. Arguments run
			// cbDay1 to cbDay31 in positional order, each repeating the three-level cast. If
			// either inner control is of another type, InvalidCastException occurs before the
			// memento is constructed, and nothing is pushed.
			PushEventMemento(new EventCalendarMementos.MonthlyDaysMemento(triggerItems.IndexOf(TriggersList), oEventWrapper.Index, ((EventsEditor.Controls.CalendarMonthlyDays)((EventsEditor.Controls.CalendarMonthly)((EventsEditor.Controls.EventCalendarWrapper)oEventWrapper.Wrapper).TypeWrapper).MthlyTypeWrapper).cbDay1, ((EventsEditor.Controls.CalendarMonthlyDays)((EventsEditor.Controls.CalendarMonthly)((EventsEditor.Controls.EventCalendarWrapper)oEventWrapper.Wrapper).TypeWrapper).MthlyTypeWrapper).cbDay2, ((EventsEditor.Controls.CalendarMonthlyDays)((EventsEditor.Controls.CalendarMonthly)((EventsEditor.Controls.EventCalendarWrapper)oEventWrapper.Wrapper).TypeWrapper).MthlyTypeWrapper).cbDay3, ((EventsEditor.Controls.CalendarMonthlyDays)((EventsEditor.Controls.CalendarMonthly)((EventsEditor.Controls.EventCalendarWrapper)oEventWrapper.Wrapper).TypeWrapper).MthlyTypeWrapper).cbDay4, ((EventsEditor.Controls.CalendarMonthlyDays)((EventsEditor.Controls.CalendarMonthly)((EventsEditor.Controls.EventCalendarWrapper)oEventWrapper.Wrapper).TypeWrapper).MthlyTypeWrapper).cbDay5, ((EventsEditor.Controls.CalendarMonthlyDays)((EventsEditor.Controls.CalendarMonthly)((EventsEditor.Controls.EventCalendarWrapper)oEventWrapper.Wrapper).TypeWrapper).MthlyTypeWrapper).cbDay6, ((EventsEditor.Controls.CalendarMonthlyDays)((EventsEditor.Controls.CalendarMonthly)((EventsEditor.Controls.EventCalendarWrapper)oEventWrapper.Wrapper).TypeWrapper).MthlyTypeWrapper).cbDay7, ((EventsEditor.Controls.CalendarMonthlyDays)((EventsEditor.Controls.CalendarMonthly)((EventsEditor.Controls.EventCalendarWrapper)oEventWrapper.Wrapper).TypeWrapper).MthlyTypeWrapper).cbDay8, ((EventsEditor.Controls.CalendarMonthlyDays)((EventsEditor.Controls.CalendarMonthly)((EventsEditor.Controls.EventCalendarWrapper)oEventWrapper.Wrapper).TypeWrapper).MthlyTypeWrapper).cbDay9, ((EventsEditor.Controls.CalendarMonthlyDays)((EventsEditor.Controls.CalendarMonthly)((EventsEditor.Controls.EventCalendarWrapper)oEventWrapper.Wrapper).TypeWrapper).MthlyTypeWrapper).cbDay10, ((EventsEditor.Controls.CalendarMonthlyDays)((EventsEditor.Controls.CalendarMonthly)((EventsEditor.Controls.EventCalendarWrapper)oEventWrapper.Wrapper).TypeWrapper).MthlyTypeWrapper).cbDay11, ((EventsEditor.Controls.CalendarMonthlyDays)((EventsEditor.Controls.CalendarMonthly)((EventsEditor.Controls.EventCalendarWrapper)oEventWrapper.Wrapper).TypeWrapper).MthlyTypeWrapper).cbDay12, ((EventsEditor.Controls.CalendarMonthlyDays)((EventsEditor.Controls.CalendarMonthly)((EventsEditor.Controls.EventCalendarWrapper)oEventWrapper.Wrapper).TypeWrapper).MthlyTypeWrapper).cbDay13, ((EventsEditor.Controls.CalendarMonthlyDays)((EventsEditor.Controls.CalendarMonthly)((EventsEditor.Controls.EventCalendarWrapper)oEventWrapper.Wrapper).TypeWrapper).MthlyTypeWrapper).cbDay14, ((EventsEditor.Controls.CalendarMonthlyDays)((EventsEditor.Controls.CalendarMonthly)((EventsEditor.Controls.EventCalendarWrapper)oEventWrapper.Wrapper).TypeWrapper).MthlyTypeWrapper).cbDay15, ((EventsEditor.Controls.CalendarMonthlyDays)((EventsEditor.Controls.CalendarMonthly)((EventsEditor.Controls.EventCalendarWrapper)oEventWrapper.Wrapper).TypeWrapper).MthlyTypeWrapper).cbDay16, ((EventsEditor.Controls.CalendarMonthlyDays)((EventsEditor.Controls.CalendarMonthly)((EventsEditor.Controls.EventCalendarWrapper)oEventWrapper.Wrapper).TypeWrapper).MthlyTypeWrapper).cbDay17, ((EventsEditor.Controls.CalendarMonthlyDays)((EventsEditor.Controls.CalendarMonthly)((EventsEditor.Controls.EventCalendarWrapper)oEventWrapper.Wrapper).TypeWrapper).MthlyTypeWrapper).cbDay18, ((EventsEditor.Controls.CalendarMonthlyDays)((EventsEditor.Controls.CalendarMonthly)((EventsEditor.Controls.EventCalendarWrapper)oEventWrapper.Wrapper).TypeWrapper).MthlyTypeWrapper).cbDay19, ((EventsEditor.Controls.CalendarMonthlyDays)((EventsEditor.Controls.CalendarMonthly)((EventsEditor.Controls.EventCalendarWrapper)oEventWrapper.Wrapper).TypeWrapper).MthlyTypeWrapper).cbDay20, ((EventsEditor.Controls.CalendarMonthlyDays)((EventsEditor.Controls.CalendarMonthly)((EventsEditor.Controls.EventCalendarWrapper)oEventWrapper.Wrapper).TypeWrapper).MthlyTypeWrapper).cbDay21, ((EventsEditor.Controls.CalendarMonthlyDays)((EventsEditor.Controls.CalendarMonthly)((EventsEditor.Controls.EventCalendarWrapper)oEventWrapper.Wrapper).TypeWrapper).MthlyTypeWrapper).cbDay22, ((EventsEditor.Controls.CalendarMonthlyDays)((EventsEditor.Controls.CalendarMonthly)((EventsEditor.Controls.EventCalendarWrapper)oEventWrapper.Wrapper).TypeWrapper).MthlyTypeWrapper).cbDay23, ((EventsEditor.Controls.CalendarMonthlyDays)((EventsEditor.Controls.CalendarMonthly)((EventsEditor.Controls.EventCalendarWrapper)oEventWrapper.Wrapper).TypeWrapper).MthlyTypeWrapper).cbDay24, ((EventsEditor.Controls.CalendarMonthlyDays)((EventsEditor.Controls.CalendarMonthly)((EventsEditor.Controls.EventCalendarWrapper)oEventWrapper.Wrapper).TypeWrapper).MthlyTypeWrapper).cbDay25, ((EventsEditor.Controls.CalendarMonthlyDays)((EventsEditor.Controls.CalendarMonthly)((EventsEditor.Controls.EventCalendarWrapper)oEventWrapper.Wrapper).TypeWrapper).MthlyTypeWrapper).cbDay26, ((EventsEditor.Controls.CalendarMonthlyDays)((EventsEditor.Controls.CalendarMonthly)((EventsEditor.Controls.EventCalendarWrapper)oEventWrapper.Wrapper).TypeWrapper).MthlyTypeWrapper).cbDay27, ((EventsEditor.Controls.CalendarMonthlyDays)((EventsEditor.Controls.CalendarMonthly)((EventsEditor.Controls.EventCalendarWrapper)oEventWrapper.Wrapper).TypeWrapper).MthlyTypeWrapper).cbDay28, ((EventsEditor.Controls.CalendarMonthlyDays)((EventsEditor.Controls.CalendarMonthly)((EventsEditor.Controls.EventCalendarWrapper)oEventWrapper.Wrapper).TypeWrapper).MthlyTypeWrapper).cbDay29, ((EventsEditor.Controls.CalendarMonthlyDays)((EventsEditor.Controls.CalendarMonthly)((EventsEditor.Controls.EventCalendarWrapper)oEventWrapper.Wrapper).TypeWrapper).MthlyTypeWrapper).cbDay30, ((EventsEditor.Controls.CalendarMonthlyDays)((EventsEditor.Controls.CalendarMonthly)((EventsEditor.Controls.EventCalendarWrapper)oEventWrapper.Wrapper).TypeWrapper).MthlyTypeWrapper).cbDay31));
		}

		/// <summary>
		/// Records the five ordinal selections of the monthly ordinal sub-control. It requires
		/// TypeWrapper to be CalendarMonthly and MthlyTypeWrapper to be CalendarMonthlyOn.
		/// </summary>
		public void PushCalendarMlDaysOnMemento(EventsEditor.Controls.EventsWrapper oEventWrapper)
		{
			// Values are passed positionally from cbFirst through cbFourth, then cbLast. Every
			// argument repeats the three-level cast, so a day-list sub-control active at call time
			// throws InvalidCastException.
			PushEventMemento(new EventsEditor.Mementos.MonthlyOrdinal.MonthlyOrdinalMemento(triggerItems.IndexOf(TriggersList), oEventWrapper.Index, ((EventsEditor.Controls.CalendarMonthlyOn)((EventsEditor.Controls.CalendarMonthly)((EventsEditor.Controls.EventCalendarWrapper)oEventWrapper.Wrapper).TypeWrapper).MthlyTypeWrapper).cbFirst, ((EventsEditor.Controls.CalendarMonthlyOn)((EventsEditor.Controls.CalendarMonthly)((EventsEditor.Controls.EventCalendarWrapper)oEventWrapper.Wrapper).TypeWrapper).MthlyTypeWrapper).cbSecond, ((EventsEditor.Controls.CalendarMonthlyOn)((EventsEditor.Controls.CalendarMonthly)((EventsEditor.Controls.EventCalendarWrapper)oEventWrapper.Wrapper).TypeWrapper).MthlyTypeWrapper).cbThird, ((EventsEditor.Controls.CalendarMonthlyOn)((EventsEditor.Controls.CalendarMonthly)((EventsEditor.Controls.EventCalendarWrapper)oEventWrapper.Wrapper).TypeWrapper).MthlyTypeWrapper).cbFourth, ((EventsEditor.Controls.CalendarMonthlyOn)((EventsEditor.Controls.CalendarMonthly)((EventsEditor.Controls.EventCalendarWrapper)oEventWrapper.Wrapper).TypeWrapper).MthlyTypeWrapper).cbLast));
		}
	}
}
