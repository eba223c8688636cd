/*
 * Hosts a HistoryView in a dockable panel and forwards editor operations to it, such as undo and
 * redo, data and view updates, menu commands and highlighting. CreateView builds the view for a
 * document, subscribes the view's FillView to the document's FillViewEvent, and places the view in
 * gridHistory. Apart from the Document getter, the members use historyView without a null check,
 * so the view must exist before they are called. Selection raises Selected with the view's
 * property container, then the static GotFocusEvent. Disposal releases the view and clears the
 * reference.
 */
using System;
using Memento;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Security;
using System.Windows.Controls;
namespace HistoryEditor.DockableContent
{
    public partial class HistoryDock : AvalonDock.DockableContent, Editors.IView, Editors.ISelectable
    {
        private HistoryView historyView = null;
        public delegate void GotFocusHandler(HistoryView view);
        /// <summary>
        /// Static, so a single subscription receives the view of whichever dock instance is
        /// selected.
        /// </summary>
        public static event GotFocusHandler GotFocusEvent;
        public HistoryDock()
        {
            InitializeComponent();
        }
        public Editors.IView CreateView(HistoryDocument oDocument)
        {
            historyView = new HistoryView(oDocument);
            // Lets the document push fills into the view without holding a reference to this dock.
            oDocument.FillViewEvent += new HistoryDocument.FillView(historyView.FillView);
            gridHistory.Children.Add(historyView);
            return this;
        }
        public HistoryView HistoryView
        {
            get { return historyView; }
            set { historyView = value; }
        }
        #region IView Members
        public System.Windows.FrameworkElement Container
        {
            get { return this; }
        }
        public Editors.IDocument Document
        {
            get
            {
                // Returns null before CreateView has run, or after Dispose has cleared the view.
                if (historyView == null) return null;
                return historyView.Document;
            }
            // The `as` cast hands the view null for any document that is not a HistoryDocument.
            set { historyView.Document = value as HistoryDocument; }
        }
        public void UpdateData()
        {
            historyView.UpdateData();
        }
        public void UpdateView()
        {
            historyView.UpdateConnectionItems();
        }
        public void MenuCommand(string cmd)
        {
            historyView.MenuCommand(cmd);
        }
        public int UndoCount
        {
            get { return historyView.UndoCount; }
        }
        public int RedoCount
        {
            get { return historyView.RedoCount; }
        }
        public void Undo()
        {
            historyView.Undo();
        }
        public void Redo()
        {
            historyView.Redo();
        }
        public void Highlight(Kernel.Messages.EditorReference reference)
        {
            historyView.Highlight(reference);
        }
        public event System.EventHandler Saved;
        public Kernel.Messages.EditorReference LateHighlight
        {
            get
            {
                return historyView.LateHighlight;
            }
            set
            {
                historyView.LateHighlight = value;
            }
        }
        public void OnSelected()
        {
            // GotFocusEvent is raised only when Selected has subscribers.
            if (Selected != null)
            {
                // Handlers receive the view's property container as sender and null event
                // arguments.
                Selected(getPropertyForDoc(), null);
                if (GotFocusEvent != null) GotFocusEvent(this.HistoryView);
            }
        }
        public void OnSelected(Editors.BoolEventArgs e)
        {
            OnSelected();
        }
        public Editors.IPropertyContainer getPropertyForDoc()
        {
            return historyView.getPropertyForDoc();
        }
        public event System.Windows.Input.MouseButtonEventHandler Selected;
        #endregion
        public void onSaved(object sender, System.EventArgs args)
        {
            // Re-raises with this dock as sender, so handlers see the dock rather than the
            // original sender.
            if (Saved != null) Saved(this, args);
        }
        protected override void Dispose(bool disposing)
        {
            // The flag makes repeated calls return at once; it is set only after the base call
            // finishes.
            if (disposed) return;
            if (disposing) Dispose();
            base.Dispose(disposing);
            disposed = true;
        }
        public override void Dispose()
        {
            if (historyView != null) historyView.Dispose();
            // Clearing the field makes the Document getter return null afterwards.
            historyView = null;
            base.Dispose(true);
        }
        private bool disposed = false;
    }
}
