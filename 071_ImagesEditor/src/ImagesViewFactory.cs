/*
 * Builds the editor view for an images document: a new ImagesDock hosting an ImagesView over that
 * document.
 */
namespace ImagesEditor
{
    using Editors;
    using global::ImagesEditor.DockableWindows;
    using System;

    public class ImagesViewFactory : IViewFactory
    {
        public IView Create(ref IDocument doc)
        {
            ImagesDock dock = new ImagesDock();
            // The as cast gives null for a non-images document, and doc is never reassigned.
            ImagesView view = new ImagesView(doc as ImagesDocument);
            dock.SetContent(view);
            return dock;
        }

        public Type ViewType
        {
            get => typeof(ImagesDock);
        }
    }
}
