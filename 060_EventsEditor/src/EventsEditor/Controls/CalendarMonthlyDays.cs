/*
 * Keeps 31 day-of-month flags in step with a semicolon-separated list of days stored on the event,
 * so that a set of check boxes can each bind to one int property per day. The constructor reads
 * the event's list and turns on each named day through the same property setters the UI uses.
 * Every setter that changes a flag records the day in a sorted list and writes the whole list back
 * to the event as text. Change notifications are raised around each change. A per-day automation
 * id is built from ItemIndex so that the boxes of different items can be told apart.
 */
using ConfigSuite;
using Editors;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using EventsEditor.EventKernel;



namespace EventsEditor.Controls
{
  /// <summary>
  ///  Define the calendar monthly  check boxes and day parsing logic
  /// </summary>
  public  class CalendarMonthlyDays : WrapperAutomationModel, INotifyPropertyChanged, INotifyPropertyChanging
  {
    #region Properties

    // list of day items in the UI
    List<CheckBox> ChkBoxes = new List<CheckBox>();
    /// <summary>
    /// Backing values for cbDay1 to cbDay31, where SetMonthlyDaysCheckBox reads 1 as chosen and 0
    /// as not chosen. They start at 0, so during parsing a setter only does work for the days the
    /// string turns on.
    /// </summary>
    private int _cbDay1;
    private int _cbDay2;
    private int _cbDay3;
    private int _cbDay4;
    private int _cbDay5;
    private int _cbDay6;
    private int _cbDay7;
    private int _cbDay8;
    private int _cbDay9;
    private int _cbDay10;
    private int _cbDay11;
    private int _cbDay12;
    private int _cbDay13;
    private int _cbDay14;
    private int _cbDay15;
    private int _cbDay16;
    private int _cbDay17;
    private int _cbDay18;
    private int _cbDay19;
    private int _cbDay20;
    private int _cbDay21;
    private int _cbDay22;
    private int _cbDay23;
    private int _cbDay24;
    private int _cbDay25;
    private int _cbDay26;
    private int _cbDay27;
    private int _cbDay28;
    private int _cbDay29;
    private int _cbDay30;
    private int _cbDay31;

    // the event properties
    IEvent eventProperties;  
    /// <summary>
    /// Days currently chosen, kept in ascending order after each rebuild. The event's day string is
    /// always rewritten from this list, so the list and the _cbDay fields change together inside
    /// each setter.
    /// </summary>
    List<int> listSelected = new List<int>();

    #endregion

    #region Constructor
    /// <summary>
    /// initialize the string
    /// </summary>
    /// <param name="m_Event"></param>
    public CalendarMonthlyDays(IEvent m_Event)
    {
      // The event must be stored before parsing, because SelectedDays reads through it and every
      // flag set during parsing writes a rebuilt string back to it. Example: a stored "15;3;3"
      // turns on days 15 and 3 and leaves the event holding "3;15", sorted and without the repeat.
      eventProperties = m_Event;
      // parse the string by commas
      ParseStrSelectedDays(SelectedDays);
    }

    #endregion

    #region Day Properties on the UI CheckBox controls 

