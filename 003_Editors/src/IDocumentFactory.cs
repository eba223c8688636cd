/*
 * Creates documents and reports the Type of document it produces.
 */
using System;

namespace Editors
{
    public interface IDocumentFactory
    {
        IDocument Create();
        Type DocumentType { get; }
    }
}
