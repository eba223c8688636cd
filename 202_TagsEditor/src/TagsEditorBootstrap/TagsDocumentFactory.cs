/*
 * Supplies new TDocument instances and reports TDocument as the document type.
 */
namespace TagsEditorBootstrap
{
	using Editors;
	using System;
	using TagsEditor;
	
	internal class TagsDocumentFactory : IDocumentFactory
	{
		public IDocument Create()
		{
			return new TDocument();
		}
	
		public Type DocumentType
		{
			get
			{
				return typeof(TDocument);
			}
		}
	}
}
