/*
 * Undoes and redoes changes to the BorderColor brush of a MultiTagViewer at a fixed index in the
 * objects list, or of a named child inside a GGrouping at that index; each Restore produces the
 * opposite memento.
 */
using Graphics.Mementos;
using Graphics.Objects;
using Graphics.Objects.Properties;
using System.Collections.Generic;
namespace App.Undo.BorderColor {
	class BorderColorMemento : GraphicsMemento {		
		int objectIndex;
		object savedBrush;
		object childName;
		public BorderColorMemento(int index, GPropBrush brush) {
			objectIndex = index;
			savedBrush = brush;
		}
		public BorderColorMemento(int index, string child, GPropBrush brush) {
			objectIndex = index;
			childName = child;
			savedBrush = brush;
		}
		public override global::Memento.IMemento<List<object>> Restore(List<object> objects) {
			IGraphicObject graphicObject = (IGraphicObject)objects[objectIndex];
			if (graphicObject is GGrouping && !string.IsNullOrEmpty((string)childName))
				graphicObject = ((GGrouping)graphicObject).FindChildByName((string)childName);
			GPropBrush cor = ((MultiTagViewer)graphicObject).BorderColor;
			global::Memento.IMemento<List<object>> memento;
			// The returned memento keeps the child name only when one was given, so its own
			// Restore resolves the same target; the brush is cloned because SetValue is then
			// called on that same brush object.
			if (string.IsNullOrEmpty((string)childName))
				memento = new BorderColorMemento(objectIndex, cor.Clone() as GPropBrush);
			else
				memento = new BorderColorMemento(objectIndex, (string)childName, cor.Clone() as GPropBrush);
			cor.InUndoRedo = true;
			cor.SetValue(savedBrush, "");
			cor.InUndoRedo = false;
			return memento;

		}
	}
}
