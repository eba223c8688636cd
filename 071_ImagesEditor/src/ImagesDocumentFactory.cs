/*
 * Lets the editor framework create blank images documents through IDocumentFactory: each Create
 * call returns a new ImagesDocument, and DocumentType reports that same type.
 */
using System;
using Editors;

//--------------------------------------------------------------------------------------------------
namespace ImagesEditor
{
    //--------------------------------------------------------------------------------------------------
    public class ImagesDocumentFactory: IDocumentFactory
    {
        public IDocument Create()
        {
            return new ImagesDocument();
        }
        public Type DocumentType{get{ return typeof(ImagesDocument);}}
    }
    //--------------------------------------------------------------------------------------------------
}