    /// <summary>
    /// the first day of the month check box
    /// </summary>
    public int cbDay1
    {
      get
      {
        return _cbDay1;
      }

      set
      {
        // An equal value returns at once, so assigning 1 to a day already chosen raises no events
        // and does not rewrite the event string; parsing relies on this to absorb repeated days.
        if (_cbDay1 != value)
        {
          // Order of steps: PropertyChanging goes out while the flag and the event string still
          // hold their old values, then the field changes, then SetMonthlyDaysCheckBox writes the
          // new string to the event, and PropertyChanged comes last, when both are updated. The
          // changing notice uses the name Days while the changed notice uses the property's own
          // name.
          NotifyPropertyChanging("Days");
          _cbDay1 = value;
          SetMonthlyDaysCheckBox(1, value);
          NotifyPropertyChanged("cbDay1");
          
        }
      }
    }
    /// <summary>
    /// the second  day of the month check box
    /// </summary>
    public int cbDay2
    {
      get
      {
        return _cbDay2;
      }

      set
      {
        if (_cbDay2 != value)
        {
          NotifyPropertyChanging("Days");
          _cbDay2 = value;
          // Each setter passes its own literal day number here, and that number, not the property
          // name, decides which day enters or leaves the event string.
          SetMonthlyDaysCheckBox(2, value);
          NotifyPropertyChanged("cbDay2");

        }
      }
    }
    /// <summary>
    /// the third day of the month check box
    /// </summary>
    public int cbDay3
    {
      get
      {
        return _cbDay3;
      }

      set
      {
        if (_cbDay3 != value)
        {
          NotifyPropertyChanging("Days");
          _cbDay3 = value;
          SetMonthlyDaysCheckBox(3, value);
          NotifyPropertyChanged("cbDay3");

        }
      }
    }
    /// <summary>
    /// the fourth day of the month check box
    /// </summary>
    public int cbDay4
    {
      get
      {
        return _cbDay4;
      }

      set
      {
        if (_cbDay4 != value)
        {
          NotifyPropertyChanging("Days");
          _cbDay4 = value;
          SetMonthlyDaysCheckBox(4, value);
          NotifyPropertyChanged("cbDay4");

        }
      }
    }
    /// <summary>
    /// the fifth day of the month check box
    /// </summary>
    public int cbDay5
    {
      get
      {
        return _cbDay5;
      }

      set
      {
        if (_cbDay5 != value)
        {
          NotifyPropertyChanging("Days");
          _cbDay5 = value;
          SetMonthlyDaysCheckBox(5, value);
          NotifyPropertyChanged("cbDay5");

        }
      }
    }
    /// <summary>
    /// the sixth day of the month check box
    /// </summary>
    public int cbDay6
    {
      get
      {
        return _cbDay6;
      }

      set
      {
        if (_cbDay6 != value)
        {
          NotifyPropertyChanging("Days");
          _cbDay6 = value;
          SetMonthlyDaysCheckBox(6, value);
          NotifyPropertyChanged("cbDay6");

        }
      }
    }
    /// <summary>
    /// the seventh day of the month check box
    /// </summary>
    public int cbDay7
    {
      get
      {
        return _cbDay7;
      }

      set
      {
        if (_cbDay7 != value)
        {
          NotifyPropertyChanging("Days");
          _cbDay7 = value;
          SetMonthlyDaysCheckBox(7, value);
          NotifyPropertyChanged("cbDay7");

        }
      }
    }
    /// <summary>
    /// the eigth day of the month check box
    /// </summary>
    public int cbDay8
    {
      get
      {
        return _cbDay8;
      }

      set
      {
        if (_cbDay8 != value)
        {
          NotifyPropertyChanging("Days");
          _cbDay8 = value;
          SetMonthlyDaysCheckBox(8, value);
          NotifyPropertyChanged("cbDay8");

        }
      }
    }

