/*
 * Restores a saved path and save mode into a PhiTextBox and a ComboBox found at stored slots of
 * the target list, first capturing their current values into a new RecipePathMemento that is
 * returned as the reverse step.
 */
using System;
using System.Windows.Controls;
using System.Collections;

using WPFHelpers.Controls;
using WPFHelpers;
using Memento;
namespace RecipeEditor.Mementos
{
	public class RecipePathMemento : RecipeMemento 
	{
		private readonly int m_iTextIndex;
		private readonly int m_iSaveModeIndex;
		
		private readonly string m_strPath;
		private readonly RecipeSaveMode m_saveMode;
	
		public RecipePathMemento( int index,string path, int indexs, RecipeSaveMode saveMode)
		{
			m_strPath=path ;
			m_iTextIndex = index;
			m_saveMode = saveMode;
			m_iSaveModeIndex = indexs;
		}
		 		
		public override IMemento<ArrayList> Restore( ArrayList target )
		{
			PhiTextBox xTextBox = (PhiTextBox)target[ m_iTextIndex ];
			ComboBox saveModeCombobox = (ComboBox)target[m_iSaveModeIndex];
			// The combobox text must name a RecipeSaveMode member, otherwise Enum.Parse throws
			// before anything is changed.
			RecipeSaveMode saveMode = (RecipeSaveMode)Enum.Parse(typeof(RecipeSaveMode),saveModeCombobox.Text);
			
			// Save away the current path given the index
			RecipePathMemento _recipePathMemento = new RecipePathMemento( m_iTextIndex,xTextBox.Valor, m_iSaveModeIndex,saveMode);
			
			_recipePathMemento.RecipeDocumentIndex = m_iRecipeDocumentIndex;

            RecipeDocument document = null;
			if(m_iRecipeDocumentIndex>-1)
			{
				document = target[ m_iRecipeDocumentIndex ] as RecipeDocument;
                if (document != null)
                {
                    document.InUndoRedo = true;
                }
            }
			
			// Load back the restored mementos
            saveModeCombobox.Text = m_saveMode.ToString();
			xTextBox.Valor = m_strPath;
			// Focus is given after the value is set, while InUndoRedo is still true.
			xTextBox.Focus();
			
			if(document!=null)
			{
			 document.InUndoRedo = false;	
			}

			return _recipePathMemento;
		}
	}
}
