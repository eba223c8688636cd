/*
 * Produces new, empty TagsGroupDocument instances and reports TagsGroupDocument as the document
 * type it creates.
 */
using System;
using Editors;
using Kernel;
using TagsGroupEditor;

namespace DocumentFactories;

internal class TagsGroupDocumentFactory : IDocumentFactory
{
	Editors.IDocument IDocumentFactory.Create()
	{
		return new TagsGroupDocument();
	}

	public Type DocumentType => typeof(TagsGroupDocument);
}
