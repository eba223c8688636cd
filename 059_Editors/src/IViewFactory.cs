/*
 * Builds views for documents and reports the view Type produced.
 */
#nullable disable
using System;

namespace Editors
{
    public interface IViewFactory
    {
        /// <summary>
        /// The document is passed by ref, so the factory can replace the caller's IDocument
        /// reference.
        /// </summary>
        IView Create(ref IDocument doc);
        Type ViewType { get; }
    }
}
