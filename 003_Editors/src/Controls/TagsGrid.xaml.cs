using Kernel;
using Kernel.Exceptions;
using Kernel.Tag;
using Editors.Controls.Validation;
using LibUA;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using System.Windows;
using System.Windows.Controls;

namespace Editors.Controls
{
	/// <summary>
	/// Interaktionslogik für TagsGrid.xaml
	/// </summary>
	public partial class TagsGrid : WPFHelpers.Controls.DataGridFix, IDisposable
	{
        /// <summary>
        /// Browse events
        /// </summary>
        public static readonly RoutedEvent BrowseItemEvent = EventManager.RegisterRoutedEvent("BrowseItem", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(TagsGrid));
        /// <summary>
        /// Routed event that bubbles up the element tree, so an ancestor can handle a browse
        /// request without a direct reference to this grid.
        /// </summary>
        public event RoutedEventHandler BrowseItem
        {
            add { AddHandler(BrowseItemEvent, value); }
            remove { RemoveHandler(BrowseItemEvent, value); }
        }
        /// <summary>
        /// On Change events
        /// </summary>
        public static readonly RoutedEvent OnChangeEvent = EventManager.RegisterRoutedEvent("OnChange", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(TagsGrid));
        /// <summary>
        /// Bubbling routed event raised to tell ancestors that grid content changed.
        /// </summary>
        public event RoutedEventHandler OnChange
        {
            add { AddHandler(OnChangeEvent, value); }
            remove { RemoveHandler(OnChangeEvent, value); }
        }
        /// <summary>
        /// Document Exists events
        /// </summary>
        public delegate bool DocumentExists(string docName);
        /// <summary>
        /// Static, so every TagsGrid instance shares one subscriber list, and handlers stay
        /// referenced until they are removed.
        /// </summary>
        private static DocumentExists documentExistsEventInvokeList;
        /// <summary>
        /// Subscribers answer whether a document is open; with several handlers only the last one's
        /// result reaches the caller.
        /// </summary>
        public static event DocumentExists DocumentExistsEvent
        {
            add
            {
                DocumentExists newInvokeList;
                DocumentExists originalInvokeList;
                do
                {
                    // Delegates are immutable, so Combine builds a new list from this snapshot and
                    // the stored field is replaced only when nobody else swapped it meanwhile.
                    originalInvokeList = documentExistsEventInvokeList;

                    newInvokeList = (DocumentExists)Delegate.Combine(originalInvokeList, value);
                } while (originalInvokeList != Interlocked.CompareExchange(ref documentExistsEventInvokeList, newInvokeList, originalInvokeList));
            }
            remove
            {
                DocumentExists originalInvokeList;
                DocumentExists newInvokeList;
                do
                {
                    originalInvokeList = documentExistsEventInvokeList;
                    // Remove on a list that does not contain the handler returns the same list, so
                    // the exchange still succeeds and the loop ends without a change.
                    newInvokeList = (DocumentExists)Delegate.Remove(originalInvokeList, value);
                } while (originalInvokeList != Interlocked.CompareExchange(ref documentExistsEventInvokeList, newInvokeList, originalInvokeList));
            }
        }
        /// <summary>
        /// Save Document events
        /// </summary>
        public delegate void SaveDocument();
        private static SaveDocument saveDocumentEventInvokeList;
        /// <summary>
        /// Add and remove use the same lock-free compare-and-swap loop as DocumentExistsEvent.
        /// </summary>
        public static event SaveDocument SaveDocumentEvent
        {
            add
            {
                SaveDocument originalInvokeList = saveDocumentEventInvokeList;
                SaveDocument newInvokeList;
                do
                {
                    originalInvokeList = saveDocumentEventInvokeList;
                    newInvokeList = (SaveDocument)Delegate.Combine(originalInvokeList, value);
                } while (originalInvokeList != Interlocked.CompareExchange(ref saveDocumentEventInvokeList, newInvokeList, originalInvokeList));
            }
            remove
            {
                SaveDocument originalInvokeList = saveDocumentEventInvokeList;
                SaveDocument newInvokeList;
                do
                {
                    originalInvokeList = saveDocumentEventInvokeList;
                    newInvokeList = (SaveDocument)Delegate.Remove(originalInvokeList, value);
                } while (originalInvokeList != Interlocked.CompareExchange(ref saveDocumentEventInvokeList, newInvokeList, originalInvokeList));
            }
        }
        /// <summary>
        /// Any earlier registration of this same handler is dropped first, so repeated calls leave
        /// it in the list exactly once; handlers with other methods or targets stay subscribed.
        /// </summary>
        public static void RegisterSaveDocumentEvent(SaveDocument handler)
        {
            // There could only be one save document
            if (saveDocumentEventInvokeList != null)
                // First see if the function is registered
                UnregisterSaveDocumentEvent(handler);
            SaveDocumentEvent += handler;
        }
        public static void UnregisterSaveDocumentEvent(SaveDocument handler)
        {
            // In case this is a cross-thread event handler, the source of the event will
            // not get GC'ed because the delegate keeps a reference to it and when the main
            // thread dies the program cannot exit because the source object is still alive.
            // To fix this problem (memory leak) the handlers must be unregistered always.

            if (saveDocumentEventInvokeList == null)
                return;

            // The invocation list is a snapshot, so removing handlers inside the loop does not
            // alter the array being walked.
            Delegate[] delegates = saveDocumentEventInvokeList.GetInvocationList();

            foreach (Delegate item in delegates)
            {
                // A handler matches only when both method and target match, so the same method on
                // another instance is left subscribed.
                if ((item.Method == handler.Method) && (item.Target == handler.Target))
                {
                    // The handler is removed once for each matching entry, so duplicate
                    // registrations are all cleared.
                    SaveDocumentEvent -= handler;
                }
            }
        }
        /// <summary>
        /// Refresh view events
        /// </summary>
        public delegate void Refresh();
        private static Refresh refreshEventInvokeList;
        /// <summary>
        /// Add and remove use the same lock-free compare-and-swap loop as DocumentExistsEvent.
        /// </summary>
        public static event Refresh RefreshEvent
        {
            add
            {
                Refresh originalList;
                Refresh newInvokeList;
                do
                {
                    originalList = refreshEventInvokeList;
                    newInvokeList = (Refresh)Delegate.Combine(originalList, value);
                } while (originalList != Interlocked.CompareExchange(ref refreshEventInvokeList, newInvokeList, originalList));
            }
            remove
            {
                Refresh originalList;
                Refresh newInvokeList;
                do
                {
                    originalList = refreshEventInvokeList;
                    newInvokeList = (Refresh)Delegate.Remove(originalList, value);
                } while (originalList != Interlocked.CompareExchange(ref refreshEventInvokeList, newInvokeList, originalList));
            }
        }
        /// <summary>
        /// Any earlier registration of this same handler is dropped first, so repeated calls leave
        /// it in the list exactly once.
        /// </summary>
        public static void RegisterRefreshEvent(Refresh handler)
        {
            // There could only be one refresh
            if (refreshEventInvokeList != null)
                // First see if the function is registered
                UnregisterRefreshEvent(handler);
            RefreshEvent += handler;
        }
        public static void UnregisterRefreshEvent(Refresh handler)
        {
            // In case this is a cross-thread event handler, the source of the event will
            // not get GC'ed because the delegate keeps a reference to it and when the main
            // thread dies the program cannot exit because the source object is still alive.
            // To fix this problem (memory leak) the handlers must be unregistered always.

            if (refreshEventInvokeList == null)
                return;

            Delegate[] delegates = refreshEventInvokeList.GetInvocationList();

            foreach (Delegate item in delegates)
            {
                // Both method and target must match, so only this exact handler is removed.
                if ((item.Method == handler.Method) && (item.Target == handler.Target))
                {
                    RefreshEvent -= handler;
                }
            }
        }
        /// <summary>
        /// Update Logical Tree events
        /// </summary>
        /// <param name="element"></param>
        public delegate void UpdateLogicalTree(UIElement element);
        private static UpdateLogicalTree updateLogicalTreeEventInvokeList;
        /// <summary>
        /// Add and remove use the same lock-free compare-and-swap loop as DocumentExistsEvent.
        /// </summary>
        public static event UpdateLogicalTree UpdateLogicalTreeEvent
        {
            add
            {
                UpdateLogicalTree originalList;
                UpdateLogicalTree newInvokeList;
                do
                {
                    originalList = updateLogicalTreeEventInvokeList;

                    newInvokeList = (UpdateLogicalTree)Delegate.Combine(originalList, value);
                } while (originalList != Interlocked.CompareExchange(ref updateLogicalTreeEventInvokeList, newInvokeList, originalList));
            }
            remove
            {
                UpdateLogicalTree originalList;
                UpdateLogicalTree newInvokeList;
                do
                {
                    originalList = updateLogicalTreeEventInvokeList;
                    newInvokeList = (UpdateLogicalTree)Delegate.Remove(originalList, value);
                } while (originalList != Interlocked.CompareExchange(ref updateLogicalTreeEventInvokeList, newInvokeList, originalList));
            }
        }
        /// <summary>
        /// Update View events
        /// </summary>
        /// <param name="tag">The tag that changed.</param>
        /// <param name="oldGroup">The group the tag was in before.</param>
        public delegate void UpdateView(ITag tag, string oldGroup);
        private static UpdateView updateViewEventInvokeList;
        /// <summary>
        /// Add and remove use the same lock-free compare-and-swap loop as DocumentExistsEvent.
        /// </summary>
        public static event UpdateView UpdateViewEvent
        {
            add
            {
                UpdateView originalList;
                UpdateView newInvokeList;
                do
                {
                    originalList = updateViewEventInvokeList;
                    newInvokeList = (UpdateView)Delegate.Combine(originalList, value);
                } while (originalList != Interlocked.CompareExchange(ref updateViewEventInvokeList, newInvokeList, originalList));
            }
            remove
            {
                UpdateView originalList;
                UpdateView newInvokeList;
                do
                {
                    originalList = updateViewEventInvokeList;
                    newInvokeList = (UpdateView)Delegate.Remove(originalList, value);
                } while (originalList != Interlocked.CompareExchange(ref updateViewEventInvokeList, newInvokeList, originalList));
            }
        }

