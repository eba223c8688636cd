/*
 * Hosts a RecipeView inside an AvalonDock dockable pane and forwards document, undo/redo, menu,
 * highlight and property calls to it. SetContent must run first, because most members use the view
 * without checking for null. Selection events raised by the view are relayed to subscribers of
 * Selected, with the document's property container as sender for document properties and the
 * view's own sender for smart properties. Dispose unsubscribes from the view, disposes it and
 * drops the reference.
 */
namespace RecipeEditor.DockableWindows
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Collections.Generic;
    using Editors;
    using AvalonDock;
    using Memento;
    using Kernel.Messages;
    using ConfigSuite;
    using System.Windows.Input;

    public partial class RecipeDock: DockableContent, IView, ISelectable, IDisposable
    {
        /// <summary>
        /// Set by SetContent; null before that call and after Dispose.
        /// </summary>
        private RecipeView m_rvRecipeView;
        /// <summary>
        /// handlers notified when the recipe view or its document properties are selected.
        /// </summary>
        private MouseButtonEventHandler SelectedEvent;
        /// <summary>
        /// Set by Dispose(bool) so the base disposal in that method runs once.
        /// </summary>
        private bool disposed = false;

        public RecipeDock()        
        {
            InitializeComponent();
        }

        /// <summary>
        /// method is called when smart properties are selected in the recipe view.
        /// </summary>
        /// <param name="sender"></param>
        private void OndocumentProperties(object sender)
        {
            OnSelected(sender);
        }

        /// <summary>
        /// Handles the view's document-properties selection by sending the document's property
        /// container to subscribers and marking the view as showing document properties.
        /// </summary>
        private void OnDocumentProperties()
        {
            this.OnSelected( );
        }

        public void SetContent( RecipeView view )
        {
            m_rvRecipeView = view;
            // Dispose removes these handlers with newly built delegates; this works because
            // delegates on the same target and method compare equal.
            m_rvRecipeView.SelectDocPropertiesEvent += new RecipeView.SelectDocPropertiesHandler(OnDocumentProperties);
            m_rvRecipeView.SelectSmartPropertiesEvent += new RecipeView.SelectSmartPropertiesHandler(OndocumentProperties);
            // Adding the view to the grid is what makes it appear in the pane.
            gridRecipe.Children.Add( m_rvRecipeView );        
        }
 
        public System.Windows.FrameworkElement Container
        {
            get
            {
                return m_rvRecipeView.Container;
            }
        }
        
        public IDocument Document
        {
            get
            {
                // Returns null before SetContent or after Dispose; the setter has no such check.
                RecipeView view = m_rvRecipeView;
                if ( view != null )
                {
                    return view.Document;
                }
                return null;
            }
            set
            {
                m_rvRecipeView.Document = value;
            }
        }

        public void UpdateData( )
        {
            // Only moves keyboard focus to the view; no data is reloaded here.
            System.Windows.Input.Keyboard.Focus( m_rvRecipeView ); 
        }

        public void MenuCommand( string cmd )
        {
            m_rvRecipeView.MenuCommand(cmd);
        }

        public int UndoCount
        {
            get
            {
                return m_rvRecipeView.UndoCount;
            }
        }

        public int RedoCount
        {
            get
            {
                return m_rvRecipeView.RedoCount;
            }
        }

        public void Undo()
        {
            m_rvRecipeView.Undo();
        }

        public void Redo()
        {
            m_rvRecipeView.Redo();
        }

        public void Highlight( EditorReference reference )
        {
            m_rvRecipeView.Highlight(reference);
        }

        public event EventHandler Saved
        {
            // Saved and Loaded accept and discard handlers, so anything subscribed through them is
            // never called. Loaded hides the base event, so code holding a RecipeDock reference
            // reaches these empty accessors.
            add{}
            remove{}
        }

        public new event EventHandler Loaded
        {
            add{}
            remove{}
        }

        public EditorReference LateHighlight
        {
            get
            {
                return m_rvRecipeView.LateHighlight;
            }
            set
            {
                m_rvRecipeView.LateHighlight = value;
            }
        }
        
        public void OnSelected(object sender)
        {
            // With no subscribers nothing happens; handlers receive null MouseButtonEventArgs.
            if (SelectedEvent == null)
                return;
            SelectedEvent(sender, null);
        }
        
        public void OnSelected()
        {
            // isDocProps is set even when nobody is subscribed.
            if (SelectedEvent != null)
                SelectedEvent(getPropertyForDoc(), null);
            m_rvRecipeView.isDocProps = true;
        }
        
        /// <summary>
        /// The event args are ignored.
        /// </summary>
        public void OnSelected(BoolEventArgs e)
        {
            this.OnSelected();
        }

        public IPropertyContainer getPropertyForDoc()
        {
            return m_rvRecipeView.getPropertyForDoc();
        }
 
        public event MouseButtonEventHandler Selected
        {
            add
            {
                // Snapshot the delegate, combine, then swap it in only if the field still holds
                // the snapshot; if another thread changed it, CompareExchange returns the newer
                // value and the loop retries with it.
                MouseButtonEventHandler OldEvent;
                MouseButtonEventHandler NewEvent = this.SelectedEvent;
                do
                {
                    OldEvent = NewEvent;
                    NewEvent = (MouseButtonEventHandler)Delegate.Combine(OldEvent, value);
                    NewEvent = System.Threading.Interlocked.CompareExchange(ref this.SelectedEvent, NewEvent, OldEvent);
                }
                while (OldEvent != NewEvent);
            }

            remove
            {
                MouseButtonEventHandler OldHandler;
                MouseButtonEventHandler NewHandler = this.SelectedEvent;
                do
                {
                    OldHandler = NewHandler;
                    // Delegate.Remove drops the last matching occurrence; if value is absent the
                    // list stays as it was and the loop ends after one pass.
                    NewHandler = (MouseButtonEventHandler)Delegate.Remove(OldHandler, value);
                    NewHandler = System.Threading.Interlocked.CompareExchange(ref this.SelectedEvent, NewHandler, OldHandler);
                }
                while (OldHandler != NewHandler);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // When disposing, the view is unhooked first, then base disposal runs and the flag is
            // set.
            if (!this.disposed)
            {
                if (disposing)
                {
                    // Free other state (managed objects).
                    this.Dispose();
                }
                base.Dispose(disposing);
                this.disposed = true;
            }
        }

        public override void Dispose()
        {
            // The null check lets repeated calls skip the view teardown.
            if (m_rvRecipeView != null)
            {
                m_rvRecipeView.SelectDocPropertiesEvent -= new RecipeView.SelectDocPropertiesHandler(OnDocumentProperties);
                m_rvRecipeView.SelectSmartPropertiesEvent -= new RecipeView.SelectSmartPropertiesHandler(OndocumentProperties);
                m_rvRecipeView.Dispose();
                m_rvRecipeView = null;
            }
            base.Dispose(true);
        }
    }
}
