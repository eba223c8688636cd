using System.ComponentModel;
using System.Runtime.Serialization;
using Kernel.Logic;

namespace OPCUAClientEditor.Objects.Properties
{
    /// <summary>
    /// Class to describe the publish cycle of a subscription of the OPC UA client
    /// </summary>
    [DataContract (Name = "OPCUASubscriptionProperty", Namespace = "OPCUAClientEditor.Objects.Properties")]
    public class OPCUASubscriptionProperties : INotifyPropertyChanged, INotifyPropertyChanging
    {

        /// <summary>
        /// The current interval between publish commands
        /// </summary>
        [DataMember(Name = "PublishingInterval")]
        private int _publishingInterval = 1000;

        /// <summary>
        /// The maximum notifications per publish
        /// </summary>
        [DataMember(Name = "MaxNotificationPerPublish")]
        private uint _maxNotificationPerPublish = 1000;

        /// <summary>
        /// The priority of the subscription
        /// </summary>
        [DataMember(Name = "Priority")]
        private byte _priority = 0;

        /// <summary>
        /// The sampling interval on the OPC UA server
        /// </summary>
        [DataMember(Name = "SamplingInterval")]
        private int _samplingInterval = 500;

        /// <summary>
        /// The queue size on the OPC UA server
        /// </summary>
        [DataMember(Name = "QueueSize")]
        private uint _queueSize = 1;

        
        /// <summary>
        /// If true, then older values are discarded
        /// </summary>
        [DataMember(Name = "DiscardOldest")]
        private bool _discardOldest = false;

        /// <summary>
        /// The default constructor
        /// </summary>
        public OPCUASubscriptionProperties()
        {
            // The fields already hold these defaults, so each setter returns at the equality check
            // and raises no events. Deserialization does not run this constructor, so values come
            // only from the data members.
            PublishingInterval = 1000;
            MaxNotificationPerPublish = 1000;
            Priority = 0;
            SamplingInterval = 500;
            QueueSize = 1;
            DiscardOldest = false;
            
        }

        /// <summary>
        /// The current interval between publish commands
        /// </summary>
        public int PublishingInterval
        {
            get => _publishingInterval;

            set
            {
                // Assigning an unchanged value raises neither PropertyChanging nor
                // PropertyChanged, which keeps listeners from reacting to no-op edits.
                if (_publishingInterval == value)
                    return;

                // PropertyChanging fires while the getter still returns the old value, and
                // PropertyChanged fires after the store. Listeners rely on this order to see both
                // the old and the new state.
                SetChanging(nameof(PublishingInterval));
                _publishingInterval = value;
                SetChanged(nameof(PublishingInterval));
            }
        }

        /// <summary>
        /// The maximum notifications per publish
        /// </summary>
        public uint MaxNotificationPerPublish
        {
            get => _maxNotificationPerPublish;

            set
            {
                if (_maxNotificationPerPublish == value)
                    return;

                SetChanging(nameof(MaxNotificationPerPublish));
                _maxNotificationPerPublish = value;
                SetChanged(nameof(MaxNotificationPerPublish));
            }
        }

        /// <summary>
        /// The priority of the subscription
        /// </summary>
        public byte Priority
        {
            get => _priority;

            set
            {
                if (_priority == value)
                    return;

                SetChanging(nameof(Priority));
                _priority = value;
                SetChanged(nameof(Priority));
            }
        }

        /// <summary>
        /// The sampling interval on the OPC UA server
        /// </summary>
        public int SamplingInterval
        {
            get => _samplingInterval;

            set
            {
                // This compares through the getter rather than the field. The getter returns the
                // field, so the result is the same.
                if (SamplingInterval == value)
                    return;

                SetChanging(nameof(SamplingInterval));
                _samplingInterval = value;
                SetChanged(nameof(SamplingInterval));
            }
        }

        /// <summary>
        /// How many messages the queue can hold on the server
        /// </summary>
        public uint QueueSize
        {
            get => _queueSize;
            set
            {
                if (_queueSize == value)
                    return;

                SetChanging(nameof(QueueSize));
                _queueSize = value;
                SetChanged(nameof(QueueSize));
            }
        }

        
        /// <summary>
        /// If true, then older values are discarded
        /// </summary>
        public bool DiscardOldest
        {
            get => _discardOldest;
            set
            {
                if (_discardOldest == value)
                    return;

                SetChanging(nameof(DiscardOldest));
                _discardOldest = value;
                SetChanged(nameof(DiscardOldest));
            }
        }

