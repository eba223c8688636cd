/*
 * A dockable panel that builds an OPCDAView for a document, places it in its grid, and stands in
 * for it as the IView, passing undo, redo, highlighting, menu commands and document access on to
 * that inner view. Members other than the Document getter and Dispose use the view field without a
 * null check, so they throw if called before CreateView. Loaded and SelectDocPropertiesEvent from
 * the inner view come back out as this panel's Loaded and Selected events. Dispose unhooks those
 * handlers, disposes the view and clears the field.
 */
using AvalonDock;
using Editors;
using Kernel;
using Kernel.Messages;
using System;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Input;

namespace OPCDAClientEditor.DockableWindows
{
    public partial class OPCDock : DockableContent, IView, ISelectable, IDisposable, ITagsGridDock
    {
        public delegate void GotFocusHandler(OPCDAView view);

        /// <summary>
        /// Static, so a handler added here hears about every OPCDock instance, not just one.
        /// </summary>
        public static event GotFocusHandler GotFocusEvent;

        private OPCDAView m_oOPCDAView;

        public OPCDock()
        {
            InitializeComponent();
        }

        public IView CreateView(OPCDADocument oDocument)
        {
            m_oOPCDAView = new OPCDAView(oDocument);

            m_oOPCDAView.Loaded += new RoutedEventHandler(this.OnViewLoaded);

            m_oOPCDAView.SelectDocPropertiesEvent += new OPCDAView.SelectDocPropertiesHandler(this.m_oOPCDAView_SelectDocPropertiesEvent);

            gridOPCDA.Children.Add(m_oOPCDAView);

            // Callers get the dock itself, not the inner view, so later calls pass through the
            // forwarding members below.
            return this; // this is now the View to the Document object
        }

        private void OnViewLoaded(object sender, RoutedEventArgs e)
        {
            // The dock is passed as the sender, so handlers of the dock's Loaded see the dock
            // rather than the inner view.
            OnLoaded(this, e);
        }

        public FrameworkElement Container => m_oOPCDAView.Container;

        public event MouseButtonEventHandler Selected;

        public void UpdateData()
        {
            Keyboard.Focus(m_oOPCDAView);
        }

        // context Menu stuff
        public void MenuCommand(string cmd)
        {
            // For a save, keyboard focus moves to the view first, and Saved is raised only after
            // the view's own command returns.
            if (cmd == "Save" || cmd == "SaveAs")
            {
                UpdateData();
                m_oOPCDAView.MenuCommand(cmd);
                OnSaved();
            }
            else
            {
                m_oOPCDAView.MenuCommand(cmd);
            }
        }

        public int UndoCount => m_oOPCDAView.UndoCount;

        public int RedoCount => m_oOPCDAView.RedoCount;

        public IDocument Document
        {
            get => m_oOPCDAView?.Document;
            set => m_oOPCDAView.Document = value;
        }

        public void RenameOpenedTagsGrid()
        {
            m_oOPCDAView.RenameOpenedTagsGrid();
        }

        public void Undo()
        {
            m_oOPCDAView.Undo();
        }

        public void Redo()
        {
            m_oOPCDAView.Redo();
        }

        /// <summary>
        /// Only stored here; nothing in this class reads it.
        /// </summary>
        private EditorReference _mLateHighlight;

        public EditorReference LateHighlight
        {
            get { return _mLateHighlight; }
            set { _mLateHighlight = value; }
        }

        public void Highlight(EditorReference reference)
        {
            m_oOPCDAView.Highlight(reference);
            FocusManager.SetFocusedElement(this, m_oOPCDAView);
        }

        public event EventHandler Loaded;

        public void OnLoaded(object sender, System.EventArgs e)
        {
            if (Loaded != null)
                Loaded(sender, e);
        }

        public event EventHandler Saved;

        public void OnSelected()
        {
            // GotFocusEvent is raised only when Selected has a handler; with no Selected handlers,
            // neither event fires.
            if (Selected != null)
            {
                Selected(m_oOPCDAView.getPropertyForDoc(), null);
                if (GotFocusEvent != null)
                {
                    GotFocusEvent(m_oOPCDAView);
                }
            }
        }

        /// <summary>
        /// The event arguments are ignored.
        /// </summary>
        public void OnSelected(BoolEventArgs e)
        {
            OnSelected();
        }

        public void OnSaved()
        {
            Saved?.Invoke(this, new EventArgs());
        }

        public IPropertyContainer getPropertyForDoc()
        {
            return m_oOPCDAView.getPropertyForDoc();
        }

        public void m_oOPCDAView_SelectDocPropertiesEvent()
        {
            OnSelected();
        }

        private bool disposed = false;

        protected override void Dispose(bool disposing)
        {
            // Once the flag is set, later calls to this overload do nothing.
            if (!disposed)
            {
                if (disposing)
                {
                    Dispose();
                }

                base.Dispose(disposing);
                disposed = true;
            }
        }

        public override void Dispose()
        {
            // The check covers Dispose being called before CreateView, or a second time after the
            // field has been cleared below.
            if (m_oOPCDAView != null)
            {
                // Removing a newly built delegate works because delegates with the same target and
                // method compare equal.
                m_oOPCDAView.Loaded -= new RoutedEventHandler(this.OnViewLoaded);

                m_oOPCDAView.SelectDocPropertiesEvent -= new OPCDAView.SelectDocPropertiesHandler(this.m_oOPCDAView_SelectDocPropertiesEvent);

                m_oOPCDAView.Dispose();
            }

            // Set large fields to null.
            m_oOPCDAView = null;

            // Call Dispose on your base class.
            base.Dispose(true);
        }
    }
}
