/*
 * Lets the editor framework create empty RBSDocument instances and report their type.
 */
using System;
using Editors;

namespace RuleBasedSystemEditor
{
	public class RBSDocumentFactory : IDocumentFactory
	{
		public IDocument Create() => new RBSDocument();

		public Type DocumentType => typeof(RBSDocument);
	}
}
