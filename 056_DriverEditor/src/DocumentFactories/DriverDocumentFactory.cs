/*
 * Creates a new DriverDocument on every Create call and reports that same type through
 * DocumentType, tying this factory to it.
 */
using Editors;
using Kernel;
using Kernel.Logic;
using System;

namespace DocumentFactories
{
    internal class DriverDocumentFactory : IDocumentFactory
    {
        public IDocument Create()
        {
            return new DriverEditor.DriverDocument();
        }

        public Type DocumentType
        {
            get { return typeof(DriverEditor.DriverDocument); }
        }
    }
}
