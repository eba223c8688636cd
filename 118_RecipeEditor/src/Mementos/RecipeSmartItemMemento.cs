/*
 * Base for mementos that address one smart item by index. ItemIndex exposes that index to callers.
 */
using System.Collections;
using Memento;
namespace RecipeEditor.Mementos
{
	public class RecipeSmartItemMemento : RecipeMemento
	{
		protected int m_iItemIndex;

		public int ItemIndex => m_iItemIndex;

		public RecipeSmartItemMemento(int itemIndex)
		{
			m_iItemIndex = itemIndex;
		}

		/// <summary>
		/// Every subclass shown overrides this method; the base returns null.
		/// </summary>
		public override IMemento<ArrayList> Restore(ArrayList target)
		{
			return null;
		}
	}
}
