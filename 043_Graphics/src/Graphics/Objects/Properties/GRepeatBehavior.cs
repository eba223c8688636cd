/*
 * Holds repeat settings: an infinite-loop flag, a choice between a repeat count and a duration,
 * the count itself, and hours, minutes and seconds kept as two-digit strings. Each setter stores
 * only a new value and wraps the store in SetChanging/SetChanged calls. Some setters also announce
 * dependent read-only properties, such as LoopEnable, CountVisibility and DurationVisibility.
 * SetValue copies one named setting from another instance through those setters, so the same
 * checks apply. Clone and CompareTo both walk the same set of settings.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Windows;


namespace Graphics.Objects.Properties
{
    public class GRepeatBehavior : Editors.AbstractPropertyContainer, ICloneable, IComparable, IGraphicProperty, Kernel.Helpers.ICommonProperty
    {
        [DataMember(Name = "IsInfinityLoop")]
        private bool m_bLoopEnableProperty;
        [DataMember(Name = "IsDuration")]
        private bool m_bRepeatBehaviorComboProperty;
        [DataMember(Name = "Count")]
        private double m_dCountStringProperty;
        [DataMember(Name = "Hours")]
        private string m_sTimeSpanStringPropertyHours;
        [DataMember(Name = "Minutes")]
        private string m_sTimeSpanStringPropertyMinutes;
        [DataMember(Name = "Seconds")]
        private string m_sTimeSpanStringPropertySeconds;
        /// <summary>
        /// m_bHaveSelectItem backs IsEnable and starts false, since the constructor leaves it
        /// unset. m_bIsCommonPropertyEqual backs IsCommonPropertyEqual, and m_bDisposed makes
        /// Dispose run only once.
        /// </summary>
        private bool m_bHaveSelectItem;
        private bool m_bIsCommonPropertyEqual;
        private bool m_bDisposed;

        /// <summary>
        /// The defaults are infinite looping on, count mode (IsDuration false), a count of 1 and a
        /// duration of 00:00:00. The fields are assigned directly, so building an instance raises
        /// no change notifications.
        /// </summary>
        public GRepeatBehavior()
        {
            m_bLoopEnableProperty = true;
            m_dCountStringProperty = 1;
            m_sTimeSpanStringPropertyHours = "00";
            m_sTimeSpanStringPropertyMinutes = "00";
            m_sTimeSpanStringPropertySeconds = "00";
            m_bIsCommonPropertyEqual = true;
        }

        #region Notify (Abstract method)

        /// <summary>
        /// While InUndoRedo is set, the changing notice is skipped, but ProcessPropertyChanged
        /// still reports. Both report under the class name rather than a property name.
        /// </summary>
        protected void ProcessPropertyChanging(object obj, PropertyChangingEventArgs e)
        {
            if (InUndoRedo)
            {
                return;
            }
            SetChanging("GRepeatBehavior");
        }

        protected void ProcessPropertyChanged(object obj, PropertyChangedEventArgs e)
        {
            SetChanged("GRepeatBehavior"); return;
        }

        #endregion Notify (Abstract method)

        #region InUndoRedo

        public override bool InUndoRedo { get => m_bInUndoRedo; set => m_bInUndoRedo = value; }

        #endregion InUndoRedo

        #region public property
        public bool IsInfinityLoop
        {
            get => m_bLoopEnableProperty;


            set
            {

                // LoopEnable is the inverse of this flag, so its change is announced together with
                // IsInfinityLoop.
                if (m_bLoopEnableProperty != value)
                {
                    SetChanging("IsInfinityLoop");

                    m_bLoopEnableProperty = value;
                    SetChanged("IsInfinityLoop");

                    SetChanged("LoopEnable");
                }

            }
        }

        public bool IsDuration
        {
            get => m_bRepeatBehaviorComboProperty;
            set
            {
                // Switching modes flips which input is shown, so both visibility properties are
                // announced.
                if (m_bRepeatBehaviorComboProperty != value)
                {
                    SetChanging("IsDuration");
                    m_bRepeatBehaviorComboProperty = value;
                    SetChanged("IsDuration");
                    SetChanged("CountVisibility");
                    SetChanged("DurationVisibility");
                }
            }
        }

        public double Count
        {
            get => m_dCountStringProperty;

            set
            {
                // A negative count is stored as its absolute value, so -3 becomes 3. The equality
                // check comes after the sign flip, so setting -3 while 3 is stored raises nothing.
                if (value < 0)
                {
                    value *= -1;
                }
                if (m_dCountStringProperty == value)
                    return;

                SetChanging("Count");
                m_dCountStringProperty = value;
                SetChanged("Count");
            }
        }


        public string Hours
        {
            get => m_sTimeSpanStringPropertyHours;

            set
            {
                // Padding happens before the equality check, so "5" and "05" count as the same
                // value. Text that fails to parse, or an hour of 24 or more, is dropped without
                // notice and the old value stays. Changes are reported as "Duration" rather than
                // "Hours".
                if (value.Length == 1)
                    value = "0" + value;

                if (m_sTimeSpanStringPropertyHours == value)
                    return;

                int parseNumber = 0;
                if (int.TryParse(value, out parseNumber))
                {
                    if (parseNumber < 24)
                    {
                        SetChanging("Duration");
                        m_sTimeSpanStringPropertyHours = value;
                        SetChanged("Duration");
                    }

                }
            }
        }

        public string Minutes
        {
            get => m_sTimeSpanStringPropertyMinutes;

            set
            {
                // Minutes follow the same pad, compare, parse and range rule as Hours, but the
                // limit is 60.
                if (value.Length == 1)
                    value = "0" + value;

                if (m_sTimeSpanStringPropertyMinutes == value)
                    return;

                int parseNumber = 0;
                if (int.TryParse(value, out parseNumber))
                {
                    if (parseNumber < 60)
                    {
                        SetChanging("Duration");

                        m_sTimeSpanStringPropertyMinutes = value;

                        SetChanged("Duration");
                    }
                }
            }
        }

        public string Seconds
        {
            get =>m_sTimeSpanStringPropertySeconds;

            set
            {
                // Seconds use the same rule with a limit of 60, and also report under "Duration".
                if (value.Length == 1)
                    value = "0" + value;

                if (m_sTimeSpanStringPropertySeconds == value)
                    return;

                int parseNumber = 0;
                if (int.TryParse(value, out parseNumber))
                {
                    if (parseNumber < 60)
                    {
                        SetChanging("Duration");
                        m_sTimeSpanStringPropertySeconds = value;
                        SetChanged("Duration");
                    }
                }
            }

        }


        /// <summary>
        /// Each part that fails to parse counts as 0. For example, "01", "30" and "05" give a span
        /// of 1:30:05.
        /// </summary>
        public System.TimeSpan TimeSpanDuration
        {
            get
            {
                int iHours = 0;
                int iMinutes = 0;
                int iSeconds = 0;
                int.TryParse(Hours, out iHours);
                int.TryParse(Minutes, out iMinutes);
                int.TryParse(Seconds, out iSeconds);

                return new System.TimeSpan(iHours, iMinutes, iSeconds);
            }
        }


        #endregion

        #region IGraphicProperty

        /// <summary>
        /// CountVisibility and DurationVisibility always return opposite values, so exactly one of
        /// the two inputs is visible at a time.
        /// </summary>
        public Visibility CountVisibility
        {
            get
            {
                if (IsDuration)
                    return Visibility.Collapsed;
                else
                    return Visibility.Visible;
            }
        }
        public Visibility DurationVisibility
        {
            get
            {
                if (IsDuration)
                    return Visibility.Visible;
                else
                    return Visibility.Collapsed;
            }
        }

        #endregion

        #region IClangeable

        /// <summary>
        /// Unlike the repeat settings, this setter sends only SetChanged, with no preceding
        /// SetChanging.
        /// </summary>
        public bool IsEnable
        {
            get => m_bHaveSelectItem;

            set
            {
                if (m_bHaveSelectItem != value)
                {
                    m_bHaveSelectItem = value;

                    SetChanged("IsEnable");
                }
            }
        }

        #endregion
        public bool LoopEnable
        {
            // Read-only and derived, so it has no field. It is true only when infinite looping is
            // off.
            get => !IsInfinityLoop;
        }

        public void SetValue(object newValue, string propertyName)
        {
            // Input that is not a GRepeatBehavior, or a property name not listed below, leaves
            // this object unchanged. IsEnable cannot be copied this way.
            GRepeatBehavior oGRepeatBehavior = newValue as GRepeatBehavior;
            if (oGRepeatBehavior == null)
            {
                return;
            }

            switch (propertyName)
            {
                case "Count":
                    Count = oGRepeatBehavior.Count;
                    break;

                case "Hours":
                    Hours = oGRepeatBehavior.Hours;
                    break;

                case "Minutes":
                    Minutes = oGRepeatBehavior.Minutes;
                    break;

                case "Seconds":
                    Seconds = oGRepeatBehavior.Seconds;
                    break;

                // "Duration" copies all three parts. Each part still goes through its own setter,
                // so each can be rejected on its own.
                case "Duration":
                    Hours = oGRepeatBehavior.Hours;
                    Minutes = oGRepeatBehavior.Minutes;
                    Seconds = oGRepeatBehavior.Seconds;
                    break;

                case "IsDuration":
                    IsDuration = oGRepeatBehavior.IsDuration;
                    break;

                case "IsInfinityLoop":
                    IsInfinityLoop = oGRepeatBehavior.IsInfinityLoop;
                    break;
            }
        }


        #region ICommonProperty

        /// <summary>
        /// Browsable(false) keeps this flag out of property grids. Its setter notifies only when
        /// the value changes.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public bool IsCommonPropertyEqual
        {
            get => m_bIsCommonPropertyEqual;
            set
            {
                if (m_bIsCommonPropertyEqual != value)
                {
                    m_bIsCommonPropertyEqual = value;
                    SetChanged("IsCommonPropertyEqual");
                }
            }
        }

        public virtual void CloneValidationEvents(object oTargetObject)
        {
        }

        /// <summary>
        /// No error state is tracked, so this always reports false.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public bool HasError
        {
            get => false;
        }

        /// <summary>
        /// Any text passes. The errors list is never added to.
        /// </summary>
        public bool Validate(string text, ref List<Kernel.Messages.MessageData> errors, string propertyName = "", string objectName = "", string fileName = "", string filePath = "")
        {
            return true;
        }
        #endregion ICommonProperty

        /// <summary>
        /// Returns only 0 or 1: 1 for null, for another type or for any differing setting. It
        /// therefore acts as an equality test, not an ordering. Count is compared exactly as a
        /// double. The duration parts are compared as strings, which matches because stored values
        /// are already padded.
        /// </summary>
        public int CompareTo(object obj)
        {
            GRepeatBehavior gRepeatBehavior = obj as GRepeatBehavior;
            if (gRepeatBehavior == null)
            {
                return 1;
            }

            //comparison
            bool comp = gRepeatBehavior.IsInfinityLoop;
            if (comp.CompareTo(IsInfinityLoop) != 0)
            {
                return 1;
            }

            double comp2;
            comp = gRepeatBehavior.IsDuration;
            if (comp.CompareTo(IsDuration) != 0)
            {
                return 1;
            }

            comp2 = gRepeatBehavior.Count;
            if (comp2.CompareTo(Count) != 0)
            {
                return 1;
            }

            if (gRepeatBehavior.Hours.CompareTo(Hours) != 0)
            {
                return 1;
            }

            if (gRepeatBehavior.Minutes.CompareTo(Minutes) != 0)
            {
                return 1;
            }

            if (gRepeatBehavior.Seconds.CompareTo(Seconds) != 0)
            {
                return 1;
            }

            return 0;
        }

        /// <summary>
        /// Values are copied through the public setters, so the clone raises its own change
        /// notifications. Duration parts pass validation again, and a negative count cannot occur.
        /// IsCommonPropertyEqual is not copied, so the clone keeps its default of true.
        /// </summary>
        public object Clone()
        {
            GRepeatBehavior cg = new GRepeatBehavior();
            cg.IsInfinityLoop = IsInfinityLoop;
            cg.IsDuration = IsDuration;
            cg.Count = Count;

            cg.Hours = Hours;
            cg.Minutes = Minutes;
            cg.Seconds = Seconds;
            cg.IsEnable = IsEnable;
            return cg;
        }

        /// <summary>
        /// The flag stops base.Dispose from running a second time on repeated calls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (m_bDisposed)
            {
                return;
            }

            base.Dispose(disposing);
            m_bDisposed = true;
        }
    }

}
