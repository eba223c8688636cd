/*
 * Abstract base for recipe undo/redo steps: each Restore applies saved state to an ArrayList
 * target and returns the inverse step, while the fields hold flags set during compound replay and
 * the target slot of the recipe document.
 */
using System.Collections;
using Memento;

namespace RecipeEditor.Mementos
{
	// RecipeMemento holds the state of a recipe used in recipe-undo/redo
	public abstract class RecipeMemento : IMemento<ArrayList>
	{
		protected bool m_bMoreObjectsToSelect;
		protected bool m_bIsFirstObjectInCompound;
		protected int m_iRecipeDocumentIndex;
		
	    // Constructor
		protected RecipeMemento()
		{	
			// -1 means there is no document slot, so subclasses skip setting InUndoRedo.
			m_iRecipeDocumentIndex = -1;
		}

		public abstract IMemento<ArrayList> Restore(ArrayList target);
		
		public bool MoreObjectsToSelect
		{
			get
			{
				return m_bMoreObjectsToSelect;
			}
			set
			{
				m_bMoreObjectsToSelect = value;
			}
		}
		public bool IsFirstObjectInCompound
		{
			get
			{
				return m_bIsFirstObjectInCompound;
			}
			set
			{
				m_bIsFirstObjectInCompound = value;
			}
		}
		
		public int RecipeDocumentIndex
		{
			get { return m_iRecipeDocumentIndex; }
			set { m_iRecipeDocumentIndex = value; }
		}

	}
}
