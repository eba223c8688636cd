/*
 * Creates documents and reports their Type; IEditor exposes one through DocFactory.
 */
#nullable disable
using System;

namespace Editors
{
    public interface IDocumentFactory
    {
        IDocument Create();
        Type DocumentType { get; }
    }
}
