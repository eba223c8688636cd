/*
 * Holds one cache setting built from four child property objects: an on/off flag, a two-entry mode
 * combo, an instance count and a pre-cached list. It keeps the children's enabled state consistent
 * with each other. The constructor creates the children. SetNotificationChanges(true) must then be
 * called to hook their change events. After that, OnChildPropertyChanged recomputes which children
 * are editable and raises this object's own change notification. Clone, CompareTo and SetValue
 * work child by child, and Dispose unhooks and releases each child.
 */
using ConfigSuite.AttributeHelper;
using Kernel.Helpers;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using ConfigSuite.Internationalization;
using Editors;
using Editors.PropertyObjects;
using Kernel.Messages;

namespace Graphics.Objects.Properties
{
	[DataContract(Name = "GPropCache", Namespace = "Graphics.Objects.Properties")]
	public class GPropCache : AbstractPropertyContainer, INotifyPropertyChanged, INotifyPropertyChanging, ICloneable, IComparable, IGraphicProperty, ICommonProperty
	{
		/// <summary>
		/// Set only by the int constructor. 0 leaves Instances visible; any other value collapses
		/// Instances, and 1 also shows PreCachedList.
		/// </summary>
		[DataMember(Name = "CacheType")]
		private int cacheType;

		[DataMember(Name = "IsEnable")]
		private GPropBool isEnable;

		[DataMember(Name = "Options")]
		private GPropCombo options;

		[DataMember(Name = "Instances")]
		private PropEditInt instances;

		[DataMember(Name = "PreCachedList")]
		private GPropCachePreCachedList preCachedList;

		/// <summary>
		/// Not serialized; the parameterless constructor starts it as true.
		/// </summary>
		private bool isCommonPropertyEqual;
		/// <summary>
		/// Keeps Dispose from releasing the children a second time.
		/// </summary>
		private bool disposed;

		[AttributeDisplayName("DisplayName_IsEnabled")]
		[AttributeDescription("Description_Cache_IsEnabled")]
		[AttributeTooltip("PropertyGrid_Info_Cache_IsEnabled")]
		[Order(1)]
		public GPropBool IsEnable
		{
			get
			{
				return isEnable;
			}
			// Assigning a value that compares equal under == returns early, so no change
			// notification is raised.
			set
			{
				if (isEnable == value)
				{
					return;
				}
				isEnable = value;
				SetChanged("IsEnable");
			}
		}

		[AttributeDisplayName("DisplayName_Options")]
		[AttributeDescription("Description_Cache_Options")]
		[AttributeTooltip("PropertyGrid_Info_Cache_Options")]
		[Order(2)]
		public GPropCombo Options
		{
			get
			{
				return options;
			}
			set
			{
				if (options == value)
				{
					return;
				}
				options = value;
				SetChanged("Options");
			}
		}

		[AttributeDescription("Description_Cache_Instances")]
		[AttributeDisplayName("DisplayName_Instances")]
		[AttributeTooltip("PropertyGrid_Info_Cache_Instances")]
		[Order(3)]
		public PropEditInt Instances
		{
			get
			{
				return instances;
			}
			set
			{
				if (instances == value)
				{
					return;
				}
				instances = value;
				SetChanged("Instances");
			}
		}

		[AttributeDisplayName("DisplayName_PreCachedList")]
		[AttributeDescription("Description_Cache_PreCachedList")]
		[AttributeTooltip("PropertyGrid_Info_Cache_PreCachedGraphics")]
		[Order(4)]
		public GPropCachePreCachedList PreCachedList
		{
			get
			{
				return preCachedList;
			}
			set
			{
				if (preCachedList == value)
				{
					return;
				}
				preCachedList = value;
				SetChanged("PreCachedList");
			}
		}

		[Browsable(false)]
		public bool IsCommonPropertyEqual
		{
			get
			{
				return isCommonPropertyEqual;
			}
			set
			{
				if (isCommonPropertyEqual != value)
				{
					isCommonPropertyEqual = value;
					SetChanged("IsCommonPropertyEqual");
				}
			}
		}

		[Browsable(false)]
		public bool HasError => false;

		/// <summary>
		/// Every child starts disabled: flag false, combo off, one instance, list off. Only
		/// OnChildPropertyChanged turns them back on.
		/// </summary>
		public GPropCache()
		{
			isEnable = new GPropBool
			{
				Value = false
			};
			// The order of the entries matters: index 1 is the pre-cached entry that
			// OnChildPropertyChanged tests with SelectedIndex == 1.
			options = new GPropCombo
			{
				Options = new List<string>
				{
					StringTable.CacheWindows_OnDemand,
					StringTable.CacheWindows_PreCached
				},
				PropComboEnabled = false
			};
			instances = new PropEditInt
			{
				Value = 1,
				IsEnable = false
			};
			preCachedList = new GPropCachePreCachedList
			{
				IsEnabled = false
			};
			isCommonPropertyEqual = true;
		}

