/*
 * Supplies tunneling views to the editor framework by creating a new TunnelingDock for each call
 * and reporting TunView as its view type.
 */
using System;
using Editors;
using System.Windows;
using TunnelingEditor;
using TunnelingEditor.DockableWindows;

namespace ViewFactories
{
	internal class TunnelingViewFactory : IViewFactory
	{
		#region IViewFactory Members

		public IView Create(ref IDocument doc)
		{
			TunnelingDock dock = new TunnelingDock();
			return dock.CreateView(doc as TunDocument);

		}

		public Type ViewType
		{
			get { return typeof(TunView); }
		}

		#endregion
	}
}
