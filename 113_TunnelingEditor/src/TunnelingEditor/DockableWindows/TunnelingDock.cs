/*
 * Hosts a TunView inside a dockable pane and passes the editor's view, selection and undo calls
 * through to it. CreateView must run first, because it creates the inner view that almost every
 * member then uses. The inner view's Loaded and SelectDocPropertiesEvent events come back out as
 * this dock's Loaded and Selected events. Save commands can also save the document and raise
 * Saved. Dispose unhooks the inner view and drops it.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using AvalonDock;

using Editors;

using Kernel;
using Kernel.Messages;

namespace TunnelingEditor.DockableWindows
{
	/// <summary>
	/// Interaction logic for TunnelingDock.xaml
	/// </summary>
	public partial class TunnelingDock : DockableContent, IView, ISelectable, IDisposable
	{
		/// <summary>
		/// Set by CreateView and cleared by Dispose; every member except Document and Dispose uses
		/// it without a null check.
		/// </summary>
		private TunView m_oTunView;
		/// <summary>
		/// Backing store for the Selected event. OnSelected invokes it with the document's property
		/// container as sender.
		/// </summary>
		private MouseButtonEventHandler m_oSelectedHandler;
		/// <summary>
		/// Backing store for Loaded, raised from OnLoaded when the inner view finishes loading.
		/// </summary>
		private EventHandler m_oLoadedHandler;
		private EventHandler m_oSavedHandler;
		private bool m_bDisposed;

		public TunnelingDock()
		{
			InitializeComponent();
		}

		/// <summary>
		/// creates a tunneling view if a document is included
		/// </summary>
		public Editors.IView CreateView(TunDocument oDocument)
		{
			// Both handlers are attached before the view goes into the grid, so the first Loaded
			// from the grid is caught. The dock itself is returned as the IView.
			m_oTunView = new TunView(oDocument);
			m_oTunView.SelectDocPropertiesEvent +=
				new TunView.SelectDocPropertiesHandler(m_oTunView_SelectDocPropertiesEvent);
			m_oTunView.Loaded += new RoutedEventHandler(m_oTunView_Loaded);
			gridTunneling.Children.Add(m_oTunView);
			return this;
		}

		private void m_oTunView_Loaded(object sender, RoutedEventArgs e)
		{
			// Re-raises the inner view's routed Loaded as this dock's plain Loaded, with the dock
			// as sender.
			OnLoaded(this, e);
		}

		private void m_oEditView_Selected(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			// -- redirect event
			if (m_oSelectedHandler != null)
				m_oSelectedHandler(sender, e);
        }
		#region IView Members

        public FrameworkElement Container
		{
			get { return (this.m_oTunView.Container); }
		}
	

		/// <summary>
		/// sets the focus back on this dockable
		/// </summary>
		public void UpdateData()
		{
			Keyboard.Focus(m_oTunView);
		}


		public void MenuCommand(string cmd)
		{
			switch (cmd)
			{
				// Undo and Redo call the view directly. Every other command is handed to the
				// view's MenuCommand first.
				case "Undo": { m_oTunView.Undo(); break; }
				case "Redo": { m_oTunView.Redo(); break; }
				case "Save": { m_oTunView.MenuCommand(cmd);
					// The document is saved and Saved is raised only when at least one Saved
					// handler is attached.
					if ( m_oSavedHandler != null )
					{
						Document.Save();
						m_oSavedHandler(this, new EventArgs());
					}	
					break; }
				case "SaveAs":
				{	m_oTunView.MenuCommand(cmd);
					if(m_oSavedHandler != null)
					{
						Document.SaveAs();
						m_oSavedHandler(this, new EventArgs());
					}	
					break;
				}
				// SaveAll saves only this dock's document, through Save rather than SaveAs.
				case "SaveAll": {
					m_oTunView.MenuCommand(cmd);
					if(m_oSavedHandler != null)
					{
						Document.Save();
						m_oSavedHandler(this, new EventArgs());
					}	
					break; }
				default: { m_oTunView.MenuCommand(cmd); break; }
			}
		}

		public int UndoCount
		{
			get { return (m_oTunView.UndoCount); }
		}

		public int RedoCount
		{
			get { return (m_oTunView.RedoCount); }
		}

		public Editors.IDocument Document
		{
            // The null-conditional makes this return null before CreateView or after Dispose,
            // instead of throwing.
            get	{ return m_oTunView?.Document; }
			set	{ m_oTunView.Document = value; }
		}

		public event System.Windows.Input.MouseButtonEventHandler Selected
		{
			add { this.m_oSelectedHandler += value; }
			remove { this.m_oSelectedHandler -= value; }

		}

		public void updateFromTo(string oldName, string newName)
		{
			m_oTunView.updateFromTo(oldName, newName);
		}

		public void Undo()
		{
			m_oTunView.Undo();
		}

		public void Redo()
		{
			m_oTunView.Redo();
		}

		public void Highlight(EditorReference reference)
		{
			m_oTunView.Highlight(reference);
			// A null reference is still passed to the view, but focus moves to the view only for a
			// real reference.
			if (reference != null)
			{
				Keyboard.Focus(m_oTunView);
				System.Windows.Input.FocusManager.SetFocusedElement(this, m_oTunView);
			}
		}

		public event EventHandler Loaded
		{
			add
			{
				// Lock-free subscribe: combine with the current list, then swap it in only if the
				// field still holds the list that was read. If another thread changed it in
				// between, retry with the new value, so no subscription is lost.
				EventHandler oldHandler, newHandler, handler;
				oldHandler = this.m_oLoadedHandler;
				newHandler = (EventHandler)Delegate.Combine(oldHandler, value);
				handler = oldHandler;
				do
				{
					oldHandler = handler;
					newHandler = (EventHandler)Delegate.Combine(oldHandler, value);
					handler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref m_oLoadedHandler, newHandler, oldHandler);
				} while (handler != oldHandler);

			}
			remove
			{
				// The same compare-exchange retry as add, using Delegate.Remove.
				EventHandler oldHandler, newHandler, handler;
				oldHandler = m_oLoadedHandler;
				newHandler = (EventHandler)Delegate.Remove(oldHandler, value);
				handler = oldHandler;
				do
				{
					oldHandler = handler;
					newHandler = (EventHandler)Delegate.Remove(oldHandler, value);
					handler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref m_oLoadedHandler, newHandler, oldHandler);
				} while (handler != oldHandler);
			}
		}

        public void OnLoaded(
   		    object sender,
			System.EventArgs e)
        {
			{
				// Invokes the field directly, so handlers attached before this point all receive
				// the call.
				if(null != m_oLoadedHandler)
			    	{ m_oLoadedHandler(sender, e); }
			}
        }

		public EditorReference LateHighlight
		{
			get { return m_oTunView.LateHighlight; }
			set { m_oTunView.LateHighlight = value; }
		}

		public event EventHandler Saved
		{
			add
			{
				EventHandler oldHandler, newHandler, handler;
				oldHandler = m_oSavedHandler;
				newHandler = (EventHandler)Delegate.Combine(oldHandler, value);
				handler = oldHandler;
				do
				{
					oldHandler = handler;
					newHandler = (EventHandler)Delegate.Combine(oldHandler, value);
					handler = System.Threading.Interlocked.CompareExchange(ref m_oSavedHandler, newHandler, oldHandler);
				} while (handler != oldHandler);
			}
			remove
			{
				EventHandler oldHandler, newHandler, handler;
				oldHandler = m_oSavedHandler;
				newHandler = (EventHandler)Delegate.Remove(oldHandler, value);
				handler = oldHandler;
				do
				{
					oldHandler = handler;
					newHandler = (EventHandler)Delegate.Remove(oldHandler, value);
					handler = System.Threading.Interlocked.CompareExchange(ref m_oSavedHandler, newHandler, oldHandler);
				} while (handler != oldHandler);
			}
		}

		#endregion

		#region ISelectable Members

		public void OnSelected()
		{
			if (m_oSelectedHandler != null)
				this.m_oSelectedHandler(getPropertyForDoc(), null);
		}

		public void OnSelected(BoolEventArgs e)
		{
			OnSelected();
		}

		#endregion

		#region IView Members


		public IPropertyContainer getPropertyForDoc()
		{
			return m_oTunView.getPropertyForDoc();
		}

		#endregion

		public void m_oTunView_SelectDocPropertiesEvent()
		{
			OnSelected();
		}

		#region IDisposable Members

        protected override void Dispose(bool disposing)
		{
			// The m_bDisposed flag keeps the body from running more than once for the same
			// instance.
			if (!m_bDisposed)
			{
				if (disposing)
				{
					Dispose();
				}

				base.Dispose(disposing);
				m_bDisposed = true;
			}
		}

		public override void Dispose()
        {
			if (m_oTunView != null)
			{
				// Unhooks the SelectDocPropertiesEvent and Loaded handlers, then clears the field,
				// so later Document reads return null.
				this.m_oTunView.SelectDocPropertiesEvent -= new TunView.SelectDocPropertiesHandler(m_oTunView_SelectDocPropertiesEvent);
				m_oTunView.Dispose();
	            this.m_oTunView.Loaded -= new RoutedEventHandler(m_oTunView_Loaded);
				m_oTunView = null;
			}

			base.Dispose(true);
        }

		#endregion
	}
}
