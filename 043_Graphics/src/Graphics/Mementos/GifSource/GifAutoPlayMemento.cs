/*
 * Swaps a bitmap's GIF auto-play flag. Restore finds the bitmap at the stored list index, or the
 * named child when that entry is a group. It saves the flag's current Value in a new memento and
 * writes the stored Boolean back, so the returned memento reverses the change.
 */
using System;
using System.Collections.Generic;

using Memento;

using Graphics.Objects;

namespace Graphics.Mementos.GifSource
{
	internal class GifAutoPlayMemento : GraphicsMemento
	{
		//Field
		private Boolean _backup = false;
		private Int32 _index = 0;
		private Object _name = null;


		//Constructor
		public GifAutoPlayMemento(Int32 index, Boolean backup)
		{
			this._index = index;
			this._backup = backup;
		}

		public GifAutoPlayMemento(Int32 index, String name, Boolean backup)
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

			var autoPlayAnime = ((GBitmap)gObj).GIFAutoPlay;
			// This is read before Value is overwritten below, so the new memento keeps the state
			// being replaced.
			var backup = autoPlayAnime.Value;

			GifAutoPlayMemento memento;

			if (String.IsNullOrEmpty((String)this._name))
				memento = new GifAutoPlayMemento(this._index, backup);
			else
				memento = new GifAutoPlayMemento(this._index, (String)this._name, backup);

			((GBitmap)gObj).GIFAutoPlay.InUndoRedo = true;
			((GBitmap)gObj).GIFAutoPlay.Value = this._backup;
			((GBitmap)gObj).GIFAutoPlay.InUndoRedo = false;

			// Returns the inverse memento; it keeps the name only when one was given, so it
			// resolves the same child again.
			return memento;
		}
	}
}
