using Editors;
using Kernel.Messages;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DriverEditor.DockableWindows
{
    public partial class DriverDock : AvalonDock.DockableContent, IView, ISelectable
    {
        /// <summary>
        /// Stays null until CreateView runs and again after Dispose. Only Document's getter and
        /// Container check for null; every other member dereferences it directly.
        /// </summary>
        private DriverView oDriverView;

        /// <summary>
        /// Definition of the GotFocus event delegate.
        /// </summary>
        public delegate void GotFocusHandler(DriverView view);

        /// <summary>
        /// The GotFocus event.
        /// </summary>
        public static event GotFocusHandler GotFocusEvent;

        public DriverDock()
        {
            InitializeComponent();
        }

        public IView CreateView(DriverDocument oDocument)
        {
            oDriverView = new DriverView(oDocument);
            // Dock-panel property selections in the view come back here as a selection of the
            // whole dock.
            oDriverView.SelectDocPropertiesEvent += new DriverView.SelectDocPropertiesHandler(OnDocPropertiesSelected);

            gridDriver.Children.Add(oDriverView);
            // Returns the dock rather than the inner view, so callers send commands through this
            // wrapper.
            return this;
        }
        /// <summary>
        /// Returns/Sets the Document (IDocument) which is owned by the View (IView).
        /// </summary>
        public IDocument Document { get { return oDriverView?.Document; } set { oDriverView.Document = value; } }

        private void OnDockLoaded(object a, System.EventArgs e)
        {
            // Forwards the dock as the sender, so Loaded listeners see the dock, not the inner
            // view.
            OnLoaded(this, e);
        }
        /// <summary>
        /// Gets the child FrameworkElement is contained in this container object.
        /// </summary>
        /// <remarks>This is basically an accessor method that allows you to
        /// retrieve the object that is contained within the View object.</remarks>
        public FrameworkElement Container
        {
            get
            {
                if (oDriverView == null)
                {
                    return null;
                }
                return oDriverView.Container;      
            }
        }
        /// <summary>
        /// Called to refresh all text grid infos
        /// </summary>
        public void RefreshGrid()
        {
            // Needs a view with a non-null Document, so it works only after CreateView and before
            // Dispose.
            oDriverView.InitializeGrid(oDriverView.Document.FullNameDocument);
        }

        /// <summary>
        /// Update the data in the Control Screen being shown.
        /// </summary>
        public void UpdateData()
        {
            oDriverView.UpdateData();
        }
        /// <summary>
        /// Allows other commands to be routed to this view.
        /// </summary>
        public void MenuCommand(string cmd)
        {
            switch (cmd)
            {
                case "SaveAs":
                case "Save":
                    // Pending edits are pushed into the document before the view saves, so the
                    // file holds the current state. The comparison is exact and case-sensitive;
                    // any other spelling takes the default branch.
                    UpdateData();
                    oDriverView.MenuCommand(cmd);
                    // Raised after the view's command returns, for both Save and SaveAs. Nothing
                    // here checks whether the save succeeded.
                    OnSaved();
                    break;
                default:
                    oDriverView.MenuCommand(cmd);
                    break;
            }
        }
        /// <summary>
        /// Determines if undo on the active view is possible.
        /// </summary>
        public int UndoCount
        {
            get { return oDriverView.UndoCount; }
        }
        /// <summary>
        /// Determines if redo on the active view is possible.
        /// </summary>
        public int RedoCount
        {
            get { return oDriverView.RedoCount; }
        }
        /// <summary>
        /// Undoes the last operation within the view.
        /// </summary>
        public void Undo()
        {
            oDriverView.Undo();
        }
        /// <summary>
        /// Redoes the last operation within the view.
        /// </summary>
        public void Redo()
        {
            oDriverView.Redo();
        }
        /// <summary>
        /// Called to highlight a connection if it exists.
        /// </summary>
        /// <param name="reference">The reference to the connection.</param>
        public void Highlight(EditorReference reference)
        {
            // Focus moves to the view first so the highlighted item is shown in the focused panel.
            FocusManager.SetFocusedElement(this, oDriverView);
            oDriverView.Highlight(reference);
        }
        /// <summary>
        /// Called to indicate that the control has been loaded into
        /// the application.
        /// </summary>
        public event EventHandler Loaded;
        public void OnLoaded(object sender, EventArgs e)
        {
            if (null != Loaded)
                Loaded(sender, e);
        }
        /// <summary>
        /// Returns/Sets the EditorReference that need to be highlighted when the items is
        /// fully loaded (when this object is ready).
        /// </summary>
        public EditorReference LateHighlight
        {
            // Stored on the view, which applies it once it has finished loading. Needs CreateView
            // to have run first.
            set { oDriverView.LateHighlight = value; }
            get { return oDriverView.LateHighlight; }
        }
        /// <summary>
        /// Called to indicate that the control has been saved.
        /// </summary>
        public event EventHandler Saved;
        private void OnDocPropertiesSelected()
        {
            OnSelected();
        }
        /// <summary>
        /// Called to indicate that the control is selected.
        /// </summary>
        public void OnSelected()
        {
            // GotFocusEvent is raised only when Selected has subscribers. If nobody listens to
            // Selected, static focus listeners are not told either.
            if (Selected != null)
            {
                Selected(getPropertyForDoc(), null);

                // GotFocusEvent is static, so its subscribers are shared by every DriverDock and
                // stay referenced until they unsubscribe.
                if (GotFocusEvent != null)
                    GotFocusEvent(oDriverView);
            }
        }
        /// <summary>
        /// Called to indicate that the control is selected.
        /// </summary>
        public void OnSelected(BoolEventArgs e)
        {
            // Like the other overloads, Selected is raised only when it has subscribers.
            Selected?.Invoke(getPropertyForDoc(), null);
            oDriverView.OnSelected(e);
        }
        /// <summary>
        /// Called to indicate that the control is selected.
        /// </summary>
        public event MouseButtonEventHandler Selected;
        /// <summary>
        /// Called to indicate that the control is selected.
        /// </summary>
        public void OnSelected(object obj)
        {
            Selected?.Invoke(obj, null);
        }
        /// <summary>
        /// Called to indicate that the control has been saved.
        /// </summary>
        public void OnSaved()
        {
            Saved?.Invoke(this, new EventArgs());
        }
        /// <summary>
        /// Returns the property for the document in question.
        /// </summary>
        public IPropertyContainer getPropertyForDoc()
        {
            return oDriverView.getPropertyForDoc();
        }
        bool disposedValue = false;
        protected override void Dispose(bool disposing)
        {
            // The flag is set only after base disposal, so repeated calls do nothing.
            if (!disposedValue)
            {
                if (disposing)
                {
                    Dispose();
                }
                base.Dispose(disposing);
                disposedValue = true;
            }
        }
        /// <summary>
        /// Called to dispose of the Dockable content
        /// </summary>
        public override void Dispose()
        {
            if (oDriverView != null)
            {
                // Removing a newly built delegate still detaches the handler, because delegates
                // compare equal by target and method.
                oDriverView.SelectDocPropertiesEvent -= new DriverView.SelectDocPropertiesHandler(OnDocPropertiesSelected);
                // Clearing the field afterwards means a second Dispose call skips view cleanup.
                oDriverView.Dispose();
                oDriverView = null;
            }

            base.Dispose(true);
        }
    }
}
