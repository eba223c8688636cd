/*
 * Undo/redo step that deletes the item at _IndexObject from the target list. It first clears that
 * item's names from the GDocument at _IndexList. It then returns an InsertObjectMemento holding a
 * clone of the item, which can put it back.
 */
using System.Collections.Generic;
using Graphics;
using Graphics.Mementos;
using Graphics.Objects;
using InsertObjectMementos;

namespace RemoveObjectMementos
{
	class RemoveObjectMemento : GraphicsMemento
	{

		private int _IndexObject = 0;
		private int _IndexList = 0 ;

		public RemoveObjectMemento(int indexObject, int indexList)
		{
			_IndexObject = indexObject;
			_IndexList = indexList;
		}

		public override Memento.IMemento<List<object>> Restore(List<object> target)
		{
			GDocument Document = (GDocument)target[_IndexList];
			
			//We clone the object, because after deleting this gets erased
			Graphics.Objects.IGraphicObject obj = ((Graphics.Objects.IGraphicObject)target[_IndexObject]).Clone() as Graphics.Objects.IGraphicObject;
			// ZIndex is copied onto the clone explicitly, and only when the clone is an
			// AbstractGObject.
			if (obj is AbstractGObject)
				((AbstractGObject)obj).ZIndex = ((Graphics.Objects.IGraphicObject)target[_IndexObject]).ZIndex;
			InsertObjectMemento m = new InsertObjectMemento(_IndexObject, _IndexList, obj);
			if (target[_IndexObject] is Graphics.Objects.GGrouping) Document.RemoveChildName(target[_IndexObject] as Graphics.Objects.IGraphicObject);
			Document.RemoveNameUngrouping(target[_IndexObject] as Graphics.Objects.IGraphicObject);
			// The item is removed by value through List.Remove, which drops the first equal entry.
			target.Remove(target[_IndexObject]);
			return m;
		}
	}
}
