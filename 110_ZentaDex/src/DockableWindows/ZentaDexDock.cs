/*
 * Hosts a ZentaDexView inside a dockable pane and exposes it through the IView interface.
 * CreateView builds the view, subscribes to three of its events and adds it to gridSVFuncLib. Most
 * IView members then forward to that view, so CreateView must run before them. The view's
 * selection and load events are relayed as this dock's own Selected and Loaded events, and focus
 * is also broadcast through the static GotFocusEvent. Dispose unsubscribes the handlers and
 * releases the view.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Editors;
using Kernel.Messages;

namespace ZentaDex.DockableWindows
{
    /// <summary>
    /// Interaction logic for ZentaDexDock.xaml
    /// </summary>
    public partial class ZentaDexDock : AvalonDock.DockableContent, Editors.IView
    {
        /// <summary>
        /// Set by CreateView and cleared by Dispose; the forwarding members dereference it without
        /// a null check.
        /// </summary>
        private ZentaDexView oZentaDexView;
        private bool disposed;
        public delegate void GotFocusHandler(ZentaDexView view);
        /// <summary>
        /// Static, so one subscriber hears from every dock instance; it is raised only from the
        /// parameterless OnSelected.
        /// </summary>
        public static event GotFocusHandler GotFocusEvent;
        public ZentaDexDock()
        {
            InitializeComponent();

        }

        /// <summary>
        /// Returns the dock itself as the IView, matching Container, which also returns this.
        /// </summary>
        public IView CreateView(ZentaDexDocument oDocument)
        {
            this.oZentaDexView = new ZentaDexView(oDocument);
            this.oZentaDexView.Selected += new MouseButtonEventHandler(oSVFuncLibViewer_Selected);
            this.oZentaDexView.Loaded += new EventHandler(oSVFuncLibViewer_Loaded);
            // Document property selection is routed to the parameterless OnSelected, which sends
            // the property container as sender rather than the view.
            this.oZentaDexView.SelectDocPropertiesEvent += new ZentaDexView.SelectDocPropertiesHandler(oSVFuncLibViewer_SelectDocPropertiesEvent);
            gridSVFuncLib.Children.Add(oZentaDexView);

            return this;
        }

        void oSVFuncLibViewer_Selected(object sender, MouseButtonEventArgs e)
        {
            OnSelected(sender);
        }
        void oSVFuncLibViewer_SelectDocPropertiesEvent()
        {
            OnSelected();
        }

        void oSVFuncLibViewer_Loaded(object sender, EventArgs e)
        {
            // Relays the view's load with the dock as sender, not the view.
            OnLoaded(this, e);
        }
        #region IView class methods

        public FrameworkElement Container
        {
            get { return this; }
        }

        public void UpdateData()
        {
            this.oZentaDexView.UpdateData();
        }

        public void MenuCommand(string cmd)
        {
            this.oZentaDexView.MenuCommand(cmd);
        }

        /// <summary>
        /// Both undo and redo counts are fixed at -1 rather than read from the view.
        /// </summary>
        public int UndoCount
        {
            get { return -1; }
        }

        public int RedoCount
        {
            get { return -1; }
        }

        public IDocument Document
        {
            get
            {
                // Only the getter tolerates a missing view and returns null; the setter does not
                // check.
                return oZentaDexView == null ? null : oZentaDexView.Document;
            }
            set
            {
                this.oZentaDexView.Document = value;
            }
        }

        public void Undo()
        {
            this.oZentaDexView.Undo();
        }

        public void Redo()
        {
            this.oZentaDexView.Redo();
        }

        public void Highlight(EditorReference reference)
        {
            this.oZentaDexView.Highlight(reference);
        }

        public event EventHandler Loaded;

        public void OnLoaded(object sender, EventArgs e)
        {
            if (Loaded != null)
            {
                Loaded(sender, e);
            }
        }

        public EditorReference LateHighlight
        {
            get
            {
                return this.oZentaDexView.LateHighlight;
            }
            set
            {
                this.oZentaDexView.LateHighlight = value;
            }
        }

        public event EventHandler Saved;
        public void OnSelected()
        {
            // GotFocusEvent is raised only inside this branch, so when Selected has no subscriber
            // neither event fires.
            if (Selected != null)
            {
                Selected(getPropertyForDoc(), null);
                if (ZentaDexDock.GotFocusEvent != null)
                    ZentaDexDock.GotFocusEvent(this.oZentaDexView);
                return;
            }
            return;
        }
        /// <summary>
        /// Selected listeners are notified first, then the BoolEventArgs is forwarded to the view.
        /// </summary>
        public void OnSelected(BoolEventArgs e)
        {
            if (Selected != null)
                Selected(getPropertyForDoc(), null);
            this.oZentaDexView.OnSelected(e);

        }
        public event MouseButtonEventHandler Selected;
        /// <summary>
        /// Passes obj as the sender with null event args, so handlers must not read e.
        /// </summary>
        public void OnSelected(object obj)
        {
            if (Selected != null)
                Selected(obj, null);
        }
        public void OnSaved()
        {
            if (Saved != null)
                Saved(this, new System.EventArgs());
        }

        public IPropertyContainer getPropertyForDoc()
        {
            return oZentaDexView.getPropertyForDoc();
        }
        #endregion

        #region IDisposable Members

        /// <summary>
        /// The disposed flag limits this teardown to one run; when disposing is true it runs the
        /// public Dispose first.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    Dispose();
                }
                base.Dispose(disposing);
                this.disposed = true;
            }
        }
        public override void Dispose()
        {
            // The null check makes a repeated call skip unsubscribing; removal with new delegates
            // works because delegates for the same method and target compare equal.
            if (oZentaDexView != null)
            {
                this.oZentaDexView.Selected -= new MouseButtonEventHandler(oSVFuncLibViewer_Selected);
                this.oZentaDexView.Loaded -= new EventHandler(oSVFuncLibViewer_Loaded);
                this.oZentaDexView.SelectDocPropertiesEvent -= new ZentaDexView.SelectDocPropertiesHandler(oSVFuncLibViewer_SelectDocPropertiesEvent);
                this.oZentaDexView.Dispose();
                this.oZentaDexView = null;

            }
            base.Dispose(true);
        }
        #endregion
    }
}
