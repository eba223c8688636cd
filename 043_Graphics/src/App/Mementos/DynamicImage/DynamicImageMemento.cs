/*
 * Undoes or redoes a change to a bitmap's dynamic image source. Restore first resolves the target
 * object, then clones its current dynamic source into a new memento, and then replaces the source
 * with a clone of the stored backup. The returned memento holds the value that was just
 * overwritten, so restoring that memento reverses this step.
 */
using System;
using System.Collections.Generic;

using Memento;

using Graphics.Mementos;
using Graphics.Objects;
using Graphics.Objects.Properties;

namespace App.Mementos.DynamicImage
{
	internal class DynamicImageMemento : GraphicsMemento
	{
		//Field
		private Int32 _index = 0;
		/// <summary>
		/// A null or empty name means the object at _index is the target; otherwise the name picks
		/// a child of the group found at that index.
		/// </summary>
		private String _name = null;
		private Object _backup = null;


		//Constructor
		public DynamicImageMemento(Int32 index, GGenericDynamicImage backup)
		{
			this._index = index;
			this._backup = backup;
		}

		public DynamicImageMemento(Int32 index, String name, GGenericDynamicImage backup)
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
			if ((gObj is GGrouping) && !String.IsNullOrEmpty(this._name))
				gObj = (gObj as GGrouping).FindChildByName(this._name);

			// This snapshot must be taken before the assignment below, or the returned memento
			// would hold the restored value instead of the replaced one.
			GGenericDynamicImage backup = ((GBitmap)gObj).Source.DynamicSource.Clone() as GGenericDynamicImage;

			DynamicImageMemento memento;

			if (String.IsNullOrEmpty(this._name))
				memento = new DynamicImageMemento(this._index, backup);
			else
				memento = new DynamicImageMemento(this._index, this._name, backup);

			((GBitmap)gObj).Source.DynamicSource.InUndoRedo = true;
			((GBitmap)gObj).Source.DynamicSource = (this._backup as GGenericDynamicImage).Clone() as GGenericDynamicImage;
			((GBitmap)gObj).Source.DynamicSource.InUndoRedo = false;

			return memento;
		}
	}
}
