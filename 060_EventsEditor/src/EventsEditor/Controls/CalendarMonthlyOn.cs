/*
 * Turns the "on" rule of a monthly calendar event into integer checkbox properties. There are five
 * ordinal boxes (first to fourth and last, numbered 1–5) and seven weekday boxes (Sunday 1 to
 * Saturday 7). The constructor reads the event's two semicolon-separated strings, parses them with
 * ParseStr and sets each matching property to 1. Every setter then updates a sorted list of
 * checked numbers and writes the whole list back to the event as a fresh string. Automation id
 * properties put the inherited ItemIndex in front of each checkbox name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using ConfigSuite;
using System.Windows.Automation.Peers;
using EventsEditor.EventKernel;
using WPFHelpers;

namespace EventsEditor.Controls
{
    /// <summary>
    /// Each checkbox is an int where 1 means checked and any other value counts as unchecked;
    /// changes are announced through PropertyChanged and PropertyChanging.
    /// </summary>
    public class CalendarMonthlyOn : WrapperAutomationModel, INotifyPropertyChanged, INotifyPropertyChanging
    {
        List<CheckBox> chkDays = new List<CheckBox>();
        List<CheckBox> chkOccurances = new List<CheckBox>();
        /// <summary>
        /// The event being edited; Occurence_On and Occurence_Days cast it down to the monthly-on
        /// settings each time they are read or written.
        /// </summary>
        IEvent item;
        /// <summary>
        /// Checked ordinal numbers 1–5, kept sorted and free of duplicates by
        /// SetMonthlyOn_OccurCheckBox; it only reflects changes made through the ordinal cb
        /// setters.
        /// </summary>
        List<int> Ocurrance_on = new List<int>();

        /// <summary>
        /// Checked weekday numbers 1–7, kept sorted and free of duplicates by
        /// SetMonthlyOn_DaysCheckBox.
        /// </summary>
        List<int> dayOfWeeksOn = new List<int>();

        // Checkboxes
        int chkSunday = 0, chkMonday = 0, chkTuesday = 0, chkWednesday = 0, chkThursday = 0, chkFriday = 0, chkSaturday = 0;
        /// <summary>
        /// Backing fields start at 0; a setter acts only when the new value differs, so assigning 1
        /// twice changes neither the lists nor the event a second time.
        /// </summary>
        int chkFirst = 0, chkSecond = 0, chkThird = 0, chkFourth = 0, chkLast = 0;

        /// <summary>
        /// Requires a calendar event whose monthly wrapper is an EventMonthlyOnCalendar; otherwise
        /// the Occurence_On and Occurence_Days accessors fail when the constructor reads them.
        /// </summary>
        public CalendarMonthlyOn(IEvent m_Event)
        {
            // Must be set before the parse calls, because reading Occurence_On and Occurence_Days
            // goes through item.
            item = m_Event;

            // The string is read once and passed in, so setters rewriting Occurence_On during the
            // loop do not change what is being parsed; a stored "3;1" sets cbThird (event gets
            // "3") and then cbFirst (event gets "1;3"), leaving the stored string sorted.
            ParseOccurrenceOnStr(this.Occurence_On);
            ParseOccurrenceDaysStr(this.Occurence_Days);
        }

        /// <summary>
        /// First
        /// </summary>
        public int cbFirst
        {
            get { return chkFirst; }
            set
            {
                if (chkFirst != value)
                {
                    chkFirst = value;
                    RaisePropertyChanged("cbFirst");
                    // Raised after the field is stored and PropertyChanged has fired, but before
                    // the event string is rewritten below.
                    RaisePropertyChanging("DaysOn");
                    // Ordinal 1 is first; passing the new value means 1 adds it to the list and
                    // any other value removes it.
                    SetMonthlyOn_OccurCheckBox(1, this.cbFirst);
                }
            }
        }
        /// <summary>
        /// Second
        /// </summary>
        public int cbSecond
        {
            get
            {
                return chkSecond;
            }
            set
            {
                if (chkSecond != value)
                {
                    chkSecond = value;
                    RaisePropertyChanged("cbSecond");
                    RaisePropertyChanging("DaysOn");
                    SetMonthlyOn_OccurCheckBox(2, this.cbSecond);
                }
            }
        }
        /// <summary>
        /// Third
        /// </summary>
        public int cbThird
        {
            get { return chkThird; }
            set
            {
                if (chkThird != value)
                {
                    chkThird = value;
                    RaisePropertyChanged("cbThird");
                    RaisePropertyChanging("DaysOn");
                    SetMonthlyOn_OccurCheckBox(3, this.cbThird);
                }
            }
        }
        /// <summary>
        /// Fourth
        /// </summary>
        public int cbFourth
        {
            get
            {
                return chkFourth;
            }
            set
            {
                if (chkFourth != value)
                {
                    chkFourth = value;
                    RaisePropertyChanged("cbFourth");
                    RaisePropertyChanging("DaysOn");
                    SetMonthlyOn_OccurCheckBox(4, this.cbFourth);
                }
            }
        }
        /// <summary>
        /// Last
        /// </summary>
        public int cbLast
        {
            get
            {
                return chkLast;
            }
            set
            {
                if (chkLast != value)
                {
                    chkLast = value;
                    RaisePropertyChanged("cbLast");
                    RaisePropertyChanging("DaysOn");
                    // Last is stored as ordinal 5, directly after fourth.
                    SetMonthlyOn_OccurCheckBox(5, this.cbLast);
                }
            }
        }

        public int cbSunday
        {
            get
            {
                return chkSunday;
            }
            set
            {
                if (chkSunday != value)
                {
                    chkSunday = value;
                    RaisePropertyChanged("cbSunday");
                    RaisePropertyChanging("DayOfWeekOn");
                    // Weekdays are numbered from Sunday as 1, so Saturday is 7.
                    SetMonthlyOn_DaysCheckBox(1, this.cbSunday);
                }
            }
        }
        public int cbMonday
        {
            get
            {
                return chkMonday;
            }
            set
            {
                if (chkMonday != value)
                {

                    chkMonday = value;
                    RaisePropertyChanged("cbMonday");
                    RaisePropertyChanging("DayOfWeekOn");
                    SetMonthlyOn_DaysCheckBox(2, this.cbMonday);
                }
            }
        }
        public int cbTuesday
        {
            get
            {
                return chkTuesday;
            }
            set
            {
                if (chkTuesday != value)
                {
                    chkTuesday = value;
                    RaisePropertyChanged("cbTuesday");
                    RaisePropertyChanging("DayOfWeekOn");
                    SetMonthlyOn_DaysCheckBox(3, this.cbTuesday);
                }
            }
        }
        public int cbWednesday
        {
            get
            {
                return chkWednesday;
            }
            set
            {
                if (chkWednesday != value)
                {
                    chkWednesday = value;
                    RaisePropertyChanged("cbWednesday");
                    RaisePropertyChanging("DayOfWeekOn");
                    SetMonthlyOn_DaysCheckBox(4, this.cbWednesday);
                }
            }
        }
        public int cbThursday
        {
            get
            {
                return chkThursday;
            }
            set
            {
                if (chkThursday != value)
                {
                    chkThursday = value;
                    RaisePropertyChanged("cbThursday");
                    RaisePropertyChanging("DayOfWeekOn");
                    SetMonthlyOn_DaysCheckBox(5, this.cbThursday);
                }
            }
        }

        public int cbFriday
        {
            get
            {
                return chkFriday;
            }
            set
            {
                if (chkFriday != value)
                {
                    chkFriday = value;
                    RaisePropertyChanged("cbFriday");
                    RaisePropertyChanging("DayOfWeekOn");
                    SetMonthlyOn_DaysCheckBox(6, this.cbFriday);
                }
            }
        }

        public int cbSaturday
        {
            get
            {
                return chkSaturday;
            }
            set
            {
                if (chkSaturday != value)
                {
                    chkSaturday = value;
                    RaisePropertyChanged("cbSaturday");
                    RaisePropertyChanging("DayOfWeekOn");
                    SetMonthlyOn_DaysCheckBox(7, this.cbSaturday);
                }
            }
        }


        /// <summary>
        /// Cuts off the text before the first ';' again and again. For "1;3;5" it adds 1 and keeps
        /// "3;5", adds 3 and keeps "5", then finds no ';' and adds 5, giving [1, 3, 5]. The loop
        /// goes on only while a ';' follows at least one character. The last piece, or the whole
        /// string when there is no ';', goes through Convert.ToInt32, which throws FormatException
        /// on text that is not a number. Input order and duplicates are kept.
        /// </summary>
        public List<int> ParseStr(string strDays)
        {//To convert string of days into list of digits 
            List<int> list = new List<int>();
            int iValue;
            string str = ";";
            do
            {
                iValue = strDays.IndexOf(str);
                if (iValue > 0)
                {
                    list.Add(Convert.ToInt32(strDays.Substring(0, iValue)));
                    strDays = strDays.Substring((iValue + 1), (strDays.Length - (iValue + 1)));
                }
                else
                {
                    list.Add(Convert.ToInt32(strDays));
                }
            } while (iValue > 0);
            return list;
        }
        public void ParseOccurrenceDaysStr(string strOccurrenceDays)
        {
            // Null or empty input leaves every weekday box as it is; this method only ever checks
            // boxes, never unchecks them.
            if (!String.IsNullOrEmpty(strOccurrenceDays))
            {
                foreach (int item in ParseStr(strOccurrenceDays))
                {
                    // Each number 1–7 sets the matching weekday property to 1, and that setter
                    // rebuilds Occurence_Days; any other number is ignored.
                    switch (item)
                    {
                        case 1:
                            cbSunday = 1;
                            break;
                        case 2:
                            cbMonday = 1;
                            break;
                        case 3:
                            cbTuesday = 1;
                            break;
                        case 4:
                            cbWednesday = 1;
                            break;
                        case 5:
                            cbThursday = 1;
                            break;
                        case 6:
                            cbFriday = 1;
                            break;
                        case 7:
                            cbSaturday = 1;
                            break;
                    }
                }
            }
        }
        public void ParseOccurrenceOnStr(string strOccurrenceOn)
        {
            if (!String.IsNullOrEmpty(strOccurrenceOn))
            {
                // Each number 1–5 checks the matching ordinal box, whose setter rebuilds
                // Occurence_On; other numbers are ignored, and null or empty input changes
                // nothing.
                foreach (int item in ParseStr(strOccurrenceOn))
                {
                    switch (item)
                    {
                        case 1:
                            cbFirst = 1;
                            break;
                        case 2:
                            cbSecond = 1;
                            break;
                        case 3:
                            cbThird = 1;
                            break;
                        case 4:
                            cbFourth = 1;
                            break;
                        case 5:
                            cbLast = 1;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Keeps dayOfWeeksOn in step with one weekday box and writes the whole list back as the
        /// event's SelectedWeekDays string. With [2, 5] checked, (3, 1) gives [2, 3, 5] and
        /// "2;3;5"; then (5, 0) gives [2, 3] and "2;3". Unchecking the only checked day writes an
        /// empty string.
        /// </summary>
        public void SetMonthlyOn_DaysCheckBox(int wDay, int val)//To modify the string with value of checkbox
        {
            // wDay shows the day Check/Unchecked 1:Sunday to 7:Saturday
            string s = "";

            if (val == 1)
            {//Checked
                if (dayOfWeeksOn != null) //list of checked
                {
                    // The Contains check keeps a day from being listed twice when the same box is
                    // checked again.
                    if (!dayOfWeeksOn.Contains(wDay))
                    {
                        dayOfWeeksOn.Add(wDay);
                    }//any days is unchecked we add it to the list
                    // Sorting keeps the stored string in ascending day order, whatever order the
                    // boxes are clicked in.
                    dayOfWeeksOn.Sort();
                    foreach (int i in dayOfWeeksOn)
                    {
                        if (!string.IsNullOrEmpty(s))
                        {
                            s = s + ";" + i;
                        }
                        else s = i.ToString();
                    }
                    this.Occurence_Days = s;
                }
                else
                {
                    Occurence_Days = s;
                }
            }
            else
            {//Unchecked
                // Remove does nothing if the day is not listed, and the string is still rebuilt
                // and written back.
                dayOfWeeksOn.Remove(wDay);
                dayOfWeeksOn.Sort();
                foreach (int i in dayOfWeeksOn)
                {
                    if (!string.IsNullOrEmpty(s))
                    {
                        s = s + ";" + i;
                    }
                    else s = i.ToString();
                }
                this.Occurence_Days = s;
            }
        }
        /// <summary>
        /// Does for ordinals 1–5 what SetMonthlyOn_DaysCheckBox does for weekdays: any val other
        /// than 1 removes occur. With [1, 4] checked, (5, 1) gives "1;4;5" and then (1, 0) gives
        /// "4;5".
        /// </summary>
        public void SetMonthlyOn_OccurCheckBox(int occur, int val)
        {
            //val == 1 Checked,val == 0  Unchecked
            string s = "";
            if (val == 1)
            {//Checked
                if (!Ocurrance_on.Contains(occur))
                {
                    Ocurrance_on.Add(occur);
                }
                Ocurrance_on.Sort();
                foreach (int item in Ocurrance_on)
                {
                    if (!string.IsNullOrEmpty(s))
                    {
                        s = s + ";" + item;
                    }
                    else
                    {
                        s = item.ToString();
                    }
                }
            }
            else
            {
                Ocurrance_on.Remove(occur);
                Ocurrance_on.Sort();
                foreach (int item in Ocurrance_on)
                {
                    if (!string.IsNullOrEmpty(s))
                    {
                        s = s + ";" + item;
                    }
                    else
                    {
                        s = item.ToString();
                    }
                }
            }
            // Written in both branches, so even an uncheck that removes nothing rewrites
            // SelectedOn.
            this.Occurence_On = s;

        }
        /// <summary>
        /// Reads and writes the event's SelectedOn directly, with no local copy; the cast chain
        /// throws if the event, its evWrapper or its evMthWrapper is not of the expected calendar
        /// type.
        /// </summary>
        public string Occurence_On
        {
            get
            {
                return ((EventMonthlyOnCalendar)((EventMonthlyCalendar)((EventCalendar)this.item).evWrapper).evMthWrapper).SelectedOn;
            }
            set
            {
                ((EventMonthlyOnCalendar)((EventMonthlyCalendar)((EventCalendar)this.item).evWrapper).evMthWrapper).SelectedOn = value;
            }
        }
        /// <summary>
        /// Same cast path as Occurence_On, but for SelectedWeekDays, which holds the weekday
        /// numbers 1–7.
        /// </summary>
        public string Occurence_Days
        {
            get
            {
                return ((EventMonthlyOnCalendar)((EventMonthlyCalendar)((EventCalendar)this.item).evWrapper).evMthWrapper).SelectedWeekDays;
            }
            set
            {
                ((EventMonthlyOnCalendar)((EventMonthlyCalendar)((EventCalendar)this.item).evWrapper).evMthWrapper).SelectedWeekDays = value;
            }
        }

        #region INotifyPropertyChanged members

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Fires only when at least one handler is attached; the cb setters call it right after
        /// storing their new value.
        /// </summary>
        private void RaisePropertyChanged(string property)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }
        #endregion
        #region INotifyPropertyChanging member
        public event PropertyChangingEventHandler PropertyChanging;
        /// <summary>
        /// The cb setters call this after their value has already changed, naming DaysOn for
        /// ordinal boxes and DayOfWeekOn for weekday boxes.
        /// </summary>
        private void RaisePropertyChanging(string property)
        {
            if (PropertyChanging != null)
            {
                PropertyChanging(this, new PropertyChangingEventArgs(property));
            }
        }
        #endregion
        #region Automation

        public string ChkSundayAutomationId
        {
            get
            {
                // Prefixing the inherited ItemIndex gives each item's checkbox its own id;
                // ItemIndex 3 gives "3chkSunday".
                int tempItemIndex = this.ItemIndex;
                return tempItemIndex.ToString() + "chkSunday";
            }
        }

        public string ChkMondayAutomationId
        {
            get
            {
                int tempItemIndex = this.ItemIndex;
                return tempItemIndex.ToString() + "chkMonday";
            }
        }

        public string ChkTuesdayAutomationId
        {
            get
            {
                int tempItemIndex = this.ItemIndex;
                return tempItemIndex.ToString() + "chkTuesday";
            }
        }

        public string ChkWednesdayAutomationId
        {
            get
            {
                int tempItemIndex = this.ItemIndex;
                return tempItemIndex.ToString() + "chkWednesday";
            }
        }

        public string ChkThursdayAutomationId
        {
            get
            {
                int tempItemIndex = this.ItemIndex;
                return tempItemIndex.ToString() + "chkThursday";
            }
        }

        public string ChkFridayAutomationId
        {
            get
            {
                int tempItemIndex = this.ItemIndex;
                return tempItemIndex.ToString() + "chkFriday";
            }
        }

        public string ChkSaturdayAutomationId
        {
            get
            {
                int tempItemIndex = this.ItemIndex;
                return tempItemIndex.ToString() + "chkSaturday";
            }
        }

        public string ChkFirstAutomationId
        {
            get
            {
                // Ordinal ids follow the same pattern as the weekday ids above; ItemIndex 3 gives
                // "3chkFirst".
                int tempItemIndex = this.ItemIndex;
                return tempItemIndex.ToString() + "chkFirst";
            }
        }

        public string ChkSecondAutomationId
        {
            get
            {
                int tempItemIndex = this.ItemIndex;
                return tempItemIndex.ToString() + "chkSecond";
            }
        }

        public string ChkThirdAutomationId
        {
            get
            {
                int tempItemIndex = this.ItemIndex;
                return tempItemIndex.ToString() + "chkThird";
            }
        }

        public string ChkFourthAutomationId
        {
            get
            {
                int tempItemIndex = this.ItemIndex;
                return tempItemIndex.ToString() + "chkFourth";
            }
        }

        public string ChkLastAutomationId
        {
            get
            {
                // The id for the last ordinal, stored as 5, ends in chkLast rather than a number.
                int tempItemIndex = this.ItemIndex;
                return tempItemIndex.ToString() + "chkLast";
            }
        }

        #endregion Automation
    }
}
