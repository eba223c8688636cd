/*
 * Keeps a PI item's settings as numbered fields inside the `_Item` string inherited from
 * `CommURI`, and reads and writes each one by a fixed index through `StringLine` helpers. Every
 * setter except `ModeIndex` first compares the new value with the current getter result. Only when
 * they differ does it rebuild `_Item` and call `SetChanged` with the property name. `Mode` reads
 * as at least 1, and `ModeIndex` maps `Mode` to a combo position through enum member names.
 */
using System;

namespace Kernel.Helpers
{
    /// <summary>
    /// The constructor hands the raw uri to `CommURI`, so `_Item` holds whatever the base class
    /// takes from it; the properties below only slice that string by position.
    /// </summary>
    public class PIURI : CommURI, IPIURI
    {
        #region Constructors

        public PIURI(string uri)
            : base(uri)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Field 0. Each property owns one fixed position, so changing an index would read or
        /// overwrite a different stored value.
        /// </summary>
        public string ItemPI
        {
            get
            {
                return StringLine.GetElement(_Item, 0);
            }

            set
            {
                // Comparing with the getter keeps `_Item` untouched and raises no change notice
                // when an equal string is assigned.
                if (ItemPI != value)
                {
                    _Item = StringLine.SetElement(_Item, 0, value);
                    SetChanged("ItemPI");
                }
            }
        }

        /// <summary>
        /// Field 1, read and written as an integer.
        /// </summary>
        public int Type
        {
            get
            {
                return StringLine.GetElementInt(_Item, 1);
            }

            set
            {
                if (Type != value)
                {
                    _Item = StringLine.SetElementInt(_Item, 1, value);
                    SetChanged("Type");
                }
            }
        }

        public string InitialTag
        {
            get
            {
                return StringLine.GetElement(_Item, 2);
            }

            set
            {
                if (InitialTag != value)
                {
                    _Item = StringLine.SetElement(_Item, 2, value);
                    SetChanged("InitialTag");
                }
            }
        }

        /// <summary>
        /// Field 3, with `EndTime` at field 4. `DateTime` inequality compares ticks only, so an
        /// equal time with a different Kind counts as unchanged and is not written.
        /// </summary>
        public DateTime StartTime
        {
            get
            {
                return StringLine.GetElementDateTime(_Item, 3);
            }

            set
            {
                if (StartTime != value)
                {
                    _Item = StringLine.SetElementDateTime(_Item, 3, value);
                    SetChanged("StartTime");
                }
            }
        }

        public DateTime EndTime
        {
            get
            {
                return StringLine.GetElementDateTime(_Item, 4);
            }

            set
            {
                if (EndTime != value)
                {
                    _Item = StringLine.SetElementDateTime(_Item, 4, value);
                    SetChanged("EndTime");
                }
            }
        }

        /// <summary>
        /// Fields 5 and 6 hold the start and end indexes as integers; their tag names sit at fields
        /// 7 and 8.
        /// </summary>
        public int IndexStartDate
        {
            get
            {
                return StringLine.GetElementInt(_Item, 5);
            }

            set
            {
                if (IndexStartDate != value)
                {
                    _Item = StringLine.SetElementInt(_Item, 5, value);
                    SetChanged("IndexStartDate");
                }
            }
        }

        public int IndexEndDate
        {
            get
            {
                return StringLine.GetElementInt(_Item, 6);
            }

            set
            {
                if (IndexEndDate != value)
                {
                    _Item = StringLine.SetElementInt(_Item, 6, value);
                    SetChanged("IndexEndDate");
                }
            }
        }

        public string StartDateTagName
        {
            get
            {
                return StringLine.GetElement(_Item, 7);
            }

            set
            {
                if (StartDateTagName != value)
                {
                    _Item = StringLine.SetElement(_Item, 7, value);
                    SetChanged("StartDateTagName");
                }
            }
        }

