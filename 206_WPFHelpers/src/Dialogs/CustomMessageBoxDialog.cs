using System.Drawing;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace WPFHelpers.Dialogs
{
	internal partial class CustomMessageBoxDialog : Window
	{
		/// <summary>
		/// Set only while a non-Tab, non-System key is held, so a button pressed from the keyboard
		/// can tell it must wait for the release.
		/// </summary>
		private bool isKeyDown;

		/// <summary>
		/// Once set, the next key release anywhere in the dialog closes it, whichever key that is.
		/// </summary>
		private bool closeOnKeyUp;

		/// <summary>
		/// Stays MessageBoxResult.None (the enum's zero value) when the window is closed without
		/// pressing a button.
		/// </summary>
		private MessageBoxResult result;

		/// <summary>Get/Set the title of the message box.</summary>
		public new string Title
		{
			get
			{
				return base.Title;
			}
			set
			{
				base.Title = value;
			}
		}

		/// <summary>Get/Set the message to display.</summary>
		public string Message
		{
			get
			{
				return tbMessage.Text;
			}
			set
			{
				tbMessage.Text = value;
			}
		}

		/// <summary>Get/Set the result chosen by the user.</summary>
		public MessageBoxResult Result
		{
			get
			{
				return result;
			}
			set
			{
				result = value;
			}
		}

		/// <summary>Constructor</summary>
		/// <param name="message">The message to display.</param>
		public CustomMessageBoxDialog(string message)
		{
			InitializeComponent();
			Message = message;
			// Without an image the icon column collapses, so the message starts at the left edge.
			imgMessageBox.Visibility = Visibility.Collapsed;
			SetButtons(MessageBoxButton.OK);
		}

		/// <summary>Constructor</summary>
		/// <param name="message">The message to display.</param>
		/// <param name="strTitle">Title text</param>
		public CustomMessageBoxDialog(string message, string strTitle)
		{
			InitializeComponent();
			Message = message;
			Title = strTitle;
			imgMessageBox.Visibility = Visibility.Collapsed;
			SetButtons(MessageBoxButton.OK);
		}

		/// <summary>Constructor</summary>
		/// <param name="message">The message to display.</param>
		/// <param name="strTitle">Title text</param>
		/// <param name="buttons">Determins the buttons and their layou</param>
		public CustomMessageBoxDialog(string message, string strTitle, MessageBoxButton buttons)
		{
			InitializeComponent();
			Message = message;
			Title = strTitle;
			imgMessageBox.Visibility = Visibility.Collapsed;
			SetButtons(buttons);
		}

		/// <summary>Constructor</summary>
		/// <param name="message">The message to display.</param>
		/// <param name="strTitle">Title text</param>
		/// <param name="buttons">Determins the buttons and their layou</param>
		/// <param name="image">Determins the image to display.</param>
		public CustomMessageBoxDialog(string message, string strTitle, MessageBoxButton buttons, MessageBoxImage image)
		{
			InitializeComponent();
			Message = message;
			Title = strTitle;
			SetImage(image);
			SetButtons(buttons);
		}

		/// <summary>Shows the buttons that belong to the given choice and focuses the default one.</summary>
		/// <param name="boxButtons">The buttons to show.</param>
		public void SetButtons(MessageBoxButton boxButtons)
		{
			// The buttons dock right in reverse order, so visible ones always read OK or Yes, No,
			// Cancel from left to right. The first button gets focus, so Enter or Space presses
			// it.
			switch (boxButtons)
			{
				case MessageBoxButton.OKCancel:
					btOK.Visibility = Visibility.Visible;
					btOK.Focus();
					btCancel.Visibility = Visibility.Visible;
					btYes.Visibility = Visibility.Collapsed;
					btNo.Visibility = Visibility.Collapsed;
					break;
				case MessageBoxButton.YesNoCancel:
					btYes.Visibility = Visibility.Visible;
					btYes.Focus();
					btNo.Visibility = Visibility.Visible;
					btCancel.Visibility = Visibility.Visible;
					btOK.Visibility = Visibility.Collapsed;
					break;
				case MessageBoxButton.YesNo:
					btYes.Visibility = Visibility.Visible;
					btYes.Focus();
					btNo.Visibility = Visibility.Visible;
					btOK.Visibility = Visibility.Collapsed;
					btCancel.Visibility = Visibility.Collapsed;
					break;
				// Any value other than the three named choices falls back to a single OK button.
				default:
					btOK.Visibility = Visibility.Visible;
					btOK.Focus();
					btYes.Visibility = Visibility.Collapsed;
					btNo.Visibility = Visibility.Collapsed;
					btCancel.Visibility = Visibility.Collapsed;
					break;
			}
		}

		/// <summary>Fills the image with the matching system icon and shows it</summary>
		/// <param name="image">Custom image to show.</param>
		private void SetImage(MessageBoxImage image)
		{
			System.Drawing.Icon icon;
			switch (image)
			{
				case MessageBoxImage.Error:
					icon = SystemIcons.Error;
					break;
				case MessageBoxImage.Question:
					icon = SystemIcons.Question;
					break;
				case MessageBoxImage.Exclamation:
					icon = SystemIcons.Exclamation;
					break;
				case MessageBoxImage.Information:
					icon = SystemIcons.Information;
					break;
				// Every named image value maps to one of the four cases, so only None gets here.
				// The image is still made visible, leaving an empty 32x32 slot plus its margin.
				default:
					icon = null;
					break;
			}
			if (icon != null)
			{
				imgMessageBox.Source = ToImageSource(icon);
			}
			imgMessageBox.Visibility = Visibility.Visible;
		}

		/// <summary>Handles the OK button</summary>
		/// <param name="sender">Sender</param>
		/// <param name="e">RoutedEventArgs</param>
		private void OnOkClick(object sender, RoutedEventArgs e)
		{
			Result = MessageBoxResult.OK;
			// If a key is held, closing waits for OnPreviewKeyUp, so the release reaches this
			// dialog and not the window below it. The same rule applies to every button handler.
			if (isKeyDown)
			{
				closeOnKeyUp = true;
			}
			else
			{
				base.Close();
			}
		}

		/// <summary>Handles the Cancel button</summary>
		/// <param name="sender">Sender</param>
		/// <param name="e">Event args</param>
		private void OnCancelClick(object sender, RoutedEventArgs e)
		{
			Result = MessageBoxResult.Cancel;
			if (isKeyDown)
			{
				closeOnKeyUp = true;
			}
			else
			{
				base.Close();
			}
		}

		/// <summary>Handles the Yes button</summary>
		/// <param name="sender">The sender</param>
		/// <param name="e">RoutedEventArgs</param>
		private void OnYesClick(object sender, RoutedEventArgs e)
		{
			Result = MessageBoxResult.Yes;
			if (isKeyDown)
			{
				closeOnKeyUp = true;
			}
			else
			{
				base.Close();
			}
		}

		/// <summary>Handles the No button</summary>
		/// <param name="sender">The sender</param>
		/// <param name="e">RoutedEventArgs</param>
		private void OnNoClick(object sender, RoutedEventArgs e)
		{
			Result = MessageBoxResult.No;
			if (isKeyDown)
			{
				closeOnKeyUp = true;
			}
			else
			{
				base.Close();
			}
		}

		private ImageSource ToImageSource(System.Drawing.Icon icon)
		{
			// Int32Rect.Empty takes the whole icon bitmap.
			return System.Windows.Interop.Imaging.CreateBitmapSourceFromHIcon(icon.Handle, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
		}

		/// <summary>Remembers that a key is held down, so a button pressed by keyboard closes the box on key up</summary>
		/// <param name="sender">The sender</param>
		/// <param name="e">The KeyEventArgs</param>
		private void OnPreviewKeyDown(object sender, KeyEventArgs e)
		{
			// Tab only moves focus, and System covers Alt combinations such as access keys.
			// Neither sets the flag, so a button activated with Alt closes at once.
			if (e.Key == Key.Tab || e.Key == Key.System)
			{
				return;
			}
			isKeyDown = true;
		}

		/// <summary>Handles the keyup procces</summary>
		/// <param name="sender">The sender</param>
		/// <param name="e">The KeyEventArgs</param>
		private void OnPreviewKeyUp(object sender, KeyEventArgs e)
		{
			if (closeOnKeyUp)
			{
				// This runs during the preview phase, so it happens before the key-up reaches the
				// focused control.
				base.Close();
			}
			isKeyDown = false;
		}
	}
}
