using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace DriverEditor.Objects.Properties
{
    ///<summary>
    ///<c>Inheritance:</c> <see cref="INotifyPropertyChanged"/>, <see cref="INotifyPropertyChanging"/><br></br>
    ///STR~<c>PURPOSE:</c> Datacontract describing driver document pin.<br></br>
    ///</summary>
    // Attributes

    [DataContract(Name = "DriverDocumentProperty", Namespace = "DriverEditor.Objects.Properties")]
    ///<remarks> Defines all properties that should be used in driver documents.</remarks>
    public class DriverDocumentProperty : INotifyPropertyChanged, INotifyPropertyChanging
    {
        #region Properties

        ///<summary>
        ///<c>Summary:</c><br></br>
        ///STR~<c>PURPOSE:</c> Describes driver document pin value.
        ///</summary>
        // Attributes
        //Fields
        [DataMember(Name = "Value")] private string _value;

        ///<value> The default value is: "" </value>
        ///<remarks> This property is used to set or get driver document pin value.</remarks>
        public string Value
        {
            // A null field reads as "", so Equals can call Value.Equals without a null check on
            // Value.
            get => _value ?? "";
            set
            {
                // PropertyChanging is raised before the comparison, so listeners see it on every
                // assignment, including one that keeps the same value. PropertyChanged below is
                // raised only when the stored field actually differs.
                SetChanging(nameof(Value));
                // This compares the raw field, not the getter. With _value null, assigning ""
                // counts as a change and raises PropertyChanged, even though Value read "" both
                // before and after.
                if (_value != value)
                {
                    _value = value;
                    SetChanged(nameof(Value));
                }
            }
        }

        ///<summary>
        ///<c>Summary:</c><br></br>
        ///STR~<c>PURPOSE:</c> Describes driver document property name.
        ///</summary>
        // Attributes
        //Fields
        [DataMember(Name = "Name")] private string _name;

        ///<value> Name of document property. </value>
        ///<remarks> This property is used to set or get driver document property name.</remarks>
        public string Name
        {
            get => _name;
            // Name assignment raises no notifications, so listeners are not told of renames.
            set => _name = value;
        }

        ///<summary>
        ///<c>Summary:</c><br></br>
        ///STR~<c>PURPOSE:</c> Describes driver document property type.
        ///</summary>
        // Attributes
        //Fields
        [DataMember(Name = "Type")] private string _type;

        ///<value> Type of document property. </value>
        ///<remarks> This property is used to set or get driver document property type.</remarks>
        public string Type
        {
            get => _type;
            // Type assignment raises no notifications.
            set => _type = value;
        }

        ///<summary>
        ///<c>Summary:</c><br></br>
        ///STR~<c>PURPOSE:</c> Describes driver document property isConnection.
        ///</summary>
        // Attributes
        //Fields
        [DataMember(Name = "isConnection")] private bool _isConnection;

        ///<value> isConnection of document property. </value>
        ///<remarks> This property is used to set or get driver document property isConnection.</remarks>
        public bool IsConnection
        {
            get => _isConnection;
            // The flag is stored without notifications; serialization uses the member name
            // "isConnection".
            set => _isConnection = value;
        }

        ///<summary>
        ///<c>Summary:</c><br></br>
        ///STR~<c>PURPOSE:</c> Describes driver document property connectionEnabled.
        ///</summary>
        // Attributes
        //Fields
        [DataMember(Name = "connectionEnabled")] private bool _connectionEnabled;

        ///<value> connectionEnabled of document property. </value>
        ///<remarks> This property is used to set or get driver document property connectionEnabled.</remarks>
        public bool ConnectionEnabled
        {
            get => _connectionEnabled;
            // The flag is stored without notifications; serialization uses the member name
            // "connectionEnabled".
            set => _connectionEnabled = value;
        }
        #endregion
        #region INotifyPropertyChanged
        /// <summary>
        /// This field is not a data member, so it is not serialized, and a deserialized instance
        /// starts with no subscribers.
        /// </summary>
        private PropertyChangedEventHandler _propertyChanged;

        ///<summary>
        ///<c>Inheritance:</c> <see cref="INotifyPropertyChanged"/> <br></br>
        ///STR~<c>PURPOSE:</c> Event raised when driver document is changed<br></br>
        ///</summary>
        ///<remarks> Standard event that will be raised when driver document is changed. </remarks>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                PropertyChangedEventHandler oldHandler;
                PropertyChangedEventHandler newHandler;
                do
                {
                    oldHandler = _propertyChanged;
                    newHandler = (PropertyChangedEventHandler)Delegate.Combine(oldHandler, value);
                }
                while (oldHandler != System.Threading.Interlocked.CompareExchange(ref _propertyChanged, newHandler, oldHandler));
            }
            remove
            {
                PropertyChangedEventHandler oldHandler;
                PropertyChangedEventHandler newHandler;
                do
                {
                    oldHandler = _propertyChanged;
                    newHandler = (PropertyChangedEventHandler)Delegate.Remove(oldHandler, value);
                }
                while (oldHandler != System.Threading.Interlocked.CompareExchange(ref _propertyChanged, newHandler, oldHandler));
            }
        }

        ///<summary>
        ///<c>Summary:</c><br></br>
        ///STR~<c>PURPOSE:</c> Set name of property that has been changed<br></br>
        ///</summary>
        ///<remarks> This method sets property change flag in invoked argument. </remarks>
        ///<param name="name"> Name of property that has been changed. </param>
        ///<seealso cref="SetChanging"/>
        public void SetChanged(string name)
        {
            // The handler is raised only when at least one subscriber exists, so an unobserved
            // instance allocates no event args.
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

        ///<summary>
        ///<c>Summary:</c><br></br>
        ///STR~<c>PURPOSE:</c> Register event handler for property changed<br></br>
        ///</summary>
        ///<remarks> Register handler. When in validation mode register handler only if not exist. </remarks>
        ///<param name="handler"> Event handler reference. </param>
        ///<seealso cref="UnregisterOnPropertyChanged"/>
        public virtual void RegisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            // In validation mode, the handler with the same method and target is removed first.
            // The check below then finds no match, and the new delegate takes the old one's place.
            if (Kernel.Logic.LogicalCompiler.ValidatingApplication)
            {
                UnregisterOnPropertyChanged(handler);
            }
            // With no subscribers, the handler is added directly. A null handler is ignored by
            // Delegate.Combine here, but with subscribers present, handler.Method throws
            // NullReferenceException.
            if (_propertyChanged != null)
            {
                foreach (Delegate d in _propertyChanged.GetInvocationList())
                {
                    // Duplicates are detected by method and target. The same handler method bound
                    // to a different object is added as a listener of its own.
                    if (d.Method == handler.Method && ReferenceEquals(d.Target, handler.Target))
                    {
                        return;
                    }
                }
                PropertyChanged += handler;
            }
            else
            {
                PropertyChanged += handler;
            }
        }

        ///<summary>
        ///<c>Summary:</c><br></br>
        ///STR~<c>PURPOSE:</c> Unregister event handler for property changed<br></br>
        ///</summary>
        ///<remarks> Unregister handler. When not registered the method will do nothing. </remarks>
        ///<param name="handler"> Event handler reference. </param>
        ///<seealso cref="RegisterOnPropertyChanged"/>
        public virtual void UnregisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            if (_propertyChanged != null)
            {
                Delegate[] ds = _propertyChanged.GetInvocationList();
                // The loop walks a snapshot of the invocation list, so removing entries during the
                // loop does not disturb it. Every entry whose method and target match is removed;
                // handlers on other objects stay.
                for (int i = 0; i < ds.Length; i++)
                {
                    Delegate d = ds[i];
                    if (d.Method == handler.Method && ReferenceEquals(d.Target, handler.Target))
                    {
                        PropertyChanged -= (PropertyChangedEventHandler)d;
                    }
                }
            }
        }
        #endregion
        #region INotifyPropertyChanging
        /// <summary>
        /// This field is not a data member either; changing subscribers do not survive
        /// serialization.
        /// </summary>
        private PropertyChangingEventHandler _propertyChanging;

        ///<summary>
        ///<c>Inheritance:</c> <see cref="INotifyPropertyChanging"/> <br></br>
        ///STR~<c>PURPOSE:</c> Event raised when driver document is changing<br></br>
        ///</summary>
        ///<remarks> Standard event that will be raised when driver document is changing. </remarks>
        public event PropertyChangingEventHandler PropertyChanging
        {
            add
            {
                PropertyChangingEventHandler oldHandler;
                PropertyChangingEventHandler newHandler;
                do
                {
                    oldHandler = _propertyChanging;
                    newHandler = (PropertyChangingEventHandler)Delegate.Combine(oldHandler, value);
                }
                while (oldHandler != System.Threading.Interlocked.CompareExchange(ref _propertyChanging, newHandler, oldHandler));
            }
            remove
            {
                PropertyChangingEventHandler oldHandler;
                PropertyChangingEventHandler newHandler;
                do
                {
                    oldHandler = _propertyChanging;
                    newHandler = (PropertyChangingEventHandler)Delegate.Remove(oldHandler, value);
                }
                while (oldHandler != System.Threading.Interlocked.CompareExchange(ref _propertyChanging, newHandler, oldHandler));
            }
        }

        ///<summary>
        ///<c>Summary:</c><br></br>
        ///STR~<c>PURPOSE:</c> Set name of property that is changing<br></br>
        ///</summary>
        ///<remarks> This method sets "is changing" flag in invoked argument. </remarks>
        ///<param name="name"> Name of property that is changing. </param>
        ///<seealso cref="SetChanged"/>
        public void SetChanging(string name)
        {
            // The changing notification carries only the name. Listeners reading Value at this
            // point still see the old value.
            if (_propertyChanging != null)
            {
                _propertyChanging(this, new PropertyChangingEventArgs(name));
            }
        }

        ///<summary>
        ///<c>Summary:</c><br></br>
        ///STR~<c>PURPOSE:</c> Register event handler for property changing<br></br>
        ///</summary>
        ///<remarks> Register handler. When in validation mode register handler only if not exist. </remarks>
        ///<param name="handler"> Event handler reference.</param>
        ///<seealso cref="UnregisterOnPropertyChanging"/>
        public void RegisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {
            // Same scheme as RegisterOnPropertyChanged. In validation mode, an existing registration
            // of this method and target is replaced by the new delegate.
            if (Kernel.Logic.LogicalCompiler.ValidatingApplication)
            {
                UnregisterOnPropertyChanging(handler);
            }
            if (_propertyChanging != null)
            {
                foreach (Delegate d in _propertyChanging.GetInvocationList())
                {
                    // As above, the match is on method and target. A handler bound to another
                    // target with the same method is added too.
                    if (d.Method == handler.Method && ReferenceEquals(d.Target, handler.Target))
                    {
                        return;
                    }
                }
                PropertyChanging += handler;
            }
            else
            {
                PropertyChanging += handler;
            }
        }

        ///<summary>
        ///<c>Summary:</c><br></br>
        ///STR~<c>PURPOSE:</c> Unregister event handler for property changing<br></br>
        ///</summary>
        ///<remarks> Unregister handler. When not registered the method will do nothing. </remarks>
        ///<param name="handler"> Event handler reference. </param>
        ///<seealso cref="RegisterOnPropertyChanging"/>
        public void UnregisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {
            if (_propertyChanging != null)
            {
                // The snapshot array lets matches be removed inside the loop, and all entries with
                // this method and target are removed.
                Delegate[] ds = _propertyChanging.GetInvocationList();
                for (int i = 0; i < ds.Length; i++)
                {
                    Delegate d = ds[i];
                    if (d.Method == handler.Method && ReferenceEquals(d.Target, handler.Target))
                    {
                        PropertyChanging -= (PropertyChangingEventHandler)d;
                    }
                }
            }
        }
        #endregion
        #region Methods

        ///<summary>
        ///<c>Action:</c><br></br><br></br>
        ///STR~<c>PURPOSE:</c> Compares driver document properties<br></br>
        ///</summary>
        ///<remarks> This method allows to compare driver document properties. Accepts object type argument. </remarks>
        ///<param name="obj"> DDP object that will be compared with this DDP object.</param>
        ///<returns> True if equal, false otherwise. </returns>
        public override bool Equals(object obj)
        {
            // Any object that is not a DriverDocumentProperty, including null, compares unequal.
            var ddp = obj as DriverDocumentProperty;
            if (ddp is null)
                return false;
            #region UI Members
            // Type and Name are compared through string.Equals, which is ordinal and
            // case-sensitive. Value goes through its getter, so a null value and "" compare equal.
            if (!string.Equals(ddp.Type, Type))
                return false;
            // ConnectionEnabled and IsConnection must match exactly; the order of checks only
            // affects which field fails first.
            if (!ddp.Value.Equals(Value))
                return false;
            if (!ddp.ConnectionEnabled.Equals(ConnectionEnabled))
                return false;
            #endregion
            #region Set Members
            if (!ddp.IsConnection.Equals(IsConnection))
                return false;
            #endregion
            // Name is checked last, so all other fields must already match before it is compared.
            return string.Equals(ddp.Name, Name);
        }

        ///<summary>
        ///<c>Function:</c><br></br><br></br>
        ///STR~<c>PURPOSE:</c> Clones driver document properties<br></br>
        ///</summary>
        ///<remarks> Returns newly created instance of driver document property. </remarks>
        ///<returns> New DDP object. </returns>
        public DriverDocumentProperty Clone()
        {
            // The clone starts with no subscribers, so the Value assignment raises no events. A
            // null value is copied as "", because the getter is read.
            return new DriverDocumentProperty
            {
                Value = Value,
                Name = Name,
                Type = Type,
                IsConnection = IsConnection,
                ConnectionEnabled = ConnectionEnabled
            };
        }

        ///<summary>
        ///<c>Action:</c><br></br><br></br>
        ///STR~<c>PURPOSE:</c> Copies driver document properties<br></br>
        ///</summary>
        ///<remarks> Method for copying driver document properties. </remarks>
        ///<param name="ddp"> Driver document property object. </param>
        public void Copy(DriverDocumentProperty ddp)
        {
            // A null source leaves this instance and its listeners untouched.
            if (ddp is null)
            {
                return;
            }
            // Only Value goes through change notification: changing always fires, and changed
            // fires only when the value differs. Name, Type and both flags are overwritten without
            // raising anything.
            Value = ddp.Value;
            Name = ddp.Name;
            Type = ddp.Type;
            IsConnection = ddp.IsConnection;
            ConnectionEnabled = ddp.ConnectionEnabled;
        }
        #endregion
    }
}
