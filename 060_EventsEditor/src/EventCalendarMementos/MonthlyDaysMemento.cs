/*
 * Keeps the 31 cbDay values of an event's monthly-days settings, along with two indexes that
 * locate that event in a snapshot list, and writes them back on Restore. The constructor only
 * copies its arguments into fields. Restore goes from the snapshot ArrayList through a ListBox's
 * virtualizing item source to the event's CalendarMonthlyDays object. It saves that object's
 * current values in a new memento, then overwrites them with the stored ones. Each returned
 * memento reverses the previous Restore, so calling Restore on each result alternates between the
 * two states.
 */
namespace EventCalendarMementos {
	using System.Collections;
	using System.Windows.Controls;

	using EventsEditor.Controls;
	using EventsEditor.Mementos;
	using Memento;

	class MonthlyDaysMemento : EventsMemento {

		/// <summary>
		/// The argument order must match the order Restore passes the current values, or the redo
		/// memento would put days in the wrong fields.
		/// </summary>
		public MonthlyDaysMemento
		(int snapshotItemIndex,
		 int snapshotItemInnerIndex,
		int cbDay1,
		int cbDay2,
		int cbDay3,
		int cbDay4,
		int cbDay5,
		int cbDay6,
		int cbDay7,
		int cbDay8,
		int cbDay9,
		int cbDay10,
		int cbDay11,
		int cbDay12,
		int cbDay13,
		int cbDay14,
		int cbDay15,
		int cbDay16,
		int cbDay17,
		int cbDay18,
		int cbDay19,
		int cbDay20,
		int cbDay21,
		int cbDay22,
		int cbDay23,
		int cbDay24,
		int cbDay25,
		int cbDay26,
		int cbDay27,
		int cbDay28,
		int cbDay29,
		int cbDay30,
		int cbDay31) {
			// The outer index selects the ListBox within the snapshot, and the inner index selects
			// the item within that ListBox's item source.
			_snapshotItemIndex = snapshotItemIndex;
			_snapshotItemInnerIndex = snapshotItemInnerIndex;

			_cbDay1 = cbDay1;
			_cbDay2 = cbDay2;
			_cbDay3 = cbDay3;
			_cbDay4 = cbDay4;
			_cbDay5 = cbDay5;
			_cbDay6 = cbDay6;
			_cbDay7 = cbDay7;
			_cbDay8 = cbDay8;
			_cbDay9 = cbDay9;
			_cbDay10 = cbDay10;
			_cbDay11 = cbDay11;
			_cbDay12 = cbDay12;
			_cbDay13 = cbDay13;
			_cbDay14 = cbDay14;
			_cbDay15 = cbDay15;
			_cbDay16 = cbDay16;
			_cbDay17 = cbDay17;
			_cbDay18 = cbDay18;
			_cbDay19 = cbDay19;
			_cbDay20 = cbDay20;
			_cbDay21 = cbDay21;
			_cbDay22 = cbDay22;
			_cbDay23 = cbDay23;
			_cbDay24 = cbDay24;
			_cbDay25 = cbDay25;
			_cbDay26 = cbDay26;
			_cbDay27 = cbDay27;
			_cbDay28 = cbDay28;
			_cbDay29 = cbDay29;
			_cbDay30 = cbDay30;
			_cbDay31 = cbDay31;
		}

