/*
 * Stores one HeaderForeground brush for a MultiTagViewer or a named child in a GGrouping; Restore
 * returns a memento of the current brush before overwriting it with the stored one, so undo and
 * redo alternate between two values.
 */
using Graphics.Mementos;
using Graphics.Objects;
using Graphics.Objects.Properties;
using System.Collections.Generic;
namespace App.Undo.HeaderForeground {
	class HeaderForegroundMemento : GraphicsMemento {		
		int objectIndex;
		object savedBrush;
		object childName;
		public HeaderForegroundMemento(int index, GPropBrush brush) {
			objectIndex = index;
			savedBrush = brush;
		}
		public HeaderForegroundMemento(int index, string child, GPropBrush brush) {
			objectIndex = index;
			childName = child;
			savedBrush = brush;
		}
		/// <summary>
		/// Example: the entry at objectIndex is a GGrouping and childName names one of its
		/// children; the brush of that child, not of the grouping, is read, cloned and replaced.
		/// </summary>
		public override global::Memento.IMemento<List<object>> Restore(List<object> objects) {
			IGraphicObject graphicObject = (IGraphicObject)objects[objectIndex];
			if (graphicObject is GGrouping && !string.IsNullOrEmpty((string)childName))
				graphicObject = ((GGrouping)graphicObject).FindChildByName((string)childName);
			GPropBrush cor = ((MultiTagViewer)graphicObject).HeaderForeground;
			global::Memento.IMemento<List<object>> memento;
			if (string.IsNullOrEmpty((string)childName))
				memento = new HeaderForegroundMemento(objectIndex, cor.Clone() as GPropBrush);
			else
				memento = new HeaderForegroundMemento(objectIndex, (string)childName, cor.Clone() as GPropBrush);
			cor.InUndoRedo = true;
			cor.SetValue(savedBrush, "");
			cor.InUndoRedo = false;
			return memento;

		}
	}
}