    /// <summary>
    /// the ninth day of the month check box
    /// </summary>
    public int cbDay9
    {
      get
      {
        return _cbDay9;
      }

      set
      {
        if (_cbDay9 != value)
        {
          NotifyPropertyChanging("Days");
          _cbDay9 = value;
          SetMonthlyDaysCheckBox(9, value);
          NotifyPropertyChanged("cbDay9");

        }
      }
    }
    /// <summary>
    /// the  10 th day of the month check box
    /// </summary>
    public int cbDay10
    {
      get
      {
        return _cbDay10;
      }

      set
      {
        if (_cbDay10 != value)
        {
          NotifyPropertyChanging("Days");
          _cbDay10 = value;
          SetMonthlyDaysCheckBox(10, value);
          NotifyPropertyChanged("cbDay10");

        }
      }
    }
    /// <summary>
    /// the 11 th day of the month check box
    /// </summary>
    public int cbDay11
    {
      get
      {
        return _cbDay11;
      }

      set
      {
        if (_cbDay11 != value)
        {
          NotifyPropertyChanging("Days");
          _cbDay11 = value;
          SetMonthlyDaysCheckBox(11, value);
          NotifyPropertyChanged("cbDay11");

        }
      }
    }
    /// <summary>
    /// the 12 th day of the month check box
    /// </summary>
    public int cbDay12
    {
      get
      {
        return _cbDay12;
      }

      set
      {
        if (_cbDay12 != value)
        {
          NotifyPropertyChanging("Days");
          _cbDay12 = value;
          SetMonthlyDaysCheckBox(12, value);
          NotifyPropertyChanged("cbDay12");

        }
      }
    }
    /// <summary>
    /// the 13 th day of the month check box
    /// </summary>
    public int cbDay13
    {
      get
      {
        return _cbDay13;
      }

      set
      {
        if (_cbDay13 != value)
        {
          NotifyPropertyChanging("Days");
          _cbDay13 = value;
          SetMonthlyDaysCheckBox(13, value);
          NotifyPropertyChanged("cbDay13");

        }
      }
    }
    /// <summary>
    /// the 14 th day of the month check box
    /// </summary>
    public int cbDay14
    {
      get
      {
        return _cbDay14;
      }

      set
      {
        if (_cbDay14 != value)
        {
          NotifyPropertyChanging("Days");
          _cbDay14 = value;
          SetMonthlyDaysCheckBox(14, value);
          NotifyPropertyChanged("cbDay14");

        }
      }
    }
    /// <summary>
    /// the 15 th day of the month check box
    /// </summary>
    public int cbDay15
    {
      get
      {
        return _cbDay15;
      }

      set
      {
        if (_cbDay15 != value)
        {
          NotifyPropertyChanging("Days");
          _cbDay15 = value;
          SetMonthlyDaysCheckBox(15, value);
          NotifyPropertyChanged("cbDay15");

        }
      }
    }
    /// <summary>
    /// the 16 th day of the month check box
    /// </summary>
    public int cbDay16
    {
      get
      {
        return _cbDay16;
      }

      set
      {
        if (_cbDay16 != value)
        {
          NotifyPropertyChanging("Days");
          // Because the list and string update runs inside the setter, assigning a day property
          // from code, not only from a check box, also rewrites the event's day string.
          _cbDay16 = value;
          SetMonthlyDaysCheckBox(16, value);
          NotifyPropertyChanged("cbDay16");

        }
      }
    }
    /// <summary>
    /// the 17 th day of the month check box
    /// </summary>
    public int cbDay17
    {
      get
      {
        return _cbDay17;
      }

      set
      {
        if (_cbDay17 != value)
        {
          NotifyPropertyChanging("Days");
          _cbDay17 = value;
          SetMonthlyDaysCheckBox(17, value);
          NotifyPropertyChanged("cbDay17");

        }
      }
    }
    /// <summary>
    /// the 18 th day of the month check box
    /// </summary>
    public int cbDay18
    {
      get
      {
        return _cbDay18;
      }

      set
      {
        if (_cbDay18 != value)
        {
          NotifyPropertyChanging("Days");
          _cbDay18 = value;
          SetMonthlyDaysCheckBox(18, value);
          NotifyPropertyChanged("cbDay18");

        }
      }
    }
    /// <summary>
    /// the 19 th day of the month check box
    /// </summary>
    public int cbDay19
    {
      get
      {
        return _cbDay19;
      }

      set
      {
        if (_cbDay19 != value)
        {
          NotifyPropertyChanging("Days");
          _cbDay19 = value;
          SetMonthlyDaysCheckBox(19, value);
          NotifyPropertyChanged("cbDay19");

        }
      }
    }
    /// <summary>
    /// the 20 th day of the month check box
    /// </summary>
    public int cbDay20
    {
      get
      {
        return _cbDay20;
      }

      set
      {
        if (_cbDay20 != value)
        {
          NotifyPropertyChanging("Days");
          _cbDay20 = value;
          SetMonthlyDaysCheckBox(20, value);
          NotifyPropertyChanged("cbDay20");

        }
      }
    }
    /// <summary>
    /// the 21 th day of the month check box
    /// </summary>
    public int cbDay21
    {
      get
      {
        return _cbDay21;
      }

      set
      {
        if (_cbDay21 != value)
        {
          NotifyPropertyChanging("Days");
          _cbDay21 = value;
          SetMonthlyDaysCheckBox(21, value);
          NotifyPropertyChanged("cbDay21");

        }
      }
    }
    /// <summary>
    /// the 22 th day of the month check box
    /// </summary>
    public int cbDay22
    {
      get
      {
        return _cbDay22;
      }

      set
      {
        if (_cbDay22 != value)
        {
          NotifyPropertyChanging("Days");
          _cbDay22 = value;
          SetMonthlyDaysCheckBox(22, value);
          NotifyPropertyChanged("cbDay22");

        }
      }
    }
    /// <summary>
    /// the 23 th day of the month check box
    /// </summary>
    public int cbDay23
    {
      get
      {
        return _cbDay23;
      }

      set
      {
        if (_cbDay23 != value)
        {
          NotifyPropertyChanging("Days");
          _cbDay23 = value;
          SetMonthlyDaysCheckBox(23, value);
          NotifyPropertyChanged("cbDay23");

        }
      }
    }
    /// <summary>
    /// the 24 th day of the month check box
    /// </summary>
    public int cbDay24
    {
      get
      {
        return _cbDay24;
      }

      set
      {
        if (_cbDay24 != value)
        {
          NotifyPropertyChanging("Days");
          _cbDay24 = value;
          SetMonthlyDaysCheckBox(24, value);
          NotifyPropertyChanged("cbDay24");

        }
      }
    }
    /// <summary>
    /// the 25 th day of the month check box
    /// </summary>
    public int cbDay25
    {
      get
      {
        return _cbDay25;
      }

      set
      {
        if (_cbDay25 != value)
        {
          NotifyPropertyChanging("Days");
          _cbDay25 = value;
          SetMonthlyDaysCheckBox(25, value);
          NotifyPropertyChanged("cbDay25");

        }
      }
    }
    /// <summary>
    /// the 26 th day of the month check box
    /// </summary>
    public int cbDay26
    {
      get
      {
        return _cbDay26;
      }

      set
      {
        if (_cbDay26 != value)
        {
          NotifyPropertyChanging("Days");
          _cbDay26 = value;
          SetMonthlyDaysCheckBox(26, value);
          NotifyPropertyChanged("cbDay26");

        }
      }
    }
    /// <summary>
    /// the 27 th day of the month check box
    /// </summary>
    public int cbDay27
    {
      get
      {
        return _cbDay27;
      }

      set
      {
        if (_cbDay27 != value)
        {
          NotifyPropertyChanging("Days");
          _cbDay27 = value;
          SetMonthlyDaysCheckBox(27, value);
          NotifyPropertyChanged("cbDay27");

        }
      }
    }
    /// <summary>
    /// the 28 th day of the month check box
    /// </summary>
    public int cbDay28
    {
      get
      {
        return _cbDay28;
      }

      set
      {
        if (_cbDay28 != value)
        {
          NotifyPropertyChanging("Days");
          _cbDay28 = value;
          // A value other than 0 or 1 is still stored in the field and announced, but
          // SetMonthlyDaysCheckBox then leaves the list and the event string as they were.
          SetMonthlyDaysCheckBox(28, value);
          NotifyPropertyChanged("cbDay28");

        }
      }
    }
    /// <summary>
    /// the 29 th day of the month check box
    /// </summary>
    public int cbDay29
    {
      get
      {
        return _cbDay29;
      }

      set
      {
        if (_cbDay29 != value)
        {
          NotifyPropertyChanging("Days");
          _cbDay29 = value;
          SetMonthlyDaysCheckBox(29, value);
          NotifyPropertyChanged("cbDay29");

        }
      }
    }
    /// <summary>
    /// the 30 th day of the month check box
    /// </summary>
    public int cbDay30
    {
      get
      {
        return _cbDay30;
      }

      set
      {
        if (_cbDay30 != value)
        {
          NotifyPropertyChanging("Days");
          _cbDay30 = value;
          SetMonthlyDaysCheckBox(30, value);
          NotifyPropertyChanged("cbDay30");

        }
      }
    }
    /// <summary>
    /// the 31 st day of the month check box
    /// </summary>
    public int cbDay31
    {
      get
      {
        return _cbDay31;
      }
      set
      {
        if (_cbDay31 != value)
        {
          NotifyPropertyChanging("Days");
          _cbDay31 = value;
          // The day number is stored as given; nothing in this class relates it to the length of
          // any particular month.
          SetMonthlyDaysCheckBox(31, value);
          NotifyPropertyChanged("cbDay31");
        }
      }
    }

