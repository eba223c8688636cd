/*
 * Undo/redo step that takes a child back out of a group and returns an AddChildMemento that adds
 * it again.
 */
using System.Collections.Generic;
using AddChildMementos;
using Graphics.Mementos;
using Graphics.Objects;
using Memento;

namespace GroupMementos
{
	class RemoveChildMemento : GraphicsMemento
	{

		private int _Index = 0;
		private GGrouping _Group = null;
		private IGraphicObject _ObjectGRemoved = null;

		public RemoveChildMemento(int index, GGrouping group, IGraphicObject objectGRemoved)
		{
			_ObjectGRemoved = objectGRemoved;
			_Index = index;
			_Group = group;
		}

		public override Memento.IMemento<List<object>> Restore(List<object> target)
		{
			IGraphicObject oToInsert = null;
			// Children are matched by name text, not by reference. If several children share the
			// name, the last one wins. If none matches, oToInsert stays null and is passed on as
			// null.
			foreach (IGraphicObject f in _Group.Children)
			{
				if (f.Name.Text == _ObjectGRemoved.Name.Text)
				{
					oToInsert = f;
				}

			}

			AddChildMemento m = new AddChildMemento(_Index, _Group, oToInsert);
			_Group.RemoveChild(oToInsert);

			return m;
		}
	}
}
