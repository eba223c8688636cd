/*
 * Swaps the IsDynamic flag on a bitmap's Source. Restore resolves the bitmap by index, or by child
 * name inside a group. It records the flag's current Value in a new memento, then assigns the
 * stored value with InUndoRedo raised only for that assignment.
 */
using System;
using System.Collections.Generic;

using Memento;

using Graphics.Objects;

namespace Graphics.Mementos.GifSource
{
	internal class IsDynamicMemento : GraphicsMemento
	{
		//Field
		private Boolean _backup = false;
		private Int32 _index = 0;
		private Object _name = null;


		//Constructor
		public IsDynamicMemento(Int32 index, Boolean backup)
		{
			this._index = index;
			this._backup = backup;
		}

		public IsDynamicMemento(Int32 index, String name, Boolean backup)
		{
			this._index = index;
			this._name = name;
			this._backup = backup;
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

			// backup here is the live property object, not a Boolean, so its Value has to be read
			// now, before Value is reassigned below.
			var backup = ((GBitmap)gObj).Source.IsDynamic;

			IsDynamicMemento memento;

			if (String.IsNullOrEmpty((String)this._name))
				memento = new IsDynamicMemento(this._index, backup.Value);
			else
				memento = new IsDynamicMemento(this._index, (String)this._name, backup.Value);

			((GBitmap)gObj).Source.IsDynamic.InUndoRedo = true;
			((GBitmap)gObj).Source.IsDynamic.Value = this._backup;
			((GBitmap)gObj).Source.IsDynamic.InUndoRedo = false;

			return memento;
		}
	}
}