        /// <summary>
        /// Update Content View event when TagItem is added new
        /// </summary>
        public event EventHandler TagItemAdded = delegate { };

        /// <summary>
        /// Insert new TagItem event
        /// </summary>
        public delegate void InsertNewTag(TagsListItem tagsListItem);
        private static InsertNewTag insertNewTagEventInvokeList;
        // Filled sorted List
        private List<TagsListItem> sortedTagsList = new List<TagsListItem>();
        public bool TGridCellChanged;
        // Filled in current order
        private List<TagsListItem> orderedTagsList = new List<TagsListItem>();
        private bool orderChanged;
        public bool canOrder;
        private bool isEditing;
        private string sortMemberPath;
        private bool isLoaded = false;
        private bool isRefreshing = false;
        private bool isUpdating = false;
        private bool isAdding = false;
        private bool isDeleting = false;
        private bool isPasting = false;
        private string selectedTagName;
        private List<ITypeString> typeStrings = new List<ITypeString>();
        private Dictionary<string, TagManager> tagManagers = new Dictionary<string, TagManager>();
        private TagsListItem currentItem;
        /// <summary>
        /// Public collection of the items shown in the grid.
        /// </summary>
        public ObservableCollection<TagsListItem> oTagsList = new ObservableCollection<TagsListItem>();
        public string HostName = "";
        private TagsListItem editedItem;
        private List<TagsListErrorItem> errorItems;
        private bool isDisposed = false;
        // Control Data
        private int controlDataIndex = -42;
        TagsValidationRules validationRules = new TagsValidationRules();

		public void InitTagsGrids(ControlData control)
		{   
			// The grid is disabled while it is generated so user input cannot reach it half built;
			// it is enabled again only if GenerateTagsGrid returns without throwing.
			this.IsEnabled = false;

            GenerateTagsGrid(TGrid, control);

			this.IsEnabled = true;
		}

        /// <summary>
        /// Static, so one reference is shared by all instances.
        /// </summary>
        internal static TagsGrid sharedInstance;
	}
}
