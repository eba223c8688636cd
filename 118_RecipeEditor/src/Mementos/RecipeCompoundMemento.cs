/*
 * Replays a stack of RecipeMemento objects on one target, gathering each returned inverse into a
 * new RecipeCompoundMemento, and reports whether the stack holds only smart-item mementos.
 */
using Memento;
using System.Collections;

namespace RecipeEditor.Mementos
{
	public class RecipeCompoundMemento<T> : CompoundMemento<T>

	{
		public override CompoundMemento<T> Restore( T target )
		{
			RecipeCompoundMemento<T> recipeCompoundMemento = new RecipeCompoundMemento<T>();
			
			if(Size>0)
			{
				// The top of the stack is popped first, so it carries the first-in-compound flag.
				RecipeMemento memento = mementos.Peek() as RecipeMemento;
				memento.IsFirstObjectInCompound = true;
				while (mementos.Count > 0)
				{
					memento = mementos.Pop() as RecipeMemento;
					if (memento!=null)
					{
						// Size is read after the Pop, so a positive value means more mementos
						// follow this one.
						if (Size > 0)
						{
							memento.MoreObjectsToSelect = true;
						}
						else
						{
							memento.MoreObjectsToSelect = false;
						}
					}
					 recipeCompoundMemento.Add(memento.Restore(target as ArrayList) as IMemento<T>);
				}
			}
			return recipeCompoundMemento;
		}

		public bool IsSmartRecipesMementos()
		{
			bool bRet = true;
			// An empty stack returns false rather than counting as all smart-item mementos.
			if (mementos.Count == 0)
			{
				return false;
			}
			
			foreach (RecipeMemento memento in mementos)
			{
				if (!(memento is RecipeSmartItemsMemento))
				{
					bRet = false;
				}
			}
			
			return bRet;
		}


	}
}
