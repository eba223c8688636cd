using Graphics;
using Graphics.Mementos;
using Graphics.Objects;
using Memento;
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using WPFHelpers;

namespace App.Undo.ZOrder
{
	/// <summary>
	/// Undo step for a stacking-order change; Restore moves the item back and returns the step that
	/// moves it forward again.
	/// </summary>
	internal class ZOrderMemento : GraphicsMemento
	{
		//Index que se cambia
		int indexItem;
		//Index original
		int indexSource;
		//Index final
		int indexTarget;
		//Nombre del hijo a cambiar
		object nameOfItem = null;

		public ZOrderMemento(int sourceIndex, int itemChanged, int targetIndex)
		{
			this.indexItem = itemChanged;
			this.indexSource = sourceIndex;
			this.indexTarget = targetIndex;
		}

		public ZOrderMemento(int sourceIndex, int itemChanged, int targetIndex, string name)
		{
			this.indexItem = itemChanged;
			this.indexSource = sourceIndex;
			this.indexTarget = targetIndex;
			this.nameOfItem = name;
		}

		public override IMemento<List<object>> Restore(List<object> state)
		{
			// The cast comes first, so only a null entry reaches the null check below.
			IGraphicObject item = (IGraphicObject)state[this.indexItem];

			if (item == null) return null;

			if (item is GGrouping && !string.IsNullOrEmpty((string)nameOfItem))
				item = ((GGrouping)item).FindChildByName((string)this.nameOfItem);

			//Obtengo el documento o el grupo padre
			GView _graphicsView = WPFHelper.GetVisualParent<GView>(item.Component);
			GDocument _document = ((AbstractGObject)item).ParentDocument;

			//Me guardo el index original de la variable para recuperarlo afuera, lo necesito para mostrar
			int originalIndex = _document.Items.IndexOf(item);

			//Creao nuevo memento
			IMemento<List<object>> restore = new ZOrderMemento(this.indexItem, this.indexSource, originalIndex, (string)this.nameOfItem);

			//Intercambio items
			state.RemoveAt(this.indexItem);
			// The item is removed before it is reinserted, so the source index counts positions
			// without the item in the list.
			state.Insert(this.indexSource, item);

			//Si estan visibles en pantalla
			if (_graphicsView != null)
			{
				//Swapeo visuales
				_graphicsView.topCanvas.Children.Remove(item.Component);
				// The visual goes one slot below the list position: a source index of 3 puts it at
				// child index 2, so a source index of 0 would make this -1.
				_graphicsView.topCanvas.Children.Insert(indexSource - 1, item.Component);
			}

			//Cambio el padre de la grafica
			_document.ChangeItemParent(item, this.indexTarget - originalIndex);
			((AbstractGObject)item).RefreshZIndex();

			// A single selected object is refreshed too, so its adorner stays in step with the new
			// stacking order.
			if ((_graphicsView?.SelectedObjects.Count == 1)) _graphicsView.SelectedObjects[0].RefreshZIndex();

			return restore;
		}
	}
}
