using System.Collections;
using System.Linq;
using ClearItemsMementos;
using Memento;
using Editors;
using Kernel;
using ConfigSuite.Internationalization;
using WPFHelpers;
using TunnelingEditor;
using TunnelingEditor.FakeEditors;
using TunnelingEditor.Mementos;

// This is a memento that restores the whole content of a collection
namespace ClearedItemsMementos
{
	/// <summary>
	/// Undo record for a cleared tunnel item list; it keeps deep copies so later edits to the live
	/// list cannot alter what gets restored.
	/// </summary>
	class TunItemCollectionMemento : TunnelingMemento
	{
        private int idx ;
		WPFHelpers.Collections.PHIObservableCollectionWpf<TunItem>  savedTunItems ;

		public TunItemCollectionMemento(int i, WPFHelpers.Collections.PHIObservableCollectionWpf<TunItem> h) : base ()
		{
			idx = i ;
        
			// remember what's in the collection, clone each item to a distinct object.
			savedTunItems = h.Clone() as WPFHelpers.Collections.PHIObservableCollectionWpf<TunItem> ;
            // Every restored item is flagged so it is validated again when it reappears in the
            // editor.
            foreach (TunItem t in savedTunItems)
            {
                t.ForceValidation = true;
            }
		}

		// Restoring this memento consists of putting back the saved items into the collection
		public override IMemento<ArrayList> Restore(ArrayList o) 
		{
			// The collection sits one slot after the index given, so an idx of 2 reads element 3
			// of the list.
			WPFHelpers.Collections.PHIObservableCollectionWpf<TunItem> items = (o[idx + 1] as WPFHelpers.Collections.PHIObservableCollectionWpf<TunItem>) ;	
        
			// return a memento that clears the collection again,
			// so that we can redo the clearing.
			IMemento<ArrayList> m = new ClearItemsMementos.ClearItemsMemento(idx) ;
			
			items.SetCollection(this.savedTunItems) ;
			return m ;
		}
	}
}
namespace ExpressionMementos
{
	// a memento that restores the expression of a bool control
	class BoolExpressionMemento : TunnelingMemento
	{
        private int idx ;
		private object savedState ;
		
		public BoolExpressionMemento(int i, string toReplace) : base ()
		{
			idx = i ;
			savedState = toReplace ;
		}

		// Restoring a "replace" memento consists of replacing the BCExpression,
		// returning a memento holding the current one
		public override IMemento<ArrayList> Restore(ArrayList o)
        {
            System.Collections.ArrayList l = o ;

            Editors.Controls.BoolControl bt = (l[idx] as Editors.Controls.BoolControl) ;
			// The current expression is captured before being overwritten, so the returned record
			// swaps it back on the next undo or redo.
			IMemento<ArrayList> m = new BoolExpressionMemento(idx, bt.BCExpression);

			bt.BCExpression = savedState as string ;

			return m ;
		}
	}
}
namespace TunItemMementos
{
	// a memento that changes the value into a collection
	class TunItemPropertiesMemento : TunnelingMemento
	{
        private int collIdx, tunItemIdx, typeIdx;
		private object savedTunItem ;

		public TunItemPropertiesMemento(int i, int z, int t, TunItem savedNode) : base ()
		{
			this.collIdx = i ;
			this.tunItemIdx = z ;
			this.typeIdx = t ;
			savedTunItem = savedNode.Clone() as TunItem ;
		}

		// Restoring the saved properties of an item (in which we are forced to do a cast)
		public override IMemento<ArrayList> Restore(ArrayList o) 
		{
            System.Collections.ArrayList original = o;
            WPFHelpers.Collections.PHIObservableCollectionWpf<TunItem> tunItems = (original[collIdx + 1] as WPFHelpers.Collections.PHIObservableCollectionWpf<TunItem>) ;
			
			// keep where we were
			TunItemPropertiesMemento m = new TunItemPropertiesMemento(collIdx, tunItemIdx, typeIdx, tunItems.ElementAt<TunItem>(tunItemIdx).Clone() as TunItem);

			// The flag is raised for the three assignments only and lowered right after, so edits
			// made by the user are not treated as undo or redo.
			tunItems[tunItemIdx].InUndoRedo = true ;
			
			// set back the simple values : TagLeft, Direction and TagRight
			tunItems[tunItemIdx].TagLeft = (savedTunItem as TunItem).TagLeft ;
			tunItems[tunItemIdx].Direction = (savedTunItem as TunItem).Direction ;
			tunItems[tunItemIdx].TagRight = (savedTunItem as TunItem).TagRight ;

			tunItems[tunItemIdx].InUndoRedo = false;

            // The warning marker is hidden only when no warning text is left; a remaining warning
            // keeps its current visibility.
            if (string.IsNullOrEmpty(tunItems[tunItemIdx].Warning))
            {
                tunItems[tunItemIdx].WarningVisibility = System.Windows.Visibility.Collapsed;
            }


		    return m;
		}
	}
}
