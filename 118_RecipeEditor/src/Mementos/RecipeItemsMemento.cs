/*
 * Swaps the RecipeViewItems collection of a document in the target list for a stored collection.
 * Restore returns a memento that holds a clone of the collection it replaced, so undo and redo can
 * alternate by restoring each returned memento in turn.
 */
using System.Collections;
using WPFHelpers.Collections;
using Memento;
using RecipeEditor.Objects.Properties;
namespace RecipeEditor.Mementos
{
	public class RecipeItemsMemento : RecipeMemento
	{
		private PHIObservableCollectionWpf<RcpItem> m_cItems;

		private int m_iItemIndex;

		public RecipeItemsMemento(int index, PHIObservableCollectionWpf<RcpItem> items)
		{
			m_cItems = items;
			m_iItemIndex = index;
		}

		public override IMemento<ArrayList> Restore(ArrayList target)
		{
			RecipeDocument recipeDocument = (RecipeDocument)target[m_iItemIndex];
			PHIObservableCollectionWpf<RcpItem> recipeViewItems = recipeDocument.RecipeViewItems;
			// The clone is taken before SetCollection runs. Cloning afterwards would capture the
			// restored items, and the returned memento would reverse nothing.
			IMemento<ArrayList> result = new RecipeItemsMemento(m_iItemIndex, recipeViewItems.Clone() as PHIObservableCollectionWpf<RcpItem>);
			((RecipeMemento)(object)result).RecipeDocumentIndex = m_iRecipeDocumentIndex;
			// The document whose InUndoRedo flag is raised is found separately, through the
			// inherited RecipeDocumentIndex. A value of -1, or an entry that is not a
			// RecipeDocument, leaves no flag set, and the items are still applied.
			RecipeDocument recipeDocument2 = null;
			if (m_iRecipeDocumentIndex > -1)
			{
				recipeDocument2 = (target[m_iRecipeDocumentIndex] as RecipeDocument);
				if (recipeDocument2 != null)
				{
					recipeDocument2.InUndoRedo = true;
				}
			}
			recipeDocument.RecipeViewItems.SetCollection(m_cItems);
			if (recipeDocument2 != null)
			{
				recipeDocument2.InUndoRedo = false;
			}
			return result;
		}
	}
}
