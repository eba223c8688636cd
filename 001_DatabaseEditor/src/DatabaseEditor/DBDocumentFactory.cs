/*
 * Factory that gives the editor framework a new, empty DBDocument and reports DBDocument as its
 * type.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using DatabaseEditor;
using Editors;

namespace DatabaseEditor
{
    public class DBDocumentFactory : IDocumentFactory
    {
        IDocument IDocumentFactory.Create()
        {
            return new DBDocument();
        }

        public Type DocumentType => typeof(DBDocument);
    }
}
