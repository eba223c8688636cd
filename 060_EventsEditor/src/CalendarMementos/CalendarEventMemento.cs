/*
 * Records one calendar event row's recurrence settings for undo and redo, and writes them back.
 * Restore first copies the row's current settings into a new memento. It then applies the stored
 * values and returns that copy, so restoring the copy reverses the step. Any setting that belongs
 * to a recurrence type the row does not currently have is captured as 0 or an empty string.
 */
namespace CalendarMementos
{
    using EventsEditor.Controls;
    using EventsEditor.Mementos;
    using Memento;
	using System.Collections;
	using System.Windows.Controls;
    
	internal class CalendarEventMemento: EventsMemento
	{

        /// <summary>
        /// The row is found in two steps: list[intListbox] is cast to a ListBox, and intItem
        /// indexes that ListBox's virtualizing ItemsSource.
        /// </summary>
        private int intListbox;
        private int intItem;

        // Start Property
        private int rdTpMonthlyDl_STRMEM;
        private int rdTpMonthlyWl_STRMEM;
        private int rdTpMonthlyMl_STRMEM;
        // End Property


        // Start Daily
        private int dailyEvery_Days;
        // End Daily

        // Start Weekly
        private int weeklyEvery_Weeks;
        /// <summary>
        /// The string fields hold selections in text form, and Restore turns them back into
        /// selections through the matching Parse methods.
        /// </summary>
        private string weeklyDays;
        // End Weekly

        // Start Monthly
        private int mnthlyDays;
        private int mnthlyOn;
        private string mnthlyMonths;
        // End Monthly


        // Start MonthlyDay
        private string mnthlyDays_Days;
        // End MonthlyDay

        // Start MonthlyOn
        private string mnthlyOn_Days;
        private string mnthlyOn_On;
        // End MonthlyOn

        
        public CalendarEventMemento(int int_listbox, int int_item, int property1, int property2, int property3, int dailyEvery_Day, int weeklyEvery_Week, string weeklyDay, int monthlyDay, int monthlyO, string month, string monthDays, string monthlyOn_Day, string monthlyOn_O)
        {
            // The constructor only stores values; the UI is not touched until Restore runs.
            intListbox = int_listbox;
            intItem = int_item;
            
            rdTpMonthlyDl_STRMEM = property1;
            rdTpMonthlyWl_STRMEM = property2;
            rdTpMonthlyMl_STRMEM = property3;

            dailyEvery_Days = dailyEvery_Day;

            weeklyEvery_Weeks = weeklyEvery_Week;
            weeklyDays = weeklyDay;

            mnthlyDays = monthlyDay;
            mnthlyOn = monthlyO;
            mnthlyMonths = month;

            mnthlyDays_Days = monthDays;

            mnthlyOn_Days = monthlyOn_Day;
            mnthlyOn_On = monthlyOn_O;
        }


