/*
 * Builds a view for a document that is passed by ref, so the factory may replace the caller's
 * document reference.
 */
using System;

namespace Editors
{
    public interface IViewFactory
    {
        IView Create(ref IDocument doc);
        Type ViewType { get; }
    }
}
