/*
 * Redoes edits and moves the view to the recipe item an edit or an editor reference points at.
 * Redo reads the next redo memento before applying it, then selects the item it touched: a tag
 * grid row, or a smart item through static handler chains. Highlight routes a reference by its
 * Info text to a trigger tag picker, a matching grid row, the smart item handlers or a plain row
 * index. The smart item handler chains are static, so one registration serves every view, and
 * registering removes a matching handler first.
 */
using Editors;
using Editors.Controls;
using Kernel;
using Kernel.Messages;
using Memento;
using Microsoft.Win32;
using RecipeEditor.Mementos;
using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using WPFHelpers.Converters;
using WPFHelpers.Utils;

namespace RecipeEditor
{
	public partial class RecipeView : ScrollViewer, IView, ISelectable, IDisposable, INotifyPropertyChanged
	{
		// Public Methods
		public void Redo()
		{
			Memento.IMemento<ArrayList> memento = null;
			if (this.undoHistory.CanRedo)
			{
				// Peeking happens before Redo because this memento names the item that the redo is
				// about to change.
				memento = undoHistory.PeekRedo();
				if (memento is RecipeCompoundMemento<ArrayList>)
				{
					var recipeCompoundMemento = (RecipeCompoundMemento<ArrayList>)memento;
					if (recipeCompoundMemento.Size > 0)
					{
						// A compound memento is represented by its first child; an empty compound
						// is passed on unchanged.
						memento = recipeCompoundMemento.PeekAt(0);
					}
				}
				this.undoHistory.Redo();
				this.Document.IsDirty = true;
				// The as cast yields null for a memento that is not a RecipeMemento, and null
				// matches neither type test in SelectMementoItem, so nothing is selected.
				this.SelectMementoItem(memento as RecipeMemento);
			}
		}

		// Private Methods
		private void SelectMementoItem(RecipeMemento a)
		{
			// TypeIndex 0 selects a row in the tag grid and 1 drives the smart item handlers; any
			// other value selects nothing.
			if (this.recipeDocument.TypeIndex == 0)
			{
				if (a is RecipeEditingTagMemento)
				{
					this.dgTags.SelectedIndex = ((RecipeEditingTagMemento)a).ItemIndex;
				}
			}
			else if (this.recipeDocument.TypeIndex == 1)
			{
				if (a is RecipeSmartItemMemento)
				{
					// The three static notifications go out in this order, with the highlight
					// tagged "UndoRedo".
					OnHighlightSmartItem(new RecipeEditorReference("UndoRedo", ((RecipeSmartItemMemento)a).ItemIndex));
					OnSelectSmartItem(((RecipeSmartItemMemento)a).ItemIndex);
					OnUpdateRecipeDatagrid(((RecipeSmartItemMemento)a).ItemIndex);
				}
			}
		}
		public void Highlight(EditorReference reference)
		{
			var o = reference as RecipeEditorReference;
			bool flag;
			
			flag = o != null;

			if (flag)
			{
				// Clearing the grid selection first stops a stale row from staying selected when
				// the target is a picker or a smart item.
				this.dgTags.SelectedIndex = -1;
				if (o.Info == "TriggerLoad")
				{
					// While the picker's name tag differs from its displayed text, the picker has
					// not caught up, so focusing is deferred to TagPicker_PropertyChanged and the
					// method returns.
					if (this.tpTriggerLoad.TPNameTag != this.tpTriggerLoad.GetTextObj().Valor)
					{
						this.tpTriggerLoad.RegisterOnPropertyChanged(new PropertyChangedEventHandler(TagPicker_PropertyChanged));
						return;
					}
					// If focus fails, the layout is updated and focus is tried once more.
					if (!this.tpTriggerLoad.GetFocus())
					{
						this.tpTriggerLoad.UpdateLayout();
						this.tpTriggerLoad.GetFocus();
					}
					this.tpTriggerLoad.SelectAllText();
				}
				else if (o.Info == "TriggerSave")
				{
					if (this.tpTriggerSave.TPNameTag != this.tpTriggerSave.GetTextObj().Valor)
					{
						this.tpTriggerSave.RegisterOnPropertyChanged(new PropertyChangedEventHandler(TagPicker_PropertyChanged));
						return;
					}
					if (!this.tpTriggerSave.GetFocus())
					{
						this.tpTriggerSave.UpdateLayout();
						this.tpTriggerSave.GetFocus();
					}
					this.tpTriggerSave.SelectAllText();
				}
				else if (o.Info == "RcpItem")
				{
					// The first row whose TagName equals the reference info is selected, scrolled
					// into view and focused; with no match, the grid stays unselected.
					foreach (var objecta in this.dgTags.Items)
					{
						var rcpItem = (RcpItem)objecta;
						if (!(rcpItem.TagName == o.GetReferenceInfo()))
							continue;
						this.dgTags.SelectedItem = rcpItem;
						this.dgTags.ScrollIntoView(this.dgTags.Items[this.dgTags.SelectedIndex]);
						this.dgTags.Focus();
						return;
					}
				}
				else if (o.Info == "SmartItem")
				{
					// Without handlers, or while document properties are shown, the smart
					// properties are opened instead and the reference is parked in
					// Events.LateHighlight.
					if (highlightSmartItemHandlers != null && !this.isDocProps)
					{
						highlightSmartItemHandlers(o);
					}
					else
					{
						if (this.selectSmartPropertiesHandler != null)
						{
							this.selectSmartPropertiesHandler(Settings.SmartConfig);
							isDocProps = false;
						}
						Events.LateHighlight = o;
					}
				}
				else
				{
					// Line is used as a row index, so 3 selects the fourth row and -1 leaves
					// nothing selected, which is why scrolling is skipped then.
					this.dgTags.SelectedIndex = o.Line;
					if (o.Line > -1)
					{
						this.dgTags.ScrollIntoView(dgTags.Items[dgTags.SelectedIndex]);
					}
				}
			}
		}
		private void TagPicker_PropertyChanged(object a, PropertyChangedEventArgs e)
		{
			TagPicker controlTagPicker;
			if (!(a is TagPicker))
			{
				return;
			}
			// Only a "NameTag" change means the deferred focus from Highlight can now be done.
			if (!(e.PropertyName == "NameTag"))
				return;
			controlTagPicker = a as TagPicker;
			if (!controlTagPicker.GetFocus())
			{
				controlTagPicker.UpdateLayout();
				controlTagPicker.GetFocus();
			}
			controlTagPicker.SelectAllText();
			// The handler unsubscribes itself after the first use, so each deferral focuses the
			// picker once.
			controlTagPicker.UnregisterOnPropertyChanged(new PropertyChangedEventHandler(TagPicker_PropertyChanged));
		}

