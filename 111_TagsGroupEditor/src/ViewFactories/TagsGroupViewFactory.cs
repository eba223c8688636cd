/*
 * Creates tags group views by passing the document to a new TagsGroupDock.
 */
using System;
using Editors;

namespace ViewFactories
{
    class TagsGroupViewFactory : IViewFactory
    {
        public IView Create(ref IDocument e)
        {
            // A document that is not a TagsGroupDocument reaches CreateView as null.
            return new TagsGroupEditor.DockableWindows.TagsGroupDock().CreateView(e as TagsGroupEditor.TagsGroupDocument);
        }



        public Type ViewType { get { return typeof(TagsGroupEditor.DockableWindows.TagsGroupDock); } }
    }
}
