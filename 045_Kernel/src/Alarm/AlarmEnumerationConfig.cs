/*
 * Describes one entry of an alarm enumeration: the raw value it matches and the message, priority,
 * state and type applied when it does. Each property setter raises PropertyChanged only when the
 * new value differs from the stored one, so bound views refresh on real changes. Entries
 * round-trip through Json.NET, are copied with Clone and summarized as text by GetLabelInfo.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel;


namespace Kernel.Alarm
{
    /// <summary>
    /// Clase BE con la configuración de un elemento enumerado
    /// </summary>
    public class AlarmEnumerationConfig : INotifyPropertyChanged
    {
        #region Members
        private string _value;
        private string _message;
        private int _priority;
        /// <summary>
        /// New entries start in the Active state, including those Deserialize builds from an empty
        /// string.
        /// </summary>
        private string _state = AlarmEnumeratorStates.Active.ToString();
        private string _type;     
        #endregion

        #region Propiedades
        public string Value
        {
            get { return _value; }
            set {
                if (_value != value)
                {
                    _value = value;
                    SetChanged("Value");
                }     
            }
        }

        public string Message
        {
            get { return _message; }
            set
            {
                if (_message != value)
                {
                    _message = value;
                    SetChanged("Message");
                }
            }
        }

        public int Priority
        {
            get { return _priority; }
            set { 
                if (_priority != value)
                {
                    _priority = value;
                    SetChanged("Priority");
                }
            }
        }

        public string State
        {
            get { return _state; }
            set
            {
                if (_state != value)
                {
                    _state = value;
                    SetChanged("State");
                }
            }
        }

        public string Type
        {
            get { return _type; }
            set {
                if (_type != value)
                {
                    _type = value;
                    SetChanged("Type");
                }
            }
        }
        #endregion

        #region Métodos auxiliares

        /// <summary>
        /// True for both null and "", so an entry whose value was never set counts as empty.
        /// </summary>
        public bool IsEmptyValue()
        {
            return string.IsNullOrEmpty(_value);
        }
 
        public string Serialize()
        {
            return JsonConvert.SerializeObject(this);
        }

        public static AlarmEnumerationConfig Deserialize(string json)
        {
            if (!string.IsNullOrEmpty(json))
                return JsonConvert.DeserializeObject<AlarmEnumerationConfig>(json);
            else
                return new AlarmEnumerationConfig();
        }

        /// <summary>
        /// Doubled braces emit literal ones: value "3", message "High", priority 2, state "Active",
        /// type "A" give if value == 3  { "Message": "High", "Priority": "2", "State": "Active",
        /// "Type": "A" }.
        /// </summary>
        public string GetLabelInfo()
        {
            return $"if value == {_value}  {{ \"Message\": \"{_message}\", \"Priority\": \"{_priority}\", \"State\": \"{_state}\", \"Type\": \"{_type}\" }}";
        }

        public AlarmEnumerationConfig Clone()
        {
            // The new object has no subscribers yet, so copying through the setters raises no
            // events, and this instance's subscribers are not carried over.
            AlarmEnumerationConfig res = new AlarmEnumerationConfig()
            {
                Value = this.Value,
                Priority = this.Priority,
                Message = this.Message,
                State = this.State,
                Type = this.Type
            };

            return res;
        }
        #endregion

        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;

        protected void SetChanged(string prop)
        {
            // With no subscribers the event is null, so returning early avoids a
            // NullReferenceException.
            if (PropertyChanged == null)
                return;
            PropertyChanged(this, new PropertyChangedEventArgs(prop));
        }
        #endregion


        #region IDisposable Support
        private bool disposedValue = false;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                // Fields are cleared directly rather than through the setters, so disposal raises
                // no PropertyChanged events; Priority keeps its value.
                if (disposing)
                {
                    _value = null;
                    _message = null;
                    _state = null;
                    _type = null;
                }

                disposedValue = true;
            }
        }
        #endregion
    }
}
