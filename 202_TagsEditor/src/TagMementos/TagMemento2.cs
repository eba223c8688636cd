/*
 * Saves one property value from a tag property dictionary so it can be put back later. Restore
 * writes the saved value into the entry at the saved position and returns a new memento holding
 * the replaced state, so undo and redo can alternate.
 */
using Memento;
using System;
using System.Collections.Generic;
using System.Linq;
using Editors.PropertyObjects;

namespace TagMementos
{
	abstract class TagMemento2 : IMemento<Dictionary<string, ICommonTagProperty>>
	{
		public abstract IMemento<Dictionary<string, ICommonTagProperty>> Restore(Dictionary<string, ICommonTagProperty> oCommonProperties);

		#region Public Methods
		public class EntryMemento : TagMemento2
		{
			private int _propertyIndex;
			private string _PropertyName;
			private bool _isCommon;
			private object _value;
			private bool _isCommonPropertyEqual;

			public EntryMemento(int propertyIndex, string PropertyName, bool isCommon, object value, bool isCommonPropertyEqual)
			{
				_propertyIndex = propertyIndex;
				_PropertyName = PropertyName;
				_isCommon = isCommon;
				_value = value;
				_isCommonPropertyEqual = isCommonPropertyEqual;
			}

			public override IMemento<Dictionary<string, ICommonTagProperty>> Restore(Dictionary<string, ICommonTagProperty> oCommonProperties)
			{
				// Looks up the entry by position in the dictionary's enumeration order, so the
				// entries must be in the same order as when the memento was made; an index past
				// the end throws.
				KeyValuePair<string, ICommonTagProperty> KVP = oCommonProperties.ElementAt(_propertyIndex);

				// The inverse memento is built before SetValue so that it captures the state about
				// to be overwritten; the cast throws if the value does not implement ICloneable.
				var oInformer = new EntryMemento(_propertyIndex, _PropertyName, _isCommon, ((ICloneable)KVP.Value).Clone(), KVP.Value.IsCommonPropertyEqual);

				KVP.Value.SetValue(_value, _PropertyName);
				return oInformer;
			}
			public bool IsEnabled() => _isCommon;
			public string Key() => _PropertyName;
			public object Value() => _value;
			public bool IsFlagged() => _isCommonPropertyEqual;
		}
		#endregion
	} 
}
