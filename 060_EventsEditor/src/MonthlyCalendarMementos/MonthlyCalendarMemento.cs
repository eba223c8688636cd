/*
 * Snapshots the twelve per-month integer values (cbJan to cbDec) of a CalendarMonthly so they can
 * be put back later, as an EventsMemento. The memento stores no reference to the calendar, only
 * two indices: the position of a ListBox in the ArrayList passed to Restore, and the position of
 * an item in that ListBox's VirtualizingCollection<EventsWrapper>. Restore first records the
 * calendar's present values in a fresh memento, then writes the stored values back and returns the
 * fresh one, so applying the returned memento reverses the restore.
 */
using EventsEditor.Controls;
using EventsEditor.Mementos;
using WPFHelpers.DataVirtualization;
using System.Collections;
namespace MonthlyCalendarMementos
{
    class MonthlyCalendarMemento : EventsMemento
    {
        /// <summary>
        /// The two indices locate the calendar; the other twelve fields hold month values in
        /// January to December order, matching the constructor's parameter order.
        /// </summary>
        int   _wrapperIndex,
                _dayIndex,
                _oldJan,
                _oldFeb,
                _oldMar,
                _oldApr,
                _oldMay,
                _oldJun,
                _oldJul,
                _oldAug,
                _oldSep,
                _oldOct,
                _oldNov,
                _oldDec;

        public MonthlyCalendarMemento(int ind,
                                int ind2,
                                int j,
                                int f,
                                int m,
                                int a,
                                int may,
                                int jun,
                                int jul,
                                int au,
                                int s,
                                int o,
                                int no,
                                int de)
        {
            _wrapperIndex = ind;
            _dayIndex = ind2;
            _oldJan = j;
            _oldFeb = f;
            _oldMar = m;
            _oldApr = a;
            _oldMay = may;
            _oldJun = jun;
            _oldJul = jul;
            _oldAug = au;
            _oldSep = s;
            _oldOct = o;
            _oldNov = no;
            _oldDec = de;
        }

        public override Memento.IMemento<ArrayList> Restore(ArrayList para)
        {
            // If the entry at _wrapperIndex is not a ListBox over a
            // VirtualizingCollection<EventsWrapper>, an as cast yields null and the dereference
            // throws; if the item is not a monthly calendar, a direct cast throws
            // InvalidCastException. So both indices must still match the list layout from when the
            // memento was made.
            CalendarMonthly cal = (CalendarMonthly)((EventCalendarWrapper)((para[_wrapperIndex] as System.Windows.Controls.ListBox).ItemsSource as VirtualizingCollection<EventsWrapper>)[_dayIndex].Data.Wrapper).TypeWrapper;

            // The current values are captured before any field is overwritten; taking them after
            // the assignments below would record the restored values and make the returned memento
            // do nothing.
            MonthlyCalendarMemento currentState = new MonthlyCalendarMemento(     _wrapperIndex,
                                                                _dayIndex,
                                                                cal.cbJan,
                                                                cal.cbFeb,
                                                                cal.cbMar,
                                                                cal.cbApr,
                                                                cal.cbMay,
                                                                cal.cbJun,
                                                                cal.cbJul,
                                                                cal.cbAug,
                                                                cal.cbSep,
                                                                cal.cbOct,
                                                                cal.cbNov,
                                                                cal.cbDec);

            cal.cbJan = _oldJan;
            cal.cbFeb = _oldFeb;
            cal.cbMar = _oldMar;
            cal.cbApr = _oldApr;
            cal.cbMay = _oldMay;
            cal.cbJun = _oldJun;
            cal.cbJul = _oldJul;
            cal.cbAug = _oldAug;
            cal.cbSep = _oldSep;
            cal.cbOct = _oldOct;
            cal.cbNov = _oldNov;
            cal.cbDec = _oldDec;

            return currentState;



        }
    }
}
