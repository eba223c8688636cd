/*
 * Builds graphics views: each Create overload makes a new GraphicsDock, passes it the document
 * cast to GDocument, and returns the dock as the view.
 */
using Editors;
using Kernel.Tag;
using System;
using System.Windows;
using System.Windows.Threading;

namespace GraphicsViewBinding
{
  class GraphicsViewFactory : IViewFactory
  {
    public IView Create(ref IDocument document)
    {
      var view = new Graphics.DockableWindows.GraphicsDock();
      // The as cast passes null for any document that is not a GDocument.
      view.CreateView(document as Graphics.GDocument);
      return view;
    }
    public IView Create(ref IDocument document, bool isUserObject)
    {
      var view = new Graphics.DockableWindows.GraphicsDock(isUserObject);
      view.CreateView(document as Graphics.GDocument);
      return view;
    }
    public Type ViewType
    {
      get { return typeof(Graphics.GView); }
    }
  }
}
