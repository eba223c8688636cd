/*
 * Swaps a bitmap's Stretch choice, which is stored as a selected index. Restore resolves the
 * bitmap by index, or by child name when that entry is a group. It saves the current SelectedIndex
 * in a new memento and then writes the stored index back.
 */
using System;
using System.Collections.Generic;

using Memento;

using Graphics.Objects;
using Graphics.Objects.Properties;

namespace Graphics.Mementos.GifSource
{
	internal class StretchMemento : GraphicsMemento
	{
		//Field
		private Int32 _backup = 0;
		private Int32 _index = 0;
		private Object _name = null;


		//Constructor
		public StretchMemento(Int32 index, Int32 backup)
		{
			this._index = index;
			this._backup = backup;
		}

		public StretchMemento(Int32 index, String name, Int32 backup)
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

			// backup is the live Stretch property. Its SelectedIndex is copied into the memento
			// first, and the same object is then reassigned.
			var backup = ((GBitmap)gObj).Stretch;

			StretchMemento memento;

			if (String.IsNullOrEmpty((String)this._name))
				memento = new StretchMemento(this._index, backup.SelectedIndex);
			else
				memento = new StretchMemento(this._index, (String)this._name, backup.SelectedIndex);

			// InUndoRedo is raised only around the assignment and cleared right after, so later
			// edits run with it false.
			backup.InUndoRedo = true;
			backup.SelectedIndex = this._backup;
			backup.InUndoRedo = false;

			return memento;
		}
	}
}
