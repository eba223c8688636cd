/*
 * Pushes the result of comparing a multi-selection into the shared property objects shown for it.
 * Top-level entries in EqualsProp and sub-property entries in EqualsSubProp marked equal receive
 * the common value. Any other entry is marked unequal and reset to a copy or a fresh default
 * instance. Between the two passes, originalValues is rebuilt so the sub-property pass reads the
 * objects OwnerContainer currently holds.
 */
using Editors;
using Kernel.Helpers;
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Windows.Controls.PropertyGrid.Attributes;

namespace Graphics.Objects
{
	public partial class GViewSelectedItems : IPropertyContainer, INotifyPropertyChanged, INotifyPropertyChanging, IHelpIndex, IDisposable, ICommonObject
	{
		public void UpdateCommomObject()
		{
			allEqual = true;

			foreach (var item in EqualsProp)
			{
				// Only an explicit true copies the common value; a null or false entry falls
				// through to the reset branch below.
				if (item.Value.HasValue && item.Value.Value)
				{
					if (!changedValues.ContainsKey(item.Key))
						continue;

					// The common value is read from the first entry only, calling GetValue on the
					// pair's value with its key.
					var an = SubPropertyDescriptors[item.Key].ElementAt(0);

					var cpro = an.Value.GetValue(an.Key) as ICommonProperty;

					if (cpro == null)
						continue;

					cpro.IsCommonPropertyEqual = true;

					var dt = OwnerContainer.GetType().GetProperty(item.Key);

					if (dt == null)
						continue;

					// Expandable properties are skipped here because their sub-properties are
					// handled by the EqualsSubProp pass.
					var dt1 = Attribute.GetCustomAttributes(dt, typeof(ExpandableObjectAttribute), true);

					if (dt1.Length > 0)
						continue;

					((ICommonProperty)dt.GetValue(OwnerContainer, null)).SetValue(cpro, null);

					var info = (ICommonProperty)changedValues[item.Key];

					// Handlers are detached while the value is overwritten, so the copy raises no
					// callbacks into this object, and are attached again afterwards.
					info.UnregisterOnPropertyChanged(OnChildPropertyChanged);
					info.UnregisterOnPropertyChanging(OnCommonPropertyChanging);
					info.SetValue(cpro, "");
					info.RegisterOnPropertyChanging(OnCommonPropertyChanging);
					info.RegisterOnPropertyChanged(OnChildPropertyChanged);
					continue;
				}

				if (!changedValues.ContainsKey(item.Key))
					continue;

				var propertyInfo = OwnerContainer.GetType().GetProperty(item.Key);

				if (propertyInfo == null)
					continue;

				var v1 = changedValues[item.Key] as ICommonProperty;

				if (v1 == null)
					continue;

				v1.IsCommonPropertyEqual = false;

				var attrs = Attribute.GetCustomAttributes(propertyInfo, typeof(ExpandableObjectAttribute), true);

				if (attrs.Length > 0)
					continue;

				v1.UnregisterOnPropertyChanged(OnChildPropertyChanged);
				v1.UnregisterOnPropertyChanging(OnCommonPropertyChanging);

				// A cloneable value is replaced by a copy of itself; otherwise a new instance
				// built by the parameterless constructor replaces it.
				if (v1 is ICloneable)
					v1.SetValue(((ICloneable)v1).Clone(), "");
				else
				{
					v1.SetValue(Activator.CreateInstance(v1.GetType()), "");
				}

				v1.RegisterOnPropertyChanging(OnCommonPropertyChanging);
				v1.RegisterOnPropertyChanged(OnChildPropertyChanged);
			}

			// Cleared and refilled on each call so stale sub-property objects are not reused.
			originalValues.Clear();

			var proinfos = TypeDescriptor.GetProperties(OwnerContainer.GetType(), new Attribute[] { BrowsableAttribute.Yes });

			foreach (PropertyDescriptor propertyInfo in proinfos)
			{
				var attrs = propertyInfo.Attributes.OfType<ExpandableObjectAttribute>().ToList();

				if (attrs.Count > 0)
				{
					var v1 = propertyInfo.GetValue(OwnerContainer);
					var subProInfos = TypeDescriptor.GetProperties(v1.GetType(), new Attribute[] { BrowsableAttribute.Yes });

					foreach (PropertyDescriptor subpropInfo in subProInfos)
					{
						var value = GetSubPropertyValue(v1, subpropInfo) as INotifyPropertyChanged;

						var name = "";

						if (subpropInfo.ComponentType == null)
						{
							name = subpropInfo.Name;
						}
						else
						{
							// A sub-property Color declared on type Pen is keyed "Pen&Color". When
							// a later property yields the same key, it overwrites the earlier
							// value.
							name = subpropInfo.ComponentType.Name + "&" + subpropInfo.Name;
						}

						if (originalValues.ContainsKey(name))
							originalValues[name] = value;
						else
							originalValues.Add(name, value);
					}
				}
			}

			foreach (var item in EqualsSubProp)
			{
				if (item.Value.HasValue && item.Value.Value)
				{
					if (!originalValues.ContainsKey(item.Key))
						continue;

					if (!InstanceChangeNotifiers.ContainsKey(item.Key))
						continue;

					var target = InstanceChangeNotifiers[item.Key];

					// Drops the declaring-type prefix, so "Pen&Color" becomes "Color"; a key
					// without "&" is used whole.
					var ts = item.Key.Contains("&") ? item.Key.Substring(item.Key.IndexOf("&") + 1) : item.Key;

					var ds = target.GetType().GetProperty(ts).GetValue(target, null) as ICommonProperty;

					if (ds != null)
						ds.IsCommonPropertyEqual = true;

					var original = (ICommonProperty)originalValues[item.Key];

					original.UnregisterOnPropertyChanged(OnChildPropertyChanged);
					original.UnregisterOnPropertyChanging(OnCommonPropertyChanging);
					original.SetValue(ds, "");
					original.RegisterOnPropertyChanging(OnCommonPropertyChanging);
					original.RegisterOnPropertyChanged(OnChildPropertyChanged);
					continue;
				}

				if (!originalValues.ContainsKey(item.Key))
					continue;

				if (!InstanceChangeNotifiers.ContainsKey(item.Key))
					continue;

				// The reset branch also needs a source in PropertyChangedSources, which the equal
				// branch does not.
				if (!PropertyChangedSources.ContainsKey(item.Key))
					continue;

				var cpro = PropertyChangedSources[item.Key] as ICommonProperty;

				if (cpro == null)
					continue;

				cpro.IsCommonPropertyEqual = false;

				cpro.UnregisterOnPropertyChanged(OnChildPropertyChanged);
				cpro.UnregisterOnPropertyChanging(OnCommonPropertyChanging);
				cpro.SetValue(Activator.CreateInstance(cpro.GetType()), "");
				cpro.RegisterOnPropertyChanging(OnCommonPropertyChanging);
				cpro.RegisterOnPropertyChanged(OnChildPropertyChanged);
			}

			// Visibility is refreshed only when the Cache flag is explicitly false; a missing or
			// null flag does nothing.
			if (commonValueFlags.TryGetValue("Cache", out bool? v))
			{
				if (v.HasValue && !v.Value)
				{
					UpdateScreenVisibility();
				}
			}

			allEqual = false;
		}
	}
}
