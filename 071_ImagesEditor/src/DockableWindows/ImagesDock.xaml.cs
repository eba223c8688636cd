/*
 * Wraps an ImagesView in a dockable AvalonDock panel so it can act as an editor view: document
 * access, undo and redo, menu commands, highlighting and focus are passed straight to the hosted
 * view. When the view raises its doc-properties event, the panel raises Selected with the view's
 * property container as sender. SetContent must run before most members are used, because only the
 * Document getter and RefreshImages check for a missing view.
 */
namespace ImagesEditor.DockableWindows
{
    using AvalonDock;
    using Editors;
    using Kernel.Messages;
    using System;
    using System.Threading;
    using System.Windows;
    using System.Windows.Input;

    public partial class ImagesDock : DockableContent, IView, ISelectable, IDisposable
    {
        /// <summary>
        /// Set by SetContent and cleared by Dispose, so it is null before content is attached and
        /// after disposal.
        /// </summary>
        private ImagesView imagesView;
        /// <summary>
        /// Backing delegate for the Selected event, updated atomically by that event's custom
        /// accessors.
        /// </summary>
        private MouseButtonEventHandler selected;
        private bool disposed;
        public ImagesDock()
        {
            this.InitializeComponent();
        }
        public void SetContent(ImagesView view)
        {
            this.imagesView = view;
            // The matching unsubscribe happens in Dispose before the view is disposed.
            this.imagesView.SelectDocPropertiesEvent += new ImagesView.SelectDocPropertiesHandler(this.OnSelectDocProperties);
            // Adding the view to gridImage is what shows it inside the docked panel.
            this.gridImage.Children.Add(this.imagesView);
        }
        private void OnSelectDocProperties()
        {
            this.OnSelected();
        }
        public FrameworkElement Container
        {
            get => this.imagesView.Container;
        }

        public IDocument Document
        {
            get
            {
                ImagesView view;
                // Returns null rather than throwing when no view is attached yet or it has already
                // been disposed.
                return ((view = this.imagesView) == null) ? null : view.Document;
            }
            // Unlike the getter, the setter expects a view to be attached.
            set => this.imagesView.Document = value;
        }
        public void UpdateData()
        {
            // UpdateData reloads nothing; it only moves keyboard focus into the hosted view.
            Keyboard.Focus(this.imagesView);
        }
        public void MenuCommand(string cmd)
        {
            this.imagesView.MenuCommand(cmd);
        }
        public int UndoCount
        {
            get => this.imagesView.UndoCount;
        }

        public int RedoCount
        {
            get => this.imagesView.RedoCount;
        }

        public void Undo()
        {
            this.imagesView.Undo();
        }
        public void Redo()
        {
            this.imagesView.Redo();
        }
        public void Highlight(EditorReference reference)
        {
            this.imagesView.Highlight(reference);
        }
        public event EventHandler Saved
        {
            add
            {
            }
            remove
            {
            }
        }
        public EditorReference LateHighlight
        {
            get => this.imagesView.LateHighlight;
            set => this.imagesView.LateHighlight = value;
        }
        public void OnSelected()
        {
            if (this.selected != null)
            {
                // Handlers get the view's property container as sender and null event args,
                // because no mouse event caused the selection.
                this.selected(this.getPropertyForDoc(), null);
            }
        }
        /// <summary>
        /// The flag in e is ignored, so every call raises Selected the same way.
        /// </summary>
        public void OnSelected(BoolEventArgs e)
        {
            this.OnSelected();
        }
        public IPropertyContainer getPropertyForDoc()
        {
            return this.imagesView.getPropertyForDoc();
        }
        public event MouseButtonEventHandler Selected
        {
            add
            {
                MouseButtonEventHandler original;
                MouseButtonEventHandler mouseButtonEventHandler;
                // Lock-free add: combine with the current list and publish with CompareExchange.
                // If another thread replaced the field in between, CompareExchange returns that
                // newer value, it differs from original, and the loop retries with it.
                do
                {
                    original = this.selected;
                    mouseButtonEventHandler = (MouseButtonEventHandler)Delegate.Combine(original, value);
                    mouseButtonEventHandler = Interlocked.CompareExchange<MouseButtonEventHandler>(ref this.selected, mouseButtonEventHandler, original);
                }
                while (original != mouseButtonEventHandler);
            }
            remove
            {
                MouseButtonEventHandler original;
                MouseButtonEventHandler mouseButtonEventHandler;
                // Same retry loop as the add accessor, but it removes the handler.
                do
                {
                    original = this.selected;
                    mouseButtonEventHandler = (MouseButtonEventHandler)Delegate.Remove(original, value);
                    mouseButtonEventHandler = Interlocked.CompareExchange<MouseButtonEventHandler>(ref this.selected, mouseButtonEventHandler, original);
                }
                while (original != mouseButtonEventHandler);
            }
        }
        public void RefreshImages()
        {
            // Does nothing when no view is attached.
            if (this.imagesView != null)
            {
                this.imagesView.RefreshImages();
            }
        }
        protected override void Dispose(bool disposing)
        {
            // Only the first call does any work. When disposing is true, it first releases the
            // hosted view through the public Dispose, then runs the base cleanup and sets the
            // flag.
            if (!this.disposed)
            {
                if (disposing)
                {
                    this.Dispose();
                }
                base.Dispose(disposing);
                this.disposed = true;
            }
        }

        public override void Dispose()
        {
            if (this.imagesView != null)
            {
                // The handler is removed before the view is disposed, and the reference is then
                // cleared so later Document reads return null.
                this.imagesView.SelectDocPropertiesEvent -= new ImagesView.SelectDocPropertiesHandler(this.OnSelectDocProperties);
                this.imagesView.Dispose();
                this.imagesView = null;
            }
            base.Dispose(true);
        }
    }
}
