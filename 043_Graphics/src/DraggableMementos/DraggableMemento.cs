/*
 * Undo/redo step for the Draggable flag of the object in the target list at _Index, or of a named
 * child inside a group at that index. Restore saves the current flag in a new memento before it
 * writes the stored one, so undo and redo swap values in turn.
 */
using System.Collections.Generic;
using Graphics.Mementos;
using Graphics.Objects;

namespace DraggableMementos
{
	class DraggableMemento : GraphicsMemento
	{
		private int _Index = 0;
		private bool _Dragable = false;
		private object _ChildName = null;

		public DraggableMemento(int index, bool currVal)
		{
			_Index = index;
			_Dragable = currVal;
		}

		public DraggableMemento(int index, string childName, bool currVal)
		{
			_Index = index;
			_ChildName = childName;
			_Dragable = currVal;

		}

		public override Memento.IMemento<List<object>> Restore(List<object> target)
		{
			IGraphicObject g = (IGraphicObject)target[_Index];
			// A null or empty child name keeps the list item itself, even when that item is a
			// group.
			if (g is GGrouping && !string.IsNullOrEmpty((string)_ChildName)) g = ((GGrouping)(g)).FindChildByName((string)_ChildName);

			bool dragable = ((Graphics.Objects.AbstractGObject)g).Draggable.Value;
			DraggableMemento m = new DraggableMemento(_Index, (string)_ChildName, dragable);
			((Graphics.Objects.AbstractGObject)g).Draggable.InUndoRedo = true;
			((Graphics.Objects.AbstractGObject)g).Draggable.Value = _Dragable;
			((Graphics.Objects.AbstractGObject)g).Draggable.InUndoRedo = false;

			return m;
		}
	}
}
