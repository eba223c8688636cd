/*
 * Puts a previously removed RcpItem back at its original position in a collection from the target
 * list, and returns a RecipeInsertMemento that removes it again, so the two types alternate on
 * each undo and redo.
 */
using System.Collections;
using Memento;
using System.Collections.ObjectModel;

namespace RecipeEditor.Mementos
{
	public class RecipeItemsRemoveMemento : RecipeMemento
	{
		private readonly int m_iTagsIndex;
		private readonly RcpItem m_Item;
		private readonly int m_iItemIndex;

		public RecipeItemsRemoveMemento(int index, int tagIndex, RcpItem item)
		{
			m_Item = item;
			m_iTagsIndex = index;
			m_iItemIndex = tagIndex;
		}

		public override IMemento<ArrayList> Restore(ArrayList target)
		{
			ObservableCollection<RcpItem> tags = (ObservableCollection<RcpItem>)target[ m_iTagsIndex ];

			// Save away the current sequence inserted memento
			RecipeInsertMemento recipeInsertMemento = new RecipeInsertMemento(m_iTagsIndex, m_iItemIndex);

			recipeInsertMemento.RecipeDocumentIndex = m_iRecipeDocumentIndex;

            RecipeDocument document = null;
			if(m_iRecipeDocumentIndex>-1)
			{
				document = target[ m_iRecipeDocumentIndex ] as RecipeDocument;
                if (document != null)
                {
                    document.InUndoRedo = true;
                }
            }

			// Load back the removed tag
			tags.Insert(m_iItemIndex,m_Item);

			if(document!=null)
			{
			 document.InUndoRedo = false;	
			}

			return recipeInsertMemento;
		}
	}
}
