/*
 * Hosts a script editor view inside a dockable panel and exposes it through the editor interfaces.
 * CreateView builds the view for a document and hooks its load and property-selection events, and
 * it must run before most other members, because they forward straight to the view held in
 * m_oSView. Undo, redo, highlighting and menu commands pass through to that view. Selection is
 * re-raised as the Selected event and the static GotFocusEvent. Dispose unhooks the view's
 * handlers, disposes the view and clears the field.
 */
using System;
using ScriptEditor;
using System.Windows.Controls;
using AvalonDock;
using System.Windows;
using Kernel.Messages;
using Editors;
using System.Windows.Input;
using ConfigSuite;
namespace ScriptEditor.DockableWindows
{
    public partial class ScriptDock : DockableContent, Editors.IView, Editors.ISelectable
    {
        /// <summary>
        /// Null until CreateView runs and again after Dispose.
        /// </summary>
        private SView m_oSView;

        public ScriptDock()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Builds the view, adds it to the grid and returns this panel as the IView.
        /// </summary>
        public IView CreateView(SDocument oDocument)
        {
            this.m_oSView = new SView(oDocument);
            this.m_oSView.Loaded += new System.Windows.RoutedEventHandler(Load);
            m_oSView.SelectDocPropertiesEvent += new SView.SelectDocPropertiesHandler(m_oSView_SelectDocPropertiesEvent);
            this.gridScript.Children.Add(m_oSView);

            // These two checks bring the document's HasError flag in line with the view's
            // HasErrorMsg. A flag without a message is cleared, and a message without a flag sets
            // it, so afterwards HasError equals HasErrorMsg.
            if (((SDocument)this.m_oSView.Document).HasError)
            {
                if (!m_oSView.HasErrorMsg)
                {
                    ((SDocument)this.m_oSView.Document).HasError = false;
                }
            }
            if (!((SDocument)this.m_oSView.Document).HasError)
            {
                if (m_oSView.HasErrorMsg)
                {
                    ((SDocument)this.m_oSView.Document).HasError = true;
                }
            }

            return this;
        }

        /// <summary>
        /// Re-raises the view's routed Loaded event as this panel's Loaded event, passing this
        /// panel as the sender.
        /// </summary>
        private void Load(object e, RoutedEventArgs m)
        {
            this.OnLoaded(this, m);
        }

        public event MouseButtonEventHandler Selected;

        private void OnSelected(object e, MouseButtonEventArgs m)
        {
            if (this.Selected != null)
            {
                this.Selected(e, m);
            }
        }

        public FrameworkElement Container
        {
            get { return this.m_oSView.Container; }
        }

        public void UpdateData()
        {
            System.Windows.Input.Keyboard.Focus(this.m_oSView);
        }
        /// <summary>
        /// The view runs the command first. Saved is raised only after the commands "Save" or
        /// "SaveAs", and other commands raise nothing here.
        /// </summary>
        public void MenuCommand(string cmd)
        {
            this.m_oSView.MenuCommand(cmd);
            if ((this.Saved != null) && (cmd == "Save"))
            {
                this.Saved(this, new EventArgs());
                return;
            }
            else if ((this.Saved != null) && (cmd == "SaveAs"))
            {

                this.Saved(this, new EventArgs());
            }
        }
        public int UndoCount
        {
            get
            {
                return this.m_oSView.UndoCount;
            }

        }
        public int RedoCount
        {
            get
            {
                return this.m_oSView.RedoCount;
            }

        }
        /// <summary>
        /// The getter returns null when no view exists, either before CreateView or after Dispose.
        /// </summary>
        public IDocument Document
        {
            get
            {
                SView oView = this.m_oSView;
                if (oView == null)
                    return null;
                return oView.Document;
            }
            set
            {
                this.m_oSView.Document = value;
            }
        }
        public void Undo()
        {
            this.m_oSView.Undo();
        }

        public void Redo()
        {
            this.m_oSView.Redo();
        }

        public void Highlight(EditorReference reference)
        {
            this.m_oSView.Highlight(reference);
        }

        public event EventHandler Loaded;
        public void OnLoaded(object sender, EventArgs e)
        {
            if (this.Loaded != null)
            {
                this.Loaded(sender, e);
            }
        }

        public EditorReference LateHighlight
        {
            set
            {
                this.m_oSView.LateHighlight = value;
            }


            get
            {
                return this.m_oSView.LateHighlight;
            }
        }
        public event EventHandler Saved;

        /// <summary>
        /// Static, so every ScriptDock shares one set of handlers, and each receives the view that
        /// gained focus.
        /// </summary>
        public static event GotFocusHandler GotFocusEvent;

        /// <summary>
        /// With no Selected subscriber this returns early, so GotFocusEvent is skipped too. The
        /// sender is the document's property container and the event args are null.
        /// </summary>
        public void OnSelected()
        {
            if (this.Selected == null)
            {
                return;
            }
            this.Selected(this.getPropertyForDoc(), null);

            if (ScriptDock.GotFocusEvent != null)
            {
                ScriptDock.GotFocusEvent(this.m_oSView);
            }
        }

        /// <summary>
        /// The argument is not used.
        /// </summary>
        public void OnSelected(BoolEventArgs e)
        {
            this.OnSelected();
        }

        public IPropertyContainer getPropertyForDoc()
        {
            return this.m_oSView.getPropertyForDoc();
        }


        /// <summary>
        /// Handler for the view's SelectDocPropertiesEvent, hooked in CreateView.
        /// </summary>
        public void m_oSView_SelectDocPropertiesEvent()
        {
            this.OnSelected();
        }

        private bool disposed;

        /// <summary>
        /// The disposed flag makes any later call return at once.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (this.disposed)
                return;
            if (disposing)
                this.Dispose();
            base.Dispose(disposing);
            this.disposed = true;
        }

        /// <summary>
        /// Both handlers are removed before the view is disposed and the field is set to null, so a
        /// repeated call skips this block.
        /// </summary>
        public override void Dispose()
        {
            if (this.m_oSView != null)
            {
                this.m_oSView.Loaded -= new RoutedEventHandler(Load);
                this.m_oSView.SelectDocPropertiesEvent -= new SView.SelectDocPropertiesHandler(m_oSView_SelectDocPropertiesEvent);
                this.m_oSView.Dispose();
                this.m_oSView = null;
            }
            base.Dispose(true);
        }
    }
}
