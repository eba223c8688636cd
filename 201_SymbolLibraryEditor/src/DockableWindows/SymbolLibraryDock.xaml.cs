/*
 * Wraps a SymbolLibraryView in a dockable panel and forwards the view, undo/redo, highlight and
 * selection members to it. SetContent must run before the forwarding members are used, since the
 * view field starts null and most of them dereference it directly. Disposal runs down a chain: the
 * dock disposes its view, and the view disposes its document.
 */
using System.Windows.Controls;
using AvalonDock;
using Editors;
using Kernel.Messages;
using System.Windows.Input;
using System;

namespace SymbolLibraryEditor.DockableWindows
{
    /// <summary>
    /// Interaction logic for SymbolLibraryDock.xaml
    /// </summary>
    public partial class SymbolLibraryDock : DockableContent, IView, ISelectable, IDisposable
    {
        /// <summary>
        /// View that hosts the symbol library.
        /// </summary>
        private SymbolLibraryView m_oSymbolLibraryView = null;
        private bool disposed = false;

        /// <summary>
        /// Default constructor.
        /// </summary>
        public SymbolLibraryDock()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Stores the view and adds it as a child of the grid declared in the XAML, making it the
        /// panel's visible content; a second call adds another child while the field keeps only the
        /// latest view.
        /// </summary>
        public void SetContent(SymbolLibraryView view)
        {
            m_oSymbolLibraryView = view;
            gridSymbolLib.Children.Add(m_oSymbolLibraryView);
        }

        #region - IView -

        public System.Windows.FrameworkElement Container => m_oSymbolLibraryView.Container;

        /// <summary>
        /// The getter yields null until SetContent has supplied a view.
        /// </summary>
        public IDocument Document { get => m_oSymbolLibraryView?.Document; set => m_oSymbolLibraryView.Document = value; }

        public void UpdateData()
        {
            Keyboard.Focus(m_oSymbolLibraryView);
        }

        public void MenuCommand(string cmd)
        {
            m_oSymbolLibraryView.MenuCommand(cmd);
        }

        public int UndoCount => m_oSymbolLibraryView.UndoCount;

        public int RedoCount => m_oSymbolLibraryView.RedoCount;

        public void Undo()
        {
            m_oSymbolLibraryView.Undo();
        }

        public void Redo()
        {
            m_oSymbolLibraryView.Redo();
        }

        public void Highlight(EditorReference reference)
        {
            m_oSymbolLibraryView.Highlight(reference);
        }

        public event System.EventHandler Saved
        {
            add { /* unused */ }
            remove { /* unused */ }
        }

        public EditorReference LateHighlight
        {
            get => m_oSymbolLibraryView.LateHighlight;
            set => m_oSymbolLibraryView.LateHighlight = value;
        }

        #endregion

        #region - ISelectable -

        public event MouseButtonEventHandler Selected;

        public void OnSelected()
        {
            // Handlers receive the hosted view's property container as the sender, and the event
            // args are always null.
            if (Selected != null)
                Selected(getPropertyForDoc(), null);
        }

        /// <summary>
        /// The argument is ignored, so this overload behaves exactly like the parameterless one.
        /// </summary>
        public void OnSelected(BoolEventArgs e)
        {
            OnSelected();
        }

        public IPropertyContainer getPropertyForDoc()
        {
            return m_oSymbolLibraryView.getPropertyForDoc();
        }

        #endregion

        #region - Destructors -

        ~SymbolLibraryDock()
        {
            Dispose(false);
        }

        /// <summary>
        /// With disposing true, the public Dispose runs first, disposing the view and calling the
        /// base with true, and then the base is called again with the same flag; the finalizer
        /// passes false and so leaves the view alone. The disposed flag turns any later call into a
        /// no-op.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposed)
                return;
            if (disposing)
            {
                this.Dispose();
            }
            base.Dispose(disposing);
            disposed = true;

        }

        /// <summary>
        /// Disposes the existing docking panel.
        /// </summary>
        public override void Dispose()
        {
            // Nulling the field after disposal keeps a second call from disposing the view again.
            if (m_oSymbolLibraryView != null)
            {
                m_oSymbolLibraryView.Dispose();
                m_oSymbolLibraryView = null;
            }
            base.Dispose(true);
        }
        #endregion
    }
}