    #endregion

    #region Parse the current string into numbers and populate the check boxes

    /// <summary>
    ///  Check each box 
    /// </summary>
    /// <param name="strDays"></param>
    public void ParseStrSelectedDays(string strDays)
    {
      // is the string there
      if (!String.IsNullOrEmpty(strDays))
      {
        // Days in the event string are separated by semicolons, in the same format
        // SetMonthlyDaysCheckBox writes, for example "1;15;31".
        string strSeparator = ";";
        int intPos;
        do
        {
          // intPos is the separator's position in what remains. The loop repeats only while a
          // separator is found past position 0, so the last piece goes through the else branch.
          // Trace for "1;15;31": 1 is read and "15;31" kept, then 15 with "31" kept, then no
          // separator remains, 31 is parsed and the loop ends.
          intPos = strDays.IndexOf(strSeparator);
          int intVal;
          if (intPos > 0)
          {
            // parse
            intVal = int.Parse(strDays.Substring(0, intPos));
            // Drops the parsed number and its separator: for "15;31" with intPos 2 this keeps the
            // two characters "31". Only the local parameter shrinks, so the rewrites of
            // SelectedDays made by the setters during the loop do not disturb the pieces still to
            // read.
            strDays = strDays.Substring((intPos + 1), (strDays.Length - (intPos + 1)));
          }
          else // the last one has no separator
          {
            // No separator remains, so the whole rest is taken as the last day. Here and in the
            // branch above, int.Parse throws FormatException for a piece that is not an integer,
            // and the exception leaves this method.
            intVal = int.Parse(strDays);
          }

          // open switch

          switch (intVal)
          {
            // Each recognised day turns its flag on through its property, which runs
            // SetMonthlyDaysCheckBox and the notifications. Numbers outside 1 to 31 match no case
            // and are skipped. Parsing only ever turns days on, so flags already set stay set.
            case 1:
              cbDay1 = 1;
              break;
            case 2:
              cbDay2 = 1;
              break;
            case 3:
              cbDay3 = 1;
              break;
            case 4:
              cbDay4 = 1;
              break;
            case 5:
              cbDay5 = 1;
              break;
            case 6:
              cbDay6 = 1;
              break;
            case 7:
              cbDay7 = 1;
              break;
            case 8:
              cbDay8 = 1;
              break;
            case 9:
              cbDay9 = 1;
              break;
            case 10:
              cbDay10 = 1;
              break;
            case 11:
              cbDay11 = 1;
              break;
            case 12:
              cbDay12 = 1;
              break;
            case 13:
              cbDay13 = 1;
              break;
            case 14:
              cbDay14 = 1;
              break;
            case 15:
              cbDay15 = 1;
              break;
            case 16:
              cbDay16 = 1;
              break;
            case 17:
              cbDay17 = 1;
              break;
            case 18:
              cbDay18 = 1;
              break;
            case 19:
              cbDay19 = 1;
              break;
            case 20:
              cbDay20 = 1;
              break;
            case 21:
              cbDay21 = 1;
              break;
            case 22:
              cbDay22 = 1;
              break;
            case 23:
              cbDay23 = 1;
              break;
            case 24:
              cbDay24 = 1;
              break;
            case 25:
              cbDay25 = 1;
              break;
            case 26:
              cbDay26 = 1;
              break;
            case 27:
              cbDay27 = 1;
              break;
            case 28:
              cbDay28 = 1;
              break;
            case 29:
              cbDay29 = 1;
              break;
            case 30:
              cbDay30 = 1;
              break;
            case 31:
              cbDay31 = 1;
              break;

          }

          // close switch

        } while (intPos > 0);
      }

    }

