/*
 * Creates a fresh VXLDocument on each call and reports VXLDocument as its type.
 */
using System;
using Editors;
using VXLEditor;

namespace DocumentEditor;

internal class DocumentFactory : IDocumentFactory
{
	public IDocument Create()
	{
		return new VXLDocument();
	}

	public Type DocumentType => typeof(VXLDocument);
}
