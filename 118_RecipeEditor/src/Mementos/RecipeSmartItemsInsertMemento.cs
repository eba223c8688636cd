/*
 * Removes the smart item at m_iItemIndex from the document at target[m_iSmartItemIndex], the same
 * steps as RecipeSmartItemsAddMemento. It pairs with RecipeSmartItemsRemoveMemento: each Restore
 * returns the other type, so repeated undo and redo alternate between the two.
 */
using System.Collections;
using RecipeEditor.Objects.Properties;
using Memento;
namespace RecipeEditor.Mementos
{
	public class RecipeSmartItemsInsertMemento : RecipeSmartItemMemento
	{
		private int m_iSmartItemIndex;

		public RecipeSmartItemsInsertMemento(int index, int itemIndex)
			: base(itemIndex)
		{
			m_iSmartItemIndex = index;
		}

		public override IMemento<ArrayList> Restore(ArrayList target)
		{
			RecipeDocument recipeDocument = (RecipeDocument)target[m_iSmartItemIndex];
			// For example, with items A, B, C and m_iItemIndex 1, B is cloned into the returned
			// memento and removed, leaving A, C.
			IMemento<ArrayList> result = new RecipeSmartItemsRemoveMemento(m_iSmartItemIndex, recipeDocument.SmartConfig.SmartItems[m_iItemIndex].Clone() as SmartItem, m_iItemIndex);
			recipeDocument.SmartConfig.InUndoRedo = true;
			recipeDocument.SmartConfig.SmartItems.RemoveAt(m_iItemIndex);
			recipeDocument.SmartConfig.InUndoRedo = false;
			return result;
		}
	}
}
