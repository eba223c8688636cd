/*
 * Reverses and reapplies query-list edits kept in a memento history, then mirrors each one onto
 * the document, the queries collection and the query name combo box. Undo and Redo each read the
 * top history entry before the history moves, reduce a compound entry to one removal, insert or
 * rename step, and pass it to ApplyMemento as a numeric action code. Both raise
 * document._isUndoRedo while they run and finish by syncing the Delete and Rename buttons to
 * whether any queries remain.
 */
using global::System;
using global::System.Collections;
using global::System.Collections.Generic;
using global::System.Collections.ObjectModel;
using global::System.ComponentModel;
using global::System.Diagnostics;
using global::System.Linq;
using global::System.Reflection;
using global::System.Text;
using global::System.Text.RegularExpressions;
using global::System.Threading;
using global::System.Threading.Tasks;
using global::System.Windows;
using global::System.Windows.Automation;
using global::System.Windows.Controls;
using global::System.Windows.Data;
using global::System.Windows.Input;
using global::System.Windows.Media;
using global::System.Windows.Media.Imaging;
using global::System.Windows.Shapes;

using Editors;
using Memento;
using WPFHelpers;
using Undo;
using UndoInsertCommands;
using UndoRemoveCommands;
using UndoRemoveCommands2;
using UndoReplaceCommands;

namespace DatabaseEditor
{
	public partial class DBView : ICommunicationView
	{
		public void Undo()
		{
			if (history.CanUndo == false)
				return;

			// The flag stays raised for the whole undo and is lowered only as the last step.
			document._isUndoRedo = true;
			// Peeked before history.Undo() so the entry being undone is known afterwards.
			IMemento<ArrayList> memento = history.PeekUndo();
			// For a compound entry, only its first removal, insert or replace child is applied to
			// the view; if none matches, the history still undoes but no branch below runs.
			if (memento.GetType() == typeof(CompoundMemento<ArrayList>))
			{
				for (int i = 0; i < ((CompoundMemento<ArrayList>) memento).Size; i++)
				{
					IMemento<ArrayList> m = ((CompoundMemento<ArrayList>) memento).PeekAt(i);
					if (m.GetType() == typeof(ListItemRemovalMemento) || m.GetType() == typeof(InsertItemMemento) || m.GetType() == typeof(ReplaceItemMemento))
					{
						memento = m;
						break;
					}
				}
			}
			history.Undo();

			// The action code follows the memento type, not the direction, so undoing a removal
			// memento still removes its stored item.
			if (memento.GetType() == typeof(ListItemRemovalMemento))
				ApplyMemento(0, (UndoableChange)memento);
			else if (memento.GetType() == typeof(InsertItemMemento))
				ApplyMemento(1, (UndoableChange)memento);
			else if (memento.GetType() == typeof(ReplaceItemMemento))
				ApplyMemento(2, (UndoableChange)memento);
			// Undo hands the dirty state to the history, while Redo always marks the document
			// dirty.
			history.ClearIsDirty(document);

			// The buttons change only when both share one state; with zero queries and both
			// enabled, both become disabled, and a mixed pair is left as it is.
			if (document.Queries.Count > 0)
			{
				if (!DeleteButton.IsEnabled && !RenameButton.IsEnabled)
				{
					DeleteButton.IsEnabled = true;
					RenameButton.IsEnabled = true;
				}
			}
			else if (DeleteButton.IsEnabled && RenameButton.IsEnabled)
			{
				DeleteButton.IsEnabled = false;
				RenameButton.IsEnabled = false;
			}
			document._isUndoRedo = false;
		}

		public int UndoCount
		{
			get
			{
				return history.UndoCount;
			}
		}

		public int RedoCount
		{
			get
			{
				return history.RedoCount;
			}
		}

