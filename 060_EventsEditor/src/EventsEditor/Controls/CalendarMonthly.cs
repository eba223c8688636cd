/*
 * Keeps the monthly recurrence settings of a calendar event in step with the controls of the
 * monthly tab page. Twelve month flags are mirrored into a sorted, semicolon-separated month list
 * stored in the SelectedMonths of the event's monthly trigger, and the constructor parses that
 * string back into the flags. Two radio flags pick the "days" or the "on" sub-pattern. Choosing
 * one swaps the event's evMthWrapper to the matching calendar type and builds a sub-model whose
 * change notifications are re-raised from this model. The selected-month list must exist before
 * parsing, or the month setters stop writing the string back.
 */
using EventsEditor.EventKernel;
using Memento;
using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace EventsEditor.Controls
{
    /// <summary>
    /// Presentation Model of the Monthly calendar tab page.
    /// </summary>
    public class CalendarMonthly : WrapperAutomationModel, System.ComponentModel.INotifyPropertyChanged, System.ComponentModel.INotifyPropertyChanging
    {


        //type of monthly pattern
        private int rdbtnMonthlyDays;
        /// <summary>
        /// Set to 1 through rdTpMonthlyOn when the "on" pattern is chosen; the two flags are never
        /// reset against each other in this class.
        /// </summary>
        private int rdbtnMonthlyOn;


        /// <summary>
        /// Month flags in calendar order: cbN backs month N+1 (cb0 is January, cb11 is December). 1
        /// means checked and 0 unchecked; other values are stored but leave the month list
        /// unchanged.
        /// </summary>
        private int cb0;
        private int cb1;
        private int cb2;
        private int cb3;
        private int cb4;
        private int cb5;
        private int cb6;
        private int cb7;
        private int cb8;
        private int cb9;
        private int cb10;
        private int cb11;



        private System.Collections.Generic.List<CheckBox> checkBoxList;
        /// <summary>
        /// Month numbers 1–12 now checked, kept sorted ascending. It is null after the
        /// parameterless constructor, which turns off writing SelectedMonths.
        /// </summary>
        private System.Collections.Generic.List<int> m_lstSelectedMonths;

        /// <summary>
        /// Always used as an EventCalendar whose evWrapper is read both as an EventMonthlyCalendar
        /// and as an IEventCalMonthlyTrigger.
        /// </summary>
        private IEvent m_event;
        /// <summary>
        /// Current sub-model: a CalendarMonthlyDays, a CalendarMonthlyOn or null, set only by
        /// CalendarMthlyChanged.
        /// </summary>
        private object mthlyTypeWrapper;

        /// <summary>
        /// Leaves m_event and m_lstSelectedMonths null, so month setters only store their flag, and
        /// SelectedMonths or a pattern change needs an event first.
        /// </summary>
        public CalendarMonthly()
        {


            this.checkBoxList = new System.Collections.Generic.List<CheckBox>();
        }

        public CalendarMonthly(IEvent m_Event)
        {
            this.m_event = m_Event;
            this.checkBoxList = new System.Collections.Generic.List<System.Windows.Controls.CheckBox>();
            this.m_lstSelectedMonths = new System.Collections.Generic.List<int>();

            // With no evWrapper, neither radio flag is set here.
            if (((EventCalendar)this.m_event).evWrapper != null)
            {
                // The property is used rather than the field so CalendarMthlyChanged(1) builds the
                // sub-model; since evMthWrapper already has the days type, the existing pattern
                // object is kept.
                if (((EventMonthlyCalendar)((EventCalendar)this.m_event).evWrapper).evMthWrapper is EventMonthlyDaysCalendar)
                {
                    this.rdTpMonthlyDays = 1;
                }
                else if (((EventMonthlyCalendar)((EventCalendar)this.m_event).evWrapper).evMthWrapper is EventMonthlyOnCalendar)
                {
                    this.rdTpMonthlyOn = 1;
                }

            }
            // The list was created above, so each parsed month flows through SetMonthlyCheckBox
            // and the string is rewritten in normalized form. Example: "3;1" first writes "3",
            // then after January is added and sorted, writes "1;3".
            ParseSelectedMonthsStr(this.SelectedMonths);
        }

        public int cbJan
        {

            get
            {
                return this.cb0;
            }


            set
            {
                // PropertyChanging is raised under the shared name "Monthes" only on a real
                // change. PropertyChanged uses the property's own name and is raised on every set.
                if (this.cb0 != value)
                {
                    this.OnPropertyChanging("Monthes");
                }

                this.cb0 = value;
                // Month number 1 goes to the month list; a repeated value of 1 returns there
                // without writing anything.
                this.SetMonthlyCheckBox(1, value);
                this.OnPropertyChanged("cbJan");

            }


        }



        /// <summary>
        /// Same pattern as cbJan, backed by cb1 and reporting month 2.
        /// </summary>
        public int cbFeb
        {

            get
            {
                return this.cb1;
            }


            set
            {
                if (this.cb1 != value)
                {
                    this.OnPropertyChanging("Monthes");
                }

                this.cb1 = value;
                this.SetMonthlyCheckBox(2, value);
                this.OnPropertyChanged("cbFeb");


            }



        }


        public int cbMar
        {

            get
            {
                return this.cb2;
            }


            set
            {
                if (this.cb2 != value)
                {
                    this.OnPropertyChanging("Monthes");
                }

                this.cb2 = value;
                this.SetMonthlyCheckBox(3, value);
                this.OnPropertyChanged("cbMar");


            }



        }


        public int cbApr
        {

            get
            {
                return this.cb3;
            }


            set
            {
                if (this.cb3 != value)
                {
                    this.OnPropertyChanging("Monthes");
                }

                this.cb3 = value;
                this.SetMonthlyCheckBox(4, value);
                this.OnPropertyChanged("cbApr");


            }



        }


        public int cbMay
        {

            get
            {
                return this.cb4;
            }


            set
            {
                if (this.cb4 != value)
                {
                    this.OnPropertyChanging("Monthes");
                }

                this.cb4 = value;
                this.SetMonthlyCheckBox(5, value);
                this.OnPropertyChanged("cbMay");

            }



        }


        public int cbJun
        {

            get
            {
                return this.cb5;
            }


            set
            {
                if (this.cb5 != value)
                {
                    this.OnPropertyChanging("Monthes");
                }

                this.cb5 = value;
                this.SetMonthlyCheckBox(6, value);
                this.OnPropertyChanged("cbJun");


            }



        }


        public int cbJul
        {

            get
            {
                return this.cb6;
            }


            set
            {
                if (this.cb6 != value)
                {
                    this.OnPropertyChanging("Monthes");
                }

                this.cb6 = value;
                this.SetMonthlyCheckBox(7, value);
                this.OnPropertyChanged("cbJul");


            }



        }


        public int cbAug
        {

            get
            {
                return this.cb7;
            }


            set
            {
                if (this.cb7 != value)
                {
                    this.OnPropertyChanging("Monthes");
                }

                this.cb7 = value;
                this.SetMonthlyCheckBox(8, value);
                this.OnPropertyChanged("cbAug");


            }



        }


        public int cbSep
        {

            get
            {
                return this.cb8;
            }


            set
            {
                if (this.cb8 != value)
                {
                    this.OnPropertyChanging("Monthes");
                }

                this.cb8 = value;
                this.SetMonthlyCheckBox(9, value);
                this.OnPropertyChanged("cbSep");


            }



        }


        public int cbOct
        {

            get
            {
                return this.cb9;
            }


            set
            {
                if (this.cb9 != value)
                {
                    this.OnPropertyChanging("Monthes");
                }

                this.cb9 = value;
                this.SetMonthlyCheckBox(10, value);
                this.OnPropertyChanged("cbOct");


            }



        }


        public int cbNov
        {

            get
            {
                return this.cb10;
            }


            set
            {
                if (this.cb10 != value)
                {
                    this.OnPropertyChanging("Monthes");
                }

                this.cb10 = value;
                this.SetMonthlyCheckBox(11, value);
                this.OnPropertyChanged("cbNov");


            }



        }




        public int cbDec
        {

            get
            {
                return this.cb11;
            }


            set
            {
                if (this.cb11 != value)
                {
                    this.OnPropertyChanging("Monthes");
                }

                this.cb11 = value;
                this.SetMonthlyCheckBox(12, value);
                this.OnPropertyChanged("cbDec");


            }



        }



        /// <summary>
        /// Radio flag for the "days" pattern, where 1 means selected.
        /// </summary>
        public int rdTpMonthlyDays
        {

            get
            {
                return this.rdbtnMonthlyDays;
            }


            set
            {
                // The change notification is named "RdTpMonthly" for both radio properties and
                // fires only when switching on, not when clearing.
                if (this.rdbtnMonthlyDays != value && value == 1)
                {
                    this.OnPropertyChanging("RdTpMonthly");
                }

                // Setting 0 only stores the value; it does not clear evMthWrapper or the
                // sub-model.
                this.rdbtnMonthlyDays = value;

                if (value == 1)
                {
                    // Runs on every set to 1, even if already 1, so the sub-model is rebuilt each
                    // time.
                    this.CalendarMthlyChanged(1);
                }

                this.OnPropertyChanged("rdTpMonthlyDays");


            }



        }


        /// <summary>
        /// Radio flag for the "on" pattern; mirrors rdTpMonthlyDays but passes type 2.
        /// </summary>
        public int rdTpMonthlyOn
        {

            get
            {
                return this.rdbtnMonthlyOn;
            }


            set
            {
                if (this.rdbtnMonthlyOn != value && value == 1)
                {
                    this.OnPropertyChanging("RdTpMonthly");
                }

                this.rdbtnMonthlyOn = value;

                if (value == 1)
                {
                    this.CalendarMthlyChanged(2);
                }

                this.OnPropertyChanged("rdTpMonthlyOn");


            }



        }




        /// <summary>
        /// Parse the str to list. 
        /// </summary>
        /// <param name="strDays"></param>
        /// <returns></returns>
        public System.Collections.Generic.List<int> ParseStr(string strDays)
        {
            // Splits on ";" by cutting off the text before each separator. Trace "1;5;12": 1 is
            // taken and "5;12" remains, then 5 is taken and "12" remains. With no separator left,
            // "12" is converted and the loop ends.
            System.Collections.Generic.List<int> list = new System.Collections.Generic.List<int>();
            string strSeparator = ";";
            int index;
            do
            {
                index = strDays.IndexOf(strSeparator);
                // A separator at position 0 is not treated as a split, so the whole string goes to
                // Convert.ToInt32 and throws FormatException. A trailing ";" leaves an empty
                // remainder, which throws the same way.
                if (index > 0)
                {
                    list.Add(System.Convert.ToInt32(strDays.Substring(0, index)));
                    strDays = strDays.Substring(index + 1, strDays.Length - (index + 1));
                }
                else
                {
                    list.Add(Convert.ToInt32(strDays));
                }
            } while (index > 0);

            return list;
        }

        /// <summary>
        /// Parse the SelectedMonthsStr to the Monthly checkbox
        /// </summary>
        /// <param name="strSelectedMonths">The SelectedMonthsStr in Calendar Elment</param>
        public void ParseSelectedMonthsStr(string strSelectedMonths)
        {
            // Null or empty means no months, so ParseStr is never reached with text it cannot
            // convert.
            if (!string.IsNullOrEmpty(strSelectedMonths))
            {
                foreach (int month in ParseStr(strSelectedMonths))
                {
                    // Numbers outside 1–12 are skipped. Flags are only ever set to 1, so months
                    // checked before this call stay checked.
                    switch (month)
                    {
                        case 1:
                            cbJan = 1;
                            break;
                        case 2:
                            cbFeb = 1;
                            break;
                        case 3:
                            cbMar = 1;
                            break;
                        case 4:
                            cbApr = 1;
                            break;
                        case 5:
                            cbMay = 1;
                            break;
                        case 6:
                            cbJun = 1;
                            break;
                        case 7:
                            cbJul = 1;
                            break;
                        case 8:
                            cbAug = 1;
                            break;
                        case 9:
                            cbSep = 1;
                            break;
                        case 10:
                            cbOct = 1;
                            break;
                        case 11:
                            cbNov = 1;
                            break;
                        case 12:
                            cbDec = 1;
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Modify the value for SelectedMonths filed according to the checkbox
        /// </summary>
        /// <param name="month"></param>
        /// <param name="val"></param>
        public void SetMonthlyCheckBox(int month, int val)
        {
            string strMonths = "";
            // No list (parameterless constructor) means no syncing to the event.
            if (m_lstSelectedMonths == null)
                return;

            // Unchecking removes the month, a no-op if absent, and still rewrites the string.
            // Checking a month already present, or any value other than 0 or 1, returns before the
            // write.
            if (val == 0)
                m_lstSelectedMonths.Remove(month);
            else if (!m_lstSelectedMonths.Contains(month) && val == 1)
                m_lstSelectedMonths.Add(month);
            else
                return;
            // Sorting makes the string ascending regardless of click order: with [2, 9] and April
            // checked, the result is "2;4;9".
            m_lstSelectedMonths.Sort();
            foreach (int m in m_lstSelectedMonths)
            {
                if (String.IsNullOrEmpty(strMonths))
                    strMonths = m.ToString();
                else
                    strMonths += ";" + m.ToString();
            }
            // An empty list writes "" rather than null.
            SelectedMonths = strMonths;
        }

        /// <summary>
        /// Pass-through to the event's monthly trigger; no change notification is raised here.
        /// </summary>
        public string SelectedMonths
        {
            get { return ((IEventCalMonthlyTrigger)((EventCalendar)this.m_event).evWrapper).SelectedMonths; }
            set
            {
                ((IEventCalMonthlyTrigger)((EventCalendar)this.m_event).evWrapper).SelectedMonths = value;
            }
        }

        public void CalendarMthlyChanged(int type)
        {
            // Detaches GetIndex from the sub-model being replaced, so only the current one is
            // registered.
            if (this.mthlyTypeWrapper != null)
            {
                ((WrapperAutomationModel)this.mthlyTypeWrapper).UnregisterGetItemIndex(new WrapperAutomationModel.GetItemIndexHandler(this.GetIndex));
            }

            if (type == 1)
            {
                // The event's pattern object is replaced only when it has the other type, so
                // settings already held by a matching object survive.
                if (!(((EventMonthlyCalendar)((EventCalendar)this.m_event).evWrapper).evMthWrapper is EventMonthlyDaysCalendar))
                {
                    ((EventMonthlyCalendar)((EventCalendar)this.m_event).evWrapper).evMthWrapper = new EventMonthlyDaysCalendar();
                }
                // A fresh sub-model is built on the same event, and its notifications are
                // forwarded through the two handlers below.
                this.mthlyTypeWrapper = new CalendarMonthlyDays(this.m_event);
                ((CalendarMonthlyDays)this.mthlyTypeWrapper).PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(this.OnWrapperPropertyChanged);
                ((CalendarMonthlyDays)this.mthlyTypeWrapper).PropertyChanging += new System.ComponentModel.PropertyChangingEventHandler(this.OnWrapperPropertyChanging);
            }
            else if (type == 2)
            {
                if (!(((EventMonthlyCalendar)((EventCalendar)this.m_event).evWrapper).evMthWrapper is EventMonthlyOnCalendar))
                {
                    ((EventMonthlyCalendar)((EventCalendar)this.m_event).evWrapper).evMthWrapper = new EventMonthlyOnCalendar();
                }
                this.mthlyTypeWrapper = new CalendarMonthlyOn(this.m_event);
                ((CalendarMonthlyOn)this.mthlyTypeWrapper).PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(this.OnWrapperPropertyChanged);
                ((CalendarMonthlyOn)this.mthlyTypeWrapper).PropertyChanging += new System.ComponentModel.PropertyChangingEventHandler(this.OnWrapperPropertyChanging);
            }
            else
            {
                // Any type other than 1 or 2 drops both the event's pattern object and the
                // sub-model.
                if (((EventMonthlyCalendar)((EventCalendar)this.m_event).evWrapper).evMthWrapper != null)
                {
                    ((EventMonthlyCalendar)((EventCalendar)this.m_event).evWrapper).evMthWrapper = null;
                }
                this.mthlyTypeWrapper = null;
            }

            // Registers this model's GetIndex on the new sub-model through RegisterGetItemIndex.
            if (this.mthlyTypeWrapper != null)
            {
                ((WrapperAutomationModel)this.mthlyTypeWrapper).RegisterGetItemIndex(new WrapperAutomationModel.GetItemIndexHandler(this.GetIndex));
            }

            // Tells bindings that MthlyTypeWrapper now holds a different object (or null).
            OnPropertyChanged("MthlyTypeWrapper");
        }

        private void OnWrapperPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Re-raises a sub-model change under the same property name, with this model as the
            // sender, so listeners here also see sub-model edits.
            this.OnPropertyChanged(e.PropertyName);
        }

        private void OnWrapperPropertyChanging(object sender, System.ComponentModel.PropertyChangingEventArgs e)
        {
            // Forwards the sub-model's pending-change notice the same way.
            this.OnPropertyChanging(e.PropertyName);
        }

        /// <summary>
        /// Read-only; only CalendarMthlyChanged replaces the value and announces it.
        /// </summary>
        public object MthlyTypeWrapper
        {

            get
            {
                return this.mthlyTypeWrapper;
            }


        }


        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;


        /// <summary>
        /// Raises PropertyChanged only when a handler is attached; otherwise the call does nothing.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {

            if (this.PropertyChanged != null)
            {

                this.PropertyChanged.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));


            }


        }


        public event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;


        /// <summary>
        /// Counterpart for PropertyChanging, used for both the "Monthes" and "RdTpMonthly" notices
        /// and for forwarded sub-model names.
        /// </summary>
        private void OnPropertyChanging(string propertyName)
        {
            if (this.PropertyChanging != null)
            {

                this.PropertyChanging.Invoke(this, new System.ComponentModel.PropertyChangingEventArgs(propertyName));


            }
        }



        /// <summary>
        /// ItemIndex from the base model is prefixed to a fixed suffix, so controls of different
        /// instances get distinct IDs. If ItemIndex is 3, this yields "3rdTpMonthlyDays".
        /// </summary>
        public string RdTpMonthlyDaysAutomationId
        {

            get
            {

                return (this.ItemIndex + "rdTpMonthlyDays");


            }

        }


        public string RdTpMonthlyOnAutomationId
        {

            get
            {

                return (this.ItemIndex + "rdTpMonthlyOn");


            }
        }




        /// <summary>
        /// Month IDs follow the same rule with full month names, e.g. "3chkJanuary" for ItemIndex
        /// 3.
        /// </summary>
        public string ChkJanuaryAutomationId
        {

            get
            {

                return (this.ItemIndex + "chkJanuary");


            }
        }



        public string ChkFebruaryAutomationId
        {

            get
            {

                return (this.ItemIndex + "chkFebruary");


            }
        }



        public string ChkMarchAutomationId
        {

            get
            {

                return (this.ItemIndex + "chkMarch");


            }
        }



        public string ChkAprilAutomationId
        {

            get
            {

                return (this.ItemIndex + "chkApril");


            }
        }



        public string ChkMayAutomationId
        {

            get
            {

                return (this.ItemIndex + "chkMay");


            }
        }



        public string ChkJuneAutomationId
        {

            get
            {

                return (this.ItemIndex + "chkJune");


            }
        }



        public string ChkJulyAutomationId
        {

            get
            {

                return (this.ItemIndex + "chkJuly");


            }
        }



        public string ChkAugustAutomationId
        {

            get
            {

                return (this.ItemIndex + "chkAugust");


            }
        }



        public string ChkSeptemberAutomationId
        {

            get
            {

                return (this.ItemIndex + "chkSeptember");


            }
        }



        public string ChkOctoberAutomationId
        {

            get
            {

                return (this.ItemIndex + "chkOctober");


            }
        }



        public string ChkNovemberAutomationId
        {

            get
            {

                return (this.ItemIndex + "chkNovember");


            }
        }



        /// <summary>
        /// Last of the twelve month IDs; the suffixes use full names while the matching properties
        /// use three-letter ones.
        /// </summary>
        public string ChkDecemberAutomationId
        {

            get
            {

                return (this.ItemIndex + "chkDecember");


            }
        }




    }


}
