/*
 * Exposes a calendar event's weekly trigger for data binding as seven 0/1 day flags and a week
 * interval, kept in step with a semicolon-separated SelectedDays string stored on the event's
 * wrapper. The constructor parses the stored string and sets each listed day's flag to 1. Each
 * flag setter then rebuilds the string from a sorted list of selected day numbers and writes it
 * back. The event passed in must be an EventCalendar whose evWrapper implements
 * IEventCalWeeklyTrigger, or the casts throw, already during construction.
 */
using EventsEditor.EventKernel;
using System;
using System.Collections.Generic;


namespace EventsEditor.Controls
{
    public class CalendarWeekly : WrapperAutomationModel, System.ComponentModel.INotifyPropertyChanged, System.ComponentModel.INotifyPropertyChanging
    {        
        private IEvent evt;
        private int _weekDay1;
        private int _weekDay2;
        private int _weekDay3;
        private int _weekDay4;
        private int _weekDay5;
        private int _weekDay6;
        private int _weekDay7;
        /// <summary>
        /// Sorted, duplicate-free day numbers (1 to 7) currently selected; SelectedDays is always
        /// rebuilt from this list.
        /// </summary>
        private List<int> selectedWeekList;

        public CalendarWeekly(IEvent evt)
        {
            this.evt = evt;
           
            // Must exist before parsing, because parsing goes through the weekDay setters into
            // SetWeeklyCheckBox, which returns early on a null list and would record nothing.
            selectedWeekList = new List<int>();
            
            // Parsing writes the string back in normalized form: "3;1" first yields list [3] and
            // "3", then list [1,3] and "1;3".
            ParseStrSelectedDays(this.SelectedDays);
        }

        public int weekDay1
        {
            get
            {
                return _weekDay1;
            }
            set
            {
                // PropertyChanging fires only on a real change, but the field write, list update
                // and PropertyChanged happen on every assignment; the other six day setters follow
                // the same steps.
                if (_weekDay1 != value)
                    RaisePropertyChanging("WeekDays");
                _weekDay1 = value;                    
                SetWeeklyCheckBox(1, value);
                RaisePropertyChanged("weekDay1");
            }
        }

        public int weekDay2
        {
            get
            {
                return _weekDay2;
            }
            set
            {
                if (_weekDay2 != value)
                    RaisePropertyChanging("WeekDays");
                _weekDay2 = value;
                SetWeeklyCheckBox(2, value);
                RaisePropertyChanged("weekDay2");
            }
        }

        public int weekDay3
        {
            get
            {
                return _weekDay3;
            }
            set
            {
                if (_weekDay3 != value)
                    RaisePropertyChanging("WeekDays");
                _weekDay3 = value;
                SetWeeklyCheckBox(3, value);
                RaisePropertyChanged("weekDay3");
            }
        }

        public int weekDay4
        {
            get
            {
                return _weekDay4;
            }
            set
            {
                if (_weekDay4 != value)
                    RaisePropertyChanging("WeekDays");
                _weekDay4 = value;
                SetWeeklyCheckBox(4, value);
                RaisePropertyChanged("weekDay4");
            }
        }

        public int weekDay5
        {
            get
            {
                return _weekDay5;
            }
            set
            {
                if (_weekDay5 != value)
                    RaisePropertyChanging("WeekDays");
                _weekDay5 = value;
                SetWeeklyCheckBox(5, value);
                RaisePropertyChanged("weekDay5");
            }
        }

        public int weekDay6
        {
            get
            {
                return _weekDay6;
            }
            set
            {
                if (_weekDay6 != value)
                    RaisePropertyChanging("WeekDays");
                _weekDay6 = value;
                SetWeeklyCheckBox(6, value);
                RaisePropertyChanged("weekDay6");
            }
        }

        public int weekDay7
        {
            get { return _weekDay7; }
            set
            {
                if (_weekDay7 != value)
                    RaisePropertyChanging("WeekDays");
                _weekDay7 = value;
                SetWeeklyCheckBox(7, value);                    
                RaisePropertyChanged("weekDay7");
            }
        }

        /// <summary>
        /// A value of 1 adds the day, 0 removes it, and any other value leaves the list and
        /// SelectedDays alone. Adding a day already present returns without rewriting the string.
        /// Otherwise the list is sorted and joined with ";": list [2,5] plus day 4 gives [2,4,5]
        /// and "2;4;5". Removing the only day writes an empty string.
        /// </summary>
        public void SetWeeklyCheckBox(int cbDay, int val)
        {
            string days = "";

            // Setters can run before the constructor has created the list.
            if (selectedWeekList == null)
                return;

            if (val == 1)
            {
                if (selectedWeekList.Contains(cbDay))
                    return;

                selectedWeekList.Add(cbDay);
            }
            else if (val == 0)
                selectedWeekList.Remove(cbDay);
            else
                return;

            selectedWeekList.Sort();

            foreach (int weekday in selectedWeekList)
                if (string.IsNullOrEmpty(days))
                    days = weekday.ToString();
                else
                    days += ";" + weekday.ToString();

            SelectedDays = days;
        }

