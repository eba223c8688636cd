/*
 * Undoes a change to the tag text of a TagPicker stored in the target list. Restore reads NameTag
 * into a new memento, writes the stored string through TPNameTag, and then calls GetFocus on the
 * picker. All of this happens while the document at the inherited RecipeDocumentIndex, if there is
 * one, has InUndoRedo raised.
 */
using System.Collections;
using Editors.Controls;
using Memento;
namespace RecipeEditor.Mementos
{
	public class RecipeTriggerMemento : RecipeMemento
	{
		private string m_tagPicker;

		private int m_iTriggerIndex;

		public RecipeTriggerMemento(int index, string trigger)
		{
			m_tagPicker = trigger;
			m_iTriggerIndex = index;
		}

		public override IMemento<ArrayList> Restore(ArrayList target)
		{
			TagPicker tagPicker = (TagPicker)target[m_iTriggerIndex];
			string nameTag = tagPicker.NameTag;
			IMemento<ArrayList> result = new RecipeTriggerMemento(m_iTriggerIndex, nameTag);
			((RecipeMemento)(object)result).RecipeDocumentIndex = m_iRecipeDocumentIndex;
			RecipeDocument recipeDocument = null;
			if (m_iRecipeDocumentIndex > -1)
			{
				recipeDocument = (target[m_iRecipeDocumentIndex] as RecipeDocument);
				if (recipeDocument != null)
				{
					recipeDocument.InUndoRedo = true;
				}
			}
			tagPicker.TPNameTag = m_tagPicker;
			// GetFocus runs before the flag is cleared, so anything it triggers also happens with
			// InUndoRedo set.
			tagPicker.GetFocus();
			if (recipeDocument != null)
			{
				recipeDocument.InUndoRedo = false;
			}
			return result;
		}
	}
}
