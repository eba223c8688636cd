/*
 * Displays and edits an EventsDocument inside a scroll viewer. The document triggers refills
 * through a registered callback, and FillView rebuilds the item list from the document's
 * serialized events, indexes it, swaps in cached wrappers by position and exposes the result as a
 * virtualizing collection set as DataContext. The document constructor must run first, since it
 * registers the callbacks, creates the undo history over triggerItems and links the header wrapper
 * resource back to this view. A mouse press activates the hosting dock, and the Delete key removes
 * the selected event unless focus sits in one of its editors.
 */
using Kernel.Messages;
using Memento;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AvalonDock;

using EventsEditor.Controls;
using EventsEditor.DockableWindows;
using Editors;
using EventsEditor.Objects.Properties;
using WPFHelpers.DataVirtualization;
using WPFHelpers;
using ConfigSuite.Configuration;

namespace EventsEditor
{
    /// <summary>
    /// Logique d'interaction pour EventsView.xaml
    /// </summary>
    public partial class EventsView : ScrollViewer, IView, ISelectable, IDisposable
    {
        public delegate void SelectDocPropertiesHandler();
        /// <summary>
        /// Raised after a mouse press has activated and selected the hosting dock, so listeners can
        /// show the document's properties.
        /// </summary>
        public event SelectDocPropertiesHandler? SelectDocPropertiesEvent;

        private EventsDocument eventsDocument;

        /// <summary>
        /// Rebuilt on every FillView call; a position in this list is the same index used by
        /// m_listChangedEvents and wrapperCache.
        /// </summary>
        public IList<object> m_lsItems;
        private IList<object> cachedItems;
        private ArrayList triggerItems;
        private EventsHeaderWrapper headerWrapper;
        /// <summary>
        /// Keyed by item position; FillView puts any entry whose key is below the current item
        /// count in place of the freshly inserted item.
        /// </summary>
        private Dictionary<int, EventsEditor.Controls.EventsWrapper> wrapperCache = new Dictionary<int, EventsEditor.Controls.EventsWrapper>();
        private EventTagWrapper tagWrapper;
        public List<IndexEventsWrapper> m_listChangedEvents;
        private UndoRedoHistory<ArrayList> undoHistory;
        private EventHandler changeHandler;
        private MouseButtonEventHandler selectedHandler;
        private EditorReference editorReference;
        private EventsDocProperty docProperty;
        private bool disposed;

        public string Enable
        {
            get { return eventsDocument.Enable; }
            set { eventsDocument.Enable = value; }
        }

        public EventsView()
        {
            InitializeComponent();
            // Dropping these local entries makes lookups for the system highlight and control
            // brushes fall back to enclosing resource scopes.
            this.Resources.Remove(SystemColors.HighlightBrushKey);
            this.Resources.Remove(SystemColors.ControlBrushKey);
        }

        public EventsView(EventsDocument doc) : this()
        {
            eventsDocument = doc;
            // The document calls back through this registration whenever the view must be
            // refilled.
            eventsDocument.RegisterFillViewEvent(OnFillView);
            eventsDocument.RegisterOnPropertyChanging(OnPropertyChanging);

            triggerItems = new ArrayList();
            // The history tracks triggerItems, which holds the enable control and the trigger
            // list, plus one item list appended by each FillView call.
            undoHistory = new UndoRedoHistory<ArrayList>(triggerItems);
            triggerItems.Add(EnableControl);
            triggerItems.Add(TriggersList);

            this.PreviewMouseDown += OnPreviewMouseDown;
            this.PreviewKeyDown += OnTriggersKeyDown;

            ConfigHelper.RegisterUpdateTimeFormatEvent(OnTimeFormatChanged);

            // The same resource instance is fetched again in FillView, so linking it to this view
            // here also covers later refills.
            headerWrapper = (EventsHeaderWrapper)FindResource("eventWrapper");

            headerWrapper.View = this;
        }

        private void OnTimeFormatChanged()
        {
            // Rebuilds the whole view from the current document when the time format setting
            // changes.
            FillView(eventsDocument);
        }

        private void OnFillView(EventsDocument doc)
        {
            FillView(doc);
        }

