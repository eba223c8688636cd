/*
 * A WPF window that loads its XAML layout, then calls a helper with "Suite".
 */
using System.Windows;

namespace TagsEditor;

public partial class TagBrowser : Window
{
	public TagBrowser()
	{
		InitializeComponent();
		// Runs after InitializeComponent, so the window's XAML content is already loaded.
		WPFHelpers.ConfigurationHelper.SetWindowImage(this, "Suite");
	}
}
