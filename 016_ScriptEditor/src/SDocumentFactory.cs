/*
 * Supplies the editor framework with new, empty script documents and reports their concrete type.
 */
using System;

using Kernel.Helpers;

using ConfigSuite.Internationalization;

using Editors;

namespace ScriptEditor
{
    public class SDocumentFactory : IDocumentFactory
    {
        IDocument IDocumentFactory.Create() { return new SDocument(); }
        public Type DocumentType { get { return typeof(SDocument); } }
    }
}
