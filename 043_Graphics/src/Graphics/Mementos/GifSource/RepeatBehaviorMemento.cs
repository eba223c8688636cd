/*
 * Restores a bitmap's GIF repeat settings. Restore resolves the bitmap by index, or by name inside
 * a group. It clones the current GIFRepeatBehavior into a new memento, then copies six fields from
 * the stored _order onto the existing behavior object. The object is updated in place rather than
 * replaced, and the returned memento undoes this step.
 */
using System;
using System.Collections.Generic;

using Memento;

using Graphics.Objects;
using Graphics.Objects.Properties;

namespace Graphics.Mementos.GifSource
{
	internal class RepeatBehaviorMemento : GraphicsMemento
	{
		//Field
		private GRepeatBehavior _order = null;
		private Int32 _index = 0;
		private Object _name = null;


		//Constructor
		public RepeatBehaviorMemento(Int32 index, GRepeatBehavior order)
		{
			this._index = index;
			this._order = order;
		}

		public RepeatBehaviorMemento(Int32 index, String name, GRepeatBehavior order)
		{
			this._index = index;
			this._name = name;
			this._order = order;
		}


		//Action
		public override IMemento<List<Object>> Restore(List<Object> listObj)
		{
			IGraphicObject gObj = (IGraphicObject)listObj[this._index];

			//有兩種情況:
			//1.此tag原本不是群組
			//2.propGrp元素新增進來的tag會在父層群組裡
			if ((gObj is GGrouping) && !String.IsNullOrEmpty((String)this._name))
				gObj = (gObj as GGrouping).FindChildByName((String)this._name);

			// A clone is kept instead of the live object, because the live object's fields are
			// overwritten in place below, and a plain reference would end up holding the restored
			// values.
			GRepeatBehavior mementoOrder = (((GBitmap)gObj).GIFRepeatBehavior).Clone() as GRepeatBehavior;
			
			RepeatBehaviorMemento memento;

			if (String.IsNullOrEmpty((String)this._name))
				memento = new RepeatBehaviorMemento(this._index, mementoOrder);
			else
				memento = new RepeatBehaviorMemento(this._index, (String)this._name, mementoOrder);

			((GBitmap)gObj).GIFRepeatBehavior.InUndoRedo = true;
			((GBitmap)gObj).GIFRepeatBehavior.IsInfinityLoop = this._order.IsInfinityLoop;
			((GBitmap)gObj).GIFRepeatBehavior.IsDuration = this._order.IsDuration;
			((GBitmap)gObj).GIFRepeatBehavior.Count = this._order.Count;
			((GBitmap)gObj).GIFRepeatBehavior.Hours = this._order.Hours;
			((GBitmap)gObj).GIFRepeatBehavior.Minutes = this._order.Minutes;
			((GBitmap)gObj).GIFRepeatBehavior.Seconds = this._order.Seconds;
			((GBitmap)gObj).GIFRepeatBehavior.InUndoRedo = false;

			// _order itself is never attached to the bitmap; only its field values are copied, so
			// this memento can be restored again with the same values.
			return memento;
		}
	}
}
