/*
 * Holds one serializable link between a named source and a named sink, plus a connector value, and
 * reports changes to that value through the PropertyChanging and PropertyChanged events. Only
 * ConnectorValue raises notifications: its setter fires the changing event, stores the value, then
 * fires the changed event. Handlers live in private delegate fields that are updated by
 * compare-and-swap loops. The Register methods first remove any handler with the same method, so
 * registering repeatedly leaves one copy. Clone and Equals read the public properties, so both
 * treat an empty value as "true".
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Kernel;
using Kernel.Collections;
using System.ComponentModel;
using Kernel.Logic;
using System.Runtime.Serialization;
namespace RuleBasedSystemEditor.Properties
{
    /// <summary>
    /// The contract and member names fix the serialized form, so renaming them breaks reading data
    /// that was already saved; renaming the C# fields does not.
    /// </summary>
    [DataContract(Name = "SvConnectorInfo", Namespace = "RuleBasedSystemEditor.Properties")]
    public class SvConnectorInfo : INotifyPropertyChanging, INotifyPropertyChanged
    {
        [DataMember(Name = "Id")]
        Guid _id;

        [DataMember(Name = "SourceName")]
        string _source = "";
        [DataMember(Name = "SinkName")]
        string _sink = "";
        [DataMember(Name = "ConnectorValue")]
        string _value = "";

        /// <summary>
        /// These three setters raise no change events.
        /// </summary>
        public Guid Id { get { return _id; } set { _id = value; } }
        public string SourceName { get { return _source; } set { _source = value; } }
        public string SinkName { get { return _sink; } set { _sink = value; } }

        /// <summary>
        /// A null or empty stored value reads as "true", but the raw string is what gets
        /// serialized.
        /// </summary>
        public string ConnectorValue {
            get
            {
                if (string.IsNullOrEmpty(_value))
                    return "true";
                return _value;
            }
            set {
                // The setter compares against the raw field, not the getter. So on a fresh
                // instance, assigning "true" still changes "" to "true" and fires both events.
                if (_value == value)
                    return;

                SetChanging("SvConnectorInfo");
                _value = value;
                SetChanged("ConnectorValue");
            }
        }

        /// <summary>
        /// The clone has no handlers attached. Because it copies through the getter, an empty
        /// source value becomes an explicit "true" in the copy.
        /// </summary>
        public SvConnectorInfo Clone()
        {
            SvConnectorInfo svci = new SvConnectorInfo();
            svci.Id = Id;
            svci.SourceName = SourceName;
            svci.SinkName = SinkName;
            svci.ConnectorValue = ConnectorValue;
            return svci;
        }

        /// <summary>
        /// Comparison goes through the getters, so an instance holding "" equals one holding "true"
        /// when the other fields match.
        /// </summary>
        public bool Equals(SvConnectorInfo other)
        {
            if (other == null)
                return false;
            if (Id != other.Id)
                return false;
            if (SourceName != other.SourceName)
                return false;
            if (SinkName != other.SinkName)
                return false;
            if (ConnectorValue != other.ConnectorValue)
                return false;
            return true;
        }
        private PropertyChangedEventHandler _propChanged;
        public event PropertyChangedEventHandler PropertyChanged {
            add
            {
                PropertyChangedEventHandler originalValue;
                PropertyChangedEventHandler newValue;

                // This lock-free add retries if another thread replaced _propChanged between the
                // read and the exchange, so no concurrent subscription is lost.
                do
                {
                    originalValue = _propChanged;
                    newValue = (PropertyChangedEventHandler)Delegate.Combine(originalValue, value);
                }
                while (originalValue != Interlocked.CompareExchange(ref _propChanged, newValue, originalValue));
            }
            remove
            {
                PropertyChangedEventHandler originalValue;
                PropertyChangedEventHandler newValue;

                do
                {
                    originalValue = _propChanged;
                    newValue = (PropertyChangedEventHandler)Delegate.Remove(originalValue, value);
                }
                while (originalValue != Interlocked.CompareExchange(ref _propChanged, newValue, originalValue));
            }
        }
        protected void SetChanged(string prop)
        {
            if (_propChanged != null)
                _propChanged(this, new PropertyChangedEventArgs(prop));
        }

        /// <summary>
        /// Registration is ignored entirely while LogicalCompiler.ValidatingApplication is set.
        /// </summary>
        public void RegisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            if (LogicalCompiler.ValidatingApplication)
                return;
            if (_propChanged == null)
                PropertyChanged += handler;
            else
            {
                // This drops earlier subscriptions of the same method before adding, so a handler
                // registered twice is called once.
                UnregisterOnPropertyChanged(handler);
                PropertyChanged += handler;
            }
        }
        public void UnregisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            if (_propChanged == null)
                return;

            // Removal iterates over a snapshot of the invocation list, so unsubscribing inside the
            // loop does not disturb it.
            var invokeList = _propChanged.GetInvocationList();
            for(var i = 0; i < invokeList.Length; i++)
            {
                var e = invokeList[i];
                // Matching is by method only, not target. A delegate for the same method bound to
                // a different object is removed as well.
                if (e.Method == handler.Method)
                    PropertyChanged -= (PropertyChangedEventHandler)e;
            }
        }
        private PropertyChangingEventHandler _propChanging;
        public event PropertyChangingEventHandler PropertyChanging {
            add
            {
                PropertyChangingEventHandler originalValue;
                PropertyChangingEventHandler newValue;

                do
                {
                    originalValue = _propChanging;
                    newValue = (PropertyChangingEventHandler)Delegate.Combine(originalValue, value);
                }
                while (originalValue != Interlocked.CompareExchange(ref _propChanging, newValue, originalValue));
            }
            remove
            {
                PropertyChangingEventHandler originalValue;
                PropertyChangingEventHandler newValue;

                do
                {
                    originalValue = _propChanging;
                    newValue = (PropertyChangingEventHandler)Delegate.Remove(originalValue, value);
                }
                while (originalValue != Interlocked.CompareExchange(ref _propChanging, newValue, originalValue));
            }
        }
        protected void SetChanging(string name)
        {
            if (_propChanging != null)
                _propChanging(this, new PropertyChangingEventArgs(name));
        }
        /// <summary>
        /// Here the collection-changing arguments go to PropertyChanging handlers, which relies on
        /// that argument type deriving from PropertyChangingEventArgs.
        /// </summary>
        protected void SetChanging(PHINotifyCollectionChangingEventArgs args)
        {
            if (_propChanging != null)
                _propChanging(this, args);
        }
        /// <summary>
        /// This mirrors RegisterOnPropertyChanged for the changing event, with the same validation
        /// skip and replace-then-add step.
        /// </summary>
        public void RegisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {
            if (LogicalCompiler.ValidatingApplication)
                return;
            if (_propChanging == null)
                PropertyChanging += handler;
            else
            {
                UnregisterOnPropertyChanging(handler);
                PropertyChanging += handler;
            }
        }
        public void UnregisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {
            if (_propChanging == null)
                return;

            var invokeList = _propChanging.GetInvocationList();
            for (var i = 0; i < invokeList.Length; i++)
            {
                var e = invokeList[i];
                if (e.Method == handler.Method)
                    PropertyChanging -= (PropertyChangingEventHandler)e;
            }
        }
    }
}
