using System;
using System.Collections.Generic;
using System.Windows.Media;
using System.Windows.Media.Imaging;

// ReSharper disable CheckNamespace
// ReSharper disable TooManyDeclarations
// ReSharper disable RedundantNameQualifier

namespace Graphics
// ReSharper restore CheckNamespace
{
    /// <summary>
    ///     Represents an Item in the Treeview
    /// </summary>
    public class GraphicItem : WPFHelpers.ViewModels.ViewModelBase, IDisposable
    {

        #region ----- private fields -----

        // Events
        public event System.Windows.RoutedEventHandler ItemExpandedEvent;
        public event System.Windows.RoutedEventHandler ItemCollapsedEvent;

        // Constants
        public const string GRAPHICITEM_EMPTY = "Empty_Item";

        // Private variables:
        /// <summary>
        ///     Name of current GraphicItem
        /// </summary>
        private string name;
        private Objects.IGraphicObject component;
        private BitmapImage icon;
        private List<GraphicItem> children;
        private bool alreadyUpdated = false;
        private System.Windows.Media.Brush itemForeground;

        // Computation
        private bool disposed = false;
        #endregion

        #region ----- event registration -----

        #region ----- ItemExpanded -----

        /// <summary>
        ///     Registers a method which will be called once the item was expanded
        /// </summary>
        /// <param name="handler"> Method of type <type cref="RoutedEventHandler"></type> to be called </param>
        public void RegisterOnItemExpanded(System.Windows.RoutedEventHandler handler)
        {
            //lösche event bevor es registeriert wird um mehrfach registrierung sprich mehrfach aufruf desselben objekts zu vermeiden!
            if (ItemExpandedEvent != null)
                UnregisterOnItemExpanded(handler);
            // Any earlier copy of this handler has been removed first, so expanding raises the
            // handler once, not once per registration.
            ItemExpandedEvent += handler;
        }

        /// <summary>
        ///     Unregisters the given method from the RoutedEvent
        /// </summary>
        /// <param name="handler"> Method to be unregistered </param>
        public void UnregisterOnItemExpanded(System.Windows.RoutedEventHandler handler)
        {
            if (ItemExpandedEvent == null)
                return;
            // Get all subscriped methods
            System.Delegate[] subscribers = ItemExpandedEvent.GetInvocationList();
            for (int i = 0; i < subscribers.Length; i++)
            {
                // Find the method to be unregistered
                if (subscribers[i].Method == handler.Method)
                    ItemExpandedEvent -= handler;
            }
        }

        /// <summary>
        ///     Call - Methode of the Event ItemExpandedEvent
        /// </summary>
        /// <param name="args"> event parameters </param>
        public void OnItemExpanded(System.Windows.RoutedEventArgs args)
        {
            if (ItemExpandedEvent != null)
                ItemExpandedEvent(this, args);
            // The flag is set after the handlers run. Handlers see the previous state, which is
            // false on the first expand.
            this.alreadyUpdated = true;
        }

        /// <summary>
        ///     Indicates weither the GraphicItem already has changed
        /// </summary>
        public bool AlreadyUpdated
        {
            get { return this.alreadyUpdated; }
        }

        #endregion

        #region ----- ItemCollapsed -----

        /// <summary>
        ///     Registers a method which will be called once the item was collapsed
        /// </summary>
        /// <param name="handler"> Method of type <type cref="RoutedEventHandler"></type> to be called </param>
        public void RegisterOnItemCollapsed(System.Windows.RoutedEventHandler handler)
        {
            // delete event before registrate it to avoid multiple registration
            if (ItemCollapsedEvent != null)
                UnregisterOnItemCollapsed(handler);
            // Same rule as for expand: the handler is present at most once after this call.
            ItemCollapsedEvent += handler;
        }

        /// <summary>
        ///     Unregisters the given method from the RoutedEvent
        /// </summary>
        /// <param name="handler"> Method to be unregistered </param>
        public void UnregisterOnItemCollapsed(System.Windows.RoutedEventHandler handler)
        {
            if (ItemCollapsedEvent == null)
                return;
            //Hole alle registrierten Methoden nach der zu löschenden Methode
            System.Delegate[] subscribers = ItemCollapsedEvent.GetInvocationList();
            for (int i = 0; i < subscribers.Length; i++)
            {
                if (subscribers[i].Method == handler.Method)
                    ItemCollapsedEvent -= handler;
            }
        }

        /// <summary>
        ///     Methode, die aufgerufen wird, sobald das Event aufgerufen wird
        /// </summary>
        /// <param name="args"> Parameter des Events </param>
        public void OnItemCollapsed(System.Windows.RoutedEventArgs args)
        {
            if (ItemCollapsedEvent != null)
                ItemCollapsedEvent(this, args);
            // Collapsing resets the flag, so the next expand reports it as not yet updated again.
            this.alreadyUpdated = false;
        }
        #endregion

        #endregion


        /// <summary>
        ///     clears all children
        /// </summary>
        public void ClearAllChildren()
        {
            // Grandchildren are cleared before each child's list is cleared, so the whole subtree
            // is emptied. The items themselves are not disposed.
            foreach (GraphicItem c in this.children)
                c.ClearAllChildren();
            this.children.Clear();
        }

        /// <summary>
        ///     Initializes a new instance of the Graphic class
        /// </summary>
        public GraphicItem()
        {
            this.children = new List<GraphicItem>();
            this.itemForeground = System.Windows.Media.Brushes.Black;
            this.name = GRAPHICITEM_EMPTY;
        }

        public GraphicItem(Objects.IGraphicObject obj) : this(obj, false)
        { }

        /// <summary>
        ///     Initializes a new instance of the Graphic class
        /// </summary>
        /// <param name="obj"> GraphicObject that is to be displayed </param>
        public GraphicItem(Objects.IGraphicObject obj, bool isChildLocked)
        {
            this.children = new List<GraphicItem>();

            this.itemForeground = System.Windows.Media.Brushes.Black;
            // Sets object and corresponding icon
            if (obj != null)
            {
                this.component = obj;
                // The icon uri comes from the owning document. ParentSecurity is cast to GDocument
                // and must be one whenever obj is not null.
                this.icon = new BitmapImage(((GDocument)this.component.ParentSecurity).getLogicalObjectIconUri(this.component));
                this.name = obj.Name.Text;
                // Should the current object be a grouping the children have to be checked
                if (obj is Objects.GGrouping)
                {
                    // create graphic item for each child
                    foreach (Objects.IGraphicObject oChild in ((Objects.GGrouping)obj).Children)
                    {
                        // Each child receives this grouping's own lock state. A nested grouping
                        // passes its own IsLocked to its children, so greying depends on the
                        // nearest grouping's flag.
                        this.children.Add(new GraphicItem(oChild, ((Objects.GGrouping)obj).IsLocked.Value));
                        if (((Objects.GGrouping)obj).IsLocked.Value)
                            this.children[this.children.Count - 1].ItemForeground = System.Windows.Media.Brushes.Gray;
                    }
                }

                // The colour comes only from the lock state of the enclosing grouping, never from
                // this object's own IsLocked.
                this.ItemForeground = isChildLocked ? System.Windows.Media.Brushes.Gray : System.Windows.Media.Brushes.Black;
                return;
            }
        }

        /// <summary>
        ///     Initializes a new instance of the Graphic class
        /// </summary>
        /// <param name="obj"> GraphicObject that is to be displayed </param>
        /// <param name="name"> Name of the Grouping </param>
        public GraphicItem(Objects.IGraphicObject obj, string name)
        {
            this.children = new List<GraphicItem>();
            this.itemForeground = System.Windows.Media.Brushes.Black;
            // sets object and corresponding icon
            if (obj != null)
            {
                this.component = obj;
                this.icon = new BitmapImage(((GDocument)this.component.ParentSecurity).getLogicalObjectIconUri(this.component));
                this.children = new List<GraphicItem>();
            }

            // grouping name
            this.name = name;

            // should the current object be a grouping the children have to be checked
            if (obj is Objects.GGrouping)
            {
                // create graphic item for each child
                foreach (Objects.IGraphicObject oChild in ((Objects.GGrouping)obj).Children)
                {
                    // The one-argument constructor passes false. The child is therefore black
                    // unless the next line turns it gray because this grouping is locked.
                    this.children.Add(new GraphicItem(oChild));
                    if (((Objects.GGrouping)obj).IsLocked.Value)
                        this.children[this.children.Count - 1].ItemForeground = System.Windows.Media.Brushes.Gray;
                }
            }
        }

        /// <summary>
        ///     Initializes a new instance of the Graphic class
        /// </summary>
        /// <param name="obj"> IGraphicObject that is to be displayed </param>
        /// <param name="name"> Name of the Grouping </param>
        /// <param name="uri"> Image to use as icon </param>
        public GraphicItem(Objects.IGraphicObject obj, string name, Uri uri)
        {
            this.children = new List<GraphicItem>();
            this.itemForeground = System.Windows.Media.Brushes.Black;
            // sets object and corresponding icon
            if (obj != null)
            {
                this.component = obj;
            }

            // grouping name
            this.name = name;

            // set icon manuelly
            this.icon = new BitmapImage(uri);

            // should the current object be a grouping the children have to be checked
            if (obj is Objects.GGrouping)
            {
                // create graphic item for each child
                foreach (Objects.IGraphicObject oChild in ((Objects.GGrouping)obj).Children)
                {
                    this.children.Add(new GraphicItem(oChild));
                    if (((Objects.GGrouping)obj).IsLocked.Value)
                        this.children[this.children.Count - 1].ItemForeground = System.Windows.Media.Brushes.Gray;
                }
            }
        }

        /// <summary>
        /// findet GraphicItem eines gesuchten Objects im GraphicItem-Baum auf dem aktuellen Element
        /// </summary>
        ///<param name="oObject">das zu findende Object</param>
        /// <returns>das GraphicItem des gesuchten object oder <see cref="null"/> wenn nicht gefunden</returns>
        public GraphicItem FindItem(Objects.IGraphicObject oObject)
        {
            // A null object returns null at once. Without this check, items with no Component
            // would match a null search.
            if (oObject == null)
                return null;
            GraphicItem result = null;
            // The search goes depth first through the children in order and returns the first
            // entry whose Component is the same reference. This item only matches when no
            // descendant does, so a descendant wins over the root.
            foreach (GraphicItem oItem in this.Children)
            {
                if (oItem.Component == oObject)
                {
                    result = oItem;
                    break;
                }

                result = oItem.FindItem(oObject);
                if (result != null)
                    break;
            }
            // The root is checked last. This lets the tree root, whose Component may be null, be
            // found without first walking the children.
            if (result == null && this.Component == oObject)
                return this;
            return result;
        }

        /// <summary>
        ///     Removes a specified Item from the tree structur
        /// </summary>
        /// <param name="oObject"></param>
        /// <returns></returns>
        public bool RemoveItem(Objects.IGraphicObject oObject)
        {
            bool bRemoved = false;
            // The search is depth first. A direct child is checked, then its subtree, before
            // moving to the next sibling. The result is true as soon as one entry anywhere below
            // has been removed, and false if none matched. This item itself is never removed,
            // since it has no reference to its parent's list.
            foreach (GraphicItem oItem in this.Children)
            {
                if (oItem.Component == oObject)
                {
                    // Removing from the list being enumerated is only allowed because the loop
                    // breaks right after. Without the break, the next MoveNext would throw
                    // InvalidOperationException. At most one matching entry is removed per call.
                    this.Children.Remove(oItem);
                    bRemoved = true;
                    break;
                }
                else if (!oItem.RemoveItem(oObject))
                    continue;
                else
                {
                    bRemoved = true;
                    break;
                }
            }
            return bRemoved;
        }

        /// <summary>
        ///     Determines whether the specified Object is equal to the current Object.
        /// </summary>
        /// <param name="obj"> Object to compare with current Object </param>
        /// <returns>
        ///     true, if Object is equal
        /// </returns>
        public override bool Equals(object obj)
        {
            GraphicItem oItem;
            oItem = obj as GraphicItem;
            // Equality uses the name only. Two entries for different objects with the same name
            // count as equal, and GetHashCode follows the same rule.
            if (oItem != null && oItem.Name != null)
                return this.Name.Equals(oItem.Name);
            return false;
        }

        /// <summary>
        ///     Represents a hash function
        /// </summary>
        /// <returns> HashCode of Name </returns>
        public override int GetHashCode()
        {
            // Name is never null because the getter falls back to an empty string, so this cannot
            // throw on a null name.
            return this.Name.GetHashCode();
        }

        /// <summary>
        ///     Represents a ToString - function
        /// </summary>
        /// <returns> String representation of the Object </returns>
        public override string ToString()
        {
            return this.Name + " (ToString)";
        }

        #region ----- public properties -----

        /// <summary>
        ///     Property for get and set Name
        /// </summary>
        public string Name
        {
            get { return this.name ?? ""; }
            set
            {
                this.name = value;
                this.OnPropertyChanged("Name");
            }
        }

        /// <summary>
        ///     Returns a string used for representation in the DLG
        /// </summary>
        public string DisplayName
        {
            get
            {
                // The type name is appended in brackets. For example, Name "A" with no Component
                // gives "A(GDocument)".
                return this.Name + "(" + (this.Component != null ? this.Component.GetType().Name : "GDocument") + ")";
            }
        }

        /// <summary>
        ///     Property for get Icon
        /// </summary>
        public BitmapImage Icon
        {
            // When no icon is set, a new empty BitmapImage is returned on every call rather than
            // null.
            get { return this.icon ?? new BitmapImage(); }
        }

        /// <summary>
        ///     Property for set and get Component
        /// </summary>
        public Objects.IGraphicObject Component
        {
            get { return this.component; }
            set { this.component = value; }
        }

        /// <summary>
        ///     Property for get Children
        /// </summary>
        public List<GraphicItem> Children
        {
            get { return this.children; }
        }

        /// <summary>
        ///     Color of the Name in its view in the control
        /// </summary>
        public System.Windows.Media.Brush ItemForeground
        {
            get { return this.itemForeground; }
            set
            {
                // The change notification is raised only when the brush actually differs. This
                // requires itemForeground to be non-null when the setter runs.
                if (!this.itemForeground.Equals(value))
                {
                    this.itemForeground = value;
                    OnPropertyChanged("ItemForeground");
                }
            }
        }
        #endregion

        public override void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        public override void Dispose(bool disposing)
        {
            // Repeated calls do nothing once disposal has finished.
            if (this.disposed)
                return;

            if (disposing)
            {
                // Children are disposed recursively before the list is cleared, so every
                // descendant releases its fields as well.
                foreach (GraphicItem c in this.children)
                    c.Dispose();
                this.children.Clear();
                base.Dispose(true);
            }
            this.name = null;
            this.icon = null;
            this.children = null;
            this.component = null;
            // This goes through the property, so bindings receive a change notification while the
            // brush is set to null.
            this.ItemForeground = null;
            this.disposed = true;
        }
    }
}
