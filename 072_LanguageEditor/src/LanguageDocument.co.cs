/*
 * Sets the document's language fields to empty defaults when it is constructed, and makes disposal
 * run the base cleanup only once.
 */
using ConfigSuite;

namespace LanguageEditor;

public partial class LanguageDocument
{
	private bool _disposed;

	#region Constructors

	public LanguageDocument()
	{
		// init non nullable fields
		_applicationLanguage = "";
		_languages = new List<Language>();
	}

	#endregion

	#region Destructor

	protected override void Dispose(bool disposing)
	{
		if (!_disposed)
		{
			base.Dispose(disposing);
			_disposed = true;
		}
	}

	#endregion
}
