/*
 * Supplies fresh OPCDADocument instances to callers holding an IDocumentFactory.
 */
using System;
using Editors;

namespace OPCDAClientEditor;

public class OPCDADocumentFactory : IDocumentFactory
{
    /// <summary>
    /// Explicit implementation, so Create is callable only through the interface.
    /// </summary>
    IDocument IDocumentFactory.Create() => new OPCDADocument();
    public Type DocumentType => typeof(OPCDADocument);
}
