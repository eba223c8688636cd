/*
 * Writes a stored tag name into one RcpItem of a collection taken from the target list and returns
 * a memento holding the name it replaced, so undo and redo trade places. Afterwards it adjusts the
 * collection's tail so that a blank trailing row stays available.
 */
using System.Collections;
using Memento;
using System.Collections.ObjectModel;

namespace RecipeEditor.Mementos
{
	public class RecipeEditingTagMemento : RecipeMemento
	{
		private readonly string m_strEditingTag;
		private readonly int m_iTagsIndex;
		private readonly int m_iItemIndex;

		public RecipeEditingTagMemento(int index, string editingTag, int itemIndex)
		{
			m_strEditingTag=editingTag ;
			m_iTagsIndex = index;
			m_iItemIndex = itemIndex;
		}

		public override IMemento<ArrayList> Restore(ArrayList target)
		{
			ObservableCollection<RcpItem> tags = (ObservableCollection<RcpItem>)target[ m_iTagsIndex ];
			RcpItem recipe = tags[m_iItemIndex];

			// Save away the current tag given the index
			RecipeEditingTagMemento _recipeEditingTagMemento = new RecipeEditingTagMemento( m_iTagsIndex, recipe.TagName, m_iItemIndex );

			_recipeEditingTagMemento.RecipeDocumentIndex = m_iRecipeDocumentIndex;

            RecipeDocument document = null;
			if(m_iRecipeDocumentIndex>-1)
			{
				document = target[ m_iRecipeDocumentIndex ] as RecipeDocument;
                if (document != null)
                {
                    document.InUndoRedo = true;
                }
            }

			// CanPop is false only while the name is being assigned.
			recipe.CanPop = false;
			recipe.TagName = m_strEditingTag; 
			recipe.CanPop = true;
			
			// Example: setting index 1 of [A, blank] to B gives [A, B], so a fresh RcpItem is
			// appended; setting index 1 of [A, B, blank] back to blank leaves two trailing blanks,
			// and the last one is removed.
			if(tags[tags.Count-1].TagName!="")
			{
				tags.Add(new RcpItem());
			}
			else
			{
				if ((tags.Count - 2 > -1) && (tags[tags.Count - 2].TagName == ""))
				{
					tags.RemoveAt(tags.Count - 1);
				}
			}
			if(document!=null)
			{
			 document.InUndoRedo = false;
			}
			return _recipeEditingTagMemento;
		}

		public int ItemIndex
		{
			get { return m_iItemIndex; }
		}
	}
}
