/*
 * Reverses an insertion by removing the item at a stored index from a collection in the target
 * list, returning a RecipeItemsRemoveMemento that holds the removed item and index so it can be
 * put back.
 */
using System.Collections;
using Memento;
using System.Collections.ObjectModel;

namespace RecipeEditor.Mementos
{
	public class RecipeInsertMemento : RecipeMemento
	{
		private readonly int m_iTagsIndex;

		private readonly int m_iTagIndex;

		public RecipeInsertMemento(int index, int tagIndex)
		{
			m_iTagsIndex = index;
			m_iTagIndex = tagIndex;
		}

		public override IMemento<ArrayList> Restore(ArrayList target)
		{
			ObservableCollection<RcpItem> items = (ObservableCollection<RcpItem>)target[ m_iTagsIndex ];
			RcpItem tag = items[m_iTagIndex];

			// Save away the current  removed  memento
			RecipeItemsRemoveMemento recipeTagRemoveMemento = new RecipeItemsRemoveMemento(m_iTagsIndex, m_iTagIndex, tag);

			// The inverse carries the same document index, so the document is flagged again when
			// it is replayed.
			recipeTagRemoveMemento.RecipeDocumentIndex = m_iRecipeDocumentIndex;

            RecipeDocument document = null;
			if(m_iRecipeDocumentIndex>-1)
			{
				document = target[ m_iRecipeDocumentIndex ] as RecipeDocument;
                if (document != null)
                {
                    document.InUndoRedo = true;
                }
            }

			items.RemoveAt(m_iTagIndex);

			if(document!=null)
			{
			 document.InUndoRedo = false;	
			}

			return recipeTagRemoveMemento;
		}
	}
}
