/*
 * Implements IDocumentFactory by returning a new OPCUADocument from each Create call.
 */
using System;
using Editors;
namespace OPCUAClientEditor;

public class OPCUADocumentFactory : IDocumentFactory
{
	public IDocument Create()
	{
		return new OPCUADocument();
	}

	/// <summary>
	/// Matches the concrete type Create returns.
	/// </summary>
	public Type DocumentType => typeof(OPCUADocument);

	public OPCUADocumentFactory()
	{
	}
}
