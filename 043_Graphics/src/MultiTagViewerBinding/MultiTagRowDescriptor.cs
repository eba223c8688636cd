/*
 * Exposes one named column of a multi-tag row as a property descriptor, so a binding can read and
 * write a single tag value by path. The descriptor's name is the tag's internal path. Get, set and
 * reset each cast the component to a row, walk its Guid-keyed wrappers and act on the "Value"
 * entry of the first wrapper whose item path equals that name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Graphics.Objects;

namespace MultiTagViewerBinding
{
	//**********************************************************************************
	/// <summary>
	/// Свойства многотэгового отображения
	/// </summary>
	class MultiTagRowDescriptor : PropertyDescriptor
	{
		//********************************************************************************
		public MultiTagRowDescriptor(string path) : base(path, null)
		{
			
		}
		//********************************************************************************
		public override bool CanResetValue(object component) { return true; } //Возможность сброса значения
		//********************************************************************************
		public override Type ComponentType => typeof(MultiTagViewerRow); //Тип компонента	
		//********************************************************************************
		public override object GetValue(object component)
		{
			// Stays null when no wrapper in the row carries this path, so an unmatched column
			// shows null.
			object Result = null;

			try
			{
				// The cast throws if the component is not a row, and the empty finally lets that
				// exception reach the caller.
				foreach (KeyValuePair<Guid, MultiTagViewerRowItemWrapper> Pair in (MultiTagViewerRow)component)
				{
					// Paths are compared by exact string equality, and only the first match is
					// used if two wrappers share a path.
					if (Pair.Value.MultiTagItem.InternalPath == this.Name)
					{
						Result = Pair.Value["Value"];

						return Result;
					}
				}
			}
			finally {}

			return Result;
		}
		//********************************************************************************
		public override bool IsReadOnly => false; //Только для чтения
		//********************************************************************************
		public override Type PropertyType => typeof(String); //Тип свойства
		//********************************************************************************
		public override void ResetValue(object component)
		{
			try
			{
				foreach (KeyValuePair<Guid, MultiTagViewerRowItemWrapper> Pair in (MultiTagViewerRow)component)
				{
					if (Pair.Value.MultiTagItem.InternalPath == this.Name)
					{
						// Resetting clears the stored value to null instead of restoring a
						// default.
						Pair.Value["Value"] = null;
						return;
					}
				}
			}
			finally { }
		}
		//********************************************************************************
		public override void SetValue(object component, object value)
		{
			try
			{
				// If no wrapper matches the path, the loop ends and the value is silently dropped.
				foreach (KeyValuePair<Guid, MultiTagViewerRowItemWrapper> Pair in (MultiTagViewerRow)component)
				{
					if (Pair.Value.MultiTagItem.InternalPath == this.Name)
					{
						Pair.Value["Value"] = value;
						return;
					}
				}
			}
			finally { }
		}
		//********************************************************************************
		public override bool ShouldSerializeValue(object component) { return false; } //Следует ли сериализировать значение
		//********************************************************************************
	}
	//**********************************************************************************
}
