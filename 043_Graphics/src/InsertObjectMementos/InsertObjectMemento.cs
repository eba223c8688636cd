/*
 * Undo/redo step that puts a stored element back into the target list at its old position. It
 * returns a RemoveObjectMemento for the same two indexes.
 */
using System.Collections.Generic;
using Graphics.Mementos;
using RemoveObjectMementos;

namespace InsertObjectMementos
{
	class InsertObjectMemento : GraphicsMemento
	{
		private object _Element = null;
		private int _IndexElement = 0;
		private int _IndexList = 0;

		public InsertObjectMemento(int indexElement, int indexList, object g)
		{
			_Element = g;
			_IndexElement = indexElement;
			_IndexList = indexList;
		}

		public override Memento.IMemento<List<object>> Restore(List<object> target)
		{
			RemoveObjectMemento m = new RemoveObjectMemento(_IndexElement, _IndexList);

			// Only _IndexElement places the element; _IndexList is just handed to the reverse
			// memento.
			target.Insert(_IndexElement, _Element);

			return m;
		}


	}
}
