using System;
using System.Linq;
using System.ComponentModel;
using WPFHelpers.Collections;
using WPFHelpers.ViewModels;
using System.Windows;

namespace TagsEditor.PropertyObjects
{
    /// <summary>
    /// View Model class for tags in a treeview.  
    /// </summary>
    public class TagViewModel : ViewModelBase
    {
        /// <summary>
        /// The handler's method is removed before it is added, so it is subscribed once.
        /// </summary>
        public void RegisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            UnregisterOnPropertyChanged(handler);
            PropertyChanged += handler;
        }

        public void UnregisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            PropertyChanged -= handler;
        }

        #region ItemExpanded Event handler

        private RoutedEventHandler OnItemExpandedEventHandler;
        private RoutedEventHandler OnItemCollapsedEventHandler;

        public event RoutedEventHandler ItemExpandedEvent
        {
            add
            {
                RoutedEventHandler oldHandler, currentHandler, newHandler;
                do
                {
                    oldHandler = OnItemExpandedEventHandler;
                    // The add and remove accessors retry the compare-exchange until no other
                    // thread has replaced the handler field between the read and the write, so
                    // concurrent subscriptions are never lost without needing a lock.
                    newHandler = (RoutedEventHandler)Delegate.Combine(oldHandler, value);
                    currentHandler = System.Threading.Interlocked.CompareExchange<RoutedEventHandler>(ref OnItemExpandedEventHandler, newHandler, oldHandler);
                }
                while (currentHandler != oldHandler);
            }

            remove
            {
                RoutedEventHandler oldHandler, currentHandler, newHandler;
                do
                {
                    oldHandler = OnItemExpandedEventHandler;
                    newHandler = (RoutedEventHandler)Delegate.Remove(oldHandler, value);
                    currentHandler = System.Threading.Interlocked.CompareExchange<RoutedEventHandler>(ref OnItemExpandedEventHandler, newHandler, oldHandler);
                }
                while (currentHandler != oldHandler);
            }
        }

        public void RegisterOnItemExpanded(RoutedEventHandler handler)
        {
            //avoid registering the same handler twice
            if (OnItemExpandedEventHandler != null)
                UnregisterOnItemExpanded(handler);
            ItemExpandedEvent += handler; 
        }
        public void UnregisterOnItemExpanded(RoutedEventHandler handler)
        {       
            //make sure the handler is valid to delete
            if (OnItemExpandedEventHandler == null)
                return;
        
            Delegate[] delegateList = OnItemExpandedEventHandler.GetInvocationList();

            //iterate
            for (int i = 0; i < delegateList.Length; i++)
            {
                // Matching is by method only, so a delegate from a different target instance with
                // the same method also triggers a removal of the given handler.
                if (delegateList[i].Method == handler.Method)
                    ItemExpandedEvent -= handler;
            }
        }

        public void OnItemExpanded(RoutedEventArgs args)
        {
            if (OnItemExpandedEventHandler != null)
                OnItemExpandedEventHandler(this, args);
            // The flag is set after the handlers run, so handlers still see the value from before
            // this expansion.
            this.bAlreadyUpdated = true;
        }

        public event RoutedEventHandler ItemCollapsedEvent
        {
            add
            {
                RoutedEventHandler oldHandler, currentHandler, newHandler;
                do
                {
                    oldHandler = OnItemCollapsedEventHandler;
                    // This uses the same lock-free retry as the expanded event: combine with the
                    // snapshot, then swap it in only if the field still holds that snapshot.
                    newHandler = (RoutedEventHandler)Delegate.Combine(oldHandler, value);
                    currentHandler = System.Threading.Interlocked.CompareExchange<RoutedEventHandler>(ref OnItemCollapsedEventHandler, newHandler, oldHandler);
                }
                while (currentHandler != oldHandler);
            }

            remove
            {
                RoutedEventHandler oldHandler, currentHandler, newHandler;
                do
                {
                    oldHandler = OnItemCollapsedEventHandler;
                    newHandler = (RoutedEventHandler)Delegate.Remove(oldHandler, value);
                    currentHandler = System.Threading.Interlocked.CompareExchange<RoutedEventHandler>(ref OnItemCollapsedEventHandler, newHandler, oldHandler);
                }
                while (currentHandler != oldHandler);
            }
        }

        public void RegisterOnItemCollapsed(RoutedEventHandler handler)
        {
            //avoid registering the same handler twice
            if (OnItemCollapsedEventHandler != null)
                UnregisterOnItemCollapsed(handler);
            this.ItemCollapsedEvent += handler;
        }
        public void UnregisterOnItemCollapsed(RoutedEventHandler handler)
        {
            //make sure the handler is valid to delete
            if (OnItemCollapsedEventHandler == null)
                return;

            Delegate[] delegateList = OnItemCollapsedEventHandler.GetInvocationList();

            //iterate
            for (int i = 0; i < delegateList.Length; i++)
            {
                if (delegateList[i].Method == handler.Method)
                    this.ItemCollapsedEvent -= handler;
            }
        }

        public void OnItemCollapsed(RoutedEventArgs args)
        {
            if (OnItemCollapsedEventHandler != null)
                OnItemCollapsedEventHandler(this, args);
            // Collapsing clears the flag only after the handlers have run, mirroring
            // OnItemExpanded.
            this.bAlreadyUpdated = false;
        }
        #endregion /* OnItemCollapsed Event handler */

        /// <summary>
        /// Constructor for the VewModel
        /// </summary>
        /// <param name="name"></param>
        public TagViewModel(string name)
        {
            _displayedName = "";
            _children = new PHIObservableCollectionWpf<TagViewModel>();
            _displayedName = name;
        }

        /// <summary>
        /// Special constructor for items with a parent and a data type (used for most tags)
        /// </summary>
        /// <param name="name"></param>
        /// <param name="oParent"></param>
        /// <param name="DataTypeName"></param>
        public TagViewModel(string name, TagViewModel oParent, string DataTypeName)
        {
            _displayedName = "";
            _children = new PHIObservableCollectionWpf<TagViewModel>();
            // The parent is only recorded here; the node is not added to the parent's Children.
            _displayedName = name;
            _parent = oParent;
            _DataTypeName = DataTypeName;
        }
        private bool bAlreadyUpdated = false;
        /// <summary>
        /// Flag that indicates that the node was just updated; used for updating subitems
        /// </summary>
        public bool AlreadyUpdated
        {
            get
            {
                return this.bAlreadyUpdated;
            }
        }
        private string _displayedName;
        /// <summary>
        /// The name of the given node, as it would appear in and Tag Editor
        /// </summary> 
        public string Name
        {
            get
            {
                return this._displayedName;
            }
            set
            {
                if (value != this._displayedName)
                {
                    this._displayedName = value;
                }
            }
        }
        private bool _IsSelected;
        /// <summary>
        /// Returns if an item is selected
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return this._IsSelected;
            }
            set
            {
                if (this._IsSelected != value)
                {
                    this._IsSelected = value;
                    // Notification is raised only when the node becomes selected; deselection
                    // changes the field silently.
                    if (this.IsSelected == true)
                        OnPropertyChanged("IsSelected");
                }
            }
        }
        /// <summary>
        /// Allows searching for the currently selected item
        /// </summary>
        public TagViewModel SelectedItem
        {
            // The search is depth-first in child order and returns the first selected node,
            // checking this node before its descendants; it returns null when nothing in the
            // subtree is selected.
            get
            {
                TagViewModel itmRetVal = null;
                if(this.IsSelected == true)
                    itmRetVal = this;
                if((itmRetVal == null) && (this.Children != null))
                {
                    for (int i = 0; i < this.Children.Count; i++)
                    {
                        TagViewModel oChild = this.Children[i];
                        if (oChild != null)
                        {
                            if (oChild.IsSelected == true)
                            {
                                itmRetVal = oChild;
                                break;
                            }
                            // A child that is not selected itself is searched recursively before
                            // moving on to its next sibling.
                            itmRetVal = oChild.SelectedItem;
                            if (itmRetVal != null)
                                break;
                        }
                    }
                }
                return itmRetVal;
            }
        }
        private EnumTagViewModelType _ItemType;
        /// <summary>
        /// Basic getter/setter for the type of item the ViewModel represents
        /// </summary>
        public EnumTagViewModelType ItemType
        {
            get
            {
                return this._ItemType;
            }
            set
            {
                if (value != this._ItemType)
                {
                    this._ItemType = value;
                }
            }
        }
        private TagViewModel _parent;
        /// <summary>
        /// Basic getter for the given ViewModel's parent 
        /// </summary>
        public TagViewModel Parent
        {
            get
            {
                return this._parent;
            }
        }
        private PHIObservableCollectionWpf<TagViewModel> _children;
        /// <summary>
        /// Basic getter for the Children collection
        /// </summary>
        public PHIObservableCollectionWpf<TagViewModel> Children
        {
            get
            {
                // The collection is recreated lazily, so a node cleared with setToNull still
                // returns a fresh empty collection, while a disposed node returns null.
                if ((_children == null) && (_disposed == false))
                    _children = new PHIObservableCollectionWpf<TagViewModel>();
                return this._children;
            }
        }

        public void ClearAllChildren(bool setToNull = true)
        {
            if (_children == null)
                return;

            // Each child's subtree is cleared and disposed before its slot is nulled, so the whole
            // tree below this node is released depth-first.
            for (int i = 0; i < _children.Count; i++)
            {
                if (_children[i] != null)
                {
                    _children[i].ClearAllChildren(setToNull);
                    _children[i].Dispose();
                    _children[i] = null;
                }
            }
            
            // With setToNull false the same collection instance is kept empty, so anything bound
            // to it stays attached.
            _children.Clear();
            // With setToNull true the field is dropped, and the Children getter will build a new
            // collection unless the node is disposed.
            if (setToNull)
                _children = null;
        }

        /// <summary>
        /// Method to oversee children collection to see if it contains the given ViewModel.  
        /// Ensures that there are no circular references by NOT looking up the parent chain
        /// </summary>
        /// <param name="obj"></param>
        public bool Contains(object obj)
        {
            bool bFound;
            if (this == obj)
            {
                return true;
            }
            else
            {
                //look in children
                if (this.Children != null)
                {
                    for (int i = 0; i < this.Children.Count; i++)
                    {
                        if(Children[i] != null)
                        {
                            bFound = this.Children[i].Contains(obj);
                            if (bFound == true)
                                return true;
                        }
                    }

                    return false;
                }
                return false;
            }
        }

        /// <summary>
        /// Overrides the default equals method, compares by comparing the display name
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            // A disposed node never compares equal, even to itself.
            if (_disposed)
                return false;

            if (obj == null)
            {
                return false;
            }
            if (GetType() != obj.GetType())
            {
                return false;
            }
            // Equality is by the dotted DisplayName, so two distinct nodes with the same path are
            // equal.
            return DisplayName.Equals(((TagViewModel)obj).DisplayName);


        }

        public override int GetHashCode()
        {
            string sName = DisplayName;
            return (sName == null) ? 0 : sName.GetHashCode();
        }

        public override string ToString()
        {
            return this.Name + " (ToString)";
        }

        private string _DataTypeName;
        /// <summary>
        /// The data type freom the ENSEMBLE server associated with this variable
        /// </summary>
        public string DataTypeName
        {
            get
            {
                return this._DataTypeName;
            }
            set
            {
                if (value != this._DataTypeName)
                {
                    this._DataTypeName = value;
                }
            }
        }

        /// <summary>
        /// The name is built by walking to the root and prefixing each non-vector ancestor, for
        /// example a root "Plant", a vector "Pumps" and a node "P1" give "Plant.P1". The node's own
        /// name is always included, even when the node is a vector.
        /// </summary>
        public string DisplayName
        {
            get
            {
                string sDescr = this.Name;
                TagViewModel oParent = this.Parent;
                //walk up parents, leaving out the names of vectors
                while(oParent != null)
                {
                    if (oParent.ItemType != EnumTagViewModelType.Vector)
                        sDescr = oParent.Name + "." + sDescr;

                    oParent = oParent.Parent;
                }

                return sDescr;
            }
        }

        /// <summary>
        /// If the dispose flag is not set, releases the children, references and event handlers
        /// Always use this method to dispose an object that derives from ViewModelBase
        /// </summary>
        public override void Dispose(bool disposing)
        {
            if (!this._disposed)
            {
                if (disposing)
                {
                    //call dispose on all children
                    if (this.Children != null)
                    {
                        // The change notification is disconnected first so clearing the children
                        // does not raise collection events to listeners during disposal.
                        this.Children.ClearOnCollectionChanged();   //disconnect change event, do not delete children
                        // The collection is set to null, and because _disposed is set by the base
                        // dispose, later calls to Children return null.
                        this.ClearAllChildren(true);  
                    }
                   
                    _displayedName = null;
                    _parent = null;
                    _DataTypeName = null;
                    OnItemExpandedEventHandler = null;
                    OnItemCollapsedEventHandler = null;
                    // The base dispose runs last, after this node's children, references and
                    // handlers are released; with disposing false nothing is released here.
                    base.Dispose(disposing);
                }
            }
        }
    }
}
