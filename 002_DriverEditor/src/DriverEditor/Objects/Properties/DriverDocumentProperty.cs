#pragma warning disable CS0067

using Kernel.Logic;
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace DriverEditor.Objects.Properties {
    /// <summary>
    /// The serialized names are fixed here, so renaming the fields does not change saved documents,
    /// but changing these names does.
    /// </summary>
    [DataContract(Name = "DriverDocumentProperty", Namespace = "DriverEditor.Objects.Properties")]
    public  class DriverDocumentProperty : INotifyPropertyChanged, INotifyPropertyChanging {
        #region Members
        /// <summary>
        /// The Value of the Property in the Driver Instance
        /// </summary>
        [DataMember(Name = "Value")]
        string mValue;
        /// <summary>
        /// The Name of the Variable in the Driver
        /// </summary>
        [DataMember(Name = "Name")]
        string mName;
        /// <summary>
        /// Gets Or Sets the Driver Variable Type
        /// </summary>
        [DataMember(Name = "Type")]
        string mType;
        /// <summary>
        /// Gets or Sets whether this is a connection Property
        /// </summary>
        [DataMember(Name = "isConnection")]
        bool misConnection;
        /// <summary>
        /// Gets or Sets whether Connections are allowed to be enabled
        /// </summary>
        [DataMember(Name = "connectionEnabled")]
        bool mconnectionEnabled;
        #endregion
        #region Properties
        /// <summary>
        /// Gets OR Sets the value of our property
        /// </summary>
        public string Value {
            get {
                // A null field, for example one absent from the serialized data, reads as an empty
                // string, so callers of Value never get null.
                if (mValue == null)
                    return "";
                return mValue;
            }
            set {
                // Setting an equal string raises no events; a null field counts as different from
                // an empty string, so assigning "" over null still notifies.
                if (mValue == value)
                    return;
                // Changing fires while the old value is still stored, and changed fires after the
                // new value is stored, so listeners see the value on each side of the change.
                SetChanging("Value");
                mValue = value;
                SetChanged("Value");
            }
        }
        public string Name {
            get => mName;
            set => mName = value;
        }
        /// <summary>
        /// Gets or Sets the Type of the Variable
        /// </summary>
        public string Type {
            get => mType;
            set => mType = value;
        }
        /// <summary>
        /// Gets Or Sets whether this is a Connection Property
        /// </summary>
        public bool IsConnection {
            get => misConnection;
            set => misConnection = value;
        }
        /// <summary>
        /// Gets or Sets whether we can Enable Connections
        /// </summary>
        public bool ConnectionEnabled {
            get => mconnectionEnabled;
            set => mconnectionEnabled = value;
        }
        #endregion
        #region INotify Property Changed
        /// <summary>
        /// This event flags when a member changes
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Notifies all the property change listeners
        /// </summary>
        /// <param name="name">Gets invoked by the the property and 
        /// manually by the driver</param>
        public void SetChanged(string name)
        {
            if (PropertyChanged == null)
                return;
            PropertyChanged(this, new PropertyChangedEventArgs(name));
        }
        /// <summary>
        /// Registers a function for notification when any property changes
        /// </summary>
        /// <param name="handler">Callback function that gets called on members changed</param>
        public virtual void RegisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            // This is here because of the hot suppy feature as listeners 
            // would get called again if they were still around at time of hot
            if (Kernel.Logic.LogicalCompiler.ValidatingApplication)
                return;
            // Eventually we may remove this and require that calls always be explicit
            // but right now many drivers do not bother and we do not care if listeners are
            // double registered
            if (PropertyChanged != null)
                UnregisterOnPropertyChanged(handler);
            PropertyChanged += handler;
        }
        /// <summary>
        /// Unregisters the function from further changes
        /// </summary>
        /// <param name="handler">Callback function to remove</param>
        public virtual void UnregisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            if (PropertyChanged == null)
                return;
            // Works on a snapshot of the invocation list, so removing subscribers inside the loop
            // never changes the array being walked.
            Delegate[] subscribers = (Delegate[])this.PropertyChanged.GetInvocationList();
            int count = subscribers.Length;
            for (int i = 0; i < count; i++)
            {
                Delegate target = subscribers[i];
                // Matches on both the method and the target object, so only subscribers with the
                // same method on the same instance are removed; handlers on other instances stay.
                if (target.Method == handler.Method && ReferenceEquals(target.Target, handler.Target))
                    PropertyChanged -= (PropertyChangedEventHandler)target;
            }
        }
        #endregion
        #region INotify Property Changing
        /// <summary>
        /// This event gets invoked before a property of this entity is changed. 
        /// </summary>		
        public event PropertyChangingEventHandler PropertyChanging;
        /// <summary>
        /// Notify the parent that a field is going to be change, so that modified entities can be tracked.
        /// </summary>
        /// <param name="name">The name of the property which is going to be changed.</param>
        public void SetChanging(string name)
        {
            if (PropertyChanging == null)
                return;
            PropertyChanging(this, new PropertyChangingEventArgs(name));
        }
        /// <summary>
        /// Registers a function for notification before any property changes
        /// </summary>
        /// <param name="handler">Callback function that gets called before members change</param>
        public void RegisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {
            // This is here because of the hot suppy feature as listeners 
            // would get called again if they were still around at time of hot
            if (Kernel.Logic.LogicalCompiler.ValidatingApplication)
                return;
            // Eventually we may remove this and require that calls always be explicit
            // but right now many drivers do not bother and we do not care if listeners are
            // double registered
            if (PropertyChanging != null)
                UnregisterOnPropertyChanging(handler);
            PropertyChanging += handler;
        }
        /// <summary>
        /// Unregisters the function from further changing notifications
        /// </summary>
        /// <param name="handler">Callback function to remove</param>
        public void UnregisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {
            if (PropertyChanging == null)
                return;
            Delegate[] subscribers = (Delegate[])this.PropertyChanging.GetInvocationList();
            int count = subscribers.Length;
            for (int i = 0; i < count; i++)
            {
                Delegate target = subscribers[i];
                // Same rule as the changed list: compares methods and targets, so handlers on other
                // instances that share the method are kept.
                if (target.Method == handler.Method && ReferenceEquals(target.Target, handler.Target))
                    PropertyChanging -= (PropertyChangingEventHandler)target;
            }
        }
        #endregion
        #region Overrides
        public override bool Equals(object obj)
        {
            DriverDocumentProperty prop = obj as DriverDocumentProperty;
            if (prop == null)
                return false;
            // Value goes through the getter, so it is never null; null and "" compare equal here.
            // Name and Type use static string.Equals, so nulls on either side are allowed.
            // GetHashCode is not overridden, so equal properties may still hash differently.
            if (prop.Value.Equals(this.Value))
                if (string.Equals(prop.Name, this.Name))
                    if (string.Equals(prop.Type, this.Type))
                        if (prop.IsConnection.Equals(IsConnection))
                            return prop.ConnectionEnabled.Equals(ConnectionEnabled);
            return false;
        }
        /// <summary>
        /// Copies the five data fields only. No listeners are copied, and because the new object
        /// has none, setting Value raises no events.
        /// </summary>
        public DriverDocumentProperty Clone()
        {
            DriverDocumentProperty prop = new DriverDocumentProperty();
            // Value is taken through the getter, so a null value in this instance becomes "" in
            // the clone.
            prop.Value = Value;
            prop.Name = Name;
            prop.Type = Type;
            prop.IsConnection = IsConnection;
            prop.ConnectionEnabled = ConnectionEnabled;
            return prop;
        }
        #endregion
    }
}
