using System;
using Editors;

namespace LanguageEditor
{
	/// <summary>
	/// Language document factory.
	/// </summary>
	public class LanguageDocumentFactory : IDocumentFactory
	{// Methods -------------------------------------------------------------------------


		/// <summary> Creates a new language document instance. </summary>
		IDocument IDocumentFactory.Create()
		{
			// Each call yields a separate, empty document, and the editor assigns it its path and
			// owner afterwards.
			return new LanguageDocument();
		}

		/// <summary> The type of the created document. </summary>
		public Type DocumentType
		{
			get { return typeof(LanguageDocument); }
		}//EDP


	}//EOC
}//EON