		public void Redo()
		{
			if (history.CanRedo == false)
				return;

			document._isUndoRedo = true;
			IMemento<ArrayList> memento = history.PeekRedo();
			if (memento.GetType() == typeof(CompoundMemento<ArrayList>))
			{
				for (int i = 0; i < ((CompoundMemento<ArrayList>) memento).Size; i++)
				{
					IMemento<ArrayList> m = ((CompoundMemento<ArrayList>) memento).PeekAt(i);
					// Redo picks ReplaceItemSwapMemento where Undo picks ReplaceItemMemento, and
					// sends it as action 3.
					if (m.GetType() == typeof(ListItemRemovalMemento) || m.GetType() == typeof(InsertItemMemento) || m.GetType() == typeof(ReplaceItemSwapMemento))
					{
						memento = m;
						break;
					}
				}
			}
			history.Redo();

			if (memento.GetType() == typeof(ListItemRemovalMemento))
				ApplyMemento(0, (UndoableChange)memento);
			else if (memento.GetType() == typeof(InsertItemMemento))
				ApplyMemento(1, (UndoableChange)memento);
			else if (memento.GetType() == typeof(ReplaceItemSwapMemento))
				ApplyMemento(3, (UndoableChange)memento);
			document.IsDirty = true;

			if (document.Queries.Count > 0)
			{
				if (!DeleteButton.IsEnabled && !RenameButton.IsEnabled)
				{
					DeleteButton.IsEnabled = true;
					RenameButton.IsEnabled = true;
				}
			}
			else if (DeleteButton.IsEnabled && RenameButton.IsEnabled)
			{
				DeleteButton.IsEnabled = false;
				RenameButton.IsEnabled = false;
			}
			document._isUndoRedo = false;
		}

		private void ApplyMemento(int action, UndoableChange change)
		{
			// Codes: 0 removes, 1 inserts, 2 renames to the primary label, 3 renames to the
			// secondary label.
			switch (action)
			{
				case 0:
					{
						ListItemRemovalMemento removalMemento = (ListItemRemovalMemento)change;
						document.RemoveQuery((DBQuery)removalMemento.GetItem());
						// Clearing ItemsSource first makes the combo rebind and show the changed
						// query list.
						cbNameQuery.ItemsSource = null;
						cbNameQuery.ItemsSource = SettingsForCombo.QueriesForCombo;
						// Selection moves to the last entry in queries before currentQuery is
						// removed from that list.
						SelectedQuery = queries[queries.Count - 1];
						queries.Remove(currentQuery);
					}
					break;
				case 1:
					{
						InsertItemMemento insertMemento = (InsertItemMemento)change;
						// currentQuery joins queries before the memento's item is added to the
						// document and selected.
						queries.Add(currentQuery);
						document.AddQuery((DBQuery)insertMemento.GetItem());
						cbNameQuery.ItemsSource = null;
						cbNameQuery.ItemsSource = SettingsForCombo.QueriesForCombo;
						SelectedQuery = (DBQuery)insertMemento.GetItem();
					}
					break;
				case 2:
					{
						string newName = ((ReplaceItemMemento)change).GetPrimaryLabel();
						DBQuery query = currentQuery;
						string originalName = query.Name;
						// The current query is taken out of the document before RenameQuery gives
						// it newName.
						document.RemoveQuery(currentQuery);
						document.RenameQuery(query, newName);
						cbNameQuery.ItemsSource = null;
						cbNameQuery.ItemsSource = SettingsForCombo.QueriesForCombo;
						SelectedQuery = query;
						// The old name, captured before the rename, lets the group entry be
						// relabelled.
						RenameGroupItem(originalName, newName);
					}
					break;
				case 3:
					{
						string newName = ((ReplaceItemSwapMemento)change).GetSecondaryLabel();
						DBQuery query = currentQuery;
						string originalName = query.Name;
						document.RemoveQuery(currentQuery);
						document.RenameQuery(query, newName);
						cbNameQuery.ItemsSource = null;
						cbNameQuery.ItemsSource = SettingsForCombo.QueriesForCombo;
						SelectedQuery = query;
						RenameGroupItem(originalName, newName);
					}
					break;
			}
		}
	}
}
