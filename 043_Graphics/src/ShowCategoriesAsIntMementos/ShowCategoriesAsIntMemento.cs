using System.Collections.Generic;
using Editors;
using Graphics.Mementos;
using Graphics.Objects;
using Graphics.Objects.ChartObjects;
using Graphics.Objects.Properties;
using Memento;

namespace ShowCategoriesAsIntMementos
{
	/// <summary>
	/// memento class that stores the state of a specified object and can restore it later
	/// </summary>
	internal class ShowCategoriesAsIntMemento : GraphicsMemento
	{
		#region fields

		/// <summary>
		/// Position of the chart, or of its grouping, in the object list passed to Restore. It must
		/// still point to the same object when Restore runs.
		/// </summary>
		private int Index;
		private object Old;
		/// <summary>
		/// Null when the first constructor is used. Null and empty both mean the object at Index is
		/// the chart itself.
		/// </summary>
		private object ObjectName;

		#endregion fields

		#region constructors

		/// <summary>
		/// Ctor.
		/// </summary>
		/// <param name="index">index of object in the list</param>
		/// <param name="old">object's old value</param>
		public ShowCategoriesAsIntMemento(int index, GPropBool old)
		{
			this.Index = index;
			this.Old = old;
		}

		/// <summary>
		/// Ctor.
		/// </summary>
		/// <remarks>
		/// used when object belongs to GGrouping.
		/// </remarks>
		/// <param name="index">index of object in the list</param>
		/// <param name="objectName">object's name in the grouping</param>
		/// <param name="old">object's old value</param>
		public ShowCategoriesAsIntMemento(int index, string objectName, GPropBool old)
		{
			this.Index = index;
			this.ObjectName = objectName;
			this.Old = old;
		}

		#endregion constructors

		#region IMemento methods

		/// <summary>
		/// restore state
		/// </summary>
		/// <param name="obj">list of objects</param>
		/// <returns>new memento object</returns>
		public override IMemento<List<object>> Restore(List<object> obj)
		{
			IGraphicObject o = (IGraphicObject)obj[this.Index];
			// A name only matters when the listed object is a GGrouping. For any other object the
			// name is ignored and that object is used as the chart.
			if (o is GGrouping && string.IsNullOrEmpty((string)this.ObjectName) == false)
			{
				o = ((GGrouping)o).FindChildByName((string)this.ObjectName);
			}

			//cloning objects so it can be stored into memento
			GPropBool o2old = ((GAbstractGraph)o).Config.ShowCategoriesAsInt.Clone() as GPropBool;

			//declare new memento
			GraphicsMemento currentState = null;
			// The returned step keeps the same index and name, so undo and redo keep toggling the
			// switch on the same chart.
			if (string.IsNullOrEmpty((string)this.ObjectName))
				currentState = new ShowCategoriesAsIntMemento(this.Index, o2old);
			else
				currentState = new ShowCategoriesAsIntMemento(this.Index, (string)this.ObjectName, o2old);

			//restore object's old value
			((GAbstractGraph)o).Config.InUndoRedo = true;
			((GAbstractGraph)o).Config.ShowCategoriesAsInt = (GPropBool)this.Old;
			((GAbstractGraph)o).Config.InUndoRedo = false;

			// Running this step again restores the switch value that was just replaced.
			return currentState;
		}

		#endregion IMemento methods
	}
}
