/*
 * Removes the RcpItem at a stored position from a collection in the target list, flagging the
 * recipe document while it does so, and returns a RecipeItemsRemoveMemento that reinserts that
 * item at the same position.
 */
using System.Collections;
using Memento;
using System.Collections.ObjectModel;

namespace RecipeEditor.Mementos
{
	public class RecipeItemsOkMemento : RecipeMemento
	{
		private readonly int m_iTagsIndex;

		private readonly int m_iItemIndex;

		public RecipeItemsOkMemento(int index, int itemIndex)
		{
			m_iTagsIndex = index;
			m_iItemIndex = itemIndex;
		}

		public override IMemento<ArrayList> Restore(ArrayList target)
		{
			ObservableCollection<RcpItem> tags = (ObservableCollection<RcpItem>)target[ m_iTagsIndex ];

			// Save away the current tag removed memento
			RecipeItemsRemoveMemento recipeItemsRemoveMemento = new RecipeItemsRemoveMemento(m_iTagsIndex, m_iItemIndex, tags[m_iItemIndex]);

			recipeItemsRemoveMemento.RecipeDocumentIndex = m_iRecipeDocumentIndex;

            RecipeDocument document = null;
			// A negative index, the base-class default, skips the flagging.
			if(m_iRecipeDocumentIndex>-1)
			{
				document = target[ m_iRecipeDocumentIndex ] as RecipeDocument;
                if (document != null)
                {
                    document.InUndoRedo = true;
                }
            }

			tags.RemoveAt(m_iItemIndex);

            if (document != null)
            {
                document.InUndoRedo = false;
            }

			return recipeItemsRemoveMemento;
		}
	}
}
