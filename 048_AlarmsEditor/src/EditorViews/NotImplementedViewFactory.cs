/*
 * View factory stub: both Create and ViewType throw NotImplementedException, so any use fails
 * immediately.
 */
using System;
using Editors;

namespace EditorViews
{
    internal class NotImplementedViewFactory : IViewFactory
    {
        public IView Create(ref IDocument a)
        {
            throw new NotImplementedException("Not implemented on Linux");
        }

        public Type ViewType => throw new NotImplementedException();
    }
}
