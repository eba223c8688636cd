using Kernel.Helpers;
using System;
using System.CodeDom;
using System.Collections.Concurrent;
using System.Globalization;
using System.Linq;

namespace Kernel.Tag
{
    /// <summary>
    /// Klasse für ein Tag 
    /// </summary>
    public partial class TagProperty : ITagProperty, IComparable, IDisposable, ICloneable
    {  
        /// <summary>
        /// sync mit dem Client über den Service
        /// </summary>
        public bool NeedsSync
        {
            get { return _NeedsSyncWithRedundantPartner; }

            set 
            {
                // Writes are locked on the instance; reads of the flag take no lock.
                lock (this)
                {
                    _NeedsSyncWithRedundantPartner = value;
                }
            }
        }

        /// <summary>
        /// Gibt an, ob das Quality-Update gesendet werden soll
        /// </summary>
        public bool UpdateQuality
        {
            get { return _UpdateQuality; }
            
        }

        public object ValueComm
        {
            set
            {
                // The quality flag is raised only for the length of this setter, so handlers that
                // run during SendEvents() see it set; it is reset on both exit paths.
                _UpdateQuality = true;
                SetValue(value, true, true);
                // When client events are ignored, the value is still stored but SendEvents() is
                // not called.
                if (_IgnoreEventFromClient)
                {
                    _UpdateQuality = false;
                    return;
                }
                // A value from communication signals its subscribers even when it equals the
                // stored one, so that its quality update reaches them.
                SendEvents();
                _UpdateQuality = false;
            }
        }

        public void SetValueFromClient(object value, string clientId)
        {
            // The client id is stored before SetValue so that the store already knows which client
            // wrote the value.
            fromViwerId = clientId;
            SetValue(value, false, true);
        }

        public void SetValueFromRedundantServer(object value)
        {
            // Values mirrored from the backup server use the third flag false, unlike local and
            // client writes.
            SetValue(value, true, false);
        }

        public object Value
        {
            set { SetValue(value, true, true); }
            get
            {
                // Float tags always go through ValueReal, so the separator normalisation applies
                // to every read of Value for that type.
                if (this.type == EnumTagType.Float)
                {
                    return this.ValueReal;
                }
                return this.value;
            }
        }

        /// <summary>
        /// Wert als Int
        /// </summary>
        public Int32 ValueInt
        {
            set { SetValue(value, true, true); }
            get
            {
                int result = 0;
                try
                {
                    result = Convert.ToInt32(this.Value);
                }
                catch
                {
                    // Values that cannot be converted or are out of Int32 range read as 0.
                    result = 0;
                }

                return result;
            }
        }

        /// <summary>
        /// Wert als Double
        /// </summary>
        public Double ValueReal
        {
            set { SetValue(value, true, true); }
            get
            {
                Double result = 0.0;
                try
                {
                    if (this.Type == EnumTagType.Boolean)
                    {
                        // Boolean tags convert directly, so true gives 1.0 and false gives 0.0
                        // without going through the string path.
                        result = Convert.ToDouble(this.value);
                    }
                    else
                    {
                        string str = this.value.ToString();
                        
                        // Swap the separator toward the current culture's decimal separator before
                        // parsing, so "3,5" and "3.5" both give 3.5 under either culture. A
                        // thousands separator is swapped too, so "1,234.5" no longer parses and
                        // falls back to 0.0.
                        if (System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator == ".")
                        {
                            if (str.Contains(","))  
                            {
                                str = str.Replace(",", ".");
                            }
                        }
                        if (System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator == ",")
                        {
                            if (str.Contains("."))
                            {
                                str = str.Replace(".", ",");
                            }
                        }

                        result = Convert.ToDouble(str);
                    }
                        
                    
                }
                catch
                {
                    // Any failure, including a null this.value, yields 0.0 instead of throwing, so
                    // callers cannot tell a failed conversion from a real zero.
                    result = 0.0;
                }
                return result;
            }

        }

        /// <summary>
        /// Wert als Bool
        /// </summary>
        public bool ValueBool
        {
            set { SetValue(value, true, true); }
            get
            {
                bool result = false;
                try
                {
                    result = Convert.ToBoolean(this.Value);
                }
                catch
                {
                    // Values that cannot be converted read as false.
                    result = false;
                }
                return result;
            }

        }

        /// <summary>
        /// Wert als String
        /// </summary>
        public String ValueString
        {
            set { SetValue(value, true, true); }
            get
            {
                string result = "";
                try
                {
                    object value = this.Value; 
                    // A null value reads as an empty string rather than throwing.
                    if (value == null)
                        value = "";
                    result = value.ToString();
                }
                catch
                {
                    result = "";
                }
                return result;
            }
        }

        /// <summary>
        /// Wert als DateTime
        /// </summary>
        public System.DateTime ValueDateTime
        {
            set { SetValue(value, true, true); }
            get
            {
                DateTime result;
                try
                {
                    result = System.Convert.ToDateTime(this.Value);
                    // Parsed dates are passed through the time zone helper; a failed parse gives
                    // DateTime.MinValue.
                    result = Helpers.TimeZoneHelper.GetDateFromTimeZone(result);
                }
                catch
                {
                    result = System.DateTime.MinValue;
                }

                return result;
            }
        }

        /// <summary>
        /// Index des Tags (ist immer 0 bei Gruppen etc.).
        /// 
        /// das ist der Index unter dem ein Tag über die Schnittstellen adressiert werden kann. Der Fall das der Index 0 ist kann eigentlich nicht eintreten, da die in den Tags angezeigten Namen immer abgeglichen werden. Wenn trotzdem der Index 0 auftritt, dann liegt ein Fehler vor.
        /// Wenn 0 dann wird ein evlt. Fehler im Flag dann auch gemeldet
        /// </summary>
        public byte Index
        {
            get { return this.propIndex; }
            set { this.propIndex = value; }
        }

        public object Tag
        {
            get { return this.tag; }
            set { this.tag = value; }
        }

        // The handlers are kept in the fields that SetValue calls.
        public event PropertyChangingHandler Changing { add => propertyChanted += value; remove => propertyChanted -= value; }
        public event CanChangingHandler CanChanging { add => canChangeHandler += value; remove => canChangeHandler -= value; }
    }
}
