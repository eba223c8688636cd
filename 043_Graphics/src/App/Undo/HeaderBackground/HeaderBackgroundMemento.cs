/*
 * Swaps the HeaderBackground brush of a MultiTagViewer between its current and a saved value:
 * Restore finds the target by list index and optional child name, records a clone of the current
 * brush in a new memento, then applies the saved one.
 */
using Graphics.Mementos;
using Graphics.Objects;
using Graphics.Objects.Properties;
using System.Collections.Generic;
namespace App.Undo.HeaderBackground {
	class HeaderBackgroundMemento : GraphicsMemento {		
		int objectIndex;
		object savedBrush;
		object childName;
		public HeaderBackgroundMemento(int index, GPropBrush brush) {
			objectIndex = index;
			savedBrush = brush;
		}
		public HeaderBackgroundMemento(int index, string child, GPropBrush brush) {
			objectIndex = index;
			childName = child;
			savedBrush = brush;
		}
		public override global::Memento.IMemento<List<object>> Restore(List<object> objects) {
			IGraphicObject graphicObject = (IGraphicObject)objects[objectIndex];
			if (graphicObject is GGrouping && !string.IsNullOrEmpty((string)childName))
				graphicObject = ((GGrouping)graphicObject).FindChildByName((string)childName);
			GPropBrush currentBrush = ((MultiTagViewer)graphicObject).HeaderBackground;
			global::Memento.IMemento<List<object>> memento;
			if (string.IsNullOrEmpty((string)childName))
				memento = new HeaderBackgroundMemento(objectIndex, currentBrush.Clone() as GPropBrush);
			else
				memento = new HeaderBackgroundMemento(objectIndex, (string)childName, currentBrush.Clone() as GPropBrush);
			// InUndoRedo is raised only around the single SetValue call and lowered straight
			// after, so writes made outside Restore see it false.
			currentBrush.InUndoRedo = true;
			currentBrush.SetValue(savedBrush, "");
			currentBrush.InUndoRedo = false;
			return memento;

		}
	}
}
