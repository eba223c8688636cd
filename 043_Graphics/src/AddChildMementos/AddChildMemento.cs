/*
 * Undo/redo step that adds a stored object back into a group. Restore first builds a
 * RemoveChildMemento over the same index, group and object, so the memento it returns can take the
 * child out again.
 */
using System.Collections.Generic;
using Graphics.Mementos;
using Graphics.Objects;
using GroupMementos;
using Memento;

namespace AddChildMementos
{
	class AddChildMemento : GraphicsMemento
	{

		private int _Index = 0;
		private GGrouping _Group = null;
		private IGraphicObject _ObjectGAdded = null;

		public AddChildMemento(int index, GGrouping group, IGraphicObject objectGAdded)
		{
			_Index = index;
			_Group = group;
			_ObjectGAdded = objectGAdded;
		}

		public override Memento.IMemento<List<object>> Restore(List<object> target)
		{
			RemoveChildMemento m = new RemoveChildMemento(_Index, _Group, _ObjectGAdded);
			_Group.AddChild(_ObjectGAdded);

			return m;
		}
	}
}
