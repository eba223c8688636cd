namespace LanguageEditor
{
	/// <summary>
	/// Holds no members; it creates no views.
	/// </summary>
	public class LanguageViewFactory
	{
	}//EOC
}//EON
