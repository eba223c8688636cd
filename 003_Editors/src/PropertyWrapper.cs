/*
 * Turns an object's browsable public properties into sorted wrapper rows that a property editor
 * can bind to. CreateItemsList builds one wrapper per property, reading its category, hide and
 * order attributes. Each wrapper listens for change notifications from the owning object and from
 * the property's current value, and raises them again as a ContentValue change, except while its
 * own setter is writing. Dispose detaches those listeners and clears the references.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace Editors {

	public class PropertyWrapper : INotifyPropertyChanged, IDisposable {

		// PropertyChanged handler
		private PropertyChangedEventHandler	_propertyChangedDelegate;
		protected bool						_disposed = false;

		// Static
		public static List<object> CreateItemsList(object obj) {
			List<object> Sorted = new List<object>();

			PropertyInfo[] Props = obj.GetType().GetProperties();
			foreach(var P in Props) {
				// The lookup is filtered by BrowsableAttribute.Yes, so a property marked not
				// browsable comes back null and is skipped.
				if(TypeDescriptor.GetProperties(obj, new Attribute[] { BrowsableAttribute.Yes })[P.Name] != null) {
					var Attributes = TypeDescriptor.GetProperties(obj, new Attribute[] { BrowsableAttribute.Yes })[P.Name].Attributes;
					string CategoryName = null;
					bool AddProp = false;
					int? nOrder = null;

					foreach(Attribute Temp in Attributes) {
						if(Temp is CategoryAttribute)
							CategoryName = ((CategoryAttribute)Temp).Category;

						if(Temp is HidePropertyAttribute)
							AddProp = true;

						// A later matching order attribute overwrites an earlier one in this loop.
						if(Temp is PropertyOrderAttribute)
							nOrder = ((PropertyOrderAttribute)Temp).Order;
						else if(Temp is ConfigSuite.AttributeHelper.OrderAttribute)
							nOrder = ((ConfigSuite.AttributeHelper.OrderAttribute)Temp).Order;
					}

					// A property carrying HidePropertyAttribute sets the flag above and is left
					// out.
					if(!AddProp) {
						if(nOrder != null)
							Sorted.Add(new PropertyWrapper(obj, CategoryName, P, (int)nOrder));
						else
							Sorted.Add(new PropertyWrapper(obj, CategoryName, P));
					}
				}
			}

			// Sort by order
			var SortedEnumerable = Sorted.Cast<PropertyWrapper>().OrderBy(oProp => oProp.Order);
			// OrderBy is stable, so equal orders keep reflection order; for orders 2, none and 1
			// the result is 1, 2, then the unordered one at 999999.
			return SortedEnumerable.ToList<object>();
		}

		public static void SetChanged(object obj, PropertyChangedEventHandler handler, string name) {
			if(handler != null)
				handler(obj, new PropertyChangedEventArgs(name));
		}

		public PropertyWrapper(object obj, string category, PropertyInfo prop) {
			_target = obj;
			_category = category;
			_property = prop;

			// The default order sorts unordered properties after those with an explicit order
			// below it.
			_order = 999999;

			INotifyPropertyChanged s = _target as INotifyPropertyChanged;
			if(s != null) {
				s.PropertyChanged += OnTargetPropertyChanged;
			}

			// Only the value held now is subscribed; it is kept in _valueSource so Dispose can
			// detach from the same instance.
			s = _property.GetValue(_target) as INotifyPropertyChanged;
			if(s != null) {
				s.PropertyChanged += OnValuePropertyChanged;
				_valueSource = s;
			}
		}

		public PropertyWrapper(object obj, string category, PropertyInfo prop, int nOrder) {
			_target = obj;
			_category = category;
			_property = prop;
			_order = nOrder;

			INotifyPropertyChanged s = _target as INotifyPropertyChanged;
			if(s != null) {
				s.PropertyChanged += OnTargetPropertyChanged;
			}

			s = _property.GetValue(_target) as INotifyPropertyChanged;
			if(s != null) {
				s.PropertyChanged += OnValuePropertyChanged;
				_valueSource = s;
				return;
			}
		}

		public string Name { get => _property.Name; }
		/// <summary>
		/// A property without a category falls back to a shared string table entry.
		/// </summary>
		public string Category { get => _category == null ? ConfigSuite.Internationalization.StringTable.PropertyWrapper_Others : _category; }

		public object ContentValue {
			get => _property.GetValue(_target);
			set {
				// Writing the property can make the target raise PropertyChanged; this flag stops
				// that echo from being reported back as a ContentValue change.
				_settingValue = true;

				// The editor may hand back a value of another type, for example a string for an
				// int; an enum takes its name or number. Convert.ChangeType throws if it cannot
				// convert, and the flag above is then cleared by the finally block.
				try {
					var underlying = Nullable.GetUnderlyingType(_property.PropertyType);
					var target = underlying ?? _property.PropertyType;
					// For an int? property the target type is int, so a null value stores null and
					// "5" becomes 5.
					_property.SetValue(_target, (value == null && underlying != null) ? null
						: target.IsEnum ? (value is string text ? Enum.Parse(target, text) : Enum.ToObject(target, value))
						: Convert.ChangeType(value, target));
				} finally {
					_settingValue = false;
				}
			}
		}

		public int Order { get => _order;
			set {
				_order = value;
			}
		}

		public IList<object> Items {
			get {
				// A value that is itself a container exposes its own items; otherwise every
				// wrapper returns the same static empty list.
				var Value = _property.GetValue(_target) as IPropertyContainer;
				if(Value != null) {
					return Value.Items;
				}

				return _emptyItems;
			}
		}

		public PropertyInfo Property => _property;


		private void OnTargetPropertyChanged(object sender, PropertyChangedEventArgs e) {
			// Changes to other properties of the target are ignored.
			if(e.PropertyName == Name) {
				NotifyContentValueChanged();
			}
		}
		/// <summary>
		/// Any change inside the value object, whatever its name, counts as a change of this
		/// property.
		/// </summary>
		private void OnValuePropertyChanged(object sender, PropertyChangedEventArgs e) {
			NotifyContentValueChanged();
		}

		private void NotifyContentValueChanged() {
			if(!_settingValue) {
				if(_propertyChangedDelegate != null)
					_propertyChangedDelegate(this, new PropertyChangedEventArgs("ContentValue"));
			}
		}

		/// <summary>
		/// Handlers are added and removed without a lock: each loop retries if another thread
		/// replaced the delegate between the read and the compare-exchange.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged {
			add {
				var current = _propertyChangedDelegate;
				while(true) {
					var previous = current;
					var combined = (PropertyChangedEventHandler)System.Delegate.Combine(previous, value);
					current = System.Threading.Interlocked.CompareExchange(ref _propertyChangedDelegate, combined, previous);
					if(object.ReferenceEquals(current, previous)) {
						break;
					}
				}
			}
			remove {
				var current = _propertyChangedDelegate;
				while(true) {
					var previous = current;
					var reduced = (PropertyChangedEventHandler)System.Delegate.Remove(previous, value);
					current = System.Threading.Interlocked.CompareExchange(ref _propertyChangedDelegate, reduced, previous);
					if(object.ReferenceEquals(current, previous)) {
						break;
					}
				}
			}
		}

		public virtual void Dispose() {
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Work happens only when disposing is true; _disposed is set then, so later calls do
		/// nothing.
		/// </summary>
		protected virtual void Dispose(bool disposing) {
			if(!this._disposed) {
				if(disposing) {
					INotifyPropertyChanged s = this._target as INotifyPropertyChanged;
					if(s != null)
						s.PropertyChanged -= OnTargetPropertyChanged;
					if(this._valueSource != null)
						this._valueSource.PropertyChanged -= OnValuePropertyChanged;
					this._valueSource = null;
					this._target = null;

					this._category = null;
					this._property = null;

					this._disposed = true;
				}
			}
		}

		private object _target;
		private string _category;
		private PropertyInfo _property;
		private bool _settingValue = false;
		private INotifyPropertyChanged _valueSource;

		private static List<object> _emptyItems = new List<object>();
		private int _order;
	}
}