    #endregion

    #region Set the selected days string

    /// <summary>
    ///  set the string with the days selected.
    /// </summary>
    public string SelectedDays
    {
      get
      {
        // Reaches the day string through three casts: the event as EventCalendar, its evWrapper as
        // EventMonthlyCalendar, and that object's evMthWrapper as EventMonthlyDaysCalendar. An
        // object of any other runtime type along this chain makes the cast throw
        // InvalidCastException.
        return ((EventMonthlyDaysCalendar)((EventMonthlyCalendar)((EventCalendar)eventProperties).evWrapper).evMthWrapper).SelectedDays;
      }
      // Writes go to the same nested object the getter reads, so a later get returns the string
      // just assigned by SetMonthlyDaysCheckBox.
      set
      {
        ((EventMonthlyDaysCalendar)((EventMonthlyCalendar)((EventCalendar)eventProperties).evWrapper).evMthWrapper).SelectedDays = value;
      }
    }

    /// <summary>
    /// SetMonthlyDaysCheckBox(1, cbDay1);
    /// </summary>
    /// <param name="day"></param>
    /// <param name="val"></param>
    public void SetMonthlyDaysCheckBox(int day, int val)
    {
      // should always be true for the calendar string to work
      if (listSelected != null)
      {
        // see if on exists 

        // if being checked
        if (val == 1 && !listSelected.Contains(day))
        {
          // Checking adds the day only once; the Contains test keeps a repeat out of the list.
          listSelected.Add(day);
        }
        else if (val == 0)
        {
          // Unchecking removes the day. List.Remove does nothing when the day is absent, and the
          // string is still rebuilt and written back.
          listSelected.Remove(day);
        }
        else
        {
          // Any other case, meaning a 1 for a day already listed or a value other than 0 or 1,
          // returns without touching the list or the event string.
          return;
        }
        // The string is rebuilt from scratch on every change. Sorting makes its order independent
        // of the order in which boxes were clicked, and with no days left it stays empty, so the
        // event receives "".
        string strSelectedDays = "";
        // sorted
        listSelected.Sort();

        // build the string again
        foreach (int day1 in listSelected)
        {
          // always the first one if a value
          if (strSelectedDays == "")
          {
            strSelectedDays = day1.ToString();
          }
          else // subsequent may or may not have a value
          {
            // Example: the list [3, 15, 31] gives "3", then "3;15", then "3;15;31", the same
            // format ParseStrSelectedDays reads back.
            strSelectedDays = strSelectedDays + ";" + day1.ToString();
          }

        }
        // set the new value into the event
        SelectedDays = strSelectedDays;
      }
    }
    #endregion

