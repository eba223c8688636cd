/*
 * Restores the LineStyle brush of a MultiTagViewer. Restore finds the viewer at the stored index,
 * or the named child when that entry is a group. It clones the current brush into a new memento
 * and then applies the stored brush through SetValue. The returned memento reverses the change.
 */
using System;
using System.Collections.Generic;

using Memento;

using Graphics.Objects;
using Graphics.Objects.Properties;

namespace Graphics.Mementos.MPropMultiTagViwer
{
	internal class LineStyleMemento : GraphicsMemento
	{
		//Field
		private Int32 _index = 0;
		private String _name = null;
		private Object _backup = null;


		//Constructor
		public LineStyleMemento(Int32 index, GPropBrush backup)
		{
			this._index = index;
			this._backup = backup;
		}

		public LineStyleMemento(Int32 index, String name, GPropBrush backup)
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

			// This is the live brush, not a copy. The memento below gets a clone of it, because
			// SetValue is applied to this same object afterwards.
			GPropBrush backup = ((MultiTagViewer)gObj).LineStyle;

			LineStyleMemento memento;

			if (String.IsNullOrEmpty(this._name))
				memento = new LineStyleMemento(this._index, backup.Clone() as GPropBrush);
			else
				memento = new LineStyleMemento(this._index, this._name, backup.Clone() as GPropBrush);

			backup.InUndoRedo = true;
			backup.SetValue(this._backup, "");
			backup.InUndoRedo = false;

			return memento;
		}
	}
}
