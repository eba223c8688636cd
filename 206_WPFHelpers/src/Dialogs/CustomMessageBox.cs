using System.Windows;

namespace WPFHelpers.Dialogs
{
	/// <summary>
	/// MessageBox in the product's own style: shows a CustomMessageBoxDialog modally (over the
	/// given owner) and returns the button chosen.
	/// </summary>
	public static class CustomMessageBox
	{
		public static MessageBoxResult Show(string message) => Show(null, message, string.Empty, MessageBoxButton.OK, MessageBoxImage.None);
		public static MessageBoxResult Show(string message, string caption) => Show(null, message, caption, MessageBoxButton.OK, MessageBoxImage.None);
		public static MessageBoxResult Show(string message, string caption, MessageBoxButton button) => Show(null, message, caption, button, MessageBoxImage.None);
		public static MessageBoxResult Show(string message, string caption, MessageBoxButton button, MessageBoxImage icon) => Show(null, message, caption, button, icon);
		public static MessageBoxResult Show(string message, string caption, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult)
		{
			var dialog = new CustomMessageBoxDialog(message, caption, button, icon);
			// The default button takes the focus, so Enter picks it.
			switch (defaultResult)
			{
				case MessageBoxResult.OK: dialog.btOK.Focus(); break;
				case MessageBoxResult.Cancel: dialog.btCancel.Focus(); break;
				case MessageBoxResult.Yes: dialog.btYes.Focus(); break;
				case MessageBoxResult.No: dialog.btNo.Focus(); break;
			}
			dialog.ShowDialog();
			return dialog.Result;
		}
		public static MessageBoxResult Show(Window owner, string message) => Show(owner, message, string.Empty, MessageBoxButton.OK, MessageBoxImage.None);
		public static MessageBoxResult Show(Window owner, string message, string caption) => Show(owner, message, caption, MessageBoxButton.OK, MessageBoxImage.None);
		public static MessageBoxResult Show(Window owner, string message, string caption, MessageBoxButton button) => Show(owner, message, caption, button, MessageBoxImage.None);

		public static MessageBoxResult Show(Window owner, string message, string caption, MessageBoxButton button, MessageBoxImage icon)
		{
			var dialog = new CustomMessageBoxDialog(message, caption, button, icon);
			if (owner != null && owner.IsLoaded)
			{
				dialog.Owner = owner;
				dialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
			}
			dialog.ShowDialog();
			return dialog.Result;
		}
	}
}