		/// <summary>
		/// Event for when the smart item should be selected in the GUI
		/// </summary>
		/// <param name="reference"></param>
		[SuppressMessage("ReSharper", "DelegateSubtraction")]
		public static void OnHighlightSmartItem(EditorReference reference)
		{
			if (RecipeView.highlightSmartItemHandlers == null)
				return;
			// With no subscribers the call does nothing.
			RecipeView.highlightSmartItemHandlers(reference);
		}
		/// <summary>
		/// Register the HighLightSmartItemEvent
		/// </summary>
		/// <param name="handler">The method that will handle the event</param>
		public static void RegisterHighlightSmartItemEvent(HighlightSmartItem handler)
		{
			UnregisterHighlightSmartItemEvent(handler);
			RecipeView.highlightSmartItemHandlers += handler;
		}
		/// <summary>
		/// Unregister the HighlightSmartitemEvent
		/// </summary>
		/// <param name="handler">The method that will handle the event</param>
		public static void UnregisterHighlightSmartItemEvent(HighlightSmartItem handler)
		{
			if (highlightSmartItemHandlers == null)
				return;
			// Entries are matched by method only, and each match subtracts the given handler.
			var array = highlightSmartItemHandlers.GetInvocationList();
			for (int i = 0; i < array.Length; i++)
			{
				if (array[i].Method == handler.Method)
				{
					RecipeView.highlightSmartItemHandlers -= handler;
				}
			}
		}

		/// <summary>
		/// Event for requesting the smart item be selected
		/// </summary>
		/// <param name="index"></param>
		[SuppressMessage("ReSharper", "DelegateSubtraction")]
		public static void OnSelectSmartItem(int index)
		{
			if (RecipeView.selectSmartItemHandlers == null)
				return;
			RecipeView.selectSmartItemHandlers(index);
		}
		/// <summary>
		/// Register the SelectSmartItemEvent
		/// </summary>
		/// <param name="handler">The method that will handle the event</param>
		public static void RegisterSelectSmartItemEvent(SelectSmartItem handler)
		{
			if (selectSmartItemHandlers != null)
				UnregisterSelectSmartItemEvent(handler);
			// The earlier unregister stops a repeated registration of the same handler from
			// stacking.
			selectSmartItemHandlers += handler;
		}
		/// <summary>
		/// Unregister the SelectSmartItemEvent
		/// </summary>
		/// <param name="handler">The method that was handling the event</param>
		public static void UnregisterSelectSmartItemEvent(SelectSmartItem handler)
		{
			if (selectSmartItemHandlers == null)
				return;
			var invocationList = RecipeView.selectSmartItemHandlers.GetInvocationList();
			for (int i = 0; i < invocationList.Length; i++)
			{
				if (invocationList[i].Method == handler.Method)
				{
					RecipeView.selectSmartItemHandlers -= handler;
				}
			}
		}
	}
}
