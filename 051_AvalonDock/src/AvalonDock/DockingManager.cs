/*
 * Tracks which managed content is active and lets callers find open views by file path, editor
 * extension or folder. A change to the active content goes from the dependency property callback
 * to a virtual handler. That handler flips the IsActive flags, keeps ActiveDocument in step for
 * content hosted in a DocumentPane, and then notifies listeners. The lookup methods walk Documents
 * first and DockableContents second, reading each entry as an IView with its Document and editor
 * extension. They only read those collections and never change them.
 */
using Editors;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Threading;

namespace AvalonDock
{
    /// <summary>
    /// Manages multiple dockable <see cref="DockableContent"/> and <see cref="DocumentContent"/>
    /// </summary>
    public partial class DockingManager : ContentControl, IDockHost, IDisposable, INotifyPropertyChanged
    {
        #region ActiveContent

        /// <summary>
        /// Event fired when active content changed
        /// </summary>
        public event EventHandler ActiveContentChanged
        {
            // Handlers are kept on a backing delegate that OnActiveContentChanged invokes after
            // the property-changed notification.
            add { activeContentChangedHandler += value; }
            remove { activeContentChangedHandler -= value; }
        }

        /// <summary>
        /// Gets/sets current active content
        /// </summary>
        public ManagedContent ActiveContent
        {
            get { return (ManagedContent)GetValue(ActiveContentProperty); }
            set { SetValue(ActiveContentProperty, value); }
        }

        /// <summary>
        /// Forwards the change to the instance's virtual handler so derived managers can override
        /// the reaction.
        /// </summary>
        private static void OnActiveContentPropertyChanged(object o, DependencyPropertyChangedEventArgs e)
        {
            ((DockingManager)o).OnActiveContentChanged(e);
        }

        protected virtual void OnActiveContentChanged(DependencyPropertyChangedEventArgs e)
        {
            // The old content is deactivated before the new one is activated, so at most one of
            // the two is flagged active at the end.
            ManagedContent oldValue = e.OldValue as ManagedContent;
            ManagedContent newValue = e.NewValue as ManagedContent;

            if (oldValue != null)
                oldValue.IsActive = false;

            if (newValue != null)
            {
                newValue.IsActive = true;
                // Only content hosted in a DocumentPane updates ActiveDocument. Activating
                // dockable content, or clearing the active content to null, leaves the last active
                // document unchanged.
                if (newValue.ContainerPane is DocumentPane)
                    this.ActiveDocument = newValue;
            }
            // Bubble this event to listeners
            RaisePropertyChanged("ActiveContent");
            // PropertyChanged is raised before the ActiveContentChanged event.
            if (activeContentChangedHandler != null)
                activeContentChangedHandler(this, EventArgs.Empty);
        }
        public event EventHandler ActiveDocumentChanged
        {
            add { activeDocumentChangedHandler += value; }
            remove { activeDocumentChangedHandler -= value; }
        }

        #endregion

        #region ActiveDockableContent

        /// <summary>
        /// Returns the currently focused element if it is a <see cref="DockableContent"/>,
        /// otherwise null.
        /// </summary>
        public DockableContent ActiveDockableContent
        {
            get
            {
                // Computed on every read from the focus scope of this manager, so it raises no
                // change notification. A focused element of any other type yields null.
                return FocusManager.GetFocusedElement(this) as DockableContent;
            }
        }

        #endregion

        #region DockableContents

        public ManagedContentCollection<DockableContent> DockableContents
        {
            get { return (ManagedContentCollection<DockableContent>)GetValue(DockableContentsProperty); }
            protected set { SetValue(OInaqIeMRMd, value); }
        }
        /// <summary>
        /// Hands back the incoming value unchanged.
        /// </summary>
        private static object PassThroughValue(object o, object value)
        {
            return value;
        }

        #endregion

