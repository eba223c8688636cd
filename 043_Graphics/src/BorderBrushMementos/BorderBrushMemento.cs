/*
 * Undo/redo step for the BorderBrush of a GButton in a shared object list. Restore locates the
 * object by index, and descends into a GGrouping child when a name is stored. It captures a clone
 * of the current border brush into a new memento, then applies the stored brush, so the returned
 * memento reverses this change.
 */
using Graphics;
using Graphics.Mementos;
using Graphics.Objects;
using Graphics.Objects.Properties;
using Memento;
using System.Collections.Generic;

namespace BorderBrushMementos
{
    internal class BorderBrushMemento : GraphicsMemento
	{
		private object brushValue;

		private int objIndex;

		private object name;

		public BorderBrushMemento(int objIndex, GPropBrush value)
		{
			brushValue = value;
			this.objIndex = objIndex;
		}

		public BorderBrushMemento(int objIndex, string name, GPropBrush value)
		{
			this.objIndex = objIndex;
			this.name = name;
			brushValue = value;
		}

		public override IMemento<List<object>> Restore(List<object> state)
		{
			IGraphicObject graphicObject = (IGraphicObject)state[objIndex];
			if (graphicObject is GGrouping && !string.IsNullOrEmpty((string)name))
			{
				graphicObject = ((GGrouping)graphicObject).FindChildByName((string)name);
			}
			GPropBrush gPropBrush = ((GButton)graphicObject).BorderBrush;
			IMemento<List<object>> result;
			// The name is carried into the new memento, so that memento again reaches the same
			// child rather than the grouping itself.
			if (string.IsNullOrEmpty((string)name))
			{
				result = new BorderBrushMemento(objIndex, gPropBrush.Clone() as GPropBrush);
			}
			else
			{
				result = new BorderBrushMemento(objIndex, (string)name, gPropBrush.Clone() as GPropBrush);
			}
			gPropBrush.InUndoRedo = true;
			gPropBrush.SetValue(brushValue, "");
			gPropBrush.InUndoRedo = false;
			return result;
		}
	}
}
