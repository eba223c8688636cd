/*
 * Hosts a function-library editor view in a dockable pane and forwards the editor interface calls
 * to it. CreateView must run first: it builds the inner view from a document, adds it to the grid
 * and subscribes to its selection events, which the pane re-raises as its own Selected event. Most
 * members use the inner view without a null check, so they need CreateView to have run and Dispose
 * not to have run.
 */
using AvalonDock;
using Editors;
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using WPFHelpers;
using Kernel.Messages;


namespace FunctionLibrary.DockableWindows
{
	/// <summary>
	/// Interaction logic for FunctionLibraryDock.xaml
	/// </summary>
	public partial class FunctionLibraryDock : AvalonDock.DockableContent, IView, ISelectable, IDisposable
	{
		private FunctionLibraryView functionLibraryView = null;


		#region Event *** GotfocusEvent ***
		public delegate void GotFocusHandler(FunctionLibraryView view);
		/// <summary>
		/// Static, so it is shared by every pane; it is raised only from the parameterless
		/// OnSelected, and only when Selected has a subscriber.
		/// </summary>
		public static event GotFocusHandler GotFocusEvent;
		#endregion

		#region Event *** SelectedEvent ***
		public event MouseButtonEventHandler Selected;
		#endregion

		public FunctionLibraryDock()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Returns the pane itself rather than the inner view, so callers use the pane as the
		/// IView.
		/// </summary>
		public Editors.IView CreateView(FunctionLibraryDocument oDocument)
		{
			functionLibraryView = new FunctionLibraryView(oDocument);
			gridFuncLib.Children.Add(functionLibraryView);

			functionLibraryView.SelectDocPropertiesEvent += FunctionLibraryView_SelectDocProperties;

			functionLibraryView.Selected += FunctionLibraryView_Selected;

			return this;
		}

		private void FunctionLibraryView_SelectDocProperties()
		{
			OnSelected();
		}

		private void FunctionLibraryView_Selected(object sender, MouseButtonEventArgs e)
		{
			Selected?.Invoke(sender, e);
		}

		#region IView Member

		public FrameworkElement Container
		{
			get
			{
				return this;
			}
		}
		#endregion


		public void UpdateData()
		{
			functionLibraryView.UpdateData();
		}

		public void MenuCommand(string cmd)
		{
			// The caret offset is read before the command runs. It is put back only when this
			// document's name equals the active view name.
			int offset = functionLibraryView.textEditor.CaretOffset;

			if (cmd == "Save")
			{
				UpdateData();
				functionLibraryView.MenuCommand(cmd);
			}
			else if (cmd == "SaveAs")
			{
				UpdateData();
				functionLibraryView.MenuCommand(cmd);
			}
			else
			{
				functionLibraryView.MenuCommand(cmd);
			}

			string ActiveView = WPFHelpers.WPFHelper.GetActiveView();

			if (functionLibraryView.Document.Name == ActiveView)
			{
				SetFunctionLibraryFocusToTextArea(offset);
			}
		}

		public void SetFunctionLibraryFocusToTextArea(int offset)
		{
			functionLibraryView.textEditor.TextArea.Focus();

			// An offset equal to Text.Length puts the caret at the end. A larger one, for example
			// 50 in 40 characters of text, is skipped and the caret stays where focusing left it.
			if (offset <= functionLibraryView.textEditor.Text.Length)
			{
				functionLibraryView.textEditor.CaretOffset = offset;
			}

			System.Windows.Input.FocusManager.SetFocusedElement(this, functionLibraryView.textEditor.TextArea);
		}

		public int UndoCount
		{
			get
			{
				return functionLibraryView.UndoCount;
			}
		}
		public int RedoCount
		{
			get
			{
				return functionLibraryView.RedoCount;
			}
		}

		#region IView Members

		public IDocument Document
		{
			get
			{
				FunctionLibraryView eView = functionLibraryView;

				return eView?.Document;
			}
			set
			{
				functionLibraryView.Document = value;
			}
		}

		public void Undo()
		{
			functionLibraryView.Undo();
		}

		public void Redo()
		{
			functionLibraryView.Redo();
		}

		public void Highlight(EditorReference reference)
		{
			functionLibraryView.Highlight(reference);
		}
		public EditorReference LateHighlight
		{
			get
			{
				return functionLibraryView.LateHighlight;
			}
			set
			{
				functionLibraryView.LateHighlight = value;
			}
		}
		#endregion



		#region Event *** Saved ***
		/// <summary>
		/// Both accessors are empty, so added handlers are dropped and never called.
		/// </summary>
		public event EventHandler Saved
		{
			add
			{
			}
			remove
			{
			}
		}
		#endregion

		#region Event *** GotFocus ***

		/// <summary>
		/// The document's property container is the sender and the event args are null.
		/// </summary>
		public void OnSelected()
		{
			if (Selected != null)
			{
				Selected(getPropertyForDoc(), null);
				GotFocusEvent?.Invoke(this.functionLibraryView);
			}
		}

		#endregion

		public void OnSelected(BoolEventArgs e)
		{
			Selected?.Invoke(getPropertyForDoc(), null);
			functionLibraryView.OnSelected(e);
		}

		#region Event *** Selected ***
		public void OnSelected(object obj)
		{
			Selected?.Invoke(obj, null);
		}
		#endregion

		#region IView Member
		public IPropertyContainer getPropertyForDoc()
		{
			return functionLibraryView.getPropertyForDoc();
		}
		#endregion
		bool disposed = false;

		/// <summary>
		/// When disposing is true, the public Dispose also calls base.Dispose(true), and then
		/// base.Dispose runs again here. The flag stops any later call from repeating this.
		/// </summary>
		protected override void Dispose(
		  bool disposing)
		{
			if (disposed)
				return;
			if (disposing)
				Dispose();
			base.Dispose(disposing);
			disposed = true;
		}

		#region Member *** Dispose ***

		public override void Dispose()
		{
			if (functionLibraryView != null)
			{
				functionLibraryView.SelectDocPropertiesEvent -= FunctionLibraryView_SelectDocProperties;

				functionLibraryView.Dispose();

				functionLibraryView.Selected -= FunctionLibraryView_Selected;
				functionLibraryView = null;
			}
			base.Dispose(true);
		}
		#endregion
	}
}