		public override IMemento<ArrayList> Restore(ArrayList snapshot) {

			// The as cast yields null when the entry is not a ListBox or its source is not this
			// collection type, and the member access that follows then throws a
			// NullReferenceException.
			EventsWrapper eventWrapper = ((snapshot[_snapshotItemIndex] as ListBox).ItemsSource as WPFHelpers.DataVirtualization.VirtualizingCollection<EventsWrapper>)[_snapshotItemInnerIndex].Data;

			// These are direct casts, so an event whose wrappers are not the monthly-days types
			// throws InvalidCastException before any value is changed.
			CalendarMonthlyDays monthlyDays = (CalendarMonthlyDays)((CalendarMonthly)((EventCalendarWrapper)eventWrapper.Wrapper).TypeWrapper).MthlyTypeWrapper;

			//Used to Redo this Event, so save the Original values first
			MonthlyDaysMemento redoSave = new MonthlyDaysMemento(_snapshotItemIndex,
			 _snapshotItemInnerIndex,
			monthlyDays.cbDay1,
			monthlyDays.cbDay2,
			monthlyDays.cbDay3,
			monthlyDays.cbDay4,
			monthlyDays.cbDay5,
			monthlyDays.cbDay6,
			monthlyDays.cbDay7,
			monthlyDays.cbDay8,
			monthlyDays.cbDay9,
			monthlyDays.cbDay10,
			monthlyDays.cbDay11,
			monthlyDays.cbDay12,
			monthlyDays.cbDay13,
			monthlyDays.cbDay14,
			monthlyDays.cbDay15,
			monthlyDays.cbDay16,
			monthlyDays.cbDay17,
			monthlyDays.cbDay18,
			monthlyDays.cbDay19,
			monthlyDays.cbDay20,
			monthlyDays.cbDay21,
			monthlyDays.cbDay22,
			monthlyDays.cbDay23,
			monthlyDays.cbDay24,
			monthlyDays.cbDay25,
			monthlyDays.cbDay26,
			monthlyDays.cbDay27,
			monthlyDays.cbDay28,
			monthlyDays.cbDay29,
			monthlyDays.cbDay30,
			monthlyDays.cbDay31);

			// For example, if this memento holds cbDay5 = 1 and the control has 0, the control
			// becomes 1 and the redo memento holds 0.
			monthlyDays.cbDay1 = _cbDay1;
			monthlyDays.cbDay2 = _cbDay2;
			monthlyDays.cbDay3 = _cbDay3;
			monthlyDays.cbDay4 = _cbDay4;
			monthlyDays.cbDay5 = _cbDay5;
			monthlyDays.cbDay6 = _cbDay6;
			monthlyDays.cbDay7 = _cbDay7;
			monthlyDays.cbDay8 = _cbDay8;
			monthlyDays.cbDay9 = _cbDay9;
			monthlyDays.cbDay10 = _cbDay10;
			monthlyDays.cbDay11 = _cbDay11;
			monthlyDays.cbDay12 = _cbDay12;
			monthlyDays.cbDay13 = _cbDay13;
			monthlyDays.cbDay14 = _cbDay14;
			monthlyDays.cbDay15 = _cbDay15;
			monthlyDays.cbDay16 = _cbDay16;
			monthlyDays.cbDay17 = _cbDay17;
			monthlyDays.cbDay18 = _cbDay18;
			monthlyDays.cbDay19 = _cbDay19;
			monthlyDays.cbDay20 = _cbDay20;
			monthlyDays.cbDay21 = _cbDay21;
			monthlyDays.cbDay22 = _cbDay22;
			monthlyDays.cbDay23 = _cbDay23;
			monthlyDays.cbDay24 = _cbDay24;
			monthlyDays.cbDay25 = _cbDay25;
			monthlyDays.cbDay26 = _cbDay26;
			monthlyDays.cbDay27 = _cbDay27;
			monthlyDays.cbDay28 = _cbDay28;
			monthlyDays.cbDay29 = _cbDay29;
			monthlyDays.cbDay30 = _cbDay30;
			monthlyDays.cbDay31 = _cbDay31;
			
			// The caller keeps this memento to reverse the change just made.
			return redoSave;
		}
		
		/// <summary>
		/// These indexes are stored, not object references, so Restore looks up the object in
		/// whatever snapshot list it is given.
		/// </summary>
		int _snapshotItemIndex;
		int _snapshotItemInnerIndex;

		int _cbDay1;
		int _cbDay2;
		int _cbDay3;
		int _cbDay4;
		int _cbDay5;
		int _cbDay6;
		int _cbDay7;
		int _cbDay8;
		int _cbDay9;
		int _cbDay10;
		int _cbDay11;
		int _cbDay12;
		int _cbDay13;
		int _cbDay14;
		int _cbDay15;
		int _cbDay16;
		int _cbDay17;
		int _cbDay18;
		int _cbDay19;
		int _cbDay20;
		int _cbDay21;
		int _cbDay22;
		int _cbDay23;
		int _cbDay24;
		int _cbDay25;
		int _cbDay26;
		int _cbDay27;
		int _cbDay28;
		int _cbDay29;
		int _cbDay30;
		int _cbDay31;
	}
}
