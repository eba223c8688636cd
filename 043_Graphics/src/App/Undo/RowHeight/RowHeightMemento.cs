/*
 * Stores one RowHeight value of a MultiTagViewer, or of a named child inside a GGrouping, and
 * Restore swaps it with the current one. For example, with RowHeight at 20 and a saved height of
 * 25, Restore sets 25 and returns a memento holding 20, whose Restore sets 20 again.
 */
using Graphics.Mementos;
using Graphics.Objects;
using System.Collections.Generic;
namespace App.Undo.RowHeight {
	class RowHeightMemento : GraphicsMemento {		
		int objectIndex;
		double savedHeight;
		object childName;
		public RowHeightMemento(int index, double height) {
			objectIndex = index;
			savedHeight = height;
		} 
		public RowHeightMemento(int index, string child, double height) {
			objectIndex = index;
			childName = child;
			savedHeight = height;
		}
		public override global::Memento.IMemento<List<object>> Restore(List<object> objects) {
			IGraphicObject graphicObject = (IGraphicObject)objects[objectIndex];
			if (graphicObject is GGrouping && !string.IsNullOrEmpty((string)childName))
				graphicObject = ((GGrouping)graphicObject).FindChildByName((string)childName);
			// The height is a double copied by value, so unlike the brush mementos no clone is
			// needed before it is overwritten.
			double currentHeight = ((MultiTagViewer)graphicObject).RowHeight.Value;
			global::Memento.IMemento<List<object>> memento;
			if (string.IsNullOrEmpty((string)childName))
				memento = new RowHeightMemento(objectIndex, currentHeight);
			else
				memento = new RowHeightMemento(objectIndex, (string)childName, currentHeight);
			((MultiTagViewer)graphicObject).RowHeight.InUndoRedo = true;
			((MultiTagViewer)graphicObject).RowHeight.Value = savedHeight;
			((MultiTagViewer)graphicObject).RowHeight.InUndoRedo = false;
			return memento;

		}
	}
}
