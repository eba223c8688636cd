/*
 * Hosts a TagsGroupView inside a dockable pane and exposes it through IView and ISelectable.
 * CreateView must run first: it builds the view from a document, adds it to the grid and routes
 * the view's Loaded event to this pane's Loaded. Most members forward to the stored view. Undo,
 * redo, menu commands, highlighting and the Document and LateHighlight getters skip or return null
 * when there is no view. The counts, Container, the setters and the property lookup read the view
 * directly. Dispose releases the view and clears the field.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Editors;
using Kernel.Messages;

namespace TagsGroupEditor.DockableWindows
{
    /// <summary>
    /// Interaction logic for TagsGroupDock.xaml
    /// </summary>
    public partial class TagsGroupDock : AvalonDock.DockableContent, IView, ISelectable
    {

        /// <summary>
        /// Set by CreateView and cleared by Dispose, so members that use it without a null check
        /// fail before CreateView or after Dispose.
        /// </summary>
        private TagsGroupView view;

        public TagsGroupDock()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returns this pane rather than the inner view, so callers keep the dockable wrapper. A
        /// second call adds another view to the grid, and the field keeps only the newest one.
        /// </summary>
        public IView CreateView(TagsGroupDocument oDocument)
        {
            view = new TagsGroupView(oDocument);
            view.Loaded += new RoutedEventHandler(view_Loaded);
            gridTagsGroup.Children.Add(view);
            return this;
        }


        /// <summary>
        /// Re-raises the inner view's Loaded as this pane's Loaded, with the pane as sender.
        /// </summary>
        void view_Loaded(object sender, RoutedEventArgs e)
        {
            OnLoaded(this, e);
        }

        /// <summary>
        /// Passes the original sender and mouse arguments through unchanged.
        /// </summary>
        void TagsGroupView_Selected(object sender, MouseButtonEventArgs e)
        {
            if (Selected != null)
                Selected(sender, e);
        }


        public FrameworkElement Container
        {
            get { return view.Container; }
        }

        public void UpdateData()
        {
            // Updating data here only moves keyboard focus to the view.
            Keyboard.Focus(view);
        }
        
        public void MenuCommand(string cmd)
        {
            TagsGroupView v = this.view;
            if (v == null)
                return;

            v.MenuCommand(cmd);
        }

        /// <summary>
        /// Keyboard.Modifiers is compared with ==, so Ctrl+Shift+A or Ctrl+Shift+V does not match.
        /// Setting Handled keeps the matched keys from reaching child controls.
        /// </summary>
        private void DockTagsGroup_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (this.view == null)
            {
                return;
            }
            else if (Keyboard.Modifiers == ModifierKeys.Control && e.Key == Key.A)
            {
                // The grid gets focus before SelectAll, so the selection applies to the grid.
                e.Handled = true; view.FocusOnGrid();view.SelectAll(); return;
            }
            else if (Keyboard.Modifiers == ModifierKeys.Control && e.Key == Key.V)
            {
                e.Handled = true; view.Paste(); return;
            }
            else
            { return; }
        }
        public void Undo()
        {
            TagsGroupView v = this.view;
            if (v == null)
                return;

            v.Undo();
        }

        public void Redo()
        {
            TagsGroupView v = this.view;
            if (v == null)
                return;

            v.Redo();
        }




        
        public void Highlight(EditorReference reference)
        {
            TagsGroupView v = this.view;
            if (v == null)
                return;

            v.Highlight(reference);
        }

        public int UndoCount
        {
            get { return view.UndoCount; }
        }

        public int RedoCount
        {
            get { return view.RedoCount; }
        }


        public IDocument Document
        {
            get 
            {
                TagsGroupView v = this.view;
                if (v == null)
                    return null;

                return v.Document; 
            }
            set 
            {
                view.Document = value; 
            }
        }

        public EditorReference LateHighlight
        {
            get
            {
                TagsGroupView v = this.view;
                if (v == null)
                    return null;

                return v.LateHighlight;
                
            }
            set
            {
                view.LateHighlight = value;
            }
        }

        public event EventHandler Saved;
        public event MouseButtonEventHandler Selected;
        public event EventHandler Loaded;

        public void OnLoaded(object sender, EventArgs e)
        {
            if (Loaded != null)
                Loaded(sender, e);
        }
        

        /// <summary>
        /// The view's property container is sent as the sender and the event arguments are null, so
        /// handlers cannot read the arguments.
        /// </summary>
        public void OnSelected()
        {
            if (Selected != null)
                Selected(getPropertyForDoc(), null);
        }

        /// <summary>
        /// The argument is ignored.
        /// </summary>
        public void OnSelected(BoolEventArgs e)
        {
            OnSelected();
        }

        public IPropertyContainer getPropertyForDoc()
        {
            return view.getPropertyForDoc();
        }


        bool disposed = false;

        /// <summary>
        /// The disposed flag makes later calls return at once. When disposing is true, the public
        /// Dispose releases the view before the base cleanup runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {

            if (disposed) return;
            if (disposing)
            {
                Dispose();
            }

            base.Dispose(disposing);

            disposed = true;
        }

        /// <summary>
        /// Once the field is null, the guarded forwarding members do nothing and the getters return
        /// null.
        /// </summary>
        public override void Dispose()
        {

            if (view != null)
            {
                view.Dispose();
                view = null;
            }

            base.Dispose(true);
        }

    }
}