        /// <summary>
        /// Takes the text before the first ";" as a day number, strips it and its delimiter, and
        /// repeats until no delimiter remains, then converts the remainder. For "2;6", the first
        /// pass sets day 2 and leaves "6"; the second finds no ";", sets day 6 and returns. Flags
        /// are only ever set to 1, never cleared, and numbers outside 1 to 7 are ignored. Text that
        /// is not an integer makes Convert.ToInt32 throw FormatException.
        /// </summary>
        public void ParseStrSelectedDays(string strDays)
        {
            string delimStr = ";";
            int semicolonIndex;

            int day;

            if (string.IsNullOrEmpty(strDays))
                return;

            while (true)
            {
                // -1 ret value returned if ";" not found
                // see if string contains a delimiter
                semicolonIndex = strDays.IndexOf(delimStr);

                // 1 or more substrings to parse
                if (semicolonIndex > 0)
                {
                    day = System.Convert.ToInt32(strDays.Substring(0, semicolonIndex));

                    // strip weekday and delimiter from original string
                    strDays = strDays.Substring(semicolonIndex + 1, strDays.Length - (semicolonIndex + 1));
                }
                else
                    day = System.Convert.ToInt32(strDays);

                // Each match goes through the property setter, so the list and SelectedDays are
                // updated as well as the flag.
                if (day == 1)
                    weekDay1 = 1;

                if (day == 2)
                    weekDay2 = 1;

                if (day == 3)
                    weekDay3 = 1;

                if (day == 4)
                    weekDay4 = 1;

                if (day == 5)
                    weekDay5 = 1;

                if (day == 6)
                    weekDay6 = 1;

                if (day == 7)
                    weekDay7 = 1;

                // delimiter not found
                if (semicolonIndex <= 0)
                    return;
            }            
        }

        /// <summary>
        /// Reads and writes go straight to the wrapper with no local copy and no change
        /// notification of their own.
        /// </summary>
        public string SelectedDays
        {
            get { return ((IEventCalWeeklyTrigger)((EventCalendar)evt).evWrapper).SelectedDays; }
            set { ((IEventCalWeeklyTrigger)((EventCalendar)evt).evWrapper).SelectedDays = value; }
        }
        
        /// <summary>
        /// The wrapper is written, and notifications raised, only when the value differs.
        /// </summary>
        public int recurEvery_Weeks
        {
            get { return ((IEventCalWeeklyTrigger)((EventCalendar)evt).evWrapper).RecurEvery_Weeks; }
            set
            {
                if (((IEventCalWeeklyTrigger)((EventCalendar)evt).evWrapper).RecurEvery_Weeks != value)
                {
                    RaisePropertyChanging("RecurEvery_Week");
                    ((IEventCalWeeklyTrigger)((EventCalendar)evt).evWrapper).RecurEvery_Weeks = value;
                    RaisePropertyChanged("RecurEvery_Days");
                }
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler? PropertyChanged;
        /// <summary>
        /// Notifies bound views; does nothing when no handler is attached.
        /// </summary>
        private void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        public event System.ComponentModel.PropertyChangingEventHandler? PropertyChanging;
        /// <summary>
        /// Raised by the day setters with the shared name "WeekDays" rather than the individual
        /// property name.
        /// </summary>
        private void RaisePropertyChanging(string propertyName)
        {
            if (PropertyChanging != null)
                PropertyChanging(this, new System.ComponentModel.PropertyChangingEventArgs(propertyName));
        }

        // AutomationModel automation stuff
        public string TxtRecurEveryWeeksAutomationId { get { return this.ItemIndex + "txtRecurEveryWeeks"; } }

        /// <summary>
        /// Prefixes ItemIndex so each item's controls get distinct IDs; an ItemIndex of 2 gives
        /// "2chkWeekDay1". The other IDs are built the same way.
        /// </summary>
        public string ChkWeekDay1AutomationId { get { return this.ItemIndex + "chkWeekDay1"; } }

        public string ChkWeekDay2AutomationId { get { return this.ItemIndex + "chkWeekDay2"; } }

        public string ChkWeekDay3AutomationId { get { return this.ItemIndex + "chkWeekDay3"; } }

        public string ChkWeekDay4AutomationId { get { return this.ItemIndex + "chkWeekDay4"; } }

        public string ChkWeekDay5AutomationId { get { return this.ItemIndex + "chkWeekDay5"; } }

        public string ChkWeekDay6AutomationId { get { return this.ItemIndex + "chkWeekDay6"; } }

        public string ChkWeekDay7AutomationId { get { return this.ItemIndex + "chkWeekDay7"; } }        
    }
}