    #region properties NPC/PC
    // The PropertyChanged event.
    public event PropertyChangedEventHandler PropertyChanged;
    /// <summary>
    /// Called by every day setter after the event string has been rewritten, with the changed
    /// property's name. The null test skips the call when no handler is attached.
    /// </summary>
    private void NotifyPropertyChanged(string name)
    {
      if (PropertyChanged != null)
      {
        PropertyChanged(this, new PropertyChangedEventArgs(name));
      }
    }
    /// <summary>
    /// Raised by every day setter with the name Days before its field changes, so handlers run
    /// while the flag and the event string still hold their old values.
    /// </summary>
    public event PropertyChangingEventHandler PropertyChanging;
    private void NotifyPropertyChanging(string name)
    {
      if (PropertyChanging != null)
      {
        PropertyChanging(this, new PropertyChangingEventArgs(name));
      }
    }
    #endregion

    #region Automation Settings
    #region Check Box Controls

    /// <summary>
    /// Each automation id joins the current ItemIndex and a fixed per-day suffix; for example,
    /// ItemIndex 2 gives "2chkDay1". ItemIndex is read on every get, so the id follows any change
    /// to it, and boxes of items with different indexes get distinct ids.
    /// </summary>
    public string ChkDay1AutomationId
    {
      get
      {
        int iden = ItemIndex;
        return iden + "chkDay1";
      }
    }