        /// <summary>
        /// A copy of the object
        /// </summary>
        /// <returns></returns>
        public OPCUASubscriptionProperties Clone()
        {
            // The copy is built through the property setters on a freshly constructed object.
            // Setters whose value matches a default return early. The new object starts with no
            // handlers, so the copy raises no events and shares no listeners with the source.
            return new OPCUASubscriptionProperties()
            {
                PublishingInterval = this.PublishingInterval,
                MaxNotificationPerPublish = this.MaxNotificationPerPublish,
                Priority = this.Priority,
                SamplingInterval = this.SamplingInterval,
                QueueSize = this.QueueSize,
                DiscardOldest = this.DiscardOldest
            };
        }
        #region PropertyTrackers & Monitoring

        /// <summary>
        /// The event for changed properties
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Trigger that this property was changed
        /// </summary>
        /// <param name="name">The name of the property</param>
        public void SetChanged(string name)
        {
            // A null-conditional invoke means that raising the event with no handlers attached
            // does nothing.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        /// <summary>
        /// Call this to register to the PropertyChanged property
        /// </summary>
        /// <param name="handler">The event handler</param>
        public virtual void RegisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            // While LogicalCompiler.ValidatingApplication is set, no handler is attached, so
            // nothing is notified during validation.
            if (!LogicalCompiler.ValidatingApplication)
            {
                if (PropertyChanged != null)
                {
                    // Removing every handler with the same method and target before adding it
                    // keeps one handler from being registered twice. Registering the same
                    // handler three times still leaves a single call per change.
                    UnregisterOnPropertyChanged(handler);
                    PropertyChanged += handler;
                }
                else
                {
                    // With no handlers present, the event field can be assigned directly. This has
                    // the same effect as +=, because this class declares the event.
                    PropertyChanged = handler;
                }
            }
        }
        
        /// <summary>
        /// Unregister an event on the property changed tracker
        /// </summary>
        /// <param name="handler">The event handler</param>
        public virtual void UnregisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            // With no handlers attached, unregistering does nothing. A handler that was never
            // registered is ignored.
            if (PropertyChanged != null)
            {
                var invocations = PropertyChanged.GetInvocationList();
                for (var i = 0; i < invocations.Length; i++)
                {
                    var invocation = invocations[i];

                    // Handlers are matched by their method and their target, so handlers that
                    // use the same method on other objects stay registered.
                    if (invocation.Method == handler.Method && ReferenceEquals(invocation.Target, handler.Target))
                        PropertyChanged -= (PropertyChangedEventHandler)invocation;
                }
            }
        }
        /// <summary>
        /// The event for auto updating properties about to change
        /// </summary>
        public event PropertyChangingEventHandler PropertyChanging;

        /// <summary>
        /// Trigger that this property is about to change
        /// </summary>
        /// <param name="name">The name of the property</param>
        public void SetChanging(string name)
        {
            PropertyChanging?.Invoke(this, new PropertyChangingEventArgs(name));
        }

        /// <summary>
        /// Register on the property changing property
        /// </summary>
        /// <param name="handler"></param>
        public void RegisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {
            if (!LogicalCompiler.ValidatingApplication)
            {
                if (PropertyChanging != null)
                {
                    // The invocation list is a snapshot taken before the loop. Removing entries
                    // with -= builds a new delegate, so the loop is not disturbed.
                    var invocations = PropertyChanging.GetInvocationList();
                    for (var i = 0; i < invocations.Length; i++)
                    {
                        var invocation = invocations[i];

                        if (invocation.Method == handler.Method && ReferenceEquals(invocation.Target, handler.Target))
                            PropertyChanging -= (PropertyChangingEventHandler)invocation;
                    }
                    PropertyChanging += handler;
                }
                else
                {
                    PropertyChanging = handler;
                }
            }
        }

        /// <summary>
        /// Unregister on the property changing property
        /// </summary>
        /// <param name="handler"></param>
        public void UnregisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {
            if (PropertyChanging != null)
            {
                var invocations = PropertyChanging.GetInvocationList();
                for (var i = 0; i < invocations.Length; i++)
                {
                    var invocation = invocations[i];

                    if (invocation.Method == handler.Method && ReferenceEquals(invocation.Target, handler.Target))
                        PropertyChanging -= (PropertyChangingEventHandler)invocation;
                }
            }
        }
        #endregion
    }
}