        public string EndDateTagName
        {
            get
            {
                return StringLine.GetElement(_Item, 8);
            }

            set
            {
                if (EndDateTagName != value)
                {
                    _Item = StringLine.SetElement(_Item, 8, value);
                    SetChanged("EndDateTagName");
                }
            }
        }

        public bool IsSync
        {
            get
            {
                return StringLine.GetElementBool(_Item, 9);
            }

            // Field 9. The change notice raised here carries the name "IsSync".
            set
            {
                if (IsSync != value)
                {
                    _Item = StringLine.SetElementBool(_Item, 9, value);
                    SetChanged("IsSync");
                }
            }
        }

        /// <summary>
        /// Field 10 is kept as raw text and is not parsed or checked here.
        /// </summary>
        public string Interval
        {
            get
            {
                return StringLine.GetElement(_Item, 10);
            }

            set
            {
                if (Interval != value)
                {
                    _Item = StringLine.SetElement(_Item, 10, value);
                    SetChanged("Interval");
                }
            }
        }

        /// <summary>
        /// Field 11, with a lower bound applied on read.
        /// </summary>
        public int Mode
        {
            get
            {
                int mode = StringLine.GetElementInt(_Item, 11);
                // A stored 0 or -3 reads as 1. The setter compares against this clamped value, so
                // assigning 1 over a stored 0 writes nothing and the field still holds 0.
                if (mode < 1)
                    return 1;
                else
                    return mode;
            }

            set
            {
                if (Mode != value)
                {
                    _Item = StringLine.SetElementInt(_Item, 11, value);
                    SetChanged("Mode");
                }
            }
        }

        /// <summary>
        /// Translates between the stored `Mode` number and a combo position by member name, so
        /// `ePIArchiveMode` and `ePIArchiveModeCombo` must share names.
        /// </summary>
        public int ModeIndex
        {
            get
            {
                string mode = "Default";
                // The "Default" start value is always overwritten. `Mode` becomes an
                // `ePIArchiveMode` name, and that name is parsed in `ePIArchiveModeCombo` to get
                // its integer.
                mode = Enum.Parse(typeof(ePIArchiveMode), Mode.ToString()).ToString();
                return (int)Enum.Parse(typeof(ePIArchiveModeCombo), mode);
            }

            set
            {
                // This notice is raised before any parsing and even when the value is unchanged.
                // The `Mode` setter below may then raise "Mode" as well.
                SetChanged("ModeIndex");
                string mode = "Default";
                mode = Enum.Parse(typeof(ePIArchiveModeCombo), value.ToString()).ToString();
                // Runs the reverse path: combo integer, then its `ePIArchiveModeCombo` name, then
                // the `ePIArchiveMode` value of that name, stored through `Mode`.
                Mode = (int)Enum.Parse(typeof(ePIArchiveMode), mode);
            }
        }

        /// <summary>
        /// Field 12 as an integer; `CalculationBasis` uses field 13 the same way.
        /// </summary>
        public int SummaryType
        {
            get
            {
                return StringLine.GetElementInt(_Item, 12);
            }

            set
            {
                if (SummaryType != value)
                {
                    _Item = StringLine.SetElementInt(_Item, 12, value);
                    SetChanged("SummaryType");
                }
            }
        }

        public int CalculationBasis
        {
            get
            {
                return StringLine.GetElementInt(_Item, 13);
            }

            set
            {
                if (CalculationBasis != value)
                {
                    _Item = StringLine.SetElementInt(_Item, 13, value);
                    SetChanged("CalculationBasis");
                }
            }
        }

        /// <summary>
        /// Field 16. Fields 14 and 15 are neither read nor written by this class, so they pass
        /// through `_Item` as they are.
        /// </summary>
        public bool IsTimeInterval
        {
            get
            {
                return StringLine.GetElementBool(_Item, 16);
            }

            set
            {
                if (IsTimeInterval != value)
                {
                    _Item = StringLine.SetElementBool(_Item, 16, value);
                    SetChanged("IsTimeInterval");
                }
            }
        }

        #endregion
    }
}