		/// <summary>
		/// For example, type 0 changes nothing, type 1 collapses Instances and shows the list, and
		/// type 2 collapses Instances while leaving the list's visibility at its default.
		/// </summary>
		public GPropCache(int type)
			: this()
		{
			cacheType = type;
			if (cacheType != 0)
			{
				instances.Visibility = System.Windows.Visibility.Collapsed;
				if (cacheType == 1)
				{
					preCachedList.Visibility = System.Windows.Visibility.Visible;
				}
			}
		}

		public object Clone()
		{
			// Builds through the parameterless constructor and then swaps in cloned children
			// through the setters. The copy has no child event subscriptions until
			// SetNotificationChanges(true) is called on it.
			return new GPropCache
			{
				IsEnable = (isEnable.Clone() as GPropBool),
				Options = (options.Clone() as GPropCombo),
				Instances = (instances.Clone() as PropEditInt),
				PreCachedList = (preCachedList.Clone() as GPropCachePreCachedList)
			};
		}

		/// <summary>
		/// Tests equality only, not order. It returns 0 when all four children compare equal, and 1
		/// for any difference, for null, or for another type.
		/// </summary>
		public int CompareTo(object obj)
		{
			GPropCache gPropCache = obj as GPropCache;
			if (gPropCache == null)
			{
				return 1;
			}
			if (gPropCache.IsEnable.CompareTo(IsEnable) != 0)
			{
				return 1;
			}
			if (gPropCache.Options.CompareTo(Options) != 0)
			{
				return 1;
			}
			if (gPropCache.Instances.CompareTo(Instances) != 0)
			{
				return 1;
			}
			if (gPropCache.PreCachedList.CompareTo(PreCachedList) != 0)
			{
				return 1;
			}
			return 0;
		}

		/// <summary>
		/// Input that is not a GPropCache is ignored. A null or empty name copies all four children
		/// and raises four notifications, a known child name copies just that child, and any other
		/// name does nothing.
		/// </summary>
		public void SetValue(object newValue, string propertyName)
		{
			GPropCache gPropCache = newValue as GPropCache;
			if (gPropCache == null)
			{
				return;
			}
			switch (propertyName)
			{
			case "":
			case null:
				IsEnable.SetValue(gPropCache.IsEnable, propertyName);
				Options.SetValue(gPropCache.Options, propertyName);
				Instances.SetValue(gPropCache.Instances, propertyName);
				PreCachedList.SetValue(gPropCache.PreCachedList, propertyName);
				SetChanged("IsEnable");
				SetChanged("Options");
				SetChanged("Instances");
				SetChanged("PreCachedList");
				break;
			case "IsEnable":
				IsEnable.SetValue(gPropCache.IsEnable, propertyName);
				SetChanged("IsEnable");
				break;
			case "Options":
				Options.SetValue(gPropCache.Options, propertyName);
				SetChanged("Options");
				break;
			case "Instances":
				Instances.SetValue(gPropCache.Instances, propertyName);
				SetChanged("Instances");
				break;
			case "PreCachedList":
				PreCachedList.SetValue(gPropCache.PreCachedList, propertyName);
				SetChanged("PreCachedList");
				break;
			}
		}

		public virtual void CloneValidationEvents(object oTargetObject)
		{
		}

		/// <summary>
		/// Always succeeds and never adds to errors.
		/// </summary>
		public virtual bool Validate(string text, ref List<MessageData> errors, string propertyName = "", string objectName = "", string fileName = "", string filePath = "")
		{
			return true;
		}

