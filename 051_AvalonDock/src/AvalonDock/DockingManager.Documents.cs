namespace AvalonDock
{
    using Editors;
    using System;
    using System.ComponentModel;
    using System.Windows.Controls;

    /// <summary>
    /// Class DockingManager.
    /// </summary>
    public partial class DockingManager : ContentControl, IDockHost, IDisposable, INotifyPropertyChanged
    {
        #region Document Closed

        /// <summary>
        /// Occurs when a document is going to be closed
        /// </summary>
        public event EventHandler<CancelEventArgs> DocumentClosing
        {
            add { documentClosingHandler += value; }
            remove { documentClosingHandler -= value; }
        }

        /// <summary>
        /// Raises the DocumentClosing event unless the closing has already been cancelled
        /// </summary>
        protected virtual void OnDocumentClosing(CancelEventArgs e)
        {
            // A handler that cancels stops nothing after it in the same invocation list. Only an
            // event that arrives already cancelled skips all handlers, and the same args object
            // goes back to the caller with whatever Cancel value the handlers left.
            if (documentClosingHandler != null && !e.Cancel)
            {
                documentClosingHandler(this, e);
            }
        }

        /// <summary>
        /// Lets other types in the assembly raise the event through the virtual hook, so overrides
        /// of OnDocumentClosing still run.
        /// </summary>
        internal void FireDocumentClosing(CancelEventArgs e)
        {
            OnDocumentClosing(e);
        }

        /// <summary>
        /// Occurs when a document has been closed
        /// </summary>
        public event EventHandler DocumentClosed
        {
            add { documentClosedHandler += value; }
            remove { documentClosedHandler -= value; }
        }

        /// <summary>
        /// Raises the DocumentClosed event
        /// </summary>
        protected virtual void OnDocumentClosed()
        {
            documentClosedHandler?.Invoke(this, EventArgs.Empty);
        }

        internal void RaiseDocumentClosed()
        {
            OnDocumentClosed();
        }

        #endregion Document Closed

        #region Document Select

        /// <summary>
        /// Registers an event handler for OnDocumentSelected.
        /// </summary>
        /// <remarks>A handler with the same method that is already registered is replaced.</remarks>
        public void RegisterOnDocumentSelected(EventHandler handler)
        {
            if (documentSelectedHandler == null)
            {
                OnDocumentSelected += handler;
            }
            else
            {
                // Matching is by method only, so a handler with the same method on a different
                // target object is replaced too.
                UnregisterOnDocumentSelected(handler);
                OnDocumentSelected += handler;
            }
        }

        /// <summary>
        /// Unregisters an event handler for OnDocumentSelected.
        /// </summary>
        /// <see cref="RegisterOnDocumentSelected"/>
        public void UnregisterOnDocumentSelected(EventHandler handler)
        {
            if (documentSelectedHandler != null)
            {
                // At most one delegate is removed per call; the loop stops at the first match.
                foreach (var s in documentSelectedHandler.GetInvocationList())
                {
                    // The handler must not be null once any handler is registered, because its
                    // Method is read here.
                    if (s.Method == handler.Method)
                    {
                        OnDocumentSelected -= (EventHandler)s;
                        break;
                    }
                }
            }
        }

        #endregion Document Select

        /// <summary>
        /// Selects a document
        /// </summary>
        /// <param name="document">Document to select</param>
        public void SelectDocument(ManagedContent document)
        {
            // Nothing happens and no event is raised when the document is already both the active
            // content and the active document.
            if (document != null
                && !(document.IsActiveContent
                    && document.IsActiveDocument))
            {
                ActiveContent = document;
                if (documentSelectedHandler != null)
                {
                    // The sender is the selected document, not this manager, and the event fires
                    // after ActiveContent has been updated.
                    documentSelectedHandler(document, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Selects a document
        /// </summary>
        /// <param name="document">Document to select</param>
        /// <param name="tabClicked">True if the document was selected by clicking on the document's associated tab</param>
        public void SelectDocument(ManagedContent document, bool tabClicked)
        {
            if (document != null)
            {
                // This is compared before the assignment below, so handlers can tell a re-click on
                // the current document from a real change. They still see the previous
                // ActiveContent while the event runs.
                bool sameDocument = Equals(ActiveContent, document);
                if (documentSelectedHandler != null)
                {
                    documentSelectedHandler(document, new BoolEventArgs(sameDocument, tabClicked));
                }

                ActiveContent = document;
            }
        }

        /// <summary>
        /// Callback method for changes to the documents
        /// </summary>
        private void VerifyDocumentContentVisibility(object sender, EventArgs args)
        {
            UpdateDocumentsPane();
        }

        /// <summary>
        /// Adds a dockable content to the managed contents unless it is hidden.
        /// </summary>
        /// <param name="content">Dockable content</param>
        private void RegisterDockableContent(DockableContent content)
        {
            if (content == null)
            {
                return;
            }

            // Hidden contents are never added here.
            if (content.State == DockableContentState.Hidden)
            {
                return;
            }

            DockableContents.Add(content);
        }

        /// <summary>
        /// Removes a dockable content from the managed contents. A hidden content is kept
        /// when it is not a view or when its document is not an <see cref="AbstractDocument"/>.
        /// </summary>
        private void UnregisterDockableContent(DockableContent anchorableContent)
        {
            if (anchorableContent.State == DockableContentState.Hidden)
            {
                // A hidden content stays registered if it is not an IView, or if its document is
                // non-null and not an AbstractDocument. A hidden view with a null document is
                // removed.
                var newContent = anchorableContent as IView;
                if (newContent == null)
                {
                    return;
                }

                if (newContent.Document != null && !(newContent.Document is AbstractDocument))
                {
                    return;
                }
            }

            DockableContents.Remove(anchorableContent);
        }

        /// <summary>
        /// Adds a document to the managed documents.
        /// </summary>
        private void RegisterDocument(DocumentContent doc)
        {
            if (doc == null)
            {
                return;
            }

            Documents.Add(doc);
        }

        private void SyncFlowDirection(FloatingWindow floatingWindow)
        {
            if (floatingWindow == null)
            {
                return;
            }

            // This copies the manager's current value once; later changes to FlowDirection are not
            // applied here.
            floatingWindow.FlowDirection = FlowDirection;
        }

        /// <summary>
        /// Callback method for changes to the contents
        /// </summary>
        private void OnContentsChanged(object sender, EventArgs args)
        {
            UpdateDocumentsPane();
        }

        /// <summary>
        /// Returns true if the document is not hosted in a pane of this <see cref="DockingManager"/>.
        /// </summary>
        private bool IsForeignDocument(DocumentContent anchorableContent)
        {
            // A document with no container pane counts as foreign.
            return anchorableContent.ContainerPane == null ||
                   anchorableContent.ContainerPane.GetManager() != this;
        }

        private void AddToMainDocumentPane(DocumentContent singleContent)
        {
            if (singleContent == null)
            {
                return;
            }

            MainDocumentPane.Items.Add(singleContent.GetContainerElement());
        }

        /// <summary>
        /// Returns true if the content is not hosted in a pane of this <see cref="DockingManager"/>.
        /// </summary>
        private bool IsForeignDockable(DockableContent anchorableContent)
        {
            return anchorableContent.ContainerPane == null ||
                   anchorableContent.ContainerPane.GetManager() != this;
        }

        /// <summary>
        /// Hides a dockable content.
        /// </summary>
        private void HideDockableContent(DockableContent singleContent)
        {
            if (singleContent == null)
            {
                return;
            }

            Hide(singleContent);
        }
    }
}