        /// <summary>
        /// Documents are searched before DockableContents, and the first match wins. File-backed
        /// views match on an exact, case-sensitive path comparison. "img" views and views without a
        /// document or editor are always skipped.
        /// Returns null if nothing matches.
        /// </summary>
        public IView isOpened(string path)
        {
            // Entries that are not IView fall through to the final continue.
            foreach (DocumentContent d in Documents)
            {
                // The type test on Document also rejects a null document before Path is read.
                if (d is IView && (d as IView).Document is AbstractDocument && ((d as IView).Document as AbstractDocument).HasFile)
                {
                    if ((d as IView).Document.Path == path)
                        return d as IView;
                    else { continue; }
                }
                else if (d is IView && ((d as IView).Document == null || (d as IView).Document.Editor == null || (d as IView).Document.Editor.Extention == "img"))
                { continue; }
                else if (d is IView && (d as IView).Document.Editor.Extention == "flb")
                {
                    return (IView)d;
                }
                else { continue; }
            }
            // Reached only if no document matched. Here the path-independent match is "plb"
            // instead of "flb".
            foreach (DockableContent d in DockableContents)
            {
                if (d is IView && (d as IView).Document is AbstractDocument && ((d as IView).Document as AbstractDocument).HasFile)
                {
                    if ((d as IView).Document.Path == path)
                        return d as IView;
                    else { continue; }
                }
                else if (d is IView && ((d as IView).Document == null || (d as IView).Document.Editor == null || (d as IView).Document.Editor.Extention == "img"))
                { continue; }
                else if (d is IView && (d as IView).Document.Editor.Extention == "plb")
                { IView iview = (IView)d; return iview; }
                else { continue; }
            }
            return null;
        }

        public List<IDocument> GetDocumentsOpened(string extension)
        {
            // Documents are added in order, document views first, then dockable views. The
            // extension comparison is exact and case-sensitive. There is no duplicate check, so
            // one document shown in two views appears twice.
            List<IDocument> docs = new List<IDocument>();
            if (Documents != null)
            {
                foreach (DocumentContent content in Documents)
                {
                    IView view = content as IView;
                    if (view != null && view.Document != null && view.Document.Editor != null && view.Document.Editor.Extention == extension)
                    {
                        docs.Add(view.Document);
                    }
                }
            }
            if (DockableContents != null)
            {
                foreach (DockableContent content in DockableContents)
                {
                    IView view = content as IView;
                    if (view != null && view.Document != null && view.Document.Editor != null && view.Document.Editor.Extention == extension)
                    {
                        docs.Add(view.Document);
                    }
                }
            }
            return docs;
        }
        public List<IView> GetChannelDriversOpened(string channel)
        {
            List<IView> docs = new List<IView>();
            // A null or empty channel returns an empty list before any path parsing.
            if (string.IsNullOrEmpty(channel)) return docs;
            string dir = Path.GetDirectoryName(channel);
            // The trailing separator keeps sibling folders out. For channel "C:\proj\a.ch", dir
            // becomes "C:\proj\", so "C:\project\b.ch" is excluded while "C:\proj\sub\c.ch" is
            // included. A bare file name gives an empty dir, which every path starts with.
            if (!string.IsNullOrEmpty(dir) && !dir.EndsWith(Path.DirectorySeparatorChar.ToString())) dir += Path.DirectorySeparatorChar;
            if (Documents != null)
            {
                foreach (DocumentContent content in Documents)
                {
                    if(content is IView view)
                    {
                        var doc = view.Document;
                        if (doc == null) continue;
                        // Collects every view under the channel's folder, subfolders included,
                        // except the view of the channel itself, which is matched by its exact
                        // path.
                        if(doc.Path != channel && doc.Path.StartsWith(dir))                    
                            docs.Add(view);                        
                    }                                  
                }
            }
            if (DockableContents != null)
            {
                foreach (DockableContent content in DockableContents)
                {
                    if (content is IView view)
                    {
                        var doc = view.Document;
                        if (doc == null) continue;
                        // Same rule for dockable views, which are appended after the document
                        // views.
                        if (doc.Path != channel && doc.Path.StartsWith(dir))
                            docs.Add(view);
                    }
                }
            }
            return docs;
        }
    }
}