    public string ChkDay2AutomationId
    {
      // Same rule as day 1, written on one line: ItemIndex 2 gives "2chkDay2".
      get { int iden = ItemIndex; return iden + "chkDay2"; }
    }
    public string ChkDay3AutomationId
    {
      get
      {
        int iden = ItemIndex;
        return iden + "chkDay3";
      }
    }
    public string ChkDay4AutomationId
    {
      get
      {
        int iden = ItemIndex;
        return iden + "chkDay4";
      }
    }
    public string ChkDay5AutomationId
    {
      get
      {
        int iden = ItemIndex;
        return iden + "chkDay5";
      }
    }
    public string ChkDay6AutomationId
    {
      get
      {
        int iden = ItemIndex;
        return iden + "chkDay6";
      }
    }
    public string ChkDay7AutomationId
    {
      get
      {
        int iden = ItemIndex;
        return iden + "chkDay7";
      }
    }
    public string ChkDay8AutomationId
    {
      get
      {
        int iden = ItemIndex;
        return iden + "chkDay8";
      }
    }
    public string ChkDay9AutomationId
    {
      get
      {
        int iden = ItemIndex;
        return iden + "chkDay9";
      }
    }
    /// <summary>
    /// Two-digit days follow the same rule, so ItemIndex 1 gives "1chkDay10". Because the number is
    /// joined without a separator, the id as a whole is only unique when read together with its
    /// suffix.
    /// </summary>
    public string ChkDay10AutomationId
    {
      get { int iden = ItemIndex; return iden + "chkDay10"; }
    }
    public string ChkDay11AutomationId
    {
      get { int iden = ItemIndex; return iden + "chkDay11"; }
    }
    public string ChkDay12AutomationId
    {
      get
      {
        int iden = ItemIndex;
        return iden + "chkDay12";
      }
    }
    public string ChkDay13AutomationId
    {
      get
      {
        int iden = ItemIndex;
        return iden + "chkDay13";
      }
    }
    public string ChkDay14AutomationId
    {
      get { int iden = ItemIndex; return iden + "chkDay14"; }
    }
    public string ChkDay15AutomationId
    {
      get
      {
        int iden = ItemIndex;
        return iden + "chkDay15";
      }
    }
    public string ChkDay16AutomationId
    {
      get
      {
        int iden = ItemIndex;
        return iden + "chkDay16";
      }
    }
    public string ChkDay17AutomationId
    {
      get { int iden = ItemIndex; return iden + "chkDay17"; }
    }
    public string ChkDay18AutomationId
    {
      get { int iden = ItemIndex; return iden + "chkDay18"; }
    }
    public string ChkDay19AutomationId
    {
      get
      {
        int iden = ItemIndex;
        return iden + "chkDay19";
      }
    }
    public string ChkDay20AutomationId
    {
      get
      {
        int iden = ItemIndex;
        return iden + "chkDay20";
      }
    }
    public string ChkDay21AutomationId
    {
      get
      {
        int iden = ItemIndex;
        return iden + "chkDay21";
      }
    }
    public string ChkDay22AutomationId
    {
      get
      {
        int iden = ItemIndex;
        return iden + "chkDay22";
      }
    }
    public string ChkDay23AutomationId
    {
      get
      {
        int iden = ItemIndex;
        return iden + "chkDay23";
      }
    }
    public string ChkDay24AutomationId
    {
      get { int iden = ItemIndex; return iden + "chkDay24"; }
    }
    public string ChkDay25AutomationId
    {
      get
      {
        int iden = ItemIndex;
        return iden + "chkDay25";
      }
    }
    public string ChkDay26AutomationId
    {
      get
      {
        int iden = ItemIndex;
        return iden + "chkDay26";
      }
    }
    public string ChkDay27AutomationId
    {
      get { int iden = ItemIndex; return iden + "chkDay27"; }
    }
    public string ChkDay28AutomationId
    {
      get
      {
        int iden = ItemIndex;
        return iden + "chkDay28";
      }
    }
    public string ChkDay29AutomationId
    {
      get
      {
        int iden = ItemIndex;
        return iden + "chkDay29";
      }
    }
    public string ChkDay30AutomationId
    {
      get
      {
        int iden = ItemIndex;
        return iden + "chkDay30";
      }
    }
    /// <summary>
    /// The suffix number is the day number whose flag the box controls, for example ItemIndex 0
    /// gives "0chkDay31" for cbDay31.
    /// </summary>
    public string ChkDay31AutomationId
    {
      get { int iden = ItemIndex; return iden + "chkDay31"; }
    }

    #endregion
    #endregion

  }
}
