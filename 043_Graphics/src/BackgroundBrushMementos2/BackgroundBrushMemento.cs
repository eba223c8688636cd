/*
 * Undo/redo step for the Background brush of a GButton in a shared object list. Restore finds the
 * target by index, or a named child when that object is a GGrouping. It builds a new memento from
 * a clone of the brush now shown, then writes this memento's brush back, so restoring the result
 * puts back the brush this call replaced.
 */
using Graphics;
using Graphics.Mementos;
using Graphics.Objects;
using Graphics.Objects.Properties;
using Memento;
using System.Collections.Generic;

namespace BackgroundBrushMementos2
{
    internal class BackgroundBrushMemento : GraphicsMemento
	{
		private int objIndex;

		private object brushValue;

		/// <summary>
		/// Null when the two-argument constructor is used, which makes Restore act on the indexed
		/// object itself.
		/// </summary>
		private object name;

		public BackgroundBrushMemento(int objIndex, GPropBrush value)
		{
			this.objIndex = objIndex;
			brushValue = value;
		}

		public BackgroundBrushMemento(int objIndex, string name, GPropBrush value)
		{
			this.objIndex = objIndex;
			brushValue = value;
			this.name = name;
		}

		public override IMemento<List<object>> Restore(List<object> state)
		{
			IGraphicObject graphicObject = (IGraphicObject)state[objIndex];
			if (graphicObject is GGrouping && !string.IsNullOrEmpty((string)name))
			{
				graphicObject = ((GGrouping)graphicObject).FindChildByName((string)name);
			}
			GPropBrush gPropBrush = ((GButton)graphicObject).Background;
			IMemento<List<object>> result;
			if (string.IsNullOrEmpty((string)name))
			{
				result = new BackgroundBrushMemento(objIndex, gPropBrush.Clone() as GPropBrush);
			}
			else
			{
				result = new BackgroundBrushMemento(objIndex, (string)name, gPropBrush.Clone() as GPropBrush);
			}
			// InUndoRedo is raised only around SetValue and lowered again before the memento is
			// returned.
			gPropBrush.InUndoRedo = true;
			gPropBrush.SetValue(brushValue, "");
			gPropBrush.InUndoRedo = false;
			return result;
		}
	}
}
