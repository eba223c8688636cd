/*
 * Undoes a change to a document's TypeIndex by writing back a stored integer, after capturing the
 * current value into the returned memento. The document written and the document flagged come from
 * two separate indexes, m_iTypeIndexIndex and the inherited RecipeDocumentIndex, which may name
 * the same entry.
 */
using System.Collections;
using Memento;
namespace RecipeEditor.Mementos
{
	public class RecipeTypeIndexMemento : RecipeMemento
	{
		private int m_iTypeIndex;

		private int m_iTypeIndexIndex;

		public RecipeTypeIndexMemento(int index, int typeIndex)
		{
			m_iTypeIndex = typeIndex;
			m_iTypeIndexIndex = index;
		}

		public override IMemento<ArrayList> Restore(ArrayList target)
		{
			RecipeDocument recipeDocument = (RecipeDocument)target[m_iTypeIndexIndex];
			int typeIndex = recipeDocument.TypeIndex;
			IMemento<ArrayList> result = new RecipeTypeIndexMemento(m_iTypeIndexIndex, typeIndex);
			((RecipeMemento)(object)result).RecipeDocumentIndex = m_iRecipeDocumentIndex;
			RecipeDocument recipeDocument2 = null;
			// A value of -1, or an entry that is not a RecipeDocument, leaves no flag set, and
			// TypeIndex is still written.
			if (m_iRecipeDocumentIndex > -1)
			{
				recipeDocument2 = (target[m_iRecipeDocumentIndex] as RecipeDocument);
				if (recipeDocument2 != null)
				{
					recipeDocument2.InUndoRedo = true;
				}
			}
			// For example, if the live TypeIndex is 3 and the stored value is 1, the document
			// becomes 1 and the returned memento holds 3.
			recipeDocument.TypeIndex = m_iTypeIndex;
			if (recipeDocument2 != null)
			{
				recipeDocument2.InUndoRedo = false;
			}
			return result;
		}
	}
}
