/*
 * Undoes and redoes changes to a MultiTagViewer's Background brush: Restore writes the saved brush
 * back and returns a memento of the brush it displaced, so applying that result reverses the step.
 */
using Graphics.Mementos;
using Graphics.Objects;
using Graphics.Objects.Properties;
using System.Collections.Generic;
namespace App.Undo.Background {
	class BackgroundMemento : GraphicsMemento {		
		int objectIndex;
		object savedBrush;
		object childName;
		public BackgroundMemento(int index, GPropBrush brush) {
			objectIndex = index;
			savedBrush = brush;
		}
		public BackgroundMemento(int index, string child, GPropBrush brush) {
			objectIndex = index;
			childName = child;
			savedBrush = brush;
		}
		public override global::Memento.IMemento<List<object>> Restore(List<object> objects) {
			IGraphicObject graphicObject = (IGraphicObject)objects[objectIndex];
			// A child is looked up only when the entry is a GGrouping and a child name was given;
			// otherwise the entry itself is used and must be a MultiTagViewer, or the cast below
			// throws.
			if (graphicObject is GGrouping && !string.IsNullOrEmpty((string)childName))
				graphicObject = ((GGrouping)graphicObject).FindChildByName((string)childName);
			GPropBrush currentBrush = ((MultiTagViewer)graphicObject).Background;
			global::Memento.IMemento<List<object>> memento;
			if (string.IsNullOrEmpty((string)childName))
				memento = new BackgroundMemento(objectIndex, currentBrush.Clone() as GPropBrush);
			else
				memento = new BackgroundMemento(objectIndex, (string)childName, currentBrush.Clone() as GPropBrush);
			currentBrush.InUndoRedo = true;
			currentBrush.SetValue(savedBrush, "");
			currentBrush.InUndoRedo = false;
			return memento;

		}
	}
}