        private void OnTriggersKeyDown(object sender, KeyEventArgs e)
        {
            // This lookup runs before the key test, so it happens on every key press; if the
            // selection has no realized container, nothing happens.
            var container = TriggersList.ItemContainerGenerator.ContainerFromItem(TriggersList.SelectedItem) as ListBoxItem;

            if (container == null) return;

            if (e.Key != Key.Delete) return;

            // Only edit controls bound to a non-empty property count. A Delete pressed inside one
            // of them, or inside a date picker, edits that field instead of removing the event.
            List<UIElement> editControls = WPFHelper.FindAllVisualChildFromTypes<UIElement>(container, new List<Type>(){ typeof(EventsEditor.Controls.EventsEditControl) })
                .Where(x => x != null && !string.IsNullOrEmpty(((EventsEditor.Controls.EventsEditControl)x).Property)).ToList();

            List<UIElement> datePickers = WPFHelper.FindAllVisualChildFromTypes<UIElement>(container, new List<Type>() { typeof(Microsoft.Windows.Controls.DateTimePicker) })
                .Where(x => x != null).ToList();

            bool isInEvent = false;

            for(int i = 0; i < editControls.Count; i++)
            {
                isInEvent |= editControls[i].IsFocused;
                if (isInEvent) break;
            }

            if (!isInEvent)
            {
                for (int i = 0; i < datePickers.Count; i++)
                {
                    isInEvent |= datePickers[i].IsFocused;
                    // IsKeyboardFocusWithin also catches focus on an element inside the picker,
                    // which IsFocused on the picker itself does not.
                    isInEvent |= datePickers[i].IsKeyboardFocusWithin;
                    if (isInEvent) break;
                }
            }

            if (isInEvent) return;

            RemoveEvent();
        }

        private void OnPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // The view sits either directly in an EventsDock or in a Grid inside one; any other
            // parent leaves dock null and the click does nothing extra.
            EventsDock? dock = Parent is Grid ? ((Grid)Parent).Parent as EventsDock : Parent as EventsDock;

            if (dock != null)
            {
                dock.Activate();
                dock.Manager!.SelectDocument(dock);

                if (SelectDocPropertiesEvent != null)
                {
                    this.SelectDocPropertiesEvent();
                }
            }
        }

        public VirtualizingCollection<EventsEditor.Controls.EventsWrapper> Items
        {
            // Valid only after FillView has set DataContext; a DataContext of any other type makes
            // this cast throw.
            get { return (VirtualizingCollection<EventsEditor.Controls.EventsWrapper>)DataContext; }
        }

        public void FillView(EventsDocument doc)
        {
            // Header
            EventsHeaderWrapper wrapper = FindResource("eventWrapper") as EventsHeaderWrapper;

            wrapper.Enable = ((EventsDocument)Document).eventsList.EventsHeader.Enable;

            IList<IEvent> hashToName = ((EventsDocument)Document).eventsList._eventsSerialization;

            m_lsItems = new List<object>();
            cachedItems = new List<object>();

            // Items are inserted in the order of _eventsSerialization, so they are indexed in that
            // same order below.
            for (int i = 0; i < hashToName.Count; i++)
            {
                IEvent evt = hashToName[i];
                Insert(evt);
            }

            // Virtualization
            m_listChangedEvents = new List<IndexEventsWrapper>(m_lsItems.Count);


            /// Index every event
            for (int i = 0; i < m_lsItems.Count; i++)
            {
                // Each item gets a wrapper holding its own position, 0 through Count minus one.
                m_listChangedEvents.Add(new IndexEventsWrapper(i));
            }

            if (wrapperCache.Count != 0)
            {
                // Reuse cached wrappers
                for (int i = 0; i < m_lsItems.Count; i++)
                {
                    if (wrapperCache.ContainsKey(i))
                    {
                        // Example: with 3 items and cached keys 1 and 5, only position 1 is
                        // replaced; key 5 is outside the range and is ignored.
                        m_lsItems[i] = wrapperCache[i];
                    }
                }
            }

            /// Create a VirtualisedCollection
            EventsEditor.Controls.EventsWrapperItemProvider provider = new(m_lsItems.Count, GetWrappersRange, ReleaseWrappers, AddChangedEvent, InsertChangedEvent, RemoveChangedEvent);
            // The provider receives the item count together with callbacks for fetching and
            // releasing wrapper ranges and for adding, inserting and removing changed events; 50
            // and 5000 are passed as the collection's remaining settings.
            DataContext = new VirtualizingCollection<EventsEditor.Controls.EventsWrapper>(provider, 50, 5000);

            // Add item to undo/redo
            triggerItems.Add(m_lsItems);

            /// Register events
            wrapper.RegisterOnPropertyChanging(OnEnablePropertyChanging);
            // These handlers are registered on the shared header resource on every FillView call,
            // not only the first.
            wrapper.RegisterOnPropertyChanged(OnEventPropertyChanged);
        }
    }
}
