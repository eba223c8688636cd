/*
 * Reverses the addition of a smart item by removing the item at m_iItemIndex from the document's
 * smart items. Before removal, the item is cloned into a RecipeSmartItemsRemoveMemento, whose
 * Restore inserts it back at the same index.
 */
using System.Collections;
using RecipeEditor.Objects.Properties;
using Memento;
namespace RecipeEditor.Mementos
{
	public class RecipeSmartItemsAddMemento : RecipeSmartItemMemento
	{
		private int m_iSmartItemIndex;

		public RecipeSmartItemsAddMemento(int index, int itemIndex)
			: base(itemIndex)
		{
			m_iSmartItemIndex = index;
		}

		public override IMemento<ArrayList> Restore(ArrayList target)
		{
			RecipeDocument recipeDocument = (RecipeDocument)target[m_iSmartItemIndex];
			// The clone must be taken before RemoveAt, because after it that index holds the next
			// item or is out of range.
			IMemento<ArrayList> result = new RecipeSmartItemsRemoveMemento(m_iSmartItemIndex, recipeDocument.SmartConfig.SmartItems[m_iItemIndex].Clone() as SmartItem, m_iItemIndex);
			recipeDocument.SmartConfig.InUndoRedo = true;
			recipeDocument.SmartConfig.SmartItems.RemoveAt(m_iItemIndex);
			recipeDocument.SmartConfig.InUndoRedo = false;
			return result;
		}
	}
}
