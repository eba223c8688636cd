/*
 * Exposes a GAlarm graphic object to scripts through the IGAlarmViewer interface, and most members
 * simply forward their arguments to the matching GAlarm method. The constructor keeps the GAlarm
 * in an untyped field, and each member casts it back to the type it needs. SelectedLine is the one
 * member that reaches past GAlarm: it reads and writes the DataGrid held in the object's
 * Component. Many methods carry type-spelling suffixes, such as SetRelativePeriodDouble, and call
 * the same GAlarm method as the plain overload, so a script can name one exact signature.
 * Filter(string, object) wraps a single pair in a dictionary with a lowercased key before
 * forwarding.
 */
using Graphics.Objects;
using Graphics.Objects.ScriptObjects;
using Kernel;
using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace AlarmViewers
{
    /// <summary>
    /// Script wrapper around one GAlarm; the base class ScriptAbstracGObject receives the same
    /// instance in the constructor.
    /// </summary>
    class AlarmViewer : ScriptAbstracGObject, IGAlarmViewer
    {
        #region IGAlarmViewer Membres

        /// <summary>
        /// Holds the wrapped GAlarm as object, so every member casts it again; the casts to
        /// AbstractGObject and Editors.AbstractPropertyContainer succeed only if GAlarm derives
        /// from those types, and a failing cast throws InvalidCastException when the member is
        /// called.
        /// </summary>
        object selfObject;
        /// <summary>
        /// Passes t to the base constructor and also stores it here for the forwarding members
        /// below.
        /// </summary>
        public AlarmViewer(GAlarm t) : base(t)
        {
            selfObject = t;
        }
        /// <summary>
        /// Zero-based index of the selected row in the alarm grid; Component must be a WPF
        /// DataGrid, whose SelectedIndex is -1 when no row is selected.
        /// </summary>
        public int SelectedLine
        {
            get
            {
                return ((DataGrid)((AbstractGObject)selfObject).Component).SelectedIndex;
            }
            set
            {
                // When the object is not subscribed, the index is stored as text in
                // SelectedGridIndex.OnOpenValue (3 becomes "3") instead of touching the grid. When
                // it is subscribed, the index is applied to the DataGrid at once.
                if (!((Editors.AbstractPropertyContainer)selfObject).IsSubscribed)
                {
                    ((GAlarm)selfObject).SelectedGridIndex.OnOpenValue = value.ToString();

                }
                else
                {
                    ((DataGrid)((AbstractGObject)selfObject).Component).SelectedIndex = value;
                }
            }
        }

        /// <summary>
        /// Acknowledges with an empty commentary string.
        /// </summary>
        public void Ack()
        {
            Ack("");
        }

        public void Ack(string commentary)
        {
            ((GAlarm)selfObject).Ack(commentary);
        }

        /// <summary>
        /// Passes null as the argument, unlike Ack(), which passes an empty string; GAlarm.AckAll
        /// receives whichever value the caller chose.
        /// </summary>
        public void AckAll()
        {
            AckAll(null);
        }

        public void AckAll(string a)
        {
            ((GAlarm)selfObject).AckAll(a);
        }


        public void DeselectLines()
        {
            ((GAlarm)selfObject).DeselectLines();
        }

        /// <summary>
        /// Builds a one-entry dictionary and lowercases the key, so Filter("Severity", 2) sends
        /// {"severity": 2}. A null key throws NullReferenceException at ToLower. Both Filter
        /// overloads pass true as GAlarm.Filter's second argument.
        /// </summary>
        public void Filter(string a, object b)
        {
            Dictionary<string, object> d = new Dictionary<string, object>();
            d.Add(a.ToLower(), b);
            ((GAlarm)selfObject).Filter(d, true);
        }

        /// <summary>
        /// Forwards the caller's dictionary as given; its keys are not lowercased, unlike the
        /// single-pair overload.
        /// </summary>
        public void Filter(Dictionary<string, object> a)
        {
            ((GAlarm)selfObject).Filter(a, true);
        }


        /// <summary>
        /// Start of the absolute range, taken either as a DateTime or as a string that GAlarm
        /// interprets.
        /// </summary>
        public void SetAbsolutStartDate(DateTime a)
        {
            ((GAlarm)selfObject).SetAbsolutStartDate(a);
        }

        public void SetAbsolutStartDate(string a)
        {
            ((GAlarm)selfObject).SetAbsolutStartDate(a);
        }

        /// <summary>
        /// Named alias of the DateTime overload, as SetAbsolutStartDateString is of the string
        /// overload.
        /// </summary>
        public void SetAbsolutStartDateDateTime(DateTime a)
        {
            ((GAlarm)selfObject).SetAbsolutStartDate(a);
        }

        public void SetAbsolutStartDateString(string a)
        {
            ((GAlarm)selfObject).SetAbsolutStartDate(a);
        }

        /// <summary>
        /// End of the absolute range, with the same DateTime and string forms as the start date.
        /// </summary>
        public void SetAbsolutEndDate(DateTime a)
        {
            ((GAlarm)selfObject).SetAbsolutEndDate(a);
        }

        public void SetAbsolutEndDate(string a)
        {
            ((GAlarm)selfObject).SetAbsolutEndDate(a);
        }

        /// <summary>
        /// Named aliases for the two end-date overloads.
        /// </summary>
        public void SetAbsolutEndDateDateTime(DateTime a)
        {
            ((GAlarm)selfObject).SetAbsolutEndDate(a);
        }

        public void SetAbsolutEndDateString(string a)
        {
            ((GAlarm)selfObject).SetAbsolutEndDate(a);
        }

        /// <summary>
        /// Sets both bounds in one call; the four overloads cover every DateTime and string
        /// pairing, and each is passed on unchanged.
        /// </summary>
        public void SetAbsolutStartEndDate(DateTime a, DateTime b)
        {
            ((GAlarm)selfObject).SetAbsolutStartEndDate(a, b);
        }

        public void SetAbsolutStartEndDate(string a, string b)
        {
            ((GAlarm)selfObject).SetAbsolutStartEndDate(a, b);
        }

        public void SetAbsolutStartEndDate(DateTime a, string b)
        {
            ((GAlarm)selfObject).SetAbsolutStartEndDate(a, b);
        }

        public void SetAbsolutStartEndDate(string a, DateTime b)
        {
            ((GAlarm)selfObject).SetAbsolutStartEndDate(a, b);
        }

        /// <summary>
        /// The four suffixed methods from here spell out the parameter types of the matching
        /// SetAbsolutStartEndDate overloads and forward identically.
        /// </summary>
        public void SetAbsolutStartEndDateDateTimeDateTime(DateTime a, DateTime b)
        {
            ((GAlarm)selfObject).SetAbsolutStartEndDate(a, b);
        }


        public void SetAbsolutStartEndDateStringString(string a, string b)
        {
            ((GAlarm)selfObject).SetAbsolutStartEndDate(a, b);
        }

        public void SetAbsolutStartEndDateDateTimeString(DateTime a, string b)
        {
            ((GAlarm)selfObject).SetAbsolutStartEndDate(a, b);
        }

        public void SetAbsolutStartEndDateStringDateTime(string a, DateTime b)
        {
            ((GAlarm)selfObject).SetAbsolutStartEndDate(a, b);
        }

        /// <summary>
        /// Reference date for relative mode, as a DateTime or as a string.
        /// </summary>
        public void SetRelativeDate(DateTime a)
        {
            ((GAlarm)selfObject).SetRelativeDate(a);
        }

        public void SetRelativeDate(string a)
        {
            ((GAlarm)selfObject).SetRelativeDate(a);
        }

        /// <summary>
        /// Named aliases of the two SetRelativeDate overloads.
        /// </summary>
        public void SetRelativeDateDateTime(DateTime a)
        {
            ((GAlarm)selfObject).SetRelativeDate(a);
        }

        public void SetRelativeDateString(string a)
        {
            ((GAlarm)selfObject).SetRelativeDate(a);
        }

        /// <summary>
        /// Length of the relative window as a TimeSpan, string or double; how the string is parsed
        /// and what unit the double uses is decided inside GAlarm.
        /// </summary>
        public void SetRelativePeriod(TimeSpan a)
        {
            ((GAlarm)selfObject).SetRelativePeriod(a);
        }

        public void SetRelativePeriod(string a)
        {
            ((GAlarm)selfObject).SetRelativePeriod(a);
        }

        public void SetRelativePeriod(double a)
        {
            ((GAlarm)selfObject).SetRelativePeriod(a);
        }

        /// <summary>
        /// Three-argument forms also forward two flags, b and c, to GAlarm without changing them.
        /// </summary>
        public void SetRelativePeriod(TimeSpan a, bool b, bool c)
        {
            ((GAlarm)selfObject).SetRelativePeriod(a, b, c);
        }

        public void SetRelativePeriod(string a, bool b, bool c)
        {
            ((GAlarm)selfObject).SetRelativePeriod(a, b, c);
        }

        public void SetRelativePeriod(double a, bool b, bool c)
        {
            ((GAlarm)selfObject).SetRelativePeriod(a, b, c);
        }

        /// <summary>
        /// The six suffixed methods from here are named aliases of the SetRelativePeriod overloads
        /// above, one per signature.
        /// </summary>
        public void SetRelativePeriodTimeSpan(TimeSpan a)
        {
            ((GAlarm)selfObject).SetRelativePeriod(a);
        }

        public void SetRelativePeriodString(string a)
        {
            ((GAlarm)selfObject).SetRelativePeriod(a);
        }

        public void SetRelativePeriodDouble(double a)
        {
            ((GAlarm)selfObject).SetRelativePeriod(a);
        }

        public void SetRelativePeriodTimeSpanBoolBool(TimeSpan a, bool b, bool c)
        {
            ((GAlarm)selfObject).SetRelativePeriod(a, b, c);
        }

        public void SetRelativePeriodStringBoolBool(string a, bool b, bool c)
        {
            ((GAlarm)selfObject).SetRelativePeriod(a, b, c);
        }

        public void SetRelativePeriodDoubleBoolBool(double a, bool b, bool c)
        {
            ((GAlarm)selfObject).SetRelativePeriod(a, b, c);
        }

        /// <summary>
        /// Combines a reference date (DateTime or string) with a period (TimeSpan, string or
        /// double), giving six pairings, each also offered with the two extra flags for twelve
        /// overloads.
        /// </summary>
        public void SetRelativeDatePeriod(DateTime a, TimeSpan b)
        {
            ((GAlarm)selfObject).SetRelativeDatePeriod(a, b);
        }

        public void SetRelativeDatePeriod(DateTime a, string b)
        {
            ((GAlarm)selfObject).SetRelativeDatePeriod(a, b);
        }

        public void SetRelativeDatePeriod(DateTime a, double b)
        {
            ((GAlarm)selfObject).SetRelativeDatePeriod(a, b);
        }

        public void SetRelativeDatePeriod(string a, TimeSpan b)
        {
            ((GAlarm)selfObject).SetRelativeDatePeriod(a, b);
        }

        public void SetRelativeDatePeriod(string a, string b)
        {
            ((GAlarm)selfObject).SetRelativeDatePeriod(a, b);
        }

        public void SetRelativeDatePeriod(string a, double b)
        {
            ((GAlarm)selfObject).SetRelativeDatePeriod(a, b);
        }

        /// <summary>
        /// Same six pairings with the two flags c and d forwarded unchanged.
        /// </summary>
        public void SetRelativeDatePeriod(DateTime a, TimeSpan b, bool c, bool d)
        {
            ((GAlarm)selfObject).SetRelativeDatePeriod(a, b, c, d);
        }

        public void SetRelativeDatePeriod(DateTime a, string b, bool c, bool d)
        {
            ((GAlarm)selfObject).SetRelativeDatePeriod(a, b, c, d);
        }

        public void SetRelativeDatePeriod(DateTime a, double b, bool c, bool d)
        {
            ((GAlarm)selfObject).SetRelativeDatePeriod(a, b, c, d);
        }

        public void SetRelativeDatePeriod(string a, TimeSpan b, bool c, bool d)
        {
            ((GAlarm)selfObject).SetRelativeDatePeriod(a, b, c, d);
        }

        public void SetRelativeDatePeriod(string a, string b, bool c, bool d)
        {
            ((GAlarm)selfObject).SetRelativeDatePeriod(a, b, c, d);
        }

        public void SetRelativeDatePeriod(string a, double b, bool c, bool d)
        {
            ((GAlarm)selfObject).SetRelativeDatePeriod(a, b, c, d);
        }

        /// <summary>
        /// The twelve suffixed methods from here spell out each SetRelativeDatePeriod signature and
        /// forward to the same GAlarm overload.
        /// </summary>
        public void SetRelativeDatePeriodDateTimeTimeSpan(DateTime a, TimeSpan b)
        {
            ((GAlarm)selfObject).SetRelativeDatePeriod(a, b);
        }

        public void SetRelativeDatePeriodDateTimeString(DateTime a, string b)
        {
            ((GAlarm)selfObject).SetRelativeDatePeriod(a, b);
        }

        public void SetRelativeDatePeriodDateTimeDouble(DateTime a, double b)
        {
            ((GAlarm)selfObject).SetRelativeDatePeriod(a, b);
        }

        public void SetRelativeDatePeriodStringTimeSpan(string a, TimeSpan b)
        {
            ((GAlarm)selfObject).SetRelativeDatePeriod(a, b);
        }

        public void SetRelativeDatePeriodStringString(string a, string b)
        {
            ((GAlarm)selfObject).SetRelativeDatePeriod(a, b);
        }

        public void SetRelativeDatePeriodStringDouble(string a, double b)
        {
            ((GAlarm)selfObject).SetRelativeDatePeriod(a, b);
        }

        public void SetRelativeDatePeriodDateTimeTimeSpanBoolBool(DateTime a, TimeSpan b, bool c, bool d)
        {
            ((GAlarm)selfObject).SetRelativeDatePeriod(a, b, c, d);
        }

        public void SetRelativeDatePeriodDateTimeStringBoolBool(DateTime a, string b, bool c, bool d)
        {
            ((GAlarm)selfObject).SetRelativeDatePeriod(a, b, c, d);
        }

        public void SetRelativeDatePeriodDateTimeDoubleBoolBool(DateTime a, double b, bool c, bool d)
        {
            ((GAlarm)selfObject).SetRelativeDatePeriod(a, b, c, d);
        }

        public void SetRelativeDatePeriodStringTimeSpanBoolBool(string a, TimeSpan b, bool c, bool d)
        {
            ((GAlarm)selfObject).SetRelativeDatePeriod(a, b, c, d);
        }

        public void SetRelativeDatePeriodStringStringBoolBool(string a, string b, bool c, bool d)
        {
            ((GAlarm)selfObject).SetRelativeDatePeriod(a, b, c, d);
        }

        public void SetRelativeDatePeriodStringDoubleBoolBool(string a, double b, bool c, bool d)
        {
            ((GAlarm)selfObject).SetRelativeDatePeriod(a, b, c, d);
        }

        /// <summary>
        /// Filter strings are forwarded to GAlarm one at a time; CleanFilter below takes no
        /// argument.
        /// </summary>
        public void AddFilter(string newFilter)
        {
            ((GAlarm)selfObject).AddFilter(newFilter);
        }

        public void RemoveFilter(string filterToRemove)
        {
            ((GAlarm)selfObject).RemoveFilter(filterToRemove);
        }

        public void CleanFilter()
        {
            ((GAlarm)selfObject).CleanFilter();
        }

        /// <summary>
        /// Forwards to GAlarm.ClearEvents with no arguments.
        /// </summary>
        public void ClearEvents()
        {
            ((GAlarm)selfObject).ClearEvents();
        }

        /// <summary>
        /// Adds one tag and passes true as GAlarm.AddTag's second argument, as AddTags does for a
        /// list.
        /// </summary>
        public void AddTag(string a)
        {
            ((GAlarm)selfObject).AddTag(a, true);
        }

        /// <summary>
        /// The list argument b is not used; the call behaves exactly like AddTag(a).
        /// </summary>
        public void AddTag(string a, List<string> b)
        {
            AddTag(a);
        }

        public void AddTags(List<string> a)
        {
            ((GAlarm)selfObject).AddTags(a, true);
        }

        /// <summary>
        /// Group and removal calls forward only the name, with no extra flag.
        /// </summary>
        public void AddGroup(string a)
        {
            ((GAlarm)selfObject).AddGroup(a);
        }

        public void RemoveTag(string a)
        {
            ((GAlarm)selfObject).RemoveTag(a);
        }

        public void RemoveGroup(string a)
        {
            ((GAlarm)selfObject).RemoveGroup(a);
        }

        /// <summary>
        /// The null-conditional call returns null instead of throwing when selfObject is null;
        /// otherwise it returns whatever GAlarm reports for the selected row.
        /// </summary>
        public string GetTagNameSelected()
        {
            object This = selfObject;
            return ((GAlarm)This)?.GetTagNameSelected();
        }

        #endregion
    }
}