        /// <summary>
        /// The returned memento holds the values in force before this call, so restoring it undoes
        /// what this call writes.
        /// </summary>
        public override IMemento<ArrayList> Restore(ArrayList list)
        {
            // If list[intListbox] is not a ListBox with a VirtualizingCollection<EventsWrapper>
            // source, an as-cast yields null and the access throws; a row whose Wrapper is not an
            // EventCalendarWrapper makes the direct cast throw.
            EventCalendarWrapper wr = ((EventsEditor.Controls.EventCalendarWrapper)((list[intListbox] as ListBox).ItemsSource as WPFHelpers.DataVirtualization.VirtualizingCollection<EventsWrapper>)[intItem].Data.Wrapper);

            // The snapshot is built before any write so that it captures the prior state. For
            // example, a weekly row yields 0 for the daily count, 0 for both monthly ints and
            // empty strings for all monthly selections.
            CalendarEventMemento intMem = new CalendarEventMemento(intListbox, intItem,
                wr.rdTpMonthlyDl,
                wr.rdTpMonthlyWl,
                wr.rdTpMonthlyMl,

                wr.TypeWrapper is CalendarDaily ? ((CalendarDaily)wr.TypeWrapper).recurEvery_Days : 0,

                wr.TypeWrapper is CalendarWeekly ? ((CalendarWeekly)wr.TypeWrapper).recurEvery_Weeks : 0,
                wr.TypeWrapper is CalendarWeekly ? ((CalendarWeekly)wr.TypeWrapper).SelectedDays : "",

                (wr.TypeWrapper is CalendarMonthly) ? ((CalendarMonthly)wr.TypeWrapper).rdTpMonthlyDays : 0,
                (wr.TypeWrapper is CalendarMonthly) ? ((CalendarMonthly)wr.TypeWrapper).rdTpMonthlyOn : 0,
                wr.TypeWrapper is CalendarMonthly ? ((CalendarMonthly)wr.TypeWrapper).SelectedMonths : "",

                wr.TypeWrapper is CalendarMonthly && (((CalendarMonthly)wr.TypeWrapper).MthlyTypeWrapper) is CalendarMonthlyDays ? ((CalendarMonthlyDays)((CalendarMonthly)wr.TypeWrapper).MthlyTypeWrapper).SelectedDays : "",

                wr.TypeWrapper is CalendarMonthly && (((CalendarMonthly)wr.TypeWrapper).MthlyTypeWrapper) is CalendarMonthlyOn ? ((CalendarMonthlyOn)((CalendarMonthly)wr.TypeWrapper).MthlyTypeWrapper).Occurence_Days : "",
                wr.TypeWrapper is CalendarMonthly && (((CalendarMonthly)wr.TypeWrapper).MthlyTypeWrapper) is CalendarMonthlyOn ? ((CalendarMonthlyOn)((CalendarMonthly)wr.TypeWrapper).MthlyTypeWrapper).Occurence_On : ""
                    );

            // The three top-level values are restored first, and when all three are 0,
            // CalendarTypeChecked(0) runs. The type checks below read wr.TypeWrapper only after
            // these steps.
            wr.rdTpMonthlyDl = rdTpMonthlyDl_STRMEM;
            wr.rdTpMonthlyWl = rdTpMonthlyWl_STRMEM;
            wr.rdTpMonthlyMl = rdTpMonthlyMl_STRMEM;

            if (rdTpMonthlyDl_STRMEM == 0 && rdTpMonthlyWl_STRMEM == 0 && rdTpMonthlyMl_STRMEM == 0)
            {
                wr.CalendarTypeChecked(0);	// Reset to None if all 0
            }

            // At most one branch runs, chosen by the runtime type of TypeWrapper; if it matches
            // none of the three, only the top-level values are restored.
            if (wr.TypeWrapper is CalendarDaily)
            {
                ((CalendarDaily)wr.TypeWrapper).recurEvery_Days = dailyEvery_Days;
                return intMem;
            }
            else if (wr.TypeWrapper is CalendarWeekly)
            {
                ((CalendarWeekly)wr.TypeWrapper).recurEvery_Weeks = weeklyEvery_Weeks;
                ((CalendarWeekly)wr.TypeWrapper).ParseStrSelectedDays(this.weeklyDays);
                return intMem;
            }
            else if (wr.TypeWrapper is CalendarMonthly)
            {
                ((CalendarMonthly)wr.TypeWrapper).rdTpMonthlyDays = mnthlyDays;
                ((CalendarMonthly)wr.TypeWrapper).rdTpMonthlyOn = mnthlyOn;
                ((CalendarMonthly)wr.TypeWrapper).ParseSelectedMonthsStr(this.mnthlyMonths);

                if (mnthlyDays == 0 && mnthlyOn == 0)
                {
                    ((CalendarMonthly)wr.TypeWrapper).CalendarMthlyChanged(0);	// Reset to None if all 0
                }


                // The monthly sub-type decides which day strings are parsed; with neither
                // sub-type, only the months and the two monthly ints are restored.
                if (((CalendarMonthly)wr.TypeWrapper).MthlyTypeWrapper is CalendarMonthlyDays)
                {
                    ((CalendarMonthlyDays)((CalendarMonthly)wr.TypeWrapper).MthlyTypeWrapper).ParseStrSelectedDays(this.mnthlyDays_Days);
                    return intMem;
                }

                if (((CalendarMonthly)wr.TypeWrapper).MthlyTypeWrapper is CalendarMonthlyOn)
                {
                    ((CalendarMonthlyOn)((CalendarMonthly)wr.TypeWrapper).MthlyTypeWrapper).ParseOccurrenceDaysStr(this.mnthlyOn_Days);
                    ((CalendarMonthlyOn)((CalendarMonthly)wr.TypeWrapper).MthlyTypeWrapper).ParseOccurrenceOnStr(this.mnthlyOn_On);
                }
            }

            // Every path, including the early returns, hands back the same snapshot.
            return intMem;
        }

    }
}
