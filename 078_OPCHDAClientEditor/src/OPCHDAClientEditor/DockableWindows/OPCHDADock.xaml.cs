/*
 * Hosts an OPCHDAView inside an AvalonDock dockable panel and presents it to the editor through
 * the IView and ISelectable interfaces. CreateView must run first: it builds the view for a
 * document, routes the view's Loaded and property-selection events back into this panel, registers
 * the view's FillView with the document, fills the view once and adds it to gridOPCHDA. Most
 * members then forward straight to that view; only Container and the Document getter check for
 * null, so the rest need a live view. Save commands commit pending edits before the view saves and
 * then raise Saved. Dispose undoes the wiring made in CreateView and releases the view.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;


namespace OPCHDAClientEditor.DockableWindows
{
    /// <summary>
    /// Interaction logic for OPCHDADock.xaml
    /// </summary>
    public partial class OPCHDADock : AvalonDock.DockableContent, Editors.IView, Editors.ISelectable, IDisposable
    {
        /// <summary>
        /// The hosted view. It is null until CreateView runs and is set back to null by Dispose.
        /// </summary>
        private OPCHDAView view = null;


        public OPCHDADock()
        {
            InitializeComponent();
        }

        /******************************************************************
        * CreateView
        * 
        *******************************************************************/
        public Editors.IView CreateView(OPCHDADocument oDocument)
        {
            this.view = new OPCHDAView(oDocument);

            // These handlers are removed in Dispose with new delegates built the same way.
            // Delegates with the same target and method compare equal, so the removal matches.
            this.view.Loaded += new EventHandler(ManageFocus);
            this.view.SelectDocPropertiesEvent += new OPCHDAView.SelectDocPropertiesHandler(this.HandleSelectedDocument);

            // Lets the document refill this view later through the view's own FillView method.
            oDocument.RegisterFillViewEvent(new OPCHDADocument.FillView(this.view.FillView));
            
            // Fills the view from the document right away instead of waiting for the document to
            // raise its event.
            this.view.FillView(oDocument, false);
            this.gridOPCHDA.Children.Add(this.view);
            // Returns the panel, not the inner view, so callers receive the wrapper that raises
            // Loaded, Saved and Selected.
            return this;
        }


        /******************************************************************
        * HandleSelectedDocument
        * 
        *******************************************************************/
        private void HandleSelectedDocument()
        {
            // Turns the view's request to show document properties into this panel's selection,
            // which publishes the view's property container.
            this.OnSelected();
        }

        /******************************************************************
        * ManageFocus
        * 
        *******************************************************************/
        private void ManageFocus(object a, EventArgs e)
        {
            // Passes the inner view's Loaded on as this panel's Loaded event, with the original
            // sender.
            if (this.Loaded != null)
            {
                this.OnLoaded(this, e);
            }
        }

        /******************************************************************
        * MouseContainerPos
        * 
        *******************************************************************/
        private void MouseContainerPos(object a, MouseButtonEventArgs e)
        {
            // Hands a mouse press to Selected subscribers, keeping the original sender and mouse
            // arguments.
            if (this.Selected != null)
            {
                Selected(a, e);
            }
        }


        #region IView Members

        /**************************************************************************
         * get Container
         * 
         * **************************************************************************/
        public FrameworkElement Container
        {
            get
            {
                // Null-safe, so this property can be read before CreateView or after Dispose.
                if (this.view != null)
                {
                    return view.Container;
                }
                else
                {
                    return null;
                }
            }
        }


        public void UpdateData()
        {
            view.UpdateData();
        }


        /******************************************************************
        * MenuCommand
        * 
        * Handle the file menu commands
        * 
        *******************************************************************/
        public void MenuCommand(String cmd)
        {
            // For the three save commands, UpdateData runs first so edits still held in the view's
            // controls are committed before the view saves, and Saved is raised afterwards. Every
            // other command goes to the view unchanged.
            switch (cmd)
            {
                case "Save":
                case "SaveAs":
                case "SaveAll":
                    UpdateData();
                    this.view.MenuCommand(cmd);
                    this.OnSaved();
                    break;

                default:
                    this.view.MenuCommand(cmd);
                    break;
            }
        }


        /******************************************************************
        * UndoCount
        * 
        * number of undos available
        * 
        *******************************************************************/
        public int UndoCount
        {
            get
            {
                return this.view.UndoCount;
            }
        }


        /******************************************************************
        * RedoCount
        * 
        * number of redos available
        * 
        *******************************************************************/
        public int RedoCount
        {
            get
            {
                return this.view.RedoCount;
            }
        }


        /******************************************************************
        * Document
        * 
        * gets/sets the document that is shown
        * 
        *******************************************************************/
        public Editors.IDocument Document
        {
            get
            {
                if (this.view != null)
                {
                    return this.view.Document;
                }
                else
                {
                    return null;
                }
            }

            set
            {
                // Unlike the getter, this does not check for null and needs a view created by
                // CreateView.
                this.view.Document = value;
            }
        }


        /******************************************************************
        * Undo
        * 
        * undo the last edit
        * 
        *******************************************************************/
        public void Undo()
        {
            this.view.Undo();
        }


        /******************************************************************
        * Redo
        * 
        * undo the last undo
        * 
        *******************************************************************/
        public void Redo()
        {
            view.Redo();
        }


        /******************************************************************
        * Highlight
        * 
        * highlights an object in a view (text line, ...)
        * 
        *******************************************************************/
        public void Highlight(Kernel.Messages.EditorReference reference)
        {
            // Makes the view the focused element within this panel's focus scope before asking it
            // to highlight the reference.
            FocusManager.SetFocusedElement(this, this.view);
            this.view.Highlight(reference);
        }

        /// <summary>
        /// This EventHandler event is raised when the inner view loads, through ManageFocus and
        /// OnLoaded.
        /// </summary>
        public event EventHandler Loaded;


        /******************************************************************
        * OnLoaded
        * 
        * called when the view is loaded
        * 
        *******************************************************************/
        public void OnLoaded(object sender, EventArgs e)
        {
            if (this.Loaded != null)
            {
                Loaded(sender, e);
            }
        }

        public Kernel.Messages.EditorReference LateHighlight
        {
            get
            {
                return view.LateHighlight;
            }
            set
            {
                this.view.LateHighlight = value;
            }
        }

        public event EventHandler Saved;

        public delegate void GotFocusHandler(OPCHDAView view);
        /// <summary>
        /// Static, so it is shared by every panel; handlers receive the view of whichever panel was
        /// selected.
        /// </summary>
        public static event GotFocusHandler GotFocusEvent;

        public void OnSelected()
        {
            // Selected is raised with the view's property container as the sender and null
            // arguments. GotFocusEvent is raised only when Selected has at least one subscriber.
            if (this.Selected != null)
            {
                Selected(this.view.getPropertyForDoc(), null);

                if (GotFocusEvent != null)
                {
                    GotFocusEvent(this.view);
                }
            }
        }


        public void OnSelected(Editors.BoolEventArgs e)
        {
            // The view updates its own selection state before the panel publishes the property
            // container.
            this.view.OnSelected(e);
            this.OnSelected();
        }


        public event MouseButtonEventHandler Selected;

        public void OnSelected(object obj)
        {
            if (this.Selected != null)
            {
                // Any object can be published as the selected item. It goes out as the sender,
                // with null arguments.
                Selected(obj, null);
                return;
            }
        }

        /******************************************************************
        * OnSaved
        * 
        * event informs subscribers that the view was saved
        * 
        *******************************************************************/
        public void OnSaved()
        {
            if (this.Saved != null)
            {
                // Subscribers get this panel as sender and empty event arguments.
                this.Saved(this, new EventArgs());
            }
        }


        /******************************************************************
        * getPropertyForDoc
        * 
        * Returns the property handler for the current selected item.
        * see IView
        * 
        **************************************************************************/
        public Editors.IPropertyContainer getPropertyForDoc()
        {
            return this.view.getPropertyForDoc();
        }
        #endregion


        #region IDisposable Members

        /// <summary>
        /// The disposed flag makes this body run at most once. When disposing is true, the public
        /// Dispose releases the view before the base class cleans up.
        /// </summary>
        bool disposed = false;
        protected override void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    this.Dispose();
                }

                base.Dispose(disposing);
                disposed = true;
            }
        }

        public override void Dispose()
        {
            if (this.view != null)
            {
                // Reverses the wiring from CreateView with equal delegates. That includes the
                // FillView registration, which is reached through view.Document cast back to
                // OPCHDADocument, so it has to happen while the view is still set.
                this.view.Loaded -= new EventHandler(ManageFocus);

                this.view.SelectDocPropertiesEvent -= new OPCHDAView.SelectDocPropertiesHandler(this.HandleSelectedDocument);

                ((OPCHDADocument)this.view.Document).UnregisterFillViewEvent(new OPCHDADocument.FillView(this.view.FillView));

                this.view.Dispose();
                // After this, a repeated call skips the block, and Container and Document return
                // null.
                this.view = null;
            }

            // Lets the AvalonDock base class release its own resources.
            base.Dispose(true);
        }

        #endregion
    }
}
