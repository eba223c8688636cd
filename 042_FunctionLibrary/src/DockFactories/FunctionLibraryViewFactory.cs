/*
 * Creates the view for function library documents: Create builds a FunctionLibraryDock and hands
 * it the document, while ViewType reports that dock type to the caller.
 */
using System;
using Editors;
using FunctionLibrary;
using FunctionLibrary.DockableWindows;

namespace DockFactories
{

    internal class FunctionLibraryViewFactory : IViewFactory
    {

        public IView Create(ref IDocument document)
        {
            FunctionLibraryDock view = new FunctionLibraryDock();

            // The "as" cast yields null when the document is some other type, and that null is
            // passed on to CreateView.
            view.CreateView(document as FunctionLibraryDocument);

            return view;
        }

        public Type ViewType
        {
            get
            {
                return typeof(FunctionLibraryDock);
            }
        }
    }


}
