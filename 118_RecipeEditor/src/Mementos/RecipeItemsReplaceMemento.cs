/*
 * Swaps a stored string into one slot of a string collection in the target list and returns a
 * RecipeItemsReplaceMemento holding the previous string, so each restore produces its own reverse
 * step.
 */
using System.Collections;
using Memento;
using System.Collections.ObjectModel;

namespace RecipeEditor.Mementos
{
	public class RecipeItemsReplaceMemento : RecipeMemento
	{
		private readonly int m_iTagsIndex;
		private readonly string m_Tag;
		private readonly int m_iItemsIndex;

		public RecipeItemsReplaceMemento(int index, int tagIndex, string Tag)
		{
			m_Tag = Tag;
			m_iTagsIndex = index;
			m_iItemsIndex = tagIndex;
		}

		public override IMemento<ArrayList> Restore(ArrayList target)
		{
			ObservableCollection<string> tags = (ObservableCollection<string>)target[ m_iTagsIndex ];
			// Example: slot 2 holds X and this memento holds Y; the slot becomes Y and the
			// returned memento holds X, so the next restore writes X back.
			string tag = tags[m_iItemsIndex];

			// Save away the current sequence replaced memento
			RecipeItemsReplaceMemento recipeItemsReplaceMemento = new RecipeItemsReplaceMemento(m_iTagsIndex, m_iItemsIndex, tag);

			recipeItemsReplaceMemento.RecipeDocumentIndex = m_iRecipeDocumentIndex;

            RecipeDocument document = null;
			if(m_iRecipeDocumentIndex>-1)
			{
				document = target[ m_iRecipeDocumentIndex ] as RecipeDocument;
                if (document != null)
                {
                    document.InUndoRedo = true;
                }
            }

			// Load back original tag
			tags[m_iItemsIndex] = m_Tag;

			if(document!=null)
			{
			 document.InUndoRedo = false;	
			}

			return recipeItemsReplaceMemento;
		}
	}
}
