using System.ComponentModel;
using System.Runtime.Serialization;

namespace OPCUAClientEditor.Objects.Properties {

	/// <summary>
	/// OPC-UA subscription properties.
	/// </summary>
	[DataContract(Name = "OPCUASubscriptionProperty", Namespace = "OPCUAClientEditor.Objects.Properties")]
	public class OPCUASubscriptionProperties : INotifyPropertyChanging, INotifyPropertyChanged {

		/// <summary>
		/// Publishing interval in ms.
		/// </summary>
		[DataMember(Name = "PublishingInterval")]
		private int _publishingInterval;

		/// <summary>
		/// Maximum number of notifications per publish.
		/// </summary>
		[DataMember(Name = "MaxNotificationPerPublish")]
		private uint _maxNotificationPerPublish;

		/// <summary>
		/// Subscription priority relative to other subscriptions.
		/// </summary>
		[DataMember(Name = "Priority")]
		private byte _priority;

		/// <summary>
		/// Sampling interval for the monitored items.
		/// </summary>
		[DataMember(Name = "SamplingInterval")]
		private int _samplingInterval;

		/// <summary>
		/// Queue size for tags on this subscription.
		/// </summary>
		[DataMember(Name = "QueueSize")]
		private uint _queueSize;

		/// <summary>
		/// Queue drop behavior.
		/// </summary>
		[DataMember(Name = "DiscardOldest")]
		private bool _discardOldest;

		/// <summary>
		/// Occurs when a property has changed.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Occurs when a property is changing.
		/// </summary>
		public event PropertyChangingEventHandler PropertyChanging;

		/// <summary>
		/// Initializes a new instance of the <see cref="OPCUASubscriptionProperties"/> class.
		/// </summary>
		public OPCUASubscriptionProperties() {
			_publishingInterval = 1000;
			_maxNotificationPerPublish = 1000;
			_priority = 0;
			_samplingInterval = 500;
			_queueSize = 1;
			_discardOldest = false;
		}

		#region Properties

		/// <summary>
		/// Gets or sets the publishing interval in ms.
		/// </summary>
		/// <value>The publishing interval.</value>
		public int PublishingInterval {
			get => _publishingInterval;
			set {
				if (_publishingInterval != value) {
					SetChanging(nameof(PublishingInterval));
					_publishingInterval = value;
					SetChanged(nameof(PublishingInterval));
				}
			}
		}

		/// <summary>
		/// Maximum number of notifications per publish.
		/// </summary>
		/// <value>The maximum number of notification per publish.</value>
		public uint MaxNotificationPerPublish {
			get => _maxNotificationPerPublish;
			set {
				if (_maxNotificationPerPublish != value) {
					SetChanging(nameof(MaxNotificationPerPublish));
					_maxNotificationPerPublish = value;
					SetChanged(nameof(MaxNotificationPerPublish));
				}
			}
		}

		/// <summary>
		/// Gets or sets the priority.
		/// </summary>
		/// <value>The priority.</value>
		public byte Priority {
			get => _priority;
			set {
				if (_priority != value) {
					SetChanging(nameof(Priority));
					_priority = value;
					SetChanged(nameof(Priority));
				}
			}
		}

		/// <summary>
		/// Gets or sets the sampling interval.
		/// </summary>
		/// <value>The sampling interval.</value>
		public int SamplingInterval {
			get => _samplingInterval;
			set {
				if (SamplingInterval != value) {
					SetChanging(nameof(SamplingInterval));
					_samplingInterval = value;
					SetChanged(nameof(SamplingInterval));
				}
			}
		}

		/// <summary>
		/// Gets or sets the size of the queue.
		/// </summary>
		/// <value>The size of the queue.</value>
		public uint QueueSize {
			get => _queueSize;
			set {
				if (_queueSize != value) {
					SetChanging(nameof(QueueSize));
					_queueSize = value;
					SetChanged(nameof(QueueSize));
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether [discard the oldest].
		/// </summary>
		public bool DiscardOldest {
			get => _discardOldest;
			set {
				if (_discardOldest != value) {
					SetChanging(nameof(DiscardOldest));
					_discardOldest = value;
					SetChanged(nameof(DiscardOldest));
				}
			}
		}

		#endregion

		/// <summary>
		/// Clone this instance.
		/// </summary>
		/// <returns>A clone of this instance.</returns>
		public OPCUASubscriptionProperties Clone() =>
			new OPCUASubscriptionProperties {
				PublishingInterval = PublishingInterval, MaxNotificationPerPublish = _maxNotificationPerPublish, Priority = _priority,
				SamplingInterval = _samplingInterval, QueueSize = _queueSize, DiscardOldest = _discardOldest
			};

		/// <summary>
		/// Sets the changed.
		/// </summary>
		/// <param name="name">The name.</param>
		public void SetChanged(string name) {
			if (PropertyChanged != null) {
				PropertyChanged(this, new PropertyChangedEventArgs(name));
			}
		}

		/// <summary>
		/// Registers the on property changed.
		/// </summary>
		/// <param name="handler">The handler.</param>
		public virtual void RegisterOnPropertyChanged(
#if !Scripting
			PropertyChangedEventHandler
#else
			dynamic
#endif
				handler) {
			if (Kernel.Logic.LogicalCompiler.ValidatingApplication) {
				return;
			}
			if (PropertyChanged != null) {  // prevent double registration
				UnregisterOnPropertyChanged(handler);
			}
			PropertyChanged += handler;
		}

		/// <summary>
		/// Unregisters the on property changed.
		/// </summary>
		/// <param name="handler">The handler.</param>
		public virtual void UnregisterOnPropertyChanged(
#if !Scripting
			PropertyChangedEventHandler
#else
			dynamic
#endif
			 handler) {
			if (PropertyChanged == null) {
				return;
			}
			var list = PropertyChanged.GetInvocationList();
			for (var i = 0; i < list.Length; i++) {
				var del = list[i];
				if (del.Method == handler.Method && ReferenceEquals(del.Target, handler.Target)) {
					PropertyChanged -= (PropertyChangedEventHandler)del;
				}
			}
		}

		/// <summary>
		/// Sets the changing.
		/// </summary>
		/// <param name="name">The name.</param>
		public void SetChanging(string name) {
			if (PropertyChanging != null) {
				PropertyChanging(this, new PropertyChangingEventArgs(name));
			}
		}
		/// <summary>
		/// Registers the on property changing.
		/// </summary>
		/// <param name="handler">The handler.</param>
		public void RegisterOnPropertyChanging(
#if !Scripting
			PropertyChangingEventHandler
#else
			dynamic
#endif
			 handler) {
			if (Kernel.Logic.LogicalCompiler.ValidatingApplication) {
				return;
			}
			if (PropertyChanging != null) {  // prevent double registration
				UnregisterOnPropertyChanging(handler);
			}
			PropertyChanging += handler;
		}
		/// <summary>
		/// Unregisters the on property changing.
		/// </summary>
		/// <param name="handler">The handler.</param>
		public void UnregisterOnPropertyChanging(
#if !Scripting
			PropertyChangingEventHandler
#else
			dynamic
#endif
			 handler) {
			if (PropertyChanging == null) {
				return;
			}
			var list = PropertyChanging.GetInvocationList();
			for (var i = 0; i < list.Length; i++) {
				var del = list[i];
				if (del.Method == handler.Method && ReferenceEquals(del.Target, handler.Target)) {
					PropertyChanging -= (PropertyChangingEventHandler)del;
				}
			}
		}
	}
}
