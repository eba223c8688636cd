/*
 * Undoes an edit to one anchor of a smart item by copying stored anchor properties onto the live
 * anchor. Before the copy, Restore clones the live anchor into a new memento of the same type, so
 * the returned object reverses this restore.
 */
using System.Collections;
using RecipeEditor.Objects.Properties;
using Memento;
namespace RecipeEditor.Mementos
{
	public class RecipeAnchorItemChangedMemento : RecipeSmartItemMemento
	{
		private int m_iSmartItemIndex;

		private AnchorItem m_cAnchorItem;

		private int m_iAnchorIndex;

		public AnchorItem AnchorItem => m_cAnchorItem;

		public int AnchorIndex => m_iAnchorIndex;

		public RecipeAnchorItemChangedMemento(int index, int itemIndex, AnchorItem item, int anchorIndex)
			: base(itemIndex)
		{
			m_iSmartItemIndex = index;
			m_cAnchorItem = item;
			m_iAnchorIndex = anchorIndex;
		}

		public override IMemento<ArrayList> Restore(ArrayList target)
		{
			// Three indexes walk the target list: m_iSmartItemIndex picks the document,
			// m_iItemIndex the smart item and m_iAnchorIndex the anchor. For example, 0, 2, 1
			// reaches target[0].SmartConfig.SmartItems[2].Anchors[1].
			AnchorItem anchorItem = ((RecipeDocument)target[m_iSmartItemIndex]).SmartConfig.SmartItems[m_iItemIndex].Anchors[m_iAnchorIndex];
			IMemento<ArrayList> result = new RecipeAnchorItemChangedMemento(m_iSmartItemIndex, m_iItemIndex, anchorItem.Clone() as AnchorItem, m_iAnchorIndex);
			// The anchor's own InUndoRedo flag is set only around SetAnchorItemProps.
			anchorItem.InUndoRedo = true;
			anchorItem.SetAnchorItemProps(m_cAnchorItem);
			anchorItem.InUndoRedo = false;
			return result;
		}
	}
}
