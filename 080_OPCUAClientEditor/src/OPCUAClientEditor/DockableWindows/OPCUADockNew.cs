/*
 * A dockable panel that hosts one OPCUAView and passes editor operations through to it. CreateView
 * must be called before most members, because undo, redo, save, highlight and property calls use
 * the view without a null check. Only Container and the Document getter return null when there is
 * no view. The view's Loaded and SelectDocProperties events are raised again as this panel's
 * Loaded and Selected events. Save and SaveAs raise Saved once the view has handled the command,
 * and Dispose detaches from the view, disposes it and clears the reference.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Input;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using AvalonDock;
using Editors;
using Kernel.Messages;

namespace OPCUAClientEditor.DockableWindows
{
	/// <summary>
	/// Interaction logic for OPCUADock.xaml
	/// </summary>
	public partial class OPCUADock : DockableContent, IView, ISelectable, IDisposable, ITagsGridDock, IComponentConnector
	{
		public delegate void GotFocusHandler(OPCUAView view);

		private OPCUAView oOPCUAView;

		private bool _disposed;

		/// <summary>
		/// Static, so it is shared by every dock instance; only the parameterless OnSelected raises
		/// it, and only when Selected has subscribers.
		/// </summary>
		public static event GotFocusHandler GotFocusEvent;

		public OPCUADock()
		{
			InitializeComponent();
		}

		public IView CreateView(OPCUADocument oDocument)
		{
			this.oOPCUAView = new OPCUAView(oDocument);
			this.oOPCUAView.Loaded += Value;
			this.oOPCUAView.SelectDocPropertiesEvent += this.m_oOPCUAView_SelectDocPropertiesEvent;
			this.gridOPCUA.Children.Add(this.oOPCUAView);
			// Returns the dock itself, which implements IView, so callers treat the panel as the
			// view.
			return this;
		}

        private void Value(object sender, EventArgs e)
        {
            OnLoaded(this, e);
        }
        /// <summary>
        /// Raises Selected again with the original sender and mouse args; does nothing when
        /// Selected has no subscribers.
        /// </summary>
        private void m_OnMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
			if (this.Selected == null) return;
			this.Selected(sender, e);
        }

        public FrameworkElement Container
		{
			get
			{
				if (oOPCUAView == null)
					return null;

				return oOPCUAView.Container;
			}
		}

		public void UpdateData()
		{
			oOPCUAView.UpdateData();
		}

		public void MenuCommand(string cmd)
		{
			switch(cmd)
			{
				case "Save":
				case "SaveAs":
					// Pending edits are pushed into the document first so the view saves current
					// data; Saved is raised only after the view's command returns.
					UpdateData();
					oOPCUAView.MenuCommand(cmd); 
					OnSaved();
					break;
				default: 
					oOPCUAView.MenuCommand(cmd); 
					break;
			}
		}

		public int UndoCount
		{
			get
			{
				return this.oOPCUAView.UndoCount; 
			}
		}

		public int RedoCount
		{
			get
			{
				return this.oOPCUAView.RedoCount;
			}
		}

		public IDocument Document
		{
			get
			{
				if (oOPCUAView != null)
					return oOPCUAView.Document;

				return null;
			}
			set
			{
				oOPCUAView.Document = value;
			}
		}

		public void RenameOpenedTagsGrid()
		{
			oOPCUAView.RenameOpenedTagsGrid();
		}

		public void Undo()
		{
			oOPCUAView.Undo();
		}

		public void Redo()
		{
			oOPCUAView.Redo();
		}

		public void Highlight(EditorReference reference)
		{
			FocusManager.SetFocusedElement(this, oOPCUAView);
			oOPCUAView.Highlight(reference);
		}

		public event EventHandler Loaded;

		public void OnLoaded(object sender, EventArgs e)
		{
			if(Loaded != null)
				this.Loaded(sender, e);

		}

		public EditorReference LateHighlight
		{
			get
			{
				return oOPCUAView.LateHighlight;
			}
			set
			{
				oOPCUAView.LateHighlight = value;
			}
		}

		public event EventHandler Saved;

		public void OnSelected()
		{
			if (this.Selected != null)
			{
				// The sender is the document's property container and the args are null, so
				// Selected handlers must accept null MouseButtonEventArgs.
				this.Selected(this.getPropertyForDoc(), null);
				if (GotFocusEvent != null)
				{
					GotFocusEvent(this.oOPCUAView);
				}
			}
		}

		public void OnSelected(BoolEventArgs e)
		{
			if(this.Selected != null)
			{
				this.Selected(this.getPropertyForDoc(), null);
				this.oOPCUAView.OnSelected(e);
			}
		}

		public event System.Windows.Input.MouseButtonEventHandler Selected;

		public void OnSelected(object obj)
		{
			if (Selected != null)
				Selected(obj, null);

			return;
		}

		public void OnSaved()
		{
			if (Saved != null)
				Saved(this, new EventArgs());
		}

        public IPropertyContainer getPropertyForDoc()
        {
			return oOPCUAView.getPropertyForDoc();
        }

        public void m_oOPCUAView_SelectDocPropertiesEvent()
		{
			OnSelected();
		}

		/// <summary>
		/// When disposing, the view is released through the public Dispose; _disposed is set only
		/// after the base call, so any later call returns at once.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (_disposed)
				return;

			if (disposing)
			{
				this.Dispose();
			}

			base.Dispose(disposing);
			_disposed = true;
		}

		public override void Dispose()
		{
			if (this.oOPCUAView != null)
			{
				// Detaching Value before disposing stops the released view from reaching this
				// dock's Loaded subscribers.
				this.oOPCUAView.Loaded -= Value;
				this.oOPCUAView.Dispose();
				this.oOPCUAView = null;
			}
			base.Dispose(true);
		}
	}
}
