/*
 * Base class for the graphics undo/redo steps over a List<object> of document items. Each
 * subclass's Restore applies its stored state and returns the memento that reverses it. Each step
 * also carries two selection flags.
 */
using System.Collections.Generic;
using Memento;

namespace Graphics.Mementos
{
	public abstract class GraphicsMemento : IMemento<List<object>>
	{
		#region Public Properties

		public bool MoreObjectsToSelect
		{
			get { return m_bMoreObjectsToSelect; }
			set { m_bMoreObjectsToSelect = value; }
		}

		public bool IsFirstObjectInCompound
		{
			get { return m_bIsFirstObjectInCompound; }
			set { m_bIsFirstObjectInCompound = value; }
		}

		#endregion

		#region Public Methods

		public abstract IMemento<List<object>> Restore(List<object> target);

		#endregion

		#region Protected Fields

		protected bool m_bMoreObjectsToSelect;
		protected bool m_bIsFirstObjectInCompound;

		#endregion
	}
}
