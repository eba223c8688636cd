/*
 * Undoes a change to a CheckBox held in the target list by writing back a stored checked state.
 * The current state is first captured into a new memento. When the inherited RecipeDocumentIndex
 * names a document, that document has InUndoRedo raised only while the box is set.
 */
using System.Collections;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Memento;
namespace RecipeEditor.Mementos
{
	public class RecipeRelativePathMemento : RecipeMemento
	{
		private bool RelativePath;

		private int m_iRelativePathIndex;

		public RecipeRelativePathMemento(int index, bool relativePath)
		{
			RelativePath = relativePath;
			m_iRelativePathIndex = index;
		}

		public override IMemento<ArrayList> Restore(ArrayList target)
		{
			bool? isChecked = ((CheckBox)target[m_iRelativePathIndex]).IsChecked;
			// If the box is indeterminate, IsChecked is null and Value throws
			// InvalidOperationException before anything changes.
			IMemento<ArrayList> result = new RecipeRelativePathMemento(m_iRelativePathIndex, isChecked.Value);
			((RecipeMemento)(object)result).RecipeDocumentIndex = m_iRecipeDocumentIndex;
			// An index of -1 skips the flag, but the checkbox is still written.
			RecipeDocument recipeDocument = null;
			if (m_iRecipeDocumentIndex > -1)
			{
				recipeDocument = (target[m_iRecipeDocumentIndex] as RecipeDocument);
				if (recipeDocument != null)
				{
					recipeDocument.InUndoRedo = true;
				}
			}
			((CheckBox)target[m_iRelativePathIndex]).IsChecked = RelativePath;
			if (recipeDocument != null)
			{
				recipeDocument.InUndoRedo = false;
			}
			return result;
		}
	}
}
