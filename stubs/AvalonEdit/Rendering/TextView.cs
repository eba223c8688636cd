// Stand-in for ICSharpCode.AvalonEdit (outside library, not served by NuGet here): only the members this product calls.
using System.Windows;

namespace ICSharpCode.AvalonEdit.Rendering
{
	/// <summary>
	/// The view that draws the text; this stand-in draws nothing, it only takes part in input events (Drop ...).
	/// </summary>
	public class TextView : FrameworkElement
	{
		public TextView()
		{
			AllowDrop = true;
		}
	}
}
