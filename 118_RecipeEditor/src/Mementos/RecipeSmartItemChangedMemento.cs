/*
 * Undoes an edit to one smart item by copying a stored item's properties onto the live item at
 * target[m_iSmartItemIndex].SmartConfig.SmartItems[m_iItemIndex]. The live item is cloned into the
 * returned memento first, and its own InUndoRedo flag is set only during SetSmartItemProps.
 */
using System.Collections;
using RecipeEditor.Objects.Properties;
using Memento;
namespace RecipeEditor.Mementos
{
	public class RecipeSmartItemChangedMemento : RecipeSmartItemMemento
	{
		private int m_iSmartItemIndex;

		private SmartItem m_cSmartItem;

		public SmartItem Item => m_cSmartItem;

		public RecipeSmartItemChangedMemento(int index, int itemIndex, SmartItem item)
			: base(itemIndex)
		{
			m_iSmartItemIndex = index;
			m_cSmartItem = item;
		}

		public override IMemento<ArrayList> Restore(ArrayList target)
		{
			SmartItem smartItem = ((RecipeDocument)target[m_iSmartItemIndex]).SmartConfig.SmartItems[m_iItemIndex];
			IMemento<ArrayList> result = new RecipeSmartItemChangedMemento(m_iSmartItemIndex, m_iItemIndex, smartItem.Clone() as SmartItem);
			smartItem.InUndoRedo = true;
			// The list entry itself is not replaced; only the properties of the existing object
			// are set.
			smartItem.SetSmartItemProps(m_cSmartItem);
			smartItem.InUndoRedo = false;
			return result;
		}
	}
}