		/// <summary>
		/// Hooks or unhooks both the changing and changed events on each child. The list is also
		/// told to do the same for its own children, so the nested subscriptions follow this call.
		/// </summary>
		public void SetNotificationChanges(bool subscribed)
		{
			if (subscribed)
			{
				isEnable.RegisterOnPropertyChanging(OnChildPropertyChanging);
				isEnable.RegisterOnPropertyChanged(OnChildPropertyChanged);
				options.RegisterOnPropertyChanging(OnChildPropertyChanging);
				options.RegisterOnPropertyChanged(OnChildPropertyChanged);
				instances.RegisterOnPropertyChanging(OnChildPropertyChanging);
				instances.RegisterOnPropertyChanged(OnChildPropertyChanged);
				preCachedList.RegisterOnPropertyChanging(OnChildPropertyChanging);
				preCachedList.RegisterOnPropertyChanged(OnChildPropertyChanged);
				preCachedList.SetNotificationChanges(subscribed: true);
			}
			else
			{
				isEnable.UnregisterOnPropertyChanging(OnChildPropertyChanging);
				isEnable.UnregisterOnPropertyChanged(OnChildPropertyChanged);
				options.UnregisterOnPropertyChanging(OnChildPropertyChanging);
				options.UnregisterOnPropertyChanged(OnChildPropertyChanged);
				instances.UnregisterOnPropertyChanging(OnChildPropertyChanging);
				instances.UnregisterOnPropertyChanged(OnChildPropertyChanged);
				preCachedList.UnregisterOnPropertyChanging(OnChildPropertyChanging);
				preCachedList.UnregisterOnPropertyChanged(OnChildPropertyChanged);
				preCachedList.SetNotificationChanges(subscribed: false);
			}
		}

		/// <summary>
		/// Maps the sending child to this object's property name for the changing notification; a
		/// sender that is not one of the four children raises nothing.
		/// </summary>
		private void OnChildPropertyChanging(object sender, PropertyChangingEventArgs e)
		{
			if (sender == isEnable)
			{
				SetChanging("IsEnable");
			}
			else if (sender == preCachedList)
			{
				SetChanging("PreCachedList");
			}
			else if (sender == options)
			{
				SetChanging("Options");
			}
			else if (sender == instances)
			{
				SetChanging("Instances");
			}
		}

		private void OnChildPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Only value-like changes propagate. Any other property name from a child, such as an
			// enabled flag being toggled, returns here without a recompute.
			switch (e.PropertyName)
			{
			case "Value":
			case "SelectedIndex":
			case "PreCachedSelecteds":
				break;
			default:
				return;
			}
			if (sender == isEnable)
			{
				// Example: flag on with SelectedIndex 1 enables the combo, Instances and the list.
				// Flag on with index 0 enables only the combo. Flag off disables all three.
				Options.PropComboEnabled = IsEnable.Value;
				Instances.IsEnable = (IsEnable.Value && Options.SelectedIndex == 1);
				PreCachedList.IsEnabled = Instances.IsEnable;
				SetChanged("IsEnable");
			}
			else if (sender == options)
			{
				// A change of mode alone leaves the combo's enabled state as it is and re-derives
				// Instances and the list from the flag and the new index.
				Instances.IsEnable = (IsEnable.Value && Options.SelectedIndex == 1);
				PreCachedList.IsEnabled = Instances.IsEnable;
				SetChanged("Options");
			}
			else if (sender == instances)
			{
				SetChanged("Instances");
			}
			else if (sender == preCachedList)
			{
				// Raises PreCachedSelecteds, the same name the filter above accepts from the list,
				// instead of PreCachedList.
				SetChanged("PreCachedSelecteds");
			}
		}

		/// <summary>
		/// Shows the localized disabled text when the flag is off, otherwise the display text of
		/// the selected mode.
		/// </summary>
		public override string ToString()
		{
			if (!isEnable.Value)
			{
				return StringTable.Disabled;
			}
			return options.SelectedValue;
		}

		/// <summary>
		/// Each child is unhooked before it is disposed and then set to null, so the null checks
		/// skip it on any later pass. The base class is disposed even when disposing is false, and
		/// the flag is set only after that.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (!disposed)
			{
				if (disposing)
				{
					if (isEnable != null)
					{
						isEnable.UnregisterOnPropertyChanging(OnChildPropertyChanging);
						isEnable.UnregisterOnPropertyChanged(OnChildPropertyChanged);
						isEnable.Dispose();
						isEnable = null;
					}
					if (options != null)
					{
						options.UnregisterOnPropertyChanging(OnChildPropertyChanging);
						options.UnregisterOnPropertyChanged(OnChildPropertyChanged);
						options.Dispose();
						options = null;
					}
					if (instances != null)
					{
						instances.UnregisterOnPropertyChanging(OnChildPropertyChanging);
						instances.UnregisterOnPropertyChanged(OnChildPropertyChanged);
						instances.Dispose();
						instances = null;
					}
					if (preCachedList != null)
					{
						preCachedList.UnregisterOnPropertyChanging(OnChildPropertyChanging);
						preCachedList.UnregisterOnPropertyChanged(OnChildPropertyChanged);
						preCachedList.SetNotificationChanges(subscribed: false);
						preCachedList.Dispose();
						preCachedList = null;
					}
				}
				base.Dispose(disposing);
				disposed = true;
			}
		}
	}
}
