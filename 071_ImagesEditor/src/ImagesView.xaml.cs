/*
 * Shows the image files of an images document's folder as two lists, a detail list with a
 * full-size preview and a thumbnail list, and lets the user paste, insert, replace, delete and
 * search images. Both lists always receive the same ImagesItem objects in the same order, and the
 * two selection handlers copy the selected index between them, so insert, replace and delete each
 * touch both lists. Files are copied into or deleted from FolderPath on disk before the lists are
 * changed. Other editors can veto a delete through the static PreviewRemoveImage event. Dispose
 * sets a flag that stops an UpdateImages loop that is still running.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Controls;
using XamlAnimatedGif;
using System.Windows.Controls.Primitives;
using WPFHelpers.Controls.Images;
using static Kernel.Helpers.Paths;
using Microsoft.Win32;
using Kernel.Helpers;
using ConfigSuite.ProjectSettings;
using WPFHelpers.MockHelper;
using ConfigSuite.Internationalization;
using WPFHelpers.Dialogs;
using System.Linq;
using AvalonDock;
using static WPFHelpers.WPFHelper;
using ImagesEditor.DockableWindows;
using ImagesEditor.Objects.Properties;

namespace ImagesEditor
{
	public partial class ImagesView : ScrollViewer, INotifyPropertyChanged
	{
		/// <summary>
		/// Handlers return true when the image at the given path is still used somewhere, which
		/// makes DeleteImage refuse to delete it.
		/// </summary>
		public delegate bool PreviewRemoveImageHandler(string path);
		public delegate void SelectDocPropertiesHandler();
		public static event PreviewRemoveImageHandler PreviewRemoveImage;
		public event SelectDocPropertiesHandler SelectDocPropertiesEvent;

		/// <summary>
		/// Adds the handler so that it appears only once: any handler with the same method is
		/// removed first, and then the new one is added.
		/// </summary>
		public static void RegisterPreviewRemoveImage(PreviewRemoveImageHandler handler)
		{
			if (PreviewRemoveImage == null)
				PreviewRemoveImage += handler;
            else
            {
				UnregisterPreviewRemoveImage(handler);
				PreviewRemoveImage += handler;
			}
		}

		/// <summary>
		/// Removes every handler whose MethodInfo equals the given handler's method, whichever
		/// object it is bound to, so instances sharing a handler method are all unsubscribed.
		/// </summary>
		public static void UnregisterPreviewRemoveImage(PreviewRemoveImageHandler handler)
		{
			if (PreviewRemoveImage == null)
				return;

			// always store in separate variable!
			var invocationList = PreviewRemoveImage?.GetInvocationList();

			if (invocationList == null)
				return;

			var n = invocationList.Length;

			for (int i = 0; i < n; i++)
			{
				var c = invocationList[i];

				if (c.Method == handler.Method)
				{
					PreviewRemoveImage -= c as PreviewRemoveImageHandler;
				}
			}
		}

		/// <summary>
		/// Matches on the method name only, so a different method that happens to have the same
		/// name also counts as registered.
		/// </summary>
		public static bool IsPreviewRemoveImageRegistered(PreviewRemoveImageHandler prospectiveHandler)
		{
			if (PreviewRemoveImage != null)
			{
				var invocationList = PreviewRemoveImage.GetInvocationList();
				for (int i = 0; i < invocationList.Length; i++)
				{
					if (((PreviewRemoveImageHandler)invocationList[i]).Method.Name == prospectiveHandler.Method.Name)
						return true;
				}
			}
			return false;
		}

		/// <summary>
		/// The document whose Folder supplies FolderPath; it is disposed and set to null in
		/// Dispose(bool).
		/// </summary>
		private ImagesDocument m_settings;
		private string[] vImgExtensions = new string[] { ".png", ".jpg", ".jpeg", ".bmp", ".ico", ".tif", ".gif", ".jpe", ".jfif", ".tiff" };
		/// <summary>
		/// Folder of the last inserted file, used as the open dialog's start folder; being static,
		/// it is shared by every ImagesView.
		/// </summary>
		private static string path;
		private ImagesDocProperty imagesDocProperty;
		/// <summary>
		/// Backing delegate for the Selected event, combined and removed through the custom
		/// accessors below.
		/// </summary>
		private MouseButtonEventHandler m_selected;

		public ImagesView(ImagesDocument doc)
		{
			InitializeComponent();

			m_settings = doc;
			// Loading is queued on the dispatcher instead of being run here, so the constructor
			// returns before the folder is scanned.
			Dispatcher.BeginInvoke(new Action(() => this.UpdateImages()), null);
			lbxWindows.SelectionChanged += new SelectionChangedEventHandler(LbxImagesSelectionChanged);

			lbxThumbnail.SelectionChanged += new SelectionChangedEventHandler(LbxThumbnailSelectionChanged);

			m_settings.IsWindows = true;

			// Lets ImagesBrowser ask this view to reload its lists; Dispose undoes this
			// registration.
			WPFHelpers.Controls.ImagesBrowser.RegisterUpdateItemsEvent(UpdateImages);

			PreviewMouseDown += new MouseButtonEventHandler(ImagesView_PreviewMouseDown);

			this.PreviewKeyDown += new KeyEventHandler(ImagesView_PreviewKeyDown);
		}

		/// <summary>
		/// The dock is found either as the direct parent or as the parent of a wrapping Grid; any
		/// other layout leaves dock null and the click does nothing here.
		/// </summary>
		void ImagesView_PreviewMouseDown(object sender, MouseButtonEventArgs aea)
		{
			ImagesDock dock;
			if (Parent is Grid grid)
				dock = grid.Parent as ImagesDock;
			else
				dock = Parent as ImagesDock;

			if (dock == null)
				return;

			dock.Activate();
			((ManagedContent)dock).Manager.SelectDocument((ManagedContent)dock);

			if (SelectDocPropertiesEvent != null)
				SelectDocPropertiesEvent();
		}

		private void ImagesView_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			// Ctrl+V pastes files from the clipboard's file-drop list; files that are missing or
			// have no image extension are skipped, and the lists are sorted again afterwards.
			if (e.Key == Key.V && Keyboard.Modifiers == ModifierKeys.Control)
            {
				var fileDropList = Clipboard.GetFileDropList();
				if (fileDropList != null && fileDropList.Count > 0)
				{
					foreach (var file in fileDropList)
					{
						if (File.Exists(file) && IsValidExtension(file))
						{
							InsertImage(file);
						}
					}
					UpdateCmdList();
				}
			}
			else if (e.Key == Key.Delete)
			{
				DeleteImage();
			}

			// V is also a letter, so after Ctrl+V the code below still searches for a title
			// starting with V.
			var search = false;
			var firstChar = string.Empty;
			// Letter keys turn into their own uppercase name, e.g. Key.A gives "A", and digit keys
			// go through KeyToString, e.g. Key.NumPad3 gives "3".
			if ((int)e.Key >= (int)Key.A && (int)e.Key <= (int)Key.Z)
			{
				search = true;
				firstChar = e.Key.ToString();
			}
			else if ((int)e.Key >= (int)Key.D0 && (int)e.Key <= (int)Key.D9)
			{
				search = true;
				firstChar = KeyToString(e.Key.ToString());
			}
			else if ((int)e.Key >= (int)Key.NumPad0 && (int)e.Key <= (int)Key.NumPad9)
			{
				search = true;
				firstChar = KeyToString(e.Key.ToString());
			}

			if (!search)
				return;

			// Search within images on pressing keys
			foreach (var imgItem in lbxWindows.Items)
			{
				// Titles are uppercased, so the search ignores case, and the first item in list
				// order whose title matches is selected.
				if (((ImagesItem)imgItem).Title.ToUpper().StartsWith(firstChar))
				{
					lbxWindows.SelectedItem = imgItem;
					lbxWindows.ScrollIntoView(imgItem);
					break;
				}
			}
		}

		/// <summary>
		/// Turns main-keyboard and numpad digit key names into the digit, e.g. "D7" or "NumPad7"
		/// gives "7"; any other name gives an empty string.
		/// </summary>
		public string KeyToString(string key)
		{
			switch (key)
			{
				case "D0":
				case "NumPad0":
					{
						return "0";
					}
				case "D1":
				case "NumPad1":
					{
						return "1";
					}
				case "D2":
				case "NumPad2":
					{
						return "2";
					}
				case "D3":
				case "NumPad3":
					{
						return "3";
					}
				case "D4":
				case "NumPad4":
					{
						return "4";
					}
				case "D5":
				case "NumPad5":
					{
						return "5";
					}
				case "D6":
				case "NumPad6":
					{
						return "6";
					}
				case "D7":
				case "NumPad7":
					{
						return "7";
					}
				case "D8":
				case "NumPad8":

					{
						return "8";
					}
				case "D9":
				case "NumPad9":
					{
						return "9";
					}
				default:
					{
						return "";
					}
			}
		}
		
		/// <summary>
		/// The check ignores case and looks only at the end of the name, e.g. "photo.JPG" matches
		/// ".jpg", while "photo.webp" matches nothing and returns false.
		/// </summary>
		public bool IsValidExtension(string file)
		{
			string upperName = file.ToUpper().Clone() as string;

			for (int i = 0; i < vImgExtensions.Length; i++)
			{
				if (upperName.EndsWith(vImgExtensions[i].ToUpper()))
					return true;
			}

			return false;
		}

		#region public members
		public FrameworkElement Container => this;

		/// <summary>
		/// The setter uses an 'as' cast, so assigning a document that is not an ImagesDocument
		/// stores null.
		/// </summary>
		public Editors.IDocument Document { get => m_settings; set => m_settings = value as ImagesDocument; }

		public ImagesDocument Settings => this.m_settings;

		/// <summary>
		/// Used as a prefix for file names (FolderPath + Title); ImagesPath is the fallback when no
		/// document is set.
		/// </summary>
		public string FolderPath
		{
			get
			{
				if (this.Document != null)
					return Document.Folder;
				return Kernel.Helpers.Paths.ImagesPath;
			}
		}

		public void UpdateData()
		{
			Keyboard.Focus(this);
		}

		/// <summary>
		/// Any command name other than the two handled here is ignored.
		/// </summary>
		public void MenuCommand(string cmd)
		{
			switch (cmd)
			{
				case "DeleteImage":
					DeleteImage();
					return;
				case "InsertImage":
					InsertImage();
					return;
			}
		}

		public int UndoCount => 0;

		public int RedoCount => 0;

		public void Undo()
		{
		}

		public void Redo()
		{
		}

		public void Highlight(Kernel.Messages.EditorReference reference)
		{
		}

		public Kernel.Messages.EditorReference LateHighlight
		{
			get { return null; }
			set { }
		}

		/// <summary>
		/// Raises Selected with the cached property container as the sender and null event args.
		/// </summary>
		public void OnSelected()
		{
			if (m_selected != null)
				m_selected(getPropertyForDoc(), null);
		}
		public void OnSelected(Editors.BoolEventArgs e)
		{
			if (m_selected != null)
				m_selected(getPropertyForDoc(), null);
		}

		/// <summary>
		/// Created on first use and cached, so every call returns the same container for this view.
		/// </summary>
		public Editors.IPropertyContainer getPropertyForDoc()
		{
			if (imagesDocProperty == null)
				imagesDocProperty = new ImagesDocProperty((ImagesDocument)this.Document);

			return imagesDocProperty;
		}

		/// <summary>
		/// Each accessor repeats a compare-exchange until m_selected is swapped from the value it
		/// read, so a handler change made in between is not lost.
		/// </summary>
		public event MouseButtonEventHandler Selected
		{
			add
			{
				MouseButtonEventHandler handler, newHandler, current = m_selected;
				do
				{
					handler = current;
					newHandler = (MouseButtonEventHandler)Delegate.Combine(handler, value);
					current = System.Threading.Interlocked.CompareExchange(ref m_selected, newHandler, handler);
				} while (current != handler);
			}
			remove
			{
				MouseButtonEventHandler handler, newHandler, current = m_selected;
				do
				{
					handler = current;
					newHandler = (MouseButtonEventHandler)Delegate.Remove(handler, value);
					current = System.Threading.Interlocked.CompareExchange(ref m_selected, newHandler, handler);
				} while (current != handler);
			}
		}
		#endregion

		#region INotifyPropertyChanged
		/// <summary>
		/// this is the event to wire elsewhere
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;
		/// <summary>
		/// fires the event
		/// </summary>
		/// <param name="p"></param>
		protected void SetChanged(string p)
		{
			if (PropertyChanged == null) return;
			PropertyChanged(this, new PropertyChangedEventArgs(p));
		}

		#endregion

		#region Event Handlers
		/// <summary>
		/// Assigns the current value back through the setter, so whatever the ImagesDocument setter
		/// does runs once the view has loaded.
		/// </summary>
		private void WindowsViewLoaded(object sender, RoutedEventArgs e)
		{
			this.m_settings.IsWindows = this.m_settings.IsWindows;
		}

		private void ThumbnailViewLoaded(object sender, RoutedEventArgs e)
		{
			this.m_settings.IsThumbnail = this.m_settings.IsThumbnail;
		}
		#endregion

		#region Commands
		/// <summary>
		/// Inserts the files picked in a multi-select dialog; any exception is swallowed and the
		/// method returns false without sorting the lists again.
		/// </summary>
		private bool InsertImage()
		{
			OpenFileDialog openFileDialog = new OpenFileDialog();
			openFileDialog.Multiselect = true;
			openFileDialog.Filter = StringTable.ImageFilter;
			openFileDialog.FilterIndex = 7;
			// Starts in the folder of the last inserted file if it still exists, otherwise in My
			// Documents.
			if (Directory.Exists(path))
			{
				openFileDialog.InitialDirectory = path;
			}
			else
			{
				openFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
			}
			if (openFileDialog.ShowDialog() == true)
			{
				if (openFileDialog.FileNames.Length == 0)
					return false;

				try
				{
					string[] fileNames = openFileDialog.FileNames;
					foreach (string file in fileNames)
					{
						// For a name over 120 characters, No cancels the rest of the batch, while
						// Yes opens a new dialog by a recursive call and then goes on with the
						// remaining files.
						if (Kernel.Helpers.Paths.GetNameFromPath(file).Length > 120)
						{
							if (WPFHelpers.Dialogs.CustomMessageBox.Show(Application.Current.MainWindow,
								StringTable.ImageFilenameError + "\n" + StringTable.ImageFilenameChooseAnother,
								StringTable.ImageFilenameErrorTitle,
								MessageBoxButton.YesNo, MessageBoxImage.Warning) != MessageBoxResult.Yes)
								return false;

							InsertImage();
							continue;
						}

						InsertImage(file);
					}

					UpdateCmdList();
					return true;
				}
				catch (Exception)
				{
				}
			}

			return false;
		}

		/// <summary>
		/// Copies the file into FolderPath under its title, first asking for confirmation when a
		/// file with that title is already there.
		/// </summary>
		private void InsertImage(string fileName)
		{
			path = Kernel.Helpers.Paths.GetFolderFromPath(fileName);

			ImagesItem newItem = new ImagesItem(fileName);
			newItem.RegisterGetItemIndex(GetItemIndex);

			// New title: the file is copied, and a fresh item is built from the copy so that Path
			// points inside FolderPath and not at the source file.
			if (!File.Exists(FolderPath + newItem.Title))
			{
				File.Copy(fileName, FolderPath + newItem.Title);

				newItem = new ImagesItem(FolderPath + newItem.Title);
				newItem.SourceImage = newItem.updateImage(newItem.Path);
				lbxWindows.Items.Add(newItem);
				lbxThumbnail.Items.Add(newItem);
				return;
			}

			string message = String.Format(StringTable.InsertImage_ConfirmReplace, newItem.Title);
			if (Mock.notification.Show(Mock.MainWindow, message, StringTable.Warning,
				MessageBoxButton.YesNo) != MessageBoxResult.Yes)
				return;

			//Replace Image inside Editors
			ImagesItem temp = new ImagesItem();
			temp.UnregisterGetItemIndex(GetItemIndex);
			// Finds the list item showing the old file by title and keeps its index, so the code
			// can later tell whether the replaced image was the selected one.
			int index = -1;
			foreach (var item in lbxWindows.Items)
			{
				if (((ImagesItem)item).Title == newItem.Title)
				{
					temp = (ImagesItem)item;
					index = lbxWindows.Items.IndexOf(item);
					break;
				}
			}

			int selectedIndex = lbxWindows.SelectedIndex;
			lbxWindows.Items.Remove(temp);
			lbxThumbnail.Items.Remove(temp);
			var attributes = File.GetAttributes(FolderPath + temp.Title);

			// The read-only flag is cleared first so that File.Delete can remove the old copy.
			if (attributes.ToString().Contains(FileAttributes.ReadOnly.ToString()))
			{
				File.SetAttributes(FolderPath + temp.Title, FileAttributes.Normal);
			}
			File.Delete(FolderPath + temp.Title);
			File.Copy(fileName, FolderPath + newItem.Title);
			newItem = new ImagesItem(FolderPath + newItem.Title);
			newItem.SourceImage = newItem.updateImage(newItem.Path);
			lbxWindows.Items.Add(newItem);
			lbxThumbnail.Items.Add(newItem);

			// If the replaced image was not the selected one, the preview is left as it was.
			if (index != selectedIndex)
				return;

			// GIFs are played through XamlAnimatedGif and looped forever; other images are shown
			// as their decoded SourceImage.
			if (newItem.IsGif)
			{
				AnimationBehavior.SetSourceUri(
				imgWindows,
				new Uri(newItem.Path));

				AnimationBehavior.SetAutoStart(imgWindows, true);
				AnimationBehavior.SetRepeatBehavior(imgWindows, RepeatBehavior.Forever);
			}
			else
				imgWindows.Source = newItem.SourceImage;

			this.imgWindows.Height = newItem.Height;
			this.imgWindows.Width = newItem.Width;

			// The new item is selected by reference, so it is found in both lists whether or not
			// they are sorted.
			lbxWindows.SelectedItem = newItem;
			lbxThumbnail.SelectedItem = newItem;
		}

		/// <summary>
		/// Deletes the selected image file, but only after the user confirms and no
		/// PreviewRemoveImage handler reports it as in use.
		/// </summary>
		private void DeleteImage()
		{
			try
			{
				// The thumbnail index is checked but the item is read from lbxWindows; this works
				// because the selection handlers keep both indices the same.
				if (lbxThumbnail.SelectedIndex < 0)
				{
					WPFHelpers.Dialogs.CustomMessageBox.Show(WPFHelpers.MockHelper.Mock.MainWindow, StringTable.Images_NoImage, StringTable.Warning);
					return;
				}

				var imgItem = lbxWindows.SelectedItem as ImagesItem;
				if (imgItem == null)
				{
					return;
				}

				var confirmResult = WPFHelpers.Dialogs.CustomMessageBox.Show(
					string.Format(StringTable.Images_Delete_Confirm_Text,
								  imgItem.Title),
								  StringTable.Images_Delete_Confirm_Caption,
					MessageBoxButton.YesNo);

				if (confirmResult == MessageBoxResult.No)
				{
					return;
				}

				var inUse = false;
				if (PreviewRemoveImage != null)
				{
					var invocationList = PreviewRemoveImage.GetInvocationList();
					int i = 0;
					// Handlers are asked one at a time, and the first one that returns true stops
					// the loop.
					while (i < invocationList.Length)
					{
						if (((PreviewRemoveImageHandler)invocationList[i]).Invoke(imgItem.Path))
						{
							inUse = true;
							break;
						}

						i++;
					}
				}

				if (inUse)
				{
					Mock.notification.Show(Mock.MainWindow, ConfigSuite.Internationalization.StringTable.ImagesView_ImageInUse);
					return;
				}

				var attributes = File.GetAttributes(imgItem.Path);

				if (attributes.ToString().Contains(FileAttributes.ReadOnly.ToString()))
				{
					File.SetAttributes(imgItem.Path, FileAttributes.Normal);
				}

				File.Delete(imgItem.Path);
				imgWindows.Source = null;
				lbxWindows.Items.Remove(imgItem);
				lbxThumbnail.Items.Remove(imgItem);
			}
			catch (Exception)
			{
				Mock.notification.Show(Mock.MainWindow, ConfigSuite.Internationalization.StringTable.ImagesView_ImageInUse);
			}
		}

		/// <summary>
		/// Sets the same ascending Title sort on both lists' views, so both keep one order after
		/// items are added at the end.
		/// </summary>
		private void UpdateCmdList()
		{
			lbxWindows.Items.SortDescriptions.Clear();
			lbxThumbnail.Items.SortDescriptions.Clear();
			lbxWindows.Items.SortDescriptions.Add(new SortDescription("Title", ListSortDirection.Ascending));
			lbxThumbnail.Items.SortDescriptions.Add(new SortDescription("Title", ListSortDirection.Ascending));
		}

		#endregion Commands

		#region events

		private void LbxImagesSelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (lbxWindows.SelectedIndex >= 0)
			{
				var imgItem = lbxWindows.SelectedItem as ImagesItem;
				// The size is read with System.Drawing.Bitmap inside using, so the file handle is
				// released before the image is loaded again for display.
				if (File.Exists(((ImagesItem)lbxWindows.SelectedItem).Path))
				{
					using (var image = new System.Drawing.Bitmap(((ImagesItem)lbxWindows.SelectedItem).Path))
					{
						imgWindows.Width = image.Width;
						imgWindows.Height = image.Height;
					}

					// Copies the index into the thumbnail list; this works only while both lists
					// hold the same items in the same order.
					lbxThumbnail.SelectedIndex = lbxWindows.SelectedIndex;

					if (((ImagesItem)lbxWindows.SelectedItem).IsGif)
					{
						AnimationBehavior.SetSourceUri(
						imgWindows,
						new Uri(((ImagesItem)lbxWindows.SelectedItem).Path));

						AnimationBehavior.SetAutoStart(imgWindows, true);
						AnimationBehavior.SetRepeatBehavior(imgWindows, RepeatBehavior.Forever);
					}
					else
						imgWindows.Source = imgItem.updateImage(((ImagesItem)lbxWindows.SelectedItem).Path);
				}
				else
				{
					// A selected item whose file no longer exists is logged as an error and the
					// preview is left as it was.
					Logger.Log(LogLevel.MessageSeverity.Error, String.Format(StringTable.ImageError, ((ImagesItem)lbxWindows.SelectedItem).Path));
				}
			}
		}

		private void LbxThumbnailSelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (lbxThumbnail.SelectedIndex >= 0)
				lbxWindows.SelectedIndex = lbxThumbnail.SelectedIndex;
		}


		/// <summary>
		/// Opens a modal ThumbnailDlg only in thumbnail mode with an item selected, and the finally
		/// block disposes the dialog even if showing it fails.
		/// </summary>
		private void ThumbnailButtonClicked(object sender, MouseButtonEventArgs e)
		{
			var imgItem = lbxThumbnail.SelectedItem as ImagesItem;
			if (m_settings.IsThumbnail && imgItem != null)
			{
				var view = new Dialogs.ThumbnailDlg(
				   imgItem.Path,
				   imgItem.Height,
				   imgItem.Width);

				try
				{
					view.WindowStartupLocation = WindowStartupLocation.CenterOwner;

					Mock.notification.genericWindow = view;
					Mock.notification.genericWOwner = Mock.MainWindow;
					Mock.notification.GenericShowDialog();
				}
				finally
				{
					if (view != null)
					{
						((IDisposable)view).Dispose();
					}
				}
			}
		}
		#endregion

		#region public methods
		/// <summary>
		/// Reloads both lists from the folder; unlike UpdateImages there is no folder check and no
		/// periodic DoEvents.
		/// </summary>
		public void RefreshImages()
		{
			this.lbxWindows.Items.Clear();
			this.lbxThumbnail.Items.Clear();

			string[] images = Directory.GetFiles(FolderPath);

			foreach (string image in images)
			{
				if (!IsValidExtension(image))
					continue;

				ImagesItem item = new ImagesItem(image);
				item.RegisterGetItemIndex(GetItemIndex);
				lbxWindows.Items.Add(item);
				lbxThumbnail.Items.Add(item);
			}
		}

		/// <summary>
		/// Becomes true in Dispose(bool); a running UpdateImages loop then returns at its next
		/// file, and later Dispose calls return early.
		/// </summary>
		private bool inUpdate = false;

		/// <summary>
		/// The folder is read before the lists are cleared, and a missing folder returns early,
		/// leaving both lists as they were.
		/// </summary>
		private void UpdateImages()
		{
			if (!System.IO.Directory.Exists(FolderPath))
				return;

			string[] images = Directory.GetFiles(FolderPath);

			this.lbxWindows.Items.Clear();
			this.lbxThumbnail.Items.Clear();

			int count = 0;

			// count goes up for every file, images or not, so events are pumped when an image is
			// at position 0, 50, 100 and so on; e.g. an image at file 50 pumps, one at file 51
			// does not.
			foreach (string image in images)
			{
				if (inUpdate)
				{
					return;
				}

				if (IsValidExtension(image))
				{
					ImagesItem item = new ImagesItem(image);
					item.RegisterGetItemIndex(GetItemIndex);

					lbxWindows.Items.Add(item);
					lbxThumbnail.Items.Add(item);

					if (count % 50 == 0)
						WPFHelpers.WPFHelper.DoEvents();
				}

				count++;
			}
		}
		#endregion

		#region IDisposable Members

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Runs once, because inUpdate is set to true at the end and any later call returns at the
		/// top.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (inUpdate)
				return;

			if (disposing)
			{
				if (m_settings != null)
				{
					// New delegate instances still remove the earlier subscriptions, because
					// delegates with the same target and method compare as equal.
					lbxWindows.SelectionChanged -= new SelectionChangedEventHandler(LbxImagesSelectionChanged);
					lbxThumbnail.SelectionChanged -= new SelectionChangedEventHandler(LbxThumbnailSelectionChanged);

					WPFHelpers.Controls.ImagesBrowser.UnregisterUpdateItemsEvent(UpdateImages);

					this.PreviewKeyDown -= new KeyEventHandler(ImagesView_PreviewKeyDown);
					this.PreviewMouseDown -= new MouseButtonEventHandler(ImagesView_PreviewMouseDown);

					m_settings.Dispose();
					m_settings = null;
				}

				vImgExtensions = null;

				if (imgWindows != null)
				{
					// A BitmapImage built from a stream has that stream disposed before the
					// preview is cleared.
					if (imgWindows.Source != null && imgWindows.Source is BitmapImage source)
					{
						if (source.StreamSource != null)
						{
							source.StreamSource.Dispose();
						}

						imgWindows.Source = null;
					}
				}
			}

			inUpdate = true;
		}
		#endregion

		#region GetItemIndex
		/// <summary>
		/// Items call this to find their position: the detail list is checked first and then the
		/// thumbnail list, and the result is -1 if the item is in neither.
		/// </summary>
		public int GetItemIndex(ImagesItem item)
		{
			int index = 0;

			if (lbxWindows.Items.Contains(item))
				index = lbxWindows.Items.IndexOf(item);
			else
				index = lbxThumbnail.Items.IndexOf(item);

			return index;
		}
		#endregion
	}
}
