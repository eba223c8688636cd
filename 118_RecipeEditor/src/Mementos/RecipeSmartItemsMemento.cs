/*
 * Replaces the whole set of smart items of a document with the items of a stored SmartConfig. The
 * document's current SmartConfig is cloned first into the returned memento, and the live config's
 * InUndoRedo flag is raised only around SetItems.
 */
using System.Collections;
using RecipeEditor.Objects.Properties;
using Memento;
namespace RecipeEditor.Mementos
{
	public class RecipeSmartItemsMemento : RecipeMemento
	{
		private SmartConfig m_cSmartConfig;

		private int m_iSmartConfigIndex;

		public RecipeSmartItemsMemento(int index, SmartConfig config)
		{
			m_cSmartConfig = config;
			m_iSmartConfigIndex = index;
		}

		public override IMemento<ArrayList> Restore(ArrayList target)
		{
			RecipeDocument recipeDocument = (RecipeDocument)target[m_iSmartConfigIndex];
			SmartConfig smartConfig = recipeDocument.SmartConfig;
			IMemento<ArrayList> result = new RecipeSmartItemsMemento(m_iSmartConfigIndex, smartConfig.Clone() as SmartConfig);
			recipeDocument.SmartConfig.InUndoRedo = true;
			// Only the stored config's SmartItems are passed on; nothing else from m_cSmartConfig
			// is applied here.
			recipeDocument.SmartConfig.SetItems(m_cSmartConfig.SmartItems);
			recipeDocument.SmartConfig.InUndoRedo = false;
			return result;
		}
	}
}
