/*
 * Supplies the editor framework with new driver documents and reports DriverDocument as the type
 * it produces.
 */
using System;
using Editors;

using DriverEditor;

namespace DocumentFactories
{
    internal class DocumentFactory: IDocumentFactory
    {
        public IDocument Create()
        {
           return new DriverDocument();
        }
        public Type DocumentType { get { return typeof(DriverDocument); } }
    }
}
