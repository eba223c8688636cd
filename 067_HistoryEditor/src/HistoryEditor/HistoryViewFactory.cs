using System;

using Editors;
using HistoryEditor.DockableContent;

namespace HistoryEditor
{
	/// <summary>
	/// Factory class that produces a new View.
	/// </summary>
	// IViewFactory creates instances of the IView implementation.
	public class HistoryViewFactory : IViewFactory
	{
		/// <summary>
		/// Creates the view and existing docked window from an IDocument.
		/// </summary>
		/// <param name="doc">The document object implementing the required interface</param>
		public IView Create(ref IDocument doc)
		{
			// The view is created before FillView, because FillView is called on dv.HistoryView.
			HistoryDock dv = new HistoryDock();
			// A document that is not a HistoryDocument reaches both calls as null.
			dv.CreateView(doc as HistoryDocument);
			dv.HistoryView.FillView(doc as HistoryDocument);
			return dv;
		}

		public Type ViewType
		{
			get
			{
				// Returns the dock type, matching the object Create returns.
				return typeof(HistoryEditor.DockableContent.HistoryDock);
			}
		}
	}
}
