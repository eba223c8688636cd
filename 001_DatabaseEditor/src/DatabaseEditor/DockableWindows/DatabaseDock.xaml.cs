/*
 * Wraps a database view in a dockable panel and exposes it through the editor interfaces.
 * CreateView builds the view, hooks its Loaded and property-selection events and places it in the
 * panel's grid. Most members then simply forward to that view. Save commands also raise Saved, and
 * a property selection raises Selected and then the static GotFocusEvent. Dispose unhooks and
 * disposes the view.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DatabaseEditor;
using Editors;

using Kernel.Messages;

namespace DatabaseEditor.DockableWindows
{
	/// <summary>
	/// Interaction logic for DatabaseDock.xaml
	/// </summary>
	public partial class DatabaseDock : AvalonDock.DockableContent, Editors.IView, Editors.ISelectable, System.IDisposable, Editors.ITagsGridDock
	{
		/// <summary>
		/// Set by CreateView and cleared by Dispose; members that forward to it need CreateView to
		/// have run first.
		/// </summary>
		DBView m_oDBView;
		private bool disposedValue;

		/// <summary>
		/// Static, so every dock's handlers share one subscriber list, and each subscriber receives
		/// the inner view rather than the dock as sender.
		/// </summary>
		public static event GotFocusHandler GotFocusEvent;
		public delegate void GotFocusHandler(object sender);

		public DatabaseDock()
		{
			InitializeComponent();
		}

		#region IView Members

		/// <summary>
		/// Returns the dock itself, not the inner view, so callers work with the panel.
		/// </summary>
		public Editors.IView CreateView(DBDocument oDocument)
		{
			m_oDBView = new DBView(oDocument);

			m_oDBView.Loaded += new RoutedEventHandler(m_oDBView_Loaded);

			// forward selected event
			m_oDBView.SelectDocPropertiesEvent += new DBView.SelectDocPropertiesHandler(m_oDBView_SelectDocPropertiesEvent);

			gridDatabase.Children.Add(m_oDBView);

			return this;
		}

		public void UpdateView()
		{
			m_oDBView.UpdateConnectionItems();
		}

		private void m_oDBView_Loaded(object sender, RoutedEventArgs e)
		{
			OnLoaded(this, e);
		}

		public System.Windows.FrameworkElement Container
		{
			get
			{
				return m_oDBView.Container;
			}
		}

		public void UpdateData()
		{
			Keyboard.Focus(m_oDBView);
		}

		/// <summary>
		/// For Save and SaveAs, focus moves onto the view before the command is forwarded, and
		/// Saved is raised only after the view's command returns.
		/// </summary>
		public void MenuCommand(string cmd)
		{
			if (cmd == "Save" || cmd == "SaveAs")
			{
				UpdateData();
				m_oDBView.MenuCommand(cmd);

				// notify saved...
				OnSaved();
			}
			else
				m_oDBView.MenuCommand(cmd);
		}

		public int UndoCount
		{
			get
			{
				return m_oDBView.UndoCount;
			}
		}

		public int RedoCount
		{
			get
			{
				return m_oDBView.RedoCount;
			}
		}

		public Editors.IDocument Document
		{
			get
			{
				// The only forwarding member that tolerates a missing view; it returns null before
				// CreateView and after Dispose.
				if (m_oDBView == null) return null;
				return m_oDBView.Document;
			}
			set
			{
				m_oDBView.Document = value;
			}
		}

		#endregion

		#region ISelectable Members

		public event MouseButtonEventHandler Selected;

		public void RenameOpenedTagsGrid()
		{
			m_oDBView.RenameOpenedTagsGrid();
		}

		public void Undo()
		{
			m_oDBView.Undo();
		}


		public void Redo()
		{
			m_oDBView.Redo();
		}

		public void Highlight(EditorReference reference)
		{
			FocusManager.SetFocusedElement(this, m_oDBView);
			m_oDBView.Highlight(reference);
		}

		#endregion

		#region IView Members


		public event System.EventHandler Loaded;

		public EditorReference LateHighlight
		{
			set
			{
				m_oDBView.LateHighlight = value;
			}
			get
			{
				return m_oDBView.LateHighlight;
			}

		}

		public void OnLoaded(object sender, System.EventArgs e)
		{
			if (Loaded != null)
			{
				Loaded(sender, e);
			}
		}

		public event System.EventHandler Saved;

		public void OnSelected()
		{
			if (Selected != null)
			{
				// Sender is the document's property container and the event args are null;
				// GotFocusEvent is nested here, so it fires only when Selected has subscribers.
				Selected(getPropertyForDoc(), null);

				if (GotFocusEvent != null)
				{
					GotFocusEvent(m_oDBView);
				}
			}
		}

		/// <summary>
		/// Raises Selected once, through OnSelected, and only when it has subscribers.
		/// </summary>
		public void OnSelected(BoolEventArgs e)
		{
			OnSelected();
		}

		public void OnSaved()
		{
			if (this.Saved != null)
			{
				Saved(this, new System.EventArgs());
			}
		}

		#endregion

		#region IView Members

		public Editors.IPropertyContainer getPropertyForDoc()
		{
			return m_oDBView.getPropertyForDoc();
		}

		public void m_oDBView_SelectDocPropertiesEvent()
		{
			OnSelected();
		}

		protected override void Dispose(bool disposing)
		{
			if (!this.disposedValue)
			{
				if (disposing)
				{
					// Dispose managed resources.
					Dispose();
				}

				base.Dispose(disposing);

				disposedValue = true;
			}
		}
		#region IDisposable Support
		public override void Dispose()
		{
			if (m_oDBView != null)
			{
				// Removing a newly built delegate works because delegates compare equal by target
				// and method.
				m_oDBView.Loaded -= new RoutedEventHandler(m_oDBView_Loaded);
				m_oDBView.SelectDocPropertiesEvent -= new DBView.SelectDocPropertiesHandler(m_oDBView_SelectDocPropertiesEvent);

				// do express dispose of the DBView...
				m_oDBView.Dispose();
				// Nulling the field makes a second Dispose skip the unhooking and disposal.
				m_oDBView = null;
			}

			base.Dispose(true);
		}
		#endregion
		#endregion
	}
}
