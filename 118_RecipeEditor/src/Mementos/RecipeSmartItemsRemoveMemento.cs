/*
 * Reverses the removal of a smart item by inserting a clone of the stored item back at
 * m_iItemIndex. The returned RecipeSmartItemsInsertMemento needs only the indexes, since its
 * Restore removes whatever sits at that position.
 */
using System.Collections;
using RecipeEditor.Objects.Properties;
using Memento;
namespace RecipeEditor.Mementos
{
	public class RecipeSmartItemsRemoveMemento : RecipeSmartItemMemento
	{
		private int m_iSmartItemIndex;

		private SmartItem m_cSmartItem;

		public RecipeSmartItemsRemoveMemento(int index, SmartItem item, int itemIndex)
			: base(itemIndex)
		{
			m_iSmartItemIndex = index;
			m_cSmartItem = item;
		}

		public override IMemento<ArrayList> Restore(ArrayList target)
		{
			RecipeDocument recipeDocument = (RecipeDocument)target[m_iSmartItemIndex];
			IMemento<ArrayList> result = new RecipeSmartItemsInsertMemento(m_iSmartItemIndex, m_iItemIndex);
			recipeDocument.SmartConfig.InUndoRedo = true;
			// A clone is inserted, so m_cSmartItem never becomes the live list entry. Valid
			// positions run from 0 to the count; with two items, 2 appends.
			recipeDocument.SmartConfig.SmartItems.Insert(m_iItemIndex, m_cSmartItem.Clone() as SmartItem);
			recipeDocument.SmartConfig.InUndoRedo = false;
			return result;
		}
	}
}
