/*
 * Hosts an EventsView for one EventsDocument inside a dockable panel and exposes it to the editor
 * core through IView. CreateView builds the view, subscribes the view's FillView to the document
 * so the document can repaint it, fills it once, and places it in the gridEvents grid. Nearly
 * every other member forwards to that view, so CreateView must run first. Save commands flush
 * edits, save, then raise Saved. Selection requests from the view surface as the Selected event,
 * carrying the document's property container. Dispose reverses the subscriptions and releases the
 * view.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;


using AvalonDock;
using Kernel;
using Editors;
using Kernel.Messages;



namespace EventsEditor.DockableWindows
{
    /// <summary>
    /// Interaction logic for EventsDock.xaml
    /// </summary>
    public partial class EventsDock : DockableContent, IView, ISelectable, IDisposable
    {
        /// <summary>
        /// Static, so every EventsDock shares it; OnSelected raises it with the view that was
        /// selected.
        /// </summary>
        public static event GotFocusHandler GotFocusEvent;

        public EventsDock()
        {
            InitializeComponent();
        }

        public IView CreateView(EventsDocument oDocument)
        {
            // The view is kept in ztdView, which most members below dereference.
            ztdView = new EventsView(oDocument);
            ztdView.SelectDocPropertiesEvent += ztdView_SelectDocPropertiesEvent;

            // Registering ztdView.FillView lets the document push later changes into the view;
            // Dispose later unregisters a delegate built the same way.
            oDocument.RegisterFillViewEvent(new EventsDocument.FillView(ztdView.FillView));

            // Fills the view immediately, since registering alone does not load the document's
            // current content.
            ztdView.FillView(oDocument);

            gridEvents.Children.Add(ztdView);

            // return the View to the core
            return this;
        }

        /// <summary>
        /// Turns the view's request to show the document's properties into a Selected event.
        /// </summary>
        void ztdView_SelectDocPropertiesEvent()
        {
            OnSelected();
        }

        void EventsDock_Loaded(object sender, EventArgs e)
        {
            OnLoaded(this, e);
        }

        /// <summary>
        /// Forwards a mouse selection unchanged, keeping the original sender and arguments.
        /// </summary>
        void EventsDock_Selected(object sender, MouseButtonEventArgs e)
        {
            if (Selected != null)
                Selected(sender, e);
        }
        #region members

        EventsView ztdView;

        #endregion

        #region IView Members

        public FrameworkElement Container
        {
            get { return this; }
        }

        public void UpdateData()
        {
            ztdView.UpdateData();
        }

        /// <summary>
        /// Save and SaveAs call UpdateData first so pending edits reach the document before the
        /// view saves, then raise Saved. Undo and Redo go through this dock's own methods, and any
        /// other command string passes straight to the view.
        /// </summary>
        public void MenuCommand(string cmd)
        {
            switch (cmd)
            {
                case ("SaveAs"):
                    {
                        UpdateData();
                        ztdView.MenuCommand(cmd);
                        OnSaved();
                        break;
                    }
                case ("Save"):
                    {
                        UpdateData();
                        ztdView.MenuCommand(cmd);
                        OnSaved();
                        break;
                    }
                case ("Undo"):
                    {
                        Undo();
                        break;
                    }
                case ("Redo"):
                    {
                        Redo();
                        break;
                    }
                default:
                    {
                        ztdView.MenuCommand(cmd);
                        break;
                    }
            }
        }

        public int UndoCount 
        { 
            get 
            { 
                return ztdView.UndoCount; 
            } 
        }

        public int RedoCount 
        { 
            get 
            { 
                return ztdView.RedoCount; 
            } 
        }

        public IDocument Document
        {
            get
            {
                // Returns null before CreateView or after Dispose, when there is no view.
                if (ztdView != null) return ztdView.Document;
                return null;
            }
            set
            {
                ztdView.Document = value;
            }
            
        }

        public void UpdateServices(string newName, string oldName)
        {
            ztdView.UpdateServices(newName, oldName);
        }

        public void Undo()
        {
            ztdView.Undo();
        }
        public void Redo()
        {
            ztdView.Redo();
        }

        public void Highlight(EditorReference reference)
        {
            ztdView.Highlight(reference);
        }

        public event EventHandler Loaded;

        public void OnLoaded(object sender, EventArgs e)
        {
            if (Loaded != null)
                Loaded(sender, e);
        }

        public EditorReference LateHighlight
        {
            get
            {
                return ztdView.LateHighlight;
            }
            set
            {
                ztdView.LateHighlight = value;
            }
        }

        public event EventHandler Saved;

        /// <summary>
        /// Raises Selected with the document's property container as sender and null arguments;
        /// GotFocusEvent fires only when Selected has subscribers.
        /// </summary>
        public void OnSelected()
        {
            if (Selected != null)
            {
                Selected(getPropertyForDoc(), null);

                if (EventsDock.GotFocusEvent != null)
                    EventsDock.GotFocusEvent(ztdView);
            }
        }

        /// <summary>
        /// Notifies Selected with the document's properties, then passes the flag arguments on to
        /// the view.
        /// </summary>
        public void OnSelected(BoolEventArgs e)
        {
            Selected(getPropertyForDoc(), null);
            ztdView.OnSelected(e);
        }

        public event System.Windows.Input.MouseButtonEventHandler Selected;

        /// <summary>
        /// Raises Selected with any caller-supplied object as sender.
        /// </summary>
        public void OnSelected(object obj)
        {
            if (Selected != null)
                Selected(obj, null);
        }
        public void OnSaved()
        {
            if (Saved != null)
                Saved(this, new EventArgs());
        }

        public IPropertyContainer getPropertyForDoc()
        {
            return ztdView.getPropertyForDoc();
        }

        #endregion

        #region IDisposable Members

        private bool disposed = false;
        /// <summary>
        /// The disposed flag keeps this body from running a second time if Dispose(bool) is called
        /// again.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    base.Dispose();
                }
                base.Dispose(disposing);

                disposed = true;
            }
        }

        /// <summary>
        /// Unsubscribes from the view and the document before disposing the view, so the document
        /// holds no delegate to a discarded view. Unregistering works with a freshly built FillView
        /// delegate because delegates with the same target and method compare equal. Setting
        /// ztdView to null afterwards makes Document return null.
        /// </summary>
        public override void Dispose()
        {
            if (ztdView != null)
            {
                ztdView.SelectDocPropertiesEvent -= ztdView_SelectDocPropertiesEvent;
            }
            if (ztdView != null)
            {
                if (ztdView.Document != null)
                {
                    ((EventsDocument)ztdView.Document).UnregisterFillViewEvent(new EventsDocument.FillView(ztdView.FillView));
                }
                ztdView.Dispose();
            }
            ztdView = null;
            base.Dispose(true);

        }
        #endregion
    }
}
